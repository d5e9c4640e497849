/*
 * Provides a base worksheet form for derived classes to extend. It records each form copy as
 * initialized in shared application data and offers empty SumAll and GetBasuppgifter hooks for
 * overrides. Preprocessing refreshes the main window zoom after the base class has run. The other
 * processing overrides defer to the base and return 0.
 */
using System;
using System.Linq;

using CoreUtilities;
using CoreCommonTypes;
using CoreSharedResources;
using CoreSharedResources.Dialogs;
using CoreConversionManager;
using CoreDataBase;
using CoreMainForm;
using CoreTableModel;
using CoreFormModel;
using CoreEventManager;
using CoreBotManager;
using CoreInfo;


using WinSkattMainClass;
using WinSkattInfo;
using CorePrintEngine;
using CoreFileSerializer;
using CoreFormMode;
using CoreImportExport;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;
using System.Windows.Threading;
using System.Windows;
using ActiproSoftware.Windows.Controls.Wizard;

using System.Windows.Forms;
using FormsControl = System.Windows.Forms;

namespace CommonWinSkattFunctions
{
	public class WinSkattGeneralFormWorksheet : WinSkattForm
	{
		public WinSkattGeneralFormWorksheet(long pageNo, long multNo)
			: base(pageNo, multNo)
		{
		}

		/// <summary>
		/// Builds the key from the form number and EnclNoInternal, joined by "-". The Contains
		/// check keeps FormsInitialized from getting the same key twice when the same copy is
		/// initialized again.
		/// </summary>
		public virtual void Initialize()
		{
			CoreFormModel.Form aForm = WinSkattMainClass.WinSkattMain.Instance.FormModel.GetForm(FormNo, MultNo);
			string initializedKey = aForm.FormNo + "-" + aForm.EnclNoInternal;
			if (!WinSkattMain.Instance.AppData.FormsInitialized.Contains(initializedKey))
				WinSkattMain.Instance.AppData.FormsInitialized.Add(initializedKey);
		}
		/// <summary>
		/// Empty hooks that derived forms override with their own calculations.
		/// </summary>
		public virtual void SumAll() { }
		public virtual void GetBasuppgifter() { }

		public override int PreProcessForm()
		{
			base.PreProcessForm();
			// Zoom is refreshed only after the base preprocessing has run.
			WinSkattMain.Instance.UpdateZoom();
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
			return 0;
		}
	}
}
