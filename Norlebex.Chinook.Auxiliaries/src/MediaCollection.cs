using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Norlebex.Chinook.Helpers;
using System;

namespace Norlebex.Chinook.Auxiliaries
{
    public class MediaCollection
    {
        private const string Label = "@@@@ Custom Action CA_Auxiliaries: ";

        [CustomAction]
        public static ActionResult ProbeAndRegisterMedia(Session session)
        {
            try
            {
                session.Log(Label + "Begin ProbeAndRegisterMedia");

                Version ver = new Version("0.0.0");
                MediaCollectionProduct prod = new MediaCollectionProduct("", "", ver, "", 1, false);
                int state = GetMediaCollectionLeader(session, ref prod);

                const string rkeyElrotoMedia = @"SOFTWARE\Elroto\Media\Install\";
                const string evalueMediaProduct = @"MediaProduct";
                string ivalueProduct = prod.Name;
                const string evalueMediaFullName = @"MediaFullName";
                string ivalueFullName = prod.FullName;
                const string evalueMediaVersion = @"MediaVersion";
                string ivalueVersion = prod.Version.ToString();
                const string evalueMediaType = @"MediaType";
                string ivalueType = prod.Type;

                switch (state)
                {
                    case 0: // Error during GetMediaCollectionLeader()
                        session.Log(Label + "ProbeAndRegisterMedia was not successful and exits without changing anything.");
                        return ActionResult.NotExecuted;

                    case 2: // Valid Media Collection exists.
                        session.Log(Label + "Valid Media Collection exists.");
                        session.Log(Label + "Registering Media Collection product: " + rkeyElrotoMedia + " -> " + evalueMediaProduct + " = " + ivalueProduct);
                        try
                        {
                            RegistryKey rkeyhklm = Registry.LocalMachine;
                            rkeyhklm = rkeyhklm.OpenSubKey(rkeyElrotoMedia, true);
                            rkeyhklm.SetValue(evalueMediaProduct, ivalueProduct);
                            rkeyhklm.Close();
                        }
                        catch (Exception e)
                        {
                            session.Log(Label + "Exception occured: " + e.ToString());
                        }

                        session.Log(Label + "Registering Media Collection full name: " + rkeyElrotoMedia + " -> " + evalueMediaFullName + " = " + ivalueFullName);
                        try
                        {
                            RegistryKey rkeyhklm = Registry.LocalMachine;
                            rkeyhklm = rkeyhklm.OpenSubKey(rkeyElrotoMedia, true);
                            rkeyhklm.SetValue(evalueMediaFullName, ivalueFullName);
                            rkeyhklm.Close();
                        }
                        catch (Exception e)
                        {
                            session.Log(Label + "Exception occured: " + e.ToString());
                        }

                        session.Log(Label + "Registering Media Collection product version: " + rkeyElrotoMedia + " -> " + evalueMediaVersion + " = " + ivalueVersion);
                        try
                        {
                            RegistryKey rkeyhklm = Registry.LocalMachine;
                            rkeyhklm = rkeyhklm.OpenSubKey(rkeyElrotoMedia, true);
                            rkeyhklm.SetValue(evalueMediaVersion, ivalueVersion);
                            rkeyhklm.Close();
                        }
                        catch (Exception e)
                        {
                            session.Log(Label + "Exception occured: " + e.ToString());
                        }

                        session.Log(Label + "Registering Media Collection product type: " + rkeyElrotoMedia + " -> " + evalueMediaType + " = " + ivalueType);
                        try
                        {
                            RegistryKey rkeyhklm = Registry.LocalMachine;
                            rkeyhklm = rkeyhklm.OpenSubKey(rkeyElrotoMedia, true);
                            rkeyhklm.SetValue(evalueMediaType, ivalueType);
                            rkeyhklm.Close();
                        }
                        catch (Exception e)
                        {
                            session.Log(Label + "Exception occured: " + e.ToString());
                        }
                        break;
                    case 1: // No valid Media Collection exists, but Media Collection registry entries exist.

                    default:
                        session.Log(Label + "No valid Media Collection exists.");
                        session.Log(Label + "Deleting Media Collection product entry: " + rkeyElrotoMedia + " -> " + evalueMediaProduct);
                        try
                        {
                            RegistryKey rkeyhklm = Registry.LocalMachine;
                            rkeyhklm = rkeyhklm.OpenSubKey(rkeyElrotoMedia, true);
                            rkeyhklm.DeleteValue(evalueMediaProduct);
                            rkeyhklm.Close();
                        }
                        catch (Exception e)
                        {
                            session.Log(Label + "Exception occured: " + e.ToString());
                        }

                        session.Log(Label + "Deleting Media Collection full name entry: " + rkeyElrotoMedia + " -> " + evalueMediaFullName);
                        try
                        {
                            RegistryKey rkeyhklm = Registry.LocalMachine;
                            rkeyhklm = rkeyhklm.OpenSubKey(rkeyElrotoMedia, true);
                            rkeyhklm.DeleteValue(evalueMediaFullName);
                            rkeyhklm.Close();
                        }
                        catch (Exception e)
                        {
                            session.Log(Label + "Exception occured: " + e.ToString());
                        }

                        session.Log(Label + "Deleting Media Collection product version: " + rkeyElrotoMedia + " -> " + evalueMediaVersion);
                        try
                        {
                            RegistryKey rkeyhklm = Registry.LocalMachine;
                            rkeyhklm = rkeyhklm.OpenSubKey(rkeyElrotoMedia, true);
                            rkeyhklm.DeleteValue(evalueMediaVersion);
                            rkeyhklm.Close();
                        }
                        catch (Exception e)
                        {
                            session.Log(Label + "Exception occured: " + e.ToString());
                        }

                        session.Log(Label + "Deleting Media Collection product type: " + rkeyElrotoMedia + " -> " + evalueMediaType);
                        try
                        {
                            RegistryKey rkeyhklm = Registry.LocalMachine;
                            rkeyhklm = rkeyhklm.OpenSubKey(rkeyElrotoMedia, true);
                            rkeyhklm.DeleteValue(evalueMediaType);
                            rkeyhklm.Close();
                        }
                        catch (Exception e)
                        {
                            session.Log(Label + "Exception occured: " + e.ToString());
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // Catch all exceptions and do nothing, just record in the installer log. 
                // This prevents the installer from throwing a Custom Action DLL returned error (when exiting with errors 'return ActionResult.Failure')
                // In most cases this resulted to unuseable setup because the Registeration CA was launched before the copy of all applications were finalized.
                // And the custom action cannot be marked with msidbCustomActionTypeContinue because In Remote / MSBuild these actions are not imported the continue option. (MCS licensing failed)

                try
                {
                    session.Log(Label + "ProbeAndRegisterMedia failed with exception: " + e); // e.ToString() prints the stack trace of exception as well
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                session.Log(Label + "End ProbeAndRegisterMedia");
            }

            return ActionResult.Success;
        }

        public class MediaCollectionProduct
        {
            public string Name;
            public string FullName;
            public Version Version;
            public string Type;
            public int Rank;
            public bool State;

            public MediaCollectionProduct(string prodName, string prodFullName, Version prodVersion, string prodType, int prodRank, bool prodState)
            {
                Name = prodName;
                FullName = prodFullName;
                Version = prodVersion;
                Type = prodType;
                Rank = prodRank;
                State = prodState;
            }
        }

        /// <summary>
        /// Gets the Media Collection product with the highest version number from the list of currently installed MCs on the machine.
        /// </summary>
        /// <param name="session">Installer session that loads the CA</param>
        /// <param name="mCLeader">MediaCollectionProduct instance that will contain the leading MC product</param>
        /// <returns>Integer >=1 if run correctly, 0 if anything went wrong</returns>
        private static int GetMediaCollectionLeader(Session session, ref MediaCollectionProduct mCLeader)
        {
            int result = 1;

            try
            {
                session.Log(Label + "Begin GetMediaCollectionLeader");

                bool state1 = false, state2 = false, state3 = false;
                string prod1 = "", prod2 = "", prod3 = "";
                Version ver1 = new Version("0.0.0"), ver2 = new Version("0.0.0"), ver3 = new Version("0.0.0");

                var statusMessage = LocalizationHelper.GetLocalizedString(session, true, "STR_STATUS_GETMEDIACOLLECTIONLEADER"
                    , @"Collecting Media information...");
                GeneralHelper.StatusMessage(session, statusMessage);

                string rkeyUninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(rkeyUninstall))
                {
                    foreach (string subKeyName in key.GetSubKeyNames())
                    {
                        using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                        {
                            string entry = subKey.GetValue("DisplayName", "empty").ToString();
                            if (entry.Contains("Elroto") == true)
                            {
                                if (entry.Contains("Elroto Target Media (Basic)") == true)
                                {
                                    state1 = true;
                                    prod1 = entry;
                                    ver1 = new Version(subKey.GetValue("DisplayVersion").ToString());
                                }

                                if (entry.Contains("Elroto Target Media (CD)") == true)
                                {
                                    state2 = true;
                                    prod2 = entry;
                                    ver2 = new Version(subKey.GetValue("DisplayVersion").ToString());
                                }

                                if (entry.Contains("Elroto Target Media (DVD)") == true)
                                {
                                    state3 = true;
                                    prod3 = entry;
                                    ver3 = new Version(subKey.GetValue("DisplayVersion").ToString());
                                }
                            }
                        } // using (RegistryKey subKey = key.OpenSubKey(subKeyName))
                    } // foreach (string subKeyName in keyNames) 
                } // using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))

                if (state1 == true || state2 == true || state3 == true)
                {
                    result = 2;
                }

                // If the statements order is changed, then indexing in mCollection[i] must be changed accordingly!
                var mCollection = new MediaCollectionProduct[]
                {
                    new MediaCollectionProduct("Elroto Target Media (Basic)", prod1, ver1, "Basic", 1, state1),
                    new MediaCollectionProduct("Elroto Target Media (CD)", prod2, ver2, "CD", 2, state2),
                    new MediaCollectionProduct("Elroto Target Media (DVD)", prod3, ver3, "DVD", 3, state3)
                };

                Array.Sort(mCollection, ((product1, product2) => product1.Version.CompareTo(product2.Version)));

                // Get Media Collection leader.
                mCLeader = mCollection[2];

                // If one of the Media collections is missing (which can be the leading one), then
                // there will be a tie between the two strongest. 
                // In order to decide which is the leading one, the ranks are compared as well.;
                if (mCollection[2].Version == mCollection[1].Version)
                {
                    Array.Sort(mCollection, ((product1, product2) => product1.Rank.CompareTo(product2.Rank)));
                }

                if (mCollection[2].Version == mCLeader.Version)
                {
                    mCLeader = mCollection[2];
                }
                else
                {
                    mCLeader = mCollection[1];
                }

                // Log results to installer log
                session.Log("@@@@ Custom Action CA_Auxiliaries: Media Collections: (Version '0.0.0' means the product is not installed)");
                session.Log(Label + mCollection[0].Name + " " + mCollection[0].Version + "; Install State: " + mCollection[0].State);
                session.Log(Label + mCollection[1].Name + " " + mCollection[1].Version + "; Install State: " + mCollection[1].State);
                session.Log(Label + mCollection[2].Name + " " + mCollection[2].Version + "; Install State: " + mCollection[2].State);
                session.Log("@@@@ Custom Action CA_Auxiliaries: The Media Collection leader is: {0} {1}", mCLeader.Name, mCLeader.Version);

                session.Log(Label + "Successfully run GetMediaCollectionLeader.");
            }
            catch (Exception e)
            {
                // Catch all exceptions and do nothing, just record in the installer log. 
                // This prevents the installer from throwing a Custom Action DLL returned error (when exiting with errors 'return ActionResult.Failure')
                // In most cases this resulted to unuseable setup because the Registeration CA was launched before the copy of all applications were finalized.
                // And the custom action cannot be marked with msidbCustomActionTypeContinue because In Remote / MSBuild these actions are not imported the continue option. (MCS licensing failed)

                session.Log(Label + "GetMediaCollectionLeader failed with exception: " + e); // e.ToString() prints the stack trace of exception as well
                return 0;
            }
            finally
            {
                session.Log(Label + "End GetMediaCollectionLeader");
            }

            return result;
        }

        [CustomAction]
        public static ActionResult CheckMediaVersion(Session session)
        {
            try
            {
                session.Log(Label + "Begin CheckMediaVersion");

                string mediaOK = "0";

                var verMediaNotInstalled = new Version(0, 0, 0);

                // Get information about Media Collection
                var reqMediaVersion = new Version(session["RequiredMediaVersion"]);
                session.Log(Label + "Required Media version (minimum): " + reqMediaVersion);

                var verInstalledMedia = new Version(session["MEDIAVERSION"]);
                session.Log(Label + "Installed Media version: " + verInstalledMedia);

                // Check Media version:
                if (verInstalledMedia == verMediaNotInstalled)
                {
                    // 0: Media is not installed:
                    mediaOK = @"0";
                    session.Log(Label + "No Media installed.");
                }
                else if (verInstalledMedia < reqMediaVersion)
                {
                    // 1: Media is installed but not up to date.
                    mediaOK = @"1";
                    session.Log(Label + "Media is installed but not up-to-date.");
                }
                else
                {
                    // 2: Media is installed and up to date.
                    mediaOK = @"2";
                    session.Log(Label + "Media is installed and up-to-date.");
                }

                session["MediaOK"] = mediaOK;

                session.Log(Label + "Successfully run CheckMediaVersion.");
            }
            catch (Exception e)
            {
                // Catch all exceptions and do nothing, just record in the installer log. 
                // This prevents the installer from throwing a Custom Action DLL returned error (when exiting with errors 'return ActionResult.Failure')
                // In most cases this resulted to unuseable setup because the Registeration CA was launched before the copy of all applications were finalized.
                // And the custom action cannot be marked with msidbCustomActionTypeContinue because In Remote / MSBuild these actions are not imported the continue option. (MCS licensing failed)

                try
                {
                    session.Log(Label + "CheckMediaVersion failed with exception: " + e); // e.ToString() prints the stack trace of exception as well
                    return ActionResult.NotExecuted;
                }
                catch
                {
                    return ActionResult.NotExecuted;
                }
            }
            finally
            {
                session.Log(Label + "End CheckMediaVersion");
            }

            return ActionResult.Success;
        }
    }
}
