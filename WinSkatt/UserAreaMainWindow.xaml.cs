/*
 * Takes a snapshot of a ribbon's tabs and the groups each one holds, lets a group be taken off the
 * live ribbon, and later rebuilds the ribbon from that snapshot with everything visible again.
 * Callers reach it through one lazily created shared instance, so tabList and ribbonPanel are
 * common to all of them. Initialize must run first, because CollapseGroup and AddTabs both read
 * ribbonPanel. Removing a group changes only the live tab, not the snapshot, which is why AddTabs
 * can restore it.
 */
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;


namespace WinSkatt
{
    public partial class WinSkattMainWindow : ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow
    {
        public class GUIInitializer
        {

            //--------------PATTERN FOR SINGLETON---------------------------------------
            private static GUIInitializer instance = null;
            /// <summary>
            /// Creates the instance on first access and returns that same object on every later
            /// access.
            /// </summary>
            public static GUIInitializer Instance
            {
                get
                {
                    if (instance == null)
                    {
                        instance = new GUIInitializer();
                    }
                    return instance;
                }
            }
            //--------------PATTERN FOR SINGLETON---------------------------------------

            public class Tab
            {
                public ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab tab;
                public List<Group> groupList = new List<Group>();

                /// <summary>
                /// Copies the tab's groups as they are now, so they can be put back after being
                /// removed from the tab.
                /// </summary>
                public Tab(ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab target)
                {
                    this.tab = target;

                    for (int i = 0; i < tab.Items.Count; i++)
                    {
                        groupList.Add(tab.Items[i]);
                    }
                }
            }
            public List<Tab> tabList = new List<Tab>();

            public ActiproSoftware.Windows.Controls.Ribbon.Ribbon ribbonPanel;

            /// <summary>
            /// Clears any earlier snapshot, then records each tab of target with its current
            /// groups.
            /// </summary>
            public void Initialize(ActiproSoftware.Windows.Controls.Ribbon.Ribbon target)
            {
                for (int i = 0; i < tabList.Count; i++)
                {
                    tabList[i].groupList.Clear();
                }

                tabList.Clear();

               

                ribbonPanel = target;

                for (int i = 0; i < ribbonPanel.Tabs.Count; i++)
                {
                    tabList.Add(new Tab(ribbonPanel.Tabs[i]));
                }
            }

            /// <summary>
            /// Removes the group only from the first tab that holds it; groupList still keeps it.
            /// </summary>
            public void CollapseGroup(Group controlToCollapse)
            {
                for (int i = 0; i < ribbonPanel.Tabs.Count; i++)
                {
                    ActiproSoftware.Windows.Controls.Ribbon.Controls.Tab tabToUpdpdate = ribbonPanel.Tabs[i];
                    // Remove returns false when this tab lacks the group, so the search goes on to
                    // the next tab.
                    bool wsasHere = tabToUpdpdate.Items.Remove(controlToCollapse);

                    if (wsasHere == true)
                    {
                        return;
                    }
                }
            }

            /// <summary>
            /// Resets the ribbon to the snapshot: every tab, group and group item is made visible
            /// again.
            /// </summary>
            public void AddTabs()
            {
                ribbonPanel.Tabs.Clear();

                for (int i = 0; i < tabList.Count; i++)
                {
                    Tab tempHolder = tabList[i];
                    // Clearing first keeps a group that was never removed from being added twice.
                    tempHolder.tab.Items.Clear();
                    tempHolder.tab.Visibility = System.Windows.Visibility.Visible;
                    for (int j = 0; j < tempHolder.groupList.Count; j++)
                    {
                        Group tempGroup = tempHolder.groupList[j];

                       
                        tempGroup.Visibility = System.Windows.Visibility.Visible;

                        tempHolder.tab.Items.Add(tempGroup);

                        for (int k = 0; k < tempGroup.Items.Count; k++)
                        {
                            FrameworkElement item = tempGroup.Items[k] as FrameworkElement;

                            item.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }

                // Tabs go back onto the ribbon only after all of their groups have been restored.
                for (int i = 0; i < tabList.Count; i++)
                {
                    ribbonPanel.Tabs.Add(tabList[i].tab);
                }
            }

        }


    }
}
