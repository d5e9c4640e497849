/*
 * Fills a cover-letter worksheet: on preparation it sets a name field and a fixed year field,
 * copies up to five text lines from a per-user registry subkey when that subkey's auto-transfer
 * flag is on, and lays out the footer fields and logo from the shared print settings. SumAll
 * repeats the registry copy, while ProcessControl flags any of the five text fields the user edits
 * so later copies leave them alone. UpdateFoljebrev must create the registry helper before
 * SetFromReg or GetifAutoTransfer use it. PostProcessForm moves the logo up by 50 units, while
 * SetFootNote moves it down by 50 at most once per instance.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Win32;
using CommonWinSkattFunctions;
using CoreUtilities;
using WinSkattMainClass;
using static WinSkattDialogs.PreviewDialog;
using System.Windows.Media;
using System.Windows;

namespace Forms
{
    public class P_FOLJEBREVREKO_1 : WinSkattFormWorksheet
    {
        /// <summary>
        /// Registry helper on the current user's hive, created afresh by every UpdateFoljebrev call
        /// and read by SetFromReg and GetifAutoTransfer, so UpdateFoljebrev has to run before
        /// either of them.
        /// </summary>
        private ModifyRegistry reg;
        /// <summary>
        /// Set once SetFootNote has shifted the logo down by 50, so later calls on the same
        /// instance do not shift it again.
        /// </summary>
        private bool IsMoved;

        public P_FOLJEBREVREKO_1(long pageNo, long multNo)
            : base(pageNo, multNo)
        { }

        public override int PreProcessForm()
        {
            base.PreProcessForm();

            // The name comes from the application's basic info; the year is a fixed literal, not
            // derived from any data.
            SetField(142000010, WinSkattMainClass.WinSkattMain.Instance.BasInfo.Name); //Namn
            SetField(142000011, "2013"); //Taxeringsår

            // Fills the five letter lines from the registry only when auto-transfer is on, and
            // keeps any line the user has already edited.
            UpdateFoljebrev();
            SetFootNote();

            return 0;
        }
        public override int PostProcessForm()
        {
            base.PostProcessForm();


            //P_FOLJEBREVREKO_1_100
            Image imgLogo = Canvas.FindName("P_FOLJEBREVREKO_1_100") as Image;
            // Raises the logo by 50 units on the canvas every time this runs, independent of the
            // IsMoved guard that limits SetFootNote's downward shift.
            Canvas.SetTop(imgLogo, Canvas.GetTop(imgLogo) - 50);
            return 0;
        }

        public override int ProcessControl(long controlNo)
        {
            base.ProcessControl(controlNo);

            switch (controlNo)
            {
                // Editing any of the five letter-text fields marks it user-changed, which makes
                // SetFromReg skip it on later registry copies such as the one SumAll triggers.
                case 142000030:
                case 142000040:
                case 142000050:
                case 142000060:
                case 142000070:
                    {
                        SetUserChangedField(controlNo, true);
                    }
                    break;
            }

            return 0;
        }

        public override int ProcessRightMouseButtonDown(long controlNo, long choice)
        {
            // A right-click is handled exactly like a button click on the same control; choice is
            // ignored.
            ProcessButtonClicked(controlNo);

            return 0;
        }
        
        public override void SumAll()
        {
            // Recalculation only repeats the registry copy; footer fields and the logo are not
            // refreshed here.
            UpdateFoljebrev();
        }

        #region Private help functions

        private void SetFromReg(long controlNo, string key, bool generell = false)
        {
            // Only fields the user has not edited are overwritten, and a missing or empty registry
            // value leaves the field as it is, e.g. an empty folje3 keeps whatever 142000050
            // already holds.
            if (!IsUserChangedField(controlNo))
            {
                reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\anvandarinfo";
                string val = reg.Read(key);
                if (val != null && val.Length != 0)
                {
                    SetField(controlNo, val);
                }
            }
        }

        private void UpdateFoljebrev()
        {
            // A new helper is made on every call, and its base key has to be set before any Read;
            // both helpers below depend on it.
            reg = new ModifyRegistry();
            reg.BaseRegistryKey = Registry.CurrentUser;

            // When the flag is off nothing is copied, so the five fields keep their current
            // values.
            bool autoTransfer = GetifAutoTransfer();

            if (autoTransfer)
            {
                SetFromReg(142000030, "folje1");
                SetFromReg(142000040, "folje2");
                SetFromReg(142000050, "folje3");
                SetFromReg(142000060, "folje4");
                SetFromReg(142000070, "folje5");
            }

        }

        private bool GetifAutoTransfer()
        {
            bool returnValue = false;
            reg.SubKey = "Software\\BL\\BL Skatt\\BL Skatt tax 2013\\anvandarinfo";
            string val = reg.Read("auto_transfer");
            if (val != null && val.Length != 0)
            {
                // Contains is an ordinal, case-sensitive match, so "X" or "AX" turn auto-transfer
                // on, while "x", an empty string or a missing value give false.
                if (val.Contains("X"))
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }
        #endregion

        /// <summary>
        /// Picks one of three footer layouts from the print settings: cover-letter footer with
        /// logo, cover-letter footer with at least one custom text, or a default when the
        /// cover-letter footer is off. In the first two, every footer field is blanked before the
        /// selected options are written, so options switched off leave their fields empty. If the
        /// cover-letter footer is on but neither a logo nor any text is set, no field is touched.
        /// </summary>
        private void SetFootNote()
        {
            WinSkattMainClass.WinSkattMain.CPrintSettingsManager.FootNoteVariables f;
            f = WinSkattMainClass.WinSkattMain.CPrintSettingsManager.GetFootNoteVariables();

            //foljebrev
            if (f.foljebrev)
            {
                if (f.showLogotyp)
                {
                    // Image work is skipped when IsFarProcess is set; the footer fields below are
                    // still written either way.
                    if (!IsFarProcess)
                    {
                        //P_FOLJEBREVREKO_1_100
                        ImageObject logo = new ImageObject();
                        logo.FileName = f.logoPath;
                        logo.MaxSizeY = 50;
                        logo.ValidateImage();
                        // The image control is shown, given the file as its source and sized from
                        // the validated object only when validation succeeds; otherwise its
                        // visibility, source and position stay as they were.
                        if (logo.IsValid())
                        {
                            Image imgLogo = Canvas.FindName("P_FOLJEBREVREKO_1_100") as Image;
                            imgLogo.Visibility = System.Windows.Visibility.Visible;
                            imgLogo.Tag = logo;
                            ImageSource imgSource = new ImageSourceConverter().ConvertFromString(logo.FileName) as ImageSource;
                            imgLogo.Source = imgSource;
                            imgLogo.Height = logo.Height;
                            imgLogo.Width = logo.Width;
                            // Moves the logo down by 50 at most once per instance, so repeated
                            // calls do not push it further.
                            if (!IsMoved)
                            {
                                Canvas.SetTop(imgLogo, Canvas.GetTop(imgLogo) + 50);
                                IsMoved = true;
                            }
                        }
                    }

                    SetField(142000104, null);//datum
                    SetField(142000105, null);//form
                    SetField(142000106, null);//multno

                    SetField(142000114, null);//datum
                    SetField(142000115, null);//form
                    SetField(142000116, null);//klocka

                    SetField(142000124, null);//datum
                    SetField(142000125, null);//form
                    SetField(142000126, null);//pageno

                    SetField(142000103, null); //version

                    SetField(142000107, null);//datum
                    SetField(142000108, null);//form
                    SetField(142000109, null);//sidnr

                    if (f.showClock || f.showDate)
                    {
                        // Clock and date share field 142000116: with both on it gets the short
                        // date, a space and the short time, in the current culture's formats; with
                        // one on it gets only that part.
                        if (f.showClock && f.showDate)
                        {
                            SetField(142000116, DateTime.Today.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());//klocka
                        }
                        else if (f.showClock)
                        {
                            SetField(142000116, DateTime.Now.ToShortTimeString());//klocka
                        }
                        else if (f.showDate)
                        {
                            SetField(142000116, DateTime.Today.ToShortDateString());//klocka
                        }
                    }
                    if (f.showVersion)
                    {
                        SetField(142000109, "FenraRex 2013.5.107"); //version
                    }
                    if (f.showPageNr)
                    {
                        SetField(142000108, "1(1)");//sidnr
                    }
                }
                else if (f.text1.Length > 0 || f.text2.Length > 0 || f.text3.Length > 0)
                {
                    // Reached only when no logo is requested but at least one custom text is
                    // non-empty; the logo is collapsed instead of shown.
                    if (!IsFarProcess)
                    {
                        //P_FOLJEBREVREKO_1_100
                        Image imgLogo = Canvas.FindName("P_FOLJEBREVREKO_1_100") as Image;
                        imgLogo.Visibility = System.Windows.Visibility.Collapsed;
                    }

                    SetField(142000104, null);//datum
                    SetField(142000105, null);//form
                    SetField(142000106, null);//multno

                    SetField(142000114, null);//datum
                    SetField(142000115, null);//form
                    SetField(142000116, null);//klocka

                    SetField(142000124, null);//datum
                    SetField(142000125, null);//form
                    SetField(142000126, null);//pageno

                    SetField(142000103, null); //version
                    SetField(142000107, null);//datum
                    SetField(142000108, null);//form
                    SetField(142000109, null);//sidnr

                    if (f.showClock || f.showDate)
                    {
                        if (f.showClock && f.showDate)
                        {
                            SetField(142000116, DateTime.Today.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());//klocka
                        }
                        else if (f.showClock)
                        {
                            SetField(142000116, DateTime.Now.ToShortTimeString());//klocka
                        }
                        else if (f.showDate)
                        {
                            SetField(142000116, DateTime.Today.ToShortDateString());//klocka
                        }
                    }
                    if (f.showVersion)
                    {
                        SetField(142000103, "FenraRex 2013.5.107"); //version
                    }
                    if (f.showPageNr)
                    {
                        SetField(142000109, "1(1)");//sidnr
                    }
                }
            }
            else
            {
                // Default footer when the cover-letter footer setting is off: the logo is hidden,
                // version and page-number text are always written, and 142000116 gets the date
                // alone whatever the clock and date options say.
                if (!IsFarProcess)
                {
                    //P_FOLJEBREVREKO_1_100
                    Image imgLogo = Canvas.FindName("P_FOLJEBREVREKO_1_100") as Image;
                    imgLogo.Visibility = System.Windows.Visibility.Collapsed;
                }

                SetField(142000103, "FenraRex 2013.5.107"); //version
                SetField(142000104, null);//datum
                SetField(142000105, null);//form
                SetField(142000106, null);//multno
                SetField(142000107, null);//datum
                SetField(142000108, null);//form
                SetField(142000109, "1(1)");//sidnr

                SetField(142000114, null);//datum
                SetField(142000115, null);//form
                SetField(142000116, DateTime.Today.ToShortDateString());//klocka

                SetField(142000124, null);//datum
                SetField(142000125, null);//form
                SetField(142000126, null);//pageno
            }
        }
    }
}
