/*
 * Holds theme state for the application's Actipro-themed controls: the available theme names,
 * per-area lists of resource keys, names and values, and custom resource dictionaries. The
 * constructor fills AvailableThemes from the Actipro theme manager, puts the custom dictionary's
 * name at the front, then runs three setup steps in a fixed order. Two private helpers look up a
 * ComponentResourceKey by its ResourceId text and flatten a dictionary tree into one list.
 */
using CoreCommonTypes;
using CoreInfo;
using CoreMain;
using CoreSharedResources;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace WinSkattMainClass {
    public partial class WinSkattMain : MainCore {
        public partial class CThemeManager {
            public int CurrentTheme = 0;
            public List<object> ResourceKeyRibbonValues = new List<object>();
            public List<object> ResourceKeyExplorerBarValues = new List<object>();
            public List<object> ResourceKeyNavigationBarValues = new List<object>();
            public List<object> ResourceKeyWizardValues = new List<object>();
            public List<ResourceKey> ResourceKeysRibbon = new List<ResourceKey>();
            public List<ResourceKey> ResourceKeysExplorerBar = new List<ResourceKey>();
            public List<ResourceKey> ResourceKeysNavigationBar = new List<ResourceKey>();
            public List<ResourceKey> ResourceKeysWizard = new List<ResourceKey>();
            public List<string> ResourceKeyRibbonNames = new List<string>();
            public List<string> ResourceKeyExplorerBarNames = new List<string>();
            public List<string> ResourceKeyNavigationBarNames = new List<string>();
            public List<string> ResourceKeyWizardNames = new List<string>();
            public List<ResourceDictionary> CustomResourceDictionaryList = new List<ResourceDictionary>();
            private string CustomDictionaryName = "Office2007Black";
            public List<string> AvailableThemes = new List<string>();

            public CThemeManager() {
                string[] themes = ActiproSoftware.Windows.Themes.ThemeManager.GetThemes();
                for (int i = 0; i < themes.Length; i++) {
                    AvailableThemes.Add(themes[i]);
                }
                // The first theme whose name contains CustomDictionaryName is removed and the bare
                // name is put at index 0: A, Office2007Black.X, B becomes Office2007Black, A, B.
                for (int i = 0; i < AvailableThemes.Count; i++) {
                    if (AvailableThemes[i].Contains(CustomDictionaryName)) {
                        AvailableThemes.RemoveAt(i);
                        AvailableThemes.Insert(0, CustomDictionaryName);
                        break;
                    }
                }
                // These three steps run in this order, after the theme list is filled.
                SetupCustomDictionaryInformation();
                GetValuesFromCustomDictionary();
                SetupCustomDictionaryFromTextFile();
            }

            /// <summary>
            /// Linear search that treats each key as a ComponentResourceKey and returns the first
            /// whose ResourceId text equals name, or null when none does.
            /// </summary>
            private ResourceKey GetResourceKey(string name, List<ResourceKey> resourceKeyList) {
                for (int i = 0; i < resourceKeyList.Count; i++) {
                    ComponentResourceKey componentResourceKey = resourceKeyList[i] as ComponentResourceKey;
                    if (componentResourceKey.ResourceId.ToString() == name) {
                        return resourceKeyList[i];
                    }
                }
                return null;
            }

            /// <summary>
            /// Depth-first walk that adds each dictionary before its merged dictionaries, so a root
            /// R merging A and B, where A merges C, gives R, A, C, B. Results are appended to the
            /// caller's list, which is not cleared first.
            /// </summary>
            private void GetAllResourceDictionaries(ResourceDictionary resourceDictionary, List<ResourceDictionary> resourceDictionaryList) {
                resourceDictionaryList.Add(resourceDictionary);
                for (int i = 0; i < resourceDictionary.MergedDictionaries.Count; i++) {
                    GetAllResourceDictionaries(resourceDictionary.MergedDictionaries[i], resourceDictionaryList);
                }
            }
        }
    }
}
