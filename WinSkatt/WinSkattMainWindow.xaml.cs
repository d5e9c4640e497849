/*
 * Declares the main ribbon window's state: one GuideNy and one GuideOppna reference, a mouse flag
 * and an X/Y position.
 */
using System.Data.SqlClient;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Themes;

namespace WinSkatt
{
	/// <summary>
	/// Interaction logic for WinSkattMainWindow.xaml
	/// </summary>
	public partial class WinSkattMainWindow : RibbonWindow
	{
		Guides.Ny.GuideNy _wgNy;
		Guides.Oppna.GuideOppna wgOppna;

        /// <summary>
        /// The flag and the two coordinates below are private fields of this window only, so each
        /// window instance keeps its own mouse state.
        /// </summary>
        private bool mouseMove;
        private double mousePosY;
        private double mousePosX;
	}
}
