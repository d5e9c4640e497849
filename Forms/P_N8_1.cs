/*
 * Maintains a worksheet whose fields are numbered 189000xxx: the tri-state checkbox pair,
 * income-year fields and two computed totals. It also re-sums forms 137 and 209 from this one, and
 * SumAll repeats the derived-field steps so a full recompute matches edit-time results.
 */
using CoreInfo;
using CoreMainForm;
using CoreBotManager;
using CoreUtilities;
using CoreFormModel;
using CoreTableModel;
using CoreWarningManager;
using CoreConversionManager;
using CoreImportExport;
using CorePrintEngine;
using CoreFileSerializer;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls;
using CommonWinSkattFunctions;
using WinSkattMainClass;

namespace Forms
{
  public class P_N8_1 : WinSkattFormWorksheet
  {
    public P_N8_1(long pageNo, long multNo)  : base(pageNo, multNo)
    {
    }

		public override int PreProcessForm()
		{
			base.PreProcessForm();
			// Unlike P_3_1, the base runs first; the flag then sets at most one of the two boxes
			// to "X", or clears both when it is null.
			if (!WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr.HasValue)
			{
				SetField(189000012, null);
				SetField(189000013, null);
			}
			else if (WinSkattMain.Instance.AppData.IsDubblaTaxeringsAr == true)
			{
				SetField(189000013, null);
				SetField(189000012, "X");
			}
			else
			{
				SetField(189000013, "X");
				SetField(189000012, null);
			}

			// The year is refilled from the base data only while the user has changed neither year
			// field; the calendar-year check runs either way.
			if(!IsUserChangedField(189000003) && !IsUserChangedField(189000004))
			{
				SetRYearFromBasUppg(189000003, 189000004, MultNo);
			}			
			
			SetIfKalenderAr(189000003, 189000004, MultNo);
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

	    switch (controlNo)
		{
		    case 189000001:
		    case 189000002:
		      {
			      base.ToggleCheckBoxStatusX(controlNo, 189000001, 189000002);
			      SetIfKalenderAr(189000003, 189000004, MultNo);

			      break;
		      }
				case 189000003:
				case 189000004:
	      {
		      base.CheckRYear(controlNo, 189000004);
		      // Clearing a year field clears its user-changed flag, so once both are empty the
		      // year falls back to the base data.
		      if (EmptyField(controlNo, 0))
		      {
			      SetUserChangedField(controlNo, false);					
		      }
		      else
		      {
			      SetUserChangedField(controlNo, true);					
		      }

		      if (!IsUserChangedField(189000003) && !IsUserChangedField(189000004))
		      {
			      SetRYearFromBasUppg(189000003, 189000004, MultNo);
		      }
					else
		      {
			      SetIfKalenderAr(189000003, 189000004, MultNo);
		      }

		      break;
	      }

	    	case 189000012:
		    case 189000013:
			  {
				  base.ToggleCheckBoxStatusX(controlNo, 189000012, 189000013);
				  DubblaTaxeringsYear(base.GetXField(189000012, null), base.GetXField(189000013, null));

				  break;
				}
				
		    case 189000021:
		    case 189000026:
		    case 189000031:
	      {
		    	// GetLoopValues reads from 189000021 to 189000036 in steps of 5, i.e. 021, 026,
		    	// 031 and 036, exactly the controls handled here.
		    	SetField(189000061, GetLoopValues(189000021, 189000036, 5, MultNo, 0, false));			  
				  // This path re-sums form 137 without checking FormExist, unlike the cases below.
				  SumLinkedForms(137, 189);
			 
				  break;
			  }
				case 189000036:
				{
					SetField(189000061, GetLoopValues(189000021, 189000036, 5, MultNo, 0, false));			  
					SumLinkedForms(137, 189);

					break;
				}
				case 189000071:
				case 189000076:
	      {
		      // Field 189000081 is the plain sum of 189000071 and 189000076, after which each of
		      // forms 137 and 209 is re-summed only if it exists.
		      SetField(189000081, GetField(189000071) + GetField(189000076));
		      if (FormExist(137))
		      {
			      SumLinkedForms(137, 189);
		      }
		      if (FormExist(209))
		      {
		        SumLinkedForms(209, 189);
	        }
		      break;
	      }
	      case 189000091:
	      case 189000111:
	      {
		      if (FormExist(137))
		      {
			      SumLinkedForms(137, 189);
		      }

	        if (FormExist(209))
	        {
	          SumLinkedForms(209, 189);
	        }
	        break;
	      }
	    }

      return 0;
    }

    public override int ProcessRightMouseButtonDown(long controlNo, long choice)
    {
      base.ProcessButtonClicked(controlNo);

			switch (controlNo)
			{
			}

      return 0;
    }
    /// <summary>
    /// Recomputes both totals and re-sums forms 137 and 209, without the year or checkbox handling.
    /// </summary>
    public override void SumAll()
    {		    	
	    SetField(189000061, GetLoopValues(189000021, 189000036, 5, MultNo, 0, false));			  
			SetField(189000081, GetField(189000071) + GetField(189000076));
			if (FormExist(137))
      {
	      SumLinkedForms(137, 189);
      }
      if (FormExist(209))
        {
          SumLinkedForms(209, 189);
        }
    }
  }
}
