/*
 * Declares a DataGrid subclass whose OnKeyDown override and private Tab and FocusCell helpers all
 * have empty bodies.
 */
using System.Windows;
using System.CodeDom.Compiler;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Controls.Primitives;
using Forms;
using GeneralFormsInit;
using WinSkattMainClass;
using CoreInfo;
using CoreEventManager;
using CoreFormModel;

namespace FormsInit
{
    public class P_UTD2005_1_DataGrid : System.Windows.Controls.DataGrid
    {
        /// <summary>
        /// Because base.OnKeyDown is not called, keys reaching this grid skip the DataGrid's
        /// built-in handling, such as arrow, Enter and Tab navigation.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
        }

        private void Tab(System.Windows.Input.FocusNavigationDirection direction)
        {
        }

        private void FocusCell(System.Windows.Input.FocusNavigationDirection direction)
        {
        }
    }
}
