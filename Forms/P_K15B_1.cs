/*
 * Drives one worksheet page: it derives result fields from two input pairs, keeps dependent totals
 * in step and calls SumLinkedForms for forms 102 and 196 when watched results change.
 * PreProcessForm sets up popup menus and hyperlinks, then calls SumAll so derived fields are
 * filled when the page opens. Each edit goes through ProcessControl, which snapshots three result
 * fields, runs the matching cascade and compares afterwards. Right-click and the dynamic popup
 * read the instances of form 196 to offer and copy a name and amount. Hyperlink clicks open a
 * target form and, for two of the links, link it back to this page.
 */
using System.Windows.Forms;
using CommonWinSkattFunctions;
using CoreMain;
using CoreMainForm;
using CoreFormModel;
using CoreTableModel;
using CoreInfo;
using CoreCommonTypes;

namespace Forms
{
	/// <summary>
	/// A not very pretty form for our system.
	/// </summary>
	public class P_K15B_1: WinSkattFormWorksheet
	{
		#region CONSTRUCTORS

		public P_K15B_1(long pageNo, long multNo)
			: base(pageNo, multNo)
		{

		}
		#endregion



		/// <summary>
		/// Menus are registered for the six fields that the right-click handler and the dynamic
		/// popup serve. The captions set here are read back by ProcessLeftButtonClicked, where they
		/// pick the target form for links 901 and 902.
		/// </summary>
		public override int PreProcessForm()
		{

			base.PreProcessForm();
            InitializePopupMenu(210000006L);
            InitializePopupMenu(210000009L);

            InitializePopupMenu(210000024L);
            InitializePopupMenu(210000027L);

            InitializePopupMenu(210000040L);
            InitializePopupMenu(210000041L);


            SetHyperlinkText(210000901L, "N3A");
            SetHyperlinkText(210000902L, "N3A");
            SetHyperlinkText(210000903L, "83");
            SetHyperlinkText(210000904L, "64");
            SetHyperlinkText(210000905L, "83");
            SetHyperlinkText(210000906L, "83");
			
			// The six hyperlinks are usable only when GetMainForm() returns 102; any other value
			// disables the same set.
			if(GetMainForm() == 102)
			{
				EnableControls(true, new long[] {210000903L, 210000906L, 210000904L, 210000905L, 210000901L, 210000902L}); 
			}
			else
			{
				EnableControls(false, new long[] {210000903L, 210000906L, 210000904L, 210000905L, 210000901L, 210000902L}); 
			}
			

			// Fills the derived fields from stored inputs before the page is used, without the
			// linked-form re-summing that ProcessControl does.
			SumAll();

			return 0;
		}

		public override int PostProcessForm()
		{
			base.PostProcessForm();
			return 0;
		}

