using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

using SpeechMagic.InterActive.RemoteSMAPI;


namespace SpeechMagic.InterActive.Internal
{
    // ======================================================================
    /// <summary>
    /// This is a collection of small internal helper methods, which don't fit
    /// conceptually into the remote SMAPI itself.
    /// </summary>
    // ======================================================================
    public class MiscHelper
    {
        public const string SETUP_STARTUP_INDICATION_EVENT_NAME = "Global\\SASSetupStartupIndication";

        // ------------------------------------------------------------------
        /// <summary>
        /// Calculates the MD5 hash code (UTF8).
        /// </summary>
        // ------------------------------------------------------------------
        public static string CalculateMD5Hash(string input)
        {
            using (MD5Managed md5 = new MD5Managed())
            {
                byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
                byte[] inputHash = md5.ComputeHash(inputBytes);

                StringBuilder mybuilder = new StringBuilder();
                for (int i = 0; i < inputHash.Length; i++)
                {
                    mybuilder.Append(inputHash[i].ToString("X2"));
                }
                return mybuilder.ToString();
            }
        }


        // ------------------------------------------------------------------
        /// <summary>
        /// Generates a unique human readable (IF text is a valid text), idientifier
        /// based on the given text.
        /// </summary>
        // ------------------------------------------------------------------
        public static string BuildUniqueHumanReadableId(string text, string textToHash)
        {

            // replace any invalid characters
            text = text.ToLower();
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^a-z0-9_-]");
            text = re.Replace(text, "_");

            // remove multiple entires and occurences at the begin/end
            while (text.Contains("__")) { text = text.Replace("__", "_"); }
            text = text.Trim(new char[] { '_' });

            if (text.Length > 30) text = text.Substring(0, 30);
            text = text.Trim(new char[] { '_' });

            return text + "_" + CalculateMD5Hash(textToHash);

        }


        // ------------------------------------------------------------------
        /// <summary>
        /// Returns the computer name.
        /// </summary>
        /// <returns>empty, if access failed</returns>
        // ------------------------------------------------------------------
        public static string GetComputerName()
        {

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            uint outPut = 16;
            if (Win32Api.GetComputerName(sb, out outPut))
            {

                return sb.ToString();
            }

            return "";
        }


        // ------------------------------------------------------------------
        /// <summary>
        /// Returns the fully qualified computer name
        /// </summary>
        /// <returns>empty, if access failed; string containing the computer name otherwise</returns>
        // ------------------------------------------------------------------
        public static string GetFullComputerName()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(260);
            uint ssize = 260;

            if (Win32Api.GetComputerNameEx(Win32Api.COMPUTER_NAME_FORMAT.ComputerNameDnsFullyQualified, sb, ref ssize))
            {
                return sb.ToString();
            }
            return "";
        }


        // ------------------------------------------------------------------
        /// <summary>
        /// Returns the product version, we are running with.
        /// The number is usually retrieved from the executing assembly.
        /// </summary>
        // ------------------------------------------------------------------
        public static string GetInstalledVersion()
        {
            string version = System.Reflection.Assembly.GetExecutingAssembly().
                             GetName().Version.ToString();

            // For debugging purposes, we overwrite it in case the target assemply was
            // not correctly build
            if (version == "1.0.0.0") version = "3.1.1234.56";

            return version;
        }


        // ------------------------------------------------------------------
        /// <summary>
        /// Returns the Setup/Startup indication event with the help of
        /// the open existing function
        /// </summary>
        /// <returns>the setup indication event, if it exists and null if not or an error occured</returns>
        // ------------------------------------------------------------------
        public static System.Threading.EventWaitHandle GetSetupStartupIndicationEvent()
        {
            string eventName = SETUP_STARTUP_INDICATION_EVENT_NAME;
            System.Threading.EventWaitHandle ewh = null;
            bool exception = false;
            try
            {
                // Give everyone full access to the event.
                System.Security.AccessControl.EventWaitHandleSecurity ewhSecurity = new System.Security.AccessControl.EventWaitHandleSecurity();
                ewhSecurity.AddAccessRule(new System.Security.AccessControl.EventWaitHandleAccessRule(
                    new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null),
                    System.Security.AccessControl.EventWaitHandleRights.FullControl,
                    System.Security.AccessControl.AccessControlType.Allow));

                bool createdNew;
                // if the event does not exist, it will be created, otherwise restore old event
                ewh = new System.Threading.EventWaitHandle(false,
                    System.Threading.EventResetMode.ManualReset, eventName, out createdNew, ewhSecurity);

            }
            #region catches
            catch (System.Threading.WaitHandleCannotBeOpenedException)
            {

                return null;
            }
            catch (UnauthorizedAccessException)
            {
                exception = true;
            }
            #endregion
            if (exception)
            {
                try
                {
                    ewh = System.Threading.EventWaitHandle.OpenExisting(eventName,
                        System.Security.AccessControl.EventWaitHandleRights.ReadPermissions |
                        System.Security.AccessControl.EventWaitHandleRights.ChangePermissions);
                    System.Security.AccessControl.EventWaitHandleSecurity ewhSecurity = ewh.GetAccessControl();

                    String str = System.Environment.UserDomainName + @"\" + System.Environment.UserName;
                    System.Security.AccessControl.EventWaitHandleAccessRule rule = new System.Security.AccessControl.EventWaitHandleAccessRule(str, System.Security.AccessControl.EventWaitHandleRights.Modify | System.Security.AccessControl.EventWaitHandleRights.Synchronize, System.Security.AccessControl.AccessControlType.Deny);
                    ewhSecurity.RemoveAccessRule(rule);
                    // Give current user permission to wait on and signal the event.
                    rule = new System.Security.AccessControl.EventWaitHandleAccessRule(str, System.Security.AccessControl.EventWaitHandleRights.Modify | System.Security.AccessControl.EventWaitHandleRights.Synchronize, System.Security.AccessControl.AccessControlType.Allow);
                    ewhSecurity.AddAccessRule(rule);
                    ewh.SetAccessControl(ewhSecurity);
                    ewh.Dispose();
                    ewh = System.Threading.EventWaitHandle.OpenExisting(eventName);


                }
                catch (UnauthorizedAccessException)
                {
                    return null;
                }
            }


            return ewh;
        }
    }
}
