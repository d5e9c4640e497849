namespace WinSkattDialogs {
    
    
    /// <summary>
    /// CustomThemeDialog
    /// </summary>
    public partial class CustomThemeDialog : System.Windows.Window {
        private double StatusTextBlock_HideIn;
        
        private bool StatusTextBlock_HideInHelperSet;
        
        private System.DateTime StatusTextBlock_HideInHelper;
        
        public static CustomThemeDialog instance;
        
        public class Focus
        {
            public string KeyName;
            public string Type;
            public int Index;

            public Focus(string keyName, string type, int index)
            {
                this.KeyName = keyName;
                this.Type = type;
                this.Index = index;
            }
        }
        
        private Focus currentFocus;
        
        private bool IsInitializing = false;

        public System.Collections.Generic.List<string> ImportantKeyNames = new System.Collections.Generic.List<string>();

        private double RadialColor1_Offset;

        private double RadialColor2_Offset;

        private double LinearColor1_Offset;

        private double LinearColor2_Offset;

        private double LinearColor3_Offset;

        private double RadialColor_GradientOriginX;

        private double RadialColor_GradientOriginY;

        private double RadialColor_Opacity;

        private double RadialColor_RadiusX;

        private double RadialColor_RadiusY;

        private double LinearColor_StartPointX;

        private double LinearColor_StartPointY;

        private double LinearColor_EndPointX;

        private double LinearColor_EndPointY;

        private double LinearColor_Opacity;
        
        /// <summary>
        /// CustomThemeDialog
        /// </summary>
        public CustomThemeDialog()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// WindowInitialized
        /// </summary>
        private void WindowInitialized(object sender, System.EventArgs e)
        {
            this.Owner = WinSkattMainClass.WinSkattMain.Instance.MainWindow;
        }
        
        /// <summary>
        /// WindowLoaded
        /// </summary>
        private void WindowLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            GeneralDialogFunctions.DialogInitializeManager.Add(this);
            System.Windows.Media.CompositionTarget.Rendering += new System.EventHandler(this.Update_Rendering);
        }
        
        private void WindowClosed(object sender, System.EventArgs e)
        {
            System.Windows.Media.CompositionTarget.Rendering -= new System.EventHandler(this.Update_Rendering);
            instance = null;
            GeneralDialogFunctions.UpdateWindowToRegistry(GeneralDialogFunctions.Registry.CUSTOMTHEMEDIALOG, this);
        }
        
        public static void Open()
        {
            if (instance != null)
                return;

            
            instance = new CustomThemeDialog();
            instance.Initialize();
            GeneralDialogFunctions.UpdateWindowFromRegistry(GeneralDialogFunctions.Registry.CUSTOMTHEMEDIALOG, instance, false);
            instance.Show();

        }


        /// <summary>
        /// HideStatusTextBlock
        /// </summary>
        private void Update_Rendering(object sender, System.EventArgs e)
        {
            if (StatusTextBlock_HideIn == 0)
                return;
            if (!StatusTextBlock_HideInHelperSet)
            {
                StatusTextBlock_HideInHelper = System.DateTime.Now;
                StatusTextBlock_HideInHelperSet = true;
            }
            var elapsedTime = System.DateTime.Now - StatusTextBlock_HideInHelper;
            if (elapsedTime.TotalSeconds > StatusTextBlock_HideIn)
            {
                StatusTextBlock_HideInHelperSet = false;
                StatusTextBlock_HideIn = 0;
                StatusTextBlock.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private bool IsBrushValid(object brush)
        {
            if (brush != null
                && brush is System.Windows.Media.LinearGradientBrush)
            {
                System.Windows.Media.LinearGradientBrush brushTmp = (brush as System.Windows.Media.LinearGradientBrush);
                if (brushTmp.GradientStops.Count == 2)
                {
                    return true;
                }
                else if (brushTmp.GradientStops.Count == 3)
                {
                    return true;
                }
                else
                    return false;
            }
            else if (brush != null
                && brush is System.Windows.Media.RadialGradientBrush)
            {
                System.Windows.Media.RadialGradientBrush brushTmp = (brush as System.Windows.Media.RadialGradientBrush);
                if (brushTmp.GradientStops.Count == 2)
                {
                    return true;
                }
                else
                    return false;
            }
            else if (brush != null
                && brush is System.Windows.Media.SolidColorBrush)
            {
                return true;
            }
            else if (brush == null)
            {
                return true;
            }
            return false;
        }

        private void Initialize()
        {
            ImportantKeyNames.Add("PaneHeaderBackgroundSelectedBrushKey");
            ImportantKeyNames.Add("BackgroundBrushKey");
            ImportantKeyNames.Add("WindowBackgroundBrushKey");
            ImportantKeyNames.Add("MinimizedPopupToggleButtonBackgroundNormalBrushKey");
            ImportantKeyNames.Add("HeaderBackgroundNormalBrushKey");
            ImportantKeyNames.Add("SplitterBackgroundBrushKey");
            ImportantKeyNames.Add("HeaderForegroundNormalBrushKey");
            ImportantKeyNames.Add("MinimizedPopupToggleButtonForegroundNormalBrushKey");
            ImportantKeyNames.Add("PaneHeaderBackgroundNormalBrushKey");
            ImportantKeyNames.Add("PaneHeaderForegroundNormalBrushKey");
            ImportantKeyNames.Add("ExpanderHeaderBackgroundNormalAlternateBrushKey");
            ImportantKeyNames.Add("ExpanderHeaderBackgroundHoverAlternateBrushKey");
            ImportantKeyNames.Add("ExpanderHeaderButtonBackgroundNormalBrushKey");
            ImportantKeyNames.Add("ExpanderHeaderButtonBackgroundNormalAlternateBrushKey");
            ImportantKeyNames.Add("ExpanderHeaderButtonBorderNormalBrushKey");
            ImportantKeyNames.Add("ExpanderHeaderButtonBorderNormalAlternateBrushKey");
            ImportantKeyNames.Add("StatusBarItemBackgroundBrushKey");
            ImportantKeyNames.Add("StatusBarItemBackgroundAlternateBrushKey");
            ImportantKeyNames.Add("GroupLabelForegroundBrushKey");
            ImportantKeyNames.Add("GroupLabelBackgroundNormalBrushKey");
            ImportantKeyNames.Add("GroupLabelBackgroundHoverBrushKey");
            ImportantKeyNames.Add("RibbonBackgroundBrushKey");
            ImportantKeyNames.Add("TabForegroundSelectedBrushKey");
            ImportantKeyNames.Add("TabForegroundHoverBrushKey");
            ImportantKeyNames.Add("RibbonControlLabelForegroundBrushKey");
            ImportantKeyNames.Add("TabContentBackgroundBrushKey");
            ImportantKeyNames.Add("TabBackgroundHighlightAlternateHoverBrushKey");
            ImportantKeyNames.Add("TabBackgroundSelectedBrushKey");
            ImportantKeyNames.Add("TabContentInnerBorderBrushKey");
            ImportantKeyNames.Add("TabContentOuterBorderBrushKey");
            ImportantKeyNames.Add("TabBorderHighlightHoverSelectedBrushKey");
            ImportantKeyNames.Add("TabBackgroundSelectedBottomBrushKey");
            ImportantKeyNames.Add("TabBackgroundHoverBrushKey");
            ImportantKeyNames.Add("TabBorderHighlightHoverBrushKey");
            ImportantKeyNames.Add("TabInnerBorderHoverSelectedBrushKey");
            ImportantKeyNames.Add("TabInnerBorderSelectedBrushKey");
            ImportantKeyNames.Add("TabOuterBorderHoverBrushKey");
            ImportantKeyNames.Add("TabOuterBorderHoverSelectedBrushKey");
            ImportantKeyNames.Add("TabOuterBorderSelectedBrushKey");
            ImportantKeyNames.Add("TabBackgroundHighlightHoverBrushKey");
            ImportantKeyNames.Add("SpecificBackgroundCanvas0BrushKey");
            ImportantKeyNames.Add("WindowWorkspaceBackgroundBrushKey");

            for (int i = 0; i < WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyRibbonNames.Count; i++)
            {
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                button.Width = this.RibbonListView.Width - 20;
                button.Label = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyRibbonNames[i];
                button.Click += new System.EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(this.KeyClicked);
                button.Tag = new Focus(button.Label, "Ribbon", i);

                bool isValid = this.IsBrushValid(WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyRibbonValues[i]);
                bool isImportant = this.ImportantKeyNames.Contains(button.Label);
                if (isImportant && !isValid)
                {
                    button.Background = System.Windows.Media.Brushes.Orange;
                }
                else if (isImportant)
                {
                    button.Background = System.Windows.Media.Brushes.Gold;
                }
                else if (!isValid)
                {
                    button.Background = System.Windows.Media.Brushes.LightGray;
                }
                this.RibbonListView.Items.Add(button);
            }

            for (int i = 0; i < WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyWizardNames.Count; i++)
            {
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                button.Width = this.RibbonListView.Width - 20;
                button.Label = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyWizardNames[i];
                button.Click += new System.EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(this.KeyClicked);
                button.Tag = new Focus(button.Label, "Wizard", i);
                
                bool isValid = this.IsBrushValid(WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyWizardValues[i]);
                bool isImportant = this.ImportantKeyNames.Contains(button.Label);
                if (isImportant && !isValid)
                {
                    button.Background = System.Windows.Media.Brushes.Orange;
                }
                else if (isImportant)
                {
                    button.Background = System.Windows.Media.Brushes.Gold;
                }
                else if (!isValid)
                {
                    button.Background = System.Windows.Media.Brushes.LightGray;
                }
                this.WizardListView.Items.Add(button);
            }

            for (int i = 0; i < WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyExplorerBarNames.Count; i++)
            {
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                button.Width = this.RibbonListView.Width - 20;
                button.Label = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyExplorerBarNames[i];
                button.Click += new System.EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(this.KeyClicked);
                button.Tag = new Focus(button.Label, "ExplorerBar", i);

                bool isValid = this.IsBrushValid(WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyExplorerBarValues[i]);
                bool isImportant = this.ImportantKeyNames.Contains(button.Label);
                if (isImportant && !isValid)
                {
                    button.Background = System.Windows.Media.Brushes.Orange;
                }
                else if (isImportant)
                {
                    button.Background = System.Windows.Media.Brushes.Gold;
                }
                else if (!isValid)
                {
                    button.Background = System.Windows.Media.Brushes.LightGray;
                }
                this.ExplorerBarListView.Items.Add(button);
            }

            for (int i = 0; i < WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyNavigationBarNames.Count; i++)
            {
                ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button = new ActiproSoftware.Windows.Controls.Ribbon.Controls.Button();
                button.Width = this.RibbonListView.Width - 20;
                button.Label = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyNavigationBarNames[i];
                button.Click += new System.EventHandler<ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs>(this.KeyClicked);
                button.Tag = new Focus(button.Label, "NavigationBar", i);

                bool isValid = this.IsBrushValid(WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyNavigationBarValues[i]);
                bool isImportant = this.ImportantKeyNames.Contains(button.Label);
                if (isImportant && !isValid)
                {
                    button.Background = System.Windows.Media.Brushes.Orange;
                }
                else if (isImportant)
                {
                    button.Background = System.Windows.Media.Brushes.Gold;
                }
                else if (!isValid)
                {
                    button.Background = System.Windows.Media.Brushes.LightGray;
                }
                this.NavigationBarListView.Items.Add(button);
            }
        }

        private void KeyClicked(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            ActiproSoftware.Windows.Controls.Ribbon.Controls.Button button = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
            System.Windows.Controls.ListView list = button.Parent as System.Windows.Controls.ListView;
            this.currentFocus = button.Tag as Focus;
            list.SelectedIndex = list.Items.IndexOf(button);
            this.SetupValueChanger();
        }

        private void RadioButtonSolidChanged(object sender, System.EventArgs e)
        {
            if (this.RadioButtonSolid.IsChecked == true)
            {
                this.LinearColorAngle.IsEnabled = false;
                this.LinearColor1.IsEnabled = false;
                this.LinearColor2.IsEnabled = false;
                this.LinearColor3.IsEnabled = false;
                this.RadialColor1.IsEnabled = false;
                this.RadialColor2.IsEnabled = false;
                this.SolidColor.IsEnabled = false;

                this.RadioButtonLinear.IsChecked = false;
                this.RadioButtonRadial.IsChecked = false;
                
                this.SolidColor.IsEnabled = true;
            }

            this.SetCurrentValues();
        }

        private void RadioButtonLinearChanged(object sender, System.EventArgs e)
        {
            if (this.RadioButtonLinear.IsChecked == true)
            {
                this.LinearColorAngle.IsEnabled = false;
                this.LinearColor1.IsEnabled = false;
                this.LinearColor2.IsEnabled = false;
                this.LinearColor3.IsEnabled = false;
                this.RadialColor1.IsEnabled = false;
                this.RadialColor2.IsEnabled = false;
                this.SolidColor.IsEnabled = false;

                this.RadioButtonSolid.IsChecked = false;
                this.RadioButtonRadial.IsChecked = false;

                this.LinearColor1.IsEnabled = true;
                this.LinearColor2.IsEnabled = true;
                this.LinearColor3.IsEnabled = true;

                this.LinearColorAngle.IsEnabled = true;
            }

            this.SetCurrentValues();
        }

        private void RadioButtonRadialChanged(object sender, System.EventArgs e)
        {
            if (this.RadioButtonRadial.IsChecked == true)
            {
                this.LinearColorAngle.IsEnabled = false;
                this.LinearColor1.IsEnabled = false;
                this.LinearColor2.IsEnabled = false;
                this.LinearColor3.IsEnabled = false;
                this.RadialColor1.IsEnabled = false;
                this.RadialColor2.IsEnabled = false;
                this.SolidColor.IsEnabled = false;

                this.RadioButtonLinear.IsChecked = false;
                this.RadioButtonSolid.IsChecked = false;

                this.RadialColor1.IsEnabled = true;
                this.RadialColor2.IsEnabled = true;
            }

            this.SetCurrentValues();
        }

        private void LinearColorAngleChanged(object sender, System.EventArgs e)
        {
            double angle = 0;
            if (!double.TryParse(this.LinearColorAngle.Text, out angle))
            {
                this.LinearColorAngle.Text = "";
            }
            else
            {
                if (angle > 360)
                {
                    this.LinearColorAngle.Text = "";
                }
            }

            this.UpdateLinearColorFeedback();
        }

        private void SolidColorChanged(object sender, System.EventArgs e)
        {
            this.UpdateSolidColorFeedback();
        }

        private void LinearColorChanged(object sender, System.EventArgs e)
        {
            this.UpdateLinearColorFeedback();
        }

        private void RadialColorChanged(object sender, System.EventArgs e)
        {
            this.UpdateRadialColorFeedback();
        }

        private void UpdateSolidColorFeedback()
        {
            if (this.SolidColor.Value == null)
            {
                this.SolidColorCanvas.Background = null;
            }
            else
            {
                System.Windows.Media.SolidColorBrush brush = new System.Windows.Media.SolidColorBrush(this.SolidColor.Value.Value);
                this.SolidColorCanvas.Background = brush;
            }

            this.SetCurrentValues();
        }

        private void UpdateLinearColorFeedback()
        {
            if (!IsInitializing)
            {
                this.LinearColor_Opacity = 1.0;
                if (this.LinearColor1.IsChecked == true && this.LinearColor2.IsChecked == true && this.LinearColor3.IsChecked == true)
                {
                    this.LinearColor1_Offset = 0.0;
                    this.LinearColor2_Offset = 0.5;
                    this.LinearColor3_Offset = 1.0;
                }
                else if (this.LinearColor1.IsChecked == true && this.LinearColor2.IsChecked == true)
                {
                    this.LinearColor1_Offset = 0.0;
                    this.LinearColor2_Offset = 1.0;
                }
            }

            if (this.LinearColor1.IsChecked == true && this.LinearColor2.IsChecked == true && this.LinearColor3.IsChecked == true)
            {
                if (this.LinearColorAngle.Text != "")
                {
                    System.Windows.Media.LinearGradientBrush tmpBrush = new System.Windows.Media.LinearGradientBrush(this.LinearColor1.Value.Value, this.LinearColor2.Value.Value, double.Parse(this.LinearColorAngle.Text));
                    this.LinearColor_StartPointX = tmpBrush.StartPoint.X;
                    this.LinearColor_StartPointY = tmpBrush.StartPoint.Y;
                    this.LinearColor_EndPointX = tmpBrush.EndPoint.X;
                    this.LinearColor_EndPointY = tmpBrush.EndPoint.Y;
                }
                this.LinearColor_StartPointX = System.Math.Round(this.LinearColor_StartPointX, 5);
                this.LinearColor_StartPointY = System.Math.Round(this.LinearColor_StartPointY, 5);
                this.LinearColor_EndPointX = System.Math.Round(this.LinearColor_EndPointX, 5);
                this.LinearColor_EndPointY = System.Math.Round(this.LinearColor_EndPointY, 5);
                System.Windows.Media.LinearGradientBrush brush = new System.Windows.Media.LinearGradientBrush();
                brush.StartPoint = new System.Windows.Point(this.LinearColor_StartPointX, this.LinearColor_StartPointY);
                brush.EndPoint = new System.Windows.Point(this.LinearColor_EndPointX, this.LinearColor_EndPointY);
                brush.Opacity = this.LinearColor_Opacity;
                brush.GradientStops.Add(new System.Windows.Media.GradientStop(this.LinearColor1.Value.Value, this.LinearColor1_Offset));
                brush.GradientStops.Add(new System.Windows.Media.GradientStop(this.LinearColor2.Value.Value, this.LinearColor2_Offset));
                brush.GradientStops.Add(new System.Windows.Media.GradientStop(this.LinearColor3.Value.Value, this.LinearColor3_Offset));
                this.LinearColorCanvas.Background = brush;
            }
            else if (this.LinearColor1.IsChecked == true && this.LinearColor2.IsChecked == true)
            {
                if (this.LinearColorAngle.Text != "")
                {
                    System.Windows.Media.LinearGradientBrush tmpBrush = new System.Windows.Media.LinearGradientBrush(this.LinearColor1.Value.Value, this.LinearColor2.Value.Value, double.Parse(this.LinearColorAngle.Text));
                    this.LinearColor_StartPointX = tmpBrush.StartPoint.X;
                    this.LinearColor_StartPointY = tmpBrush.StartPoint.Y;
                    this.LinearColor_EndPointX = tmpBrush.EndPoint.X;
                    this.LinearColor_EndPointY = tmpBrush.EndPoint.Y;
                }
                this.LinearColor_StartPointX = System.Math.Round(this.LinearColor_StartPointX, 5);
                this.LinearColor_StartPointY = System.Math.Round(this.LinearColor_StartPointY, 5);
                this.LinearColor_EndPointX = System.Math.Round(this.LinearColor_EndPointX, 5);
                this.LinearColor_EndPointY = System.Math.Round(this.LinearColor_EndPointY, 5);
                System.Windows.Media.LinearGradientBrush brush = new System.Windows.Media.LinearGradientBrush(this.LinearColor1.Value.Value, this.LinearColor2.Value.Value, 0.0);
                brush.StartPoint = new System.Windows.Point(this.LinearColor_StartPointX, this.LinearColor_StartPointY);
                brush.EndPoint = new System.Windows.Point(this.LinearColor_EndPointX, this.LinearColor_EndPointY);
                brush.Opacity = this.LinearColor_Opacity;
                brush.GradientStops[0].Offset = this.LinearColor1_Offset;
                brush.GradientStops[1].Offset = this.LinearColor2_Offset;
                this.LinearColorCanvas.Background = brush;
            }
            else
            {
                this.LinearColorCanvas.Background = null;
            }

            this.SetCurrentValues();
        }

        private void UpdateRadialColorFeedback()
        {
            if (this.RadialColor1.IsChecked == true && this.RadialColor2.IsChecked == true)
            {
                System.Windows.Media.RadialGradientBrush brush;
                brush = new System.Windows.Media.RadialGradientBrush(this.RadialColor1.Value.Value, this.RadialColor2.Value.Value);
                brush.GradientOrigin = new System.Windows.Point(this.RadialColor_GradientOriginX, this.RadialColor_GradientOriginY);
                brush.Opacity = this.RadialColor_Opacity;
                brush.RadiusX = this.RadialColor_RadiusX;
                brush.RadiusY = this.RadialColor_RadiusY;
                brush.GradientStops[0].Offset = this.RadialColor1_Offset;
                brush.GradientStops[1].Offset = this.RadialColor2_Offset;
                this.RadialColorCanvas.Background = brush;
            }
            else
            {
                this.RadialColorCanvas.Background = null;
            }

            this.SetCurrentValues();
        }

        private void Apply(object sender, System.EventArgs e)
        {
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Wait);
            WinSkattMainClass.WinSkattMain.Instance.ThemeManager.SaveCustomDictionaryToTextFile();
            WinSkattMainClass.WinSkattMain.Instance.ThemeManager.SetupCustomDictionaryFromTextFile();
            this.StatusTextBlock.Visibility = System.Windows.Visibility.Visible;
            this.StatusTextBlock.Text = "Done!";
            this.StatusTextBlock_HideIn = 3;
            System.Windows.Input.Mouse.SetCursor(System.Windows.Input.Cursors.Arrow);
        }

        private void SetCurrentValues()
        {
            if (this.IsInitializing == true)
                return;

            System.Collections.Generic.List<object> resourceKeyValues = null;
            if (this.currentFocus.Type == "Ribbon")
            {
                resourceKeyValues = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyRibbonValues;
            }
            else if (this.currentFocus.Type == "Wizard")
            {
                resourceKeyValues = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyWizardValues;
            }
            else if (this.currentFocus.Type == "ExplorerBar")
            {
                resourceKeyValues = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyExplorerBarValues;
            }
            else if (this.currentFocus.Type == "NavigationBar")
            {
                resourceKeyValues = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyNavigationBarValues;
            }
            if (this.RadioButtonLinear.IsChecked == true)
            {
                resourceKeyValues[this.currentFocus.Index] = this.LinearColorCanvas.Background;
            }
            else if (this.RadioButtonRadial.IsChecked == true)
            {
                resourceKeyValues[this.currentFocus.Index] = this.RadialColorCanvas.Background;
            }
            else if (this.RadioButtonSolid.IsChecked == true)
            {
                resourceKeyValues[this.currentFocus.Index] = this.SolidColorCanvas.Background;
            }
        }

        private void SetupValueChanger()
        {
            this.IsInitializing = true;

            this.LinearColorAngle.IsEnabled = true;
            this.LinearColor1.IsEnabled = true;
            this.LinearColor2.IsEnabled = true;
            this.LinearColor3.IsEnabled = true;
            this.RadialColor1.IsEnabled = true;
            this.RadialColor2.IsEnabled = true;
            this.SolidColor.IsEnabled = true;

            this.RadioButtonSolid.IsEnabled = true;
            this.RadioButtonLinear.IsEnabled = true;
            this.RadioButtonRadial.IsEnabled = true;

            this.RadialColorCanvas.Background = null;
            this.LinearColorCanvas.Background = null;
            this.SolidColorCanvas.Background = null;

            this.LinearColor1.Value = null;
            this.LinearColor2.Value = null;
            this.LinearColor3.Value = null;
            this.RadialColor1.Value = null;
            this.RadialColor2.Value = null;
            this.SolidColor.Value = null;

            System.Windows.Media.RadialGradientBrush defaultRadial = new System.Windows.Media.RadialGradientBrush(System.Windows.Media.Colors.Black, System.Windows.Media.Colors.White);
            this.RadialColor_GradientOriginX = defaultRadial.GradientOrigin.X;
            this.RadialColor_GradientOriginY = defaultRadial.GradientOrigin.Y;
            this.RadialColor_Opacity = defaultRadial.Opacity;
            this.RadialColor_RadiusX = defaultRadial.RadiusX;
            this.RadialColor_RadiusY = defaultRadial.RadiusY;
            this.RadialColor1_Offset = defaultRadial.GradientStops[0].Offset;
            this.RadialColor2_Offset = defaultRadial.GradientStops[1].Offset;

            object value = null;
            if (this.currentFocus.Type == "Ribbon")
            {
                value = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyRibbonValues[this.currentFocus.Index];
            }
            else if (this.currentFocus.Type == "Wizard")
            {
                value = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyWizardValues[this.currentFocus.Index];
            }
            else if (this.currentFocus.Type == "ExplorerBar")
            {
                value = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyExplorerBarValues[this.currentFocus.Index];
            }
            else if (this.currentFocus.Type == "NavigationBar")
            {
                value = WinSkattMainClass.WinSkattMain.Instance.ThemeManager.ResourceKeyNavigationBarValues[this.currentFocus.Index];
            }

            if (value != null
                && value is System.Windows.Media.LinearGradientBrush)
            {
                System.Windows.Media.LinearGradientBrush brush = value as System.Windows.Media.LinearGradientBrush;
                this.SolidColor.IsEnabled = false;
                this.RadialColor1.IsEnabled = false;
                this.RadialColor2.IsEnabled = false;
                this.RadioButtonLinear.IsChecked = true;
                this.LinearColor3.IsChecked = false;
                LinearColor_StartPointX = brush.StartPoint.X;
                LinearColor_StartPointY = brush.StartPoint.Y;
                LinearColor_EndPointX = brush.EndPoint.X;
                LinearColor_EndPointY = brush.EndPoint.Y;
                LinearColor_Opacity = brush.Opacity;
                if (brush.GradientStops.Count == 2)
                {
                    System.Windows.Vector vectorEnd = new System.Windows.Vector(brush.EndPoint.X - brush.StartPoint.X, brush.EndPoint.Y - brush.StartPoint.Y);
                    System.Windows.Vector vectorRightHorizontal = new System.Windows.Vector(1, 0);
                    double angle = System.Windows.Vector.AngleBetween(vectorRightHorizontal, vectorEnd);
                    this.LinearColorAngle.Text = angle.ToString();
                    this.LinearColor1_Offset = brush.GradientStops[0].Offset;
                    this.LinearColor2_Offset = brush.GradientStops[1].Offset;
                    this.LinearColor1.Value = brush.GradientStops[0].Color;
                    this.LinearColor2.Value = brush.GradientStops[1].Color;
                }
                else if (brush.GradientStops.Count == 3)
                {
                    System.Windows.Vector vectorEnd = new System.Windows.Vector(brush.EndPoint.X - brush.StartPoint.X, brush.EndPoint.Y - brush.StartPoint.Y);
                    System.Windows.Vector vectorRightHorizontal = new System.Windows.Vector(1, 0);
                    double angle = System.Windows.Vector.AngleBetween(vectorRightHorizontal, vectorEnd);
                    this.LinearColorAngle.Text = angle.ToString();
                    this.LinearColor1_Offset = brush.GradientStops[0].Offset;
                    this.LinearColor2_Offset = brush.GradientStops[1].Offset;
                    this.LinearColor3_Offset = brush.GradientStops[2].Offset;
                    this.LinearColor1.Value = brush.GradientStops[0].Color;
                    this.LinearColor2.Value = brush.GradientStops[1].Color;
                    this.LinearColor3.Value = brush.GradientStops[2].Color;
                }
                else
                {
                    System.Windows.Vector vectorEnd = new System.Windows.Vector(brush.EndPoint.X - brush.StartPoint.X, brush.EndPoint.Y - brush.StartPoint.Y);
                    System.Windows.Vector vectorRightHorizontal = new System.Windows.Vector(1, 0);
                    double angle = System.Windows.Vector.AngleBetween(vectorRightHorizontal, vectorEnd);
                    this.LinearColorAngle.Text = angle.ToString();
                    this.LinearColor1_Offset = brush.GradientStops[0].Offset;
                    this.LinearColor2_Offset = brush.GradientStops[1].Offset;
                    this.LinearColor3_Offset = brush.GradientStops[2].Offset;
                    this.LinearColor1.Value = brush.GradientStops[0].Color;
                    this.LinearColor2.Value = brush.GradientStops[1].Color;
                    this.LinearColor3.Value = brush.GradientStops[2].Color;
                    this.LinearColorCanvas.Background = brush;
                    this.LinearColor3.IsEnabled = true;
                    CoreSharedResources.Dialogs.QuickMessage.Show("Nyckeln innehåller mer variabler än vad man kan ändra (Linear)", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                }
                
            }
            else if (value != null
                && value is System.Windows.Media.RadialGradientBrush)
            {
                System.Windows.Media.RadialGradientBrush brush = value as System.Windows.Media.RadialGradientBrush;
                this.SolidColor.IsEnabled = false;
                this.LinearColor1.IsEnabled = false;
                this.LinearColor2.IsEnabled = false;
                this.LinearColor3.IsEnabled = false;
                this.LinearColorAngle.IsEnabled = false;
                this.RadioButtonRadial.IsChecked = true;
                this.RadialColor_GradientOriginX = brush.GradientOrigin.X;
                this.RadialColor_GradientOriginY = brush.GradientOrigin.Y;
                this.RadialColor_Opacity = brush.Opacity;
                this.RadialColor_RadiusX = brush.RadiusX;
                this.RadialColor_RadiusY = brush.RadiusY;

                if (brush.GradientStops.Count == 2)
                {
                    this.RadialColor1_Offset = brush.GradientStops[0].Offset;
                    this.RadialColor2_Offset = brush.GradientStops[1].Offset;
                    this.RadialColor1.Value = brush.GradientStops[0].Color;
                    this.RadialColor2.Value = brush.GradientStops[1].Color;
                }
                else
                {
                    this.RadialColor1_Offset = brush.GradientStops[0].Offset;
                    this.RadialColor2_Offset = brush.GradientStops[1].Offset;
                    this.RadialColor1.Value = brush.GradientStops[0].Color;
                    this.RadialColor2.Value = brush.GradientStops[1].Color;

                    this.RadialColorCanvas.Background = brush;
                    CoreSharedResources.Dialogs.QuickMessage.Show("Nyckeln innehåller mer variabler än vad man kan ändra (Radial)", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
                }
            }
            else if (value != null
                && value is System.Windows.Media.SolidColorBrush)
            {
                System.Windows.Media.SolidColorBrush brush = value as System.Windows.Media.SolidColorBrush;
                this.LinearColor1.IsEnabled = false;
                this.LinearColor2.IsEnabled = false;
                this.LinearColor3.IsEnabled = false;
                this.LinearColorAngle.IsEnabled = false;
                this.RadialColor1.IsEnabled = false;
                this.RadialColor2.IsEnabled = false;
                this.RadioButtonSolid.IsChecked = true;
                this.SolidColor.Value = brush.Color;
            }
            else if (value == null)
            {
                this.LinearColor1.IsEnabled = false;
                this.LinearColor2.IsEnabled = false;
                this.LinearColor3.IsEnabled = false;
                this.LinearColorAngle.IsEnabled = false;
                this.RadialColor1.IsEnabled = false;
                this.RadialColor2.IsEnabled = false;
                this.RadioButtonSolid.IsChecked = true;
                this.SolidColor.Value = null;
            }
            else
            {
                CoreSharedResources.Dialogs.QuickMessage.Show("Nyckeln har ett värde av en oidentifierad typ", CoreSharedResources.Dialogs.QuickMessage.Image.Warning);
            }
            IsInitializing = false;
        }
    }
}
