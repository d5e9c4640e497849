/*
 * Builds a modal print dialog in which the user assembles an ordered list of report rows and then
 * previews, prints, or exports them to PDF, Excel or Word. A row can be a whole form, a single
 * form page or a named tax-calculation printout. Open creates the single static instance and calls
 * Initialize, which shows only those insert controls for which the current form model has matching
 * forms. Every insert control goes through AddCurrent into Add, which stores a ReportElement in
 * the Tag of a new ListViewItem; UpdateListView then keeps all SKV rows grouped after a header
 * row. Print turns the rows into FixedDocuments through GetReportsAsFixedDocument and passes them
 * to the shared print call. The chosen printer and the close-after-print choice are kept in the
 * registry settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Printing;
using System.Linq;

using CoreFormModel;
using CoreInfo;
using CoreMain;
using CoreMainForm;
using CoreSharedResources.Dialogs;
using CorePrintEngine;

using WinSkattMainClass;
using WinSkatt.Guides.VerktygInstallningar;
using CommonWinSkattFunctions;

using CoreUtilities;

using Page = CoreFormModel.Page;

namespace WinSkattDialogs
{
	public partial class Utskriftsdialog : Window
	{
		#region Public Members

		/// <summary>
		/// Holds the dialog currently on screen. Open assigns it before showing the window and
		/// WindowClosed sets it back to null, so it is null whenever no dialog is open.
		/// </summary>
		public static Utskriftsdialog instance;

		#endregion Public Members

		#region Public Methods

		/// <summary>
		/// Only loads the XAML. Initialize must be called before the dialog is shown so that
		/// controls are hidden and the lists are filled; Open does this.
		/// </summary>
		public Utskriftsdialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// NORMAL shows the full report builder. INSTÄLLNINGAR collapses everything except the
		/// printer selection and narrows the window.
		/// </summary>
		public enum Type
		{
			NORMAL,
			INSTÄLLNINGAR
		}

		private void WindowInitialized(object sender, EventArgs e)
		{
			// Runs on Initialized, before ShowDialog, so the modal window already has the main
			// window as its owner when it first appears.
			this.Owner = WinSkattMain.Instance.MainWindow;
		}

		private void WindowLoaded(object sender, RoutedEventArgs e)
		{
			// After registration, every control whose name starts with "buttoninsert" (any case)
			// gets the same tooltip.
			GeneralDialogFunctions.DialogInitializeManager.Add(this);

			// The list holds only leaf FrameworkElements, so the casts below do not yield null,
			// and an unnamed element has an empty Name that fails the StartsWith test.
			List<object> controlList = GetAllControls();

			for (int i = 0; i < controlList.Count; i++)
			{
				if ((controlList[i] as FrameworkElement).Name.ToLower().StartsWith("buttoninsert"))
				{
					(controlList[i] as FrameworkElement).ToolTip = "Klicka för att lägga till detta alternativ i utskriftslistan";
					// 60 * 60 * 1000 ms = 3,600,000 ms, so the tooltip stays up for one hour while
					// the pointer rests on the button.
					ToolTipService.SetShowDuration(controlList[i] as FrameworkElement, 60 * 60 * 1000);
				}
			}

			controlList.Clear();
		}

		/// <summary>
		/// Collects the leaf controls of the window by walking down from its content, which is
		/// expected to be a Canvas.
		/// </summary>
		public List<object> GetAllControls()
		{
			List<object> controlList = new List<object>();

			//Canvas
			GetControlsFromControl(Content as Canvas, ref controlList);

			return controlList;
		}

		/// <summary>
		/// Recursive walk. Container types are matched by exact type (GetType() ==), so a class
		/// derived from Grid or StackPanel counts as a leaf and is added itself instead of being
		/// walked. Containers are never added, only what they hold. Anything that is not a
		/// FrameworkElement, such as a plain string in a TabControl's Items, is dropped.
		/// </summary>
		private void GetControlsFromControl(object control, ref List<object> controlList)
		{
			//Expander
			if (control.GetType() == typeof(Expander))
			{
				Expander expander = control as Expander;
				// An Expander's content is walked only when it is exactly a Grid. Any other
				// content type is skipped entirely, and so are its descendants.
				if (expander.Content.GetType() == typeof(Grid))
				{
					//Grid
					GetControlsFromControl(expander.Content, ref controlList);
				}
				return;
			}
			else if (control.GetType() == typeof(TabControl))
			{
				TabControl tabControl = control as TabControl;

				for (int i = 0; i < tabControl.Items.Count; i++)
				{
					// For a TabControl the items are its TabItems, and each TabItem is handled by
					// the branch below.
					GetControlsFromControl(tabControl.Items[i], ref controlList);
				}
				return;
			}
			else if (control.GetType() == typeof(TabItem))
			{
				TabItem tabItem = control as TabItem;
				if (tabItem.Content != null)
				{
					//Grid
					GetControlsFromControl(tabItem.Content, ref controlList);
				}
				return;
			}
			else if (control.GetType() == typeof(Canvas))
			{
				Canvas canvas = control as Canvas;

				for (int i = 0; i < canvas.Children.Count; i++)
				{
					GetControlsFromControl(canvas.Children[i], ref controlList);
				}
				return;
			}
			else if (control.GetType() == typeof(Grid))
			{
				Grid grid = control as Grid;

				for (int i = 0; i < grid.Children.Count; i++)
				{
					GetControlsFromControl(grid.Children[i], ref controlList);
				}
				return;
			}
			else if (control.GetType() == typeof(StackPanel))
			{
				StackPanel stackPanel = control as StackPanel;

				for (int i = 0; i < stackPanel.Children.Count; i++)
				{
					GetControlsFromControl(stackPanel.Children[i], ref controlList);
				}
				return;
			}
			else if (control is FrameworkElement)
			{
				// A leaf is anything not matched above, and it is added only if it derives from
				// FrameworkElement.
				controlList.Add(control);
			}
		}

		void WindowClosed(object sender, EventArgs e)
		{
			// Cleared first so that Open creates a fresh dialog the next time.
			instance = null;

			ModifyRegistry winSkattRegistry = WinSkattMain.Instance.GetRegistry(WinSkattMain.Registry.ROOT_INSTALLNINGAR);
			// Stores the close-after-print choice as "1" or "0", the same strings that
			// InitializeStangCheckbox reads back. This also runs in INSTÄLLNINGAR mode, where the
			// box is hidden and is not loaded from the registry, so the value written there comes
			// from the box's initial state.
			if (cbStangEfterUtskrift.IsChecked.Value)
			{
				winSkattRegistry.Write("stangUtskriftsDialogen", "1");
			}
			else
			{
				winSkattRegistry.Write("stangUtskriftsDialogen", "0");
			}

			// Saves the window placement under the same key that Open restores it from.
			GeneralDialogFunctions.UpdateWindowToRegistry(GeneralDialogFunctions.Registry.UTSKRIFTSDIALOG, this);
		}

		public static void Open(Type type = Type.NORMAL)
		{
			// A new dialog is built on every call. The previous instance reference is replaced,
			// not reused.
			instance = new Utskriftsdialog();
			instance.Initialize(type);

			// Placement is restored after Initialize, so the Width that INSTÄLLNINGAR mode sets
			// can be overridden by the stored window size.
			GeneralDialogFunctions.UpdateWindowFromRegistry(GeneralDialogFunctions.Registry.UTSKRIFTSDIALOG, instance, false);
			// ShowDialog blocks until the window closes, so Open returns only after WindowClosed
			// has run.
			instance.ShowDialog();
		}

		/// <summary>
		/// Decides which controls exist for the user. In INSTÄLLNINGAR mode only the printer combo
		/// is filled. In NORMAL mode each insert control is first collapsed and then shown again
		/// only when the form model holds forms that the control would add, so a visible insert
		/// button produces at least one row when clicked.
		/// </summary>
		public void Initialize(Type type)
		{
			if (type == Type.INSTÄLLNINGAR)
			{
				FlikOrdinare.Visibility = Visibility.Collapsed;
				FlikÖvriga.Visibility = Visibility.Collapsed;
				btnTaBort.Visibility = Visibility.Collapsed;

				btnMarkeraAlla.Visibility = Visibility.Collapsed;
				TextBlockAntal.Visibility = Visibility.Collapsed;
				TextBoxAntal.Visibility = Visibility.Collapsed;
				reportListView.Visibility = Visibility.Collapsed;
				TextBlockValdaBlanketter.Visibility = Visibility.Collapsed;
				btnPdf.Visibility = Visibility.Collapsed;
				btnPreview.Visibility = Visibility.Collapsed;
				btnPrint.Visibility = Visibility.Collapsed;
				btnCancel.Visibility = Visibility.Collapsed;
				cbStangEfterUtskrift.Visibility = Visibility.Collapsed;
				// Narrows the window for the reduced INSTÄLLNINGAR layout.
				Width = 552;

				// INSTÄLLNINGAR mode skips the checkbox, the list and the button state setup. The
				// printer combo is the only thing filled.
				InitializeSkrivareCombo();
			}
			else
			{
				//Start out with making all reports unavailable.
				TextBlockSkatteberäkningInnevarandeÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningKundutskriftInnevarandeÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningKomplettUtskriftInnevarandeÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningSlutligSkattInnevarandeÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningAckumuleradInkomstInnevarandeÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningUppbördsförteckningInnevarandeÅr.Visibility = Visibility.Collapsed;
				TextBlockSkatteberäkningFöregåendeÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningKundutskriftNästaÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningKomplettUtskriftNästaÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningSlutligSkattNästaÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningAckumuleradInkomstNästaÅr.Visibility = Visibility.Collapsed;
				ButtonInsertSkatteberäkningUppbördsförteckningNästaÅr.Visibility = Visibility.Collapsed;

				// These two buttons are shown again only if one of three forms exists. AddCurrent
				// checks the same three form numbers in the same order when the button is clicked,
				// so a visible button always matches one of its branches.
				EnableControl(ButtonInsertSkatteberäkningSkatteberäkningInnevarandeÅr, false);
				EnableControl(ButtonInsertSkatteberäkningSkatteberäkningNästaÅr, false);

				//Enable reports for the (available) personal info.
				if (WinSkattMain.Instance.AnyForm.FormExist(905, 1) || WinSkattMain.Instance.AnyForm.FormExist(920, 1) || WinSkattMain.Instance.AnyForm.FormExist(370, 1))
				{
					EnableControl(ButtonInsertSkatteberäkningSkatteberäkningInnevarandeÅr, true);
				}

				if (WinSkattMain.Instance.AnyForm.FormExist(915, 1) || WinSkattMain.Instance.AnyForm.FormExist(925, 1) || WinSkattMain.Instance.AnyForm.FormExist(375, 1))
				{
					EnableControl(ButtonInsertSkatteberäkningSkatteberäkningNästaÅr, true);
				}

				// The SlutligSkatt, AckumuleradInkomst and Uppbördsförteckning buttons collapsed
				// above are not shown again anywhere in this method, so only the customer and
				// complete printouts become available for form 900.
				if (WinSkattMain.Instance.AnyForm.FormExist(900, 1))
				{
					TextBlockSkatteberäkningInnevarandeÅr.Visibility = Visibility.Visible;
					EnableControl(ButtonInsertSkatteberäkningKundutskriftInnevarandeÅr, true);
					EnableControl(ButtonInsertSkatteberäkningKomplettUtskriftInnevarandeÅr, true);
				}
				// Form 910 controls the heading named FöregåendeÅr together with the NästaÅr
				// printouts.
				if (WinSkattMain.Instance.AnyForm.FormExist(910, 1))
				{
					TextBlockSkatteberäkningFöregåendeÅr.Visibility = Visibility.Visible;
					EnableControl(ButtonInsertSkatteberäkningKomplettUtskriftNästaÅr, true);
					EnableControl(ButtonInsertSkatteberäkningKundutskriftNästaÅr, true);
				}

				// Pre-fills both form text boxes with the visual name of the active form, but only
				// when that form is in series 1, the only series that AddCurrent searches.
				if (WinSkattMain.Instance.ActiveForm != null)
				{
					//Fill the main name field with form name for current form(if there is any).
					Form activeForm = WinSkattMain.Instance.FormModel.GetForm(WinSkattMain.Instance.ActiveForm.FormNo, WinSkattMain.Instance.ActiveForm.MultNo);
					if (activeForm.SerieNo == 1)
					{
						String text = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(activeForm.FormNo));

						if (WinSkattMain.CPrintSettingsManager.GetMinorVariables().Foresla_sida_istallet_for_blankett_pa_utskriftsmenyn)
						{
							// With the page-suggestion setting on, the page number is appended
							// after "-". A name of R2 and a page number of 2 give "R2-2", the same
							// name-dash-page syntax that AddCurrent splits on '-'.
							long realPageNo = Page.GetPageNo(activeForm.FormNo, WinSkattMain.Instance.ActiveForm.PageNo);
							text += "-" + realPageNo.ToString();
						}

						TextBoxInsertBlankett.Text = text;
						TextBoxInsertSKVBlankett.Text = text;
					}
				}
				WinSkattMain.Instance.SetHintText(TextBoxInsertBlankett, "Exempel: R2");
				WinSkattMain.Instance.SetHintText(TextBoxInsertSKVBlankett, "Exempel: R2");

				// Subscribed only after the pre-fill and the hint text are set, so those
				// assignments do not pass through the upper-casing handler.
				TextBoxInsertBlankett.TextChanged += TextBoxFormSpecifierTextChanged;
				TextBoxInsertSKVBlankett.TextChanged += TextBoxFormSpecifierTextChanged;

				//Make radar that exist in the list downward available.

				BlankettInformation blankettInfo = new BlankettInformation();

				// All form-based insert controls start collapsed and are shown again from the
				// BlankettInformation flags, which are computed once here. Forms added to the
				// model while the dialog is open do not change what is visible.
				EnableControl(TextBlockProgramritadeBlanketter, false);
				EnableControl(ButtonInsertBlankett, false);
				EnableControl(TextBoxInsertBlankett, false);
				EnableControl(ButtonInsertAllaBlanketter, false);
				EnableControl(ButtonInsertAllaUrSerieTaxeringsblanketter, false);
				EnableControl(ButtonInsertAllaUrSerieÖvriga, false);
				EnableControl(ButtonInsertAllaUtomHuvudblankett, false);
				EnableControl(ButtonInsertAllaBeräkningsbilagor, false);
				EnableControl(ButtonInsertAllaUtomBeräkningsbilagor, false);
				EnableControl(ButtonInsertAllaMarkeradeFörUtskrift, false);

				EnableControl(ButtonInsertHuvudblankettFörInlämningTillSKV, false);

				if (blankettInfo.HasAtLeastOneForm)
				{
					EnableControl(TextBlockProgramritadeBlanketter, true);
					EnableControl(ButtonInsertBlankett, true);
					EnableControl(TextBoxInsertBlankett, true);
					EnableControl(ButtonInsertAllaBlanketter, true);

					// "All except calculation attachments" appears only when there is both a
					// calculation form to leave out and some other form to include, so the button
					// neither adds everything nor adds nothing.
					if (blankettInfo.HasOtherFormsThanBeräkningsblanketter && blankettInfo.HasAtLeastOneBeräkningsblankettForm)
					{
						EnableControl(ButtonInsertAllaUtomBeräkningsbilagor, true);
					}
					
					if (blankettInfo.HasAtLeastOneBeräkningsblankettForm)
					{
						EnableControl(ButtonInsertAllaBeräkningsbilagor, true);
					}

					if (blankettInfo.HasAtLeastOneMarkeradFörUtskriftForm)
					{
						EnableControl(ButtonInsertAllaMarkeradeFörUtskrift, true);
					}

					if (blankettInfo.HasAtLeastOneTaxeringForm)
					{
						EnableControl(ButtonInsertAllaUrSerieTaxeringsblanketter, true);
					}
					if (blankettInfo.HasAtLeastOneÖvrigaForm)
					{
						EnableControl(ButtonInsertAllaUrSerieÖvriga, true);
					}
					if (blankettInfo.HasAtLeastOneHuvudblankettForm)
					{
						EnableControl(ButtonInsertHuvudblankettFörInlämningTillSKV, true);
						// "All except main form" requires a main form plus at least one form of
						// another kind, and the check covers calculation, Taxering and Övrig
						// forms.
						if(blankettInfo.HasAtLeastOneBeräkningsblankettForm || blankettInfo.HasTaxeringsFormThatIsNotHuvudblankett || blankettInfo.HasAtLeastOneÖvrigaForm)
						{
							EnableControl(ButtonInsertAllaUtomHuvudblankett, true);
						}
					}
				}

				// The list is still empty at this point, so the print and export buttons start
				// disabled and the move buttons start disabled as well.
				EnableDisableMainPrintButtons();

				UpdateUpDownButtons();

				InitializeStangCheckbox();

				InitializeSkrivareCombo();
			}
		}

		/// <summary>
		/// Fills the printer combo and selects a printer. If no printer is stored yet and a default
		/// queue exists, the default is stored first. The stored name is then selected if it
		/// appears among the usable queues; otherwise the default queue is selected. Any failure is
		/// logged and reported, and the dialog stays open.
		/// </summary>
		private void InitializeSkrivareCombo()
		{
			try
			{
				PrintServer ps = new PrintServer();
				LocalPrintServer lps = new LocalPrintServer();

				//Check default printer
				PrintQueue standardPrintQueue = lps.DefaultPrintQueue;
				// An empty string stands for "no default queue", and every later check against the
				// default tests for "".
				String defaultPrintqueueName = (standardPrintQueue != null && standardPrintQueue.FullName != null) ? standardPrintQueue.FullName : "";

				String printQueueName = "";
				ModifyRegistry winSkattRegistry = WinSkattMain.Instance.GetRegistry(WinSkattMain.Registry.ROOT_INSTALLNINGAR);
				if (winSkattRegistry.Read(WinSkattMain.Registry.SKRIVARE) == null && defaultPrintqueueName != "")
				{
					winSkattRegistry.Write(WinSkattMain.Registry.SKRIVARE, defaultPrintqueueName);
				}

				printQueueName = winSkattRegistry.Read(WinSkattMain.Registry.SKRIVARE);

				bool skrivareExists = false;
				// Lists the queues installed locally and the connected network queues.
				PrintQueueCollection netPrintQueueCollection = ps.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections });
				foreach (PrintQueue printer in netPrintQueueCollection)
				{
					try
					{
						// Queues that are unavailable, on an unknown server or in an error state
						// are left out of the combo.
						if (printer == null || printer.IsNotAvailable || printer.IsServerUnknown || printer.IsInError)
						{
							continue;
						}
						// Queues whose name contains either of these two strings are never
						// offered, and the same test is applied to the default queue below.
						if(!printer.FullName.ToString().Contains("dokument konverterare")
							&& !printer.FullName.ToString().Contains("Amyuni"))
						{
							cbSkrivare.Items.Add(printer.FullName);

							if (printer.FullName == printQueueName)
							{
								// Setting SelectedItem raises the combo's SelectionChanged event.
								cbSkrivare.SelectedItem = printer.FullName;
								skrivareExists = true;
							}
						}
					}
					catch
					{

					}
				}
				// Falls back to the default queue only when the stored printer was not found among
				// the listed queues and the default itself passes the same name filter.
				if (!skrivareExists && cbSkrivare.Items.Count != 0 && defaultPrintqueueName != "" && !defaultPrintqueueName.Contains("dokument konverterare")
					&& !defaultPrintqueueName.Contains("Amyuni"))
				{
					cbSkrivare.SelectedItem = defaultPrintqueueName;
				}
			}
			catch (Exception ex)
			{
				WinSkattMain.LogException(ex);
				QuickMessage.Show("Fel vid kontroll av standardskrivare för programmet, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
			}
		}
		/// <summary>
		/// Writes the newly selected printer to the registry only when it differs from the stored
		/// one. In that case the page details are reset: A4 and A3 orientation and duplex are kept,
		/// and the third and sixth values are passed as 0 instead of being carried over.
		/// </summary>
		private void cbSkrivare_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ModifyRegistry winSkattRegistry = WinSkattMain.Instance.GetRegistry(WinSkattMain.Registry.ROOT_INSTALLNINGAR);
			String regValue = winSkattRegistry.Read(WinSkattMain.Registry.SKRIVARE);
			if (regValue != cbSkrivare.SelectedItem.ToString())
			{
				winSkattRegistry.Write(WinSkattMain.Registry.SKRIVARE, cbSkrivare.SelectedItem.ToString());

				WinSkattMain.CPrintSettingsManager.PageDetailsObject details = WinSkattMain.CPrintSettingsManager.GetPageDetails();

				WinSkattMain.CPrintSettingsManager.SetPageDetails(new WinSkattMain.CPrintSettingsManager.PageDetailsObject(
					(int)details.A4_Orientering, (int)details.A4_Duplex, 0, (int)details.A3_Orientering, (int)details.A3_Duplex, 0
					));
			}
		}
		/// <summary>
		/// Despite the name, this changes Visibility (Visible or Collapsed), not IsEnabled. Only
		/// three exact types are handled: the Actipro ribbon button, TextBlock and TextBox. Any
		/// other type, including a plain Button or a subclass of these, is silently left unchanged.
		/// </summary>
		public void EnableControl(object control, bool enable)
		{
			if (enable)
			{
				if (control.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Button))
				{
					(control as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = Visibility.Visible;
					return;
				}
				else if (control.GetType() == typeof(TextBlock))
				{
					(control as TextBlock).Visibility = Visibility.Visible;
					return;
				}
				else if (control.GetType() == typeof(TextBox))
				{
					(control as TextBox).Visibility = Visibility.Visible;
					return;
				}
			}
			else
			{
				if (control.GetType() == typeof(ActiproSoftware.Windows.Controls.Ribbon.Controls.Button))
				{
					(control as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button).Visibility = Visibility.Collapsed;
					return;
				}
				else if (control.GetType() == typeof(TextBlock))
				{
					(control as TextBlock).Visibility = Visibility.Collapsed;
					return;
				}
				else if (control.GetType() == typeof(TextBox))
				{
					(control as TextBox).Visibility = Visibility.Collapsed;
					return;
				}
			}
		}


		public void Stang(object sender, RoutedEventArgs e)
		{
			// Closing raises WindowClosed, which saves the checkbox value and the window
			// placement.
			Close();
		}

		#endregion Public Methods

		#region Event Handlers

		public void ReportListView_SelectionChanged(object sender, RoutedEventArgs e)
		{
			// Keeps the move buttons enabled only while something is selected.
			UpdateUpDownButtons();
		}

		/// <summary>
		/// Upper-cases whatever is typed into either form text box, but leaves the text alone when
		/// it equals the hint text. The caret is saved and restored because assigning Text moves
		/// it. The assignment re-enters this handler, but the text is already upper case on that
		/// pass, so it settles.
		/// </summary>
		public void TextBoxFormSpecifierTextChanged(object sender, RoutedEventArgs e)
		{
			TextBox textBox = sender as TextBox;
			MainCore.HintText hintText = MainCore.GetHintText(textBox);

			if (hintText == null || textBox.Text != hintText.hintText)
			{
				int caretIndex = textBox.CaretIndex;
				textBox.Text = textBox.Text.ToUpper();
				textBox.CaretIndex = caretIndex;
			}
		}

		public void TextBoxFormSpecifierKeyDown(object sender, KeyEventArgs e)
		{
			// Enter in either box acts like a click on the matching insert button. The button gets
			// focus first and then the same AddCurrent path as a click runs.
			if (e.Key == Key.Return)
			{
				TextBox textBox = sender as TextBox;

				if (textBox == TextBoxInsertBlankett)
				{
					ButtonInsertBlankett.Focus();
					AddCurrent(ButtonInsertBlankett);
				}
				else if (textBox == TextBoxInsertSKVBlankett)
				{
					ButtonInsertBlankettPage2.Focus();
					AddCurrent(ButtonInsertBlankettPage2);
				}
			}
		}

		/// <summary>
		/// Lets through only the digit keys, the numpad digits, Delete, Backspace and the four
		/// arrow keys. Every other key is marked handled and never reaches the box, so pasting with
		/// Ctrl+V is blocked as well. Non-numeric text can still arrive by other routes, and
		/// LostFocus and GetNumberOfCopies guard against that.
		/// </summary>
		public void TextBoxNumberOfCopiesPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key != Key.D0 &&
				e.Key != Key.D1 &&
				e.Key != Key.D2 &&
				e.Key != Key.D3 &&
				e.Key != Key.D4 &&
				e.Key != Key.D5 &&
				e.Key != Key.D6 &&
				e.Key != Key.D7 &&
				e.Key != Key.D8 &&
				e.Key != Key.D9 &&
				e.Key != Key.NumPad0 &&
				e.Key != Key.NumPad1 &&
				e.Key != Key.NumPad2 &&
				e.Key != Key.NumPad3 &&
				e.Key != Key.NumPad4 &&
				e.Key != Key.NumPad5 &&
				e.Key != Key.NumPad6 &&
				e.Key != Key.NumPad7 &&
				e.Key != Key.NumPad8 &&
				e.Key != Key.NumPad9 &&
				e.Key != Key.Delete &&
				e.Key != Key.Back &&
				e.Key != Key.Up &&
				e.Key != Key.Down &&
				e.Key != Key.Left &&
				e.Key != Key.Right)
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Puts the copy count back to "1" when the box is left empty, unparsable or zero. For
		/// example, "" becomes "1", "000" parses to 0 and becomes "1", and "3" is kept.
		/// </summary>
		public void TextBoxNumberOfCopiesLostFocus(object sender, RoutedEventArgs e)
		{
			if (TextBoxAntal.Text == "")
			{
				TextBoxAntal.Text = "1";
			}
			else
			{
				double antal = 0;
				Double.TryParse(TextBoxAntal.Text, out antal);
				if (antal == 0)
				{
					TextBoxAntal.Text = "1";
				}
			}
		}


		/// <summary>
		/// Moves each selected row one step up. The header row splits the list into two sections. A
		/// row above the header can rise to index 0, and a row below it cannot rise above the first
		/// slot after the header. Once a selected row in a section cannot move, later selected rows
		/// in that section stay where they are, which keeps a block at the top together. For
		/// example, selecting B and C in [A,B,C] gives [B,C,A], while selecting A and C changes
		/// nothing.
		/// </summary>
		public void MoveUp(object sender, RoutedEventArgs e)
		{
			if (reportListView.SelectedItems.Count > 0)
			{
				// The selection is copied first because RemoveAt and Insert below clear the
				// selection of the rows they move.
				List<ListViewItem> selectedItems = new List<ListViewItem>();
				for (int i = 0; i < reportListView.SelectedItems.Count; i++)
				{
					selectedItems.Add(reportListView.SelectedItems[i] as ListViewItem);
				}

				//Since it might contain multiple selected, we should move them from first to last and start at first.
				bool alreadyUpMove = true;
				bool upMove = true;
				bool alreadyInMenu = false;
				int alreadyInMenuIndex = -1;
				for (int i = 0; i < reportListView.Items.Count; i++)
				{
					ListViewItem menuItem = reportListView.Items[i] as ListViewItem;
					// The header row itself is never moved, even when it is selected.
					if (menuItem.Name == ListViewItemPåSKVBlankett.Name)
					{
						alreadyInMenu = true;
						// Index of the first slot after the header, which is the highest position
						// a row below the header may reach.
						alreadyInMenuIndex = i + 1;
					}
					else if (selectedItems.Contains(reportListView.Items[i] as ListViewItem))
					{
						if (alreadyInMenu)
						{
							int next = i - 1;
							if (next >= alreadyInMenuIndex && alreadyUpMove == true)
							{
								reportListView.Items.RemoveAt(i);
								// After the swap the row that was above now sits at index i. The
								// loop goes on from i + 1, so each row moves at most one step per
								// click.
								reportListView.Items.Insert(next, menuItem as ListViewItem);
							}
							else
							{
								alreadyUpMove = false;
							}
						}
						else
						{
							int next = i - 1;
							if (next >= 0 && upMove == true)
							{
								reportListView.Items.RemoveAt(i);
								reportListView.Items.Insert(next, menuItem as ListViewItem);
							}
							else
							{
								upMove = false;
							}
						}
					}
				}

				// Restores the selection that the remove and insert steps dropped.
				for (int i = 0; i < selectedItems.Count; i++)
				{
					reportListView.SelectedItems.Add(selectedItems[i]);
				}

				selectedItems.Clear();
			}

			reportListView.UpdateLayout();
		}

		/// <summary>
		/// Moves each selected row one step down, scanning from the bottom so that a moved row is
		/// not visited again. Rows below the header are scanned first and may go down to the last
		/// index. Rows above the header are scanned after the header has been passed and stop just
		/// above it. For example, in [A,B,H,S1] with A selected the result is [B,A,H,S1], and with
		/// B selected nothing changes because B would land on the header.
		/// </summary>
		public void MoveDown(object sender, RoutedEventArgs e)
		{
			if (reportListView.SelectedItems.Count > 0)
			{
				List<ListViewItem> selectedItems = new List<ListViewItem>();
				for (int i = 0; i < reportListView.SelectedItems.Count; i++)
				{
					selectedItems.Add(reportListView.SelectedItems[i] as ListViewItem);
				}

				int alreadyIndex = -1;
				for (int i = 0; i < reportListView.Items.Count; i++)
				{
					ListViewItem menuItem = reportListView.Items[i] as ListViewItem;
					if (menuItem.Name == ListViewItemPåSKVBlankett.Name)
					{
						// The index of the header, used as the exclusive lower limit for rows
						// above it.
						alreadyIndex = i;
						break;
					}
				}

				//Since it might contain multiple selected, we should move them from first to last and start at first.
				bool downMove = true;
				bool alreadyDownMove = true;
				bool alreadyInMenu = false;
				for (int i = reportListView.Items.Count - 1; i >= 0; i--)
				{
					ListViewItem menuItem = reportListView.Items[i] as ListViewItem;
					if (menuItem.Name == ListViewItemPåSKVBlankett.Name)
					{
						alreadyInMenu = true;
					}
					else if (selectedItems.Contains(reportListView.Items[i] as ListViewItem))
					{
						if (!alreadyInMenu)
						{
							int next = i + 1;
							if (next < reportListView.Items.Count && downMove == true)
							{
								reportListView.Items.RemoveAt(i);
								reportListView.Items.Insert(next, menuItem as ListViewItem);
							}
							else
							{
								downMove = false;
							}
						}
						else
						{
							int next = i + 1;
							if (next < alreadyIndex && alreadyDownMove)
							{
								reportListView.Items.RemoveAt(i);
								reportListView.Items.Insert(next, menuItem as ListViewItem);
							}
							else
							{
								alreadyDownMove = false;
							}
						}
					}
				}

				for (int i = 0; i < selectedItems.Count; i++)
				{
					reportListView.SelectedItems.Add(selectedItems[i]);
				}

				selectedItems.Clear();
			}

			reportListView.UpdateLayout();
		}

		//-------------- Insert buttons---------------//
		public void InsertClicked(object sender, RoutedEventArgs e)
		{
			// Every insert button shares this handler, and AddCurrent decides what to add from the
			// identity of the sender.
			AddCurrent(sender);
		}
		#endregion Event Handlers

		private void Remove(object sender, RoutedEventArgs e)
		{
			RemoveSelected();
		}

		/// <summary>
		/// Removes the selected rows except the header. The selection is copied first because
		/// removing items from the list changes SelectedItems while it is being read.
		/// </summary>
		private void RemoveSelected()
		{
			List<object> removeableList = new List<object>();

			for (int i = 0; i < reportListView.SelectedItems.Count; i++)
			{
				removeableList.Add(reportListView.SelectedItems[i]);
			}

			for (int i = 0; i < removeableList.Count; i++)
			{
				ListViewItem listViewItem = removeableList[i] as ListViewItem;
				ReportElement report = listViewItem.Tag as ReportElement;
				if (listViewItem != ListViewItemPåSKVBlankett)
				{
					// Remove matches by reference on the ReportElement, so each selected row
					// removes exactly its own entry even when two rows show the same text.
					Remove(report);
				}
			}
			removeableList.Clear();
		}

		private void SelectAll(object sender, RoutedEventArgs e)
		{
			// The header row is selected too, but MoveUp, MoveDown and RemoveSelected all skip it.
			for (int i = 0; i < reportListView.Items.Count; i++)
			{
				reportListView.SelectedItems.Add(reportListView.Items[i]);
			}

			reportListView.Focus();
		}

		private void ReportListView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete)
			{
				RemoveSelected();
			}
		}

		/// <summary>
		/// Placera knappar i rätt ordning i listan
		/// </summary>
		private void UpdateListView()
		{
			// Pulls the header and every row whose type contains "SKV" out of the list, then
			// appends the header followed by those rows in their previous order. The result is all
			// other rows first, then the header, then the SKV rows. This relies on the header
			// already being one of the items, and on every other item carrying a ReportElement
			// tag.
			ListViewItem SKVMenuItem = null;
			List<ListViewItem> SKVItems = new List<ListViewItem>();
			for (int i = 0; i < reportListView.Items.Count; i++)
			{
				ListViewItem menuItem = reportListView.Items[i] as ListViewItem;
				if (menuItem.Name == ListViewItemPåSKVBlankett.Name)
				{
					SKVMenuItem = menuItem;
					// i-- makes the loop look at the same index again, since the following item
					// has shifted into it.
					reportListView.Items.RemoveAt(i--);
				}
				else if ((menuItem.Tag as ReportElement).type.Contains("SKV"))
				{
					SKVItems.Add(menuItem);
					reportListView.Items.RemoveAt(i--);
				}
			}

			if (SKVItems.Count > 0)
			{
				// When no other rows are left above it, the header sits at the top without the
				// 20-unit gap.
				if (reportListView.Items.Count == 0)
				{
					SKVMenuItem.Margin = new Thickness(0, 0, 0, 0);
				}
				else
				{
					SKVMenuItem.Margin = new Thickness(0, 20, 0, 0);
				}
				SKVMenuItem.Visibility = Visibility.Visible;
			}
			else
			{
				// The header stays in the list even when it is collapsed, so that later calls can
				// find it again by name.
				SKVMenuItem.Visibility = Visibility.Collapsed;
			}

			reportListView.Items.Add(SKVMenuItem);
			for (int i = 0; i < SKVItems.Count; i++)
			{
				reportListView.Items.Add(SKVItems[i]);
			}
			SKVItems.Clear();
		}
		/// <summary>
		/// Print, preview and every export button are enabled only while at least one row carries a
		/// ReportElement. The header row does not count.
		/// </summary>
		private void EnableDisableMainPrintButtons()
		{
			List<ReportElement> reports = GetListViewReportElements();
			bool buttonStatus = (reports.Count == 0) ? false : true;
			reports.Clear();

			btnPdf.IsEnabled = buttonStatus;
			btnExcel.IsEnabled = buttonStatus;
			btnWord.IsEnabled = buttonStatus;
			btnPreview.IsEnabled = buttonStatus;
			btnPrint.IsEnabled = buttonStatus;
		}
		private void UpdateUpDownButtons()
		{
			bool isEnabled = (reportListView.SelectedItems.Count > 0) ? true : false;
			ButtonMoveUp.IsEnabled = isEnabled;
			ButtonMoveDown.IsEnabled = isEnabled;
		}

		/// <summary>
		/// On the first run the value is missing, so it is written as "1" and the box starts
		/// ticked.
		/// </summary>
		private void InitializeStangCheckbox()
		{
			ModifyRegistry winSkattRegistry = WinSkattMain.Instance.GetRegistry(WinSkattMain.Registry.ROOT_INSTALLNINGAR);

			if (winSkattRegistry.Read("stangUtskriftsDialogen") == null)
			{
				winSkattRegistry.Write("stangUtskriftsDialogen", "1");
			}

			cbStangEfterUtskrift.IsChecked = ((winSkattRegistry.Read("stangUtskriftsDialogen") == "1") ? true : false);
		}
		#region Private Methods

		/// <summary>
		/// Returns the copy count, with a minimum of 1. "", a non-number or a value too large for
		/// an int fails TryParse and gives 1; "0" is raised to 1 by Math.Max; "3" gives 3.
		/// </summary>
		private int GetNumberOfCopies()
		{
			int copies = 0;
			if (!int.TryParse(TextBoxAntal.Text, out copies))
			{
				copies = 1;
			}

			copies = Math.Max(1, copies);

			return copies;
		}

		private void btnInstallningar_Click(object sender, RoutedEventArgs e)
		{
			// Opens the settings guide at its print section as a modal dialog on top of this one.
			GuideInstallningar guideInstallningar = new GuideInstallningar();
			guideInstallningar.InitUtskrift();
			guideInstallningar.ShowDialog();
		}

		/// <summary>
		/// Shared click handler for the preview, print, PDF, Excel and Word buttons. The rows are
		/// built into documents and each document is prepared, and then the button decides where
		/// the documents go. After a successful print or export the dialog closes if the close box
		/// is ticked. Preview leaves the dialog open. Any exception is logged and reported to the
		/// user.
		/// </summary>
		private void Print(object sender, RoutedEventArgs e)
		{
			Button button = sender as Button;

			List<FixedDocument> allFixedDocs = new List<FixedDocument>();

			try
			{
				// Any other sender leaves the list empty and ends at the empty check below.
				if (button == btnPreview || button == btnPrint || button == btnPdf || button == btnExcel || button == btnWord)
				{
					allFixedDocs = GetReportsAsFixedDocument();

					//Don't print anything if we don't have any reports.
					if (allFixedDocs.Count == 0)
					{
						return;
					}
				}

				//If no FixedDoc was created - don't print any report
				if (allFixedDocs.Count == 0)
				{
					return;
				}

				for (int i = 0; i < allFixedDocs.Count; i++)
				{
					// Demo text is applied to every document first. Documents that are not for
					// preview are then prepared for output, Word with its own variant. Only
					// preview and print pass through the print settings, which are keyed by the
					// button name.
					PreviewDialog.InitializeDemoText(allFixedDocs[i]);

					if (button != btnPreview)
					{
						allFixedDocs[i] = PreviewDialog.InitializeFixedDocumentForPrint(allFixedDocs[i], button == btnWord ? "Word" : "");
					}

					if (button == btnPreview || button == btnPrint)
					{
						allFixedDocs[i] = WinSkattMain.CPrintSettingsManager.ApplySettings(allFixedDocs[i], button.Name);
					}
				}

				if (button == btnPdf)
				{
					// printChoice is set to pdfChoice for PDF and printerChoice for printing
					// before the shared print call. The dialog closes only when that call returns true and the box is
					// ticked.
					CorePrintEngine.XpsPrintHelper.printChoice = (int)CoreSharedConstants.Constants.PrintChoice.pdfChoice;
					if (WinSkattMain.Instance.Print(allFixedDocs, true))
					{
						if (cbStangEfterUtskrift.IsChecked.Value)
						{
							Stang(sender, e);
						}
					}
				}
				else if (button == btnExcel || button == btnWord)
				{
					// Excel and Word share one path and differ only in the print choice that is
					// set before the shared print call.
					CorePrintEngine.XpsPrintHelper.printChoice = (int)(button == btnExcel ? CoreSharedConstants.Constants.PrintChoice.excelChoice : CoreSharedConstants.Constants.PrintChoice.wordChoice);
					if (WinSkattMain.Instance.Print(allFixedDocs, true))
					{
						if (cbStangEfterUtskrift.IsChecked.Value)
						{
							Stang(sender, e);
						}
					}
				}
				else if (button == btnPreview)
				{
					// Preview only shows the documents. No print choice is set and the dialog
					// stays open.
					PreviewDialog.Show(allFixedDocs);
				}
				else if (button == btnPrint)
				{
					CorePrintEngine.XpsPrintHelper.printChoice = (int)CoreSharedConstants.Constants.PrintChoice.printerChoice;
					if (WinSkattMain.Instance.Print(allFixedDocs, true))
					{
						if (cbStangEfterUtskrift.IsChecked.Value)
						{
							Stang(sender, e);
						}
					}
				}
			}
			catch (Exception ex)
			{
				WinSkattMain.LogException(ex);
				QuickMessage.Show("Fel vid utskrift, loggfil över felet har skapats. Kontakta programvaruleverantören!", "Fel", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
			}
		}

		//Adds the selected item into a list.
		private void AddCurrent(object button)
		{
			// Exactly one of these two casts succeeds for a real button, so comparisons against
			// the other kind of button compare null and fail. A sender that matches no branch gets
			// the "later version" message.
			Button normalButton = button as Button;
			ActiproSoftware.Windows.Controls.Ribbon.Controls.Button actiproButton = button as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;

			List<Form> forms = new List<Form>();

			// The "all …" branches share one pattern. Collect the series 1 forms that pass a
			// filter, sort them into form-manager order, and add one "Form" row per form, each
			// wrapping a one-element list. The result is that every form becomes its own row and
			// can be moved or removed on its own.
			if (actiproButton == ButtonInsertAllaBlanketter)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						forms.Add(form);
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);

						Add(new ReportElement(text, "Form", forms2));
					}
				}
			}
			else if (actiproButton == ButtonInsertAllaUtomBeräkningsbilagor)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						if (!BlankettInformation.Is(form, BlankettInformation.Flag.Beräkningsblankett))
						{
							forms.Add(form);
						}
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);

						Add(new ReportElement(text, "Form", forms2));
					}
				}
			}
			else if (actiproButton == ButtonInsertAllaBeräkningsbilagor)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						if (BlankettInformation.Is(form, BlankettInformation.Flag.Beräkningsblankett))
						{
							forms.Add(form);
						}
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);

						Add(new ReportElement(text, "Form", forms2));
					}
				}
			}
			else if (actiproButton == ButtonInsertAllaMarkeradeFörUtskrift)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						if (BlankettInformation.Is(form, BlankettInformation.Flag.MarkeradFörUtskrift))
						{
							forms.Add(form);
						}
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);

						Add(new ReportElement(text, "Form", forms2));
					}
				}
			}
			else if (actiproButton == ButtonInsertAllaUrSerieTaxeringsblanketter)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						if (BlankettInformation.Is(form, BlankettInformation.Flag.Taxering))
						{
							forms.Add(form);
						}
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);

						Add(new ReportElement(text, "Form", forms2));
					}
				}
			}
			else if (actiproButton == ButtonInsertAllaUrSerieÖvriga)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						if (BlankettInformation.Is(form, BlankettInformation.Flag.Övrig))
						{
							forms.Add(form);
						}
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);

						Add(new ReportElement(text, "Form", forms2));
					}
				}
			}
			else if (actiproButton == ButtonInsertHuvudblankettFörInlämningTillSKV)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						//If this is a main document.
						if (BlankettInformation.Is(form, BlankettInformation.Flag.Huvudblankett))
						{
							forms.Add(form);
						}
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);

						// These rows get type "Form", not "FormSKV", so they stay above the header
						// with the ordinary rows.
						Add(new ReportElement(text, "Form", forms2));
					}
				}
			}
			else if (normalButton == ButtonInsertBlankettPage2)
			{
				// Read once before the loop. The box is cleared after the first accepted entry,
				// but every later entry in the same input keeps this value.
				bool isForteckrad = (bool)CheckBoxInsertSKVBlankett.IsChecked;

				MainCore.HintText hintText = MainCore.GetHintText(TextBoxInsertSKVBlankett);
				if (hintText == null || TextBoxInsertSKVBlankett.Text != hintText.hintText)
				{
					//So we can write: "p16, p301, p503"
					String[] formsAsSplit = TextBoxInsertSKVBlankett.Text.Replace(" ", String.Empty).Split(',');

					for (int j = 0; j < formsAsSplit.Length; j++)
					{
						String formIdentify = formsAsSplit[j];

						if (formIdentify == "")
						{
							continue;
						}
						else
						{
							long onlyThisSpecificPage = -1;
							if (formIdentify.Contains("-"))
							{
								String[] pageSplit = formIdentify.Split('-');
								// When the part after "-" is not a number, TryParse leaves 0,
								// which the page check below rejects. "R2-x" and "R2-" are both
								// refused, and "R2-3-4" is read as page 3.
								long.TryParse(pageSplit[1], out onlyThisSpecificPage);

								formIdentify = pageSplit[0];
							}

							// The form is looked up by worksheet name built from "P_" and the
							// upper-cased entry. A result of 0 means no such form.
							long formNo = ApplicationInfo.FormInfo.GetWorksheetNo("P_" + formIdentify.ToUpper());

							if (formNo == 0)
							{
								QuickMessage.Show("Bilaga " + formIdentify + " existerar inte!", "Bilaga existerar inte", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
							}
							else
							{
								forms.Clear();

								for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
								{
									Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
									if (form.SerieNo == 1)
									{
										//If it is an active form, accept ANY sombination of multno for the active form.
										long multNo = 0;
										// When the active form has this form number, only its own
										// instance (MultNo) is taken. Otherwise every series 1
										// instance of the form is collected.
										if (WinSkattMain.Instance.ActiveForm != null)
										{
											if (WinSkattMain.Instance.ActiveForm.FormNo == formNo)
											{
												multNo = WinSkattMain.Instance.ActiveForm.MultNo;
											}
										}

										if (multNo == 0)
										{
											if (form.FormNo == formNo)
											{
												forms.Add(form);
											}
										}
										else
										{
											if (form.FormNo == formNo && form.MultNo == multNo)
											{
												forms.Add(form);
											}
										}
									}
								}

								if (forms.Count == 0)
								{
									QuickMessage.Show("Du har inte skapat upp bilagan " + formIdentify + ".", "Bilaga har inte skapats upp", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
								}
								else
								{
									#region page or form
									if (onlyThisSpecificPage != -1)
									{
										// The page number is 1-based and is checked against
										// every matching form.
										if (forms.Any(f => (onlyThisSpecificPage - 1) >= f.PageList.Count) || onlyThisSpecificPage == 0)
										{
											QuickMessage.Show(formIdentify + ", sidan för bilagan finns ej.", "Sidan för bilagan finns ej", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
											continue;
										}
									}
									#endregion

									#region update fields
									// The inputs are cleared only after an entry has been
									// accepted. A rejected entry leaves the text in place for
									// correction.
									TextBoxInsertSKVBlankett.Text = "";
									CheckBoxInsertSKVBlankett.IsChecked = false;
									TextBoxInsertSKVBlankett.Focus();
									normalButton.Focus();
									#endregion

									P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

									for (int i = 0; i < forms.Count; i++)
									{
										if (onlyThisSpecificPage != -1)
										{
											List<Page> pagelist = new List<Page>();
											// The page index is 0-based, so entry page 3 selects
											// PageList[2].
											pagelist.Add(forms[i].PageList[(int)onlyThisSpecificPage - 1] as Page);

											String text = GetFullVisualFormName(forms[i]);
											// The type is built up from "PageSKV" plus "Förtryckt"
											// when the box was ticked, and the same suffix is
											// added to the text, which GetReportsAsFixedDocument
											// and GetReportAsFixedDocument test later.
											String type = "PageSKV";
											text += " sida " + onlyThisSpecificPage.ToString();
											if (isForteckrad)
											{
												text += " (Förtryckt)";
												type += "Förtryckt";
											}

											Add(new ReportElement(text, type, pagelist));
										}
										else
										{
											List<Form> forms2 = new List<Form>();
											forms2.Add(forms[i]);

											String text = GetFullVisualFormName(forms[i]);
											// Whole-form rows become "FormSKV" or
											// "FormSKVFörtryckt", and GetReportsAsFixedDocument
											// later splits them into one document per page.
											String type = "FormSKV";
											if (isForteckrad)
											{
												text += " (Förtryckt)";
												type += "Förtryckt";
											}

											Add(new ReportElement(text, type, forms2));
										}
									}
								}
							}
						}
					}
				}
				else
				{
					QuickMessage.Show("Du måste ange en bilaga.", "Du måste ange en bilaga", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
				}
			}
			else if (actiproButton == ButtonInsertSKVHuvudBlankettSomÄrFörtryckt)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						//If this is a main document.
						if (BlankettInformation.Is(form, BlankettInformation.Flag.Huvudblankett))
						{
							forms.Add(form);
						}
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);
						text += " (Förtryckt)";

						Add(new ReportElement(text, "FormSKVFörtryckt", forms2));
					}
				}
			}
			else if (actiproButton == ButtonInsertSKVHuvudBlankettEjFörtryckt)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						//If this is a main document.
						if (BlankettInformation.Is(form, BlankettInformation.Flag.Huvudblankett))
						{
							forms.Add(form);
						}
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);

						Add(new ReportElement(text, "FormSKV", forms2));
					}
				}
			}
			else if (actiproButton == ButtonInsertAllaUtomHuvudblankett)
			{
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						if (!BlankettInformation.Is(form, BlankettInformation.Flag.Huvudblankett))
						{
							forms.Add(form);
						}
					}
				}

				if (forms.Count > 0)
				{
					P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

					for (int i = 0; i < forms.Count; i++)
					{
						List<Form> forms2 = new List<Form>();
						forms2.Add(forms[i]);

						String text = GetFullVisualFormName(forms[i]);

						Add(new ReportElement(text, "Form", forms2));
					}
				}
			}
			else if (normalButton == ButtonInsertBlankett)
			{
				MainCore.HintText hintText = MainCore.GetHintText(TextBoxInsertBlankett);
				if (hintText == null || TextBoxInsertBlankett.Text != hintText.hintText)
				{
					//So we can write: "p16, p301, p503"
					String[] formsAsSplit = TextBoxInsertBlankett.Text.Replace(" ", String.Empty).Split(',');

					for (int j = 0; j < formsAsSplit.Length; j++)
					{
						String formIdentify = formsAsSplit[j];

						if (formIdentify == "")
						{
							continue;
						}
						else
						{
							long onlyThisSpecificPage = -1;
							if (formIdentify.Contains("-"))
							{
								String[] pageSplit = formIdentify.Split('-');
								long.TryParse(pageSplit[1], out onlyThisSpecificPage);

								formIdentify = pageSplit[0];
							}

							long formNo = 0;
							for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
							{
								Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;

								String visualFormName = GetFullVisualFormName(form);
								if (formIdentify.ToUpper() == visualFormName.ToUpper())
								{
									formNo = form.FormNo;
								}
							}

							if (formNo == 0)
							{
								QuickMessage.Show("Bilaga " + formIdentify + " existerar inte!", "Bilaga existerar inte", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
							}
							else
							{
								forms.Clear();

								for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
								{
									Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
									if (form.SerieNo == 1)
									{
										//If it is an active form, accept ANY sombination of multno for the active form.
										long multNo = 0;
										if (WinSkattMain.Instance.ActiveForm != null)
										{
											if (WinSkattMain.Instance.ActiveForm.FormNo == formNo)
											{
												// The active-form rule is the same as in the SKV
												// branch: only the active instance when the active
												// form has this number, otherwise all series 1
												// instances.
												multNo = WinSkattMain.Instance.ActiveForm.MultNo;
											}
										}

										if (multNo == 0)
										{
											if (form.FormNo == formNo)
											{
												forms.Add(form);
											}
										}
										else
										{
											if (form.FormNo == formNo && form.MultNo == multNo)
											{
												forms.Add(form);
											}
										}
									}
								}

								if (forms.Count == 0)
								{
									QuickMessage.Show("Du har inte skapat upp bilagan " + formIdentify + ".", "Bilaga har inte skapats upp", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
								}
								else
								{
									#region page or form
									if (onlyThisSpecificPage != -1)
									{
										if (forms.Any(f => (onlyThisSpecificPage - 1) >= f.PageList.Count) || onlyThisSpecificPage == 0)
										{
											QuickMessage.Show(formIdentify + ", sidan för bilagan finns ej.", "Sidan för bilagan finns ej", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
											continue;
										}
									}
									#endregion

									#region update fields
									TextBoxInsertBlankett.Text = "";
									TextBoxInsertBlankett.Focus();
									normalButton.Focus();
									#endregion

									P_BILAGEHANTERARE.FormSorter.SortFormsByFormManagerOrder(forms);

									for (int i = 0; i < forms.Count; i++)
									{
										if (onlyThisSpecificPage != -1)
										{
											List<Page> pagelist = new List<Page>();
											pagelist.Add(forms[i].PageList[(int)onlyThisSpecificPage - 1] as Page);

											String text = GetFullVisualFormName(forms[i]);
											// The text becomes "<name> sida N", and
											// GetReportAsFixedDocument later parses an instance
											// number out of it when it contains "-".
											text += " sida " + onlyThisSpecificPage.ToString();

											Add(new ReportElement(text, "Page", pagelist));
										}
										else
										{
											List<Form> forms2 = new List<Form>();
											forms2.Add(forms[i]);

											String text = GetFullVisualFormName(forms[i]);

											Add(new ReportElement(text, "Form", forms2));
										}
									}
								}
							}
						}
					}
				}
				else
				{
					QuickMessage.Show("Du måste ange en bilaga.", "Du måste ange en bilaga", QuickMessage.Type.OK, QuickMessage.Image.ERROR);
				}
			}
			else if (actiproButton == ButtonInsertSkatteberäkningSkatteberäkningInnevarandeÅr)
			{
				// The first of the three forms found decides the report type. These rows carry no
				// user data and are built by report type name in GetReportAsFixedDocument.
				if (WinSkattMain.Instance.AnyForm.FormExist(905, 1))
				{
					Add(new ReportElement("Skatteberäkning", "Aktiebolag_skriv_ut", null));
				}
				else if (WinSkattMain.Instance.AnyForm.FormExist(920, 1))
				{
					Add(new ReportElement("Skatteberäkning", "Stiftelse_skriv_ut", null));
				}
				else if (WinSkattMain.Instance.AnyForm.FormExist(370, 1))
				{
					Add(new ReportElement("Skatteberäkning", "HB_skriv_ut", null));
				}
			}
			else if (actiproButton == ButtonInsertSkatteberäkningKundutskriftInnevarandeÅr)
			{
				if (WinSkattMain.Instance.AnyForm.FormExist(900, 1))
				{
					Add(new ReportElement("Skatteberäkning", "Fysiker_Utskrift_kund", null));
				}
			}
			else if (actiproButton == ButtonInsertSkatteberäkningKomplettUtskriftInnevarandeÅr)
			{
				if (WinSkattMain.Instance.AnyForm.FormExist(900, 1))
				{
					Add(new ReportElement("Skatteberäkning", "Fysiker_Utskrift_Komplett", null));
				}
			}
			else if (actiproButton == ButtonInsertSkatteberäkningSkatteberäkningNästaÅr)
			{
				if (WinSkattMain.Instance.AnyForm.FormExist(915, 1))
				{
					Add(new ReportElement("Skatteberäkning nästa år", "Aktiebolag_skriv_utNY", null));
				}
				else if (WinSkattMain.Instance.AnyForm.FormExist(925, 1))
				{
					Add(new ReportElement("Skatteberäkning nästa år", "Stiftelse_skriv_utNY", null));
				}
				else if (WinSkattMain.Instance.AnyForm.FormExist(375, 1))
				{
					Add(new ReportElement("Skatteberäkning nästa år", "HB_skriv_utNY", null));
				}
			}
			else if (actiproButton == ButtonInsertSkatteberäkningKundutskriftNästaÅr)
			{
				if (WinSkattMain.Instance.AnyForm.FormExist(910, 1))
				{
					// The next-year customer and complete rows use the same display text as the
					// current-year ones and differ only in type.
					Add(new ReportElement("Skatteberäkning", "FysikerNY_Utskrift_kund", null));
				}
			}
			else if (actiproButton == ButtonInsertSkatteberäkningKomplettUtskriftNästaÅr)
			{
				if (WinSkattMain.Instance.AnyForm.FormExist(910, 1))
				{
					Add(new ReportElement("Skatteberäkning", "FysikerNY_Utskrift_Komplett", null));
				}
			}
			else
			{
				QuickMessage.Show("Utskriftsalternativet kommer till senare version.");
				return;
			}

			forms.Clear();
		}

		/// <summary>
		/// Returns the visual form name, with " - N" added when the instance is not the first one,
		/// where N is the 1-based position of form.MultNo in the model's MultNo order. With
		/// instances whose MultNos are 1, 4 and 7, the form with MultNo 7 gives "R2 - 3", and the
		/// form with MultNo 1 gives plain "R2".
		/// </summary>
		public String GetFullVisualFormName(Form form)
		{
			String text = ApplicationInfo.FormInfo.GetVisualFormName(ApplicationInfo.FormInfo.GetWorksheetName(form.FormNo));

			long i = 0;
			long countMultNo = 0;
			for (i = WinSkattMain.Instance.FormModel.GetFirstMultNo(form.FormNo); i != 0; i = WinSkattMain.Instance.FormModel.GetNextMultNo(form.FormNo, i))
			{
				++countMultNo;

				if (i == form.MultNo)
				{
					break;
				}
			}

			// The count is 1 only for the first instance. If the MultNo is not found, the loop
			// counts every instance and then stops at 0, so the suffix shows the total.
			if (countMultNo != 1)
			{
				text += " - " + countMultNo.ToString();
			}

			return text;
		}

		/// <summary>
		/// Appends one report row. For form lists it first swaps in a substitute form: the first
		/// form 102 is replaced by a new form 103 when the row is not Förtryckt or the SKV box is
		/// ticked, and the first form 205 in a row that is not Förtryckt is replaced by a new form
		/// 211 with the same MultNo. The substitute is set up through a temporary worksheet before
		/// the swap. The page path of AddCurrent clears the box before calling here, so on that
		/// path only the text test decides.
		/// </summary>
		private void Add(ReportElement report)
		{
			//Delete/exclude 1:4 - Only on SKV
			if (report.userData != null && report.userData is List<Form>)
			{
				List<Form> forms = report.userData as List<Form>;
				for (int i = 0; i < forms.Count; i++)
				{
					// Form 102 is replaced by a newly created form 103 when the entry is not
					// pre-printed or the "Förtryckt" box is ticked.
					if (forms[i].FormNo == 102 && (report.text.Contains("Förtryckt") == false || (bool)CheckBoxInsertSKVBlankett.IsChecked))
					{
						Form form = WinSkattMain.Instance.CreateForm(103, 1);

						//Setup form
						WinSkattFormWorksheet formWorksheet = WinSkattFormWorksheet.SetupTemporary(new WinSkattFormWorksheet(103000, 1));
						(formWorksheet as FormControlEvent).PreProcessForm();
						formWorksheet.UpdateCtrls();
						WinSkattFormWorksheet.CleanTemporary(formWorksheet);

						// The list held by report.userData is changed in place, so the row stores
						// the substitute form. Only the first matching form is swapped because of
						// the break.
						forms.RemoveAt(i);
						forms.Insert(i, form);
						break;
					}
					else if (forms[i].FormNo == 205 && report.text.Contains("Förtryckt") == false)
					{
						Form form = WinSkattMain.Instance.CreateForm(211, forms[i].MultNo);

						//Setup form
						WinSkattFormWorksheet formWorksheet = WinSkattFormWorksheet.SetupTemporary(new WinSkattFormWorksheet(form.GetFirstPageNo(), form.MultNo));
						(formWorksheet as FormControlEvent).PreProcessForm();
						formWorksheet.UpdateCtrls();
						WinSkattFormWorksheet.CleanTemporary(formWorksheet);

						forms.RemoveAt(i);
						forms.Insert(i, form);
						break;
					}
				}
			}

			ListViewItem item = new ListViewItem();
			item.Content = report.text;
			item.Tag = report;

			reportListView.Items.Add(item);

			// The new row goes to the end and is then moved into its section by UpdateListView, so
			// an SKV row ends up after the header.
			UpdateListView();

			EnableDisableMainPrintButtons();

			//Scroll down
			if (reportListView.Items.Count > 0)
			{
				// After the reordering the last item is the last SKV row, or the collapsed header
				// when there are no SKV rows.
				reportListView.ScrollIntoView(reportListView.Items[reportListView.Items.Count - 1]);
			}
		}

		/// <summary>
		/// Removes the first row whose tag is this exact ReportElement object, then restores the
		/// header grouping and the button states.
		/// </summary>
		private void Remove(ReportElement report)
		{
			for (int i = 0; i < reportListView.Items.Count; i++)
			{
				ListViewItem item = reportListView.Items[i] as ListViewItem;
				ReportElement tag = item.Tag as ReportElement;
				if (report == tag)
				{
					reportListView.Items.RemoveAt(i);
					break;
				}
			}

			UpdateListView();
			EnableDisableMainPrintButtons();
		}

		/// <summary>
		/// Appends the pages of doc2 to doc1 and returns doc1, which is changed in place. If doc2
		/// is null, doc1 is returned unchanged. Only the first child of each page, which must be a
		/// Canvas, is carried over into a new FixedPage of the same size and tag. Any other
		/// children are dropped.
		/// </summary>
		private FixedDocument Merge(FixedDocument doc1, FixedDocument doc2)
		{
			List<PageContent> pages = new List<PageContent>();

			if (doc2 == null)
			{
				return doc1;
			}

			for (int i = 0; i < doc2.Pages.Count; i++)
			{
				PageContent pc2 = doc2.Pages[i];
				FixedPage page = pc2.Child as FixedPage;
				String tag = "";
				if (page.Tag != null)
				{
					tag = page.Tag.ToString();
				}

				Canvas canvas = page.Children[0] as Canvas;

				// The Canvas has to be detached from its old page first, because a WPF element can
				// have only one visual parent and adding it to the new page would otherwise fail.
				page.Children.Clear();

				FixedPage fixedPage = new FixedPage();
				fixedPage.Width = page.Width;
				fixedPage.Height = page.Height;
				if (page.Tag != null)
				{
					fixedPage.Tag = tag;
				}
				fixedPage.Children.Add(canvas);

				PageContent pc = new PageContent();
				pc.Child = fixedPage;

				pages.Add(pc);
			}
			for (int i = 0; i < pages.Count; i++)
			{
				doc1.Pages.Add(pages[i]);
			}

			return doc1;
		}

		/// <summary>
		/// Builds one document per row, or one per page for whole-form SKV rows, and repeats the
		/// whole list once per copy. With 2 copies and rows [A,B] the order is A, B, A, B.
		/// </summary>
		private List<FixedDocument> GetReportsAsFixedDocument()
		{
			List<FixedDocument> allFixedDocuments = new List<FixedDocument>();

			int copies = GetNumberOfCopies();

			int antalUtskrifter = 0;
			for (int j = 0; j < reportListView.Items.Count; j++)
			{
				ListViewItem item = reportListView.Items[j] as ListViewItem;
				if (item.Tag != null && item.Tag.GetType() == typeof(ReportElement))
				{
					antalUtskrifter++;
				}
			}

			for (int i = 0; i < copies; i++)
			{
				for (int j = 0; j < reportListView.Items.Count; j++)
				{
					ListViewItem item = reportListView.Items[j] as ListViewItem;
					FixedDocument fixedDoc = null;

					if (item.Tag != null && item.Tag.GetType() == typeof(ReportElement))
					{
						ReportElement report = item.Tag as ReportElement;


						//SKV-report are menu elements - foretryck or not foretryck
						if (report.type.Contains("SKV") || report.type.Contains("Förtryckt"))
						{
							// Whole-form SKV rows are split into one document per page. The type
							// is switched from Form to Page and userData is pointed at a
							// single-page list for each page, and both are set back after each
							// document is built. A three-page form therefore gives three
							// documents.
							if (!report.type.StartsWith("Page"))
							{
								//Get the page you want
								List<Form> forms = report.userData as List<Form>;
								List<Page> pageList = new List<Page>();
								for(int formIndex = 0;formIndex<forms.Count;formIndex++)
								{
									Form currentForm = forms[formIndex];
									long pageNo = currentForm.GetFirstPageNo();
									for (int iterate = 0; iterate < currentForm.NoOfPages; iterate++)
									{
										pageList.Clear();

										Page page = currentForm.GetPage(pageNo);
										report.type = report.type.Replace("Form", "Page");
										pageList.Add(page);

										report.userData = pageList;

										//Create the fixeddoc
										fixedDoc = GetReportAsFixedDocument(report);
										// The next page number comes from the form itself, because
										// page numbers are not assumed to be consecutive.
										pageNo = currentForm.GetNextPageNo(pageNo);

										if (fixedDoc != null)
										{
											allFixedDocuments.Add(fixedDoc);

											//Reset the report type and report userdata
											report.type = report.type.Replace("Page", "Form");
											report.userData = forms;
										}
									}
								}
							}
							else
							{
								fixedDoc = GetReportAsFixedDocument(report);
								if (fixedDoc != null)
								{
									allFixedDocuments.Add(fixedDoc);
								}
							}
						}
						else
						{
							fixedDoc = GetReportAsFixedDocument(report);
							if (fixedDoc != null)
							{
								allFixedDocuments.Add(fixedDoc);
							}
						}
					}
				}
			}

			return allFixedDocuments;
		}

		/// <summary>
		/// Picks the builder from the row type. "Form…" rows pass their form list, "Page…" rows
		/// pass their page list together with an instance number parsed from the text, and any
		/// other type is a named report built by name. The flags for SKV and Förtryckt come from
		/// substrings of the type.
		/// </summary>
		private FixedDocument GetReportAsFixedDocument(ReportElement report)
		{
			if (report.type.StartsWith("Form"))
			{
				return PreviewDialog.GetFixedDocument(report.userData as List<Form>, report.type.Contains("SKV"), report.type.Contains("Förtryckt"), true);
			}
			else if (report.type.StartsWith("Page"))
			{
				String text = report.text;

				//Extract the page because a form can contain several.
				long multNo = 1;
				// Text without "-" is the first instance, so multNo stays 1.
				if (text.Contains("-"))
				{
					// Takes the number that follows "- " in the display text as the
					// multNo. For "R2 - 3 sida 1" the substring is "3" and multNo becomes 3. The
					// "-" only appears when the form has more than one instance (see
					// GetFullVisualFormName), so the number here is the instance count, not the
					// number after "sida".
					String substr = text.Substring(text.IndexOf("-")+2).Split(' ')[0];

					multNo = long.Parse(substr.Trim());
				}
				return PreviewDialog.GetFixedDocument(report.userData as List<Page>, multNo, report.type.Contains("SKV"), report.type.Contains("Förtryckt"), true);
			}
			else
			{
				// Named reports receive their user data through a static field, so it must be set
				// before the call that takes only the type.
				PreviewDialog.printDialogUserData = report.userData;
				return PreviewDialog.GetFixedDocument(report.type);
			}
		}

		/// <summary>
		/// Collects the ReportElements of all rows in list order. Only tags of exactly type
		/// ReportElement are taken, which leaves out the header.
		/// </summary>
		private List<ReportElement> GetListViewReportElements()
		{
			List<ReportElement> reports = new List<ReportElement>();
			for (int j = 0; j < reportListView.Items.Count; j++)
			{
				ListViewItem item = reportListView.Items[j] as ListViewItem;
				if (item.Tag != null && item.Tag.GetType() == typeof(ReportElement))
				{
					ReportElement report = item.Tag as ReportElement;
					reports.Add(report);
				}
			}

			return reports;
		}
		#endregion Private Methods

		#region Private Fields
		/// <summary>
		/// One row of the print list. text is the label shown in the list, and it is also parsed
		/// for an instance number. type drives everything else: a "Form" or "Page" prefix, the
		/// substrings "SKV" and "Förtryckt", or otherwise a report name. userData is a
		/// List&lt;Form&gt;, a List&lt;Page&gt; or null.
		/// </summary>
		private class ReportElement
		{
			public String text;
			public String type;
			public Object userData;

			public ReportElement(String Text, String Type, Object UserData)
			{
				text = Text;
				type = Type;
				userData = UserData;
			}
		}

		/// <summary>
		/// A snapshot, taken once, of which kinds of series 1 forms the model holds. Initialize
		/// uses it to decide which insert buttons to show. Is is the classifier that the filters in
		/// AddCurrent also use. One form can match several flags.
		/// </summary>
		private class BlankettInformation
		{
			public bool HasOtherFormsThanBeräkningsblanketter = false;
			public bool HasTaxeringsFormThatIsNotHuvudblankett = false;
			public bool HasAtLeastOneForm = false;
			public bool HasAtLeastOneTaxeringForm = false;
			public bool HasAtLeastOneÖvrigaForm = false;
			public bool HasAtLeastOneHuvudblankettForm = false;
			public bool HasAtLeastOneBeräkningsblankettForm = false;
			public bool HasAtLeastOneMarkeradFörUtskriftForm = false;

			public enum Flag
			{
				Taxering,
				Övrig,
				Huvudblankett,
				Beräkningsblankett,
				MarkeradFörUtskrift
			}

			/// <summary>
			/// Beräkningsblankett is a fixed list of form numbers. Huvudblankett and
			/// MarkeradFörUtskrift come from application and print settings, and Taxering and Övrig
			/// compare the form's sub-series with SERIE_1 and SERIE_4.
			/// </summary>
			public static bool Is(Form form, Flag flag)
			{
				switch (flag)
				{
					case Flag.Beräkningsblankett:
						{
							if (form.FormNo == (long)545 || form.FormNo == (long)547 || form.FormNo == (long)548 || form.FormNo == (long)272 ||
								form.FormNo == (long)270 || form.FormNo == (long)546 || form.FormNo == (long)820 || form.FormNo == (long)604 ||
								form.FormNo == (long)620 || form.FormNo == (long)613 || form.FormNo == (long)647 || form.FormNo == (long)185 ||
								form.FormNo == (long)184 || form.FormNo == (long)590 || form.FormNo == (long)585 || form.FormNo == (long)589 ||
								form.FormNo == (long)730 || form.FormNo == (long)830 || form.FormNo == (long)595 || form.FormNo == (long)650 ||
								form.FormNo == (long)660 || form.FormNo == (long)530 || form.FormNo == (long)616 || form.FormNo == (long)555 ||
								form.FormNo == (long)970 || form.FormNo == (long)700 || form.FormNo == (long)710 || form.FormNo == (long)565 ||
								form.FormNo == (long)575 || form.FormNo == (long)570 || form.FormNo == (long)560 || form.FormNo == (long)540 ||
								form.FormNo == (long)542 || form.FormNo == (long)535 || form.FormNo == (long)265 || form.FormNo == (long)266 ||
								form.FormNo == (long)354 || form.FormNo == (long)661 || form.FormNo == (long)662 || form.FormNo == (long)208 ||
								form.FormNo == (long)181 || form.FormNo == (long)228 || form.FormNo == (long)110 || form.FormNo == (long)500 ||
								form.FormNo == (long)526 || form.FormNo == (long)510 || form.FormNo == (long)515 || form.FormNo == (long)505 ||
								form.FormNo == (long)330 || form.FormNo == (long)525)
							{
								return true;
							}
							return false;
						}
					case Flag.Huvudblankett:
						{
							return ApplicationInfo.FormInfo.IsMainForm(form.FormNo);
						}
					case Flag.MarkeradFörUtskrift:
						{
							return WinSkattMain.Instance.GetPrintForm(form.FormNo, form.EnclNoInternal);
						}
					case Flag.Taxering:
						{
							return FormInformation.FormInfo.GetSubSerie(form.FormNo) == FormInformation.FormInfo.SubSerie.SERIE_1;
						}
					case Flag.Övrig:
						{
							return FormInformation.FormInfo.GetSubSerie(form.FormNo) == FormInformation.FormInfo.SubSerie.SERIE_4;
						}
				}

				// Reached only by a value outside the five named flags, which is classified as
				// false.
				return false;
			}

			public BlankettInformation()
			{
				// Only series 1 forms are examined, the same series that every insert filter in
				// AddCurrent uses.
				for (int i = 0; i < WinSkattMain.Instance.FormModel.Formlist.Count; i++)
				{
					Form form = WinSkattMain.Instance.FormModel.Formlist[i] as Form;
					if (form.SerieNo == 1)
					{
						bool atLeastOne = false;
						if (Is(form, Flag.Beräkningsblankett))
						{
							HasAtLeastOneBeräkningsblankettForm = true;
							atLeastOne = true;
						}
						if (Is(form, Flag.Huvudblankett))
						{
							HasAtLeastOneHuvudblankettForm = true;
							atLeastOne = true;
						}
						if (Is(form, Flag.MarkeradFörUtskrift))
						{
							HasAtLeastOneMarkeradFörUtskriftForm = true;
							atLeastOne = true;
						}
						if (Is(form, Flag.Taxering))
						{
							HasAtLeastOneTaxeringForm = true;
							atLeastOne = true;
						}
						if (Is(form, Flag.Övrig))
						{
							HasAtLeastOneÖvrigaForm = true;
							atLeastOne = true;
						}
						// Set for a Taxering form that is not also a main form. It feeds the "all
						// except main form" check in Initialize.
						if (Is(form, Flag.Taxering) && !Is(form, Flag.Huvudblankett))
						{
							HasTaxeringsFormThatIsNotHuvudblankett = true;
						}

						// A series 1 form that matches none of the flags does not count, so
						// HasAtLeastOneForm can stay false even when series 1 forms exist.
						if (atLeastOne)
						{
							HasAtLeastOneForm = true;

							if (!Is(form, Flag.Beräkningsblankett))
							{
								HasOtherFormsThanBeräkningsblanketter = true;
							}
						}
					}
				}
			}
		}
		#endregion Private Fields
	}
}
