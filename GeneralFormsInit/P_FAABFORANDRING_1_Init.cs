/*
 * Drives the P_FAABFORANDRING_1 dialog: its form, model and the page, mult and field numbers live
 * in static fields shared by all instances. Callers set PageNo, MultNo and FieldNo beforehand,
 * because CanvasLoaded passes them with the model and current form to OnLoadedDialog and keeps the
 * returned form. During that call skipNextFocusInGridChangedEvent is held true. Unload hands the
 * form to OnUnloadedDialog, and the button handlers forward to form methods only while a form is
 * active.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Input;


namespace GeneralFormsInit
{
	/// <summary>Interaction logic for P_FAABFORANDRING_1 Form</summary>
	public partial class P_FAABFORANDRING_1_Init : ResourceDictionary
	{
		private static Forms.P_FAABFORANDRING_1 form = null;
		private static CoreFormModel.FormModel model = null;

		/// <summary>
		/// Static, so these keep the last values set through PageNo, MultNo or FieldNo on any
		/// instance, and CanvasLoaded uses them.
		/// </summary>
		private static long pageNo;
		private static long multNo;
		private static long fieldNo;

		/// <summary>
		/// Public and static so it can be read outside this class; CanvasLoaded holds it true only
		/// while OnLoadedDialog runs.
		/// </summary>
		public static bool skipNextFocusInGridChangedEvent = false;

		public P_FAABFORANDRING_1_Init()
		{

		}

		public void CanvasLoaded(object sender, System.Windows.RoutedEventArgs e)
		{
			// If OnLoadedDialog throws, the reset below is not reached and the flag stays true.
			skipNextFocusInGridChangedEvent = true;
			// The static field is written directly; the current form goes in and OnLoadedDialog's
			// return value replaces it.
			form = GeneralFunctions.OnLoadedDialog(Model, PageNo, MultNo, FieldNo, form, sender, e) as Forms.P_FAABFORANDRING_1;
			skipNextFocusInGridChangedEvent = false;
		}

		public void CanvasUnloaded(object sender, System.Windows.RoutedEventArgs e)
		{
			form = GeneralFunctions.OnUnloadedDialog(form) as Forms.P_FAABFORANDRING_1;
		}

		public void LostForandringListViewFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
		}

		#region ButtonHandlers
		/// <summary>
		/// Each button handler does nothing when no form is active; otherwise it calls the matching
		/// form method.
		/// </summary>
		public void ClickedNy(object sender, RoutedEventArgs e)
		{
			if (this.ActiveForm != null)
			{
				this.ActiveForm.ResetValues();
			}
		}
		public void ClickedTaBort(object sender, RoutedEventArgs e)
		{
			if (this.ActiveForm != null)
			{
				this.ActiveForm.DeleteSelected();
			}
		}
		public void ForandringGridViewColumnHeaderClicked(object sender, RoutedEventArgs e)
		{
			if (this.ActiveForm != null)
			{
				// Sender and event arguments are passed on unchanged.
				ActiveForm.ForandringGridViewColumnHeaderClicked(sender, e);
			}
		}
		public void Ok(object sender, RoutedEventArgs e)
		{
			if (this.ActiveForm != null)
			{
				this.ActiveForm.Ok();
			}
		}
		public void Avbryt(object sender, RoutedEventArgs e)
		{
			if (this.ActiveForm != null)
			{
				this.ActiveForm.Avbryt();
			}
		}
		#endregion

		public static Forms.P_FAABFORANDRING_1 GetActiveForm() { return form; }
		public Forms.P_FAABFORANDRING_1 ActiveForm { get { return form; } set { form = value; } }
		public CoreFormModel.FormModel Model { get { return model; } set { model = value; } }

		/// <summary>
		/// Instance properties over static fields, so a value set on one dictionary instance is
		/// seen by all.
		/// </summary>
		public long PageNo { get { return pageNo; } set { pageNo = value; } }
		public long MultNo { get { return multNo; } set { multNo = value; } }
		public long FieldNo { get { return fieldNo; } set { fieldNo = value; } }
	}
}
