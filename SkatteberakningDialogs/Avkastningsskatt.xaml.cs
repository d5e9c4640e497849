/*
 * A WPF dialog that lets the user view and edit two amounts stored on one of several tax forms. An
 * integer naming the calculation type picks the form. The constructor places the window next to
 * another window and registers it for zooming. Initialized picks the owner. Initialize wires
 * textbox events, copies both fields from the chosen form into the textboxes, and enables or
 * disables them. ProcessDialog parses the textboxes and writes them back to the same form fields.
 * The static Cancel flag records whether the window was closed through Ok. WindowClosed undoes the
 * event and zoom registrations.
 */
namespace SkatteberakningDialogs {
	using System;
	using System.Data;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Automation.Peers;
	using System.Windows.Interop;
	using System.Windows.Markup;
	using System.Windows.Media.Animation;

	using CommonWinSkattFunctions;
	using WinSkattMainClass;
	using WinSkattDialogs;


    public partial class Avkastningsskatt : Window {
		#region Public Members

		/// <summary>
		/// Static, so it is shared by every instance and holds only the outcome of the most
		/// recently closed dialog. Opening a new instance resets it to true.
		/// </summary>
		static public bool Cancel = false;

		#endregion

        #region Constructors

		/// <summary>
		/// tmpWindow is used only to read its position and size, so the dialog can be placed
		/// relative to it. It is not made the owner.
		/// </summary>
		public Avkastningsskatt(Window tmpWindow) {
            this.InitializeComponent();
			// Defaults the outcome to cancelled. Closing the window any way other than the Ok
			// button, including the title bar close button, leaves Cancel true.
			Cancel = true;

			// Positions the dialog relative to the vertical and horizontal middle of tmpWindow.
			// For example, with tmpWindow.Top 100 and ActualHeight 600, Top becomes 100 + 300 -
			// 71.3 = 328.7.
			Top = tmpWindow.Top + (tmpWindow.ActualHeight / 2)  - 71.3;
			Left = tmpWindow.Left + (tmpWindow.ActualWidth / 2) - 150.143;

  			// Must stay paired with the Deinitialize call in WindowClosed, which removes this
  			// window from the zoom manager.
  			GeneralDialogFunctions.DialogZoomManager.Instance.Initialize(this);
		}

		#endregion

		#region Event Handling

		private void WindowLoaded( object sender, RoutedEventArgs e ) {
			// Registers the dialog with the shared initialize manager once its visual tree is
			// loaded, which is later than the constructor and Initialized.
			GeneralDialogFunctions.DialogInitializeManager.Add( this );
		}

		/// <summary>
		/// Initializes the dialog
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WindowInitialized(object sender, EventArgs e) {
			// When TestSkatteBerakning owns no windows, the dialog is owned by TestSkatteBerakning
			// itself. Otherwise it is owned by the last window in its OwnedWindows list, so the
			// new dialog stacks above the most recently added one rather than the main window.
			if (WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count == 0)
				this.Owner = WinSkattMain.Instance.TestSkatteBerakning;
			else
				this.Owner = WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows[WinSkattMain.Instance.TestSkatteBerakning.OwnedWindows.Count - 1];
		}

		/// <summary>
		/// Clears the event subscribers for each textbox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void WindowClosed(object sender, EventArgs e) {
            // Removes the handlers added by SetupEvents so the shared AnyForm object keeps no
            // subscriptions to these textboxes after the window is gone.
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Avskastningsskatt27);
            WinSkattMain.Instance.AnyForm.ClearDialogTextboxEvents(this.Avskastningsskatt15);
  
