/*
 * Makes a WinSkatt-specific print content the shared instance through Setup, and when a page is
 * prepared for printing, passes its canvas and page to the main application's cross-over line
 * element manager.
 */
using System.Windows;
using System.Windows.Controls;
using CoreFormModel;
using PNContent = System.Windows.Documents.TextElementCollection<System.Windows.Documents.Block>;
using CoreInfo;
using CoreMainForm;
using WinSkattDialogs;
using CoreCommonTypes;

namespace CorePrintEngine
{
    internal class WinSkattWpfContent : WPFContent
    {
        public static void Setup()
        {
            instance = new WinSkattWpfContent();
        }

        public override void SetupForPrint(Canvas canvas, CoreFormModel.Page page)
        {
            WinSkattMainClass.WinSkattMain.CCrossOverLineUIElementManager.Setup(null, canvas, page, true);
        }
    }
}
