/*
 * Extends MainForm with two helpers for WinSkatt forms. A static method writes one value into the
 * same field of every instance of four specific forms, and an instance method refreshes this
 * form's header from its model form. Forms are reached through the WinSkattMain singleton's
 * AnyForm and FormModel objects.
 */
using System.Data;
using System.Windows.Forms;

using CoreCommonTypes;
using CoreConversionManager;
using CoreFormMode;
using CoreFormModel;
using CoreFileSerializer;
using CoreInfo;
using CoreMain;
using CoreMainForm;
using CorePrintEngine;
using CoreSharedResources;
using CoreTableModel;
using CoreUtilities;
using CoreWarningManager;

using WinSkattMainClass;

namespace CommonWinSkattFunctions
{
    public partial class WinSkattForm : MainForm
    {
        #region Constructors
        public WinSkattForm()
            : base()
        {
        }

        /// <summary>
        /// Passes the page number and instance (mult) number straight to MainForm.
        /// </summary>
        public WinSkattForm(long pageNo, long multNo)
            : base(pageNo, multNo)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each field id is the form number followed by 000004, e.g. form 855 gives 855000004, so
        /// the same field is set on forms 855, 850, 865 and 860. A form that fails the FormExist
        /// check is skipped.
        /// </summary>
        public static void UpdateBilBilagor (string value)
        {
            if (WinSkattMain.Instance.AnyForm.FormExist(855, 1))
            {
                // Walks the instance numbers with first/next calls until 0 is returned. If the
                // first call returns 0, the loop body never runs.
                for (long lMultNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(855); lMultNo != 0; lMultNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(855, lMultNo))
                {
                    WinSkattMain.Instance.AnyForm.SetField(855000004, value, lMultNo);
                }
            }
            if (WinSkattMain.Instance.AnyForm.FormExist(850, 1))
            {
                for (long lMultNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(850); lMultNo != 0; lMultNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(850, lMultNo))
                {
                    WinSkattMain.Instance.AnyForm.SetField(850000004, value, lMultNo);
                }
            }
            if (WinSkattMain.Instance.AnyForm.FormExist(865, 1))
            {
                for (long lMultNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(865); lMultNo != 0; lMultNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(865, lMultNo))
                {
                    WinSkattMain.Instance.AnyForm.SetField(865000004, value, lMultNo);
                }
            }
            if (WinSkattMain.Instance.AnyForm.FormExist(860, 1))
            {
                for (long lMultNo = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(860); lMultNo != 0; lMultNo = WinSkattMain.Instance.AnyForm.GetNextMultNoInForm(860, lMultNo))
                {
                    WinSkattMain.Instance.AnyForm.SetField(860000004, value, lMultNo);
                }
            }

        }

        public void SetHeader()
        {

            // Resolves this form's model entry by FormNo and MultNo, so the header is built for
            // this specific instance.
            CoreFormModel.Form form = WinSkattMain.Instance.FormModel.GetForm(this.FormNo, MultNo);

            SetHeader(form);


        }
        #endregion

    }
}
