/*
 * Connects the WPF Loaded and Unloaded events of worksheet pages to the form objects that compute
 * them. OnLoaded makes a form active, updates WinSkattMain's FormNo, PageNo, MultNo and GUI,
 * initializes the form's controls and records the event sender in FormsToUnload. OnUnloaded later
 * finds that record, runs the unload hook and post-processing, and removes it. LastFormOnLoaded,
 * shared by both, stops a repeated Loaded for the same form, page and mult number from
 * initializing twice. The K4 and Dialog variants do setup and teardown without that bookkeeping.
 */
using System.Windows;
using System.Windows.Input;
using CoreMainForm;
using CommonWinSkattFunctions;
using WinSkattMainClass;
using System.Collections.Generic;
using CoreFormModel;

namespace WorksheetInit
{
    public class GeneralFunctions
    {
        /// <summary>
        /// Record of a loaded page: form and page number plus the Loaded event's sender, which
        /// OnUnloaded puts in place as the form's canvas.
        /// </summary>
        private class FormToUnload
        {
            public long FormNo;
            public long PageNo;
            public object RootUIElement;
            public FormToUnload(long formNo, long pageNo, object rootUIElement)
            {
                FormNo = formNo;
                PageNo = pageNo;
                RootUIElement = rootUIElement;
            }
        }

        /// <summary>
        /// Static list shared by every page. Entries are added in OnLoaded and removed in
        /// OnUnloaded.
        /// </summary>
        private static List<FormToUnload> FormsToUnload =
            new List<FormToUnload>();

        /// <summary>
        /// Saves previous activated worksheet form
        /// </summary>
        public static CommonWinSkattFunctions.WinSkattForm LastFormOnLoaded = null;

        public static WinSkattFormWorksheet K4_OnLoaded(long pageNo, long multNo, long fieldNo,
            WinSkattFormWorksheet activeForm, object sender, RoutedEventArgs e)
        {
            // The form comes from CreateTemplateForm, and controls are initialized only when the
            // form reports it is not yet Initialized.
            activeForm = WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(pageNo, multNo) as CommonWinSkattFunctions.WinSkattFormWorksheet;

            if (!activeForm.Initialized)
            {
                activeForm.InitControls(sender, e, fieldNo);
            }
            Mouse.SetCursor(Cursors.Arrow);

            return activeForm;
        }

        public static WinSkattFormWorksheet K4_UnLoaded(ref long fieldNo,
            WinSkattFormWorksheet activeForm)
        {
            // Control events are detached before PostProcessForm. Every path returns null, so the
            // caller can drop its reference.
            if (activeForm == null)
            {
                return null;
            }

            // Clear control events massages to avoid repeatedly appear   
            activeForm.RemoveCtrlEvents();

            activeForm.PostProcessForm();
            activeForm = null;

            return activeForm;
        }

        /// <summary>
        /// Only created form instances of wanted type
        /// </summary>
        public static CommonWinSkattFunctions.WinSkattForm OnLoadedCreateInstance(long pageNo, long multNo, 
            CommonWinSkattFunctions.WinSkattForm activeForm, object sender)
        {
            // Reuses the given instance when it matches LastFormOnLoaded by form, page and mult
            // number. Returns null when ProcessLoaded rejects the sender, and otherwise creates
            // the form from the template.
            if (LastFormOnLoaded != null && activeForm != null && 
                LastFormOnLoaded.FormNo == activeForm.FormNo && 
                LastFormOnLoaded.MultNo == multNo && LastFormOnLoaded.PageNo == activeForm.PageNo)
            {
                return activeForm;
            }
            if (!WinSkattMainClass.WinSkattMain.Instance.ProcessLoaded(sender))
            {
                return null;
            }
            activeForm = WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(pageNo, multNo);
            return activeForm;
        }

