/*
 * Holds seven page classes, P_NORMALUTDFAAB_4 to P_NORMALUTDFAAB_10, each derived from
 * P_NORMALUTDFAAB, that add no calculation of their own. Every PreProcessForm, PostProcessForm and
 * ProcessControl override calls the base version and then returns 0, whatever the base returned.
 * Every ProcessRightMouseButtonDown calls ProcessButtonClicked and then switches on the control
 * with only an empty default. Unlike P_BAR_1 and P_SB1_1, right clicks here therefore never reach
 * ProcessRightMouseButtonDown_External. Behaviour added to any of these pages has to go into the
 * matching override, because the bodies here are only pass-throughs.
 */
using CoreMainForm;
using CoreInfo;
using CoreFormModel;
using CoreTableModel;
using CoreCommonTypes;
using CoreSharedResources;
using WinSkattMainClass;
using CommonWinSkattFunctions;

namespace Forms
{
    /// <summary>
    /// Formulär 52/140,   K6 Beräkning av avdragsgill andel av arbetslöshetsavgiften
    /// </summary>
    public class P_NORMALUTDFAAB_4 : P_NORMALUTDFAAB
    {
        /// <summary>
        /// Passes the page and instance numbers straight to P_NORMALUTDFAAB; the class keeps no
        /// fields of its own.
        /// </summary>
        public P_NORMALUTDFAAB_4(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}
        // PreProcessForm     
        public override int PreProcessForm()
        { 
            base.PreProcessForm();    

            return 0;
        }

        // PostProcessForm
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }


        // ProcessControl
        public override int ProcessControl(long controlNo)
        {
            // The base result is ignored and 0 is returned, so a caller sees the same value for
            // every control of this page.
            base.ProcessControl(controlNo);


            return 0;
        }

        // ProcessRightMouseButtonDown
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Only the button handling runs; the empty default means no control on this page gets
            // a right-click action of its own.
            ProcessButtonClicked(controlNo);           
            switch (controlNo)
            {
                default:
                {
                    break;
                }
            }
            return 0;
        }
    }



    /// <summary>
    /// Formulär 52/141, K7 Inkomster som beskattas av främmande stat
    /// </summary>
	public class P_NORMALUTDFAAB_5 : P_NORMALUTDFAAB
	{
        /// <summary>
        /// Like the other pages here, this one adds no setup and relies on P_NORMALUTDFAAB for its
        /// construction.
        /// </summary>
        public P_NORMALUTDFAAB_5(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}
        
        // PreProcessForm     
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            return 0;
        }

        // PostProcessForm
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }

        // ProcessControl
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);


            return 0;
        }

        // ProcessRightMouseButtonDown
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Right clicks stop after ProcessButtonClicked, because the switch has only an empty
            // default branch.
            ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                default:
                {
                    break;
                }
            }
            return 0;
        }
	}


	/// <summary>
	/// Formulär 52/150, K10 Avkortning av friskolelärares ordinarie skatt 		
	/// </summary>
    public class P_NORMALUTDFAAB_6 : P_NORMALUTDFAAB
    {
        /// <summary>
        /// Construction is passed on unchanged; every override below only calls its base method and
        /// returns 0.
        /// </summary>
        public P_NORMALUTDFAAB_6(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        
        // PreProcessForm     
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            return 0;
        }

        // PostProcessForm
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }


        // ProcessControl
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            return 0;
        }

        // ProcessRightMouseButtonDown
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                default:
                    {
                        break;
                    }
            }
            return 0;
        }
    }


    
    /// <summary>
    /// Formulär 52/151, K11 Beräkning av statlig inkomstskatt
    /// </summary>
    public class P_NORMALUTDFAAB_7 : P_NORMALUTDFAAB
    {
        /// <summary>
        /// Takes page and instance numbers as given and adds nothing to the base page.
        /// </summary>
        public P_NORMALUTDFAAB_7(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}
        
        // PreProcessForm     
        public override int PreProcessForm()
        { 
            base.PreProcessForm();
               
            return 0;
        }

        // PostProcessForm
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }


        // ProcessControl
        public override int ProcessControl(long controlNo)
        {
            // No control handling is added; anything this page computes on a control change comes
            // from the base call.
            base.ProcessControl(controlNo);


            return 0;
        }

        // ProcessRightMouseButtonDown
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);                
            switch (controlNo)
            {
                default:
                {
                    break;
                }
            }
            return 0;
        }
    }


     /// <summary>
    /// Formulär 52/152, K12 Beräkning av kommunal inkomstskatt och begravningsavgift
    /// </summary>
	public class P_NORMALUTDFAAB_8 : P_NORMALUTDFAAB
	{
        /// <summary>
        /// Adds no state; its overrides mirror the ones of the other pages in this file.
        /// </summary>
        public P_NORMALUTDFAAB_8(long pageNo, long multNo)
            : base(pageNo, multNo)
		{
		}
        
        // PreProcessForm     
        public override int PreProcessForm()
        {
            base.PreProcessForm();

            return 0;
        }

        // PostProcessForm
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }


        // ProcessControl
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            return 0;
        }

        // ProcessRightMouseButtonDown
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            ProcessButtonClicked(controlNo);
            switch (controlNo)
            {
                default:
                {
                    break;
                }
            }
            return 0;
        }
	}

 
    /// <summary>
    /// Formulär 52/180, K14 Beräkning av skatt på förvärvsinkomst vid flytt utomlands med kvarstående stora uppskovsbelopp
    /// </summary>
	public class P_NORMALUTDFAAB_9 : P_NORMALUTDFAAB
	{
		/// <summary>
		/// Passes construction through to P_NORMALUTDFAAB without any extra setup.
		/// </summary>
		public P_NORMALUTDFAAB_9(long pageNo, long multNo) : base(pageNo, multNo)
		{
		}
        
        // PreProcessForm     
        public override int PreProcessForm()
        { 
            base.PreProcessForm();
   
            return 0;
        }

        // PostProcessForm
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }


        // ProcessControl
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);


            return 0;
        }

        // ProcessRightMouseButtonDown
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // Right clicks end after the button handling, because the switch below has only an
            // empty default branch.
            ProcessButtonClicked(controlNo);               
            switch (controlNo)
            {
                default:
                {
                    break;
                }
            }
            return 0;
        }
	}


    /// <summary>
    /// Formulär 52/257, K20 Blankett för inkomst av kapital i vissa fall.
    /// </summary>
	public class P_NORMALUTDFAAB_10 : P_NORMALUTDFAAB
	{
        /// <summary>
        /// Adds no state and no setup beyond the base constructor.
        /// </summary>
        public P_NORMALUTDFAAB_10(long pageNo, long multNo)
            : base(pageNo, multNo)
		{
		}
        
        // PreProcessForm     
        public override int PreProcessForm()
        {
            base.PreProcessForm();                             

            return 0;
        }

        // PostProcessForm
        public override int PostProcessForm()
        {
            base.PostProcessForm();

            return 0;
        }


        // ProcessControl
        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            return 0;
        }

        // ProcessRightMouseButtonDown
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // As on the other pages here, right clicks run only ProcessButtonClicked and are not
            // passed on to the external handler.
            ProcessButtonClicked(controlNo);

            switch (controlNo)
            {
                default:
                {
                    break;
                }
            }
            return 0;
        }
	}


}
