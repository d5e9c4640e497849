using System.Data.SqlClient;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Core.Info;
using Core.CommonTypes;
using Core.CommonTypes.Markup;
using Core.Reports;
using Core.Main.Views;
using Core.BotManager;
using Core.Main.Guides;
using Core.Print;
using Core.Print.ExportPdf;
using Core.DBManager;
using Core.DBManager.Views;
using Core.Main;
using Core.Main.TreeView;
using Core.Updates;
using Core.Utilities;
using Core.UserSettings;
using Core.FormMenu;
using Core.TableModel;
using Core.FormModel;
using Core.FormModel.Infrastructure;
using ActiproSoftware.Collections;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Shapes;
using ActiproSoftware.Windows.Themes;
using ActiproSoftware.Windows.Extensions;
using Core.StatusModel;

namespace WinSkatt
{
	/// <summary>
	/// Interaction logic for WinSkattMainWindow.xaml
	/// </summary>
	public partial class WinSkattMainWindow : RibbonWindow
	{
		/// <summary>
		/// Static, so one value is shared by every instance of this window rather than held per
		/// window.
		/// </summary>
		private static bool WorksheetAppearanceInitializing;

		/// <summary>
		/// Guides for starting a new case and opening an existing one.
		/// </summary>
		Guides.Ny.GuideNy _wgNy;
		Guides.Oppna.GuideOppna wgOppna;

		private bool mainWindowLoaded;

        /// <summary>
        /// Drag state: the flag marks that a mouse drag is under way, and the two positions below
        /// hold the last pointer coordinates so each move can be measured from them.
        /// </summary>
        private bool mouseMove;
        private double mousePosY;
        private double mousePosX;
	}
}
