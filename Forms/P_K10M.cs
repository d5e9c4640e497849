/*
 * Holds the worksheet pages for one tax-form package. Each class overrides the base worksheet's
 * hooks for page preparation, post-processing, control changes and right-clicks, delegates to the
 * base first and then returns 0. The first page, on every preparation, copies values field by
 * field from source fields numbered 205xxxxxx, read at the page's mult number, into its own
 * 211xxxxxx fields. It uses two flag fields it has just copied to choose which of two conditional
 * blocks to fill. The next three pages add nothing to the base behaviour, and the last class
 * enables one control and forwards that control's value to a shared form-level routine whenever it
 * changes.
 */
using System.Windows.Controls;

namespace Forms {
    /// <summary>
    /// Worksheet page whose fields mirror a source page; the constructor hands the page and mult
    /// numbers to the base, which exposes the MultNo that SumAll reads from.
    /// </summary>
    public class P_K10M_1 : CommonWinSkattFunctions.WinSkattFormWorksheet {
        public P_K10M_1 (long pageNo, long multNo) : base (pageNo, multNo) {
        }
        /// <summary>
        /// The base preparation runs first and SumAll then refreshes every copied field, so the
        /// page shows the current source values each time it is prepared. The base return value is
        /// discarded and 0 is always returned.
        /// </summary>
        public override int PreProcessForm () {
            base.PreProcessForm ();

            //set sum fields
            SumAll ();

            return 0;
        }
        public override int PostProcessForm () {
            base.PostProcessForm ();
            return 0;
        }
        public override int ProcessControl (long controlNo) {
            base.ProcessControl (controlNo);
            return 0;
        }
        /// <summary>
        /// A right-click is handled through the base class's button-click handling for the same
        /// control number.
        /// </summary>
        public override int ProcessRightMouseButtonDown (long controlNo, long choice) {
            base.ProcessButtonClicked (controlNo);
            return 0;
        }
        /// <summary>
        /// Each target number is the source number with the 205 prefix replaced by 211 and the rest
        /// kept, for example 205010020 becomes 211010020. Sources are read at this page's MultNo
        /// and targets are written through SetField, which takes no mult number. Some lines read
        /// with GetXField and others with GetField, so a new field should use the same getter as
        /// its source field.
        /// </summary>
        public override void SumAll () {
            long multNo = base.MultNo;

            // Sid 1
            // Del A
            base.SetField (211000002L, base.GetXField (205000002L, multNo));
            base.SetField (211000003L, base.GetXField (205000003L, multNo));
            base.SetField (211000004L, base.GetXField (205000004L, multNo));
            base.SetField (211000005L, base.GetXField (205000005L, multNo));
            base.SetField (211000006L, base.GetXField (205000006L, multNo));
            base.SetField (211000007L, base.GetField (205000007L, multNo));
            base.SetField (211000008L, base.GetField (205000008L, multNo));
            base.SetField (211000920L, base.GetField (205000920L, multNo));
            base.SetField (211000921L, base.GetField (205000921L, multNo));
            base.SetField (211005005L, base.GetXField (205005005L, multNo));
            //Del B
            base.SetField (211010001L, base.GetField (205010001L, multNo));
            base.SetField (211010002L, base.GetXField (205010002L, multNo));
            base.SetField (211010005L, base.GetXField (205010005L, multNo));
            base.SetField (211010010L, base.GetField (205010010L, multNo));
            base.SetField (211010011L, base.GetField (205010011L, multNo));
            base.SetField (211010012L, base.GetField (205010012L, multNo));
            base.SetField (211010013L, base.GetField (205010013L, multNo));
            base.SetField (211010014L, base.GetField (205010014L, multNo));
            base.SetField (211010020L, base.GetField (205010020L, multNo));
            base.SetField (211010021L, base.GetField (205010021L, multNo));
            base.SetField (211010022L, base.GetField (205010022L, multNo));
            base.SetField (211010023L, base.GetField (205010023L, multNo));
            base.SetField (211010024L, base.GetField (205010024L, multNo));
            base.SetField (211010030L, base.GetField (205010030L, multNo));
            base.SetField (211010032L, base.GetField (205010032L, multNo));
            base.SetField (211010033L, base.GetField (205010033L, multNo));
            base.SetField (211010040L, base.GetField (205010040L, multNo));
            base.SetField (211010041L, base.GetField (205010041L, multNo));
            base.SetField (211010042L, base.GetField (205010042L, multNo));
            base.SetField (211010050L, base.GetXField (205010050L, multNo));
            base.SetField (211010130L, base.GetXField (205010130L, multNo));
            base.SetField (211010131L, base.GetXField (205010131L, multNo));
            base.SetField (211015005L, base.GetXField (205015005L, multNo));

            //Del C
            base.SetField (211015002L, base.GetXField (205015002L, multNo));
            base.SetField (211015010L, base.GetField (205015010L, multNo));
            base.SetField (211015011L, base.GetField (205015011L, multNo));
            base.SetField (211015013L, base.GetField (205015013L, multNo));
            base.SetField (211015020L, base.GetXField (205015020L, multNo));
            base.SetField (211015021L, base.GetXField (205015021L, multNo));
            base.SetField (211015022L, base.GetXField (205015022L, multNo));
            base.SetField (211015120L, base.GetField (205015120L, multNo));
            base.SetField (211015124L, base.GetField (205015124L, multNo));
            base.SetField (211015125L, base.GetField (205015125L, multNo));
            base.SetField (211015131L, base.GetField (205015131L, multNo));
            base.SetField (211015133L, base.GetField (205015133L, multNo));
            base.SetField (211015134L, base.GetField (205015134L, multNo));
            base.SetField (211015143L, base.GetField (205015143L, multNo));
            base.SetField (211015150L, base.GetField (205015150L, multNo));
            base.SetField (211015151L, base.GetField (205015151L, multNo));
            base.SetField (211015152L, base.GetField (205015152L, multNo));
            base.SetField (211015153L, base.GetField (205015153L, multNo));
            base.SetField (211015154L, base.GetField (205015154L, multNo));
            base.SetField (211015155L, base.GetField (205015155L, multNo));
            base.SetField (211015159L, base.GetField (205015159L, multNo));
            //Normal rate
            base.SetField (211015160L, base.GetField (205015160L, multNo));

            // Both conditional blocks are cleared before exactly one is refilled. Without this,
            // values copied into one block on an earlier call would remain after the flags switch
            // to the other block. The call has to stay after the flag fields are copied and before
            // the two conditional blocks.
            ResetValues ();

            // This condition and the next one are complementary, so each call fills exactly one
            // block. If 007 and 008 are both set, or 007 alone is set, this block runs because 007
            // wins. If neither is set, this block also runs. Only when 007 is unset and 008 is set
            // does the second block run instead.
            if (IsXSet (211000007L) || (!IsXSet (211000007L) && !IsXSet (211000008L))) {
                base.SetField (211000012L, base.GetField (205000012L, multNo));
                base.SetField (211000013L, base.GetField (205000013L, multNo));
                base.SetField (211000014L, base.GetField (205000014L, multNo));
                base.SetField (211000018L, base.GetField (205000018L, multNo));
                base.SetField (211000019L, base.GetField (205000019L, multNo));
                base.SetField (211000020L, base.GetField (205000020L, multNo));
                base.SetField (211000021L, base.GetField (205000021L, multNo));
                base.SetField (211000022L, base.GetField (205000022L, multNo));
                base.SetField (211000023L, base.GetField (205000023L, multNo));
                base.SetField (211000024L, base.GetField (205000024L, multNo));
                base.SetField (211000025L, base.GetField (205000025L, multNo));
                base.SetField (211000030L, base.GetField (205000030L, multNo));
                base.SetField (211000031L, base.GetField (205000031L, multNo));
                base.SetField (211000033L, base.GetField (205000033L, multNo));
                base.SetField (211000040L, base.GetField (205000040L, multNo));
                base.SetField (211000041L, base.GetField (205000041L, multNo));
                base.SetField (211000035L, base.GetField (205000035L, multNo));
            }
            // This block runs only when 211000008 is set without 211000007. Its fields use the
            // 2110050xx range, while the first block uses 2110000xx.
            if (!IsXSet (211000007L) && IsXSet (211000008L)) {
                base.SetField (211005001L, base.GetField (205005001L, multNo));
                base.SetField (211005002L, base.GetField (205005002L, multNo));
                base.SetField (211005003L, base.GetField (205005003L, multNo));
                base.SetField (211005004L, base.GetField (205005004L, multNo));
                base.SetField (211005009L, base.GetField (205005009L, multNo));
                base.SetField (211005010L, base.GetField (205005010L, multNo));
                base.SetField (211005050L, base.GetField (205005050L, multNo));
                base.SetField (211005051L, base.GetField (205005051L, multNo));
                base.SetField (211005052L, base.GetField (205005052L, multNo));
                base.SetField (211005053L, base.GetField (205005053L, multNo));
                base.SetField (211005054L, base.GetField (205005054L, multNo));
                base.SetField (211005055L, base.GetField (205005055L, multNo));
                base.SetField (211005060L, base.GetField (205005060L, multNo));
                base.SetField (211005061L, base.GetField (205005061L, multNo));
                base.SetField (211005063L, base.GetField (205005063L, multNo));
                base.SetField (211005070L, base.GetField (205005070L, multNo));
                base.SetField (211005071L, base.GetField (205005071L, multNo));
                base.SetField (211005064L, base.GetField (205005064L, multNo));
            }
        }
        /// <summary>
        /// Sets to null every target field of both conditional blocks in SumAll. The list must
        /// match those two blocks exactly. A field added to a block but left out here would keep
        /// its old value when the other block is chosen.
        /// </summary>
        private void ResetValues () {
            base.SetField (211000012L, null);
            base.SetField (211000013L, null);
            base.SetField (211000014L, null);
            base.SetField (211000018L, null);
            base.SetField (211000019L, null);
            base.SetField (211000020L, null);
            base.SetField (211000021L, null);
            base.SetField (211000022L, null);
            base.SetField (211000023L, null);
            base.SetField (211000024L, null);
            base.SetField (211000025L, null);
            base.SetField (211000030L, null);
            base.SetField (211000031L, null);
            base.SetField (211000033L, null);
            base.SetField (211000040L, null);
            base.SetField (211000041L, null);
            base.SetField (211000035L, null);

            base.SetField (211005001L, null);
            base.SetField (211005002L, null);
            base.SetField (211005003L, null);
            base.SetField (211005004L, null);
            base.SetField (211005009L, null);
            base.SetField (211005010L, null);
            base.SetField (211005050L, null);
            base.SetField (211005051L, null);
            base.SetField (211005052L, null);
            base.SetField (211005053L, null);
            base.SetField (211005054L, null);
            base.SetField (211005055L, null);
            base.SetField (211005060L, null);
            base.SetField (211005061L, null);
            base.SetField (211005063L, null);
            base.SetField (211005070L, null);
            base.SetField (211005071L, null);
            base.SetField (211005064L, null);
        }
    }

