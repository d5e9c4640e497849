/*
 * Window handlers that open one input dialog per INK1 tax section and fold the result back into
 * the current calculation. Almost every button handler follows the same order: build the dialog,
 * call Initialize with the current typeOfBerakning cast to int, show it modally, then read the
 * dialog class's static Cancel flag. Only if that flag is false does it call ProcessDialog and
 * SumCurrentBerakning, so a cancelled dialog leaves the calculation unchanged.
 * SetRecommendedFromActiveForm picks an attachment code from the active form's number and year, or
 * else from the combo box that matches the calculation type. AppKeyDown sends Ctrl key presses to
 * the main window's tab switching.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using WinSkattMainClass;
using CoreMainForm;

namespace SkatteberakningMain {
    /// <summary>
    /// Interaction logic for Skatteberakning.xaml
    /// </summary>
    public partial class Skatteberakning : Window {

        /// <summary>
        /// Picks the attachment code in two steps: a fixed code when the active form number and its
        /// year match a known pair, otherwise the text of the selected item in the combo box for
        /// the current calculation type. The year is read again through GetYearFromActivePrelForm
        /// for each comparison. The combo box path casts SelectedItem to ComboBoxItem, so it relies
        /// on an item being selected.
        /// </summary>
        string SetRecommendedFromActiveForm() {
            switch (typeOfBerakning) {
                case TypeOfBerakning.Aktiebolag:
                case TypeOfBerakning.Stiftelse:
                case TypeOfBerakning.Handelsbolag:
                    if (WinSkattMain.Instance.ActiveForm != null) {
                        // Example: form 409 with year 2012 gives "4313"; form 409 with year 2013
                        // does not match here and falls through to the combo box selection.
                        if (WinSkattMain.Instance.ActiveForm.FormNo == 409 && GetYearFromActivePrelForm() == long.Parse("2012")) {
                            return "4313";
                        } else if (WinSkattMain.Instance.ActiveForm.FormNo == 413 && (GetYearFromActivePrelForm() == long.Parse("2013") || GetYearFromActivePrelForm() == long.Parse("2014"))) {
                            return "4313NY";
                        } else {
                            switch (typeOfBerakning) {
                                case TypeOfBerakning.Aktiebolag: return ((ComboBoxItem)ABChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.AktiebolagNY: return ((ComboBoxItem)ABNYChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.Handelsbolag: return ((ComboBoxItem)HBChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.HandelsbolagNY: return ((ComboBoxItem)HBNYChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.Stiftelse: return ((ComboBoxItem)StiftelseChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.StiftelseNY: return ((ComboBoxItem)StiftelseNYChooseBilaga.SelectedItem).Content.ToString();
                            }
                        }
                    }
                    // Reached when ActiveForm is null, which leads to the empty string at the end
                    // of the method.
                    break;
                // The NY types use the same codes as the current-year types, but form 409 must be
                // from 2013 here instead of 2012. The form 413 rule is the same in both groups.
                case TypeOfBerakning.AktiebolagNY:
                case TypeOfBerakning.StiftelseNY:
                case TypeOfBerakning.HandelsbolagNY:
                    if (WinSkattMain.Instance.ActiveForm != null) {
                        if (WinSkattMain.Instance.ActiveForm.FormNo == 409 && GetYearFromActivePrelForm() == long.Parse("2013")) {
                            return "4313";
                        } else if (WinSkattMain.Instance.ActiveForm.FormNo == 413 && (GetYearFromActivePrelForm() == long.Parse("2013") || GetYearFromActivePrelForm() == long.Parse("2014"))) {
                            return "4313NY";
                        } else {
                            switch (typeOfBerakning) {
                                case TypeOfBerakning.Aktiebolag: return ((ComboBoxItem)ABChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.AktiebolagNY: return ((ComboBoxItem)ABNYChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.Handelsbolag: return ((ComboBoxItem)HBChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.HandelsbolagNY: return ((ComboBoxItem)HBNYChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.Stiftelse: return ((ComboBoxItem)StiftelseChooseBilaga.SelectedItem).Content.ToString();
                                case TypeOfBerakning.StiftelseNY: return ((ComboBoxItem)StiftelseNYChooseBilaga.SelectedItem).Content.ToString();
                            }
                        }
                    }
                    break;
                // Fysiker maps form numbers to codes only when the form's year is 2012. Example:
                // form 411 from 2012 gives "4302". Any other form number, another year, or no
                // active form returns the FysikerChooseBilaga selection.
                case TypeOfBerakning.Fysiker:
                    if (WinSkattMain.Instance.ActiveForm != null && GetYearFromActivePrelForm() == long.Parse("2012")) {
                        switch (WinSkattMain.Instance.ActiveForm.FormNo) {
                            case 410: return "4314";
                            case 411: return "4302";
                            case 415: return "4301";
                            case 418: return "4314NY";
                            default: return ((ComboBoxItem)FysikerChooseBilaga.SelectedItem).Content.ToString();
                        }
                    }
                    else return ((ComboBoxItem)FysikerChooseBilaga.SelectedItem).Content.ToString();
                // Same mapping as Fysiker, but it applies to a 2013 form and falls back to the
                // FysikerNY combo box.
                case TypeOfBerakning.FysikerNY:
                    if (WinSkattMain.Instance.ActiveForm != null && GetYearFromActivePrelForm() == long.Parse("2013")) {
                        switch (WinSkattMain.Instance.ActiveForm.FormNo) {
                            case 410: return "4314";
                            case 411: return "4302";
                            case 415: return "4301";
                            case 418: return "4314NY";
                            default: return ((ComboBoxItem)FysikerNYChooseBilaga.SelectedItem).Content.ToString();
                        }
                    }
                    else return ((ComboBoxItem)FysikerNYChooseBilaga.SelectedItem).Content.ToString();
            }
            // Returned for the company types when there is no active form, and for any calculation
            // type not listed in the switch.
            return "";
        }

        /// <summary>
        /// Handles a key only while a Ctrl key is held. Marking it handled stops further routing,
        /// so other keys reach their targets as usual.
        /// </summary>
        void AppKeyDown(object sender, KeyEventArgs e) {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
                WinSkattMain.Instance.ChangeFlik(sender, e);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Starta dialog med KommunaltInkomst
        /// </summary>
        private void KommunalskattINK1_Click(object sender, RoutedEventArgs e) {
            // The window is passed to the dialog constructor, and the dialog is set up for the
            // current calculation type before it is shown.
            SkatteberakningDialogs.SpecKommunalskatter dialog = new SkatteberakningDialogs.SpecKommunalskatter(this);
            dialog.Initialize((int)typeOfBerakning);
            dialog.ShowDialog();
            // Cancel belongs to the dialog class, not to this instance, and is read after
            // ShowDialog returns. A false value means the user confirmed the dialog.
            if (!SkatteberakningDialogs.SpecKommunalskatter.Cancel) {
                dialog.ProcessDialog((int)typeOfBerakning); // Run formula on inputted data.
                // The calculation is summed again after the dialog has written its values;
                // ProcessDialog has to run first.
                SumCurrentBerakning(false);
            }
            // Setting the variable to null only clears this local reference.
            dialog = null;
            // Marking the Click handled stops it from bubbling to parent elements. The handlers
            // that leave this line out let the event continue to bubble.
            e.Handled = true;
        }

        /// <summary>
        /// Starta dialog med Statligt Inkomstskatt.
        /// </summary>
        private void StatligSkattINK1_Click(object sender, RoutedEventArgs e) {
            SkatteberakningDialogs.SpecStatligInk dialog = new SkatteberakningDialogs.SpecStatligInk(this);
            dialog.Initialize((int)typeOfBerakning);
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.SpecStatligInk.Cancel) {
                dialog.ProcessDialog((int)typeOfBerakning); // Run formula on inputted data.
                SumCurrentBerakning(false);
            }
            dialog = null;
            e.Handled = true;
        }

        /// <summary>
        /// Starta dialog med SA/SP-Kapital.
        /// </summary>
        private void KapitalSkattINK1_Click(object sender, RoutedEventArgs e) {
            // Unlike the other dialogs, this one is created without passing the window to its
            // constructor.
            SkatteberakningDialogs.SpecfranINK1Kapital dialog = new SkatteberakningDialogs.SpecfranINK1Kapital();
            dialog.Initialize((int)typeOfBerakning);
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.SpecfranINK1Kapital.Cancel) {
                dialog.ProcessDialog((int)typeOfBerakning);
                SumCurrentBerakning(false);
            }
            dialog = null;
        }

        /// <summary>
        /// Starta dialog med Egenavgifter.
        /// </summary>
        private void EgenavgifterINK1_Click(object sender, RoutedEventArgs e) {
            SkatteberakningDialogs.Egenavgifter dialog = new SkatteberakningDialogs.Egenavgifter(this);
            // GetIfEnableControls is passed as a second argument, so the dialog receives a flag
            // alongside the calculation type.
            dialog.Initialize((int)typeOfBerakning, GetIfEnableControls());
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.Egenavgifter.Cancel)
            {
                // The processing step receives the same calculation type that Initialize was
                // given.
                dialog.ProcessDialog((int)typeOfBerakning); // Run formula on inputted data.
                SumCurrentBerakning(false);
            }
            dialog = null;
        }

        /// <summary>
        /// Starta dialog med Lonaskatt.
        /// </summary>
        private void LoneskattINK1_Click(object sender, RoutedEventArgs e) {
            SkatteberakningDialogs.LoneskattINK1 dialog = new SkatteberakningDialogs.LoneskattINK1(this);
            dialog.Initialize((int)typeOfBerakning, GetIfEnableControls());
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.LoneskattINK1.Cancel)
            {
                dialog.ProcessDialog((int)typeOfBerakning); // Run formula on inputted data.
                SumCurrentBerakning(false);
            }
            dialog = null;
        }

        /// <summary>
        /// Starta dialog med Expansionsfond.
        /// </summary>
        private void ExpansionsfondINK1_Click(object sender, RoutedEventArgs e) {
            // Same sequence as the other sections; this handler also marks the Click as handled.
            SkatteberakningDialogs.Expansionsfond dialog = new SkatteberakningDialogs.Expansionsfond(this);
            dialog.Initialize((int)typeOfBerakning, GetIfEnableControls());
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.Expansionsfond.Cancel) {
                dialog.ProcessDialog((int)typeOfBerakning); // Run formula on inputted data.
                SumCurrentBerakning(false);
            }
            dialog = null;
            e.Handled = true;
        }

        /// <summary>
        /// Starta dialog med Pensionsavgift.
        /// </summary>
        private void PensionsavgiftINK1_Click(object sender, RoutedEventArgs e) {
            SkatteberakningDialogs.Pensionsavgift dialog = new SkatteberakningDialogs.Pensionsavgift(this);
            // The argument order is reversed here: the enable flag comes first and the calculation
            // type second.
            dialog.Initialize(GetIfEnableControls(), (int)typeOfBerakning);
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.Pensionsavgift.Cancel)
            {
                // ProcessDialog takes no calculation type here, unlike most of the other dialogs.
                dialog.ProcessDialog(); // Run formula on inputted data.
                SumCurrentBerakning(false);
            }
            dialog = null;
        }

        /// <summary>
        /// Starta dialog med Skattereduktion.
        /// </summary>
        private void SkattereduktionerINK1_Click(object sender, RoutedEventArgs e) {
            SkatteberakningDialogs.Skattereduktion dialog = new SkatteberakningDialogs.Skattereduktion(this);
            dialog.Initialize((int)typeOfBerakning);
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.Skattereduktion.Cancel) {
                // Processing takes no arguments; the type was supplied only through Initialize.
                dialog.ProcessDialog();
                SumCurrentBerakning(false);
            }
            dialog = null;
            e.Handled = true;
        }

        /// <summary>
        /// Starta dialog med preliminarskatt.
        /// </summary>
        private void SkatteavdragINK1_Click(object sender, RoutedEventArgs e) {
            SkatteberakningDialogs.PreliminarskattINK1 dialog = new SkatteberakningDialogs.PreliminarskattINK1(this);
            dialog.Initialize((int)typeOfBerakning);
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.PreliminarskattINK1.Cancel)
            {
                // The calculation is summed again after the entered values have been processed.
                dialog.ProcessDialog((int)typeOfBerakning); // Run formula on inputted data.
                SumCurrentBerakning(false);
            }
            dialog = null;
        }

        /// <summary>
        /// Starta dialog med Inkomstuppgifter.
        /// </summary>
        private void InkomsterINK1_Click(object sender, RoutedEventArgs e) {
            SkatteberakningDialogs.Inkomstuppgifter dialog = new SkatteberakningDialogs.Inkomstuppgifter(this);
            // The dialog receives both the calculation type and the enable flag.
            dialog.Initialize((int)typeOfBerakning, GetIfEnableControls());
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.Inkomstuppgifter.Cancel)
            {
                dialog.ProcessDialog((int)typeOfBerakning); // Run formula on inputted data.
                SumCurrentBerakning(false);
            }
            dialog = null;
        }

        /// <summary>
        /// Starta dialog med Grunddata.
        /// </summary>
        private void GrundavdragINK1_Click(object sender, RoutedEventArgs e) {
            SkatteberakningDialogs.Grunddata dialog = new SkatteberakningDialogs.Grunddata(this);
            dialog.Initialize((int)typeOfBerakning);
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.Grunddata.Cancel)
            {
                dialog.ProcessDialog();
                SumCurrentBerakning(false);
                // After the base data changes, the active form is refreshed only when it is form
                // 187, 196, 235 or 220. The cast requires those forms to be FormControlEvent
                // instances.
                if (WinSkattMain.Instance.ActiveForm != null) {
                    if (WinSkattMain.Instance.ActiveForm.FormNo == 187 ||
                        WinSkattMain.Instance.ActiveForm.FormNo == 196 ||
                        WinSkattMain.Instance.ActiveForm.FormNo == 235 ||
                        WinSkattMain.Instance.ActiveForm.FormNo == 220) {
                            ((FormControlEvent)WinSkattMain.Instance.ActiveForm).PreProcessForm();
                            // PreProcessForm runs before UpdateCtrls, so the controls are updated
                            // after the form has been processed again.
                            WinSkattMain.Instance.ActiveForm.UpdateCtrls();
                    }
                }
            }
            dialog = null;
        }

        /// <summary>
        /// Starta dialog med Grunddata för nästa år.
        /// </summary>
        private void GrundavdragNYINK1_Click(object sender, RoutedEventArgs e) {
            // Same sequence as GrundavdragINK1_Click, but without refreshing the active form.
            SkatteberakningDialogs.GrunddataNextYear dialog = new SkatteberakningDialogs.GrunddataNextYear(this);
            dialog.Initialize((int)typeOfBerakning);
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.GrunddataNextYear.Cancel)
            {
                dialog.ProcessDialog();
                SumCurrentBerakning(false);
            }
            dialog = null;
        }

        /// <summary>
        /// Shows the dialog through the main window instead of building one here. Its result is
        /// read from the static Cancel flag of Forms.P_FTGSBASUPPG_1.
        /// </summary>
        void BasuppgifterINK1_Click(object sender, RoutedEventArgs e) {
            WinSkattMain.Instance.ShowDialog(3L, 1L);
            if (!Forms.P_FTGSBASUPPG_1.Cancel) {
                if (typeOfBerakning == TypeOfBerakning.Fysiker) {
                    // The value passed to SetValuesToSB depends on the calculation type: 1L for
                    // Fysiker and 2L for every other type, including FysikerNY.
                    WinSkattMain.Instance.AnyForm.SetValuesToSB(1L);
                } else {
                    WinSkattMain.Instance.AnyForm.SetValuesToSB(2L);
                }
                // Unlike the other handlers, this one sums twice, first with false and then with
                // true.
                SumCurrentBerakning(false);
                SumCurrentBerakning(true);
            }
        }

        private void UtlandskSkattINK1_Click(object sender, RoutedEventArgs e) {
            SkatteberakningDialogs.UtlandskSkattINK1 dialog = new SkatteberakningDialogs.UtlandskSkattINK1(this);
            // This dialog also receives typeOfdebitering and a true flag, and ProcessDialog
            // receives both type values.
            dialog.Initialize((int)typeOfBerakning, (int)typeOfdebitering, true);
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.UtlandskSkattINK1.Cancel) {
                dialog.ProcessDialog((int)typeOfBerakning, (int)typeOfdebitering);
                SumCurrentBerakning(false);
            }
            dialog = null;
        }

        private void AckumuleradInkomst_Click(object sender, RoutedEventArgs e) {
            // Same sequence as the other dialogs: initialize with the type, show, and on
            // confirmation process the input and sum again.
            SkatteberakningDialogs.AckumuleradInkomst dialog = new SkatteberakningDialogs.AckumuleradInkomst(this);
            dialog.Initialize((int)typeOfBerakning);
            dialog.ShowDialog();
            if (!SkatteberakningDialogs.AckumuleradInkomst.Cancel) {
                dialog.ProcessDialog((int)typeOfBerakning); // Run formula on inputted data.
                SumCurrentBerakning(false);
            }
            dialog = null;
        }
    }
}