			GeneralDialogFunctions.DialogZoomManager.Instance.Deinitialize(this);
		}
		#endregion

        #region Dialog Initialization

		/// <summary>
		/// Initializes the textboxes from the beräknig form
		/// </summary>
		/// <param name="enableControls">pass value to determine if controls are enabled</param>
        /// <param name="typeOfBerakning">pass value which form to use</param>
        public void Initialize(bool enableControls, int typeOfBerakning){
            // Events are attached before the text is filled in, so any handler SetupEvents adds is
            // already in place when the values are assigned.
            this.SetupEvents();
            // Each case first checks that its form exists. If it does not, the textboxes keep
            // their current content. A typeOfBerakning value matching no case loads nothing, but
            // the controls are still enabled or disabled below. The mapping is type 1 to K10, 2 to
            // K12, 3 to K13, 4 to K14, 5 to K15, 6 to K16, 7 to K5 and 8 to K7.
            switch (typeOfBerakning) {
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Fysiker://1
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K10.Blankettnummer)) {
                        this.Avskastningsskatt27.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K10.Avskasttningsskatt273, SKF.K10.Blankettinstans));
                        this.Avskastningsskatt15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K10.Avskastningsskatt15, SKF.K10.Blankettinstans));
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.FysikerNY://2
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K12.Blankettnummer)) {
                        this.Avskastningsskatt27.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K12.Avskasttningsskatt273, SKF.K12.Blankettinstans));
                        this.Avskastningsskatt15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K12.Avskastningsskatt15, SKF.K12.Blankettinstans));
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Aktiebolag://3
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K13.Blankettnummer)) {
                        this.Avskastningsskatt27.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K13.Avskasttningsskatt273, SKF.K13.Blankettinstans));
                        this.Avskastningsskatt15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K13.Avskastningsskatt15, SKF.K13.Blankettinstans));
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.AktiebolagNY://4
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K14.Blankettnummer)) {
                        this.Avskastningsskatt27.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K14.Avskasttningsskatt273,SKF.K14.Blankettinstans));
                        this.Avskastningsskatt15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K14.Avskastningsskatt15,SKF.K14.Blankettinstans));
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.StiftelseNY://6
                  if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K16.Blankettnummer)) {
                	    this.Avskastningsskatt27.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K16.Avskasttningsskatt273, SKF.K16.Blankettinstans));
                	    this.Avskastningsskatt15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K16.Avskastningsskatt15, SKF.K16.Blankettinstans));
                  }
                    break;
                // For K15 the second textbox is read from Avskasttningsskatt152 rather than
                // Avskastningsskatt15. ProcessDialog writes to that same field, and the two
                // switches must stay in step.
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Stiftelse://5
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K15.Blankettnummer)) {
                        this.Avskastningsskatt27.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K15.Avskasttningsskatt273, SKF.K15.Blankettinstans));
                        this.Avskastningsskatt15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K15.Avskasttningsskatt152, SKF.K15.Blankettinstans));
                    }
                    break;
               case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Handelsbolag://7
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K5.Blankettnummer)) {
                        this.Avskastningsskatt27.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K5.Avskasttningsskatt273, SKF.K5.Blankettinstans));
                        this.Avskastningsskatt15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K5.Avskastningsskatt15,SKF.K5.Blankettinstans));
                    }
                    break;
               case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.HandelsbolagNY://8
                    // K7 also uses Avskasttningsskatt152 for the second textbox, matching its
                    // write in ProcessDialog.
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K7.Blankettnummer)) {
                        this.Avskastningsskatt27.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K7.Avskasttningsskatt273,SKF.K7.Blankettinstans));
                        this.Avskastningsskatt15.Text = WinSkattForm.FormatInput(WinSkattMain.Instance.AnyForm.GetField(SKF.K7.Avskastningsskatt152, SKF.K7.Blankettinstans));
                    }
                    break;
            }
            
            //enable/disable controls
            DisableEnableControls(enableControls);
		}
		/// <summary>
		/// Process the dialog, initializes the fields in the Beräknig form.
		/// </summary>
        /// <param name="typeOfBerakning">pass typeOfBerakning</param>
		public void ProcessDialog(int typeOfBerakning) {
            // Mirrors the switch in Initialize. For the matching form, both textbox texts are
            // converted with StringToDouble and stored in the fields they were loaded from. If the
            // form does not exist, or the type matches no case, nothing is written.
            switch (typeOfBerakning) {
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Fysiker:
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K10.Blankettnummer)) {
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K10.Avskasttningsskatt273, CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt27.Text));
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K10.Avskastningsskatt15,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt15.Text));
                        // Returning here and falling through to break have the same effect, since
                        // nothing follows the switch.
                        return;
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.FysikerNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K12.Blankettnummer)) {
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K12.Avskasttningsskatt273,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt27.Text));
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K12.Avskastningsskatt15,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt15.Text));
                        return;
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Aktiebolag:
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K13.Blankettnummer)) {
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K13.Avskasttningsskatt273,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt27.Text));
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K13.Avskastningsskatt15,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt15.Text));
                        return;
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.AktiebolagNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K14.Blankettnummer)) {
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K14.Avskasttningsskatt273,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt27.Text));
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K14.Avskastningsskatt15,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt15.Text));
                        return;
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.StiftelseNY:
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K16.Blankettnummer))
                {
                    WinSkattMain.Instance.AnyForm.SetField(SKF.K16.Avskasttningsskatt273, CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt27.Text));
                    WinSkattMain.Instance.AnyForm.SetField(SKF.K16.Avskastningsskatt15, CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt15.Text));
                    return;
                }

                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Stiftelse:
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K15.Blankettnummer)){
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K15.Avskasttningsskatt273,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt27.Text));
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K15.Avskasttningsskatt152,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt15.Text));
                        return;
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.Handelsbolag:
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K5.Blankettnummer)){
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K5.Avskasttningsskatt273,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt27.Text));
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K5.Avskastningsskatt15,CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt15.Text));
                        return;
                    }
                    break;
                case (int)SkatteberakningMain.Skatteberakning.TypeOfBerakning.HandelsbolagNY:
                    // Unlike the other cases this one has no return, but the break reaches the end
                    // of the method just the same.
                    if (WinSkattMain.Instance.AnyForm.FormExist(SKF.K7.Blankettnummer)){
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K7.Avskasttningsskatt273, CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt27.Text));
                        WinSkattMain.Instance.AnyForm.SetField(SKF.K7.Avskastningsskatt152, CoreCommonTypes.FormatString.StringToDouble(this.Avskastningsskatt15.Text));
                    }
                    break;
            }
		}
		#endregion

		#region Dialog Functions

        /// <summary>
        /// Gives both textboxes the shared dialog textbox behaviour from AnyForm. WindowClosed
        /// clears these again.
        /// </summary>
        private void SetupEvents() {
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Avskastningsskatt27);
            WinSkattMain.Instance.AnyForm.SetupDialogTextboxEvents(this.Avskastningsskatt15);
        }

		/// <summary>
		/// Disables or enables the element ctrls
		/// </summary>
		/// <param name="enableControls"></param>
		private void DisableEnableControls(bool enableControls) {
			// Both textboxes are always enabled or disabled together.
			this.Avskastningsskatt27.IsEnabled = enableControls;
			this.Avskastningsskatt15.IsEnabled = enableControls;
			
			// Focus goes to Avskastningsskatt15 when editing is allowed. When the boxes are
			// disabled, focus goes to the Ok button instead, so keyboard input still lands on a
			// usable control.
			if( enableControls == true)
				this.Avskastningsskatt15.Focus();
			else
				this.Ok_Button.Focus();
		}

		/// <summary>
		/// Handles key presses only for TextBox senders; any other sender is ignored. Return moves
		/// focus to the next control among LayoutRoot's children. Up and Down use the limited
		/// variant to move backward or forward. Marking these three keys Handled stops their
		/// default textbox behaviour. All other keys pass through unchanged.
		/// </summary>
		private void TextBox_KeyDown( object sender, KeyEventArgs e ) {
			TextBox tempBox = sender as TextBox;
			if( tempBox == null ) {
				return;
			}
			switch( e.Key ) {
				case Key.Return:
					GeneralDialogFunctions.FocusNextCtrl( this.LayoutRoot.Children );
					e.Handled = true;
					break;
				case Key.Up:
					GeneralDialogFunctions.FocusNextCtrl_Limited( this.LayoutRoot.Children, FocusNavigationDirection.Previous );
					e.Handled = true;
					break;
				case Key.Down:
					GeneralDialogFunctions.FocusNextCtrl_Limited( this.LayoutRoot.Children );
					e.Handled = true;
					break;
				default:
					break;
			}
		}
		#endregion

		#region Button Handling

		/// <summary>
		/// Sets Cancel before closing, because Close raises Closed, and code that reads the flag
		/// after the dialog ends must see the final value.
		/// </summary>
		private void Avbryt( object sender, RoutedEventArgs e ) {
			Cancel = true;
			this.Close();
		}

		/// <summary>
		/// Ok is the only place Cancel becomes false. It is set before Close so the flag is final
		/// by the time the window has closed.
		/// </summary>
		private void Ok( object sender, RoutedEventArgs e ) {
			Cancel = false;
			this.Close();
		}
		#endregion
	}
}