		public override int ProcessControl(long controlNo)
		{
			base.ProcessControl(controlNo);

		    double val = 0;
			double K15B_SKATTDITT;
            double K15B_SKATTERG;
            double K15B_SUMMA_PROCENTSKATT;
			
			// The snapshot is taken before the switch so the checks after it can tell whether this
			// edit changed fields 36, 21 or 20; reading them after the switch would always compare
			// equal.
			K15B_SKATTDITT = GetField(210000036L);
			K15B_SKATTERG = GetField(210000021L);
			K15B_SUMMA_PROCENTSKATT = GetField(210000020L);

			switch(controlNo)
			{
				//*Check person no
				case 210000040L: CheckPersonNumber(controlNo); break;
                case 210000041L: CheckPersonNumber(controlNo); break;
				
				//*Check date
				case 210000007L: CheckDate(controlNo); break;
				case 210000025L: CheckDate(controlNo); break;
				
				//*Update table 10-11, 
				//*Update table 18-20
				case 210000008L: 
				case 210000009L: 
				case 210000010L: 
                case 210000011L:
					// Editing any of fields 8 to 11 recomputes the difference, so direct input
					// into 10 or 11 is overwritten. For example, 1000 in field 8 and 1500 in field
					// 9 give val = -500, and both field 10 and field 11 are derived from that same
					// -500. Fields 18, 20 and 21 are then copied or summed from the new results.
					val = GetField(210000008L) - GetField(210000009L);
					SetField(210000010L, CoreCommonTypes.CTMath.PosValue(val));
					SetField(210000011L, CTMath.RoundDown(CTMath.AbsNegValue(val)));
					SetField(210000018L, GetField(210000010L));
					SetField(210000020L, SumFields(new long[] {210000018L, 210000019L}));
                    SetField(210000021L, GetField(210000011L));
					break;
				//*Update table 18,20		
            case 210000018L:// Update table 18-20
				case 210000019L:// Update table 18-20
				case 210000020L:// Update table 18-20
            case 210000021L:// Update table 18-20
				case 210000023L: // Update table 18-20
					// Fields 18, 20 and 21 are restored from their sources, so manual edits to
					// them do not stick; the ConstMultiply call with factor 0.7 runs last, after
					// the sum.
					SetField(210000018L, GetField(210000010L));
					SetField(210000020L, SumFields(new long[] {210000018L, 210000019L}));
					SetField(210000021L, GetField(210000011L));
                    ConstMultiply(210000023L, 210000019L, 0.7);
                break;
					
				//*Update table 23-26, 
				//*Update table 38
				case 210000026L: 
				case 210000027L: 
				case 210000028L: 
                case 210000029L:
					// Same pattern for fields 26 to 29 but without a rounding step; the results
					// are copied to 36 and 37, and field 36 feeds the linked-form check below.
					val = GetField(210000026L) - GetField(210000027L);
					SetField(210000028L, CTMath.PosValue(val));
					SetField(210000029L, CTMath.AbsNegValue(val));
					SetField(210000036L, GetField(210000028L));
					SetField(210000037L, GetField(210000029L));
					break;
				//*Update table 38
                case 210000036L:
				case 210000037L: 
					// Fields 36 and 37 are recomputed from 28 and 29, so direct edits to them are
					// replaced.
					SetField(210000036L, GetField(210000028L));
					SetField(210000037L, GetField(210000029L));
					break;
			}
			

			// Linked forms are re-summed only when a watched field actually changed: a change in
			// 36 or 21 triggers form 102, a change in 20 triggers form 196, and both can run for
			// one edit.
			if(K15B_SKATTDITT != GetField(210000036L) ||
				K15B_SKATTERG != GetField(210000021L))
			{
                SumLinkedForms(102L, 210L, false);				
			}
            if (K15B_SUMMA_PROCENTSKATT != GetField(210000020L))
			{
                SumLinkedForms(196L, 210L, false);
			}

			return 0;
		}

