/*
 * Draws thin temporary horizontal lines over text boxes on a form canvas when a pair-of-fields
 * condition holds. Setup first clears old lines, then walks every control under the root. It asks
 * AddLineElement whether each one needs a line and adds a Path sized from the box or from its
 * measured text. The last active form, root and page are kept in shared static fields for the
 * focus handlers: gaining focus removes that box's own line, and losing focus rebuilds all lines
 * through Setup. Clear finds the lines again by their Tag and Name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using CoreFormModel;
using CoreMain;
using CoreMainForm;
using CoreCommonTypes;
using CoreSharedResources;
using CoreEventManager;
using CoreFileSerializer;
using Page = CoreFormModel.Page;

namespace WinSkattMainClass {
    public partial class WinSkattMain : MainCore {

        public partial class CCrossOverLineUIElementManager {
            /// <summary>
            /// Only an object whose exact runtime type is TextBox and whose Name is not empty
            /// qualifies; its control number comes from the name split on underscores. The scan
            /// checks each condition pair whose first entry is this control and whose two fields
            /// both have text on the page. Equal numbers reset the second field and the scan goes
            /// on; unequal numbers end it with true.
            /// </summary>
            private static bool AddLineElement(object obj, Page page) {
                if (obj == null || obj.GetType()!=typeof(TextBox)) {
                    return false;
                }

                TextBox textBox = obj as TextBox;
                if (textBox.Name=="") {
                    return false;
                }
                List<long[]> crossOverLineConditionList = GetList();
                long controlNo = WinSkattMain.Instance.AnyForm.GetControlNo(textBox.Name.Split('_'));
                for (int i = 0; i < crossOverLineConditionList.Count; i++) {
                    string field1Text = GetText(crossOverLineConditionList[i][0], page);
                    string field2Text = GetText(crossOverLineConditionList[i][1], page);
                    if (crossOverLineConditionList[i][0] == controlNo && field1Text != "" && field2Text != "") {
                        double field1Value = 0;
                        double field2Value = 0;
                        // A failed parse leaves 0, so two fields with unparseable text such as
                        // "abc" and "x" count as equal and take the reset branch.
                        double.TryParse(field1Text, out field1Value);
                        double.TryParse(field2Text, out field2Value);
                        if (field1Value == field2Value) {
                            Reset(crossOverLineConditionList[i][1], page);
                        } else {
                            crossOverLineConditionList.Clear();
                            return true;
                        }
                    }
                }
                crossOverLineConditionList.Clear();
                return false;
            }

            /// <summary>
            /// Builds an unattached TextBlock holding the page text for the same control number,
            /// with the text box's font and alignment, so measuring it gives the width that text
            /// takes up. Anything that is not exactly a TextBox gives null.
            /// </summary>
            public static object GetTemporaryElement(object template, Page page) {
                if (template.GetType()==typeof(TextBox)) {
                    TextBox sourceTextBox = template as TextBox;
                    TextBlock tempTextBlock = new TextBlock();
                    long controlNo = WinSkattMain.Instance.AnyForm.GetControlNo((template as FrameworkElement).Name.Split('_'));
                    tempTextBlock.Text = GetText(controlNo, page);
                    tempTextBlock.FontSize = sourceTextBox.FontSize;
                    tempTextBlock.FontStretch = sourceTextBox.FontStretch;
                    tempTextBlock.FontFamily = sourceTextBox.FontFamily;
                    tempTextBlock.FontStyle = sourceTextBox.FontStyle;
                    tempTextBlock.FontWeight = sourceTextBox.FontWeight;
                    tempTextBlock.TextAlignment = sourceTextBox.TextAlignment;
                    tempTextBlock.HorizontalAlignment = sourceTextBox.HorizontalAlignment;
                    tempTextBlock.VerticalAlignment = sourceTextBox.VerticalAlignment;
                    return tempTextBlock;
                }
                return null;
            }

            /// <summary>
            /// Acts only when the focused box is found by name in the canvas last stored by Setup,
            /// and removes only this box's line by its name plus the suffix Setup gives it.
            /// </summary>
            public static void Element_GotFocus(object sender, EventArgs e) {
                TextBox textBox = sender as TextBox;
                if (lastRootUsed is Canvas && (lastRootUsed as Canvas).FindName(textBox.Name) != null) {
                    // Remove the temporary line for the next UIElement
                    Clear(lastRootUsed, textBox.Name + "_TemporaryLine");
                }
            }

            /// <summary>
            /// Rebuilds every line on the stored canvas, so this box's line comes back only if its
            /// condition still holds with the edited text.
            /// </summary>
            public static void Element_LostFocus(object sender, EventArgs e) {
                TextBox textBox = sender as TextBox;
                if (lastRootUsed is Canvas && (lastRootUsed as Canvas).FindName(textBox.Name) != null) {
                    Setup(lastFormUsed, lastRootUsed, lastpageUsed);
                }
            }

            public static void Setup(MainForm formToSetup, object root, Page page, bool print=false) {
                // Old lines go first, so running Setup again does not stack a second line on a
                // box.
                Clear(root);
                // Only the active form is stored for the focus handlers; other forms still get
                // lines but leave the stored state as it was.
                if (formToSetup != null && formToSetup == WinSkattMain.Instance.ActiveForm) {
                    lastFormUsed = formToSetup;
                    lastRootUsed = root;
                    lastpageUsed = page;
                }

                List<object> objList = new List<object>();
                GetAllControls(root, ref objList);
                for (int i = 0; i < objList.Count; i++) {
                    if (AddLineElement(objList[i], page)) {
                        FrameworkElement frameworkElement = objList[i] as FrameworkElement;
                        // Removing before adding keeps one subscription per handler when Setup
                        // runs many times over the same boxes.
                        frameworkElement.GotFocus -= Element_GotFocus;
                        frameworkElement.GotFocus += Element_GotFocus;
                        frameworkElement.LostFocus -= Element_LostFocus;
                        frameworkElement.LostFocus += Element_LostFocus;

                        Path path = new Path();
                        // With Stretch.Fill this segment is scaled to the Width and Height set
                        // below, so only its horizontal shape matters; Height equals the 0.5
                        // stroke, giving a hairline.
                        path.Data = System.Windows.Media.Geometry.Parse("M118.33333,81.333333 L193.00298,81.333333");
                        path.Stretch = Stretch.Fill;
                        path.Stroke = Brushes.Black;
                        path.StrokeThickness = 0.5;
                        path.Height = path.StrokeThickness;
                        // The line ignores mouse and focus, so clicks reach the text box beneath
                        // it.
                        path.IsHitTestVisible = false;
                        path.Focusable = false;
                        // Clear finds all lines by this Tag, and the focus handler finds one box's
                        // line by this Name.
                        path.Tag = "TemporaryLine";
                        path.Name = frameworkElement.Name + "_TemporaryLine";

                        frameworkElement.UpdateLayout();
                        frameworkElement.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        Size size = frameworkElement.DesiredSize;

                        double elementLeft = 0;
                        double elementTop = 0;
                        // For print the line spans the box with a 3 unit margin each side: a box
                        // at left 50 and width 100 gives a line starting at 53, 94 wide, at half
                        // the box height.
                        if (print) {
                            elementLeft = Canvas.GetLeft(frameworkElement) + 3;
                            elementTop = Canvas.GetTop(frameworkElement) + size.Height * 0.5;
                            path.Width = size.Width - 6;
                        } else {
                            // On screen the line covers only the text; the TextBlock copy sits in
                            // a throwaway Canvas just long enough to be measured.
                            Canvas viewBox = new Canvas();
                            TextBlock textBlock = GetTemporaryElement(frameworkElement, page) as TextBlock;
                            viewBox.Children.Add(textBlock);

                            textBlock.UpdateLayout();
                            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                            Size txtSize = textBlock.DesiredSize;
                            viewBox.Children.Clear();

                            // Left works out to the box's right edge minus 6 minus the text width:
                            // a box at 50, width 100, with text 20 wide gives left 124 and width
                            // 23, ending 3 short of the edge at 150.
                            elementLeft = Canvas.GetLeft(frameworkElement) + size.Width;
                            elementLeft -= 4.5;
                            elementLeft -= txtSize.Width;
                            elementLeft -= 1.5;
                            elementTop = Canvas.GetTop(frameworkElement) + size.Height * 0.5;
                            path.Width = txtSize.Width + 3;
                        }

                        Canvas.SetLeft(path, elementLeft);
                        Canvas.SetTop(path, elementTop);
                        Panel.SetZIndex(path, int.MaxValue);

                        // Lines are added only to a Canvas root; with any other root none appear,
                        // though the focus handlers are still attached.
                        if (root is Canvas) {
                            (root as Canvas).Children.Add(path);
                        }
                    }
                }
                objList.Clear();
            }

            /// <summary>
            /// Removes each Path whose Tag text is TemporaryLine, or with thisNameOnly set just the
            /// one whose Name matches, from the root canvas's direct children, where Setup puts
            /// them.
            /// </summary>
            public static void Clear(object root, string thisNameOnly=null) {
                List<object> objList = new List<object>();
                GetAllControls(root, ref objList);
                for (int i = 0; i < objList.Count; i++) {
                    if (objList[i] != null && objList[i].GetType() == typeof(Path) && (objList[i] as Path).Tag != null && (objList[i] as Path).Tag.ToString() == "TemporaryLine") {
                        if (thisNameOnly != null) {
                            if ((objList[i] as Path).Name != thisNameOnly) {
                                continue;
                            }

                        }
                        if (root is Canvas) {
                            (root as Canvas).Children.Remove(objList[i] as FrameworkElement);
                        }
                    }
                }
                objList.Clear();
            }
        }
    }
}
