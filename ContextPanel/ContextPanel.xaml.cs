/*
 * Ribbon and context-panel event handlers for a XAML resource dictionary. Each one turns a button,
 * checkbox or popup event into calls on the WinSkattMain singleton, its ActiveForm or AnyForm, the
 * dialog classes in WinSkattDialogs, or the per-form init classes in GeneralFormsInit. Most
 * handlers that change data perform their action and then call PreProcessForm and/or UpdateCtrls
 * on the active form, so recalculated values appear on screen. State shared between handlers
 * includes the GetAktieKurserFromSIX flag, which defers a price fetch until a menu unloads, and
 * the AppData stores of per-form, per-copy button and popup-item statuses. It also includes the
 * PopupButton Uid, which item handlers set to "Ignore" while reopening a popup so that the popup's
 * opening handler skips rebuilding its menu. Handlers that reach a PopupButton through Parent
 * casts need the clicked item to sit directly in a Menu whose direct parent is that PopupButton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Resources;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using System.Data;

using CommonWinSkattFunctions;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;


using CoreMain;

using CoreWarningManager;

using CoreConversionManager;

using CoreSharedResources;
using CoreSharedResources.Dialogs;

using CoreMainForm;

using CoreFormModel;

using CoreTableModel;

using CoreFormMode;

using CorePrintEngine;

using CoreInfo;

using WinSkattEventManager;

using WinSkattMainClass;

using WinSkattDialogs;

using WinSkatt;

using WinSkattSelvato;

using WinSkattInfo;

using SkatteberakningDialogs;

using CoreUtilities;

using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using Menu = ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu;
using StackPanel = System.Windows.Controls.StackPanel;
using CheckBox = System.Windows.Controls.CheckBox;
using RadioButton = System.Windows.Controls.RadioButton;
using TextBox = System.Windows.Controls.TextBox;
using RichTextBox = System.Windows.Controls.RichTextBox;
using MenuItem = System.Windows.Controls.MenuItem;
using RibbonControls = ActiproSoftware.Windows.Controls.Ribbon.Controls;

//               CONTEXT PANEL
// -------------------------------------------
namespace ContextPanel
{
    /// <summary>
    /// Interaction logic for Callbacks.xaml
    /// </summary>
    public partial class Callbacks : ResourceDictionary
    {
        public Callbacks()
        {
        }

        private void Undo(object sender, RoutedEventArgs e)
        {
            // Undo and Redo only delegate to the event manager singleton; this class keeps no undo
            // history of its own.
            WinSkattEventManager.WinSkattEventManager.Instance.Undo();
        }

        private void Redo(object sender, RoutedEventArgs e)
        {
            // Redo goes to the same event manager instance as Undo, so both act on one shared
            // history.
            WinSkattEventManager.WinSkattEventManager.Instance.Redo();
        }

//-------------------------------- "Start"-MENYN -----------------------------------------------------------

        private void RestoreWorksheet(object sender, RoutedEventArgs e)
        {
            // The Form object for the active worksheet's form number and copy number is looked up
            // in the form model, and that object is what Restore receives.
            WinSkattMain.Instance.Restore(WinSkattMain.Instance.FormModel.GetForm(WinSkattMain.Instance.ActiveForm.FormNo, WinSkattMain.Instance.ActiveForm.MultNo));
        }

        private void PrintCurrentForm(object sender, RoutedEventArgs e)
        {
            // Both print handlers call the same method and differ only in the second argument:
            // true here, and false in PrintCurrentFormPDF.
            WinSkattMain.Instance.PrintCurrentForm(true, true, false, true, 0);
        }

        private void PrintCurrentFormPDF(object sender, RoutedEventArgs e)
        {
            WinSkattMain.Instance.PrintCurrentForm(true, false, false, true, 0);
        }

        private void ImportSIE(object sender, RoutedEventArgs e)
        {
            // The re-summing after the guide runs only when OnGuideSIEClick returns true. For any
            // form other than 1, the active form must be a WinSkattFormWorksheet, or the cast
            // yields null and SumAll throws.
            if (WinSkattMain.Instance.OnGuideSIEClick(sender, e))
            {
                // Form 1 is skipped, and only other forms are re-summed after the SIE import.
                if (WinSkattMain.Instance.ActiveForm.FormNo != 1)
                {
                    (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).SumAll();
                    (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
                }
            }
        }

        //-------------------------------- "FÖRETAG"-MENYN -------------------------------------------------

        private void ShowSRU(object sender, RoutedEventArgs e)
        {
            // The active worksheet's form and copy numbers are read before ShowForm, because
            // afterwards ActiveForm is the SRU form 800.
            long formno_mastersynpo = (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).FormNo;
            long multformno_mastersynpo = (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).MultNo;

            // Form 800 copy 1 is shown, and the remembered form and copy numbers are written into
            // its fields 800000004 and 800000005.
            WinSkattMain.Instance.ShowForm(800, 1);

            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).SetField(800000004, formno_mastersynpo, 1);
            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).SetField(800000005, multformno_mastersynpo, 1);
        }

        private void ShowBook(object sender, RoutedEventArgs e)
        {
            try
            {
                // The PDF path is built from the application folder, the Resources\PDF subfolder
                // and the clicked element's Tag. For example, with ApplicationPath C:\App and Tag
                // "Guide", it becomes C:\App\Resources\PDF\Guide.pdf.
                string path = WinSkattMain.Instance.ApplicationPath + "\\Resources\\PDF\\";

                // The button's Tag holds the PDF file name without its extension. A missing file
                // or a missing tag fails silently because of the empty catch.
                Process.Start(path + (sender as FrameworkElement).Tag.ToString() + ".pdf");
            }
            catch
            {
            }
        }

        private void ShowForm(object sender, RoutedEventArgs e)
        {
            // The form number comes from the clicked control through ExtractFormNoFromSender. The
            // form is always opened at copy 1, whichever copy was showing before.
            long formNo = WinSkattMain.Instance.ExtractFormNoFromSender(sender);

            // The form is shown only when it differs from the one already showing, which avoids
            // reloading the current form.
            if (formNo != WinSkattMain.Instance.FormNo)
            {
                // Copy 1 is passed explicitly, so switching forms through this menu never lands on
                // a later copy.
                WinSkattMain.Instance.ShowForm(formNo, 1);
            }
        }

        private void ShowK4(object sender, RoutedEventArgs e)
        {
        }

        private void GetSkatteKontorAdress(object sender, RoutedEventArgs e)
        {
            // GetAdress runs on the active form, and no recalculation or redraw follows it here.
            WinSkattMain.Instance.ActiveForm.GetAdress();
        }

        /// <summary>
        /// This flag is shared by GetAktieKurser, which sets it, and MenuBorsInfo_Unloaded, which
        /// acts on it and clears it. It lives on this resource dictionary instance and starts
        /// false.
        /// </summary>
        private bool GetAktieKurserFromSIX=false;

        private void GetAktieKurser(object sender, RoutedEventArgs e)
        {
            // This only sets a flag. The actual fetch runs when the menu unloads, in
            // MenuBorsInfo_Unloaded.
            GetAktieKurserFromSIX = true;
        }

        private void MenuBorsInfo_Unloaded(object sender, RoutedEventArgs e)
        {
           // The fetch and recalculation happen only if the fetch item was chosen while the menu
           // was open. The flag is then reset, so closing the menu again does not repeat the
           // fetch.
           if (GetAktieKurserFromSIX)
           {
               // The prices are fetched first, and PreProcessForm then recalculates the active
               // form using them. Reversing these two calls would recalculate with the old prices.
               WinSkattMain.Instance.GetAktieKurser();
               WinSkattMain.Instance.ActiveForm.PreProcessForm();               
           }
           // The reset sits outside the if, so the flag is false after every unload, whether or
           // not a fetch ran.
           GetAktieKurserFromSIX = false;
        }

        /// <summary>
        /// Prepares the market-value dialog for the depot named in field 750000003 of copy 1, read
        /// through AnyForm, and recalculates the active form once Open returns.
        /// </summary>
        private void SetMarknadsvarde(object sender, RoutedEventArgs e)
        {
            //Hitta vald depå i kolumnen...
            string valid_depa = WinSkattMain.GetDepaWithOutProcentSign((WinSkattMain.Instance.AnyForm.GetXField(750000003, 1, (CoreFormModel.FormModel)null)));


            // The percentage starts at 1 but is overwritten by TryParse, which sets it to 0 when
            // parsing fails. For example, "50" gives 0.5, while an unparsable string gives 0, so
            // the dialog receives 1.
            double my_procent = 1;
            // double.TryParse uses the current culture here, so the decimal separator expected in
            // the stored percentage follows the user's regional settings.
            double.TryParse(WinSkattMain.Instance.GetProcFordelning(valid_depa), out my_procent); //Ta ut procentsatsen för vald depå....
            // The parsed value is read as a percentage and scaled to a fraction, so a stored 25
            // becomes 0.25 before the range check below.
            my_procent = my_procent / 100;
            
            //Ange procentsatsen...
            WinSkattDialogs.MarknadsvardeDlg.Procent = (my_procent > 0 ? my_procent : 1);
            // Procent and Depa are assigned on MarknadsvardeDlg before Open, so the dialog starts
            // with this depot and share.
            WinSkattDialogs.MarknadsvardeDlg.Depa = valid_depa;


            WinSkattDialogs.MarknadsvardeDlg.Open();
            // PreProcessForm runs after the dialog regardless of what the user did in it; no
            // cancel flag is consulted here.
            WinSkattMain.Instance.ActiveForm.PreProcessForm();
        }

        private void Print(object sender, RoutedEventArgs e)
        {

            // Print dispatches on substrings of the sender's Name. The four checks are independent
            // ifs, so a name containing more than one substring opens more than one preview, and a
            // name containing none does nothing. The sender must be a ribbon Button, or btn is
            // null and reading Name throws.
            Button btn = sender as Button;

            //Skärmutskrift...
            if (btn.Name.Contains("Berakning")) //Beräknat belopp per depåaktie
            {
                // Unlike SetMarknadsvarde, the depot here is read from field 750000003 of the
                // active form rather than from copy 1 through AnyForm.
                WinSkattDialogs.Specifikation.Depa = WinSkattMain.GetDepaWithOutProcentSign((WinSkattMain.Instance.ActiveForm.GetXField(750000003, (CoreFormModel.FormModel)null)));
                WinSkattDialogs.PreviewDialog.Show("K4");
            }

            if (btn.Name.Contains("Transaktioner")) //Transaktioner
            {
                // The "All" entry is passed to the preview through printDialogUserData for the
                // landscape transaction specification.
                List<String> ps = new List<String>();
                ps.Add("All");
                WinSkattDialogs.Specifikation.Depa = WinSkattMain.GetDepaWithOutProcentSign((WinSkattMain.Instance.ActiveForm.GetXField(750000003, (CoreFormModel.FormModel)null)));
                // printDialogUserData is assigned only in this branch, so the other previews here
                // leave whatever value it already holds.
                WinSkattDialogs.PreviewDialog.printDialogUserData = ps;
                WinSkattDialogs.PreviewDialog.Show("SpecifikationLiggande");
            }

            if (btn.Name.Contains("Aktielista")) //Aktielista
            {
                // The share-list preview needs no depot or user data; only its key is passed.
                WinSkattDialogs.PreviewDialog.Show("Aktielista");
            }

            if (btn.Name.Contains("VardePapperSkrivUt")) //Skriv ut bruttoförteckning
            {
                WinSkattDialogs.PreviewDialog.Show("Innehav");
            }

        }

        private void Depaer(object sender, RoutedEventArgs e)
        {
            // After the depot dialog returns, the active form is recalculated, since depot changes
            // can affect its values; no cancel check is made first.
            WinSkattDialogs.DepaDlg.Open();
            WinSkattMain.Instance.ActiveForm.PreProcessForm();
        }

        private void KopSaljAktier(object sender, RoutedEventArgs e)
        {
            // The dialog always opens as a purchase in the default depot. Its static properties
            // are set before Open so it picks them up.
            WinSkattDialogs.AktierKopSaljDlg.DisableButtons = false;
            WinSkattDialogs.AktierKopSaljDlg.TransaktionsTyp = "Köp";
            WinSkattDialogs.AktierKopSaljDlg.Depa = "Värdepappersdepå";

            WinSkattDialogs.AktierKopSaljDlg.Open();
            // The form is recalculated after the buy/sell dialog whether or not a transaction was
            // entered.
            WinSkattMain.Instance.ActiveForm.PreProcessForm();
        }

        private void K4Totalt_Clicked(object sender, RoutedEventArgs e)
        {
            WinSkattDialogs.PreviewDialog.Show("K4Total");
        }


        //-------------------------------- "SKATTEKONTOR"-MENYN ---------------------------------------------

        private void OpenPreliminarDialog(object sender, RoutedEventArgs e)
        {
            // The locals are declared up front because all switch cases share one scope;
            // prelSkattDialog is reused by cases 135 and 190. A main form other than 102, 135, 190
            // or 140 matches no case, so no dialog is shown and the event is only marked handled.
            PreliminarskattINK1 preliminarskattdlg102;
            PreliminarSkatt prelSkattDialog;
            PreliminarSkatt prelSkattDialog140;
                    
            // The dialog shown depends on the main form. Each case passes its own mode number (1,
            // 3, 5 or 7) to both Initialize and ProcessDialog.
            switch (WinSkattMain.Instance.AnyForm.GetMainForm())
            {
                case 102:
                    // The calculation is created before the dialog so the dialog can read current
                    // values.
                    SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                    // The INK1 dialog is constructed with a null argument and initialised before
                    // ShowDialog, so its fields are filled when the user sees it.
                    preliminarskattdlg102 = new PreliminarskattINK1(null);
                    preliminarskattdlg102.Initialize(1);
                    preliminarskattdlg102.ShowDialog();

                    // PreliminarSkatt.Cancel is static, so it is checked here even for the INK1
                    // dialog class.
                    if (!(PreliminarSkatt.Cancel))
                    {
                        preliminarskattdlg102.ProcessDialog(1);

                        // While the tax calculation dialog is open, it is flagged to update itself
                        // rather than being recalculated here.
                        if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                        {
                            // Setting both flags leaves the recalculation and the dialog refresh
                            // to the open calculation dialog instead of rebuilding it underneath.
                            SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
                            SkatteberakningMain.Skatteberakning.UpdateDialogBerakning = true;
                        }
                        else
                        {
                            // With no calculation dialog open, the calculation for main form 102
                            // is created afresh, so it reflects the values just processed.
                            SkatteberakningMain.Skatteberakning.CreateBerakning(102);
                        }
                    }
                    // The reference is dropped once the dialog has been processed or cancelled;
                    // nothing else keeps it.
                    preliminarskattdlg102 = null;
                    break;

                case 135:
                    // Forms 935 and 939 are created on demand before their dialogs, which need
                    // them to exist.
                    if (!(WinSkattMain.Instance.AnyForm.FormExist(935, 1)))
                    {
                        WinSkattMain.Instance.CreateForm(935, 1);
                    } 
                    // Main forms 135, 190 and 140 use the PreliminarSkatt class rather than the
                    // INK1 dialog, each with its own Initialize number.
                    prelSkattDialog = new PreliminarSkatt(null);
                    prelSkattDialog.Initialize(3);
                    prelSkattDialog.ShowDialog();

                    if (!(PreliminarSkatt.Cancel))
                    {
                        prelSkattDialog.ProcessDialog(3);

                        if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                        {
                            SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
                            SkatteberakningMain.Skatteberakning.UpdateDialogBerakning = true;
                        }
                        else
                        {
                            // Main forms 135 and 190 re-sum the existing calculation with
                            // SumAll(true), rather than calling CreateBerakning as cases 102 and
                            // 140 do.
                            SkatteberakningMain.Skatteberakning.SumAll(true);
                        }
                    }
                    prelSkattDialog = null;
                
                    break;

                case 190:
                    // This case follows the same flow as 135, but creates form 939 on demand and
                    // passes 5 to Initialize and ProcessDialog.
                    if (!(WinSkattMain.Instance.AnyForm.FormExist(939, 1)))
                    {
                        WinSkattMain.Instance.CreateForm(939, 1);
                    }
                    
                    prelSkattDialog = new PreliminarSkatt(null);
                    prelSkattDialog.Initialize(5);
                    prelSkattDialog.ShowDialog();

                    if (!(PreliminarSkatt.Cancel))
                    {
                        prelSkattDialog.ProcessDialog(5);

                        if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                        {
                            SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
                            SkatteberakningMain.Skatteberakning.UpdateDialogBerakning = true;
                        }
                        else
                        {
                            SkatteberakningMain.Skatteberakning.SumAll(true);
                        }
                    }
                    prelSkattDialog = null;
                    break;

                case 140:
                    // As with 102, the calculation is created before the dialog opens and created
                    // again after the dialog is confirmed.
                    SkatteberakningMain.Skatteberakning.CreateBerakning(140);
                    prelSkattDialog140 = new PreliminarSkatt(null);
                    prelSkattDialog140.Initialize(7);
                    prelSkattDialog140.ShowDialog();

                    if (!(PreliminarSkatt.Cancel))
                    {
                        prelSkattDialog140.ProcessDialog(7);
                      
                        // Form 140 sets only UpdateBerakning, not UpdateDialogBerakning, when the
                        // calculation dialog is open.
                        if (WinSkattMain.Instance.SkatteberakningDialogOpen)
                        {
                            SkatteberakningMain.Skatteberakning.UpdateBerakning = true;
                        }
                        else
                        {
                            // A cancelled dialog skips this rebuild, so the calculation keeps what
                            // was created before the dialog opened.
                            SkatteberakningMain.Skatteberakning.CreateBerakning(140);
                        }

                        prelSkattDialog140 = null;
                    }

                    break;
            }
            // The event is marked handled so the ribbon click goes no further.
            e.Handled = true;
        }

        private void OpenJobbSkatteAvdragDialog(object sender, RoutedEventArgs e)
        {
            // JobbSkatteAvdrag is opened with false, and its Cancel value is read after Open
            // returns to decide whether to refresh the form.
            WinSkattDialogs.JobbSkatteAvdrag.Open(false);

            if (!WinSkattDialogs.JobbSkatteAvdrag.Cancel)
            {
                // Here the controls are redrawn before PreProcessForm, the reverse of the order
                // used after the NE/NEA fetch.
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
                WinSkattMain.Instance.ActiveForm.PreProcessForm();
            }
        }

        //-------------------------------- "K10"-MENYN ------------------------------------------------------

        private void GrunddataK10_Click(object sender, RoutedEventArgs e)
        {
            WinSkattMain.Instance.ActiveForm.GrunddataK10();
        }

        private void GetValuesFromNE_NEA_Click(object sender, RoutedEventArgs e)
        {
            // Values are fetched into the active form, recalculated by PreProcessForm, and only
            // then redrawn by UpdateCtrls, so the screen shows the recalculated results.
            WinSkattMain.Instance.ActiveForm.GetValuesFromNENEA();

            WinSkattMain.Instance.ActiveForm.PreProcessForm();

            WinSkattMain.Instance.ActiveForm.UpdateCtrls();
        }

//--------------------------------  "BIL"-MENYN ------------------------------------------------------------

        private void RBBil_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be a ribbon Button with a Tag; a missing Tag makes ToString throw.
            Button current_button = sender as Button;
            string val = current_button.Tag.ToString();
            // FormInfo.GetWorksheetNo turns the Tag string into a form number, and copy 1 of that
            // form is shown.
            long formno = CoreInfo.ApplicationInfo.FormInfo.GetWorksheetNo(val);
            WinSkattMain.Instance.ShowForm(formno, 1);
        }

        private void RestoreUserinfo(object sender, RoutedEventArgs e)
        {
            // The question is a YES/NO box. The check below compares against NO rather than YES,
            // so any other return value goes ahead with the restore.
            QuickMessage.ReturnValue q_answer = QuickMessage.Show("Vill du återställa texterna till programmets ursprungsförslag?", "", QuickMessage.Type.YESNO, QuickMessage.Image.INFORMATION, false, "");

            if (q_answer == QuickMessage.ReturnValue.NO)
            {
                return;
            }

            // The first existing copy of form 125 is used. Its four text fields are reset to the
            // defaults stored on its first page, and any missing field is skipped.
            long multformno_19b = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(125);
            // GetForm looks up form 125 at the copy found above. A null result skips the reset,
            // but the redraw at the end still happens.
            CoreFormModel.Form form_19B = WinSkattMain.Instance.AnyForm.FormModel.GetForm(125, multformno_19b);
            if (form_19B != null)
            {
                string ordinarytext;
                //page 1
                CoreFormModel.Page page_1 = (form_19B as CoreFormModel.Form).GetPage((form_19B as CoreFormModel.Form).GetFirstPageNo());
                // Each of the four fields is handled in the same way: it is looked up on the
                // form's first page, DefaultText is read from its current value, and that text is
                // written back through SetField on the same copy.
                CoreFormModel.Field f = page_1.GetField(125000040);
                if (f != null)
                {
                    // DefaultText is read from the field's current value object, and it is written
                    // back with SetField rather than assigned directly, so the change goes through
                    // the form's normal setter.
                    ordinarytext = f.GetCurrent().DefaultText;
                    WinSkattMain.Instance.AnyForm.SetField(125000040, ordinarytext, multformno_19b);
                }

                f = page_1.GetField(125000050);
                if (f != null)
                {
                    ordinarytext = f.GetCurrent().DefaultText;
                    WinSkattMain.Instance.AnyForm.SetField(125000050, ordinarytext, multformno_19b);
                }

                f = page_1.GetField(125000060);
                if (f != null)
                {
                    ordinarytext = f.GetCurrent().DefaultText;
                    WinSkattMain.Instance.AnyForm.SetField(125000060, ordinarytext, multformno_19b);
                }

                f = page_1.GetField(125000070);
                if (f != null)
                {
                    ordinarytext = f.GetCurrent().DefaultText;
                    WinSkattMain.Instance.AnyForm.SetField(125000070, ordinarytext, multformno_19b);
                }
            }
            
            // UpdateCtrls runs whether or not form 125 was found, so the active form is redrawn in
            // either case.
            WinSkattMain.Instance.ActiveForm.UpdateCtrls();
        }

//--------------------------------  "MULTBLANKETTER"-MENYN -------------------------------------------------

        private void CreateMult(object sender, RoutedEventArgs e)
        {
            // The new copy is created through WinSkattMain, and marking the event handled stops it
            // from bubbling further.
            WinSkattMain.Instance.CreateMult();
            e.Handled = true;
        }

        private void DeleteMult(object sender, RoutedEventArgs e)
        {
            string txt = "Är du säker på att du vill ta bort blanketten?";

            // The question text is passed as both the message and the caption of the box.
            CoreSharedResources.Dialogs.QuickMessage.ReturnValue q_answer = CoreSharedResources.Dialogs.QuickMessage.Show(txt, txt, CoreSharedResources.Dialogs.QuickMessage.Type.YESNOCANCEL, CoreSharedResources.Dialogs.QuickMessage.Image.INFORMATION, false, "");

            // Only an explicit Yes goes on. No and Cancel both abort the deletion.
            if (q_answer != CoreSharedResources.Dialogs.QuickMessage.ReturnValue.YES)
            {
                return;
            }

            WinSkattMain.Instance.DeleteMult();

            // An open tax calculation dialog is told to rebuild its layout, since the set of form
            // copies has changed.
            if (WinSkattMain.Instance.SkatteberakningDialogOpen)
            {
                // Update_Layout is set only while the calculation dialog is open; otherwise no
                // calculation refresh is requested here.
                SkatteberakningMain.Skatteberakning.Update_Layout =true;
            }

            e.Handled = true;
        }

        private void CreateSingularMult(object sender, RoutedEventArgs e)
        {
            // The form number is read from the active form, so a new copy is always of the form
            // being viewed.
            long formno = WinSkattMain.Instance.ActiveForm.FormNo;

            // The new copy number is one more than the highest existing copy. For example, if
            // copies 1 to 3 exist, copy 4 is shown, and showing it creates the new copy.
            long newmultno = WinSkattMain.Instance.ActiveForm.GetLastMultNoInForm(formno) + 1;

            WinSkattMain.Instance.ShowForm(formno, newmultno);

            e.Handled = true;
        }

//--------------------------------  "K2"-MENYN -- "VERIFIKAT"-MENYN ----------------------------------------

        private void OpenAccountView(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void NoterBytTecken(object sender, RoutedEventArgs e)
        {
            WinSkattFormWorksheet active_form = WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet;
        }

//--------------------------------  "Anmärkning"-MENYN ---------------------------------------------------

        private void CreateVer(object sender, RoutedEventArgs e)
        {
        }

        private void GoToVer(object sender, RoutedEventArgs e)
        {
        }

//----------------------------------------------------- "Import"-MENYN ----------------------------------
        
        private void ImportSelvato(object sender, RoutedEventArgs e)
        {
            // The company list is opened first. Its Cancel flag and the ftg company it holds are
            // read after Open returns.
            WinSkattDialogs.SELVATOForetagsLista.Open();

            if (!(WinSkattDialogs.SELVATOForetagsLista.Cancel))
            {
                WinSkattSelvato.ForetagSELVATO ftg = WinSkattDialogs.SELVATOForetagsLista.ftg;
                // The chosen company is handed to ImportToK10FromSELVATO; no refresh of the active
                // form follows here.
                WinSkattMain.Instance.ImportToK10FromSELVATO(ftg);
            }
        }

        private void ImportK4Gen1(object sender, RoutedEventArgs e)
        {
            // The data folder is read from the registry default value under this key. The export
            // subfolder is appended, and the import is abandoned if that folder is missing.
            CoreUtilities.ModifyRegistry regkey=new ModifyRegistry();
            // ModifyRegistry is pointed at the current user's hive and the data-folder key before
            // Read is called.
            regkey.BaseRegistryKey=Registry.CurrentUser;
            regkey.SubKey="Software\\Programgruppen\\winport2013\\mappar\\data";
            
            string path = regkey.Read("");
            // The export subfolder name is appended with a trailing separator, so the folder that
            // is checked and passed on ends in a backslash.
            path += @"\exportwinportfölj\";

            if(!Directory.Exists(path))
            {
                string txt_allertext = "Du har inga filer exporterade från Winportfölj. Importen avbryts.";
                
                // When the folder is missing, the user is told and the handler returns before
                // asking for confirmation or touching the form.
                QuickMessage.Show(txt_allertext, "Import K4 WinPortfölj", 
                        QuickMessage.Type.ONLYOK, QuickMessage.Image.EXCLAMATION, false,"");
                return;
            }

            string txt = "Om det finns transaktioner registrerade på blanketten kommer dessa att ersättas av dem du importerar från WinPortfölj. Vill du fortsätta?";

            CoreSharedResources.Dialogs.QuickMessage.ReturnValue q_answer =
                QuickMessage.Show(txt, "Import K4 WinPortfölj", QuickMessage.Type.YESNO, QuickMessage.Image.INFORMATION, false, "");

            // Only YES proceeds; NO leaves the form's transactions as they are.
            if (q_answer != QuickMessage.ReturnValue.YES)
            {
                return;
            }

            // The copy number is read before importing, because the import may change the active
            // form. On copy 1 the form is refreshed in place; otherwise copy 1 of form 225 is
            // shown.
            long multno = WinSkattMain.Instance.ActiveForm.MultNo;

            // ImportK4Gen1 receives the export folder path built above, including its trailing
            // separator.
            WinSkattMain.Instance.ImportK4Gen1(path);

            if (multno == 1)
            {
                WinSkattMain.Instance.ActiveForm.PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
            else
            {
                // From any copy other than 1, the view switches to copy 1 of form 225 instead of
                // refreshing the current copy.
                WinSkattMain.Instance.ShowForm(225, 1);
            }
        }

        private void ImportTransaktioner(object sender, RoutedEventArgs e)
        {
            string txt = "Om det finns transaktioner registrerade på blanketten kommer dessa att ersättas av dem du importerar från Värdepappersmodulen. Vill du fortsätta?";

            CoreSharedResources.Dialogs.QuickMessage.ReturnValue q_answer = CoreSharedResources.Dialogs.QuickMessage.Show(txt, "Import transaktioner", CoreSharedResources.Dialogs.QuickMessage.Type.YESNO, CoreSharedResources.Dialogs.QuickMessage.Image.INFORMATION, false, "");

            // Only YES proceeds. The depot setting and warning switch below are not touched when
            // the user declines.
            if (q_answer != CoreSharedResources.Dialogs.QuickMessage.ReturnValue.YES)
            {
                return;
            }

            // The transaction specification is set to cover all depots before the K4 is built from
            // transactions.
            WinSkattDialogs.Specifikation.Depa = "All";
            // Delete warnings are switched off while the form is rebuilt and switched back on at
            // the end. If an exception is thrown in between, they stay off.
            WinSkattMain.Instance.ShowDeleteWarningK4 = false;
            // The active copy number decides both which copy the template is built for and whether
            // the form is refreshed in place afterwards.
            long multno_active_form = WinSkattMain.Instance.ActiveForm.MultNo;
            // CreateTemplateForm with 225000 builds a worksheet for that copy. The cast to
            // WinSkattFormWorksheet must succeed, or MakeK4FromTransactions is called on null.
            WinSkattFormWorksheet form_K4 = WinSkattMain.Instance.CreateTemplateForm(225000, multno_active_form) as WinSkattFormWorksheet;
            form_K4.MakeK4FromTransactions();
            if (multno_active_form == 1)
            {
                WinSkattMain.Instance.ActiveForm.PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
            else
            {
                WinSkattMain.Instance.ShowForm(225, 1);
            }
            WinSkattMain.Instance.ShowDeleteWarningK4 = true;
        }

        private void ImportBAT(object sender, RoutedEventArgs e)
        {
            // GetFirstMultNoInForm gives the first existing copy of form 272, and that copy is
            // checked for 0 before use.
            long multno = WinSkattMain.Instance.AnyForm.GetFirstMultNoInForm(272);

            // A copy number of 0 means no copy of form 272 exists.
            if (multno == 0)
            {
                QuickMessage.Show("BAT existerar inte. Inget kan importeras.", "Import BAT", QuickMessage.Type.ONLYOK, QuickMessage.Image.ERROR, false,"");
                return;
            }

            string txt = "Om det finns transaktioner registrerade på blanketten kommer dessa att ersättas av dem du importerar från BAT. Vill du fortsätta?";

            CoreSharedResources.Dialogs.QuickMessage.ReturnValue q_answer =
                QuickMessage.Show(txt, "Import BAT", CoreSharedResources.Dialogs.QuickMessage.Type.YESNO, CoreSharedResources.Dialogs.QuickMessage.Image.INFORMATION,false,"");

            if (q_answer != CoreSharedResources.Dialogs.QuickMessage.ReturnValue.YES)
            {
                return;
            }

            // As in ImportTransaktioner, K4 delete warnings stay off from here until the last line
            // of the handler.
            WinSkattMain.Instance.ShowDeleteWarningK4 = false;

            long multno_active_form = WinSkattMain.Instance.ActiveForm.MultNo;

            // The template is created from the first copy of form 272, not from the active copy.
            // The active copy is used only to decide whether to refresh or to switch forms.
            WinSkattFormWorksheet form_K4 = WinSkattMain.Instance.CreateTemplateForm(272000, multno) as WinSkattFormWorksheet;
            // MakeK4FromBAT runs on the template built from form 272 and fills the K4 from it.
            form_K4.MakeK4FromBAT();

            if (multno_active_form == 1)
            {
                WinSkattMain.Instance.ActiveForm.PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
            else
            {
                WinSkattMain.Instance.ShowForm(225, 1);
            }
            WinSkattMain.Instance.ShowDeleteWarningK4 = true;
        }
  

//--------------------------------  "K4"-MENYN ------------------------------------------------------------

        #region

        public void K4DatumButtonLoaded(object sender, RoutedEventArgs e)
        {
            // On load, the button label is set from the stored status for the current form and
            // copy. Here these are read from WinSkattMain.FormNo and MultNo, while the click
            // handler reads them from ActiveForm.
            Button fromCtrl = (sender as Button);

            long form = WinSkattMain.Instance.FormNo;
            long mult = WinSkattMain.Instance.MultNo;

            // A stored status of true means the date box is currently hidden, so the label offers
            // the opposite action.
            bool read_value = WinSkattMain.Instance.AppData.GetContextButtonStatus(form, mult, "rbK4Datum");
          
            if(!read_value)
            {
                // The label and tooltip pair set here must match the pair the click handler sets
                // for the same status, or the button would show the wrong action after a click.
                fromCtrl.Label = "Dölj datumruta";
                fromCtrl.ToolTip = "Om du väljer detta alternativ så sker ej hämtning från blankett 2198";
                return;
            }

            fromCtrl.Label = "Visa datumruta";
            fromCtrl.ToolTip = "Möjliggör hämtning från blankett 2198";
        }

        public void K4DatumClicked(object sender, RoutedEventArgs e)
        {
            // The sender must be a ribbon Button, since Label and ToolTip are set on it directly.
            Button fromCtrl=(sender as Button);

            long form = WinSkattMain.Instance.ActiveForm.FormNo;
            long mult = WinSkattMain.Instance.ActiveForm.MultNo;

            bool read_value = WinSkattMain.Instance.AppData.GetContextButtonStatus(form,mult,"rbK4Datum");

            // Clicking toggles the stored status for this form and copy, and then relabels the
            // button to match.
            if(!read_value)
            {
                // AddContextButtonStatus is assigned an array of form, copy, button key and value,
                // in that order. The key "rbK4Datum" must match the one used by
                // GetContextButtonStatus and RemoveContextButtonStatus.
                WinSkattMain.Instance.AppData.AddContextButtonStatus=new object[]{form,mult,"rbK4Datum",true};
                fromCtrl.Label = "Visa datumruta";
                fromCtrl.ToolTip = "Möjliggör hämtning från blankett 2198";
                return;
            }

            // Going back to the default removes the stored entry instead of storing false, so the
            // next read reports false for this form and copy.
            WinSkattMain.Instance.AppData.RemoveContextButtonStatus(form,mult,"rbK4Datum");
            fromCtrl.Label = "Dölj datumruta";
            fromCtrl.ToolTip = "Om du väljer detta alternativ så sker ej hämtning från blankett 2198";           
        }

        private void InitializeKopplaNot(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void DeinitializeKopplaNot(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool test = (bool)e.NewValue;
        }

//--------------------------------  "AR"-MENYN -------------------------------------------------------------

        public void Anlaggningstillgang_Show_Initialize_Menu(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool test = bool.Parse(e.NewValue.ToString());
        }

        public void Anlaggningstillgang_UpdateColumnVisiblity(object sender, RoutedEventArgs e)
        {
            // The sender must be a CheckBox or RadioButton of the System.Windows.Controls kind.
            // For any other sender, pb stays null and setting IsPopupOpen throws.
            CheckBox cb = sender as CheckBox;
            RadioButton rb=sender as RadioButton;
            PopupButton pb = null;

            if(cb!=null)
            {
                // The checkbox or radio button sits in a Menu hosted by a PopupButton. The popup
                // is reopened and focused so it stays open after the click.
                pb=((cb.Parent as Menu).Parent as PopupButton);
            }
            else if(rb!=null)
            {
                pb=((rb.Parent as Menu).Parent as PopupButton);
            }

            // Reopening and focusing the PopupButton keeps the column menu visible, so several
            // columns can be toggled in one visit.
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void EgetKapital1_Button_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void EgetKapital1_Button_Click(object sender, RoutedEventArgs e)
        {
            // This calls UpdateCtrls on WinSkattMain itself rather than on ActiveForm.
            WinSkattMain.Instance.UpdateCtrls();
        }

//--------------------------------  "VERIFIKAT"-MENYN ------------------------------------------------------

        public void Verification_Text_Column_Initialize_Menu(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool test = bool.Parse(e.NewValue.ToString());
        }

        public void Verification_VerText(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            // The popup is reopened after the click, so several options can be toggled without it
            // closing.
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void Verification_Text(object sender, RoutedEventArgs e)
        {
            // This uses the same reopen-after-click pattern as Verification_VerText. Unlike the
            // Ekonomi översikt handlers, it does not set Uid to "Ignore" around the reopen.
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));        
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void Verification_TextColumnAuto(object sender, RoutedEventArgs e)
        {
            // The sender must be a CheckBox whose Parent chain is Menu and then PopupButton, or
            // the chained casts give null and the reopen throws.
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void DestroyVer(object sender, RoutedEventArgs e)
        {
        }

        public void MakuleraVer(object sender, RoutedEventArgs e)
        {
        }

        public void CreateNewVer(object sender, RoutedEventArgs e)
        {
        }

        public void VerInsertRow(object sender, RoutedEventArgs e)
        {
        }

        public void DynamicDataGridInsertRow(object sender, RoutedEventArgs e)
        {
        }

        public void DynamicDataGridDeleteRow(object sender, RoutedEventArgs e)
        {
        }

        public void VerDeleteRow(object sender, RoutedEventArgs e)
        {
        }

//--------------------------------  "K2"-MENYN -------------------------------------------------------------

        public void AnnualReportInsertMacro(object sender, RoutedEventArgs e)
        {
        }

        public void AnnualReport_Show_Initialize_Menu(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool test = bool.Parse(e.NewValue.ToString());
        }

        public void AnnualReport_Close_Menu(object sender, EventArgs e)
        {
        }

        public void AnnualReport_DateOnResultatBalansPages(object sender, RoutedEventArgs e)
        {
            // The annual report option handlers below share this body, which keeps the popup open
            // after each click. None of them sets Uid to "Ignore" around the reopen.
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void AnnualReport_FunctionUnderName(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void AnnualReport_BeloppangesiSEK(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void AnnualReport_ShowTKr(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void AnnualReport_NotesAutoPageBreak(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void AnnualReport_BRAutoPageBreak(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void AnnualReport_ShowNameAndOrgNrOnRightSide(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void AnnualReport_SignaturesOnSeparatePage(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void KontoSaldoRegLock(object sender, RoutedEventArgs e)
        {
        }

        public void KontoSaldoRegLockInitialize(object sender, EventArgs e)
        {
            // The sender must be a ribbon Button, since its Visibility is changed directly.
            Button current_button=(sender as Button);

            // The account balance lock button is shown only after an SIE import.
            if (!WinSkattMain.Instance.AppData.SieImported)
            {
                // Collapsed also removes the button from layout, and this handler never sets it
                // back to Visible.
                current_button.Visibility=System.Windows.Visibility.Collapsed;
            }
        }

        public void KontoSaldoRegInsertRow(object sender, RoutedEventArgs e)
        {
        }

        public void KontoSaldoRegDeleteRow(object sender, RoutedEventArgs e)
        {
        }

        public void KontoSaldoRegDeleteAllRows(object sender, RoutedEventArgs e)
        {
        }

        public void SakerheterInsertRow(object sender, RoutedEventArgs e)
        {
        }

        public void SakerheterDeleteRow(object sender, RoutedEventArgs e)
        {
        }

        public void KontoSaldoRegSRURapport(object sender, RoutedEventArgs e)
        {
        }

        public void SruKontrollUpdateRow(object sender, RoutedEventArgs e)
        {
            // The three SRU control handlers forward to the active form held by
            // P_SRUKONTROLL_1_Init: one for the current rows, one for all reports and one for the
            // whole form.
            GeneralFormsInit.P_SRUKONTROLL_1_Init.GetActiveForm().UseCurrentRowsSRURapport();
        }

        public void SruKontrollUpdateAll(object sender, RoutedEventArgs e)
        {
            GeneralFormsInit.P_SRUKONTROLL_1_Init.GetActiveForm().UseAllSRURapports();
        }

        public void SruKontrollUpdateForm(object sender, RoutedEventArgs e)
        {
            GeneralFormsInit.P_SRUKONTROLL_1_Init.GetActiveForm().SruKontrollUpdateForm();
        }

        public void ForetagsListaNy(object sender, RoutedEventArgs e)
        {
            // The company list handlers likewise forward new, select, edit and delete to the
            // active form of P_FORETAGSLISTA_1_Init, with no refresh of their own.
            GeneralFormsInit.P_FORETAGSLISTA_1_Init.GetActiveForm().ForetagsListaNy();
        }

        public void ForetagsListaValj(object sender, RoutedEventArgs e)
        {
            GeneralFormsInit.P_FORETAGSLISTA_1_Init.GetActiveForm().ForetagsListaValj();
        }

        public void ForetagsListaRedigera(object sender, RoutedEventArgs e)
        {
            GeneralFormsInit.P_FORETAGSLISTA_1_Init.GetActiveForm().ForetagsListaRedigera();
        }

        public void ForetagsListaTaBort(object sender, RoutedEventArgs e)
        {
           GeneralFormsInit.P_FORETAGSLISTA_1_Init.GetActiveForm().ForetagsListaTaBort();
        }

        public void KontoSaldoRegPrintSRURapport(object sender, RoutedEventArgs e)
        {
        }

        public void KontoSaldoRegLaggtillKonton(object sender, RoutedEventArgs e)
        {
        }

        public void KontoSaldoRegKopieraKonton(object sender, RoutedEventArgs e)
        {
        }

        public void KontoSaldoRegTaBortKonton(object sender, RoutedEventArgs e)
        {
        }

        public void PersonuppgifterNy(object sender, RoutedEventArgs e)
        {
        }

        public void PersonuppgifterTaBort(object sender, RoutedEventArgs e)
        {
        }

//--------------------------------  "Print preview"-MENU------------------------------------------------

        public void ShowPreviewDlg(object sender, RoutedEventArgs e)
        {
            // The preview key is taken from the ribbon Button's Uid, so the sender must be such a
            // Button with a non-null Uid.
            Button btn = sender as Button;
            string uid = btn.Uid;
            // Tabs and spaces are stripped, so a Uid written as "K4 Total" across XAML whitespace
            // becomes "K4Total".
            uid = uid.Replace("\t", "");
            uid = uid.Replace(" ", "");

            // The uid comes from the button with tabs and spaces removed. On form 775 it is always
            // replaced by "UTD2".
            if (WinSkattMain.Instance.ActiveForm != null && WinSkattMain.Instance.ActiveForm.FormNo == 775)
            {
                // The null check on ActiveForm comes first, so with no active form the stripped
                // Uid is used unchanged.
                uid = "UTD2";
            }

            WinSkattDialogs.PreviewDialog.Show(uid);
        }

//--------------------------------  "Fnad aktier"-MENU------------------------------------------------
        public void ShowFormSelvato(object sender, RoutedEventArgs e)
        {
            (WinSkattMain.Instance).ShowFormSelvato(sender, e);
        }

//--------------------------------  "Print preview"-MENU------------------------------------------------

        public void AktieBok_ShowPreviewDlg(object sender, RoutedEventArgs e)
        {
        }

        public void AktiebokNy(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        public void AktiebokInfoga(object sender, RoutedEventArgs e)
        {
        }

        public void AktiebokTaBort(object sender, RoutedEventArgs e)
        {
        }

        public void AktiebokBuy(object sender, RoutedEventArgs e)
        {
        }

        public void AktiebokSell(object sender, RoutedEventArgs e)
        {
        }

        public void AktiebokRedigera(object sender, RoutedEventArgs e)
        {
        }

        public void AktiebokTaBortHistorik(object sender, RoutedEventArgs e)
        {
        }

        public void AktiebokGetFromPersonuppgifter(object sender, RoutedEventArgs e)
        {
        }

//--------------------------------  "Sortera"-MENU------------------------------------------------

        public void AnlaggningstillgangNy(object sender, RoutedEventArgs e)
        {
        }

        public void AnlaggningstillgangCreateForms_ButtonClicked(object sender, RoutedEventArgs e)
        {
        }

        public void AnlaggningstillgangIntervallRakenAr(object sender, RoutedEventArgs e)
        {
        }

        public void AnlaggningstillgangInfoga(object sender, RoutedEventArgs e)
        {
        }

        public void AnlaggningstillgangTaBort(object sender, RoutedEventArgs e)
        {
        }

//--------------------------------  "Sortera"-MENU------------------------------------------------

        public void AvsnittarBytMall(object sender, RoutedEventArgs e)
        {
        }

        public void AvsnittarInsertRow(object sender, RoutedEventArgs e)
        {
        }

        public void AvsnittarDeleteRow(object sender, RoutedEventArgs e)
        {
        }

        public void AvsnittArIntervall(object sender, RoutedEventArgs e)
        {
            // This is the same keep-open pattern as the other checkbox handlers, without the
            // "Ignore" guard.
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.IsPopupOpen = true;
            pb.Focus();
        }

        public void AvsnittAr_Show_Initialize_Menu(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        #region

//--------------------------------  "Sortera"-MENU------------------------------------------------

        public void AvsnittbokBytMall(object sender, RoutedEventArgs e)
        {
        }

        public void AvsnittbokInsertRow(object sender, RoutedEventArgs e)
        {
        }

        public void AvsnittbokDeleteRow(object sender, RoutedEventArgs e)
        {
        }

//--------------------------------  "Formulärhanterare"-MENU ------------------------------------------------
        public void FormManager_Numrera_Bilagor(object sender, RoutedEventArgs e)
        {

        }

        public void FormManager_SortNum(object sender, RoutedEventArgs e)
        {
            // The three sort options are assumed to be the first three menu items, in this order:
            // number, name, own. Exactly one of them is checked.
            Menu parent=(sender as RibbonControls.RadioButton).Parent as Menu;

            (parent.Items[0] as RibbonControls.RadioButton).IsChecked=true;
            (parent.Items[1] as RibbonControls.RadioButton).IsChecked=false;
            (parent.Items[2] as RibbonControls.RadioButton).IsChecked=false;
        }

        public void FormManager_SortName(object sender, RoutedEventArgs e)
        {
            // Same layout as FormManager_SortNum, with the name option at index 1 checked.
            Menu parent=(sender as RibbonControls.RadioButton).Parent as Menu;

            (parent.Items[0] as RibbonControls.RadioButton).IsChecked=false;
            (parent.Items[1] as RibbonControls.RadioButton).IsChecked=true;
            (parent.Items[2] as RibbonControls.RadioButton).IsChecked=false;
        }

        public void FormManager_SortOwn(object sender, RoutedEventArgs e)
        {
            // Index 2 is checked and the other two cleared. A menu with fewer than three items, or
            // with a non-RadioButton among the first three, throws here.
            Menu parent=(sender as RibbonControls.RadioButton).Parent as Menu;

            (parent.Items[0] as RibbonControls.RadioButton).IsChecked=false;
            (parent.Items[1] as RibbonControls.RadioButton).IsChecked=false;
            (parent.Items[2] as RibbonControls.RadioButton).IsChecked=true;
        }
        #endregion
        private void FormManager_ContextButtonPressed(object sender, RoutedEventArgs e)
        {
            // btn.Uid names the action passed to HandleMenuItemPressed, and the sender must be a
            // ribbon Button.
            Button btn = sender as Button;

            // Page 1000 belongs to the first attachment-manager form and every other page to the
            // second. Each one keeps its own active form and last clicked element.
            if (WinSkattMain.Instance.ActiveForm.PageNo == 1000)
            {
                // The last clicked tree element's header must be a StackPanel whose first child is
                // a Button. That button is passed along as the target of the menu action.
                GeneralFormsInit.P_BILAGEHANTERARE_1_Init.GetActiveForm().HandleMenuItemPressed(btn.Uid,
                 (GeneralFormsInit.P_BILAGEHANTERARE_1_Init.GetActiveForm().LastClickedElement.Header as StackPanel).Children[0] as System.Windows.Controls.Button);
            }
            else
            {
                // For any page other than 1000, the second attachment-manager init class handles
                // the action, so its LastClickedElement must be set.
                GeneralFormsInit.P_BILAGEHANTERARE_2_Init.GetActiveForm().HandleMenuItemPressed(btn.Uid,
                 (GeneralFormsInit.P_BILAGEHANTERARE_2_Init.GetActiveForm().LastClickedElement.Header as StackPanel).Children[0] as System.Windows.Controls.Button);
            }

            // IsDirty is set after the action has been dispatched, and it is set even if the
            // action changed nothing.
            e.Handled = true;
            // Any attachment-manager action marks the document as changed, so closing will prompt
            // to save.
            CoreMain.MainCore.IsDirty = true;
        }
            
        private void FormManager_Print_Marked(object sender, RoutedEventArgs e)
        {
            // The PDF variant is recognised only by this exact button name. Any other button
            // prints to the printer.
            bool printToPaper=true;
            Button btn = sender as Button;
            if(btn.Name=="rbFormManager_Print_Marked_PDF")
            {
                printToPaper=false;
            }

            // Page 1000 routes to the first attachment manager, as in
            // FormManager_ContextButtonPressed.
            if (WinSkattMain.Instance.ActiveForm.PageNo == 1000)
            {
                GeneralFormsInit.P_BILAGEHANTERARE_1_Init.GetActiveForm().PrintMarkedForms(printToPaper);
            }
            else
            {
                GeneralFormsInit.P_BILAGEHANTERARE_2_Init.GetActiveForm().PrintMarkedForms(printToPaper);
            }
            // The event is marked handled after printing, so the ribbon does not process the click
            // again.
            e.Handled = true;
        }

        private void FormManager_Print_All(object sender, RoutedEventArgs e)
        {
            // This follows the same printer/PDF choice by button name as FormManager_Print_Marked.
            bool printToPaper = true;
            Button btn = sender as Button;
            if (btn.Name == "rbFormManager_Print_All_PDF")
            {
                printToPaper = false;
            }

            if (WinSkattMain.Instance.ActiveForm.PageNo == 1000)
            {
                GeneralFormsInit.P_BILAGEHANTERARE_1_Init.GetActiveForm().PrintAllForms(printToPaper);
            }
            else
            {
                GeneralFormsInit.P_BILAGEHANTERARE_2_Init.GetActiveForm().PrintAllForms(printToPaper);
            }
            // Only the _PDF button name switches off paper printing; any other sender name prints
            // to paper.
            e.Handled = true;
        }

        private void FormManager_Print_Selected(object sender, RoutedEventArgs e)
        {
            // This follows the same printer/PDF choice by button name, here for the selected forms.
            bool printToPaper = true;
            Button btn = sender as Button;
            if (btn.Name == "rbFormManager_Print_Selected_PDF")
            {
                printToPaper = false;
            }

            if (WinSkattMain.Instance.ActiveForm.PageNo == 1000)
            {
                GeneralFormsInit.P_BILAGEHANTERARE_1_Init.GetActiveForm().PrintSelectedForms(printToPaper);
            }
            else
            {
                GeneralFormsInit.P_BILAGEHANTERARE_2_Init.GetActiveForm().PrintSelectedForms(printToPaper);
            }
            // The same routing by page 1000 applies to the selected-forms print.
            e.Handled = true;
        }

        #region
        public void FormManager_Show_Initialize_Menu(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

//--------------------------------  "Anteckningar"-MENU------------------------------------------------
        private void NoteManager_ContextButtonPressed(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

//--------------------------------  "Lock-K2"-MENU------------------------------------------------

        private void ArsstammoprotokollEjRevisorClicked(object sender, RoutedEventArgs e)
        {
            #endregion
            e.Handled = true;
        }

        private void ArsstammoprotokollEjRevisorLoaded(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void AnnualReportLockClicked(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value needs a checked or unchecked state. An indeterminate, null state
            // throws InvalidOperationException.
            RibbonControls.CheckBox checkbox = (sender as RibbonControls.CheckBox);

            // When the report is locked, the checkbox turns red and the report buttons are
            // disabled; unlocking reverses both.
            if (checkbox.IsChecked.Value)
            {
                checkbox.Foreground = Brushes.Red;
                SetStatusAnnualReportContextPanelButtons(false);
            }
            else
            {
                checkbox.Foreground = Brushes.Black;
                // Unlocking resets the foreground to Black rather than to a previous colour.
                SetStatusAnnualReportContextPanelButtons(true);
            }
            e.Handled = true;
        }

        private void AnnualReportLockLoaded(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void SetStatusAnnualReportContextPanelButtons(bool enable)
        {

        }

        private void AnnualReportPrint(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }

        private void OpenReko(object sender, RoutedEventArgs e)
        {
        }

        private void ImportRedovisning(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// TransportFields, ChangeSign, AutoUpdateValuesFromAccount, RoundValue and UpdateValues
        /// all redraw the active worksheet with UpdateCtrls and mark the event handled; none of
        /// them calls PreProcessForm here.
        /// </summary>
        private void TransportFields(object sender, RoutedEventArgs e)
        {
            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
            e.Handled = true;
        }

        private void ChangeSign(object sender, RoutedEventArgs e)
        {
            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
            e.Handled = true;
        }

        private void ContextPopupButtonNotUtskriftsformat(object sender, RoutedEventArgs e)
        {
            // This handler also runs when an item handler reopens the popup. In that case Uid is
            // "Ignore", so no retagging is done.
            PopupButton pb_parent = (sender as PopupButton);

            if (pb_parent.Uid == "Ignore")
            {
                return;
            }

            // PopupContent must be a Menu, or menu is null and reading Items throws.
            Menu menu=pb_parent.PopupContent as Menu;

            // Each radio button or checkbox is tagged with its 1-based position as a long, so the
            // first item gets 1. Items of any other type keep their tag, but their index is still
            // counted.
            for (int i = 0; i < menu.Items.Count; i++)
            {
                // GetType() == typeof(...) is an exact type match, so subclasses are not tagged.
                // For items radio, separator, checkbox, the tags become 1, unchanged and 3.
                if (menu.Items[i].GetType() == typeof(RadioButton))
                {
                    RadioButton radiobtn = (menu.Items[i] as RadioButton);

                    // Casting to long before adding keeps the boxed Tag a long, so for i = 0 the
                    // tag is 1L.
                    radiobtn.Tag = (long)i + 1;
                }
                else if (menu.Items[i].GetType() == typeof(CheckBox))
                {
                    CheckBox chk = (menu.Items[i] as CheckBox);

                    chk.Tag = (long)i + 1;
                }
            }
        }

        private void ContextPopupButtonNotUtskriftsformatItemClicked(object sender, RoutedEventArgs e)
        {
            // The sender is either a RadioButton or a CheckBox from System.Windows.Controls. Its
            // Parent chain leads to the PopupButton, and any other sender leaves pb_parent null.
            RadioButton radiobtn = (sender as RadioButton);
            CheckBox chk = (sender as CheckBox);
            PopupButton pb_parent = null;
            
            if(radiobtn!=null)
            {
                pb_parent= (((radiobtn.Parent as Menu).Parent as PopupButton));
            }
            else if(chk!=null)
            {
                pb_parent= (((chk.Parent as Menu).Parent as PopupButton));
            }

            // Setting Uid to "Ignore" before reopening the popup makes the popup's opening handler
            // return early, so the menu items and their tags or checked states are not rebuilt
            // while the user is still clicking in it. Uid is cleared again afterwards so the next
            // real opening rebuilds normally.
            pb_parent.Uid = "Ignore";
            // The reopen happens before the radio states are adjusted, with the opening handler
            // suppressed by the "Ignore" Uid set just above.
            pb_parent.IsPopupOpen = true;
            pb_parent.Focus();
            pb_parent.Uid = "";

            Menu menu_popup = (pb_parent.PopupContent as Menu);

            // Only the first two menu items are treated as mutually exclusive radio buttons.
            // Checking one clears the other, while unchecking leaves both cleared.
            RadioButton radiobtn_1 = (menu_popup.Items[0] as RadioButton);
            // Items[0] and Items[1] are cast with as, and the sender is compared to them by
            // reference. A click on a checkbox further down matches neither, so no radio state
            // changes.
            RadioButton radiobtn_2 = (menu_popup.Items[1] as RadioButton);      

            if ((object)radiobtn_1 == sender)
            {
                if(radiobtn_1.IsChecked==true)
                {
                    radiobtn_2.IsChecked=false;
                }
            }
            else if ((object)radiobtn_2 == sender)
            {
                if(radiobtn_2.IsChecked==true)
                {
                    radiobtn_1.IsChecked=false;
                }
            }
                   
        }

        private void ContextPopupButtonGetValueFromForm(object sender, RoutedEventArgs e)
        {
            // The menu is rebuilt on every opening, so the checkboxes always reflect the active
            // form and copy. Each item is tagged 1, 2, 3 and so on, and that tag is the key for
            // its stored checked state.
            PopupButton pb_parent=sender as PopupButton;

            // A reopen triggered by an item click returns here, so the current checkboxes and
            // their states survive.
            if(pb_parent.Uid=="Ignore")
            {
                return;
            }

            // A fresh Menu replaces the previous PopupContent, so the checkboxes from the last
            // opening are dropped together with their Click handlers.
            Menu menu = new Menu();

            // The form and copy numbers are read once, and every item's stored state is looked up
            // for this same form and copy.
            long current_form = WinSkattMain.Instance.ActiveForm.FormNo;
            long current_mult = WinSkattMain.Instance.ActiveForm.MultNo;

            long item_no = 1;

            // The item texts come from the active worksheet, so the active form must be a
            // WinSkattFormWorksheet.
            string[] popup_items=( WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).GetContextButtonPopupItems();

            foreach(var item in popup_items)
            {
                CheckBox cb = new CheckBox();

                cb.Content = item;
                // item_no is a long, so the Tag boxes a long, which the click handler unboxes with
                // a direct long cast.
                cb.Tag = item_no;
                // The stored state is keyed by form, copy, the button key and the item number. For
                // example, the second item on copy 2 of form 500 is looked up as (500, 2,
                // "rbHamtaVardenFranBilaga", 2).
                cb.IsChecked = WinSkattMain.Instance.AppData.GetContextPopupButtonStatus(current_form, current_mult, "rbHamtaVardenFranBilaga", item_no);
                // The checkboxes are created here, so their Click handler has to be attached here
                // as well.
                cb.Click+=new RoutedEventHandler(ContextPopupButtonGetValueFromFormItemClicked);
                (menu).Items.Add(cb);
                // UpdateLayout forces a layout pass on the menu after each checkbox is added.
                menu.UpdateLayout();
                item_no++;   
            }            

            pb_parent.PopupContent = menu;
        }

        private void ContextPopupButtonGetValueFromFormItemClicked(object sender,RoutedEventArgs e)
        {
            CheckBox clicked_item = (sender as CheckBox);

            PopupButton pb_parent =(((clicked_item.Parent as Menu).Parent as PopupButton));

            long current_form = WinSkattMain.Instance.ActiveForm.FormNo;
            // Form and copy are read again at click time, so the status is stored for whatever
            // form is active at the moment of the click.
            long current_mult = WinSkattMain.Instance.ActiveForm.MultNo;

            // The tag is the 1-based position assigned when the menu was built. It is both the
            // stored-status key and the argument passed to GetValueFromForm.
            long btn_no = (long)(sender as CheckBox).Tag;

            // A checked box stores a five-element entry: form, copy, key, item number and true. An
            // unchecked box removes the entry instead of storing false.
            if ((clicked_item).IsChecked.Value)
            {
                WinSkattMain.Instance.AppData.AddContextPopupButtonStatus = new object[] {current_form, current_mult, "rbHamtaVardenFranBilaga", btn_no, true};
            }
            else
            {
                WinSkattMain.Instance.AppData.RemoveContextPopupButtonStatus(current_form, current_mult, "rbHamtaVardenFranBilaga", btn_no);
            }

           (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).GetValueFromForm(btn_no);

            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();

            // The Uid guard stops ContextPopupButtonGetValueFromForm from replacing the menu with
            // fresh checkboxes while the popup is reopened to stay visible after a click.
            pb_parent.Uid="Ignore";
            pb_parent.IsPopupOpen=true;
            pb_parent.Focus();
            pb_parent.Uid="";         
        }

        private void AutoUpdateValuesFromAccount(object sender, RoutedEventArgs e)
        {
            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
            e.Handled = true;
        }
        
        private void RoundValue(object sender, RoutedEventArgs e)
        {
            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
            e.Handled = true;
        }

        private void Get_From_FR(object sender, RoutedEventArgs e)
        {
            // The sender must be a ribbon Button. The rbShowList button only opens the share list.
            // Every other button fetches with GetValueFromForm(0), an argument outside the 1-based
            // item numbers used by the popup handlers, and then redraws.
            Button btn = sender as Button;

            if (btn.Name == "rbShowList")
            {
                WinSkattDialogs.Aktielista.Open();
            }
            else
            {
                (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).GetValueFromForm(0);
                (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
            }

            e.Handled = true;
        }

        private void GetValuesFromHB(object sender, RoutedEventArgs e)
        {
            // HB values are fetched and the controls redrawn, with no PreProcessForm step.
            WinSkattMain.Instance.ActiveForm.GetValuesFromHB();
            WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            e.Handled = true;
        }

        private void GetValuesFromINK2(object sender, RoutedEventArgs e)
        {
            // The INK2 and INK1 fetches redraw first and then recalculate with PreProcessForm, the
            // reverse of the order in GetValuesFromK10.
            WinSkattMain.Instance.ActiveForm.GetValuesFromINK2();
            WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            WinSkattMain.Instance.ActiveForm.PreProcessForm();
            e.Handled = true;
        }

        private void GetValuesFromINK1(object sender, RoutedEventArgs e)
        {
            WinSkattMain.Instance.ActiveForm.GetValuesFromINK1();
            WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            WinSkattMain.Instance.ActiveForm.PreProcessForm();
            e.Handled = true;
        }

        private void GetValuesFromK10(object sender, RoutedEventArgs e)
        {
            // The form is recalculated and redrawn only when the fetch from K10 reports success.
            if ((WinSkattMain.Instance.ActiveForm).GetValuesFromK10())
            {
                // Recalculation comes before the redraw here, so the controls show values after
                // PreProcessForm has run.
                WinSkattMain.Instance.ActiveForm.PreProcessForm();
                WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            }
            
            e.Handled = true;
        }

        private void GotoUTD(object sender, RoutedEventArgs e)
        {
            // With no active form, nothing is shown and the event is only marked handled; btn is
            // read only inside this check.
            if (WinSkattMain.Instance.ActiveForm != null)
            {
                // The sender must be a ribbon Button. Its Name decides both whether the company
                // list is resynchronised and which form is shown.
                Button btn = sender as Button;

                if (btn.Name == "rbGoToUTD")
                {
                    WinSkattSelvato.ForetagSELVATO fretag = null;

                    // Exactly one company in the list is marked active: the one whose copy number
                    // matches the active form. If none matches, ActiveForetagSELVATO keeps its
                    // earlier value.
                    for (int i = 0; i < WinSkattMain.Instance.ForetagListSELVATO.Count; i++)
                    {
                        // Every company in the list is visited. If two share the active copy
                        // number, both are flagged active and the later one ends up as
                        // ActiveForetagSELVATO.
                        fretag = WinSkattMain.Instance.ForetagListSELVATO[i];

                        if (fretag.MultNo != WinSkattMain.Instance.ActiveForm.MultNo)
                        {
                            fretag.IsActiveftg = false;
                        }
                        else
                        {
                            fretag.IsActiveftg = true;
                            WinSkattMain.Instance.ActiveForetagSELVATO = fretag;
                        }
                    }

                    // The main window's menu choices are refreshed for whichever company ended up
                    // as active.
                    WinSkatt.WinSkattMainWindow.InitSelvatoMenuChoices(WinSkattMain.Instance.ActiveForetagSELVATO);
                }


                // This check runs for every button, not only rbGoToUTD. Buttons other than
                // rbGoToUTD2005 go to form 772.
                if (btn.Name == "rbGoToUTD2005")
                {
                    // The form is opened at the copy number of ActiveForetagSELVATO, which must be
                    // set. A company on copy 3 opens copy 3 of form 785.
                    WinSkattMain.Instance.ShowForm(785, WinSkattMain.Instance.ActiveForetagSELVATO.MultNo);
                }
                else
                {
                    // Form 772 opens at the same company copy number, so both target forms follow
                    // the active company.
                    WinSkattMain.Instance.ShowForm(772, WinSkattMain.Instance.ActiveForetagSELVATO.MultNo);
                }
            }

            e.Handled = true;
        }

        private void ChangeStartYear(object sender, RoutedEventArgs e)
        {
            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).GetValueFromForm(0);
            // ChangeStartYear fetches with argument 0, as Get_From_FR does, and then redraws; no
            // PreProcessForm follows.
            WinSkattMain.Instance.ActiveForm.UpdateCtrls();
            e.Handled = true;
        }

        private void HamtaIB(object sender, RoutedEventArgs e)
        {
            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).SumAll();
            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
            // HamtaIB re-sums the active worksheet before redrawing it, and the worksheet cast
            // must succeed.
            e.Handled = true;
        }

        private void UpdateValues(object sender, RoutedEventArgs e)
        {
            (WinSkattMain.Instance.ActiveForm as WinSkattFormWorksheet).UpdateCtrls();
            e.Handled = true;
        }

         public void MacroPopupButtonPreviewClick(object sender, RoutedEventArgs e)
        {
            //!!TA INTE BORT DENNA DENNA BEHÖVS
            PopupButton pb = sender as PopupButton;
            object fromCtrl=null;

            object cur_caret_pos=null;

            if(fromCtrl!=null&&fromCtrl.GetType()==typeof(TextBox))
            {
                 TextBox tb=fromCtrl as TextBox;

                cur_caret_pos= tb.CaretIndex;
            }
            else if(fromCtrl!=null&&fromCtrl.GetType()==typeof(RichTextBox))
            {
                RichTextBox rtf=fromCtrl as RichTextBox;

                cur_caret_pos=rtf.Document.ContentStart.GetOffsetToPosition(rtf.CaretPosition);
            }

            // The popup's Tag carries the caret position to InitializeMacroPopup, which reads it
            // back from pb.Tag.
            pb.Tag = cur_caret_pos;
        }
      

//--------------------------------  "Annual Report"-MENYN -------------------------------------------------
      
        private void AnnualReportAterstall(object sender, RoutedEventArgs e)
        {
        }
   
        private void SkrivUtPopupButtonPreviewClick(object sender, RoutedEventArgs e)
        {
            string reg_printer = "";
            // The quick-print item is assumed to be the first entry of the popup menu, and it is
            // labelled with the printer name from the registry.
            ModifyRegistry registry = WinSkattMain.Instance.GetRegistry("Software\\BL\\BL Skatt\\BL Skatt tax 2013\\installningar");
            reg_printer = registry.Read("Skrivare");

            PopupButton pb = sender as PopupButton;

            Menu menu=(pb.PopupContent as Menu);

            // The first popup item must be a ribbon Button. Its label is rewritten on every
            // preview click so it follows the registry value; a printer named Office gives
            // "Snabbutskrift till Office".
            Button btn=menu.Items[0] as Button;
            btn.Label="Snabbutskrift till "+reg_printer;
        }

        private void InitializeMacroPopup(object sender, RoutedEventArgs e)
        {
            PopupButton pb = sender as PopupButton;

            // PopupContent must be a Menu, or menu is null and the loop throws on Items.
            Menu menu = (pb.PopupContent as Menu);

            for(int i=0;i<menu.Items.Count;i++)
            {
                // Every entry in this popup must be a MenuItem, or clearing the tooltips will
                // throw.
                MenuItem mi = menu.Items[i] as MenuItem;

                // The tooltips on the macro entries are cleared every time this handler runs.
                mi.ToolTip = null;
            }
          

            object fromCtrl = null;

            object cur_caret_pos = pb.Tag;

            if (fromCtrl != null && fromCtrl.GetType() == typeof(TextBox))
            {
                TextBox tb = fromCtrl as TextBox;

                // The caret is restored from the offset that the preview-click handler saved in
                // the popup's Tag.
                tb.CaretIndex = (int)cur_caret_pos;
            }
            else if (fromCtrl != null && fromCtrl.GetType() == typeof(RichTextBox))
            {
                RichTextBox rtf = fromCtrl as RichTextBox;
                rtf.CaretPosition = rtf.Document.ContentStart.GetPositionAtOffset((int)cur_caret_pos);
            }
        }

        //!!TA INTE BORT DENNA DENNA BEHÖVS
        public void InsertMacro(object sender, RoutedEventArgs e)
        {
            // The macro text to insert is the menu item's Tag, converted with ToString, so the
            // sender must be a MenuItem with a Tag.
            MenuItem mi = sender as MenuItem;

            object fromCtrl = null;

            if (fromCtrl != null && fromCtrl.GetType() == typeof(TextBox))
            {
                TextBox tb = fromCtrl as TextBox;

                // For a TextBox, the tag text is spliced into Text at CaretIndex. With Text "ab",
                // caret 1 and tag "X", the result is "aXb".
                tb.Text = tb.Text.Insert(tb.CaretIndex, mi.Tag.ToString());
            }
            else if (fromCtrl != null && fromCtrl.GetType() == typeof(RichTextBox))
            {
                RichTextBox rtf = fromCtrl as RichTextBox;

                string inserted_text=mi.Tag.ToString();
                // After inserting into the rich text, the caret moves past the inserted text. For
                // example, at offset 10, inserting "ABC" leaves the caret at offset 13.
                rtf.CaretPosition.InsertTextInRun(inserted_text);

                int offset=rtf.Document.ContentStart.GetOffsetToPosition(rtf.CaretPosition);
                rtf.CaretPosition= rtf.Document.ContentStart.GetPositionAtOffset(offset + inserted_text.Length);
            }

        }

    

        private void InfogaNyRadKontoSaldoReg_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void TaBortMarkeradeKontoSaldoReg(object sender, RoutedEventArgs e)
        {
            
        }

        private void InitKontoSaldoRegAndraRad(object sender, RoutedEventArgs e)
        {
        }

        private void AndraRadKontoSaldoReg(object sender, RoutedEventArgs e)
        {
        }

        #region
        private void SokKontoSaldoReg(object sender, RoutedEventArgs e)
        {
        }

        private void InfogaRadKontoSaldoReg(object sender, RoutedEventArgs e)
        {
        }

//--------------------------------  "Inställningar"-MENYN -------------------------------------------------

        private void GuideInstallningar(object sender, RoutedEventArgs e)
        {
        }

//--------------------------------  "Ekonomi översikt"-MENYN ---------------------------------------------

        private void DoljForegaendeEkonomiOversikt(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            // The Uid is set to "Ignore" around the reopen so the popup's opening handler skips
            // rebuilding, and it is cleared afterwards.
            pb.Uid = "Ignore";
            pb.IsPopupOpen = true;
            pb.Focus();
            pb.Uid = "";
        }

        private void DoljResultatrakningEkonomiOversikt(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            // This is the same guarded reopen as DoljForegaendeEkonomiOversikt, so the opening
            // handler skips its work during the reopen.
            pb.Uid = "Ignore";
            pb.IsPopupOpen = true;
            pb.Focus();
            pb.Uid = "";
        }

        private void DoljBalansrakningEkonomiOversikt(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.Uid = "Ignore";
            pb.IsPopupOpen = true;
            pb.Focus();
            pb.Uid = "";
        }

        private void VisaPaKontoNivaEkonomiOversikt(object sender, RoutedEventArgs e)
        {
             // The sender must be a CheckBox inside a Menu hosted by a PopupButton, as in the
             // other Ekonomi översikt handlers.
             CheckBox cb = sender as CheckBox;
            PopupButton pb = (((((sender as CheckBox).Parent as Menu).Parent as PopupButton)));
            pb.Uid = "Ignore";
            pb.IsPopupOpen = true;
            pb.Focus();
            pb.Uid = "";

        }

        private void BilagevyEkonomiOversikt(object sender, RoutedEventArgs e)
        {
        }

        private void AterstallKontoEkonomiOversikt(object sender, RoutedEventArgs e)
        {
        }

        private void ElementTaBort(object sender, RoutedEventArgs e)
        {
        }

        private void ElementLaggTill(object sender, RoutedEventArgs e)
        {
        }

        private void ElementFlyttaUpp(object sender, RoutedEventArgs e)
        {
        }

        private void ElementFlyttaNer(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        public void Oversiktresultatbalans_Show_Initialize_Menu(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool test = bool.Parse(e.NewValue.ToString());
        }

//--------------------------------  "Context popup button"-MENYN------------------------------------------------
        private void ContextPopupButtonOversiktresultatbalansVisa(object sender, RoutedEventArgs e)
        {
            PopupButton pb_parent = (sender as PopupButton);

            // A reopen flagged with "Ignore" skips the opening work.
            if (pb_parent.Uid == "Ignore")
            {
                return;
            }
        }


        #region 

//--------------------------------  "Anteckningar"-MENU------------------------------------------------
        private void Anteckningar_Delete(object sender, RoutedEventArgs e)
        {
            string txt = "Är du säker på att du vill ta bort anteckningarna?";

            // The question is passed as both message and caption. No and Cancel both return
            // without deleting.
            CoreSharedResources.Dialogs.QuickMessage.ReturnValue q_answer = CoreSharedResources.Dialogs.QuickMessage.Show(txt, txt, CoreSharedResources.Dialogs.QuickMessage.Type.YESNOCANCEL, CoreSharedResources.Dialogs.QuickMessage.Image.INFORMATION, false, "");

            if (q_answer != CoreSharedResources.Dialogs.QuickMessage.ReturnValue.YES)
            {
                return;
            }

            // The notes form is deleted only after an explicit Yes, and then form 1 is shown in
            // place of the deleted form.
            WinSkattMain.Instance.DeleteForm(801, 1);
            
            // Copy 1 of form 1 is shown afterwards so the view does not remain on the deleted
            // notes form.
            WinSkattMain.Instance.ShowForm(1, 1);
        }

        private void TaBortBokforingsVerifikatEkonomiOversikt(object sender, RoutedEventArgs e)
        {
        }

        private void InitVerifikatInfogaNyRad(object sender, RoutedEventArgs e)
        {
        }

        private void InfogaRadVerifikat(object sender, RoutedEventArgs e)
        {
        }

        private void TaBortMarkeradeVerifikat(object sender, RoutedEventArgs e)
        {
        }

        private void InitVerifikatAndraRad(object sender, RoutedEventArgs e)
        {
        }

        private void SokVerifikat(object sender, RoutedEventArgs e)
        {
        }

        private void AndraRadVerifikat(object sender, RoutedEventArgs e)
        {
        }

        private void Key_Enter_Down(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        private void Rakenskapsar(object sender, RoutedEventArgs e)
        {
        }

        private void LaggUppRegister(object sender, RoutedEventArgs e)
        {
        }

        private void AnlaggningsregSok(object sender, RoutedEventArgs e)
        {
        }

        private void AnlaggningsregNy(object sender, RoutedEventArgs e)
        {
        }

        private void AnlaggningsregInfoga(object sender, RoutedEventArgs e)
        {
        }

        private void AnlaggningsregTaBort(object sender, RoutedEventArgs e)
        {
        }

        private void AnlaggningsregInmat(object sender, RoutedEventArgs e)
        {
        }

        private void AnlaggningsregUtskr(object sender, RoutedEventArgs e)
        {
        }

        private void Forhandsgranska(object sender, RoutedEventArgs e)
        {
        }

        private void BokforAvskriv(object sender, RoutedEventArgs e)
        {
        }

        private void AndraPeriod(object sender, RoutedEventArgs e)
        {
        }

        private void ManadsAvskrivUtskriv(object sender, RoutedEventArgs e)
        {
        }

        private void SkapaUppdatBilagor(object sender, RoutedEventArgs e)
        {
        }

        private void AvstamBilagor(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