		public override int ProcessLeftButtonClicked(long controlNo)
		{
			base.ProcessLeftButtonClicked(controlNo);

			//Kolla hyperlänkar
            switch (controlNo)
            {
                case 210000901L:
                case 210000902L:

				case 210000903L:
				case 210000904L:
				case 210000905L:
				case 210000906L:
					{
						// Starts from the caption set in PreProcessForm; the inner switch keeps it
						// for 901 and 902 and replaces it with P_1 for the other four.
						string value = GetHyperlinkText(controlNo);
						long controlNoToShow= 0;
						bool createLink = true;

                        switch (controlNo)
                        {

                            case 210000901L:
                            case 210000902L:
								controlNoToShow= 196000008L;
								break;

							case 210000903L:
							case 210000905L:
							case 210000906L:
                                // These links always go to form P_1 at a field chosen from controlNoToShow,
                                // without linking back, so a page of form 102 is not re-linked to
                                // this worksheet.
                                value = "P_1";
                                createLink = false;
                                controlNoToShow = 102000065L;
								break;

							case 210000904L:
                                value = "P_1";
                                createLink = false;
                                controlNoToShow = 102000048L;
								break;
						}

						long linkFormNo = GetFormNoFromHyperlinkText(value);
						// The first free instance is the default target; the block below may swap
						// it for an instance already linked to this page or for the first
						// instance.
						long linkMultNo = GetFirstFreeMultNoInForm(linkFormNo);
						CoreFormModel.Form currentForm = FormModel.GetForm(FormNo, MultNo);


						bool formlyExists = FormExist(linkFormNo);

						// The search is skipped when the form does not exist or is a main form.
						// Otherwise an instance already linked to this page wins; failing that,
						// the first instance is used only when the form allows multiples and the
						// first free number is above 1.
						if(formlyExists && !CoreInfo.ApplicationInfo.FormInfo.IsMainForm(linkFormNo))
						{
							//Fall 1 - Leta efter en formulär som redan finns kopplad 
                            if (FormModel.GetFirstFormLinkedToForm(linkFormNo, currentForm) != null)
								linkMultNo = FormModel.GetFirstFormLinkedToForm(linkFormNo, currentForm).MultNo;
							//Fall 2 - Leta efter en tom flerblankett
                            else if (CoreInfo.ApplicationInfo.FormInfo.IsMultiple(linkFormNo) && linkMultNo > 1)
								linkMultNo = GetFirstMultNoInForm(linkFormNo);
						}

						// The target opens at the field converted from controlNoToShow.
						WinSkattMainClass.WinSkattMain.Instance.ShowForm(linkFormNo, 0, MainForm.ControlNoToFieldNo(controlNoToShow),linkMultNo);
						
						//Ta länkningen motsatt håll till queryn
						if(createLink)
						{
                            // Existing links on the target are cleared first, so it ends up linked
                            // only to this page; only 901 and 902 get here, since the other four
                            // set createLink to false.
                            CoreFormModel.Form linkedForm = FormModel.GetForm(linkFormNo, linkMultNo);
                            linkedForm.RemoveAllLinks();
                            linkedForm.AddLink(currentForm);
                        }
					}
					break;
			}

			return 0;
		}

		/// <summary>
		/// Copies a name, an amount and a second text field from form 196 into one of two field
		/// triples, then reruns ProcessControl so dependent fields and linked sums follow.
		/// </summary>
		public override int ProcessRightMouseButtonDown(long controlNo,long choice)
		{
			base.ProcessButtonClicked(controlNo);

            switch (controlNo)
            {

                case 210000006L:
                case 210000009L:
                case 210000040L:
					// K15A1-25-26
					long firMult = 0;
					firMult = GetFirstMultNoInForm(196L);
					// Walks the instances of form 196 until the next mult number is 0. Each
					// instance with a non-empty name overwrites the three fields, so the last such
					// instance is the one kept; if none has a name the fields stay unchanged.
					while (firMult != 0)
					{
						string val = GetXField(196000003L, firMult);
						double val2 = 0;
						// A non-zero field 196010036 is taken as negative, otherwise 196010035 is
						// used as is: 2000 in the first gives -2000, while 0 there with 700 in the
						// second gives 700.
						if (GetField(196010036L, firMult) != 0)
						{
							val2 = -GetField(196010036L, firMult);
						}
						else
						{
							val2 = GetField(196010035L, firMult);
						}

						if(val.Length > 0)
						{
							SetField(210000006L, val);
                            SetField(210000009L, val2);
                            // The field is read with the same mult number as the per-instance
                            // reads above.
                            SetField(210000040L, GetXField(196000004L, firMult));
						}
						firMult = GetNextMultNoInForm(196L, firMult);
					}
					// Runs the field 8 to 11 case so fields 10, 11, 18, 20 and 21 and the
					// linked-form sums follow the copied amount.
					ProcessControl(210000009L);
					break;

                case 210000024L:
                case 210000027L:
                case 210000041L:  
					// K15A1-25-26
					firMult = 0;
					firMult = GetFirstMultNoInForm(196L);
					while (firMult != 0)
					{
						string val = GetXField(196000003L, firMult);
						double val2 = 0;
						if (GetField(196010036L, firMult) != 0)
						{
							val2 = -GetField(196010036L, firMult);
						}
						else
						{
							val2 = GetField(196010035L, firMult);
						}
                        if (val.Length > 0)
                        {
                            SetField(210000024L, val);
                            SetField(210000027L, val2);
                            SetField(210000041L, GetXField(196000004L, firMult));                            
                        }
						firMult = GetNextMultNoInForm(196L, firMult);
					}
					// Runs the field 26 to 29 case so 28, 29, 36 and 37 follow the copied amount.
					ProcessControl(210000027L);
					break;
            }
			return 0;
		}

