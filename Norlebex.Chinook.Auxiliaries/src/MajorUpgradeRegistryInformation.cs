using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Deployment.WindowsInstaller;


namespace Norlebex.Chinook.Auxiliaries
    {


    /// <summary>
    /// On each Target setup, a registry value is created/updated in the registry to state
    /// that a Product Update is in progress (value = 1); the value is removed once the update is done.
    /// This is required in case a user runs an incremental setup isntead of the initial full setup. In this
    /// case the Property variable MajorUpgradeVersion is not set when the incremental installer is run, because
    /// the next setup did not take a major upgrade into account during its design, this will lead to a "No major upgrade"
    /// branch in the decision tree, which will result in trying to install Target with the new files, not taking care of running
    /// the DevReg Uninstall Sequence before the setup of the new files, etc.
    /// </summary>
    public class MajorUpgradeRegistryInformation
        {

        /// * Set Label for Logger Session *
        private const string Label = "@@@@ Custom Action CA_Auxiliaries: ";

        /// <summary>
        /// Uninstall key prefix. A product code is appended to read that product's DisplayVersion.
        /// </summary>
        private const string keyPathPT = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";       
        /// <summary>
        /// Uninstall key for the VC++ 2010 runtime without SP. Its DisplayVersion must equal
        /// valueVC for the runtime to count as registered.
        /// </summary>
        private const string keyPathVC = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{196BB40D-1578-3D01-B289-BEFC77A11A1E}";
        private const string valueNameVC = "DisplayVersion";
        private const string valueVC = "10.0.30319";

        /// <summary>
        /// Holds the MajorUpgrade value, which is "1" while an update is in progress and absent
        /// otherwise.
        /// </summary>
        private const string keyPathMU = @"SOFTWARE\Elroto\Elroto Target\Install";       
        private const string valueNameMU = "MajorUpgrade";


        /// <summary>
        /// Creates the registry value noting that a Product Update is in progress
        /// </summary>
        /// <param name="session"></param>
        /// <returns>Action result (Success or failure)</returns>
        [CustomAction]
        public static ActionResult MajorUpgradeUninstallInfoSet(Session session)
            {
            try
                {
                session.Log(Label + "Begin MajorUpgradeUninstallInfoSet");

                // The runtime entry is written only when the installed version needs it and the
                // entry is not already present. A failed probe counts as "present", so nothing is
                // written in that case.
                if( isVC2010Installer(session) && !vC2010EntryExists(session) )                
                    {
                    createVC2010RegEntry(session); 
                    }

                // The MajorUpgrade flag is written on every run, whatever the runtime checks
                // decide. Its return value is not checked, so a failed write does not fail this
                // action.
                createMajorUpgradeEntry(session);

                session.Log(Label + "Successfully run MajorUpgradeUninstallInfoSet.");
                }

            catch (Exception e)
                {
                session.Log(Label + "MajorUpgradeUninstallInfoSet failed with exeption: " + e);
                // Exceptions from the helpers mostly stay inside them, so this path is reached
                // mainly when logging or session access fails.
                return ActionResult.Failure;
                }

            finally
                {
                session.Log(Label + "End MajorUpgradeUninstallInfoSet");
                }

            return ActionResult.Success;
            }



        /// <summary>
        /// Resets the registry value once all the Target files are updated.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        [CustomAction]
        public static ActionResult MajorUpgradeUninstallInfoReset(Session session)
            {
            try
                {
                session.Log(Label + "Begin MajorUpgradeUninstallInfoReset");

                // The entry is removed only when this session set VC2010RegInfoCreated to "1" in
                // createVC2010RegEntry. An entry that was already on the machine before the
                // upgrade is left in place.
                if( vC2010EntryExists(session) && session["VC2010RegInfoCreated"] == "1")
                {
                    removeVC2010RegEntry(session); 
                    }

                // This runs whether or not the runtime entry was removed.
                removeMajorUpgradeEntry(session);
                

                session.Log(Label + "Successfully run MajorUpgradeUninstallInfoReset.");
                }

            catch (Exception e)
                {
                session.Log(Label + "MajorUpgradeUninstallInfoReset failed with exeption: " + e);

                return ActionResult.Failure;
                }

            finally
                {
                session.Log(Label + "End MajorUpgradeUninstallInfoReset");
                }

            return ActionResult.Success;
            }
        

        private static bool vC2010EntryExists(Session session)
            {
            
            try
                {
                session.Log(Label + "Probing for the VC++ 2010 (without SP) registry entry.");

                RegistryKey localKey = Registry.LocalMachine;
                
                RegistryKey childkey = localKey.OpenSubKey(keyPathVC);

                // This string is used only in log messages.
                string keyString = @"HKEY_LOCAL_MACHINE\" + keyPathVC + " (Note: on 64 bit OS, this is ...Software\\WOW3264Node\\Microsoft...)";

                // Checking if the uninstall key exists
                if (childkey == null)
                    {        
                    session.Log(Label + "Could not find the registry key: {0}. The VC++ 2010 (without SP) is not registered.", keyString);
                    
                    localKey.Close();

                    return false;
                    }

                session.Log(Label + "The VC++ 2010 (without SP) seems to be registered, the registry key {0} was found. Checking the {1} value...", keyString, valueNameVC);

                // A missing DisplayVersion value throws here. The catch treats this as "entry
                // exists".
                string vcDisplayVersion = childkey.GetValue(valueNameVC).ToString();

                // The match is ordinal and exact, so any other DisplayVersion string counts as not
                // registered.
                if( string.Compare(vcDisplayVersion, valueVC) == 0 )
                    {
                      session.Log(Label + "The VC++ 2010 (without SP) is registered.");

                      localKey.Close();
                      childkey.Close();

                      return true;
                    }

                else
                    {                    
                    session.Log(Label + "The {0} does not have the expected value {1}. The VC++ 2010 (without SP) does not seem to be properly registered.", 
                                valueNameVC, valueVC);
                  
                    localKey.Close();
                    childkey.Close();

                    return false;
                    }
                }

            catch (Exception e)
                {
                session.Log(Label + "vC2010EntryExists failed with exeption: " + e);
                // Returning true on any error makes the Set action skip creating the entry. The
                // Reset action then removes it only if the session flag says it was created.
                return true;
                }

            }



        private static bool isVC2010Installer(Session session)
            {            
            
            try
                {
                session.Log(Label + "Checking whether a major upgrade of a Target version with the VC++ 2010 (without SP1) package is running.");

                // This value is appended to keyPathPT as the subkey name. keyPathPT ends with a
                // backslash so the two join into one path.
                string productCode = session["ISACTIONPROP1"];

                Version versionPT = new Version("0.0.0");
                Version versionT1 = new Version("1.1.0");
                Version versionT2 = new Version("1.3.0");
                
                RegistryKey localKey = Registry.LocalMachine;
                
                RegistryKey childkey = localKey.OpenSubKey(keyPathPT + productCode);

                if( childkey == null )
                    {                    
                    localKey.Close();

                    // With no uninstall key for the product code, the result is true, so the
                    // runtime entry may be created.
                    session.Log(Label + "The version of the installed product could not be read. To be on the save side, it is assumed that the existing installer requires the VC++ 2010.");
                    session.Log(Label + "Successfully finished check.");

                    return true;
                    }
               
                else
                    {
                    // GetValue returns null when DisplayVersion is absent. ToString on null then
                    // throws, and the catch below handles it.
                    versionPT = new Version(childkey.GetValue(valueNameVC).ToString());

                    localKey.Close();
                    childkey.Close();

                    session.Log(Label + "The version of the installed product is {0}", versionPT);
                
                    // Half-open range [1.1.0, 1.3.0): 1.1.0 and 1.2.9 return true, while 1.0.9 and
                    // 1.3.0 return false.
                    if( versionPT >= versionT1 && versionPT < versionT2  )
                        {
                        session.Log(Label + "The existing uninstaller REQUIRES the VC++ 2010.");
                        session.Log(Label + "Successfully finished check.");

                        return true;
                        }
                    
                    else
                        {                    
                        session.Log(Label + "The existing uninstaller does NOT require the VC++ 2010.");
                        session.Log(Label + "Successfully finished check.");

                        return false;
                        }
                    }                
                }
            

            catch (Exception e)
                {
                session.Log(Label + "isVC2010Installer failed with exeption: " + e);

                // On any error, including a missing DisplayVersion value or a string that Version
                // cannot parse, the result is false and no runtime entry is created.
                return false;
                }
            }


        /// <summary>
        /// Creates the VC++ 2010 (i.e. without SP1) information under the Uninstall subkey, if it does not exist.
        /// This entry may be needed during the DevReg sequence, which may copy the redist installer (vc_2010.exe) to
        /// the temp dir and execute it (runTargetAutomatedInstaller.exe), which finds the existing VC++ 2010 package,
        /// and so, it may try to upgrade it to 2010 with SP1.
        /// </summary>
        /// <param name="session">MSI Installer session object</param>
        /// <returns>Success if no errors found</returns>
        private static bool createVC2010RegEntry(Session session)
            {            
            try
                {
                session.Log(Label + "Trying to create the VC++ 2010 (without SP) registry entry.");

                RegistryKey localKey = Registry.LocalMachine;
                
                RegistryKey childkey = localKey.CreateSubKey(keyPathVC);
                childkey.SetValue(valueNameVC, valueVC);

                localKey.Close();
                childkey.Close();

                // Only this line sets the flag that lets the Reset action delete the entry. It
                // must come after SetValue, so the flag is never set for an entry that was not
                // written.
                session["VC2010RegInfoCreated"] = "1";

                session.Log(Label + "The VC++ 2010 (without SP) registry entry has been successfully created.");

                return true;
                }

            catch (Exception e)
                {
                session.Log(Label + "createVC2010RegEntry failed with exeption: " + e);

                return false;
                }            
            }


        /// <summary>
        /// Removes the VC++ 2010 registry entry only if it was created by us (see above).
        /// </summary>
        /// <param name="session">MSI Installer session object</param>
        /// <returns>Success if no errors found</returns>
        private static bool removeVC2010RegEntry(Session session)
            {
            try
                {
                session.Log(Label + "Trying to remove the VC++ 2010 (without SP) registry entry.");

                RegistryKey localKey = Registry.LocalMachine;
                
                RegistryKey childkey = localKey.CreateSubKey(keyPathVC);

                if( childkey == null )
                    {                    
                    localKey.Close();

                    session.Log(Label + "The VC++ 2010 (without SP) registry entry does not exist. No action is taken.");

                    return true;
                    }
                
                // This deletes the whole key, including any values other than DisplayVersion.
                localKey.DeleteSubKeyTree(keyPathVC);

                localKey.Close();

                // The flag is cleared so that a second Reset in the same session does not try to
                // delete the key again.
                session["VC2010RegInfoCreated"] = "0";

                session.Log(Label + "The VC++ 2010 (without SP) registry entry has been successfully removed.");

                return true;
                }

            catch (Exception e)
                {
                session.Log(Label + "DeleteSubKeyTree failed with exeption: " + e);

                // Errors are logged and reported as success, so a failed cleanup never fails the
                // Reset action.
                return true;
                }
            
            }


        private static bool createMajorUpgradeEntry(Session session)
            {            
            try
                {
                session.Log(Label + "Trying to create the MajorUpgrade registry entry.");

                RegistryKey localKey = Registry.LocalMachine;
                
                RegistryKey childkey = localKey.CreateSubKey(keyPathMU);
                // Stored as the string "1", so the value is REG_SZ rather than a DWORD.
                childkey.SetValue(valueNameMU, "1");

                localKey.Close();
                childkey.Close();

                session.Log(Label + "The MajorUpgrade registry entry has been successfully created.");

                return true;
                }

            catch (Exception e)
                {
                session.Log(Label + "createMajorUpgradeEntry failed with exeption: " + e);

                return false;
                }            
            }


        private static bool removeMajorUpgradeEntry(Session session)
            {

            try
                {
                session.Log(Label + "Trying to remove the MajorUpgrade registry entry.");

                RegistryKey localKey = Registry.LocalMachine;
            
                // The key is opened writable because DeleteValue needs write access.
                RegistryKey childkey = localKey.OpenSubKey(keyPathMU, true);

                if( childkey == null )
                    {                    
                    localKey.Close();

                    session.Log(Label + "The MajorUpgrade registry entry does not exist. No action is taken.");
                    
                    return true;
                    }

                // Passing false means a missing value does not throw, so running Reset twice is
                // harmless.
                childkey.DeleteValue(valueNameMU, false); //removes only the value not the entire subkey

                localKey.Close();
                childkey.Close();

                session.Log(Label + "The MajorUpgrade registry entry has been successfully removed.");

                return true;
                }

            catch (Exception e)
                {
                session.Log(Label + "removeMajorUpgradeEntry failed with exeption: " + e);

                // Like the runtime cleanup, a failure here is logged and reported as success.
                return true;
                }
            
            }


        }
    }
