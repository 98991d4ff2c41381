/*
 * Adds or removes a data provider assembly's components in the Visual Studio toolbox from the
 * command line. Main reads a single argument and calls into the nested installer. The installer
 * finds the Data toolbox tab through the DTE automation object, creating the tab if it is absent.
 * The two install entry points read the assembly folder from the registry, delete any existing Ads
 * entries, then add the assembly as a .NET component, while Uninstall only deletes those entries.
 * Main swallows every exception, so the program ends silently whether or not it succeeded.
 */
using System;
using Microsoft.Win32;
using EnvDTE;

namespace InstHelp {
    class Install {
        #region helper class
        /// <summary>
        /// Holds no state; each public method fetches the tab afresh through
        /// GetActivatedToolBoxDataTab.
        /// </summary>
        private class AdsInstaller {
            private ToolBoxTab GetActivatedToolBoxDataTab() {
                DTE dte = null;
                // Creates the automation object from its ProgID, and falls back to constructing
                // DTEClass directly when that ProgID is not registered.
                System.Type t = System.Type.GetTypeFromProgID("VisualStudio.DTE.7.1");
                if (t != null) {
                    dte = (DTE)System.Activator.CreateInstance(t, true);
                }
                else
                    dte = new EnvDTE.DTEClass();

                if (dte == null)
                    return null;

                // The window fetched by this GUID must be the toolbox, because its Object is cast
                // to ToolBox and any other window would make the cast throw.
                Window window = dte.Windows.Item("{B1E99781-AB81-11D0-B683-00AA00A3EE26}");
                ToolBox tl = (ToolBox)window.Object;
                ToolBoxTabs tbt = tl.ToolBoxTabs;
                ToolBoxTab tabActivated = null;

                // Tabs are read from 1 to Count inclusive, and the first tab whose name is exactly
                // Data is used, with a case-sensitive match.
                for (int i = 1; i <= tbt.Count; i++)
                {
                    if (tbt.Item(i).Name == "Data")
                    {
                        tabActivated = tbt.Item(i);
                        break;
                    }
                }

                if (tabActivated == null)
                    tabActivated = tbt.Add("Data");

                if (tabActivated != null)
                {
                    tabActivated.Activate();
                    // A newly added Data tab is empty, so item 1 is selected only where there is one.
                    if (tabActivated.ToolBoxItems.Count > 0)
                        tabActivated.ToolBoxItems.Item(1).Select();
                    // Every call opens the Properties window, Uninstall included.
                    dte.ExecuteCommand("View.PropertiesWindow", "");
                }
                return tabActivated;
            }

            public void Uninstall()
            {
                ToolBoxTab tabActivated = GetActivatedToolBoxDataTab();
                if (tabActivated == null)
                    return;

                foreach (ToolBoxItem i in tabActivated.ToolBoxItems)
                {
                    switch (i.Name)
                    {
                        case "AdsCommand":
                        case "AdsDataAdapter":
                        case "AdsConnection":
                        case "AdsCommandBuilder":
                            i.Delete();
                            break;
                    }
                }
            }
            /// <summary>
            /// The key's default value is used as a folder and the file name is appended with no
            /// separator, so a value of C:\Lib\ gives C:\Lib\ followed by the file name. A missing
            /// key does nothing.
            /// </summary>
            public void InstallUser()
            {
                using RegistryKey rKey = Registry.CurrentUser.OpenSubKey(InstHelp.Install.AssemblyRegKey);
                if (rKey != null)
                {
                    string s = (string)rKey.GetValue("");
                    s += InstHelp.Install.AssemblyName;
                    Install(s);
                }
            }

            /// <summary>
            /// Same as InstallUser, but it reads the machine-wide key instead.
            /// </summary>
            public void InstallAllUser()
            {
                using RegistryKey rKey = Registry.LocalMachine.OpenSubKey(InstHelp.Install.AssemblyRegKey);
                if (rKey != null)
                {
                    string s = (string)rKey.GetValue("");
                    s += InstHelp.Install.AssemblyName;
                    Install(s);
                }
            }

            public void Install(string path)
            {
                if (path.Length == 0)
                    return;

                ToolBoxTab tabActivated = GetActivatedToolBoxDataTab();
                if (tabActivated == null)
                    return;

                // Clears the four named entries first, so the tab holds only what the Add below
                // puts there.
                foreach (ToolBoxItem i in tabActivated.ToolBoxItems)
                    switch (i.Name)
                    {
                        case "AdsCommand":
                        case "AdsDataAdapter":
                        case "AdsConnection":
                        case "AdsCommandBuilder":
                            i.Delete();
                            break;
                        default:
                            break;
                    }

                // An empty name with the DotNetComponent format adds the components found in the
                // assembly at path. AdsCommandBuilder is then deleted again, so it is not left in
                // the tab.
                tabActivated.ToolBoxItems.Add("", path, vsToolBoxItemFormat.vsToolBoxItemFormatDotNetComponent);
                foreach (ToolBoxItem i in tabActivated.ToolBoxItems)
                    if (i.Name == "AdsCommandBuilder")
                        i.Delete();
            }
        }
        #endregion

        #region static methods
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                AdsInstaller installer = new AdsInstaller();
                // Only a single argument is acted on, and it is lowercased first, so ALL or User
                // also match. Any other count or value exits without doing anything.
                if (args.GetLength(0) == 1) {
                    string s1 = args[0];
                    s1 = s1.ToLower();
                    if (s1 == UninstallParam) {
                        installer.Uninstall();
                        return;
                    }
                    if (s1 == UserParam) {
                        installer.InstallUser();
                        return;
                    }
                    if (s1 == AllUserParam) {
                        installer.InstallAllUser();
                        return;
                    }
                }
            }
            catch(Exception){
            }
        }
        #endregion

        #region members
        /// <summary>
        /// Relative key path, opened under both the current-user and local-machine hives.
        /// </summary>
        private static string AssemblyRegKey = @"Software\Microsoft\.NETFramework\AssemblyFolders\Advantage .NET";
        private static string AssemblyName = @"Advantage.Data.Provider.dll";

        private static string AllUserParam = "all";
        private static string UninstallParam = "uninstall";
        private static string UserParam = "user";

        #endregion
    }
}
