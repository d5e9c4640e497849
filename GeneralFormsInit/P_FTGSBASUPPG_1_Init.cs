using System.Windows;

namespace GeneralFormsInit
{
	/// <summary>
	/// The company settings dialog (page 3000). WinSkattMain.CreateDialogCtrl sets the page, field and
	/// multiple numbers; the numbers are static, so the dictionary merged in the main window, whose
	/// canvas raises Loaded, reads what that call set.
	/// </summary>
	public partial class P_FTGSBASUPPG_1_Init : ResourceDictionary
	{
		private static Forms.P_FTGSBASUPPG_1 form = null;

		private static long pageNo;
		private static long multNo;
		private static long fieldNo;

		public void CanvasLoaded(object sender, RoutedEventArgs e)
		{
			form = GeneralFunctions.OnLoadedDialog(null, pageNo, multNo, fieldNo, form, sender, e) as Forms.P_FTGSBASUPPG_1;
		}

		public void CanvasUnloaded(object sender, RoutedEventArgs e)
		{
			form = GeneralFunctions.OnUnloadedDialog(form) as Forms.P_FTGSBASUPPG_1;
		}

		public long PageNo { get { return pageNo; } set { pageNo = value; } }
		public long MultNo { get { return multNo; } set { multNo = value; } }
		public long FieldNo { get { return fieldNo; } set { fieldNo = value; } }
	}
}
