/*
 * Page two of the dividend allowance worksheet recalculates the salary requirement through the
 * inherited UpdatePage2, then the whole worksheet through SumAll, whenever the requirement box or
 * either pay field changes. Opening the page runs only UpdatePage2, so its totals are as SumAll
 * last left them.
 */
namespace Forms
{
    #region Using
    using System;
    using CommonWinSkattFunctions;
    using WinSkattMainClass;
using CoreInfo;
    #endregion Using
    public class P_UTDELUTRYMME_2 : P_UTDELUTRYMME
    {
        #region Constructors and Destructor
        public P_UTDELUTRYMME_2(long pageNo, long multNo) : base(pageNo, multNo) { }
        #endregion Constructors and Destructor
        #region Functions
        public override int PreProcessForm()
        {
            base.PreProcessForm();
            // Page 2 is refreshed before the page is shown, so its text and requirement values are
            // current.
            this.UpdatePage2();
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
                case 780005010:    //Lönekrav
                case 780005020:    //Kontant ersättning
                    // UpdatePage2 must run first, because SumAll reads 780005024, which it sets.
                    this.UpdatePage2();
                    this.SumAll();
                    break;
                case 780005021:    //Differans
                    // Only a warning; the value is still used.
                    if (this.GetField(780005021) < this.GetField(780005020))
                    {
                        CoreSharedResources.Dialogs.QuickMessage.Show("Beloppet kan inte vara lägre än din kontanta ersättning i fältet ovan", "Fel", CoreSharedResources.Dialogs.QuickMessage.Type.OkOnly, CoreSharedResources.Dialogs.QuickMessage.Image.Error);
                    }
                    // UpdatePage2 copies 780005021 into 780005022 and derives the requirement in
                    // 780005024 from it, so a lower total still changes the requirement SumAll
                    // checks; e.g. 400000 gives 332600.
                    this.UpdatePage2();
                    this.SumAll();
                    break;
                default:
                    break;
            }
            return 0;
        }
        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // The right-button event goes to the base button-click handler, and choice is ignored.
            base.ProcessButtonClicked(controlNo);
            return 0;
        }
        #endregion Functions
    }
}