    /// <summary>
    /// Pass-through page: every hook only calls the base implementation and returns 0, and a
    /// right-click is handled as a button click.
    /// </summary>
    public class P_K10M_2 : CommonWinSkattFunctions.WinSkattFormWorksheet {
        public P_K10M_2 (long pageNo, long multNo) : base (pageNo, multNo) {
        }
        public override int PreProcessForm () {
            base.PreProcessForm ();
            return 0;
        }
        public override int PostProcessForm () {
            base.PostProcessForm ();
            return 0;
        }
        public override int ProcessControl (long controlNo) {
            base.ProcessControl (controlNo);
            return 0;
        }
        public override int ProcessRightMouseButtonDown (long controlNo, long choice) {
            base.ProcessButtonClicked (controlNo);
            return 0;
        }
    }

    /// <summary>
    /// Pass-through page with the same behaviour as P_K10M_2.
    /// </summary>
    public class P_K10M_3 : CommonWinSkattFunctions.WinSkattFormWorksheet {
        public P_K10M_3 (long pageNo, long multNo) : base (pageNo, multNo) {
        }
        public override int PreProcessForm () {
            base.PreProcessForm ();
            return 0;
        }
        public override int PostProcessForm () {
            base.PostProcessForm ();
            return 0;
        }
        public override int ProcessControl (long controlNo) {
            base.ProcessControl (controlNo);
            return 0;
        }
        public override int ProcessRightMouseButtonDown (long controlNo, long choice) {
            base.ProcessButtonClicked (controlNo);
            return 0;
        }
    }

