/*
 * Holds part of the theme manager, an account-number matcher, the declaration-type enumeration and
 * a set of table-name constants. For each of four control families (Ribbon, Wizard, ExplorerBar,
 * NavigationBar), the theme manager keeps three parallel lists of resource keys, names and brush
 * values that share one index. Brush values are gathered from the custom dictionaries and written
 * one per line to ThemeVariables.txt. They are later read back into both the value lists and
 * CustomResourceDictionaryList, which is indexed 0 to 3 in that same family order. BrushToString
 * and StringToBrush are the two halves of the line format. AccountTester checks an account string
 * against a comma-separated list of single accounts and ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using CoreMain;
using CoreFormModel;
using CoreCommonTypes;
using CoreTableModel;
using CoreEventManager;
using CoreWarningManager;
using CorePrintEngine;
using CoreConversionManager;
using CoreFileSerializer;
using CoreDataBase;
using ActiproSoftware.Windows.Themes;



using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Themes;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Wizard;
using ActiproSoftware.Windows.Controls.Wizard.Themes;
using System.Windows.Resources;
using System.IO;
using System.IO.Packaging;
using CoreImportExport;
using System.Windows.Media.Animation;
using System.Collections;

using CommonWinSkattFunctions;
namespace WinSkattMainClass
{
    public partial class WinSkattMain : CoreMain.MainCore
    {
        #region ThemeManager

        public partial class CThemeManager
        {
            /// <summary>
            /// Fills still-empty slots in the four value lists, visiting each custom dictionary and
            /// every dictionary that GetAllResourceDictionaries adds to the list passed in.
            /// </summary>
            private void GetValuesFromCustomDictionary()
            {
                for (int i = 0; i < CustomResourceDictionaryList.Count; i++)
                {
                    ResourceDictionary dictionary = CustomResourceDictionaryList[i];
                    List<ResourceDictionary> mergedDictionaries = new List<ResourceDictionary>();
                    GetAllResourceDictionaries(dictionary, mergedDictionaries);
                    for (int j = 0; j < mergedDictionaries.Count; j++)
                    {
                        ResourceDictionary rd = mergedDictionaries[j];
                        IEnumerator it = rd.Keys.GetEnumerator();
                        it.Reset();

                        while (it.MoveNext())
                        {
                            object dictionaryKey = it.Current;
                            // Keys that are not ResourceKey objects, such as plain strings, are
                            // skipped.
                            if (dictionaryKey is ResourceKey)
                            {
                                ResourceKey rk = dictionaryKey as ResourceKey;
                                ComponentResourceKey crd = dictionaryKey as ComponentResourceKey;

                                List<object> resourceKeyValueList = null;
                                List<ResourceKey> resourceKeyList = null;

                                // The family is chosen from the name of the module that defines
                                // the key, tested in this order. A name containing both "Ribbon"
                                // and "Wizard" counts as Ribbon, and keys from any other module
                                // are skipped.
                                if (rk.Assembly.ManifestModule.Name.Contains("Ribbon"))
                                {
                                    resourceKeyValueList = ResourceKeyRibbonValues;
                                    resourceKeyList = ResourceKeysRibbon;
                                }
                                else if (rk.Assembly.ManifestModule.Name.Contains("Explorer"))
                                {
                                    resourceKeyValueList = ResourceKeyExplorerBarValues;
                                    resourceKeyList = ResourceKeysExplorerBar;
                                }
                                else if (rk.Assembly.ManifestModule.Name.Contains("Navigation"))
                                {
                                    resourceKeyValueList = ResourceKeyNavigationBarValues;
                                    resourceKeyList = ResourceKeysNavigationBar;
                                }
                                else if (rk.Assembly.ManifestModule.Name.Contains("Wizard"))
                                {
                                    resourceKeyValueList = ResourceKeyWizardValues;
                                    resourceKeyList = ResourceKeysWizard;
                                }

                                if (resourceKeyValueList != null && resourceKeyList != null)
                                {
                                    // The match is made through the ResourceId text and
                                    // GetResourceKey over the family's key list, not by comparing
                                    // the key objects.
                                    string key = crd.ResourceId.ToString();

                                    ResourceKey rkToFind = GetResourceKey(key, resourceKeyList);
                                    if (rkToFind != null)
                                    {
                                        int keyIndex = resourceKeyList.IndexOf(rkToFind);
                                        // Only an empty slot is filled, so when several
                                        // dictionaries define the same key, the first one visited
                                        // keeps its value.
                                        if (resourceKeyValueList[keyIndex] == null)
                                        {
                                            resourceKeyValueList[keyIndex] = rd[dictionaryKey];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            public void SaveCustomDictionaryToTextFile()
            {
                // The file is overwritten, not appended to. It is written in ISO-8859-1, the same
                // encoding the reader uses, in which the '¤' separator is a single byte.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(WinSkattMain.instance.ApplicationPath + "\\Resources\\Textfiles\\ThemeVariables.txt", false, Encoding.GetEncoding("ISO-8859-1"));

                List<List<ResourceKey>> resourceKeysCollectionList = new List<List<ResourceKey>>();
                List<List<string>> resourceKeyNameList = new List<List<string>>();
                List<List<object>> resourceKeyValueList = new List<List<object>>();

                resourceKeysCollectionList.Add(ResourceKeysRibbon);
                resourceKeyNameList.Add(ResourceKeyRibbonNames);
                resourceKeyValueList.Add(ResourceKeyRibbonValues);

                resourceKeysCollectionList.Add(ResourceKeysWizard);
                resourceKeyNameList.Add(ResourceKeyWizardNames);
                resourceKeyValueList.Add(ResourceKeyWizardValues);

                resourceKeysCollectionList.Add(ResourceKeysExplorerBar);
                resourceKeyNameList.Add(ResourceKeyExplorerBarNames);
                resourceKeyValueList.Add(ResourceKeyExplorerBarValues);

                resourceKeysCollectionList.Add(ResourceKeysNavigationBar);
                resourceKeyNameList.Add(ResourceKeyNavigationBarNames);
                resourceKeyValueList.Add(ResourceKeyNavigationBarValues);

                // The position j gives the type word written on each line. The Add calls above
                // must therefore stay in the order Ribbon, Wizard, ExplorerBar, NavigationBar.
                // That is also the index order SetupCustomDictionaryFromTextFile uses for
                // CustomResourceDictionaryList.
                for (int j = 0; j < resourceKeysCollectionList.Count; j++)
                {
                    List<ResourceKey> resourceKeys = resourceKeysCollectionList[j];
                    List<string> resourceKeyNames = resourceKeyNameList[j];
                    List<object> resourceKeyValues = resourceKeyValueList[j];

                    // Names and values are read at each key's index, so each family's name and
                    // value lists must be at least as long as its key list.
                    for (int i = 0; i < resourceKeys.Count; i++)
                    {
                        ResourceKey resourceKey = resourceKeys[i];
                        string resourceKeyName = resourceKeyNames[i];
                        object resourceKeyValue = resourceKeyValues[i];
                        string type = "";
                        if (j == 0) type = "Ribbon";
                        else if (j == 1) type = "Wizard";
                        else if (j == 2) type = "ExplorerBar";
                        else if (j == 3) type = "NavigationBar";
                        // A line looks like Ribbon¤name¤SolidColorBrush-255@0@0@255. A null value
                        // is written as an empty third field.
                        sw.WriteLine(type + "¤" + resourceKeyName + "¤" + BrushToString(resourceKeyValue));
                    }
                }

                resourceKeysCollectionList.Clear();
                resourceKeyNameList.Clear();
                resourceKeyValueList.Clear();

                sw.Close();
            }

            public void SetupCustomDictionaryFromTextFile()
            {
                // If the file cannot be opened, for example because it does not exist yet, the
                // method returns and leaves the theme unchanged.
                TextReader tr = null;
                try
                {
                    tr = new StreamReader(WinSkattMain.instance.ApplicationPath + "\\Resources\\Textfiles\\ThemeVariables.txt", Encoding.GetEncoding("ISO-8859-1"));
                }
                catch
                {
                    tr = null;
                }
                if (tr == null)
                {
                    return;
                }

                string txtLine = tr.ReadLine();
                while (txtLine != null)
                {
                    // Each line must hold at least three '¤'-separated fields. A line whose type
                    // word or name is not in the matching list sets nothing, because id stays -1.
                    string[] args = txtLine.Split(new char[] { '¤' });
                    string type = args[0];
                    string resourceKeyName = args[1];
                    // An empty or unrecognised brush text gives null, which is then stored like
                    // any other value.
                    object resourceKeyBrush = StringToBrush(args[2]);

                    ResourceKey rKey = null;
                    int id = -1;
                    if (type == "Ribbon" && ResourceKeyRibbonNames.Contains(resourceKeyName))
                    {
                        int t = ResourceKeyRibbonNames.IndexOf(resourceKeyName);
                        rKey = ResourceKeysRibbon[t];
                        id = 0;
                        ResourceKeyRibbonValues[t] = resourceKeyBrush;
                    }
                    if (type == "Wizard" && ResourceKeyWizardNames.Contains(resourceKeyName))
                    {
                        int t = ResourceKeyWizardNames.IndexOf(resourceKeyName);
                        rKey = ResourceKeysWizard[t];
                        id = 1;
                        ResourceKeyWizardValues[t] = resourceKeyBrush;
                    }
                    if (type == "ExplorerBar" && ResourceKeyExplorerBarNames.Contains(resourceKeyName))
                    {
                        int t = ResourceKeyExplorerBarNames.IndexOf(resourceKeyName);
                        rKey = ResourceKeysExplorerBar[t];
                        id = 2;
                        ResourceKeyExplorerBarValues[t] = resourceKeyBrush;
                    }
                    if (type == "NavigationBar" && ResourceKeyNavigationBarNames.Contains(resourceKeyName))
                    {
                        int t = ResourceKeyNavigationBarNames.IndexOf(resourceKeyName);
                        rKey = ResourceKeysNavigationBar[t];
                        id = 3;
                        ResourceKeyNavigationBarValues[t] = resourceKeyBrush;
                    }

                    if (id != -1)
                    {
                        // Removing first lets Add replace an entry that is already there, because
                        // ResourceDictionary.Add throws on a key it already holds.
                        CustomResourceDictionaryList[id].Remove(rKey);
                        CustomResourceDictionaryList[id].Add(rKey, resourceKeyBrush);
                    }
                    txtLine = tr.ReadLine();
                }
                tr.Close();
            }

            /// <summary>
            /// Reverses BrushToString. Field 0 names the brush type and the remaining fields are
            /// read by position, so the field orders of the two methods must match. Numbers are
            /// parsed with the current culture, the same one ToString used when writing.
            /// </summary>
            private object StringToBrush(string brushText)
            {
                string[] args = SplitBrushFields(brushText);
                if (args[0] == "SolidColorBrush")
                {
                    SolidColorBrush scb = new SolidColorBrush();
                    scb.Color = StringToColor(args[1]);
                    return scb;
                }
                else if (args[0] == "LinearGradientBrush")
                {
                    LinearGradientBrush lgb = new LinearGradientBrush();
                    double startPointX = Double.Parse(args[1]);
                    double startPointY = Double.Parse(args[2]);
                    double endPointX = Double.Parse(args[3]);
                    double endPointY = Double.Parse(args[4]);
                    double opacity = Double.Parse(args[5]);

                    lgb.StartPoint = new Point(startPointX, startPointY);
                    lgb.EndPoint = new Point(endPointX, endPointY);
                    lgb.Opacity = opacity;

                    // Stops are separated by '&' and each one is color#offset. For example,
                    // 255@255@255@255#0&0@0@0@255#1 is white at 0 and black at 1.
                    string[] stops = args[6].Split('&');
                    foreach (string stop in stops)
                    {
                        string[] stopArgs = stop.Split('#');
                        GradientStop gradientStop = new GradientStop();
                        Color col = StringToColor(stopArgs[0]);
                        double offset = Double.Parse(stopArgs[1]);
                        gradientStop.Color = col;
                        gradientStop.Offset = offset;
                        lgb.GradientStops.Add(gradientStop);
                    }
                    return lgb;
                }
                else if (args[0] == "RadialGradientBrush")
                {
                    RadialGradientBrush rgb = new RadialGradientBrush();
                    double gradOriginX = Double.Parse(args[1]);
                    double gradOriginY = Double.Parse(args[2]);
                    double opacity = Double.Parse(args[3]);
                    double radiusX = Double.Parse(args[4]);
                    double radiusY = Double.Parse(args[5]);
                    rgb.GradientOrigin = new Point(gradOriginX, gradOriginY);
                    rgb.Opacity = opacity;
                    rgb.RadiusX = radiusX;
                    rgb.RadiusY = radiusY;


                    string[] stops = args[6].Split('&');
                    foreach (string stop in stops)
                    {
                        string[] stopArgs = stop.Split('#');
                        GradientStop gradientStop = new GradientStop();
                        Color col = StringToColor(stopArgs[0]);
                        double offset = Double.Parse(stopArgs[1]);
                        gradientStop.Color = col;
                        gradientStop.Offset = offset;
                        rgb.GradientStops.Add(gradientStop);

                    }
                    return rgb;
                }

                return null;
            }

            /// <summary>
            /// Splits on '-' but keeps a '-' that belongs to a number, that is one after another
            /// '-', after an exponent mark or after the '#' before a stop offset.
            /// </summary>
            private static string[] SplitBrushFields(string brushText)
            {
                // For RadialGradientBrush-0.5--0.25-1, the parts are RadialGradientBrush, 0.5, an
                // empty part, 0.25 and 1. The empty part is kept as its own field, and 0.25 then
                // joins it as -0.25. Likewise 1E and 05 join back into 1E-05.
                string[] parts = brushText.Split('-');
                List<string> fields = new List<string>();
                fields.Add(parts[0]);
                for (int i = 1; i < parts.Length; i++)
                {
                    // While only the type name is in the list, nothing is joined. A '-' straight
                    // after the type name therefore starts an empty field that the next part then
                    // joins.
                    string last = fields.Count > 1 ? fields[fields.Count - 1] : null;
                    if (last != null && (last.Length == 0 || "Ee#".IndexOf(last[last.Length - 1]) >= 0))
                    {
                        fields[fields.Count - 1] = last + "-" + parts[i];
                    }
                    else
                    {
                        fields.Add(parts[i]);
                    }
                }
                return fields.ToArray();
            }

            /// <summary>
            /// Writes the brush type followed by '-'-separated fields in the order StringToBrush
            /// reads them. A null brush, or any type other than the three handled, gives an empty
            /// string, which reads back as null.
            /// </summary>
            private string BrushToString(object brush)
            {
                if (brush == null)
                {
                    return "";
                }
                if (brush is LinearGradientBrush)
                {
                    LinearGradientBrush lGB = brush as LinearGradientBrush;
                    string retVal = "LinearGradientBrush-";
                    retVal += lGB.StartPoint.X.ToString() + "-";
                    retVal += lGB.StartPoint.Y.ToString() + "-";
                    retVal += lGB.EndPoint.X.ToString() + "-";
                    retVal += lGB.EndPoint.Y.ToString() + "-";
                    retVal += lGB.Opacity.ToString() + "-";
                    for (int i = 0; i < lGB.GradientStops.Count; i++)
                    {
                        retVal += ColorToString(lGB.GradientStops[i].Color);
                        retVal += "#" + lGB.GradientStops[i].Offset;
                        if (i != lGB.GradientStops.Count - 1)
                        {
                            retVal += "&";
                        }
                    }

                    return retVal;
                }
                else if (brush is RadialGradientBrush)
                {
                    RadialGradientBrush rGB = brush as RadialGradientBrush;
                    string retVal = "RadialGradientBrush-";
                    retVal += rGB.GradientOrigin.X.ToString() + "-";
                    retVal += rGB.GradientOrigin.Y.ToString() + "-";
                    retVal += rGB.Opacity.ToString() + "-";
                    retVal += rGB.RadiusX.ToString() + "-";
                    retVal += rGB.RadiusY.ToString() + "-";
                    
                    for (int i = 0; i < rGB.GradientStops.Count; i++)
                    {
                        retVal += ColorToString(rGB.GradientStops[i].Color);
                        retVal += "#" + rGB.GradientStops[i].Offset;
                        if (i != rGB.GradientStops.Count - 1)
                        {
                            retVal += "&";
                        }
                    }

                    return retVal;

                }
                else if (brush is SolidColorBrush)
                {
                    SolidColorBrush sCB = brush as SolidColorBrush;
                    // For opaque red this gives SolidColorBrush-255@0@0@255.
                    return "SolidColorBrush-" + ColorToString(sCB.Color);
                }

                return "";
            }

            private string ColorToString(Color color)
            {
                // Components are written as R, G, B, A, the order in which StringToColor parses
                // them back.
                return color.R.ToString() + "@" + color.G.ToString() + "@" + color.B.ToString() + "@" + color.A.ToString();
            }

            private Color StringToColor(string colorText)
            {
                string[] args = colorText.Split('@');
                // Each component must parse as a byte, so text outside 0 to 255, or fewer than
                // four '@'-separated parts, throws.
                return new Color() { R = byte.Parse(args[0]), G = byte.Parse(args[1]), B = byte.Parse(args[2]), A = byte.Parse(args[3]) };
            }

            public void SetTheme(DependencyObject target)
            {
                // Applies the entry of AvailableThemes at CurrentTheme to the given element
                // through Actipro's ThemeManager.
                ActiproSoftware.Windows.Themes.ThemeManager.SetTheme(target, AvailableThemes[CurrentTheme]);
            }
        }

        #endregion

        #region AccountTester

        public class AccountTester
        {
            /// <summary>
            /// Only the first character is checked: "3010" gives true and "1930" gives false. An
            /// empty string gives false, but a first character that is not a digit makes int.Parse
            /// throw.
            /// </summary>
            public static bool IsAccountRR(string accountToTest)
            {
                if (accountToTest == "")
                {
                    return false;
                }
                if (int.Parse(accountToTest.Substring(0, 1)) >= 3)
                {
                    return true;
                }
                return false;
            }
            public static bool IsAccountInAccounts(string accountToTest, string accounts)
            {
                // Spaces are removed from both strings first, so "1910 - 1930, 2440" is read as
                // the entries 1910-1930 and 2440. The method returns true at the first entry that
                // matches.
                accountToTest = accountToTest.Replace(" ", "");
                accounts = accounts.Replace(" ", "");

                List<string> accountsList = new List<string>();
                if (accounts.Contains(","))
                {
                    string[] split = accounts.Split(new char[] { ',' });
                    for (int i = 0; i < split.Length; i++)
                    {
                        accountsList.Add(split[i]);
                    }
                }
                else
                {
                    accountsList.Add(accounts);
                }
                
                for (int i = 0; i < accountsList.Count; i++)
                {
                    if (Internal_IsAccountInAccounts(accountToTest, accountsList[i]))
                    {
                        accountsList.Clear();
                        return true;
                    }
                }

                accountsList.Clear();
                return false;
            }

            /// <summary>
            /// An entry is either a single account, which must match exactly, or a low-high range.
            /// An empty account or entry, such as one left by a trailing comma, never matches.
            /// </summary>
            public static bool Internal_IsAccountInAccounts(string accountToTest, string accounts)
            {
                if (accountToTest == "" || accounts == "")
                {
                    return false;
                }
                if (accounts.Contains("-"))
                {
                    string[] split = accounts.Split(new char[] { '-' });
                    // Ranges are compared as text, so lengths are checked first. With 1910-1930,
                    // "19200" would sort between the ends but is rejected as longer than 1930, and
                    // "195" is rejected as shorter than 1910.
                    if (split[1].Length < accountToTest.Length)
                    {
                        return false;
                    }
                    if (accountToTest.Length < split[0].Length)
                    {
                        return false;
                    }
                    List<string> l = new List<string>();
                    l.Add(split[0]);
                    l.Add(split[1]); l.Add(accountToTest);
                    // After sorting the three strings, the account is in range when it lands in
                    // the middle. For 1910-1930 and 1920 the order is 1910, 1920, 1930. An account
                    // equal to either end also ends up in the middle, so both ends are included.
                    l.Sort(delegate(string first, string second)
                    {
                        return first.CompareTo(second);

                    });
                    
                    return l[1] == accountToTest;
                }
                if (accounts == accountToTest)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        // Klass uppdelat i partial-klasser för bättre översikt
        

        /// <summary>
        /// The declaring types, named in the files both by code (P1 individual, INK1; P2 company,
        /// INK2; P3 foundation/association, INK3; P4 trading partnership, INK4) and by the longer
        /// names the menus switch on, which follow the same order.
        /// </summary>
        public enum DeclarationType : int { None, P1, P2, P3, P4,
            /// <summary>
            /// Each long name is an alias with the same underlying value as its short one, so
            /// DeclarationPartnership and P2 are both 2 and compare equal. Turning such a value
            /// into a string may give either name.
            /// </summary>
            Unknown = None, DeclarationIndividual = P1, DeclarationPartnership = P2, DeclarationEstate = P3, DeclarationTrust = P4 };

        /// <summary>
        /// Each constant's value spells out its own identifier.
        /// </summary>
        public static class Table
        {
            public const string SruKontroll = "SruKontroll";
            public const string SruIndelning = "SruIndelning";
            public const string Berakningshjalp = "Berakningshjalp";
            public const string Vardepapper = "Vardepapper";
            public const string Transaktioner = "Transaktioner";
            public const string Depa = "Depa";
            public const string TransaktionerHistorik = "TransaktionerHistorik";
            public const string SelvatoForandring = "SelvatoForandring";
            public const string SelvatoUttagenUtdelning = "SelvatoUttagenUtdelning";
            public const string SelvatoLoneunderlag = "SelvatoLoneunderlag";
            public const string SelvatoIndexUppraknat = "SelvatoIndexUppraknat";
            public const string SelvatoUtdelningsBerakning = "SelvatoUtdelningsBerakning";
            public const string SelvatoBesk93 = "SelvatoBesk93";
        };
    }
}