		/// <summary>
		/// Builds popup text from form 196 using the same sign rule as the right-click copy;
		/// controls outside the two groups return null.
		/// </summary>
		public override string[] ProcessDynamicContextPopUpMenuItems(long controlNo)
		{
			string[] list = null;
			long firMult = GetFirstMultNoInForm(196L);
			string value1 = "";
			string value2 = "";
			int foundSomething = 0;

            switch (controlNo)
            {

                case 210000006L:
                case 210000009L:
                case 210000040L:


					// K15A1-25-26
					firMult = GetFirstMultNoInForm(196L);
					while (firMult != 0)
					{
						value1 = GetXField(196000003L, firMult);
						if (GetField(196010036L, firMult) != 0)
						{
							value2 = FormatString.DoubleToString(-GetField(196010036L, firMult));
						}
						else
						{
							value2 = FormatString.DoubleToString(GetField(196010035L, firMult));
						}

						if(value1.Length > 0)
						{
							// Each match replaces the array, so the returned list holds one entry,
							// from the last named instance, with the amount shown with thousand
							// separators.
							list = new string[] {"Från N3A: "+ value1 + " : "+ FormatString.ThousandSeparator(value2) +" kr"};
							foundSomething ++;
						}
						firMult = GetNextMultNoInForm(196L, firMult);
					}
					// When no instance has a name, a single message item is returned instead of
					// null.
					if(foundSomething == 0)
					{
						list = new string[] {"Inga namn inmatade på N3A blanketten/blanketterna."};
					}
					break;

                case 210000024L:
                case 210000027L:
                case 210000041L:

					// K15A1-25-26
					firMult = GetFirstMultNoInForm(196L);
					while (firMult != 0)
					{
						value1 = GetXField(196000003L, firMult);
						if (GetField(196010036L, firMult) != 0)
						{
							value2 = FormatString.DoubleToString(-GetField(196010036L, firMult));
						}
						else
						{
							value2 = FormatString.DoubleToString(GetField(196010035L, firMult));
						}
                        if (value1.Length > 0)
                        {
                            list = new string[] { "Från N3A: " + value1 + " : " + FormatString.ThousandSeparator(value2) + " kr" };
                            foundSomething++;
                        }
						firMult = GetNextMultNoInForm(196L, firMult);
					}
					if(foundSomething == 0)
					{
						list = new string[] {"Inga namn inmatade på N3A blanketten/blanketterna."};
					}
					break;
			}
			return list;
		}

		/// <summary>
		/// Recomputes both cascades from stored inputs in the same order as ProcessControl, but
		/// with no snapshot comparison and no SumLinkedForms calls.
		/// </summary>
		public override void SumAll()
		{
			double val = 0;
			val = GetField(210000008L) - GetField(210000009L);
			SetField(210000010L, CoreCommonTypes.CTMath.PosValue(val));
			SetField(210000011L, CTMath.RoundDown(CTMath.AbsNegValue(val)));
			SetField(210000018L, GetField(210000010L));
			SetField(210000020L, SumFields(new long[] {210000018L, 210000019L}));
			SetField(210000021L, GetField(210000011L));
				
			SetField(210000018L, GetField(210000010L));
			SetField(210000020L, SumFields(new long[] {210000018L, 210000019L}));
			SetField(210000021L, GetField(210000011L));
			ConstMultiply(210000023L, 210000019L, 0.7);
			
			
			val = 0;
			val = GetField(210000026L) - GetField(210000027L);
			SetField(210000028L, CTMath.PosValue(val));
			SetField(210000029L, CTMath.AbsNegValue(val));
			SetField(210000036L, GetField(210000028L));
			SetField(210000037L, GetField(210000029L));
				
			SetField(210000036L, GetField(210000028L));
			SetField(210000037L, GetField(210000029L));
		}

	}
}