    /// <summary>
    /// Pass-through page with the same behaviour as P_K10M_2.
    /// </summary>
    public class P_K10M_4 : CommonWinSkattFunctions.WinSkattFormWorksheet {
        public P_K10M_4 (long pageNo, long multNo) : base (pageNo, multNo) {
        }
        public override int PreProcessForm () {
            base.PreProcessForm ();
            return 0;
        }
        public override int PostProcessForm () {
            base.PostProcessForm ();
            return 0;
        }
        public override int ProcessControl (long controlNo) {
            base.ProcessControl (controlNo);
            return 0;
        }
        public override int ProcessRightMouseButtonDown (long controlNo, long choice) {
            base.ProcessButtonClicked (controlNo);
            return 0;
        }
    }

    #region LU7
    // LU7 P Driftmedelsföretag, 2:a mult
    // 1 är i bokfört-varianten

    public class P_DRIVMEDELSFORMAN_1 : CommonWinSkattFunctions.WinSkattFormWorksheet {
        /// <summary>
        /// Page whose control 855000004 drives an update elsewhere in the form; the constructor
        /// only passes the page and mult numbers to the base.
        /// </summary>
        public P_DRIVMEDELSFORMAN_1 (long pageNo, long multNo) : base (pageNo, multNo) //konstruktor
        {
        }

        /// <summary>
        /// Control 855000004 is enabled after the base preparation has run, so it ends up enabled
        /// every time the page is prepared, whatever the base setup did.
        /// </summary>
        public override int PreProcessForm () {
            base.PreProcessForm (); 
            base.EnableControl (855000004, true);
            return 0;
        }

        public override int PostProcessForm () {
            base.PostProcessForm (); 
            return 0;
        }

        /// <summary>
        /// The base handling for the changed control runs before the page-specific reaction in the
        /// switch.
        /// </summary>
        public override int ProcessControl (long controlNo) {
            base.ProcessControl (controlNo);

            switch (controlNo) {
                // When control 855000004 changes, its value for this page's MultNo, read with
                // GetXField, is passed to the static WinSkattForm.UpdateBilBilagor. Any other
                // control number gets only the base handling.
                case 855000004:
                    CommonWinSkattFunctions.WinSkattForm.UpdateBilBilagor (base.GetXField (controlNo, MultNo));
                    break;
            }
            return 0;
        }

        /// <summary>
        /// A right-click is first handled as a button click on the same control by the base class.
        /// </summary>
        public override int ProcessRightMouseButtonDown (long controlNo, long choice) {
            base.ProcessButtonClicked (controlNo);

            switch (controlNo) {
            }
            return 0;
        }
      
    }
    #endregion
}
