/*
 * Stores and loads the probe agent's configuration in HKLM under three subkeys: storefront and
 * director settings as binary values and agent settings as DWORD integers. The Store methods turn
 * a config object into a dictionary of value names and values. They encrypt secret fields with
 * KeyManager and pass the dictionary to WriteToRegistry or WriteToRegistryInt. The Retrieve
 * methods go back through ReadFromRegistry or ReadFromRegistryInt and decrypt the same fields.
 * Value names come from the static arrays, indexed by casting the KeysSF, KeysDir and KeysAgent
 * enums, so each array's order must match its enum. The subkeys are opened and never created:
 * writes return false, the readers throw KeyNotFoundException, and the Retrieve methods return
 * null.
 */
using Common;
using log4net;
using ProbeEndPoint;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace ProbeEndPoint
{
    public class ConfigManager
    {
        /// <summary>
        /// Subkey for the storefront values; StoreConfigSF writes all six names in keyNamesSF and
        /// RetrieveConfigSF needs all six back.
        /// </summary>
        private const string keyPathNameSF = @"SOFTWARE\Obrotro\ProbeAgent\SF";
        /// <summary>
        /// Adding a storefront field means extending both this array and KeysSF, since an enum
        /// value past the end of the array throws IndexOutOfRangeException inside the Store and
        /// Retrieve try blocks.
        /// </summary>
        private static readonly string[] keyNamesSF = { "param1", "param2", "param3", "param4", "param5", "param6" };

        private const string keyPathNameDir = @"SOFTWARE\Obrotro\ProbeAgent\DIR";
        /// <summary>
        /// Nine names, one per DirectorConfigData field that StoreConfigDir writes; unset fields
        /// still get a value, as the "-1" marker.
        /// </summary>
        private static readonly string[] keyNamesDir = { "param1", "param2", "param3", "param4", "param5", "param6" , "param7" , "param8", "param9" };

        private const string keyPathNameAgent = @"SOFTWARE\Obrotro\ProbeAgent\AGENT";
        /// <summary>
        /// Ten agent values, all stored as integers; RetrieveConfigAgent looks up every one, so a
        /// single missing value makes the whole result null.
        /// </summary>
        private static readonly string[] keyNamesAgent = { "id", "sftimeout", "pingtimeout", "heartbeat", "configfetch", "probeschedule", "launchtimeout", "staging", "region", "loglevel" };

        /// <summary>
        /// Only this constructor calls LogFactory.Initialize; the static methods below use
        /// LogFactory.Instance directly and never initialize it themselves.
        /// </summary>
        public ConfigManager()
        {
            LogFactory.Initialize(new Log());
            
        }

        /// <summary>
        /// Binary type only used
        /// WriteToRegistry(@"SOFTWARE\Obrotro\ProbeAgent", keyValuePairs)
        /// Path is where the Probe keeps all the key values
        /// Dicts are name of the key
        /// </summary>
        public static bool WriteToRegistry(string path, Dictionary<string, byte[]> keyValuePairs)
        {
            bool success = true;
            // Declared outside the try so the finally block can close the subkey even when the
            // write loop throws.
            RegistryKey key = null;
            
            try
            {
                // The 32-bit and 64-bit views are separate registry locations on a 64-bit system,
                // so opening both lets the subkey be found in either. The using blocks dispose the
                // base keys, and the opened subkey is closed in finally.
                using (RegistryKey localKeyX86 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))  
                using (RegistryKey localKeyX64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    // The 32-bit view is tried first. If the subkey is in neither view, key is
                    // null and SetValue throws, which the catch below reports as failure.
                    key = localKeyX86.OpenSubKey(path, true) ?? localKeyX64.OpenSubKey(path, true);
                    // Each entry becomes a REG_BINARY value, and an existing value of the same
                    // name is overwritten.
                    foreach (KeyValuePair<string, byte[]> keyValuePair in keyValuePairs)
                    {
                        // A null value is skipped and logged, but the remaining values are still
                        // written, so a false result can mean a partial write.
                        if (keyValuePair.Value != null)
                            key.SetValue(keyValuePair.Key, keyValuePair.Value, RegistryValueKind.Binary);
                        else
                        {
                            success = false;
                            LogFactory.Instance.Info("Cannot write config for " + keyValuePair.Key + " as it is null");
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // An exception partway through the loop leaves the values written before it in
                // place, so false does not mean nothing was written.
                success = false;
                LogFactory.Instance.Err(exp.ToString());
            }
            finally
            {
                try
                {
                    // Close errors are only logged, so they cannot change the result already
                    // decided in the try block.
                    key?.Close();
                }
                catch (Exception exp)
                {
                    LogFactory.Instance.Err(exp.ToString());
                }
                
            }

            // True only when every entry had a value and no exception was thrown.
            return success;
        }

        /// <summary>
        /// Binary type only used
        /// ReadFromRegistry(@"SOFTWARE\Obrotro\ProbeAgent")
        /// ReadFromRegistry(@"SOFTWARE\Obrotro\ProbeAgent")
        /// </summary>
        public static Dictionary<string, byte[]> ReadFromRegistry(string path)
        {
            // A subkey with no values returns an empty dictionary; the callers' lookups then throw
            // and they return null.
            Dictionary<string, byte[]> keyValuePairs = new Dictionary<string, byte[]>();
            RegistryKey key = null;

            try
            {
                // The subkeys are opened without the writable flag, so reading needs only read
                // access.
                using (RegistryKey localKeyX86 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey localKeyX64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    // A missing key leaves key null. GetValueNames then throws, and this surfaces
                    // as KeyNotFoundException to the caller.
                    key = localKeyX86.OpenSubKey(path) ?? localKeyX64.OpenSubKey(path);
                    // Every value under the subkey is returned, including names not in the
                    // key-name arrays; callers simply ignore the extras.
                    foreach (var keyName in key.GetValueNames())
                    {
                        try
                        {
                            // Non-binary values fail the cast and are stored as the UTF-8 bytes of
                            // "-1", the same marker used for unset values.
                            keyValuePairs.Add(keyName, (byte[])key.GetValue(keyName));
                        }
                        catch
                        {
                            keyValuePairs.Add(keyName, Encoding.UTF8.GetBytes("-1"));
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                LogFactory.Instance.Err("Please Configure Storefront and Director. Exception: " + exp.Message);
                // The original exception is kept as the inner exception. Callers see only
                // KeyNotFoundException, whether the subkey was missing or access failed.
                throw new KeyNotFoundException(exp.ToString(), exp);
            }
            finally
            {
                try
                {
                    key?.Close();
                }
                catch (Exception exp)
                {
                    LogFactory.Instance.Err(exp.ToString());
                }
            }

            return keyValuePairs;
        }

        /// <summary>
        /// Int type only used
        /// </summary>
        public static bool WriteToRegistryInt(string path, Dictionary<string, int> keyValuePairs)
        {
            // Unlike WriteToRegistry, there is no per-entry null check, because int values cannot
            // be null.
            bool success = true;
            RegistryKey key = null;

            try
            {
                using (RegistryKey localKeyX86 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey localKeyX64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    // A missing subkey leaves key null, so the first SetValue throws and the
                    // method returns false with nothing written.
                    key = localKeyX86.OpenSubKey(path, true) ?? localKeyX64.OpenSubKey(path, true);
                    foreach (var keyValuePair in keyValuePairs)
                    {
                        // With no RegistryValueKind given, an Int32 is stored as a DWORD, which is
                        // what ReadFromRegistryInt's cast expects.
                        key.SetValue(keyValuePair.Key, keyValuePair.Value);
                    }
                }
            }
            catch (Exception exp)
            {
                // As in the binary writer, values written before the exception stay in the
                // registry.
                success = false;
                LogFactory.Instance.Err(exp.ToString());
            }
            finally
            {
                try
                {
                    key?.Close();
                }
                catch (Exception exp)
                {
                    LogFactory.Instance.Err(exp.ToString());
                }

            }
            return success;
        }

        /// <summary>
        /// Int type only used
        /// </summary>
        public static Dictionary<string, int> ReadFromRegistryInt(string path)
        {
            // A subkey with no values gives an empty dictionary here rather than an exception.
            Dictionary<string, int> keyValuePairs = new Dictionary<string, int>();
            RegistryKey key = null;

            try
            {
                using (RegistryKey localKeyX86 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                using (RegistryKey localKeyX64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    key = localKeyX86.OpenSubKey(path) ?? localKeyX64.OpenSubKey(path);

                    // Logging here does not stop the null dereference on the next statement, which
                    // is turned into KeyNotFoundException.
                    if (key == null)
                    {
                        LogFactory.Instance.Info("Failed to open HKLM\\" + path);
                    }

                    foreach (var keyName in key.GetValueNames())
                    {
                        // A value that is not a DWORD fails this cast, and the whole read fails.
                        keyValuePairs.Add(keyName, (int)key.GetValue(keyName));
                    }
                }
            }
            catch (Exception exp)
            {
                // Logged at Info level, while ReadFromRegistry logs the same kind of failure with
                // Err.
                LogFactory.Instance.Info(exp.ToString());
                throw new KeyNotFoundException(exp.ToString(), exp);
            }
            finally
            {
                try
                {
                    key?.Close();
                }
                catch (Exception exp)
                {
                    LogFactory.Instance.Err(exp.ToString());
                }
            }

            return keyValuePairs;
        }

        public static bool StoreConfigSF(ConfigData sfConfig)
        {
            // Only Password and MFARegistrationKey are encrypted; the other four fields are stored
            // as plain UTF-8 text.
            KeyManager keyManager = new KeyManager();
            Dictionary<string, byte[]> keyValuePairs = new Dictionary<string, byte[]>();

            // "-1" marks an unset key. It is encrypted like a real value so reading it back always
            // decrypts.
            if (string.IsNullOrEmpty(sfConfig.MFARegistrationKey))
                sfConfig.MFARegistrationKey = "-1";
            bool Success = false;
            try
            {
                // Null Url or UserName makes GetBytes throw, so nothing is written and the method
                // returns false.
                keyValuePairs.Add(keyNamesSF[(int)KeysSF.Url], Encoding.UTF8.GetBytes(sfConfig.Url));
                keyValuePairs.Add(keyNamesSF[(int)KeysSF.UserName], Encoding.UTF8.GetBytes(sfConfig.UserName));
                // A null Password also throws here and aborts the store; only MFARegistrationKey
                // is given the "-1" default.
                keyValuePairs.Add(keyNamesSF[(int)KeysSF.Password], keyManager.Encrypt(Encoding.UTF8.GetBytes(sfConfig.Password)));
                // Stored as the integer's text, for example 1 becomes "1". RetrieveConfigSF reads
                // it back by comparing with "1".
                keyValuePairs.Add(keyNamesSF[(int)KeysSF.SiteAggregation], Encoding.UTF8.GetBytes(sfConfig.StorefrontSiteAggregation.ToString()));
                // Stored as decimal text and read back with int.Parse; for example 2 is stored as
                // "2" and parses to 2.
                keyValuePairs.Add(keyNamesSF[(int)KeysSF.AuthMode], Encoding.UTF8.GetBytes(sfConfig.AuthenticationMode.ToString()));
                keyValuePairs.Add(keyNamesSF[(int)KeysSF.MFARegistrationKey], keyManager.Encrypt(Encoding.UTF8.GetBytes(sfConfig.MFARegistrationKey)));
                // Nothing reaches the registry until all six entries are built, so a field that
                // throws above leaves the stored config unchanged.
                Success = WriteToRegistry(keyPathNameSF, keyValuePairs);
            }
            catch (Exception e)
            {
                Success = false;
                LogFactory.Instance.Err(e.ToString());
            }

            return Success;
        }

        public static bool StoreConfigDir(DirectorConfigData dirConfig)
        {
            KeyManager keyManager = new KeyManager();
            // Unlike StoreConfigSF, null fields never throw here. An empty string is stored as-is,
            // not as "-1", so it reads back as "" rather than null.
            Dictionary<string, byte[]> keyValuePairs = new Dictionary<string, byte[]>();
            bool Success = false;
            try
            {
                // Missing fields are stored as "-1", and RetrieveConfigDir maps "-1" back to null.
                keyValuePairs.Add(keyNamesDir[(int)KeysDir.Url], Encoding.UTF8.GetBytes(dirConfig.Url ?? "-1"));
                keyValuePairs.Add(keyNamesDir[(int)KeysDir.UserName], Encoding.UTF8.GetBytes(dirConfig.UserName ?? "-1"));
                // Password and ClientSecret (below) are the only encrypted director fields, and
                // RetrieveConfigDir decrypts exactly these two.
                keyValuePairs.Add(keyNamesDir[(int)KeysDir.Password], keyManager.Encrypt(Encoding.UTF8.GetBytes(dirConfig.Password ?? "-1")));
                keyValuePairs.Add(keyNamesDir[(int)KeysDir.Domain], Encoding.UTF8.GetBytes(dirConfig.Domain ?? "-1"));
                keyValuePairs.Add(keyNamesDir[(int)KeysDir.SiteName], Encoding.UTF8.GetBytes(dirConfig.SiteName ?? "-1"));
                keyValuePairs.Add(keyNamesDir[(int)KeysDir.SiteId], Encoding.UTF8.GetBytes(dirConfig.SiteId ?? "-1"));
                keyValuePairs.Add(keyNamesDir[(int)KeysDir.ClientId], Encoding.UTF8.GetBytes(dirConfig.ClientId ?? "-1"));
                keyValuePairs.Add(keyNamesDir[(int)KeysDir.ClientSecretKey], keyManager.Encrypt(Encoding.UTF8.GetBytes(dirConfig.ClientSecret ?? "-1")));
                keyValuePairs.Add(keyNamesDir[(int)KeysDir.CustomerId], Encoding.UTF8.GetBytes(dirConfig.CustomerId ?? "-1"));
                // The result comes only from WriteToRegistry; the catch covers failures while
                // building the dictionary, such as a failing Encrypt.
                Success = WriteToRegistry(keyPathNameDir, keyValuePairs);
            }
            catch (Exception e)
            {
                Success = false;
                LogFactory.Instance.Err(e.ToString());
            }

            return Success;
        }

        public static bool StoreConfigAgent(AgentConfigData agentConfig)
        {
            // Every field is an int, so no null handling or "-1" marker is needed; the values are
            // written as DWORDs.
            Dictionary<string, int> keyValuePairs = new Dictionary<string, int>();
            bool Success = false;
            try
            {
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.Id], agentConfig.Id);
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.SFTimeOut], agentConfig.SFTimeOut);
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.PingTimeOut], agentConfig.PingTimeOut);
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.HeartBeat], agentConfig.HeartBeatInterval);
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.ConfigFetch], agentConfig.ConfigFetchInterval);
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.ProbeSchedule], agentConfig.ProbeScheduleInterval);
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.LaunchTimeOut], agentConfig.LaunchTimeOut);
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.staging], agentConfig.staging);
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.region], agentConfig.region);
                keyValuePairs.Add(keyNamesAgent[(int)KeysAgent.LogLevel], agentConfig.LogLevel);
                // A missing AGENT subkey makes WriteToRegistryInt return false, so the caller gets
                // false rather than an exception.
                Success = WriteToRegistryInt(keyPathNameAgent, keyValuePairs);
            }
            catch (Exception e)
            {
                Success = false;
                LogFactory.Instance.Err(e.ToString());
            }

            return Success;
        }

        public static ConfigData RetrieveConfigSF()
        {
            KeyManager keyManager = new KeyManager();
            ConfigData storeFrontInfo = new ConfigData();
            try
            {
                var keyValuePairs = ReadFromRegistry(keyPathNameSF);

                // A missing value name throws KeyNotFoundException from the indexer, which the
                // general catch turns into a logged null result.
                storeFrontInfo.Url = Encoding.UTF8.GetString(keyValuePairs[keyNamesSF[(int)KeysSF.Url]]);
                storeFrontInfo.UserName = Encoding.UTF8.GetString(keyValuePairs[keyNamesSF[(int)KeysSF.UserName]]);
                // Decrypt must be the inverse of the Encrypt call in StoreConfigSF. Data it cannot
                // decrypt raises CryptographicException, handled below.
                storeFrontInfo.Password = Encoding.UTF8.GetString(keyManager.Decrypt(keyValuePairs[keyNamesSF[(int)KeysSF.Password]]));

                // Any value other than "1", including the "-1" marker, reads as 0.
                storeFrontInfo.StorefrontSiteAggregation = Encoding.UTF8.GetString(keyValuePairs[keyNamesSF[(int)KeysSF.SiteAggregation]]) == "1" ? 1 : 0;
                // A non-binary registry value becomes the "-1" marker in ReadFromRegistry, so it
                // parses to -1 here. Non-numeric text throws FormatException and the result is
                // null.
                storeFrontInfo.AuthenticationMode= int.Parse(Encoding.UTF8.GetString(keyValuePairs[keyNamesSF[(int)KeysSF.AuthMode]]));
                // Unlike RetrieveConfigDir, the "-1" marker is not mapped to null, so an unset key
                // comes back as the string "-1".
                storeFrontInfo.MFARegistrationKey = Encoding.UTF8.GetString(keyManager.Decrypt(keyValuePairs[keyNamesSF[(int)KeysSF.MFARegistrationKey]]));
            }
            catch (CryptographicException) /*For backward compatibility*/
            {
                // Decryption failures return null without logging, so this case, unlike the
                // others, leaves no trace in the log.
                storeFrontInfo = null;
            }
            catch (Exception e)
            {
                storeFrontInfo = null;
                LogFactory.Instance.Err(e.ToString());
            }
            // Callers get either a fully filled object or null, never a partly filled one.
            return storeFrontInfo;

        }

        public static DirectorConfigData RetrieveConfigDir()
        {
            KeyManager keyManager = new KeyManager();
            DirectorConfigData directorInfo = new DirectorConfigData();
            try
            {
                var keyValuePairs = ReadFromRegistry(keyPathNameDir);
                // Each field is decoded twice, once for the "-1" test and once for the result. For
                // example, stored "-1" gives null and stored "abc" gives "abc".
                directorInfo.Url = Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.Url]]) == "-1" ? null : Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.Url]]);
                directorInfo.UserName = Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.UserName]]) == "-1" ? null : Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.UserName]]);
                // The password is decrypted before the "-1" check, because it was stored encrypted
                // even when unset.
                directorInfo.Password = Encoding.UTF8.GetString(keyManager.Decrypt(keyValuePairs[keyNamesDir[(int)KeysDir.Password]])) == "-1" ? null : Encoding.UTF8.GetString(keyManager.Decrypt(keyValuePairs[keyNamesDir[(int)KeysDir.Password]]));
                directorInfo.Domain = Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.Domain]]) == "-1" ? null : Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.Domain]]);
                directorInfo.SiteName = Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.SiteName]]) == "-1" ? null : Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.SiteName]]);
                directorInfo.SiteId = Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.SiteId]]) == "-1" ? null : Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.SiteId]]);
                directorInfo.ClientId = Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.ClientId]]) == "-1" ? null : Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.ClientId]]);
                // Decrypted before the "-1" check, like the password.
                directorInfo.ClientSecret = Encoding.UTF8.GetString(keyManager.Decrypt(keyValuePairs[keyNamesDir[(int)KeysDir.ClientSecretKey]])) == "-1" ? null : Encoding.UTF8.GetString(keyManager.Decrypt(keyValuePairs[keyNamesDir[(int)KeysDir.ClientSecretKey]]));
                directorInfo.CustomerId = Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.CustomerId]]) == "-1" ? null : Encoding.UTF8.GetString(keyValuePairs[keyNamesDir[(int)KeysDir.CustomerId]]);
            }
            catch (CryptographicException)/*For backward compatibility*/
            {
                // Same silent null as in RetrieveConfigSF when the stored password or client
                // secret cannot be decrypted.
                directorInfo = null;
            }
            catch (Exception e)
            {
                directorInfo = null;
                LogFactory.Instance.Err(e.ToString());
            }
            // Null here covers a missing subkey, a missing value name and a decryption failure
            // alike.
            return directorInfo;
        }

        /// <summary>
        /// Returns null if any agent value is missing or the key cannot be read. Callers such as
        /// ResourceProviderClientHelper dereference the result without checking.
        /// </summary>
        public static AgentConfigData RetrieveConfigAgent()
        {
            // Filled field by field, so the catch must discard this partly filled object by
            // setting it to null.
            AgentConfigData agentInfo = new AgentConfigData();
            try
            {
                // Throws KeyNotFoundException for a missing subkey or for any value that is not a
                // DWORD, and both end in the catch below.
                var keyValuePairs = ReadFromRegistryInt(keyPathNameAgent);
                // Each indexer lookup throws if that value name is absent, so all ten names must
                // exist under the AGENT subkey.
                agentInfo.Id = keyValuePairs[keyNamesAgent[(int)KeysAgent.Id]];
                agentInfo.SFTimeOut = keyValuePairs[keyNamesAgent[(int)KeysAgent.SFTimeOut]];
                agentInfo.PingTimeOut = keyValuePairs[keyNamesAgent[(int)KeysAgent.PingTimeOut]];
                agentInfo.HeartBeatInterval = keyValuePairs[keyNamesAgent[(int)KeysAgent.HeartBeat]];
                agentInfo.ConfigFetchInterval = keyValuePairs[keyNamesAgent[(int)KeysAgent.ConfigFetch]];
                agentInfo.ProbeScheduleInterval = keyValuePairs[keyNamesAgent[(int)KeysAgent.ProbeSchedule]];
                agentInfo.LaunchTimeOut = keyValuePairs[keyNamesAgent[(int)KeysAgent.LaunchTimeOut]];
                agentInfo.staging = keyValuePairs[keyNamesAgent[(int)KeysAgent.staging]];
                agentInfo.region = keyValuePairs[keyNamesAgent[(int)KeysAgent.region]];
                agentInfo.LogLevel = keyValuePairs[keyNamesAgent[(int)KeysAgent.LogLevel]]; 
            }
            catch(Exception e)
            {
                // Logged with Err, although ReadFromRegistryInt has already logged the underlying
                // exception at Info level.
                agentInfo = null;
                LogFactory.Instance.Err(e.ToString());
            }
            return agentInfo;
        }
    }
}