        public static CommonWinSkattFunctions.WinSkattForm OnLoaded(long pageNo, long multNo, long fieldNo,
            CommonWinSkattFunctions.WinSkattForm activeForm, object sender, RoutedEventArgs e)
        {
            // A Loaded event for the form, mult and page already recorded returns early without
            // reinitializing.
            if (LastFormOnLoaded != null && LastFormOnLoaded.FormNo == activeForm.FormNo && 
                LastFormOnLoaded.MultNo == multNo && LastFormOnLoaded.PageNo == activeForm.PageNo)
            {
                return activeForm;
            }

            // The wait cursor covers the setup and initialization below and is set back to the
            // arrow after InitControls.
            Mouse.SetCursor(Cursors.Wait);

            // Avoid reinitialization of form
            LastFormOnLoaded = activeForm;

            // Set loaded form ID in application data
            WinSkattMain.Instance.AppData.LastWorksheet =
                MainForm.PageNoToFormNo(pageNo).ToString() + "-" + multNo.ToString();

            WinSkattMain.Instance.ActiveForm = activeForm;

            // Form number is the page number divided by 1000 with integer division; for example,
            // 525005 gives 525.
            WinSkattMainClass.WinSkattMain.Instance.FormNo = pageNo / 1000;
            WinSkattMainClass.WinSkattMain.Instance.PageNo = pageNo;
            WinSkattMainClass.WinSkattMain.Instance.MultNo = multNo;

            // A pending FieldNo on WinSkattMain overrides the fieldNo argument and is reset to 0,
            // so it applies to one load only.
            if (WinSkattMainClass.WinSkattMain.Instance.FieldNo != 0)
            {
                fieldNo = WinSkattMainClass.WinSkattMain.Instance.FieldNo;
            }
            WinSkattMainClass.WinSkattMain.Instance.FieldNo = 0;

            // Adapt GUI when worksheet page loads
            WinSkattMainClass.WinSkattMain.Instance.UpdateGUI(pageNo / 1000, multNo);
            WinSkattMainClass.WinSkattMain.Instance.OnFormLoaded(WinSkattMainClass.WinSkattMain.Instance.ActiveForm.FormNo,
                WinSkattMainClass.WinSkattMain.Instance.ActiveForm.MultNo);

            // Runs after UpdateGUI and OnFormLoaded, when WinSkattMain already points at this
            // form.
            activeForm.InitControls(sender, e, fieldNo);

            Mouse.SetCursor(Cursors.Arrow);

            // Store links for Unloaded function. 
            FormsToUnload.Add(new FormToUnload(activeForm.FormNo, activeForm.PageNo, sender));

            return activeForm;
        }

        public static CommonWinSkattFunctions.WinSkattForm OnUnloaded(
            CommonWinSkattFunctions.WinSkattForm activeForm)
        {
            if (activeForm == null)
            {
                return null;
            }

            // Matches on form and page number only and handles the first match, then stops. With
            // no match, no hook runs and the form is returned unchanged.
            for (int i = 0; i < FormsToUnload.Count; i++)
            {
                if (activeForm.FormNo == FormsToUnload[i].FormNo && activeForm.PageNo == FormsToUnload[i].PageNo)
                {
                    // For the unload hook, the canvas is replaced by the recorded sender cast to
                    // Canvas, which is null if the sender is not a Canvas, and it is restored
                    // afterwards.
                    var savedCanvas = activeForm.Canvas;
                    // Clear canvas of current form to avoid old form Controlevents to receive call
                    activeForm.Canvas = FormsToUnload[i].RootUIElement as System.Windows.Controls.Canvas;

                    WinSkattMainClass.WinSkattMain.Instance.OnFormUnloaded(activeForm.FormNo,
                        activeForm.MultNo, activeForm.Canvas);

                    // Post code is only run here while a file is open.
                    if (CoreMain.MainCore.IsInFile)
                    {
                        activeForm.PostProcessForm();
                    }

                    activeForm.RemoveCtrlEvents();

                    // Restoring canvas
                    activeForm.Canvas = savedCanvas;
                    // Removing the entry and clearing a matching LastFormOnLoaded lets the next
                    // Loaded for this form initialize it again.
                    FormsToUnload.RemoveAt(i);
                    if (LastFormOnLoaded != null && LastFormOnLoaded.FormNo == activeForm.FormNo &&
                        LastFormOnLoaded.MultNo == activeForm.MultNo && LastFormOnLoaded.PageNo == activeForm.PageNo)
                    {
                        LastFormOnLoaded = null;
                    }
                    break;
                }
            }

            return activeForm;
        }

        /// <summary>
        /// Dialog pages skip the LastFormOnLoaded guard: controls are initialized on every Loaded,
        /// and a null form is first created from the template.
        /// </summary>
        public static CommonWinSkattFunctions.WinSkattForm OnLoadedDialog(FormModel model,
            long pageNo, long multNo, long fieldNo, 
            CommonWinSkattFunctions.WinSkattForm activeForm, 
            object sender, RoutedEventArgs e)
        {
            if (activeForm == null)
            {
                activeForm = WinSkattMainClass.WinSkattMain.Instance.CreateTemplateForm(pageNo, multNo);
            }

            WinSkattMainClass.WinSkattMain.Instance.ActiveFormDialog = activeForm;

            activeForm.InitControls(sender, e, fieldNo);

            return activeForm;
        }

        public static CommonWinSkattFunctions.WinSkattForm OnUnloadedDialog(
            CommonWinSkattFunctions.WinSkattForm activeForm)
        {
            // Unlike OnUnloaded, events are removed before PostProcessForm, and post-processing
            // runs whether or not a file is open.
            WinSkattMain.Instance.ActiveFormDialog = null;

            // Clear the control event message 
            activeForm.RemoveCtrlEvents();
            activeForm.PostProcessForm();

            return activeForm;
        }
    }
}
