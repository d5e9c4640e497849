/*
 * Page 1 of the P_UTDELUTRYMME worksheet. It recomputes through the inherited SumAll when the page
 * opens and after an edit to any field SumAll reads. Edits to 780000061 and 780000062 are flagged
 * as user-changed, so SumAll stops copying 780000021 and 780000022 into them.
 */
namespace Forms
{
    #region Using
    using System;
    using CommonWinSkattFunctions;
    using WinSkattMainClass;
using CoreInfo;
    #endregion Using
    public class P_UTDELUTRYMME_1 : P_UTDELUTRYMME
    {
        #region Constructors and Destructor
        public P_UTDELUTRYMME_1(long pageNo, long multNo) : base(pageNo, multNo) { }
        #endregion Constructors and Destructor
        #region Functions
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            this.SumAll();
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
                case 780000022:    //Auktoriserat bolag
                    // The dialog only warns: SumAll still runs with the entered total. For
                    // example, 780000021 = 10 with 780000022 = 5 gives a quota of 143275 * 10 / 5
                    // = 286550.
                    if (this.GetField(780000022) < this.GetField(780000021))
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Totala antalet andelar kan inte vara mindre än dina andelar.", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.OkOnly, CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                    }
                    this.SumAll();
                    break;
                case 780000061:    //Restituerat bolag
                    if (controlNo == 780000061)
                    {
                        // The flag is set before SumAll, so this same recalculation already keeps
                        // the typed value instead of resetting it from 780000021.
                        this.SetUserChangedField(780000061,true);
                    }
                    this.SumAll();
                    break;
                case 780000062:    //Restituerat bolag
                    if (controlNo == 780000062)
                    {
                        // Same order as for 780000061: the flag first, so SumAll keeps the typed
                        // total instead of copying 780000022.
                        this.SetUserChangedField(780000062, true);
                    }
                    this.SumAll();
                    break;
                case 780000020:    //Auktoriserat bolag
                case 780000021:    //Auktoriserat bolag
                case 780000050:    //Avyttrat bolag
                case 780000051:    //Avyttrat bolag
                case 780000023:    //Samtliga andelar
                case 780000070:    //Icke avyttrat bolag
                case 780000071:    //Icke avyttrat bolag
                case 780000081:    //Icke restituerat bolag
                case 780000082:    //Icke restituerat bolag
                    // Each of these fields feeds a SumAll formula directly. Fields not listed
                    // reach only the base handler.
                    this.SumAll();
                    break;
                default:
                    break;
            }
            return 0;
        }
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
        #endregion Functions
    }
}
