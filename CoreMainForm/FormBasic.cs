/*
 * Provides one static check that accepts a percent value unless it is greater than 100; there is
 * no lower bound.
 */
#region Using directives

using System.Windows;
using System.Windows.Controls;

using CoreFormModel;
using CoreMain;
using CoreSharedResources.Dialogs;
using ActiproSoftware.Windows.Controls.Calendar;
#endregion
namespace CoreMainForm
{
    #region class FormBasic
    public class FormBasic
    {
        public static bool ValidatePercent(double percent)
        {
            // For example, 100 returns true and 100.5 returns false; NaN returns true because NaN
            // > 100 is false.
            if (!(percent > 100))
            {
                return true;
            }
            return false;
        }
    }
    #endregion //class FormBasic
}
