/*
 * Forwards every API call to one server in a pool of WCF channel proxies held in m_oServerList.
 * Open and OpenWithConfigFile connect to the first reachable address and mark it as preferred.
 * UpdateServerList then asks that server for its running applications and workstations and
 * connects to further servers, optionally filtered by configuration entries. Each public call
 * creates a request id, picks a proxy through GetProxy and forwards the call. Files cross the
 * connection through the hash-checked WriteFile and ReadFile and through zip upload and download
 * helpers that remove their temporary files afterwards. Every change to the shared server list
 * happens under a Monitor lock on the list object itself.
 */
using System;
using System.ServiceModel;
using System.Runtime.InteropServices;
using SpeechMagic.Interop.SmIa;
using SpeechMagic.Interop.SmIaDocumentConverter;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using MsWord9;
using System.Reflection;
using SpeechMagic.InterActive.Internal;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel.Description;
using System.Text.RegularExpressions;
using Ionic.Zip;

namespace SpeechMagic.InterActive.RemoteSMAPI
{
    /// <summary>
    /// This class is the implementation of the Remote SMAPI API client.
    /// It is agent class, i.e. does not process the request itself but transfers it to the first available pooled remote server.
    /// If no pooled server is reachable this class immediately tries to establish a connection to one of the known remote servers.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(ClassInterfaceType.None)]
    [System.Runtime.InteropServices.GuidAttribute("B55AA1DB-EF20-4BFB-9550-6051D317C0D6")]
    public sealed class Client : IClient
    {
        /// <summary>
        /// copy all
        /// </summary>
        public const int COPY_ALL = -1;
        /// <summary>
        /// get all
        /// </summary>
        public const int GET_ALL = -1;
        /// <summary>
        /// helper variable
        /// </summary>
        private int m_iCurrentServerIndex = -1;

        #region ConstantValues

        public const int LicenseAmountUnlimited = -2;

        #endregion ConstantValues

        /// <summary>
        /// Helper text for HResults
        /// </summary>
        /// HResult text for HRESPONSE_NO_CONNECTION
        /// HResult text for HRESPONSE_INVALID_CONFIG_FILE
        /// HResult text for HRESPONSE_NO_USEABLE_SERVER_FOUND
        /// HResult text for HRESPONSE_SERVER_NOT_REGISTERED
        public static readonly string[] REMOTE_SMAPI_ERROR_STRINGS =
            new string[]
			{
				"No connection to remote server.",
				"Config file is invalid.",
				"No useable remote server was found.",
				"No server has been registered."
			};

        /// <summary>
        /// global variables
        /// </summary>
        private const int SM_GLOBAL_IFD_HOST = 1000;
        private const int MAX_ERROR_TEXT_LENGTH = 4095;
        private const int SM_OK = 0;
        private const string m_sClassName = "RemoteSMAPIClient";
        private const string TEXT_FILE_EXTENSION = ".txt";
        private const string DOC_FILE_EXTENSION = ".doc";
        private const string DOCX_FILE_EXTENSION = ".docx";
        private const string DOCM_FILE_EXTENSION = ".docm";
        private const string RTF_FILE_EXTENSION = ".rtf";
        /// <summary>
        /// Retry limit for the hash-checked transfers. WriteFile and ReadFile run iIteration from 0
        /// up to and including MAX_RETRIES. With the value 2, a file is therefore sent or fetched
        /// at most three times before the method gives up with Errors.FILEIO.
        /// </summary>
        private const int MAX_RETRIES = 2;
        /// <summary>
        /// Chunk size in bytes for transfers: 1,048,576 bytes is 1 MiB. WriteFile allocates at most
        /// this much for its read buffer. ReadFile treats a received chunk at least this long as a
        /// sign that more data may follow, and a shorter chunk as the last one.
        /// </summary>
        private const int TRANSFER_BUFFER_SIZE = 1048576;

        /// <summary>
        /// These three fields and m_iPort are overwritten by every call to Connect(address, ...).
        /// UpdateServerList reads them back to connect newly discovered servers, so discovered
        /// servers use the same authentication mode and credentials as the server Open connected
        /// to.
        /// </summary>
        private bool m_bAuthenticate;
        private string m_sUserName;
        private string m_sPassword;

        /// <summary>
        /// helper variables
        /// </summary>
        private ArrayList m_oServerList;
        /// <summary>
        /// Port of the most recent Connect(address, ...) call; Close resets it to -1.
        /// UpdateServerList uses it as the default port for discovered servers that no exact
        /// configuration entry redirects. It therefore only holds a usable value after a successful
        /// Connect.
        /// </summary>
        private int m_iPort;

        /// <summary>
        /// helper object
        /// </summary>
        private Random m_oRand;

        /// <summary>
        /// static local variables
        /// </summary>
        private static bool m_bChannelRegistered = false;
        /// <summary>
        /// Static lock guarding m_bChannelRegistered. Because both fields are static, the TCP
        /// client channel is registered once per application domain, even when several Client
        /// instances are constructed on different threads at the same time.
        /// </summary>
        private static object m_oChannelRegisteredLock = new object();

        /// <summary>
        /// A helper struct allowing for pooling remote servers.
        /// </summary>
        private class ServerInfo
        {
            /// <summary>
            /// Host part of the server address, without scheme or port. CombinedAddress builds the
            /// endpoint URL from it. UpdateServerList compares it case-insensitively with
            /// discovered computer names to recognize the current server.
            /// </summary>
            public string sAddress;
            /// <summary>
            /// Channel proxy for this server. Connect(ServerInfo) creates a new proxy and stores it
            /// here. Disconnect disposes it and sets the field to null. GetProxy casts it to
            /// IClientChannel to inspect the channel state.
            /// </summary>
            public IRemoteSMAPI oRemoteSMAPIProxy;
            public bool bAuthenticate;
            /// <summary>
            /// Selects the https scheme instead of net.tcp in CombinedAddress. Connect(ServerInfo)
            /// also passes it to the binding factory and, when it is set, configures user-name
            /// credentials and certificate chain validation.
            /// </summary>
            public bool bHTTPS;

            /// <summary>
            /// Gets the combined address comprised of the address and port.
            /// </summary>
            public string CombinedAddress
            {
                get
                {
                    return String.Format("{0}://{1}:{2}/{3}", bHTTPS ? "https" : "net.tcp", sAddress, iPort, "RemoteSMAPI");
                }
            }

            /// <summary>
            /// Returns a string detailing this instance.
            /// </summary>
            /// <returns>A string containing address and cached penalty value</returns>
            public override string ToString()
            {
                return String.Format("server address: <{0}>, cached penalty: {1}", CombinedAddress, iPenalty);
            }

            /// <summary>
            /// The cached penalty value of the remote server.
            /// </summary>
            public int iPenalty = int.MaxValue;
            /// <summary>
            /// A ServerInfo built without an explicit port gets SServerData.DEFAULT_PORT. Both
            /// Connect(address, ...) and the lookup-key object in UpdateServerList always set the
            /// port explicitly.
            /// </summary>
            public int iPort = SServerData.DEFAULT_PORT;
            public string sUserName = String.Empty;
            public string sPassword = String.Empty;
        }

        /// <summary>
        /// Initializes the specified SmIaRemoteClient data object.
        /// </summary>
        /// <param name="stInputChannel">the input channel specific data object</param>
        private void InitInputChannel(out InputChannel stInputChannel)
        {
            // Every field is assigned because the struct is an out parameter and C# requires full
            // assignment before return. The undefined ids and empty names make up the placeholder
            // channel that AddUser, UpdateUser and the ConText assignment calls pass to
            // InstallUser when no channel applies. Those undefined values are declared enum
            // members, so the placeholder passes ValidateParam(InputChannel).
            stInputChannel.LanguageId = LanguageId.UndefinedLanguageId;
            stInputChannel.InputChannelId = InputChannelId.UndefinedInputChannelId;
            stInputChannel.Bandwidth = Bandwidth.UndefinedBandwidth;
            stInputChannel.Resolution = Resolution.UndefinedResolution;
            stInputChannel.LanguageName = "";
            stInputChannel.InputChannelName = "";
            stInputChannel.BandwidthName = "";
            stInputChannel.ResolutionName = "";
            stInputChannel.Description = "";
            stInputChannel.Reserved = 0;
        }

        /// <summary>
        /// Initializes the specified SmIaRemoteClient data object.
        /// </summary>
        /// <param name="stUserInfo">the user specific data object</param>
        private void InitUserInfo(out UserInfo stUserInfo)
        {
            // Placeholder user record for ChangePassword, RemoveUser and the assignment methods,
            // which have no real UserInfo to send. Gender has to be a declared enum member because
            // InstallUser runs ValidateParam(UserInfo) on it. UserGender.Male satisfies that
            // check.
            stUserInfo.UserName = "";
            stUserInfo.Gender = UserGender.Male;
            stUserInfo.AdministratorRights = false;
            stUserInfo.IncludeUserInAcousticAdaptation = true;
            stUserInfo.RecognitionRights = false;
            stUserInfo.FullName = "";
            stUserInfo.Reserved = 0;
        }

        /// <summary>
        /// Logs information using the logging interface.
        /// </summary>
        /// <param name="sModule">the module name</param>
        /// <param name="sText">the information text</param>
        private void LogInfo(string sModule, string sText)
        {
            // All the logging helpers below tag their entries with m_sClassName and the caller's
            // method name. They differ only in the SmIaErrorLevel they pass and in whether an
            // exception is attached.
            RemoteSMAPILog.Log(m_sClassName, sModule, sText, SmIaErrorLevel.INFO);
        }

        /// <summary>
        /// Logs warning using the logging interface.
        /// </summary>
        /// <param name="sModule">the module name</param>
        /// <param name="sText">the warning text</param>
        private void LogWarning(string sModule, string sText)
        {
            RemoteSMAPILog.Log(m_sClassName, sModule, sText, SmIaErrorLevel.WARNING);
        }

        /// <summary>
        /// Logs warning using the logging interface.
        /// </summary>
        /// <param name="sModule">the module name</param>
        /// <param name="sText">the warning text</param>
        /// <param name="ex">the associated exception</param>
        private void LogWarning(string sModule, string sText, Exception ex)
        {
            RemoteSMAPILog.Log(m_sClassName, sModule, sText, SmIaErrorLevel.WARNING, ex);
        }

        /// <summary>
        /// Logs error using the logging interface.
        /// </summary>
        /// <param name="sModule">the module name</param>
        /// <param name="sText">the error text</param>
        private void LogError(string sModule, string sText)
        {
            RemoteSMAPILog.Log(m_sClassName, sModule, sText, SmIaErrorLevel.ERROR);
        }

        /// <summary>
        /// Logs error using the logging interface.
        /// </summary>
        /// <param name="sModule">the module name</param>
        /// <param name="sText">the error text</param>
        /// <param name="ex">the associated exception</param>
        private void LogError(string sModule, string sText, Exception ex)
        {
            RemoteSMAPILog.Log(m_sClassName, sModule, sText, SmIaErrorLevel.ERROR, ex);
        }

        /// <summary>
        /// Logs error using the logging interface.
        /// </summary>
        /// <param name="sModule">the module name</param>
        /// <param name="sText">the error text</param>
        private void LogFatal(string sModule, string sText)
        {
            RemoteSMAPILog.Log(m_sClassName, sModule, sText, SmIaErrorLevel.FATAL);
        }

        /// <summary>
        /// Logs error using the logging interface.
        /// </summary>
        /// <param name="sModule">the module name</param>
        /// <param name="sText">the error text</param>
        /// <param name="ex">the associated exception</param>
        private void LogFatal(string sModule, string sText, Exception ex)
        {
            RemoteSMAPILog.Log(m_sClassName, sModule, sText, SmIaErrorLevel.FATAL, ex);
        }

        /// <summary>
        /// Compares the two provided arrays.
        /// </summary>
        /// <param name="a1">the first byte array</param>
        /// <param name="a2">the second byte array</param>
        /// <returns>true if the arrays are equal, false otherwise</returns>
        private bool CompareArrays(byte[] a1, byte[] a2)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("array1 size", a1.Length, "array2 size", a2.Length);

            // The log scope wraps the comparison. The finally block below logs the outcome on
            // every return path, which is why bEqual is set just before each true return.
            using (new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, false, sAdditionalInformation))
            {

                // determine equality in order to return it to the caller but log it in any case in Statement ().
                // exclude early termination to provide full debugging information
                bool bEqual = false;

                try
                {

                    // Reference equality short-cuts the element loop. It is true when both
                    // arguments are the same array instance.
                    if (a1 == a2)
                    {
                        bEqual = true;
                        return true;
                    }

                    // Both references have to be non-null before Length and the elements are read.
                    // A single null argument falls through to the final return false.
                    if (a1 != null && a2 != null)
                    {
                        // arrays cannot be equal if the sizes differ
                        if (a1.Length != a2.Length)
                        {
                            return false;
                        }

                        // compare each element
                        for (int i = 0; i < a1.Length; i++)
                        {
                            // early exit if a match is infeasible
                            if (a1[i] != a2[i])
                            {
                                return false;
                            }
                        }

                        // Reached only when every byte matched. Example: {1,2,3} against a
                        // separate {1,2,3} ends here, while {1,2,3} against {1,2,4} leaves the
                        // loop at i = 2 with false.
                        bEqual = true;
                        return true;
                    }

                    return false;
                }

                finally
                {
                    // Runs after any of the returns above, so the logged flag always matches the
                    // value the caller receives.
                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Arrays compared (equal: {0})", bEqual));
                }
            }
        }

        /// <summary>
        /// Allocates an arbitrary but unique file name of specified type at a specified location.
        /// </summary>
        /// <param name="sFileName">the file name with extention to retain in the temporary file name</param>
        /// <param name="bLocal">if set to true, the temporary file is located at the local temporary directory, remote otherwise</param>
        /// <returns>a string providing a new unqiue file name (may be relative) with the requested type at the requested location</returns>
        private string GetTempFileName(string sFileName, bool bLocal)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("file name", sFileName, "local", bLocal);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Uniqueness comes from a new GUID. Only the extension of sFileName survives.
                // Example: "dict.wav" with bLocal false gives "<guid>.wav", a bare name that the
                // proxy calls resolve on the server side. With bLocal true, the same name is
                // placed in the local temporary directory.
                string sTempFileName = Guid.NewGuid().ToString();

                // A null name yields a GUID without extension. The enumeration methods use this
                // form for the remote result file that ReadResultFile may read back.
                if (sFileName != null)
                {
                    sTempFileName += Path.GetExtension(sFileName);
                }

                if (bLocal)
                {
                    // Path.GetTempPath returns a path ending in a directory separator, so plain
                    // concatenation forms a valid full path.
                    sTempFileName = Path.GetTempPath() + sTempFileName;
                }

                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Temp file name retrieved (file name: <{0}>, local: {1})", sTempFileName, bLocal));

                oLog.m_bSucceeded = true;
                return sTempFileName;
            }
        }

        /// <summary>
        /// Allocates an arbitrary but unique zip file name at a specified location.
        /// </summary>
        /// <param name="bLocal">if set to true, the temporary file is located at the local temporary directory, remote otherwise</param>
        /// <returns>a string providing a new unqiue zip file name (may be relative) at the requested location</returns>
        private string GetZipFileName(bool bLocal)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("local", bLocal);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Same scheme as GetTempFileName, with a fixed .zip extension. The zip helpers
                // call it twice per transfer: once for the local copy and once for the remote
                // copy.
                string sTempFileName = Guid.NewGuid().ToString() + ".zip";

                if (bLocal)
                {
                    sTempFileName = Path.GetTempPath() + sTempFileName;
                }

                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Temp zip file name retrieved (file name: <{0}>, local: {1})", sTempFileName, bLocal));

                oLog.m_bSucceeded = true;
                return sTempFileName;
            }
        }

        /// <summary>
        /// Allocates an arbitrary but unique directory at a specified location.
        /// </summary>
        /// <param name="bLocal">if set to true, the temporary file is located at the local temporary directory, remote otherwise</param>
        /// <returns>a string providing a new unqiue directory (may be relative) at the requested location</returns>
        private string GetTempDirectoryName(bool bLocal)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("local", bLocal);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Returns a name only; no directory is created here. Remote directories come into
                // being through the proxy's ExtractDirectory or CreateDirectory calls. The local
                // temp directory is created by DownloadDirectoryHandle just before extraction.
                string sTempFileName = Guid.NewGuid().ToString();

                if (bLocal)
                {
                    sTempFileName = Path.GetTempPath() + sTempFileName;
                }

                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Temp directory name retrieved (file name: <{0}>, local: {1})", sTempFileName, bLocal));

                oLog.m_bSucceeded = true;
                return sTempFileName;
            }
        }

        /// <summary>
        /// Validates a given directory name.
        /// </summary>
        /// <param name="sDirectoryName">the directory name to validate</param>
        /// <param name="bMustBeEmpty">if set to true, the remote directory must be completely empty</param>
        private void ValidateDirectoryName(string sDirectoryName, bool bMustBeEmpty)
        {
            // check for empty name
            if (String.IsNullOrEmpty(sDirectoryName) == true)
            {
                // Null and empty both fail with Errors.NO_NAME. ValidateFileName, by contrast,
                // reports null as Errors.NO_BUFFER.
                throw new RemoteSMAPIException(Errors.NO_NAME);
            }

            // try to create directory info -> check exceptions
            DirectoryInfo oDirInfo = null;

            try
            {
                // DirectoryInfo throws for malformed paths. Swallowing the exception and testing
                // for null turns such a path into Errors.DIRECTORY_NOT_FOUND, the same error as a
                // well-formed path that does not exist.
                oDirInfo = new DirectoryInfo(sDirectoryName);
            }
            catch
            {
            }

            if (oDirInfo == null)
            {
                throw new RemoteSMAPIException(Errors.DIRECTORY_NOT_FOUND);
            }

            // check for existence -> fail if not found
            if (oDirInfo.Exists == false)
            {
                throw new RemoteSMAPIException(Errors.DIRECTORY_NOT_FOUND);
            }

            // if target directory must be empty -> check emptiness
            if (bMustBeEmpty)
            {
                // check for any files or subdirectories
                if (oDirInfo.GetDirectories().Length > 0 || oDirInfo.GetFiles().Length > 0)
                {
                    // The export methods pass bMustBeEmpty as true. DownloadDirectoryHandle later
                    // moves files into this directory with File.Move, which fails when a file of
                    // the same name already exists.
                    throw new RemoteSMAPIException(Errors.DIRECTORY_NOT_EMPTY);
                }
            }
        }

        /// <summary>
        /// Validates a given file name.
        /// </summary>
        /// <param name="sFileName">the file name to validate</param>
        /// <param name="bHasToExist">if set to true, the files has to exist</param>
        /// <param name="bMustNotExist">if set to true, the files must not exist</param>
        private void ValidateFileName(string sFileName, bool bHasToExist, bool bMustNotExist)
        {
            // check for invalid buffer
            if (sFileName == null)
            {
                throw new RemoteSMAPIException(Errors.NO_BUFFER);
            }

            // check for empty file name
            if (sFileName == "")
            {
                throw new RemoteSMAPIException(Errors.NO_NAME);
            }

            // try to create fileinfo -> check exceptions
            FileInfo oFileInfo = null;

            try
            {
                // The FileInfo constructor throws for malformed paths. The null check below
                // reports that as Errors.FILEIO. A well-formed path is accepted here whether or
                // not the file exists; the flags decide the rest.
                oFileInfo = new FileInfo(sFileName);
            }
            catch
            {
            }

            if (oFileInfo == null)
            {
                throw new RemoteSMAPIException(Errors.FILEIO);
            }

            // if file is required -> check existence -> fail if not found
            if (bHasToExist && oFileInfo.Exists == false)
            {
                // Upload relies on this specific error code: when it sees FILE_DOES_NOT_EXIST, it
                // retries the same argument as a directory.
                throw new RemoteSMAPIException(Errors.FILE_DOES_NOT_EXIST);
            }

            // if file must not exist -> fail on existence
            if (bMustNotExist && oFileInfo.Exists == true)
            {
                // Download targets pass bMustNotExist so that an existing local file is rejected
                // before any remote work starts. ReadFile adds a second guard by opening with
                // FileMode.CreateNew.
                throw new RemoteSMAPIException(Errors.FILEIO);
            }
        }

        /// <summary>
        /// Validates a given ConText location.
        /// </summary>
        /// <param name="sDirectoryName">the directory name to validate</param>
        private void ValidateConTextLocation(string sDirectoryName)
        {
            // The outer handler maps ArgumentException to Errors.INVALID_PARAMETER. That includes
            // the ArgumentNullException that Path.Combine throws for a null directory name.
            try
            {
                // try to resolve ConText location (1/2) -> normal ConText
                try
                {
                    // The first candidate is CONTEXT.FSC in the given folder. Any
                    // RemoteSMAPIException from its check sends control to the second candidate.
                    string sConTextFile = Path.Combine(sDirectoryName, "CONTEXT.FSC");
                    ValidateFileName(sConTextFile, true, false);
                }
                // if failed: normal context failed -> try to resolve ConText location (2/2) -> legacy InterACT ConText
                catch (RemoteSMAPIException)
                {
                    // Reached only when the CONTEXT.FSC check failed. If this check fails as well,
                    // its RemoteSMAPIException propagates to the caller, typically as
                    // Errors.FILE_DOES_NOT_EXIST.
                    string sConTextFile = Path.Combine(sDirectoryName, "CONTEXT.INI");
                    ValidateFileName(sConTextFile, true, false);
                }
            }
            catch (ArgumentException)
            {
                // handle invalid path syntax
                throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
            }
        }

        /// <summary>
        /// Validates a given name.
        /// </summary>
        /// <param name="arg">The value of the name to validate</param>
        private void ValidateNameParam(String arg)
        {
            // Null gives Errors.NO_BUFFER and empty gives Errors.NO_NAME. AddConTextAssignment and
            // RemoveConTextAssignment apply the same split inline for ConText names.
            if (arg == null)
            {
                throw new RemoteSMAPIException(Errors.NO_BUFFER);
            }
            else if (String.IsNullOrEmpty(arg))
            {
                throw new RemoteSMAPIException(Errors.NO_NAME);
            }
        }

        /// <summary>
        /// Validates ana arbitrary parameter for emptiness.
        /// </summary>
        /// <param name="arg">the value to validate</param>
        private void ValidateParam(String arg)
        {
            // Null and empty both give Errors.INVALID_PARAMETER. This overload checks user names
            // inside mappings and lists, ConText names, and remote paths passed to Upload,
            // Download and Delete.
            if (String.IsNullOrEmpty(arg))
            {
                throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
            }
        }

        /// <summary>
        /// Validates a sequence of UserMappings.
        /// </summary>
        /// <param name="userMappings">the value to validate</param>
        private void ValidateParam(UserMapping[] userMappings)
        {
            // A null array fails, but an empty array passes. ImportConTextData then leaves out its
            // RenameUsers flag.
            if (userMappings == null)
            {
                throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
            }
            foreach (UserMapping userMapping in userMappings)
            {
                ValidateParam(userMapping.LocalUser);
                ValidateParam(userMapping.RemoteUser);
                // Every mapping must have non-empty local and remote user names and a Reserved
                // field of zero; the first violation stops the check.
                if (userMapping.Reserved != 0)
                {
                    throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
                }
            }
        }

        /// <summary>
        /// Validates a sequence of users.
        /// </summary>
        /// <param name="users">the value to validate</param>
        private void ValidateParam(String[] users)
        {
            if (users == null)
            {
                throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
            }
            // An empty array passes. Each entry must be a non-null, non-empty name.
            foreach (String user in users) ValidateParam(user);
        }

        /// <summary>
        /// Validates a given Enum.
        /// </summary>
        /// <param name="enEnum">the value to validate</param>
        private void ValidateParam(Enum enEnum)
        {
            // Enum.IsDefined accepts only values declared in the enum type. A value cast from an
            // arbitrary integer passes only if the enum declares it, and a combination of flags
            // passes only if that combination is itself declared.
            if (!Enum.IsDefined(enEnum.GetType(), enEnum))
            {
                throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
            }
        }

        /// <summary>
        /// Validates a given UserInfo.
        /// </summary>
        /// <param name="stUserInfo">the UserInfo to validate</param>
        private void ValidateParam(UserInfo stUserInfo)
        {
            // Only Gender is checked locally; names and rights are left for the server to judge.
            ValidateParam(stUserInfo.Gender);
        }

        /// <summary>
        /// Validates a given ConTextInfo.
        /// </summary>
        /// <param name="stConTextInfo">the ConTextInfo to validate</param>
        private void ValidateParam(ConTextInfo stConTextInfo)
        {
            // Only the language id is checked.
            ValidateParam(stConTextInfo.LanguageId);
        }

        /// <summary>
        /// Validates a given LanguageInfo.
        /// </summary>
        /// <param name="stLanguageInfo">the LanguageInfo to validate</param>
        private void ValidateParam(LanguageInfo stLanguageInfo)
        {
            // Only the language id is checked.
            ValidateParam(stLanguageInfo.LanguageId);
        }

        /// <summary>
        /// Validates a given InputChannel.
        /// </summary>
        /// <param name="stInputChannel">the InputChannel to validate</param>
        private void ValidateParam(InputChannel stInputChannel)
        {
            // All four identifying enums must be declared members. The Undefined values that
            // InitInputChannel sets are declared, so a placeholder channel passes.
            ValidateParam(stInputChannel.LanguageId);
            ValidateParam(stInputChannel.InputChannelId);
            ValidateParam(stInputChannel.Bandwidth);
            ValidateParam(stInputChannel.Resolution);
        }

        /// <summary>
        /// Validates a given JobInfo.
        /// </summary>
        /// <param name="stJobInfo">the JobInfo to validate</param>
        private void ValidateParam(JobInfo stJobInfo)
        {
            // Covers the nested input channel as well as the job status and workflow enums, so one
            // call checks five enum values.
            ValidateParam(stJobInfo.InputChannel);
            ValidateParam(stJobInfo.JobStatus);
            ValidateParam(stJobInfo.JobWorkflowInfo);
        }

        /// <summary>
        /// Validates a given WaveFormatEx.
        /// </summary>
        /// <param name="stWaveFormatEx">the WaveFormatEx to validate</param>
        private void ValidateParam(WaveFormatEx stWaveFormatEx)
        {
        }

        /// <summary>
        /// Validates a given ExportSRDInfo.
        /// </summary>
        /// <param name="stExportSRDInfo">the ExportSRDInfo to validate</param>
        private void ValidateParam(ExportSRDInfo stExportSRDInfo)
        {
            // Delegates to the WaveFormatEx overload, which checks nothing.
            ValidateParam(stExportSRDInfo.CustomSoundFormat);
        }

        /// <summary>
        /// Validates a given ImportSRDInfo.
        /// </summary>
        /// <param name="stImportSRDInfo">the ImportSRDInfo to validate</param>
        private void ValidateParam(ImportSRDInfo stImportSRDInfo)
        {
        }

        /// <summary>
        /// Validates a given SystemTaskInfo.
        /// </summary>
        /// <param name="stSystemTaskInfo">the SystemTaskInfo to validate</param>
        private void ValidateParam(SystemTaskInfo stSystemTaskInfo)
        {
            // Only the task type is checked.
            ValidateParam(stSystemTaskInfo.SystemTaskType);
        }

        /// <summary>
        /// Validates a given RunningAppInfo.
        /// </summary>
        /// <param name="stRunningAppInfo">the RunningAppInfo to validate</param>
        private void ValidateParam(RunningAppInfo stRunningAppInfo)
        {
            // Only the application type is checked.
            ValidateParam(stRunningAppInfo.ApplicationType);
        }

        /// <summary>
        /// Validates a given WorkstationInfo.
        /// </summary>
        /// <param name="stWorkstationInfo">the WorkstationInfo to validate</param>
        private void ValidateParam(WorkstationInfo stWorkstationInfo)
        {
        }

        /// <summary>
        /// Validates a given InterfaceDriverInfo.
        /// </summary>
        /// <param name="stInterfaceDriverInfo">the InterfaceDriverInfo to validate</param>
        private void ValidateParam(InterfaceDriverInfo stInterfaceDriverInfo)
        {
        }

        /// <summary>
        /// Validates a given FormatStruct.
        /// </summary>
        /// <param name="stFormatStruct">the FormatStruct to validate</param>
        private void ValidateParam(FormatStruct stFormatStruct)
        {
        }

        /// <summary>
        /// Validates a given SoundQualityResult.
        /// </summary>
        /// <param name="stSoundQualityResult">the SoundQualityResult to validate</param>
        private void ValidateParam(SoundQualityResult stSoundQualityResult)
        {
        }

        /// <summary>
        /// Validates a given KPIAttribute.
        /// </summary>
        /// <param name="stKPIAttribute">the KPIAttribute to validate</param>
        private void ValidateParam(KPIAttribute stKPIAttribute)
        {
            // Only the attribute key is checked; the attribute value is not inspected.
            ValidateParam(stKPIAttribute.KPIAttributeKey);
        }

        /// <summary>
        /// Validates a given ConTextAdaptationRights.
        /// </summary>
        /// <param name="stConTextAdaptationRights">the ConTextAdaptationRights to validate</param>
        private void ValidateParam(ConTextAdaptationRights stConTextAdaptationRights)
        {
        }

        /// <summary>
        /// Validates a given SRDAttribute.
        /// </summary>
        /// <param name="SRDAttributeList">the SRDAttribute to validate</param>
        private void ValidateParam(SRDAttributeKeyValue[] SRDAttributeList)
        {
            // An empty list is rejected with Errors.INVALID_PARAMETER. Otherwise every key must be
            // a declared SRDAttribute value.
            if (SRDAttributeList.Length == 0)
            {
                throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
            }

            foreach (SRDAttributeKeyValue SRDAttribute in SRDAttributeList)
            {
                ValidateParam(SRDAttribute.SRDAttributeKey);
            }
        }

        /// <summary>
        /// Validates a given SRDAttribute.
        /// </summary>
        /// <param name="SRDAttributeList">the SRDAttribute to validate</param>
        private void ValidateParam(SRDAttribute[] SRDAttributeList)
        {
            // An empty list is rejected. Each requested attribute must be a declared enum value
            // before GetSRDAttribute builds its result slots.
            if (SRDAttributeList.Length == 0)
            {
                throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
            }

            foreach (SRDAttribute SRDAttribute in SRDAttributeList)
            {
                ValidateParam(SRDAttribute);
            }
        }

        /// <summary>
        /// Deletes a file. Unlike the underlying Delete function, no exception is thrown if the file does not exist or is locked.
        /// </summary>
        /// <param name="sFileName"></param>
        private void Delete(string sFileName)
        {
            // Failures are logged and rethrown. File.Delete itself does not throw when the file is
            // missing. Callers such as TuneConText and the zip helpers catch the exception and log
            // an orphaned temp file.
            string sAdditionalInformation = SharedLogging.FormatArgs("file name", sFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Deleting file (full file name: <{0}>)", sFileName));

                    File.Delete(sFileName);
                }
                catch (Exception ex)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Deleting file failed (full file name: <{0}>)", sFileName), ex);
                    throw;
                }

                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("DFile deleted (full file name: <{0}>)", sFileName));

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Selects an SMAPI proxy in a pool of round-robin selected servers.
        /// </summary>
        /// <param name="sRequestId"></param>
        /// <returns></returns>
        private IRemoteSMAPI GetProxy(String sRequestId)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, "Acquiring exclusive server list access");

                    // The server list object also serves as the lock. Close, Connect(address, ...)
                    // and UpdateServerList take the same monitor. The finally block releases it on
                    // every exit, including the exceptions thrown below.
                    Monitor.Enter(m_oServerList);

                    LogInfo(MethodBase.GetCurrentMethod().Name, "Server list locked");

                    // fail if no servers are in the list
                    if (m_oServerList.Count == 0)
                    {
                        // Clearing the preferred index means the next search starts at a random
                        // position.
                        m_iCurrentServerIndex = -1;

                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("No server registered (server list empty)"));
                        throw new RemoteSMAPIException(Errors.SERVER_NOT_REGISTERED);
                    }

                    // reset state 
                    ServerInfo oSelectedServerInfo = null;
                    ServerInfo oTempServerInfo = null;

                    // if there is a preferred server, try to use it (if disconnected always reconnect on error)
                    bool bPreferredSearch = m_iCurrentServerIndex >= 0;

                    // determine randomly chosen starting position in server array
                    int iStartIndexRandom = m_oRand.Next(m_oServerList.Count);
                    // Example with 4 servers, preferred index 2 and random start 1: index 2 is
                    // evaluated first, then 1, 3 and 0, with 2 skipped on the second pass. The
                    // loop stops when the index wraps back to 1. With no preferred server (index
                    // -1), each index is visited once from the random start.
                    int iCurrentIndexSearch = bPreferredSearch ? m_iCurrentServerIndex : iStartIndexRandom;

                    // minimum penalty
                    int iMinPenalty = int.MaxValue;

                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Enumerating all registered servers (random start index: {0}, server amount: {1})", iStartIndexRandom, m_oServerList.Count));

                    while (true)
                    {
                        // the preferred server is skipped during the regular search since it has already been handled before
                        if (bPreferredSearch || iCurrentIndexSearch != m_iCurrentServerIndex)
                        {
                            oTempServerInfo = (ServerInfo)m_oServerList[iCurrentIndexSearch];

                            bool bUsable = true;

                            // if channel is faulted -> close
                            if (((IClientChannel)oTempServerInfo.oRemoteSMAPIProxy).State == CommunicationState.Faulted)
                            {
                                try
                                {
                                    // Abort tears the faulted channel down, and the following
                                    // Close finds it already closed. The Closed check below then
                                    // sees that state and reconnects the entry in the same pass.
                                    LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Closing faulted channel (index: {0}, {1})", iCurrentIndexSearch, oTempServerInfo));

                                    ((IClientChannel)oTempServerInfo.oRemoteSMAPIProxy).Abort();
                                    ((IClientChannel)oTempServerInfo.oRemoteSMAPIProxy).Close();
                                }
                                catch (Exception ex)
                                {
                                    // we don't care, just keep up searching
                                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Closing faulted channel failed (index: {0}, {1}) -> continuing enumeration", iCurrentIndexSearch, oTempServerInfo), ex);
                                    // A channel that cannot be torn down is skipped for this
                                    // search only. It stays in the list and is tried again on the
                                    // next call.
                                    bUsable = false;
                                }
                            }

                            // if channel is closed -> reconnect
                            if (bUsable && ((IClientChannel)oTempServerInfo.oRemoteSMAPIProxy).State == CommunicationState.Closed)
                            {
                                try
                                {
                                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Reconnecting proxy (index: {0}, {1})", iCurrentIndexSearch, oTempServerInfo));

                                    // Connect(ServerInfo) replaces the proxy on the same entry, so
                                    // the entry keeps its list index. A successful reconnect also
                                    // resets the cached penalty to 0.
                                    Connect(oTempServerInfo);
                                }
                                catch (Exception ex)
                                {
                                    // we don't care, just keep up searching
                                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Proxy reconnection failed (index: {0}, {1}) -> continuing enumeration", iCurrentIndexSearch, oTempServerInfo), ex);
                                    bUsable = false;
                                }
                            }

                            // retrieve penalty for the server
                            if (bUsable)
                            {
                                try
                                {
                                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Retrieving penalty of server (index: {0}, {1})", iCurrentIndexSearch, oTempServerInfo));

                                    // A failing call only logs and skips this server. Its cached
                                    // penalty keeps its old value, and the remaining servers are
                                    // still evaluated.
                                    int iTempPenalty = oTempServerInfo.oRemoteSMAPIProxy.GetPenalty(sRequestId);

                                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Penalty retrieved (penalty: {0}, {1}) -> updating cached penalty", iTempPenalty, oTempServerInfo));

                                    // The cached value only appears in ToString for logging.
                                    // Selection uses the freshly retrieved value.
                                    oTempServerInfo.iPenalty = iTempPenalty;

                                    // update best server
                                    if (iTempPenalty < iMinPenalty || oSelectedServerInfo == null)
                                    {
                                        iMinPenalty = iTempPenalty;
                                        oSelectedServerInfo = oTempServerInfo;

                                        // stop searching on idle server
                                        if (iTempPenalty < 0)
                                        {
                                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Server is idle (index: {0}, {1}) -> selected", iCurrentIndexSearch, oTempServerInfo));
                                            break;
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // we don't care, just keep up searching
                                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Retrieving penalty of server failed (index: {0}, {1}) -> continuing enumeration", iCurrentIndexSearch, oTempServerInfo), ex);
                                }
                            }
                        }

                        // preferred search exhausted -> now iterate
                        if (bPreferredSearch)
                        {
                            // After the preferred pass, the regular walk begins at the random
                            // start. Among the other servers, ties therefore go to whichever comes
                            // first from a random position.
                            iCurrentIndexSearch = iStartIndexRandom;
                            bPreferredSearch = false;
                        }
                        else
                        {
                            // otherwise continue searching until all clients have been evaluated
                            iCurrentIndexSearch = (iCurrentIndexSearch + 1) % m_oServerList.Count;

                            if (iCurrentIndexSearch == iStartIndexRandom)
                            {
                                break;
                            }

                        }
                    }

                    // fail if no server has been selected
                    if (oSelectedServerInfo == null)
                    {
                        // Reached when every server failed to reconnect or to report a penalty.
                        // The preferred index is cleared before the error is thrown.
                        m_iCurrentServerIndex = -1;

                        LogFatal(MethodBase.GetCurrentMethod().Name, String.Format("No usable server has been found (server amount: {0})", m_oServerList.Count));
                        throw new RemoteSMAPIException(Errors.NO_USEABLE_SERVER_FOUND);
                    }

                    // update current index
                    m_iCurrentServerIndex = m_oServerList.IndexOf(oSelectedServerInfo);

                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Preferred server has been selected (index: {0}, {1})", m_iCurrentServerIndex, oSelectedServerInfo));

                    oLog.m_bSucceeded = true;
                    return oSelectedServerInfo.oRemoteSMAPIProxy;
                }

                finally
                {
                    // Released on success and on every exception above, so a failing search never
                    // leaves the list locked.
                    Monitor.Exit(m_oServerList);

                    LogInfo(MethodBase.GetCurrentMethod().Name, "Server list released");
                }
            }
        }

        /// <summary>
        /// Writes the specified local file to the specified remote location via the server.
        /// </summary>
        /// <param name="oRemoteSMAPIProxy"></param>
        /// <param name="sRequestId">usage logging token to uniquely indentify a user request</param>
        /// <param name="sLocalFileName">the local source file name</param>
        /// <param name="sRemoteFileName">the remote target file name</param>
        private void WriteFile(IRemoteSMAPI oRemoteSMAPIProxy, String sRequestId, string sLocalFileName, string sRemoteFileName)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "local file name", sLocalFileName, "remote file name", sRemoteFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                FileStream oFileStream = null;

                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Opening local read file stream (file name: <{0}>)", sLocalFileName));

                    // An open failure is rethrown before the outer try block, so no remote cleanup
                    // runs for it.
                    oFileStream = File.Open(sLocalFileName, FileMode.Open, FileAccess.Read);
                }
                catch (Exception ex)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Opening local read file stream failed (file name: <{0}>)", sLocalFileName), ex);
                    throw;
                }

                try
                {
                    byte[] abHashSource;

                    try
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Computing hash value for local read file stream"));

                        MD5Managed oMD5Managed = new MD5Managed();
                        // The whole local file is hashed once, before any data is sent, and each
                        // attempt is compared against that value. Hashing leaves the stream at its
                        // end, which is why every attempt begins with a Seek to position 0.
                        abHashSource = oMD5Managed.ComputeHash(oFileStream);
                    }
                    catch (Exception ex)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Computing hash value for local read file stream failed (file name: <{0}>)", sLocalFileName), ex);
                        throw;
                    }

                    // Example: a 300,000-byte file gets a 300,000-byte buffer, and a
                    // 5,000,000-byte file gets 1,048,576 bytes. An empty file gives a zero-length
                    // buffer, so the first Read returns 0 and no AppendData call is made.
                    int iTransferBufferSize = (int)Math.Min(oFileStream.Length, TRANSFER_BUFFER_SIZE);

                    byte[] abData;

                    try
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Allocating write buffer (buffer size: {0})", iTransferBufferSize));

                        // create data buffer
                        abData = new byte[iTransferBufferSize];
                    }
                    catch (Exception ex)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Allocating write buffer failed (buffer size: {0})", iTransferBufferSize), ex);
                        throw;
                    }

                    // keep track of the number of retries
                    for (int iIteration = 0; iIteration <= MAX_RETRIES; iIteration++)
                    {

                        try
                        {
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Resetting current position pointer for local read file stream"));

                            // reset position pointer
                            oFileStream.Seek(0, SeekOrigin.Begin);
                        }
                        catch (Exception ex)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Resetting current position poiner for local read file stream failed (file name: <{0}>)", sLocalFileName), ex);
                            throw;
                        }

                        // repeat until we arrived at the end of the stream
                        while (true)
                        {

                            // read from the local file
                            int iBytesRead;

                            try
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Reading data from local read file stream (data size: {0})", abData.Length));

                                // Read fills at most abData.Length bytes. After a short final
                                // chunk has shrunk the buffer, later reads in the same attempt are
                                // limited to that smaller size.
                                iBytesRead = oFileStream.Read(abData, 0, abData.Length);
                            }
                            catch (Exception ex)
                            {
                                LogError(MethodBase.GetCurrentMethod().Name, String.Format("Reading data from local read file stream failed (file name: <{0}>, data size: {1})", sLocalFileName, abData.Length), ex);
                                throw;
                            }

                            // stream exhausted
                            if (iBytesRead == 0)
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Reading data from local read file stream finished (0 bytes read)"));

                                break;
                            }

                            // last data is shorter than buffer
                            if (iBytesRead < abData.Length)
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Remaining data size ({0} bytes ) is smaller than write buffer size ({1} bytes) -> resizing", iBytesRead, abData.Length));

                                // Shrinking matters because AppendData sends the whole array.
                                // Example: a 2,500,000-byte file is sent as 1,048,576, 1,048,576
                                // and 402,848 bytes; the last read shrinks the buffer to 402,848,
                                // and the read after it returns 0.
                                Array.Resize(ref abData, iBytesRead);
                            }

                            // append data to remote file
                            try
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Appending data to remote file via proxy (remote file name: <{0}>, data size: {1})", sRemoteFileName, abData.Length));

                                // Chunks are sent in order under the same remote name, so the
                                // remote file grows with each call.
                                oRemoteSMAPIProxy.AppendData(sRequestId, sRemoteFileName, abData);
                            }
                            catch (Exception ex)
                            {
                                LogError(MethodBase.GetCurrentMethod().Name, String.Format("Appending data to remote file failed (remote file name: <{0}>, data size: {1})", sRemoteFileName, abData.Length), ex);
                                throw;
                            }
                        }

                        // close remote file
                        try
                        {
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Closing remote file via proxy (remote file name: <{0}>, flush: True)", sRemoteFileName));

                            // Close with flush set to true is issued before the remote hash is
                            // requested, so the hash request follows the completed write sequence.
                            oRemoteSMAPIProxy.Close(sRequestId, sRemoteFileName, true);
                        }
                        catch (Exception ex)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Closing remote file via proxy failed (remote file name: <{0}>, flush: True)", sRemoteFileName), ex);
                            throw;
                        }

                        // compare hash values of local and remote file
                        byte[] abHashRemote;

                        try
                        {
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Retrieving hash value for remote file via proxy (remote file name: <{0}>)", sRemoteFileName));

                            oRemoteSMAPIProxy.GetHash(sRequestId, sRemoteFileName, out abHashRemote);
                        }
                        catch (Exception ex)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Retrieving hash value for remote file via proxy failed (remote file name: <{0}>)", sRemoteFileName), ex);
                            throw;
                        }

                        // success -> copy finished 
                        if (CompareArrays(abHashSource, abHashRemote))
                        {
                            oLog.m_bSucceeded = true;
                            return;
                        }
                        // mismatch -> retry if possible
                        else
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Hash mismatch (local hash: <{0}>, remote hash: <{1}>) -> retry ({2} of {3})", abHashSource, abHashRemote, iIteration, MAX_RETRIES));

                            // reset buffer to initial size
                            if (abData.Length < iTransferBufferSize)
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Current write buffer size ({0} bytes ) is smaller than initial buffer size ({1} bytes) -> resizing", abData.Length, iTransferBufferSize));

                                // A short final chunk shrank the buffer. Restoring the initial
                                // size lets the next attempt read full chunks again.
                                Array.Resize(ref abData, iTransferBufferSize);
                            }

                            try
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Deleting invalid remote file via proxy (remote file name: <{0}>)", sRemoteFileName));

                                // The mismatched remote file is removed so the next attempt does
                                // not append after its content. A delete failure is only logged,
                                // and the retry proceeds anyway.
                                oRemoteSMAPIProxy.Delete(sRequestId, sRemoteFileName);
                            }
                            catch (Exception ex)
                            {
                                LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting invalid remote file via proxy failed (remote file name: <{0}>) -> orphaned temp file", sRemoteFileName), ex);
                            }
                        }
                    }

                    // retries exhausted
                    throw new RemoteSMAPIException(Errors.FILEIO);
                }
                catch (Exception)
                {
                    // delete remote file
                    try
                    {
                        // Any exception, including the FILEIO thrown when retries run out, deletes
                        // the remote target before being rethrown. Callers therefore keep no
                        // partial file under the temp name unless this delete also fails.
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Deleting obsolete remote file via proxy (remote file name: <{0}>)", sRemoteFileName));

                        oRemoteSMAPIProxy.Delete(sRequestId, sRemoteFileName);
                    }
                    catch (Exception ex2)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting obsolete remote file via proxy failed (remote file name: <{0}>) -> orphaned temp file", sRemoteFileName), ex2);
                    }

                    throw;
                }

                finally
                {
                    // close local file
                    try
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Closing local read file stream"));

                        // The local stream is closed on success and on failure. A close error is
                        // only logged, so it does not replace the original exception.
                        oFileStream.Close();
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Closing local read file stream failed (file name: <{0}>)", sLocalFileName), ex);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the specified the remote file to the local file location via the server.
        /// </summary>
        /// <param name="oRemoteSMAPIProxy"></param>
        /// <param name="sRequestId">usage logging token to uniquely indentify a user request</param>
        /// <param name="sRemoteFileName">the remote source file name</param>
        /// <param name="sLocalFileName">the local target file name</param>
        private void ReadFile(IRemoteSMAPI oRemoteSMAPIProxy, String sRequestId, string sRemoteFileName, string sLocalFileName)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "remote file name", sRemoteFileName, "local file name", sLocalFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // immediately retrieve hash value to determine validity of the remote data
                byte[] abHashRemote;

                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Retrieving hash value for remote file via proxy (remote file name: <{0}>)", sRemoteFileName));

                    // The remote hash is fetched once, before any data is read. Every retry
                    // compares against this same value.
                    oRemoteSMAPIProxy.GetHash(sRequestId, sRemoteFileName, out abHashRemote);
                }
                catch (Exception ex)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Retrieving hash value for remote file via proxy failed (remote file name: <{0}>)", sRemoteFileName), ex);
                    throw;
                }

                // create local file
                FileStream oFileStream = null;

                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Opening local read/write file stream (file name: <{0}>)", sLocalFileName));

                    // FileMode.CreateNew makes the open fail if the local target already exists.
                    // That failure is rethrown before the outer try block, so no remote close is
                    // attempted.
                    oFileStream = File.Open(sLocalFileName, FileMode.CreateNew, FileAccess.ReadWrite);
                }
                catch (Exception ex)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Opening local read/write file stream failed (file name: <{0}>)", sLocalFileName), ex);
                    throw;
                }

                try
                {
                    // keep track of the number of retries
                    for (int iIteration = 0; iIteration <= MAX_RETRIES; iIteration++)
                    {
                        // repeat until we arrived at the end of the remote stream
                        while (true)
                        {
                            // read from the remote file
                            byte[] abData;

                            try
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Reading data from remote file via proxy (remote file name: <{0}>)", sRemoteFileName));
                                // Each call returns the next chunk of the remote file in abData. A
                                // zero-length array means the remote data is exhausted.
                                oRemoteSMAPIProxy.ReadData(sRequestId, sRemoteFileName, out abData, 0);
                            }
                            catch (Exception ex)
                            {
                                LogError(MethodBase.GetCurrentMethod().Name, String.Format("Reading data from remote file via proxy failed (remote file name: <{0}>)", sRemoteFileName), ex);
                                throw;
                            }

                            // stream exhausted
                            if (abData.Length == 0)
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Reading data from remote file via proxy finished (0 bytes retrieved)"));

                                break;
                            }
                            else
                            {
                                // write data to local file
                                try
                                {
                                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Writing data to local read/write file stream (data size: {0})", abData.Length));
                                    oFileStream.Write(abData, 0, abData.Length);
                                }
                                catch (Exception ex)
                                {
                                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Writing data to local read/write file stream failed (file name: <{0}>, data size: {1})", sLocalFileName, abData.Length), ex);
                                    throw;
                                }

                                // A chunk shorter than TRANSFER_BUFFER_SIZE is taken as the last
                                // one, which saves an extra call that would return nothing.
                                // Example: if the server returns 1,048,576, 1,048,576 and 402,848
                                // bytes, the third chunk ends the loop.
                                if (abData.Length >= TRANSFER_BUFFER_SIZE)
                                {
                                    continue;
                                }

                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Reading data from remote file via proxy finished (retrieved bytes: {0}, buffer size: {1})", abData.Length, TRANSFER_BUFFER_SIZE));

                                break;
                            }
                        }

                        // close remote file
                        try
                        {
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Closing remote file via proxy (remote file name: <{0}>, flush: False)", sRemoteFileName));

                            // Closed without flush, since this side only read. The close comes
                            // before the local copy is checked.
                            oRemoteSMAPIProxy.Close(sRequestId, sRemoteFileName, false);
                        }
                        catch (Exception ex)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Closing remote file via proxy failed (remote file name: <{0}>, flush: False)", sRemoteFileName), ex);
                            throw;
                        }

                        // reset position pointer
                        try
                        {
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Resetting current position poiner for local read/write file stream"));

                            // Writing left the stream at its end. Rewinding lets the hash cover
                            // the whole local copy.
                            oFileStream.Seek(0, SeekOrigin.Begin);
                        }
                        catch (Exception ex)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Resetting current position poiner for local read file stream failed (file name: <{0}>)", sLocalFileName), ex);
                            throw;
                        }

                        byte[] abHashCompare;

                        try
                        {
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Computing hash value for local read/write file stream"));

                            MD5Managed oMD5Managed = new MD5Managed();
                            abHashCompare = oMD5Managed.ComputeHash(oFileStream);
                        }
                        catch (Exception ex)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Computing hash value for local read/write file stream failed (file name: <{0}>)", sLocalFileName), ex);
                            throw;
                        }

                        // success if hash values match
                        if (CompareArrays(abHashCompare, abHashRemote))
                        {
                            // flush and close local file
                            try
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Flushing local read/write file stream"));

                                // Flush runs only after the hashes matched. The finally block
                                // below then closes the stream.
                                oFileStream.Flush();
                            }
                            catch (Exception ex)
                            {
                                LogError(MethodBase.GetCurrentMethod().Name, String.Format("Flushing local read/write file stream failed (file name: <{0}>)", sLocalFileName), ex);
                                throw;
                            }

                            oLog.m_bSucceeded = true;
                            return;
                        }
                        // retry if possible
                        else
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Hash mismatch (local hash: <{0}>, remote hash: <{1}>) -> retry ({2} of {3})", abHashCompare, abHashRemote, iIteration, MAX_RETRIES));

                            // reset position pointer
                            try
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Resetting local read/write file stream"));

                                // Truncating to zero discards the mismatched copy before the next
                                // attempt writes the data again.
                                oFileStream.SetLength(0);
                            }
                            catch (Exception ex)
                            {
                                LogError(MethodBase.GetCurrentMethod().Name, String.Format("Resetting local read/write file stream failed (file name: <{0}>)", sLocalFileName), ex);
                                throw;
                            }
                        }
                    }

                    // retries exhausted
                    throw new RemoteSMAPIException(Errors.FILEIO);
                }
                catch
                {
                    // close remote file
                    try
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Closing remote file via proxy (remote file name: <{0}>, flush: False)", sRemoteFileName));

                        // On any failure the remote file is closed without flush. A close error
                        // here is only logged, so the original exception is the one rethrown.
                        oRemoteSMAPIProxy.Close(sRequestId, sRemoteFileName, false);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Closing remote file via proxy failed (remote file name: <{0}>, flush: False)", sRemoteFileName), ex);
                    }

                    throw;
                }

                // close local file
                finally
                {
                    // close local file
                    try
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Closing local read/write file stream"));

                        // The local stream is closed on every path. Unlike the remote close above,
                        // a failure here is rethrown.
                        oFileStream.Close();
                    }
                    catch (Exception ex)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Closing local read/write file stream failed (local file name: <{0}>, flush: False)", sLocalFileName), ex);
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Reads the specified the remote result file to the local file location via the server and deserializes the contents.
        /// </summary>
        /// <param name="oRemoteSMAPIProxy"></param>
        /// <param name="sRequestId">usage logging token to uniquely indentify a user request</param>
        /// <param name="sRemoteResultFileName">the remote source file name</param>
        /// <param name="oResultList">the deserialized result list</param>
        private void ReadResultFile(IRemoteSMAPI oRemoteSMAPIProxy, String sRequestId, string sRemoteResultFileName, out ArrayList oResultList)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "remote result file  name", sRemoteResultFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // create temp directory at the speech acceptance back end
                string sTempFileName = GetTempFileName(sRemoteResultFileName, true);

                ReadFile(oRemoteSMAPIProxy, sRequestId, sRemoteResultFileName, sTempFileName);

                try
                {
                    // open local file
                    FileStream oFileStream = null;

                    try
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Opening read file stream (file name: <{0}>)", sTempFileName));

                        oFileStream = File.Open(sTempFileName, FileMode.Open, FileAccess.Read);
                    }
                    catch (Exception ex)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Opening read file stream failed (file name: <{0}>)", sTempFileName), ex);
                        throw;
                    }

                    // deserialize
                    try
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Deserializing read file stream"));

                        BinaryFormatter serializer = new BinaryFormatter();
                        // The remote result must hold a BinaryFormatter stream whose root object
                        // is an ArrayList. Any other root type makes the cast throw
                        // InvalidCastException, which is logged and rethrown.
                        oResultList = (ArrayList)serializer.Deserialize(oFileStream);

                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Deserialized result contains {0} items", oResultList.Count));
                    }
                    catch (Exception ex)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Deserializing read file stream failed (file name: <{0}>)", sTempFileName), ex);
                        throw;
                    }

                    // close local file
                    finally
                    {
                        try
                        {
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Closing local read file stream"));

                            // The stream is closed after deserialization succeeds or fails. A
                            // close failure is rethrown after logging.
                            oFileStream.Close();
                        }
                        catch (Exception ex)
                        {
                            LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Closing local read file stream failed (file name: <{0}>)", sTempFileName), ex);
                            throw;
                        }
                    }
                }

                finally
                {
                    try
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Deleting temp local file (file name: {0})", sTempFileName));

                        // The local copy is deleted whether deserialization succeeded or not. A
                        // delete error is only logged.
                        File.Delete(sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting temp local file failed (file name: {0})", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Creates a new instance of the SmIaRemoteClient class.
        /// </summary>
        /// <remarks>
        /// The constructor registers a new channel and completes internal initializations.
        /// </remarks>
        public Client()
        {
            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, null))
            {
                lock (m_oChannelRegisteredLock)
                {
                    // The static flag makes later instances skip registration. If registration
                    // throws, the flag stays false, so the next constructor tries again.
                    if (!m_bChannelRegistered)
                    {
                        try
                        {
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Registering TCP client channel"));

                            // The channel is named after m_sClassName and gets a null sink
                            // provider; the second argument passes false for ensureSecurity.
                            ChannelServices.RegisterChannel(new TcpClientChannel(m_sClassName, null), false);
                            m_bChannelRegistered = true;
                        }
                        catch (Exception ex)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Registering TCP client channel failed"), ex);
                            throw;
                        }
                    }
                }

                m_oServerList = new ArrayList();
                // -1 means no preferred server, and GetProxy then starts its search at a random
                // index. Port -1 means no connection has been made yet.
                m_iCurrentServerIndex = -1;
                m_iPort = -1;

                // The seed adds the process id to the clock ticks, so clients created at the same
                // tick in different processes still draw different start indices.
                m_oRand = new Random((int)DateTime.Now.Ticks + Process.GetCurrentProcess().Id);

                oLog.m_bSucceeded = true;
            }
        }

        #region IClient methods

        #region 1. Connection Management

        public void Open(String[] addressList)
        {
            // Connects without authentication: null credentials and false go to the private
            // overload.
            Open(addressList, null, null, false);
        }


        public void Open(String[] addressList, string username, string password)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("address amount", addressList.Length, "user name", username);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // When both credentials are missing, authenticated mode still runs, under the
                // fixed guest user name and with whatever null or empty password was passed.
                if (String.IsNullOrEmpty(username) && String.IsNullOrEmpty(password))
                {
                    username = "RemoteSMAPI_Guest";
                }

                Open(addressList, username, password, true);
            }
        }

        private void Open(String[] addressList, string username, string password, bool authenticate)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("address amount", addressList.Length, "user name", username, "authenticate", authenticate);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // prepare return value
                bool bSucceeded = false;

                // fail if empty
                if (addressList.Length == 0)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, "Address list is empty");
                    throw new RemoteSMAPIException(Errors.NO_NAME);
                }

                // process all listed servers
                foreach (string sAddress in addressList)
                {
                    // Addresses are tried in order, and the first one that connects and whose
                    // server list can be built ends the loop. Connect with select set to true must
                    // come before UpdateServerList, which refuses to run without a preferred
                    // server. Afterwards the preferred index is cleared, so GetProxy chooses by
                    // penalty from a random start.
                    try
                    {
                        // check for port (at least a colon must be present)
                        if (sAddress.LastIndexOf(':') < 0)
                        {
                            // Example: "host1:1234" passes and is handed to
                            // SharedTools.BaseAddress, Port and IsHTTPS. "host1" has no colon, so
                            // it fails with Errors.INVALID_API_USAGE, and the catch below moves on
                            // to the next address.
                            throw new RemoteSMAPIException(Errors.INVALID_API_USAGE);
                        }
                        // connect to the preferred server
                        Connect(SharedTools.BaseAddress(sAddress), SharedTools.Port(sAddress), true, authenticate, username, password, SharedTools.IsHTTPS(sAddress));

                        // initialize list of other remote servers known
                        UpdateServerList(null);

                        // change back from selecting the preferred server first
                        m_iCurrentServerIndex = -1;

                        // skip remaining attempts if connection succeeds
                        bSucceeded = true;
                        break;
                    }
                    catch (Exception ex)
                    {
                        // Close tears down every server registered so far, including any that
                        // UpdateServerList added before failing. The next address therefore starts
                        // from an empty list.
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Connecting to configured server failed (name: <{0}>)", sAddress), ex);

                        // close the connection that failed
                        Close();
                    }
                }

                // Reached only when every address failed, whether on connecting or on building the
                // server list.
                if (!bSucceeded)
                {
                    LogFatal(MethodBase.GetCurrentMethod().Name, "All connection attempts have failed");
                    throw new RemoteSMAPIException(Errors.NO_CONNECTION);
                }

                oLog.m_bSucceeded = true;
            }
        }

        public void OpenWithConfigFile(string configFileName)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("config file name", configFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Connects without authentication: null credentials and false go to the private
                // overload.
                OpenWithConfigFile(configFileName, null, null, false);
            }
        }

        public void OpenWithConfigFile(string configFileName, string username, string password)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("config file name", configFileName, "Username", username);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                if (String.IsNullOrEmpty(username) && String.IsNullOrEmpty(password))
                {
                    // As in Open, missing credentials become the guest user name in authenticated
                    // mode.
                    username = "RemoteSMAPI_Guest";
                }

                OpenWithConfigFile(configFileName, username, password, true);
            }
        }

        private void OpenWithConfigFile(string configFileName, string username, string password, bool authenticate)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("config file name", configFileName, "Username", username, "Authenticate", authenticate);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // validate configuration file
                ValidateFileName(configFileName, true, false);

                SServerData[] asServerDatas = null;

                try
                {
                    XmlConfiguration oXmlConfiguration = new XmlConfiguration(configFileName);
                    // The file is parsed again later, inside UpdateServerList, which reads its
                    // alias, name and pattern entries as discovery filters.
                    oXmlConfiguration.GetServerList(out asServerDatas);

                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Connection configuration file <{0}> processed (server amount: {1})", configFileName, asServerDatas.Length));
                }
                catch (Exception ex)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Reading connection configuration failed (file name: <{0}>)", configFileName), ex);
                    throw;
                }

                bool bFoundServer = false;
                bool bSucceeded = false;

                // try to connect to all configured servers
                foreach (SServerData stServerData in asServerDatas)
                {
                    // Entries without a name cannot be connected to directly and are skipped here.
                    // Pattern-only entries can still act as filters in UpdateServerList.
                    if (stServerData.name != null && stServerData.name != "")
                    {
                        // bFoundServer separates two failures: a file with no connectable entry
                        // gives Errors.INVALID_CONFIG_FILE, while a file whose servers all failed
                        // gives Errors.NO_CONNECTION.
                        bFoundServer = true;

                        // Unlike Open, the port comes from the entry's port field rather than from
                        // the address text. The same preferred-server sequence follows, with the
                        // file passed on for filtering.
                        try
                        {
                            // connect to the preferred server
                            Connect(SharedTools.BaseAddress(stServerData.name), stServerData.port, true, authenticate, username, password, SharedTools.IsHTTPS(stServerData.name));

                            // initialize list of other remote servers known
                            UpdateServerList(configFileName);

                            // change back from selecting the preferred server first
                            m_iCurrentServerIndex = -1;

                            // skip remaining attempts if connection succeeds
                            bSucceeded = true;
                            break;
                        }
                        catch (Exception ex)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Connecting to configured server failed (name: <{0}>, port: {1})", stServerData.name, stServerData.port), ex);

                            // close the connection that failed
                            Close();
                        }
                    }
                }

                if (!bFoundServer)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Connection configuration file <{0}> does not contain a valid server address (server amount: {1})", configFileName, asServerDatas.Length));
                    throw new RemoteSMAPIException(Errors.INVALID_CONFIG_FILE);
                }

                // fail if no connection succeeded
                if (!bSucceeded)
                {
                    LogFatal(MethodBase.GetCurrentMethod().Name, "All connection attempts have failed");
                    throw new RemoteSMAPIException(Errors.NO_CONNECTION);
                }

                oLog.m_bSucceeded = true;
            }
        }

        public void Close()
        {
            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, null))
            {
                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, "Acquiring exclusive server list access");

                    // Takes the same lock as GetProxy, so a call that is choosing a proxy cannot
                    // see the list half cleared.
                    Monitor.Enter(m_oServerList);

                    LogInfo(MethodBase.GetCurrentMethod().Name, "Server list locked");

                    // disconnect any known server
                    foreach (ServerInfo oServerInfo in m_oServerList)
                    {
                        try
                        {
                            Disconnect(oServerInfo);
                        }
                        catch (Exception ex)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Disconnecting channel failed ({0}) -> continue", oServerInfo), ex);
                            // A failed disconnect is logged and the loop goes on, so one broken
                            // channel does not keep the others open.
                            continue;
                        }
                    }

                    // empty list
                    m_oServerList.Clear();
                    // Reset to no preferred server and no default port, so the next Open starts
                    // from scratch.
                    m_iCurrentServerIndex = -1;
                    m_iPort = -1;
                }
                finally
                {
                    Monitor.Exit(m_oServerList);

                    LogInfo(MethodBase.GetCurrentMethod().Name, "Server list released");
                }

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Connects to a remote service peer specified by server info.
        /// </summary>
        /// <param name="oServerInfo">the specification of the server to connect</param>
        private void Connect(ServerInfo oServerInfo)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("server info", oServerInfo);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // The URL is computed once from scheme, address and port, and is used both for
                // logging and for the endpoint.
                string url = oServerInfo.CombinedAddress;

                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Initializing proxy (url: <{0}>)", url));
                    
                    ChannelFactory<IRemoteSMAPI> factory;

                    // apply specified shared binding
                    try
                    {
                        // SharedTools.CreateBinding chooses the binding from the HTTPS and
                        // authentication flags. ExtendedServiceBehavior is added to every
                        // endpoint, whatever the binding.
                        factory = new ChannelFactory<IRemoteSMAPI>(SharedTools.CreateBinding(oServerInfo.bHTTPS, oServerInfo.bAuthenticate));
                        factory.Endpoint.Behaviors.Add(new ExtendedServiceBehavior());

                        if (oServerInfo.bHTTPS)
                        {
                            // Over HTTPS, an unauthenticated connection still presents the guest
                            // user name together with the entry's password. ChainTrust requires
                            // the service certificate to chain to a trusted root.
                            factory.Credentials.UserName.UserName = oServerInfo.bAuthenticate ? oServerInfo.sUserName : "RemoteSMAPI_Guest";
                            factory.Credentials.UserName.Password = oServerInfo.sPassword;
                            factory.Credentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.ChainTrust;
                        }

                        // relax MaxItemsInObjectGraph quota
                        foreach (OperationDescription ops in factory.Endpoint.Contract.Operations)
                        {
                            // Raising MaxItemsInObjectGraph to Int32.MaxValue on every operation
                            // lifts the serializer's default object-count quota for large replies
                            // such as job or user lists.
                            DataContractSerializerOperationBehavior dataContractBehavior = ops.Behaviors.Find<DataContractSerializerOperationBehavior>();
                            if (dataContractBehavior != null)
                            {
                                dataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Creating channel factoy failed"), ex);
                        throw;
                    }

                    // A new factory and channel are built for each connection and wrapped by
                    // ExtendedClientProxy.Create. The next line sets the operation timeout to
                    // three hours. Code elsewhere casts the result to IContextChannel,
                    // IClientChannel and IDisposable.
                    oServerInfo.oRemoteSMAPIProxy = ExtendedClientProxy.Create(factory.CreateChannel(new EndpointAddress(url)));
                    ((IContextChannel)oServerInfo.oRemoteSMAPIProxy).OperationTimeout = new TimeSpan(3, 0, 0);
                }
                catch (Exception ex)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Creating proxy failed (url: <{0}>)", url), ex);
                    throw;
                }

                // initialize to inactive
                oServerInfo.iPenalty = 0;

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Disconnects a remote service peer specified by address and port.
        /// </summary>
        /// <param name="oServerInfo">the specification of the server to disconnect</param>
        private void Disconnect(ServerInfo oServerInfo)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("server info", oServerInfo);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                try
                {
                    // graceful shut down
                    try
                    {
                        // A graceful Close is tried first. If it throws, Abort followed by Close
                        // forces the channel down, and only a failure in that fallback or in
                        // Dispose reaches the outer handler.
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Closing channel (graceful) ({0})", oServerInfo));

                        ((IClientChannel)oServerInfo.oRemoteSMAPIProxy).Close();
                    }
                    // improper shut down
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Closing channel (graceful) failed -> abort ({0})", oServerInfo), ex);

                        ((IClientChannel)oServerInfo.oRemoteSMAPIProxy).Abort();
                        ((IClientChannel)oServerInfo.oRemoteSMAPIProxy).Close();
                    }

                    ((IDisposable)oServerInfo.oRemoteSMAPIProxy).Dispose();
                    // The entry no longer has a usable proxy. Close and UpdateServerList both drop
                    // disconnected entries from the list they rebuild.
                    oServerInfo.oRemoteSMAPIProxy = null;
                }
                catch (Exception ex)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Closing channel failed ({0})", oServerInfo), ex);
                    throw;
                }

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Connects to a remote service peer specified by address and port.
        /// </summary>
        /// <param name="address">the address (IP or hostname)</param>
        /// <param name="port">the port of the connection</param>
        /// <param name="select">if set to true, the specified server is set the preferred server</param>
        /// <param name="authenticate">if set to true, the connection is authenticated</param>
        /// <param name="username">the user name used for authentication</param>
        /// <param name="password">the password used for authentication</param>
        /// <param name="https">if set to true, HTTPS is used instead of TCP</param>
        private void Connect(string address, int port, bool select, bool authenticate, string username, string password, bool https)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("address", address, "port", port, "https", https);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Remembers port, authentication flag and credentials as defaults for servers
                // discovered later. Every call overwrites them, including the calls
                // UpdateServerList makes with these same values.
                m_iPort = port;
                m_bAuthenticate = authenticate;
                m_sUserName = username;
                m_sPassword = password;
                ServerInfo oServerInfo = new ServerInfo();
                oServerInfo.sAddress = address;
                oServerInfo.bAuthenticate = authenticate;
                oServerInfo.sUserName = username;
                oServerInfo.sPassword = password;
                oServerInfo.bHTTPS = https;
                oServerInfo.iPort = port;

                // The proxy is created before the list lock is taken, so a connection that fails
                // never enters the list.
                Connect(oServerInfo);

                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, "Acquiring exclusive server list access");

                    Monitor.Enter(m_oServerList);

                    LogInfo(MethodBase.GetCurrentMethod().Name, "Server list locked");

                    m_oServerList.Add(oServerInfo);

                    // use this server if explicitly selected
                    if (select)
                    {
                        // The new entry was appended last, so Count - 1 is its index. Open relies
                        // on this to give UpdateServerList a preferred server.
                        m_iCurrentServerIndex = m_oServerList.Count - 1;
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Preferred server has been explicitly selected (index: {0}, {1})", m_iCurrentServerIndex, oServerInfo));
                    }
                }
                finally
                {
                    Monitor.Exit(m_oServerList);

                    LogInfo(MethodBase.GetCurrentMethod().Name, "Server list released");
                }

                oLog.m_bSucceeded = true;
            }
        }

        private void UpdateServerList(string configFileName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "file name", configFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // initialize before try to ensure getting cleaned no matter what
                Dictionary<string, SServerData> oLookup = new Dictionary<string, SServerData>(StringComparer.OrdinalIgnoreCase);
                // oLookup holds exact entries keyed by alias or name, compared case-insensitively.
                // The two regex lists hold name and address patterns. All three stay empty without
                // a configuration file, and empty lookups turn filtering off further below.
                List<Regex> oNameRegexLookup = new List<Regex>();
                List<Regex> oAddressRegexLookup = new List<Regex>();

                // collect real names/IP addresses specified by name only in the configuration file
                if (configFileName != null)
                {
                    try
                    {
                        SServerData[] asServerDatas;

                        XmlConfiguration oXmlConfiguration = new XmlConfiguration(configFileName);
                        oXmlConfiguration.GetServerList(out asServerDatas);

                        // evaluate configuration
                        int iConfigErrors = 0;

                        foreach (SServerData stServerData in asServerDatas)
                        {
                            // entries with an alias are looked up by their alias and require a name without patterns
                            if (stServerData.alias != null)
                            {
                                // An aliased entry needs a concrete name and no patterns,
                                // otherwise it counts as a configuration error. A later entry with
                                // the same key replaces an earlier one.
                                if (stServerData.name == null || stServerData.name_pattern != null || stServerData.address_pattern != null)
                                {
                                    iConfigErrors++;
                                }
                                else
                                {
                                    // Keyed by alias: a discovered computer whose full name or IP
                                    // text equals the alias is connected under this entry's name
                                    // and port instead of its own.
                                    oLookup[stServerData.alias] = stServerData;
                                }
                            }
                            // entries with a name are looked up by their name and must not contain patterns
                            else if (stServerData.name != null)
                            {
                                if (stServerData.name_pattern != null || stServerData.address_pattern != null)
                                {
                                    iConfigErrors++;
                                }
                                else
                                {
                                    // Keyed by name: a discovered computer whose full name or IP
                                    // text matches connects with this entry's name and port.
                                    oLookup[stServerData.name] = stServerData;
                                }
                            }
                            // process name/address regex
                            else if (stServerData.name_pattern != null || stServerData.address_pattern != null)
                            {
                                // store valid regexes
                                if (stServerData.name_pattern != null)
                                {
                                    // Patterns are compiled as written. An invalid pattern throws
                                    // ArgumentException, which the catch below logs, leaving only
                                    // the entries processed so far in the lookups.
                                    oNameRegexLookup.Add(new Regex(stServerData.name_pattern));
                                }

                                if (stServerData.address_pattern != null)
                                {
                                    oAddressRegexLookup.Add(new Regex(stServerData.address_pattern));
                                }
                            }
                            // count empty entries
                            else
                            {
                                // An entry with no alias, name or pattern counts as an error but
                                // does not stop processing.
                                iConfigErrors++;
                            }
                        }

                        if (iConfigErrors > 0)
                        {
                            LogError(MethodBase.GetCurrentMethod().Name, String.Format("Connection configuration file <{0}> contains {1} invalid {2}", configFileName, iConfigErrors, iConfigErrors == 1 ? "entry" : "entries"));
                        }

                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Connection configuration file <{0}> processed (server amount: {1}, name wildcard amount: {2}, address wildcard amount: {3})", configFileName, oLookup.Count, oNameRegexLookup.Count, oAddressRegexLookup.Count));
                    }
                    catch (Exception ex)
                    {
                        // Read errors are only logged, and discovery continues with whatever
                        // entries were collected before the failure.
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Reading connection configuration failed (file name: <{0}>)", configFileName), ex);
                    }
                }

                object oFilterCriteria = null;

                // retrieve running applications
                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Retrieving running applications via proxy"));

                // Discovery asks a proxy from GetProxy; right after Open, the list holds only the
                // preferred server. No result file name is passed, so unlike EnumGenericInfo there
                // is no ReadResultFile fallback here.
                IRemoteSMAPI proxy = GetProxy(sRequestId);
                proxy.EnumGenericInfo(sRequestId, EnumAction.RunningApplications, null, out ArrayList oRunningApps, GET_ALL, ref oFilterCriteria, null, 0);

                // retrieve workstations
                oFilterCriteria = null;

                proxy.EnumGenericInfo(sRequestId, EnumAction.Workstations, null, out ArrayList oWorkstations, GET_ALL, ref oFilterCriteria, null, 0);

                // map workstation names to full computer name
                Dictionary<string, string> oWorkstationMapping = new Dictionary<string, string>();

                foreach (WorkstationInfo oWorkstationInfo in oWorkstations)
                {
                    // A later duplicate of a workstation name overwrites the earlier one. This
                    // dictionary uses the default comparer and is case-sensitive, unlike the
                    // server lookups.
                    oWorkstationMapping[oWorkstationInfo.WorkstationName] = oWorkstationInfo.FullComputerName;
                }

                // try to establish connections to all newly registered remote work stations
                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, "Acquiring exclusive server list access");

                    Monitor.Enter(m_oServerList);

                    LogInfo(MethodBase.GetCurrentMethod().Name, "Server list locked");

                    ServerInfo oCurrentServerInfo = null;

                    // Open's Connect call with select set to true provides the preferred server
                    // this method needs. Without one, it fails with Errors.INTERNAL before
                    // touching the list.
                    if (m_iCurrentServerIndex < 0)
                    {
                        LogFatal(MethodBase.GetCurrentMethod().Name, String.Format("Current server index {0} is invalid", m_iCurrentServerIndex));
                        throw new RemoteSMAPIException(Errors.INTERNAL);
                    }

                    oCurrentServerInfo = (ServerInfo)m_oServerList[m_iCurrentServerIndex];

                    // shift the current server to the end of the server list to have it disconnected last
                    m_oServerList.RemoveAt(m_iCurrentServerIndex);
                    m_oServerList.Add(oCurrentServerInfo);

                    Dictionary<string, ServerInfo> oExistingConnectionsLookup = new Dictionary<string, ServerInfo>(StringComparer.OrdinalIgnoreCase);

                    // remove all connections and store server infos in lookup
                    foreach (ServerInfo oServerInfo in m_oServerList)
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Adding registered server to lookup map ({0})", oServerInfo));

                        ServerInfo oTempServerInfo = null;

                        // When two entries share a combined address, the one seen earlier is
                        // disconnected and the later one kept. Because the current server was just
                        // moved to the end, it always survives a duplicate of itself.
                        if (oExistingConnectionsLookup.TryGetValue(oServerInfo.CombinedAddress, out oTempServerInfo))
                        {
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Disconnecting duplicate server ({0})", oTempServerInfo));
                            Disconnect(oTempServerInfo);

                            oExistingConnectionsLookup.Remove(oServerInfo.CombinedAddress);
                        }

                        oExistingConnectionsLookup[oServerInfo.CombinedAddress] = oServerInfo;
                    }

                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Resetting server list (server amount: {0}) and registering current server (index {1}, address: <{2}>)", m_oServerList.Count, m_iCurrentServerIndex, oCurrentServerInfo.CombinedAddress));

                    // empty the list
                    m_oServerList.Clear();
                    // The list is rebuilt with the current server at index 0. Entries still in the
                    // lookup are candidates for reuse, and any left over at the end get
                    // disconnected.
                    m_oServerList.Add(oCurrentServerInfo);
                    oExistingConnectionsLookup.Remove(oCurrentServerInfo.CombinedAddress);
                    m_iCurrentServerIndex = 0;

                    // enumerate all running applications
                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Enumerating all running applications (application amount: {0})", oRunningApps.Count));

                    foreach (RunningAppInfo oRunningAppInfo in oRunningApps)
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Evaluating application (name: <{0}>, type: {1}, worksation: <{2}>)", oRunningAppInfo.ApplicationName, oRunningAppInfo.ApplicationType, oRunningAppInfo.WorkstationName));

                        // check for remote work station
                        if (oRunningAppInfo.ApplicationType == ApplicationType.RemoteSMAPISystemTask)
                        {
                            string sServerName;

                            // Applications whose workstation is unknown or maps to an empty full
                            // computer name are skipped.
                            if (oWorkstationMapping.TryGetValue(oRunningAppInfo.WorkstationName, out sServerName) && sServerName != "")
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Mapping workstation name <{0}> to full computer name <{1}>", oRunningAppInfo.WorkstationName, sServerName));
                            }
                            else
                            {
                                LogError(MethodBase.GetCurrentMethod().Name, String.Format("Mapping workstation name <{0}> to full computer name failed -> workstation is skipped", oRunningAppInfo.WorkstationName));
                                continue;
                            }

                            // A case-insensitive match against the current server's address means
                            // the server is already registered. This first check uses the raw full
                            // computer name; the later check uses the name chosen by
                            // configuration.
                            if (String.Compare(sServerName, oCurrentServerInfo.sAddress, true) == 0)
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Server full computer name <{0}> matches current server address -> already registered, filtering is omitted", sServerName));
                                continue;
                            }

                            // GetServerAddresses returns null when DNS cannot resolve the name,
                            // and the server is then skipped. The resolved addresses feed the IP
                            // lookup and the address patterns below.
                            IPAddress[] aoServerAddresses = GetServerAddresses(sServerName);
                            if (aoServerAddresses == null)
                            {
                                LogError(MethodBase.GetCurrentMethod().Name, String.Format("Server full computer name <{0}> can not be resolved -> server is skipped", sServerName));
                                continue;
                            }

                            // prepare default configuration
                            string sConnectionName = sServerName;
                            // Defaults: connect under the full computer name on the port of the
                            // most recent Connect call.
                            int iConnectionPort = m_iPort;

                            // skip the server if it does not match the criteria in the configuration file (only if such a configuration was provided)
                            if ((oLookup.Count > 0) || (oNameRegexLookup.Count > 0) || (oAddressRegexLookup.Count > 0))
                            {
                                // Filtering applies only when the configuration produced at least
                                // one entry or pattern. With none, every resolvable discovered
                                // server is accepted.
                                bool bMatches = false;

                                // check if found in configuration file by name lookup (respect IP address as well, but do not override name if matched by IP)
                                if (oLookup.Count > 0)
                                {
                                    SServerData oServerData = default(SServerData);

                                    // try full computer name first
                                    if (oLookup.TryGetValue(sServerName, out oServerData))
                                    {
                                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Server full computer name <{0}> found in connection configuration (name: <{1}>, port: {2})", sServerName, oServerData.name, oServerData.port.ToString()));
                                        bMatches = true;
                                    }
                                    else
                                    {
                                        // try all known IP addresses thereafter
                                        foreach (IPAddress oServerAddress in aoServerAddresses)
                                        {
                                            // Example: an entry whose alias equals the text of one
                                            // of the resolved addresses matches this server, which
                                            // is then connected under that entry's name and port.
                                            if (oLookup.TryGetValue(oServerAddress.ToString(), out oServerData))
                                            {
                                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Server IP address <{0}> found in connection configuration (name: <{1}>, port: {2})", oServerAddress.ToString(), oServerData.name, oServerData.port.ToString()));
                                                bMatches = true;
                                                break;
                                            }
                                        }
                                    }

                                    // if found: override default configuration
                                    if (bMatches)
                                    {
                                        // Only exact entries override name and port. Matches by
                                        // name or address pattern keep the defaults from above.
                                        sConnectionName = oServerData.name;
                                        iConnectionPort = oServerData.port;
                                    }
                                }

                                // check if found in configuration file by name wildcard
                                if (!bMatches && oNameRegexLookup.Count > 0)
                                {
                                    foreach (Regex oRegex in oNameRegexLookup)
                                    {
                                        // The first name pattern that matches anywhere in the full
                                        // computer name accepts the server. Regex.IsMatch is
                                        // unanchored unless the pattern itself contains anchors.
                                        if (oRegex.IsMatch(sServerName))
                                        {
                                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Server full computer name <{0}> matches connection configuration name wildcard <{1}> -> using default configuration (name: <{2}>, port: {3})", sServerName, oRegex.ToString(), sConnectionName, iConnectionPort.ToString()));
                                            bMatches = true;
                                            break;
                                        }
                                    }
                                }

                                // check if found in configuration file by address wildcard
                                if (!bMatches && oAddressRegexLookup.Count > 0)
                                {
                                    foreach (Regex oRegex in oAddressRegexLookup)
                                    {
                                        foreach (IPAddress oServerAddress in aoServerAddresses)
                                        {
                                            // Address patterns are tried against the text of each
                                            // resolved address. The first match on any address
                                            // accepts the server with the default name and port.
                                            if (oRegex.IsMatch(oServerAddress.ToString()))
                                            {
                                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Server IP address <{0}> matches connection configuration address wildcard <{1}> -> using default configuration (name: <{2}>, port: {3})", oServerAddress.ToString(), oRegex.ToString(), sConnectionName, iConnectionPort.ToString()));
                                                bMatches = true;
                                                break;
                                            }
                                        }

                                        if (bMatches)
                                        {
                                            break;
                                        }
                                    }
                                }

                                // skip if not found or different port
                                if (!bMatches)
                                {
                                    // With filtering active, a server matched by no entry or
                                    // pattern is left out of the list.
                                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Server (full computer name: <{0}>) does not match any connection configuration criteria -> server is skipped", sServerName));
                                    continue;
                                }
                            }

                            // skip the connection, it has already been processed above
                            if (String.Compare(sConnectionName, oCurrentServerInfo.sAddress, true) == 0)
                            {
                                // An exact entry may redirect a discovered computer to the current
                                // server's address. That server is already at index 0 and is not
                                // added twice.
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Selected name <{0}> matches current server address -> already registered", sConnectionName));
                                continue;
                            }

                            // transfer known servers to the new list (after filtering, see above)
                            ServerInfo oTempServerInfo;
                            // The temporary ServerInfo only computes the combined address with the
                            // same format, scheme and port used for the lookup keys, so existing
                            // connections are matched exactly.
                            string sCombinedAddress = new ServerInfo() { sAddress = SharedTools.BaseAddress(sConnectionName), iPort = iConnectionPort, bHTTPS = SharedTools.IsHTTPS(sConnectionName) }.CombinedAddress;

                            if (oExistingConnectionsLookup.TryGetValue(sCombinedAddress, out oTempServerInfo))
                            {
                                LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Registering known server (<{0}>)", oTempServerInfo));

                                // A reused entry keeps its open proxy. Removing it from the lookup
                                // protects it from the disconnect loop below.
                                m_oServerList.Add(oTempServerInfo);
                                oExistingConnectionsLookup.Remove(sCombinedAddress);
                                continue;
                            }

                            // otherwise connect to the newly discovered server
                            LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Connecting and registering new server (address: <{0}>, port: {1})", sConnectionName, iConnectionPort));
                            // New servers get the stored credentials and are appended without
                            // becoming preferred. Connect takes the list lock again, which works
                            // because Monitor is reentrant for the thread that already holds it.
                            Connect(SharedTools.BaseAddress(sConnectionName), iConnectionPort, false, m_bAuthenticate, m_sUserName, m_sPassword, SharedTools.IsHTTPS(sConnectionName));
                        }
                    }

                    // evaluate existing connections that are not in the new list and terminate them
                    foreach (ServerInfo oObsoleteServerInfo in oExistingConnectionsLookup.Values)
                    {
                        LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Disconnecting obsolete server (<{0}>)", oObsoleteServerInfo));

                        // Connections that the server no longer lists, or that filtering excluded,
                        // are closed here. Their entries were not re-added to the rebuilt list.
                        Disconnect(oObsoleteServerInfo);
                    }
                }
                finally
                {
                    Monitor.Exit(m_oServerList);

                    LogInfo(MethodBase.GetCurrentMethod().Name, "Server list released");
                }

                oLog.m_bSucceeded = true;
            }
        }

        #endregion 1. Connection Management

        #region 2. User Management

        public UserInfo GetUserInfo(String userName)
        {
            // Each public call creates its own request id, passes it to the proxy, and sets
            // m_bSucceeded only after the remote call returns. An exception leaves the flag unset
            // when the log scope is disposed.
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).GetUserInfo(sRequestId, userName, out UserInfo stUserInfo, 0);

                oLog.m_bSucceeded = true;
                return stUserInfo;
            }
        }

        private void EnumUserInfo(String conTextName, out ArrayList userInfoList)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "ConText name", conTextName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // A remote temp name is offered for the result. If the reply carries no list, the
                // list is fetched from that remote file through ReadResultFile.
                string sTempFileName = GetTempFileName(null, false);

                proxy.EnumUserInfo(sRequestId, conTextName, out userInfoList, sTempFileName, 0);

                if (userInfoList == null)
                {
                    ReadResultFile(proxy, sRequestId, sTempFileName, out userInfoList);
                }

                oLog.m_bSucceeded = true;
            }
        }

        public UserInfo[] EnumUserInfo(String conTextName)
        {
            ArrayList oUserInfo;
            EnumUserInfo(conTextName, out oUserInfo);

            // Copies into a typed array. Every element must be a UserInfo, or the foreach cast
            // throws InvalidCastException.
            UserInfo[] ret = new UserInfo[oUserInfo.Count];
            int i = 0;

            foreach (UserInfo oInfo in oUserInfo)
            {
                ret[i++] = oInfo;
            }

            return ret;
        }

        public UserInfo[] EnumUserInfo()
        {
            return EnumUserInfo(null);
        }

        public ConTextInfo GetConTextInfo(String conTextName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "ConText name", conTextName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).GetConTextInfo(sRequestId, conTextName, out ConTextInfo stConTextInfo, 0);
                
                oLog.m_bSucceeded = true;
                return stConTextInfo;
            }
        }

        private void EnumConTextInfo(String userName, out ArrayList conTextInfoList)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // No result file is offered here, so the list comes only from the reply.
                GetProxy(sRequestId).EnumConTextInfo(sRequestId, userName, out conTextInfoList, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public ConTextInfo[] EnumConTextInfo(String userName)
        {
            ArrayList oConTextInfo;
            EnumConTextInfo(userName, out oConTextInfo);

            // Every element must be a ConTextInfo, or the foreach cast throws.
            ConTextInfo[] ret = new ConTextInfo[oConTextInfo.Count];
            int i = 0;

            foreach (ConTextInfo oInfo in oConTextInfo)
            {
                ret[i++] = oInfo;
            }

            return ret;
        }

        public ConTextInfo[] EnumConTextInfo()
        {
            return EnumConTextInfo(null);
        }

        #endregion 2. User Management

        #region 3. Profile Management

        public LanguageInfo GetLanguageInfo(LanguageId languageId)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "language id", languageId);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Checked locally, so an undeclared LanguageId fails before any server is
                // contacted.
                ValidateParam(languageId);

                GetProxy(sRequestId).GetLanguageInfo(sRequestId, languageId, out LanguageInfo stLanguageInfo, 0);

                oLog.m_bSucceeded = true;
                return stLanguageInfo;
            }
        }

        #endregion 3. Profile Management

        #region 4. ProcessJobs Management

        public void QueueJob(String soundFileName, JobInfo jobInfo, bool checkSoundQuality)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "sound file name", soundFileName, "job name", jobInfo.JobName, "check sound quality", checkSoundQuality);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // The sound file must exist locally, and the job's enums are checked before a
                // proxy is chosen.
                ValidateFileName(soundFileName, true, false);
                ValidateParam(jobInfo);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(soundFileName, false);

                // The sound file is uploaded under a remote temp name that keeps its extension.
                // The job is queued from that copy, and the finally block deletes the copy even
                // when queuing throws.
                WriteFile(proxy, sRequestId, soundFileName, sTempFileName);

                try
                {
                    proxy.QueueJob(sRequestId, sTempFileName, jobInfo, checkSoundQuality, 0);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote sound file failed (remote file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        public void QueueJob(String soundFileName, JobInfo jobInfo)
        {
            // Defaults to no sound-quality check.
            QueueJob(soundFileName, jobInfo, false);
        }


        public JobInfo GetJobInfo(String jobName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).GetJobInfo(sRequestId, jobName, out JobInfo stJobInfo, 0);

                oLog.m_bSucceeded = true;
                return stJobInfo;
            }
        }

        private void QueryJobs(String query, Int32 maxAmount, out ArrayList jobInfoList)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "query", query, "max amount", maxAmount);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // Same result-file fallback as EnumUserInfo: an empty reply list means the result
                // is read from the remote temp file.
                string sTempFileName = GetTempFileName(null, false);

                proxy.QueryJobs(sRequestId, query, maxAmount, out jobInfoList, sTempFileName, 0);

                if (jobInfoList == null)
                {
                    ReadResultFile(proxy, sRequestId, sTempFileName, out jobInfoList);
                }

                oLog.m_bSucceeded = true;
            }
        }

        public JobInfo[] QueryJobs(String query, Int32 maxAmount)
        {
            ArrayList oJobInfo;
            QueryJobs(query, maxAmount, out oJobInfo);

            // Every element must be a JobInfo, or the foreach cast throws.
            JobInfo[] ret = new JobInfo[oJobInfo.Count];
            int i = 0;

            foreach (JobInfo oInfo in oJobInfo)
            {
                ret[i++] = oInfo;
            }

            return ret;
        }

        public JobInfo[] QueryJobs(String query)
        {
            // GET_ALL (-1) requests every matching job.
            return QueryJobs(query, GET_ALL);
        }

        public JobInfo[] QueryJobs()
        {
            return QueryJobs(null, GET_ALL);
        }

        public JobStatus ExportJobToSRD(String jobName, string SRDFileName, JobStatus desiredJobStatus, ExportSRDInfo exportInfo, ConversionMode conversionMode)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "SRD file name", SRDFileName, "desired job status", desiredJobStatus, "conversion mode", conversionMode);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(desiredJobStatus);
                ValidateParam(exportInfo);
                ValidateParam(conversionMode);
                // The SRD target must not exist locally. This is checked before the server does
                // any export work.
                ValidateFileName(SRDFileName, false, true);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(SRDFileName, false);

                // The server writes the export to a remote temp file, which ReadFile then
                // downloads. The finally block removes the remote copy even when the download
                // fails. If the export call itself throws, no delete is attempted.
                proxy.ExportJobToSRD(sRequestId, jobName, sTempFileName, desiredJobStatus, out JobStatus currentJobStatus, exportInfo, conversionMode, 0);
                
                try
                {
                    ReadFile(proxy, sRequestId, sTempFileName, SRDFileName);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote SRD file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }
                
                oLog.m_bSucceeded = true;
                return currentJobStatus;
            }
        }

        public JobStatus ExportJobToSRD(String jobName, string SRDFileName, JobStatus desiredJobStatus, ExportSRDInfo exportInfo)
        {
            // Defaults to ConversionMode.NoConversion.
            return ExportJobToSRD(jobName, SRDFileName, desiredJobStatus, exportInfo, ConversionMode.NoConversion);
        }

        public JobStatus ImportJobFromSRD(string SRDFileName, JobStatus desiredJobStatus, ImportSRDInfo importInfo, ConversionMode conversionMode)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "SRD file name", SRDFileName, "desired job status", desiredJobStatus, "conversion mode", conversionMode);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateFileName(SRDFileName, true, false);
                ValidateParam(desiredJobStatus);
                ValidateParam(importInfo);
                ValidateParam(conversionMode);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(SRDFileName, false);

                // Uploaded under a temp name that keeps the SRD extension. The finally block
                // removes the remote copy after the import, whether or not it succeeded.
                WriteFile(proxy, sRequestId, SRDFileName, sTempFileName);

                JobStatus currentJobStatus;

                try
                {
                    proxy.ImportJobFromSRD(sRequestId, sTempFileName, desiredJobStatus, out currentJobStatus, importInfo, conversionMode, 0);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote SRD file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
                return currentJobStatus;
            }
        }

        public JobStatus ImportJobFromSRD(string SRDFileName, JobStatus desiredJobStatus, ImportSRDInfo importInfo)
        {
            // Defaults to ConversionMode.NoConversion.
            return ImportJobFromSRD(SRDFileName, desiredJobStatus, importInfo, ConversionMode.NoConversion);
        }

        public JobStatus ExportJobForCorrection(String jobName, Object textDocument, string speechRecognitionResultFileName, string soundFileName)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("job name", jobName, "SRR file name", speechRecognitionResultFileName, "sound file name", soundFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Both outputs must not exist yet. The SRR and sound files are created by the
                // conversion step below.
                ValidateFileName(speechRecognitionResultFileName, false, true);
                ValidateFileName(soundFileName, false, true);

                // One local temp base name, without extension, supplies the SRD path and the
                // companion names removed at the end: .wav, .srr and .dir.
                string sTempFileName = GetTempFileName(null, true);

                string sTempSRDFileName = sTempFileName + ".srd";

                ExportSRDInfo stExportSRDInfo = new ExportSRDInfo();
                stExportSRDInfo.ExportRecognizedText = true;
                stExportSRDInfo.ExportCorrectedText = true;
                stExportSRDInfo.ExportSoundData = true;
                stExportSRDInfo.MakeSoundContinuous = false;

                // Requests recognized text, corrected text and sound data, and asks for
                // JobStatus.CorrectionExported. The export runs through ExportJobToSRD, so it is
                // downloaded and hash-checked like any other SRD.
                JobStatus currentJobStatus = ExportJobToSRD(jobName, sTempSRDFileName, JobStatus.CorrectionExported, stExportSRDInfo);

                // perform document conversion for creating the SRR file and an associated sound file
                try
                {
                    DocumentConverterClass oDocumentConverter = new DocumentConverterClass();

                    oDocumentConverter.AudioEncryption = false;

                    SSrdAttributes2 stSrdAttributes;

                    // AudioEncryption is switched off before SmToIa is called. SmToIa receives the
                    // temp SRD, the caller's text document and the two output file names.
                    oDocumentConverter.SmToIa(sTempSRDFileName, textDocument, speechRecognitionResultFileName, soundFileName, out stSrdAttributes);
                }
                catch (Exception ex)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Document conversion failed (temp SRD file name: <{0}>, SRR file name: <{1}>, sound file name: <{2}>) -> Undo export job", sTempSRDFileName, speechRecognitionResultFileName, soundFileName), ex);

                    try
                    {
                        // A failed conversion rolls the export back with UndoExportJob. An undo
                        // failure is only logged, and the conversion error is the one rethrown.
                        UndoExportJob(jobName);
                    }
                    catch (Exception ex2)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Undo export job failed (job name: <{0}>)", jobName), ex2);
                    }

                    throw;
                }

                finally
                {
                    List<string> orphanedTempFiles = new List<string>() { sTempSRDFileName, sTempFileName + ".wav", sTempFileName + ".srr", sTempFileName + ".dir" };
                    // Runs on success and on failure. RemoveFiles skips names that do not exist,
                    // so the list may include files that were never created.
                    RemoveFiles(orphanedTempFiles);
                }

                oLog.m_bSucceeded = true;
                return currentJobStatus;
            }
        }

        private void RemoveFiles(List<string> paths)
        {
            foreach (string path in paths)
            {
                try
                {
                    // Missing files are skipped, and delete errors are logged instead of thrown,
                    // so cleanup does not replace an earlier exception.
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch
                {
                    LogError(MethodBase.GetCurrentMethod().Name, $"File: {path} could not be deleted.");
                }
            }
        }

        public JobStatus ImportJobFromCorrection(Object textDocument, string speechRecognitionResultFileName)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("SRR file name", speechRecognitionResultFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // The SRR file must exist; it is the input of the conversion.
                ValidateFileName(speechRecognitionResultFileName, true, false);

                string sTempFileName = GetTempFileName(null, true);

                string sTempSRDFileName = sTempFileName + ".srd";

                {
                    // perform document conversion for creating the SRD file
                    try
                    {
                        DocumentConverterClass oDocumentConverter = new DocumentConverterClass();

                        oDocumentConverter.AudioEncryption = false;

                        SSrdAttributes2 stSrdAttributes = new SSrdAttributes2();

                        // IaToSm writes a local temp SRD from the caller's text document and the
                        // SRR file. A conversion failure is logged and rethrown before any server
                        // call.
                        oDocumentConverter.IaToSm(textDocument, speechRecognitionResultFileName, "", sTempSRDFileName, ref stSrdAttributes, 1);
                    }
                    catch (Exception ex)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Document conversion failed (temp SRD file name: <{0}>, SRR file name: <{1}>)", sTempSRDFileName, speechRecognitionResultFileName), ex);
                        throw;
                    }
                }

                JobStatus currentJobStatus = JobStatus.NoStatus;

                try
                {
                    ImportSRDInfo stImportSRDInfo = new ImportSRDInfo();

                    // Only corrected text is imported, and JobStatus.CorrectionDone is requested,
                    // so the correction result goes back through ImportJobFromSRD's upload and
                    // cleanup.
                    stImportSRDInfo.ImportCorrectedText = true;
                    stImportSRDInfo.ImportRecognizedText = false;
                    stImportSRDInfo.ImportSoundData = false;

                    currentJobStatus = ImportJobFromSRD(sTempSRDFileName, JobStatus.CorrectionDone, stImportSRDInfo);
                }
                finally
                {
                    // The temp SRD is deleted even when the import fails. Unlike RemoveFiles, a
                    // delete error here propagates.
                    File.Delete(sTempSRDFileName);
                }


                oLog.m_bSucceeded = true;
                return currentJobStatus;
            }
        }

        public void UndoExportJob(String jobName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).UndoExportJob(sRequestId, jobName, 0);

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Enumerates all input channels that are installed on the acceptance server
        /// optionally for one speaker or of a certain language
        /// </summary>
        /// <param name="userName">if userName is specified, the list contains only input
        /// channels of the specified user</param>
        /// <param name="languageId">if languageId is passed, the list is restricted to the
        /// input channels of the specified language</param>
        /// <remarks>
        /// For all input channels the name (InputChannel.InputChannelName), the description (InputChannel.Description),
        /// the id (InputChannel.InputChannelId) and the name (InputChannel.LanguageName) and id (InputChannel.LanguageId)
        /// of the associated language are returned.
        /// The optional flags which are also variables in InputChannel (i.e. bandwidth, resolution) are returned
        /// but should be considered as obsolete.
        /// </remarks>
        private void EnumInputChannels(String userName, LanguageId languageId, out ArrayList inputChannelList)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "language id", languageId);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Checked locally, so the private enumeration rejects an undeclared language
                // before contacting a server.
                ValidateParam(languageId);

                GetProxy(sRequestId).EnumInputChannels(sRequestId, userName, languageId, out inputChannelList, 0);

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Enumerates all input channels that are installed on the acceptance server
        /// optionally for one speaker or of a certain language
        /// </summary>
        /// <param name="userName">if userName is specified, the list contains only input
        /// channels of the specified user</param>
        /// <param name="languageId">if languageId is passed, the list is restricted to the
        /// input channels of the specified language</param>
        /// <remarks>
        /// For all input channels the name (InputChannel.InputChannelName), the description (InputChannel.Description),
        /// the id (InputChannel.InputChannelId) and the name (InputChannel.LanguageName) and id (InputChannel.LanguageId)
        /// of the associated language are returned.
        /// The optional flags which are also variables in InputChannel (i.e. bandwidth, resolution) are returned
        /// but should be considered as obsolete.
        /// </remarks>
        public InputChannel[] EnumInputChannels(String userName, LanguageId languageId)
        {
            EnumInputChannels(userName, languageId, out ArrayList oInputChannels);

            // Every element must be an InputChannel, or the foreach cast throws.
            InputChannel[] ret = new InputChannel[oInputChannels.Count];
            int i = 0;

            foreach (InputChannel oInputChannel in oInputChannels)
            {
                ret[i++] = oInputChannel;
            }

            return ret;
        }

        public InputChannel[] EnumInputChannels(String userName)
        {
            // The value -1 cast to LanguageId is passed when the caller gives no language. It
            // still has to pass ValidateParam in the private overload.
            return EnumInputChannels(userName, unchecked((LanguageId)(-1)));
        }

        public InputChannel[] EnumInputChannels(LanguageId languageId)
        {
            // A null user name is passed when the caller gives only a language.
            return EnumInputChannels(null, languageId);
        }

        public InputChannel[] EnumInputChannels()
        {
            return EnumInputChannels(null, unchecked((LanguageId)(-1)));
        }

        #endregion 4. ProcessJobs Management

        #region 5. EnumUser, manage auto launch parameters

        private void EnumGenericInfo(EnumAction enumAction, Object criteria, out ArrayList genericInfoList, Int32 maxAmount, ref Object offset)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "enum action", enumAction, "criteria", criteria, "max amount", maxAmount, "offset", offset);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // The action must be a declared EnumAction value.
                ValidateParam(enumAction);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                string sTempFileName = GetTempFileName(null, false);

                // offset is passed by reference to the server, and its returned value reaches the
                // caller through the public overload. As elsewhere, an empty list falls back to
                // reading the remote result file.
                proxy.EnumGenericInfo(sRequestId, enumAction, criteria, out genericInfoList, maxAmount, ref offset, sTempFileName, 0);

                if (genericInfoList == null)
                {
                    ReadResultFile(proxy, sRequestId, sTempFileName, out genericInfoList);
                }

                oLog.m_bSucceeded = true;
            }
        }

        public IList EnumGenericInfo(EnumAction enumAction, Object criteria, Int32 maxAmount, ref Object offset)
        {
            ArrayList ret;

            EnumGenericInfo(enumAction, criteria, out ret, maxAmount, ref offset);

            return ret;
        }

        public IList EnumGenericInfo(EnumAction enumAction, Object criteria)
        {
            // A fresh null offset together with GET_ALL requests every entry in one call.
            Object offset = null;

            return EnumGenericInfo(enumAction, criteria, GET_ALL, ref offset);
        }

        public IList EnumGenericInfo(EnumAction enumAction)
        {
            return EnumGenericInfo(enumAction, null);
        }

        public Object GetGenericInfo(GetAction getAction, Object criteria)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "get action", getAction, "criteria", criteria);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Checked locally before a proxy is chosen.
                ValidateParam(getAction);

                GetProxy(sRequestId).GetGenericInfo(sRequestId, getAction, criteria, out Object genericInfo, 0);

                oLog.m_bSucceeded = true;
                return genericInfo;
            }
        }

        public Object GetGenericInfo(GetAction getAction)
        {
            return GetGenericInfo(getAction, null);
        }

        public void SetGenericInfo(SetAction setAction, Object criteria, Object genericInfo)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "set action", setAction, "criteria", criteria, "set data", genericInfo);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Checked locally before a proxy is chosen.
                ValidateParam(setAction);

                GetProxy(sRequestId).SetGenericInfo(sRequestId, setAction, criteria, genericInfo, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void SetGenericInfo(SetAction setAction, Object genericInfo)
        {
            SetGenericInfo(setAction, null, genericInfo);
        }

        #endregion 5.EnumUser, manage auto launch parameters

        #region Additional methods for maintenance utilities

        //3. Process Management
        /// <summary>
        /// Creates and returns an output file containing the recognized text from the specified job.
        /// </summary>
        /// <param name="jobName">The job name</param>
        /// <param name="outputFileName">Name of the text file with the recognized text</param>
        /// <param name="outputFileType">type of the output file. See enum OutputFileType</param>
        /// <param name="formatStruct">Struct containing settings for text output format.</param>
        public void GetRecognizedText(String jobName, string outputFileName, OutputFileType outputFileType, FormatStruct formatStruct)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "output file name", outputFileName, "output file type", outputFileType);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // The output file must not exist yet, and the format enums must be declared
                // values.
                ValidateFileName(outputFileName, false, true);
                ValidateParam(outputFileType);
                ValidateParam(formatStruct);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(outputFileName, false);

                // The server writes the text to a remote temp file that keeps the output
                // extension. ReadFile downloads it, and the finally block deletes the remote copy.
                proxy.GetRcgText(sRequestId, jobName, sTempFileName, outputFileType, formatStruct, 0);
                
                try
                {
                    ReadFile(proxy, sRequestId, sTempFileName, outputFileName);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote output file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Creates and returns an output file containing the corrected text from the specified job.
        /// </summary>
        /// <param name="jobName">The job name</param>
        /// <param name="outputFileName">Name of the text file with the corrected text</param>
        /// <param name="outputFileType">type of the output file. See enum OutputFileType</param>
        /// <param name="formatStruct">Struct containing settings for text output format.</param>
        public void GetCorrectedText(String jobName, string outputFileName, OutputFileType outputFileType, FormatStruct formatStruct)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "output file name", outputFileName, "output file type", outputFileType);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Same checks as GetRecognizedText.
                ValidateFileName(outputFileName, false, true);
                ValidateParam(outputFileType);
                ValidateParam(formatStruct);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(outputFileName, false);

                // Same export, download and remote cleanup sequence as GetRecognizedText, but for
                // the corrected text.
                proxy.GetCorrText(sRequestId, jobName, sTempFileName, outputFileType, formatStruct, 0);

                try
                {
                    ReadFile(proxy, sRequestId, sTempFileName, outputFileName);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote output file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// When a SpeechAccelerator or DigitalDictationAcceleratorjob is marked with UseJobForConTextAdaptation true,
        /// its content is fed into the resource management.
        /// It can be possible that some resources have never or are seldom used so they are never or only seldom taken 
        /// into a profile by the adaptation process. If you know that the job's content contains unknown words or grammar 
        /// items so that a profile adaptation may be helpful, you can explicitely let the job's content not only be taken 
        /// into the resources but also cause a profile adaptation via this function. The parameters of the function determine 
        /// what to do and what to search for.
        /// </summary>
        /// <param name="jobName"></param>
        /// <param name="detectUnknownWords"></param>
        /// <param name="detectUnknownGrammarItems"></param>
        /// <param name="adaptLanguageModel"></param>
        public void UseJobForConTextAdaptation(String jobName, bool detectUnknownWords, bool detectUnknownGrammarItems, bool adaptLanguageModel)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "detect UWs", detectUnknownWords, "detect UGIs", detectUnknownGrammarItems, "adapt LM", adaptLanguageModel);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Forwarded unchanged; no local validation applies to these flags.
                GetProxy(sRequestId).UseJobForConTextAdaptation(sRequestId, jobName, detectUnknownWords, detectUnknownGrammarItems, adaptLanguageModel, 0);

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// It is possible to mark a job to be used for acoustic adaptation or not to be used.
        /// For that purpose flag useJob of the function UseJobForAcousticAdaptation has to be set to
        /// false or true, respectively.
        /// By default a job is used for acoustic adaption(useJob == true).
        /// A client can check the acoustic resource of the specified job is used for adaptation with IsJobUsedForAcousticAdaptation
        /// </summary>
        /// <param name="jobName"></param>
        /// <param name="useJob"></param>
        public void UseJobForAcousticAdaptation(String jobName, bool useJob)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "use job", useJob);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).UseJobForAcousticAdaptation(sRequestId, jobName, useJob, 0);

                oLog.m_bSucceeded = true;
            }
        }

        // 2. User Management
        /// <summary>
        /// Creates a new file with the specified amount of the input sound of the specified job.
        /// </summary>
        /// <param name="jobName">The job name</param>
        /// <param name="soundFileName">The sound file name</param>
        /// <param name="amount">With InputChannel.Amount specifies how much sound data is to be retrieved,
        /// with InputChannel.Offset it is possible to determine the start point.
        /// If amount is negative, all data from the specified offset to the end is returned.
        /// If offset is negative, data is retrieved from the beginning of the stream.
        /// (See the description of the InputChannel data structure about details on offset and amount.)
        /// </param>

        public void GetSoundFile(String jobName, string soundFileName, Int32 amount)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "sound file name", soundFileName, "amount", amount);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // The target must not exist yet, and it is only created by the download below.
                ValidateFileName(soundFileName, false, true);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(soundFileName, false);

                // The server writes the requested amount of sound to a remote temp file that keeps
                // the target's extension, which is then downloaded and deleted remotely.
                proxy.GetSoundFile(sRequestId, jobName, sTempFileName, amount, 0);

                try
                {
                    ReadFile(proxy, sRequestId, sTempFileName, soundFileName);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote sound file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Creates a new file with the input sound from beginning to end of the specified job.
        /// </summary>
        /// <param name="jobName">The job name</param>
        /// <param name="soundFileName">The sound file name</param>
        public void GetSoundFile(String jobName, string soundFileName)
        {
            // GET_ALL (-1) as the amount requests the sound from start to end.
            GetSoundFile(jobName, soundFileName, GET_ALL);
        }

        private void InstallUser(String userName, UserInfo userInfo, String password, String conTextName, InputChannel inputChannel, InstallUserType mode)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "ConText name", conTextName, "input channel type", inputChannel.GetType(), "mode", mode);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Every caller's placeholder UserInfo and InputChannel must therefore hold
                // declared enum values, which InitUserInfo and InitInputChannel provide. The mode
                // enum is checked too.
                ValidateParam(userInfo);
                ValidateParam(inputChannel);
                ValidateParam(mode);

                GetProxy(sRequestId).InstallUser(sRequestId, userName, userInfo, password, conTextName, inputChannel, mode, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void AddUser(UserInfo userInfo, String password)
        {
            InputChannel emptyInputChannel;
            InitInputChannel(out emptyInputChannel);

            // The user name is taken from userInfo. An empty ConText name and a placeholder
            // channel fill the arguments this mode does not use.
            InstallUser(userInfo.UserName, userInfo, password, "", emptyInputChannel, InstallUserType.Add);
        }

        public void UpdateUser(UserInfo userInfo)
        {
            InputChannel emptyInputChannel;
            InitInputChannel(out emptyInputChannel);

            // A null password is sent for updates.
            InstallUser(userInfo.UserName, userInfo, null, "", emptyInputChannel, InstallUserType.Update);
        }

        public void ChangePassword(String userName, String newPassword)
        {
            UserInfo emptyUserInfo;
            InitUserInfo(out emptyUserInfo);

            InputChannel emptyInputChannel;
            InitInputChannel(out emptyInputChannel);

            // A placeholder user record carries no data; only the name and the new password matter
            // in this mode.
            InstallUser(userName, emptyUserInfo, newPassword, "", emptyInputChannel, InstallUserType.ChangePassword);
        }

        public void RemoveUser(String userName)
        {
            UserInfo emptyUserInfo;
            InitUserInfo(out emptyUserInfo);

            InputChannel emptyInputChannel;
            InitInputChannel(out emptyInputChannel);

            InstallUser(userName, emptyUserInfo, null, "", emptyInputChannel, InstallUserType.Remove);
        }

        public void AddConTextAssignment(String userName, String conTextName)
        {
            // The ConText name is checked here because InstallUser validates only enums.
            if (conTextName == null)
                throw new RemoteSMAPIException(Errors.NO_BUFFER);
            if (conTextName == "")
                throw new RemoteSMAPIException(Errors.NO_NAME);

            UserInfo emptyUserInfo;
            InitUserInfo(out emptyUserInfo);

            InputChannel emptyInputChannel;
            InitInputChannel(out emptyInputChannel);

            InstallUser(userName, emptyUserInfo, null, conTextName, emptyInputChannel, InstallUserType.Assign);
        }

        public void AddInputChannelAssignment(String userName, InputChannel inputChannel)
        {
            // Neither the all-channels wildcard nor the undefined id may be assigned. The concrete
            // channel is sent together with an empty ConText name.
            if (inputChannel.InputChannelId == InputChannelId.ALL_INPUT_CHANNELS || inputChannel.InputChannelId == InputChannelId.UndefinedInputChannelId)
            {
                throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
            }

            UserInfo emptyUserInfo;
            InitUserInfo(out emptyUserInfo);

            InstallUser(userName, emptyUserInfo, null, "", inputChannel, InstallUserType.Assign);
        }

        public void RemoveConTextAssignment(String userName, String conTextName)
        {
            if (conTextName == null)
                throw new RemoteSMAPIException(Errors.NO_BUFFER);
            if (conTextName == "")
                throw new RemoteSMAPIException(Errors.NO_NAME);

            UserInfo emptyUserInfo;
            InitUserInfo(out emptyUserInfo);

            InputChannel emptyInputChannel;
            InitInputChannel(out emptyInputChannel);

            InstallUser(userName, emptyUserInfo, null, conTextName, emptyInputChannel, InstallUserType.Unassign);
        }

        public void RemoveInputChannelAssignment(String userName, InputChannel inputChannel)
        {
            // Same channel restriction as AddInputChannelAssignment.
            if (inputChannel.InputChannelId == InputChannelId.ALL_INPUT_CHANNELS || inputChannel.InputChannelId == InputChannelId.UndefinedInputChannelId)
            {
                throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
            }

            UserInfo emptyUserInfo;
            InitUserInfo(out emptyUserInfo);

            InstallUser(userName, emptyUserInfo, null, "", inputChannel, InstallUserType.Unassign);
        }

        /// <summary>
        /// Process
        /// </summary>
        public void ForceCorrectedText(String jobName, string inputFileName)
        {
            // Defaults to leaving the job status unchanged.
            ForceCorrectedText(jobName, inputFileName, false);
        }

        public void ForceCorrectedText(String jobName, string inputFileName, bool setStatusToCorrectionDone)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "input file name", inputFileName, "set status", setStatusToCorrectionDone);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateFileName(inputFileName, true, false);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(inputFileName, false);

                // The text file is uploaded to a remote temp name. The finally block removes it
                // after the call, whether or not the call succeeded.
                WriteFile(proxy, sRequestId, inputFileName, sTempFileName);

                try
                {
                    // The flag travels to the server as the integer 1 or 0.
                    proxy.ForceCorrText(sRequestId, jobName, sTempFileName, setStatusToCorrectionDone ? 1 : 0);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote input file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        public void RemoveJob(String jobName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).RemoveJob(sRequestId, jobName, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void ChangeJobDescription(String jobName, string description)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "description", description);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).ChangeJobDescription(sRequestId, jobName, description, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public SoundQualityResult CheckSoundQuality(string soundFileName, InputChannel inputChannel)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "sound file name", soundFileName, "input channel type", inputChannel.GetType());

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateFileName(soundFileName, true, false);
                ValidateParam(inputChannel);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(soundFileName, false);

                // The file is uploaded and checked against the given input channel, and the remote
                // copy is deleted afterwards, even when the check fails.
                WriteFile(proxy, sRequestId, soundFileName, sTempFileName);

                SoundQualityResult stSoundQualityResult;

                try
                {
                    proxy.CheckSoundQuality(sRequestId, sTempFileName, inputChannel, out stSoundQualityResult, 0);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote input file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
                return stSoundQualityResult;
            }
        }

        public string GetErrorText(Int32 errorCode)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "error code", errorCode);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                String sErrorText;

                // Reinterprets the signed code as unsigned, so codes with the high bit set compare
                // as large values against the error range.
                uint uiErrorCode = unchecked((uint)errorCode);
                uint uiErrorBase = (uint)Errors.REMOTE_SMAPI_ERROR_BASE;

                // check whether any of the known error codes has been passed
                if (uiErrorCode >= uiErrorBase && uiErrorCode < (uint)Errors.REMOTE_SMAPI_ERROR_LAST)
                {
                    // map to the local constant array representation
                    if (uiErrorCode <= (uint)Errors.SERVER_NOT_REGISTERED)
                    {
                        // map to the corresponding value from the underlying local array
                        sErrorText = REMOTE_SMAPI_ERROR_STRINGS[uiErrorCode - uiErrorBase - 1];
                    }
                    else
                    {
                        // Codes in the client range above SERVER_NOT_REGISTERED have no array
                        // entry and get a fixed text.
                        sErrorText = "Unknown internal error.";
                    }
                }
                // if any other error code has been passed
                else
                {
                    GetProxy(sRequestId).GetErrorText(sRequestId, errorCode, out sErrorText, 0);
                }

                oLog.m_bSucceeded = true;
                return sErrorText;
            }
        }


        public void InstallInterfaceDriver(string hostName, string driverName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "host name", hostName, "driver name", driverName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // map interface driver workstation from IfD-less (interactive = false) interface to IfD-capable (interactive = true) interface
                GetProxy(sRequestId).InstallInterfaceDriver(sRequestId, hostName, SM_GLOBAL_IFD_HOST, driverName, 0);

                // The log scope is marked only after the remote call returns.
                oLog.m_bSucceeded = true;
            }
        }

        public void ChangeInterfaceDriver(string hostName, string driverName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "host name", hostName, "driver name", driverName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // map interface driver workstation from IfD-less (interactive = false) interface to IfD-capable (interactive = true) interface
                GetProxy(sRequestId).ChangeInterfaceDriver(sRequestId, hostName, SM_GLOBAL_IFD_HOST, driverName, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void RemoveInterfaceDriver(string hostName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "host name", hostName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Removal needs only the host name; no driver name or host constant is sent.
                GetProxy(sRequestId).RemoveInterfaceDriver(sRequestId, hostName, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void SetKPIAttributes(String jobName, KPIAttribute[] attributes)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "host name", jobName, "attribute amount", attributes.Length);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Every attribute key is checked before a server is contacted, so one undeclared
                // key rejects the whole set.
                foreach (KPIAttribute stAttribute in attributes)
                {
                    ValidateParam(stAttribute);
                }

                GetProxy(sRequestId).SetKPIAttributes(sRequestId, jobName, attributes, 0);

                oLog.m_bSucceeded = true;
            }
        }

        private void GetConTextAdaptationRights(String userName, String conTextName, out ArrayList conTextAdaptationRightsList)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "ConText name", conTextName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).GetConTextAdaptationRights(sRequestId, userName, conTextName, out conTextAdaptationRightsList, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public ConTextAdaptationRights[] GetConTextAdaptationRights(String userName, String conTextName)
        {
            ArrayList oConTextAdaptationRights;
            GetConTextAdaptationRights(userName, conTextName, out oConTextAdaptationRights);

            // Every element must be a ConTextAdaptationRights, or the foreach cast throws.
            ConTextAdaptationRights[] ret = new ConTextAdaptationRights[oConTextAdaptationRights.Count];
            int i = 0;

            foreach (ConTextAdaptationRights oConTextAdaptationRight in oConTextAdaptationRights)
            {
                ret[i++] = oConTextAdaptationRight;
            }

            return ret;
        }

        public void SetConTextAdaptationRights(String userName, String conTextName, bool adaptOwnRights, bool adaptAllRights)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "ConText name", conTextName, "adapt own rights", adaptOwnRights, "adapt all rights", adaptAllRights);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).SetConTextAdaptationRights(sRequestId, userName, conTextName, adaptOwnRights, adaptAllRights, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void AssignSystemTask(String workstationName, SystemTaskType systemTaskType)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "workstation name", workstationName, "system task type", systemTaskType);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(systemTaskType);

                // Assigning and unassigning share one server call. The extended action value, cast
                // to EnumAction, selects the direction.
                GetProxy(sRequestId).AssignSystemTask(sRequestId, (EnumAction)EnumActionEx.Assign, workstationName, systemTaskType, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void UnassignSystemTask(String workstationName, SystemTaskType systemTaskType)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "workstation name", workstationName, "system task type", systemTaskType);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(systemTaskType);

                // Same call as AssignSystemTask, with the Unassign action.
                GetProxy(sRequestId).AssignSystemTask(sRequestId, (EnumAction)EnumActionEx.Unassign, workstationName, systemTaskType, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void RenameUser(String userName, String newUserName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "new user name", newUserName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).RenameUser(sRequestId, userName, newUserName, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void ChangeJobPriority(String jobName, Int32 priority)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "new priority", priority);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).ChangeJobPriority(sRequestId, jobName, priority, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void ChangeJobUserDefinedData(String jobName, string userDefinedText1, string userDefinedText2, Int32 userDefinedValue1, Int32 userDefinedValue2)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "user defined string 1", userDefinedText1, "user defined string 2", userDefinedText2, "user defined value 1", userDefinedValue1, "user defined value 2", userDefinedValue2);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).ChangeJobUserDefinedData(sRequestId, jobName, userDefinedText1, userDefinedText2, userDefinedValue1, userDefinedValue2, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void SetSRDAttribute(string SRDFileName, SRDAttributeKeyValue[] SRDAttributeList)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "SRD file name", SRDFileName, "#SRD attribute", SRDAttributeList.Length);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateFileName(SRDFileName, true, false);
                ValidateParam(SRDAttributeList);

                IRemoteSMAPI oRemoteSMAPIProxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sRemoteTempFileName = GetTempFileName(SRDFileName, false);
                // Two temp names are used: a remote copy for the server to edit, and a local copy
                // that receives the edited file.
                string sLocalTempFileName = GetTempFileName(SRDFileName, true);

                WriteFile(oRemoteSMAPIProxy, sRequestId, SRDFileName, sRemoteTempFileName);

                try
                {
                    // The server edits the uploaded copy, and the edited file is then downloaded,
                    // hash-checked, to the local temp name.
                    oRemoteSMAPIProxy.SetSRDAttribute(sRequestId, sRemoteTempFileName, SRDAttributeList, 0);

                    ReadFile(oRemoteSMAPIProxy, sRequestId, sRemoteTempFileName, sLocalTempFileName);

                    // replace the original file with the modified file

                    // remove original file
                    try
                    {
                        // File.Move throws when the destination exists, so the original file is
                        // deleted first.
                        System.IO.File.Delete(SRDFileName);
                    }
                    catch (Exception ex)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Deleting original SRD file failed (file name: <{0}>)", SRDFileName), ex);
                        throw;
                    }

                    // move temp file
                    try
                    {
                        System.IO.File.Move(sLocalTempFileName, SRDFileName);
                    }
                    catch (Exception ex)
                    {
                        LogError(MethodBase.GetCurrentMethod().Name, String.Format("Deleting original SRD file failed (file name: <{0}>)", SRDFileName), ex);
                        throw;
                    }
                }
                finally
                {
                    try
                    {
                        oRemoteSMAPIProxy.Delete(sRequestId, sRemoteTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote SRD file failed (file name: <{0}>) -> orphaned temp file", sRemoteTempFileName), ex);
                    }

                    // The local temp file still exists only if the move did not happen.
                    if (System.IO.File.Exists(sLocalTempFileName))
                    {
                        try
                        {
                            System.IO.File.Delete(sLocalTempFileName);
                        }
                        catch (Exception ex)
                        {
                            LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting local SRD file failed (file name: <{0}>) -> orphaned temp file", sLocalTempFileName), ex);
                        }
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        public SRDAttributeKeyValue[] GetSRDAttribute(string SRDFileName, SRDAttribute[] SRDAttributeList)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "SRD file name", SRDFileName, "#SRD attribute", SRDAttributeList.Length);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateFileName(SRDFileName, true, false);
                ValidateParam(SRDAttributeList);

                // Builds one slot per requested attribute, with a null value. The server fills the
                // values through the array passed by reference.
                SRDAttributeKeyValue[] SRDAttributeValueList = new SRDAttributeKeyValue[SRDAttributeList.Length];

                uint i = 0;

                foreach (SRDAttribute srdAttribute in SRDAttributeList)
                {
                    SRDAttributeValueList[i] = new SRDAttributeKeyValue();
                    SRDAttributeValueList[i].SRDAttributeKey = srdAttribute;
                    SRDAttributeValueList[i].Value = null;
                    SRDAttributeValueList[i].Reserved = 0;
                    i++;
                }

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(SRDFileName, false);

                WriteFile(proxy, sRequestId, SRDFileName, sTempFileName);

                try
                {
                    // The array is passed by reference, so the returned slots come back from the
                    // server rather than from the local array.
                    proxy.GetSRDAttribute(sRequestId, sTempFileName, ref SRDAttributeValueList, 0);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote SRD file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
                return SRDAttributeValueList;
            }
        }

        public void FinalizeDigitalDictationJob(string jobName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).FinalizeDigitalDictationJob(sRequestId, jobName, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public bool CheckPassword(String userName, String password)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                Boolean bPasswordOk = false;

                // Returns the server's verdict; no password check happens locally.
                GetProxy(sRequestId).CheckPassword(sRequestId, userName, password, out bPasswordOk, 0);

                oLog.m_bSucceeded = true;
                return bPasswordOk;
            }
        }

        public void SetWorkingInstruction(String jobName, string instructionFile)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "instruction file name", instructionFile, "job name", jobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                IRemoteSMAPI proxy = GetProxy(sRequestId);

                string sRemoteFileName;

                // the empty string can be used to remove the item
                if (instructionFile.Length > 0)
                {
                    // allocate remote temp file
                    sRemoteFileName = GetTempFileName(instructionFile, false);

                    // Only a non-empty name is checked and uploaded. The empty name is passed
                    // through unchanged as the remote name.
                    ValidateFileName(instructionFile, true, false);

                    WriteFile(proxy, sRequestId, instructionFile, sRemoteFileName);
                }
                else
                {
                    sRemoteFileName = instructionFile;
                }

                try
                {
                    proxy.SetWorkingInstruction(sRequestId, jobName, sRemoteFileName, 0);
                }
                finally
                {
                    try
                    {
                        // The delete is skipped for the empty name, since nothing was uploaded.
                        if (sRemoteFileName.Length > 0)
                        {
                            proxy.Delete(sRequestId, sRemoteFileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote file failed (remote file name: <{0}>) -> orphaned temp file", sRemoteFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        public SystemInfo GetSystemInfo()
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).GetSystemInfo(sRequestId, out SystemInfo systemInfo, 0);

                oLog.m_bSucceeded = true;
                return systemInfo;
            }
        }

        public void RenameJob(String jobName, String desiredJobName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "desired job name", desiredJobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Both names must be non-null and non-empty before the server is asked.
                ValidateNameParam(desiredJobName);
                ValidateNameParam(jobName);

                // assume that nothing must be changed
                JobStatus unused = JobStatus.NoStatus;

                // The status is passed by reference as NoStatus. ChangeJobStatus uses the same
                // call with identical old and new names to change only the status.
                GetProxy(sRequestId).RenameJob(sRequestId, jobName, desiredJobName, ref unused, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public JobStatus ChangeJobStatus(String jobName, JobStatus desiredJobStatus)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "desired job status", desiredJobStatus);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // Seeded with the desired status and sent through RenameJob with the name
                // unchanged. The server's resulting status comes back in the same variable.
                JobStatus currentJobStatus = desiredJobStatus;

                if (desiredJobStatus == JobStatus.NoStatus)
                {
                    // NoStatus is rejected here because RenameJob is given NoStatus when the
                    // status is to stay as it is.
                    throw new RemoteSMAPIException(Errors.INVALID_PARAMETER);
                }

                ValidateNameParam(jobName);

                GetProxy(sRequestId).RenameJob(sRequestId, jobName, jobName, ref currentJobStatus, 0);

                oLog.m_bSucceeded = true;
                return currentJobStatus;
            }
        }

        public bool ValidateAssignment(String userName, String conText, InputChannel inputChannel)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "conText", conText, "input channel", inputChannel);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).ValidateAssignment(sRequestId, userName, conText, inputChannel, out bool bIsValid, 0);

                oLog.m_bSucceeded = true;
                return bIsValid;
            }
        }

        private void EnumGrammarItems(string conTextName, out ArrayList grammarItemList)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "ConText name", conTextName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // Same result-file fallback as the other enumerations.
                string sTempFileName = GetTempFileName(null, false);

                proxy.EnumGrammarItems(sRequestId, conTextName, out grammarItemList, sTempFileName, 0);

                if (grammarItemList == null)
                {
                    ReadResultFile(proxy, sRequestId, sTempFileName, out grammarItemList);
                }

                oLog.m_bSucceeded = true;
            }
        }

        public GrammarItem[] EnumGrammarItems(string conTextName)
        {
            EnumGrammarItems(conTextName, out ArrayList oGrammarItems);
            // ToArray with an element type throws InvalidCastException if any list element is not
            // a GrammarItem.
            return (GrammarItem[])oGrammarItems.ToArray(typeof(GrammarItem));
        }

        public void TuneConText(String jobName, string inputFileName, String userName, String conText, bool ignoreUnknownWords, bool tuneLanguageModel, bool adaptGrammar)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "file name", inputFileName, "user name", userName, "ConText", conText, "ignore UWs", ignoreUnknownWords, "tune LM", tuneLanguageModel, "adapt grammar", adaptGrammar);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateFileName(inputFileName, true, false);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(inputFileName, false);

                // if a word or text document is given, convert it to txt and send that file
                string sExtension = Path.GetExtension(inputFileName).ToLower();

                // Example: "notes.DOCX" becomes ".docx" after lowercasing, is converted locally to
                // text, and is uploaded under the remote temp name with its extension changed to
                // .txt. Any other extension is uploaded unchanged.
                if (sExtension == DOC_FILE_EXTENSION || sExtension == DOCX_FILE_EXTENSION || sExtension == DOCM_FILE_EXTENSION || sExtension == RTF_FILE_EXTENSION)
                {
                    // the remote file gets the text extension since the text file is created on the client
                    sTempFileName = Path.ChangeExtension(sTempFileName, TEXT_FILE_EXTENSION);
                    // ConvertWordToTxt needs the MsWord9 automation objects on this machine. Its
                    // local text file is deleted after the upload, whether or not the upload
                    // worked.
                    string sLocalTextFileName = ConvertWordToTxt(inputFileName);

                    try
                    {
                        WriteFile(proxy, sRequestId, sLocalTextFileName, sTempFileName);
                    }
                    finally
                    {
                        try
                        {
                            Delete(sLocalTextFileName);
                        }
                        catch (Exception ex)
                        {
                            LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting local file failed (file name: <{0}>) -> orphaned temp file", sLocalTextFileName), ex);
                        }
                    }
                }
                else
                {
                    WriteFile(proxy, sRequestId, inputFileName, sTempFileName);
                }

                try
                {
                    // The remote copy is deleted in the finally block, even when tuning fails.
                    proxy.TuneConText(sRequestId, jobName, sTempFileName, userName, conText, ignoreUnknownWords, tuneLanguageModel, adaptGrammar, 0);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote sound file failed (remote file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        public void ResetAcousticReference(String userName, InputChannel inputChannel)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "input channel", inputChannel);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).ResetAcousticReference(sRequestId, userName, inputChannel, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void ResetUserLanguageModel(String userName, String conText)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "ConText", conText);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).ResetUserLanguageModel(sRequestId, userName, conText, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void GetWorkingInstruction(String jobName, string instructionFile)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "instruction file name", instructionFile, "job name", jobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // validate the file name only
                ValidateFileName(instructionFile, false, false);

                // Only the syntax of the target name was checked above; the file may or may not
                // exist locally.
                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(instructionFile, false);

                try
                {
                    // The temp name is passed by reference, so the server may replace it. ReadFile
                    // uses only its file-name part, while the delete uses the full returned value.
                    proxy.GetWorkingInstruction(sRequestId, jobName, ref sTempFileName, false, out bool dummy, 0);

                    ReadFile(proxy, sRequestId, Path.GetFileName(sTempFileName), instructionFile);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote file failed (remote file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        public bool IsWorkingInstructionAvailable(String jobName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                string sTempFileName = "";
                // The same server call with the query flag set to true only reports whether an
                // instruction exists. An empty name is passed, and no file is read here.
                GetProxy(sRequestId).GetWorkingInstruction(sRequestId, jobName, ref sTempFileName, true, out bool bIsExisting, 0);

                oLog.m_bSucceeded = true;
                return bIsExisting;
            }
        }

        public bool IsJobUsedForConTextAdaptation(String jobName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                bool bIsUsed = false;

                GetProxy(sRequestId).IsJobUsedForConTextAdaptation(sRequestId, jobName, out bIsUsed, 0);

                oLog.m_bSucceeded = true;
                return bIsUsed;
            }
        }

        public bool IsJobUsedForAcousticAdaptation(String jobName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                bool bIsUsed = false;

                GetProxy(sRequestId).IsJobUsedForAcousticAdaptation(sRequestId, jobName, out bIsUsed, 0);

                oLog.m_bSucceeded = true;
                return bIsUsed;
            }
        }

        public AcousticAdaptationMaterial GetAcousticAdaptationAmount(String userName, InputChannel inputChannel)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "input channel", inputChannel.InputChannelName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).GetAcousticAdaptationAmount(sRequestId, userName, inputChannel, out AcousticAdaptationMaterial stAcousticAdaptationMaterial, 0);

                oLog.m_bSucceeded = true;
                return stAcousticAdaptationMaterial;
            }
        }

        public ConTextAdaptationMaterial GetConTextAdaptationAmount(String userName, String conText)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "ConText", conText);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).GetConTextAdaptationAmount(sRequestId, userName, conText, out ConTextAdaptationMaterial stConTextAdaptationMaterial, 0);

                oLog.m_bSucceeded = true;
                return stConTextAdaptationMaterial;
            }
        }

        public int CountJobs(string sQuery)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "criteria", sQuery);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                int iNumberOfJobs = 0;

                // Returns the server's count for the query text; no local validation applies.
                GetProxy(sRequestId).CountJobs(sRequestId, sQuery, out iNumberOfJobs, 0);

                oLog.m_bSucceeded = true;
                return iNumberOfJobs;
            }
        }

        public int CountJobStatus(JobStatus enJobStatus)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job status", enJobStatus);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                int iNumberOfJobs = 0;

                GetProxy(sRequestId).CountJobStatus(sRequestId, enJobStatus, out iNumberOfJobs, 0);

                oLog.m_bSucceeded = true;
                return iNumberOfJobs;
            }
        }

        public void InstallLanguage(string location)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "location", location);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // default to safe validation
                ValidateDirectoryName(location, false);
                
                // assure at least one language package is contained
                string sLanguagePackageLocation = Path.Combine(location, "Language.lpi");
                // The folder must contain Language.lpi. The whole folder is then zipped, uploaded
                // and unpacked into a remote temp directory for the install call.
                ValidateFileName(sLanguagePackageLocation, true, false);

                string sRemoteDir = GetTempDirectoryName(false);

                var oRemoteSMAPIProxy = GetProxy(sRequestId);

                UploadDirectoryHandle(oRemoteSMAPIProxy, sRequestId, location, sRemoteDir,
                    delegate ()
                    {
                        // Passes a fixed LanguageId cast from an integer and false for the
                        // uninstall flag. UninstallLanguage calls the same method with no
                        // directory and the flag set to true.
                        oRemoteSMAPIProxy.InstallLanguage(sRequestId, sRemoteDir, (LanguageId)11, false, 0);
                    }
                );

                oLog.m_bSucceeded = true;
            }
        }

        public void UninstallLanguage(LanguageId language)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "language", language);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                GetProxy(sRequestId).InstallLanguage(sRequestId, null, language, true, 0);

                oLog.m_bSucceeded = true;
            }
        }


        public void InstallConText(string location, string conTextName, bool useConTextNameAsSuffix, string licenseKey, string licenseOwner, string licenseOwnerCompany)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "location", location, "ConText name", conTextName, "license", licenseKey);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // The folder must hold CONTEXT.FSC or CONTEXT.INI, and the name must be non-empty.
                ValidateConTextLocation(location);
                ValidateNameParam(conTextName);

                string sRemoteDir = GetTempDirectoryName(false);

                // prepare structure
                ConTextInstallationInfo conTextInstallationInfo = new ConTextInstallationInfo()
                {
                    ConTextName = conTextName,
                    LicenseKey = licenseKey,
                    LicenseOwner = licenseOwner,
                    LicenseOwnerCompany = licenseOwnerCompany,
                    UseConTextNameAsSuffix = useConTextNameAsSuffix
                };

                var oRemoteSMAPIProxy = GetProxy(sRequestId);

                UploadDirectoryHandle(oRemoteSMAPIProxy, sRequestId, location, sRemoteDir,
                        delegate ()
                        {
                            // This overload carries license data and uses InstallNew. The
                            // three-argument overload sends empty license fields and uses
                            // InstallNewInstance.
                            oRemoteSMAPIProxy.InstallConText(sRequestId, sRemoteDir, conTextInstallationInfo, ConTextInstallationMode.InstallNew, 0);
                        }
                    );

                oLog.m_bSucceeded = true;
            }
        }

        public void InstallConText(string location, string conTextName, bool useConTextNameAsSuffix)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "ConText name", conTextName, "useConTextNameAsSuffix", useConTextNameAsSuffix);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateConTextLocation(location);
                ValidateNameParam(conTextName);

                string sRemoteDir = GetTempDirectoryName(false);

                // prepare structure
                ConTextInstallationInfo conTextInstallationInfo = new ConTextInstallationInfo()
                {
                    ConTextName = conTextName,
                    LicenseKey = "",
                    LicenseOwner = "",
                    LicenseOwnerCompany = "",
                    UseConTextNameAsSuffix = useConTextNameAsSuffix
                };

                var oRemoteSMAPIProxy = GetProxy(sRequestId);

                UploadDirectoryHandle(oRemoteSMAPIProxy, sRequestId, location, sRemoteDir,
                        delegate ()
                        {
                            oRemoteSMAPIProxy.InstallConText(sRequestId, sRemoteDir, conTextInstallationInfo, ConTextInstallationMode.InstallNewInstance, 0);
                        }
                    );

                oLog.m_bSucceeded = true;
            }
        }

        public void UninstallConText(string conTextName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "ConText name", conTextName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateNameParam(conTextName);

                // prepare structure
                ConTextInstallationInfo conTextInstallationInfo = new ConTextInstallationInfo()
                {
                    ConTextName = conTextName,
                    LicenseKey = "",
                    LicenseOwner = "",
                    LicenseOwnerCompany = "",
                    UseConTextNameAsSuffix = false
                };

                // No directory is needed for uninstalling, so null replaces the upload path.
                GetProxy(sRequestId).InstallConText(sRequestId, null, conTextInstallationInfo, ConTextInstallationMode.Uninstall, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void ChangeConTextLicense(string conTextName, string licenseKey)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "ConText name", conTextName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateNameParam(conTextName);

                // prepare structure
                ConTextInstallationInfo conTextInstallationInfo = new ConTextInstallationInfo()
                {
                    ConTextName = conTextName,
                    LicenseKey = licenseKey,
                    LicenseOwner = "",
                    LicenseOwnerCompany = "",
                    UseConTextNameAsSuffix = false
                };

                // Only the license key is sent; the other fields are empty and no upload happens.
                GetProxy(sRequestId).InstallConText(sRequestId, null, conTextInstallationInfo, ConTextInstallationMode.ChangeLicense, 0);

                oLog.m_bSucceeded = true;
            }
        }

        public void UpdateConText(string location, string conTextName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "location", location, "ConText name", conTextName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateConTextLocation(location);
                ValidateNameParam(conTextName);

                string sRemoteDir = GetTempDirectoryName(false);

                // prepare structure
                ConTextInstallationInfo conTextInstallationInfo = new ConTextInstallationInfo()
                {
                    ConTextName = conTextName,
                    LicenseKey = "",
                    LicenseOwner = "",
                    LicenseOwnerCompany = "",
                    UseConTextNameAsSuffix = false
                };

                var oRemoteSMAPIProxy = GetProxy(sRequestId);

                UploadDirectoryHandle(oRemoteSMAPIProxy, sRequestId, location, sRemoteDir,
                        delegate ()
                        {
                            // Upgrade mode reuses the install call with an uploaded folder.
                            oRemoteSMAPIProxy.InstallConText(sRequestId, sRemoteDir, conTextInstallationInfo, ConTextInstallationMode.Upgrade, 0);
                        }
                    );

                oLog.m_bSucceeded = true;
            }
        }

        public void ExportItrainData(string userName, InputChannel inputChannel, string exportDirectory, bool soundOnly)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName, "input channel", inputChannel.InputChannelName, "directory", exportDirectory);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(inputChannel);

                // The export target must exist and be empty. Files arrive in a local temp
                // directory first and are then moved into it.
                ValidateDirectoryName(exportDirectory, true);

                string sLocalTempDir = GetTempDirectoryName(true);
                string sRemoteDir = GetTempDirectoryName(false);

                var oRemoteSMAPIProxy = GetProxy(sRequestId);

                // The server fills the remote temp directory inside the action.
                // DownloadDirectoryHandle then zips, transfers, unpacks and cleans up.
                DownloadDirectoryHandle(oRemoteSMAPIProxy, sRequestId, exportDirectory, sLocalTempDir, sRemoteDir,
                     delegate ()
                     {
                         oRemoteSMAPIProxy.ExportItrainData(sRequestId, userName, inputChannel, sRemoteDir, soundOnly, 0);
                     }
                 );

                oLog.m_bSucceeded = true;
            }
        }

        public void ExportAcousticReference(InputChannel inputChannel, string[] users, string exportDirectory)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "input channel", inputChannel.InputChannelId, "export directory", exportDirectory);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(inputChannel);
                ValidateParam(users);

                // Same empty-target requirement as ExportItrainData.
                ValidateDirectoryName(exportDirectory, true);

                string sLocalTempDir = GetTempDirectoryName(true);
                string sRemoteDir = GetTempDirectoryName(false);

                var oRemoteSMAPIProxy = GetProxy(sRequestId);

                DownloadDirectoryHandle(oRemoteSMAPIProxy, sRequestId, exportDirectory, sLocalTempDir, sRemoteDir,
                     delegate ()
                     {
                         oRemoteSMAPIProxy.ExportAcousticReference(sRequestId, inputChannel, users, sRemoteDir, ExportAcousticReferenceMode.Full, 0);
                     }
                 );

                oLog.m_bSucceeded = true;
            }
        }

        public void ImportAcousticReference(UserMapping[] userMappings, string importDirectory)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "import directory", importDirectory);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(userMappings);

                // The import folder only has to exist; it need not be empty.
                ValidateDirectoryName(importDirectory, false);

                string sRemoteDir = GetTempDirectoryName(false);

                var oRemoteSMAPIProxy = GetProxy(sRequestId);

                UploadDirectoryHandle(oRemoteSMAPIProxy, sRequestId, importDirectory, sRemoteDir,
                    delegate ()
                    {
                        oRemoteSMAPIProxy.ImportAcousticReference(sRequestId, userMappings, sRemoteDir, ImportAcousticReferenceMode.Full, 0);
                    }
                );

                oLog.m_bSucceeded = true;
            }
        }

        public void ExportConTextData(string conText, string[] users, string exportDirectory)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "ConText", conText, "export directory", exportDirectory);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(conText);
                ValidateParam(users);

                ValidateDirectoryName(exportDirectory, true);

                string sLocalTempDir = GetTempDirectoryName(true);
                string sRemoteDir = GetTempDirectoryName(false);

                var oRemoteSMAPIProxy = GetProxy(sRequestId);

                // Combines the ConText, profile and word-list flags into one integer mode.
                int exportMode = (int)(ExportConTextFlags.ExportConText | ExportConTextFlags.ExportProfiles | ExportConTextFlags.ExportWordLists);

                DownloadDirectoryHandle(oRemoteSMAPIProxy, sRequestId, exportDirectory, sLocalTempDir, sRemoteDir,
                     delegate ()
                     {
                         oRemoteSMAPIProxy.ExportConTextData(sRequestId, conText, users, sRemoteDir, exportMode, 0);
                     }
                 );

                oLog.m_bSucceeded = true;
            }
        }

        public void ImportConTextData(string conText, UserMapping[] userMappings, string importDirectory, bool delegateMerge, bool extendedMerge)
        {
            // Defaults to importing the ConText as well, not only user profiles.
            ImportConTextData(conText, userMappings, importDirectory, delegateMerge, extendedMerge, false);
        }

        public void ImportConTextData(string conText, UserMapping[] userMappings, string importDirectory, bool delegateMerge, bool extendedMerge, bool userProfilesOnly)  // if extendedMerge: pooled VO wordlist is merged
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "import directory", importDirectory);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(userMappings);

                ValidateDirectoryName(importDirectory, false);

                string sRemoteDir = GetTempDirectoryName(false);

                var oRemoteSMAPIProxy = GetProxy(sRequestId);
                // Example: userProfilesOnly false, two mappings, delegateMerge true and
                // extendedMerge false give ImportConText | RenameUsers | DelegateMergeWordLists.
                int iImportMode =
                    (userProfilesOnly ? 0 : (int)ImportConTextFlags.ImportConText) |
                    (userMappings.Length > 0 ? (int)ImportConTextFlags.RenameUsers : 0) |
                    (delegateMerge ? (int)ImportConTextFlags.DelegateMergeWordLists : 0) |
                    (extendedMerge ? (int)ImportConTextFlags.MergeVocabularyWordLists : 0);

                UploadDirectoryHandle(oRemoteSMAPIProxy, sRequestId, importDirectory, sRemoteDir,
                    delegate ()
                    {
                        oRemoteSMAPIProxy.ImportConTextData(sRequestId, conText, userMappings, sRemoteDir, iImportMode, 0);
                    }
                );

                oLog.m_bSucceeded = true;
            }
        }


        public void ImportHistoryBufferData(string HBDFileName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "HBD file name", HBDFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateFileName(HBDFileName, true, false);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(HBDFileName, false);

                // Uploaded to a remote temp name, imported, and removed in the finally block.
                WriteFile(proxy, sRequestId, HBDFileName, sTempFileName);

                try
                {
                    proxy.ImportHistoryBufferData(sRequestId, sTempFileName, 0);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote HBD file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        public void ExportHistoryBufferData(String jobName, string HBDFileName)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "job name", jobName, "HBD file name", HBDFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateFileName(HBDFileName, false, true);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                // allocate remote temp file
                string sTempFileName = GetTempFileName(HBDFileName, false);

                // The server writes the buffer to a remote temp file, which is downloaded to the
                // new local file and then deleted remotely.
                proxy.ExportHistoryBufferData(sRequestId, jobName, sTempFileName, 0);

                try
                {
                    ReadFile(proxy, sRequestId, sTempFileName, HBDFileName);
                }
                finally
                {
                    try
                    {
                        proxy.Delete(sRequestId, sTempFileName);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote HBD file failed (file name: <{0}>) -> orphaned temp file", sTempFileName), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Returns the input channels of the iTrain data of the specified user.
        /// </summary>
        /// <param name="userName">The user whose iTrain data are enumerated.</param>
        public InputChannel[] EnumItrainData(String userName)
        {
            EnumItrainData(userName, out ArrayList oInputChannels);
            // ToArray with the element type throws if any element is not an InputChannel.
            return (InputChannel[])oInputChannels.ToArray(typeof(InputChannel));
        }

        private void EnumItrainData(String userName, out ArrayList channelList)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "user name", userName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // The user name must be non-null and non-empty.
                ValidateNameParam(userName);

                IRemoteSMAPI proxy = GetProxy(sRequestId);

                string sTempFileName = GetTempFileName(null, false);

                proxy.EnumItrainData(sRequestId, userName, out channelList, sTempFileName, 0);

                if (channelList == null)
                {
                    ReadResultFile(proxy, sRequestId, sTempFileName, out channelList);
                }

                oLog.m_bSucceeded = true;
            }
        }

        public string Upload(string localItem, RootType remoteRootType, string remoteDirectory)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "local item", localItem, "remote root type", remoteRootType, "remote directory", remoteDirectory);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                string sFullRemotePath = String.Empty;
                // The remote directory must be non-empty.
                ValidateParam(remoteDirectory);

                try
                {
                    // localItem may be a file or a directory. A missing file triggers the
                    // directory check instead, and any other file error is rethrown.
                    ValidateFileName(localItem, true, false);
                }
                catch (RemoteSMAPIException ex)
                {
                    if (ex.GetError() == Errors.FILE_DOES_NOT_EXIST)
                    {
                        ValidateDirectoryName(localItem, false);
                    }
                    else
                    {
                        throw;
                    }
                }

                IRemoteSMAPI proxy = GetProxy(sRequestId);
                Upload(proxy, sRequestId, localItem, remoteDirectory, remoteRootType, out sFullRemotePath);

                oLog.m_bSucceeded = true;
                return sFullRemotePath;
            }
        }

        public void Download(RootType remoteRootType, string remoteItem, string localPath)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "remote root type", remoteRootType, "remote item", remoteItem, "local path", localPath);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(remoteItem);
                // The local target must be an existing directory. It may already contain files,
                // and ExtractDirectory overwrites files with the same names.
                ValidateDirectoryName(localPath, false);

                IRemoteSMAPI proxy = GetProxy(sRequestId);
                Download(proxy, sRequestId, localPath, remoteItem, remoteRootType);

                oLog.m_bSucceeded = true;
            }
        }

        public void Delete(RootType remoteRootType, string remoteItem)
        {
            string sRequestId = SharedTools.CreateRequestId(m_sClassName, MethodBase.GetCurrentMethod().Name);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "remote root type", remoteRootType, "remote item", remoteItem);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                ValidateParam(remoteItem);

                IRemoteSMAPI proxy = GetProxy(sRequestId);
                // Deletes on the server directly; no temp files are involved.
                proxy.DeletePersistent(sRequestId, remoteItem, remoteRootType);

                oLog.m_bSucceeded = true;
            }
        }

        /// <summary>
        /// Compresses the contents of a directory and saves the result to a new zip file.
        /// </summary>
        /// <param name="sDirectoryName"></param>
        /// <param name="sZipFileName"></param>
        private void CompressDirectory(string sDirectoryName, string sZipFileName)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("directory name", sDirectoryName, "zip", sZipFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                using (ZipFile zipFile = new ZipFile())
                {
                    // A ParallelDeflateThreshold of -1 turns off parallel compression in
                    // Ionic.Zip.
                    zipFile.ParallelDeflateThreshold = -1;
                    // AddDirectory stores the directory's contents at the archive root, so
                    // extraction recreates them directly under the target.
                    zipFile.AddDirectory(sDirectoryName);
                    zipFile.Save(sZipFileName);
                }

                oLog.m_bSucceeded = true;
            }
        }

        private void Compress(string sPathName, string sZipFileName)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("path name", sPathName, "zip", sZipFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                using (ZipFile zipFile = new ZipFile())
                {
                    zipFile.ParallelDeflateThreshold = -1;
                    // AddItem with an empty archive path puts a file, or a directory's contents,
                    // at the archive root. That lets Upload accept either kind of local item.
                    zipFile.AddItem(sPathName, "");
                    zipFile.Save(sZipFileName);
                }

                oLog.m_bSucceeded = true;
            }
        }

        private void ExtractDirectory(string sDirectoryName, string sZipFileName)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("directory name", sDirectoryName, "zip", sZipFileName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                using (ZipFile zipFile = ZipFile.Read(sZipFileName))
                {
                    foreach (ZipEntry entry in zipFile)
                    {
                        // Each entry is extracted under sDirectoryName, and existing files are
                        // overwritten silently.
                        entry.Extract(sDirectoryName, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        private void UploadDirectoryHandle(IRemoteSMAPI oRemoteSMAPIProxy, String sRequestId, string localDirectory, string remoteDirectory, System.Action action)
        {
            // Zips the local folder, uploads it, lets the server unpack it into remoteDirectory,
            // runs the action, and then cleans up in reverse: remote directory, remote zip, local
            // zip. Each cleanup error is only logged.
            string sLocalZipFile = GetZipFileName(true);
            string sRemoteZipFile = GetZipFileName(false);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "local zip", sLocalZipFile, "local folder", localDirectory, "remote zip", sRemoteZipFile, "remotre directory", remoteDirectory);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                CompressDirectory(localDirectory, sLocalZipFile);

                try
                {
                    WriteFile(oRemoteSMAPIProxy, sRequestId, sLocalZipFile, sRemoteZipFile);

                    try
                    {
                        oRemoteSMAPIProxy.ExtractDirectory(sRequestId, sRemoteZipFile, remoteDirectory);

                        try
                        {
                            // The action runs only after extraction succeeded. The remote
                            // directory is deleted right after it, whether or not the action
                            // succeeded.
                            action();
                        }
                        finally
                        {
                            try
                            {
                                oRemoteSMAPIProxy.DeleteDirectory(sRequestId, remoteDirectory);
                            }
                            catch (Exception ex)
                            {
                                LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote directory failed (file name: <{0}>) -> orphaned temp file", remoteDirectory), ex);
                            }
                        }
                    }
                    finally
                    {
                        try
                        {
                            oRemoteSMAPIProxy.Delete(sRequestId, sRemoteZipFile);
                        }
                        catch (Exception ex)
                        {
                            LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote input file failed (file name: <{0}>) -> orphaned temp file", sRemoteZipFile), ex);
                        }
                    }
                }
                finally
                {
                    try
                    {
                        Delete(sLocalZipFile);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting local file failed (file name: <{0}>) -> orphaned temp file", sLocalZipFile), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        private void Upload(IRemoteSMAPI oRemoteSMAPIProxy, String sRequestId, string localPath, string remoteDirectory, RootType remoteRootType, out String fullRemotePath)
        {
            // in case of failure
            fullRemotePath = "";
            // fullRemotePath is set to empty above, so the out parameter has a value on every exit
            // path, including exceptions.
            string sLocalZipFile = GetZipFileName(true);
            string sRemoteZipFile = GetZipFileName(false);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "local zip", sLocalZipFile, "local path", localPath, "remote zip", sRemoteZipFile, "remote directory", remoteDirectory, "remote root type", remoteRootType);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                Compress(localPath, sLocalZipFile);
                try
                {
                    WriteFile(oRemoteSMAPIProxy, sRequestId, sLocalZipFile, sRemoteZipFile);
                    try
                    {
                        // Unlike UploadDirectoryHandle, the server extracts into a persistent
                        // location under the given root and reports the full path. Any extraction
                        // failure is logged and replaced with Errors.FILEIO.
                        oRemoteSMAPIProxy.ExtractPersistent(sRequestId, sRemoteZipFile, remoteDirectory, remoteRootType, out fullRemotePath);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Extracting to the remote directory failed (directory name: <{0}>)", remoteDirectory), ex);
                        throw new RemoteSMAPIException(Errors.FILEIO);
                    }
                    finally
                    {
                        try
                        {
                            oRemoteSMAPIProxy.Delete(sRequestId, sRemoteZipFile);
                        }
                        catch (Exception ex)
                        {
                            LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote input file failed (file name: <{0}>) -> orphaned temp file", sRemoteZipFile), ex);
                        }
                    }
                }
                finally
                {
                    try
                    {
                        Delete(sLocalZipFile);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting local file failed (file name: <{0}>) -> orphaned temp file", sLocalZipFile), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        private void DownloadDirectoryHandle(IRemoteSMAPI oRemoteSMAPIProxy, String sRequestId, string localDirectory, string localTempDirectory, string remoteDirectory, System.Action action)
        {
            string sLocalZipFile = GetZipFileName(true);
            string sRemoteZipFile = GetZipFileName(false);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "local zip", sLocalZipFile, "local directory", localDirectory, "local temp directory", localDirectory, "remote zip", sRemoteZipFile, "remotre directory", remoteDirectory);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                // The server creates the remote directory, and the action fills it. The server
                // then zips it, and the zip is downloaded and unpacked into the local temp
                // directory.
                oRemoteSMAPIProxy.CreateDirectory(sRequestId, remoteDirectory);

                try
                {
                    action();

                    oRemoteSMAPIProxy.CompressDirectory(sRequestId, remoteDirectory, sRemoteZipFile);

                    try
                    {
                        ReadFile(oRemoteSMAPIProxy, sRequestId, sRemoteZipFile, sLocalZipFile);

                        try
                        {
                            DirectoryInfo tempDirectoryInfo = new DirectoryInfo(localTempDirectory);

                            if (tempDirectoryInfo.Exists == false)
                            {
                                tempDirectoryInfo.Create();
                            }

                            ExtractDirectory(localTempDirectory, sLocalZipFile);
                            try
                            {
                                // move all files from temp to final directory
                                foreach (FileInfo fileInfo in tempDirectoryInfo.GetFiles())
                                {
                                    // Only top-level files are moved. The temp directory, with
                                    // anything left in it, is then deleted recursively.
                                    File.Move(fileInfo.FullName, Path.Combine(localDirectory, fileInfo.Name));
                                }
                            }
                            finally
                            {
                                // delete temp directory and all of its contents
                                try
                                {
                                    tempDirectoryInfo.Delete(true);
                                }
                                catch (Exception ex)
                                {
                                    LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting local folder failed (file name: <{0}>) -> orphaned temp file", localTempDirectory), ex);
                                }
                            }
                        }
                        finally
                        {
                            try
                            {
                                Delete(sLocalZipFile);
                            }
                            catch (Exception ex)
                            {
                                LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting local file failed (file name: <{0}>) -> orphaned temp file", sLocalZipFile), ex);
                            }
                        }
                    }
                    finally
                    {
                        try
                        {
                            oRemoteSMAPIProxy.Delete(sRequestId, sRemoteZipFile);
                        }
                        catch (Exception ex)
                        {
                            LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote input file failed (file name: <{0}>) -> orphaned temp file", sRemoteZipFile), ex);
                        }
                    }
                }
                finally
                {
                    try
                    {
                        // The remote directory is removed even when the action or any later step
                        // failed.
                        oRemoteSMAPIProxy.DeleteDirectory(sRequestId, remoteDirectory);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote directory failed (file name: <{0}>) -> orphaned temp file", remoteDirectory), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }
        }

        private void Download(IRemoteSMAPI oRemoteSMAPIProxy, String sRequestId, string localDirectory, string remoteItem, RootType remoteRootType)
        {
            string sLocalZipFile = GetZipFileName(true);
            string sRemoteZipFile = GetZipFileName(false);
            string sAdditionalInformation = SharedLogging.FormatArgs("request id", sRequestId, "local zip", sLocalZipFile, "local directory", localDirectory, "remote zip", sRemoteZipFile, "remote item", remoteItem);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                try
                {
                    // The server zips the persistent item into a remote temp zip, which is
                    // downloaded and unpacked. Any failure here is logged and replaced with
                    // Errors.FILEIO, and the finally block deletes the remote zip in every case.
                    oRemoteSMAPIProxy.CompressPersistent(sRequestId, remoteItem, remoteRootType, sRemoteZipFile);

                    ReadFile(oRemoteSMAPIProxy, sRequestId, sRemoteZipFile, sLocalZipFile);

                    try
                    {
                        ExtractDirectory(localDirectory, sLocalZipFile);
                    }
                    finally
                    {
                        try
                        {
                            Delete(sLocalZipFile);
                        }
                        catch (Exception ex)
                        {
                            LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting local file failed (file name: <{0}>) -> orphaned temp file", sLocalZipFile), ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Extracting from remote file failed (directory name: <{0}>)", remoteItem), ex);
                    throw new RemoteSMAPIException(Errors.FILEIO);
                }
                finally
                {
                    try
                    {
                        oRemoteSMAPIProxy.Delete(sRequestId, sRemoteZipFile);
                    }
                    catch (Exception ex)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, String.Format("Deleting remote input file failed (file name: <{0}>) -> orphaned temp file", sRemoteZipFile), ex);
                    }
                }

                oLog.m_bSucceeded = true;
            }

        }

        // convert Word documents to txt
        private string ConvertWordToTxt(string sFileName)
        {
            MsWord9.Application oMsWord = null;

            try
            {
                // The output goes to a local temp name whose extension is replaced with .txt.
                string sTempFileName = Path.ChangeExtension(GetTempFileName(sFileName, true), TEXT_FILE_EXTENSION);
                // Missing.Value fills each optional COM parameter that has to be passed by
                // reference.
                object missing = System.Reflection.Missing.Value;
                object orgFilePath = Path.GetFullPath(sFileName);
                object txtFilePath = sTempFileName;
                object oWordTxtFormat = WdSaveFormat.wdFormatText;

                // A hidden automation instance is started for each conversion and quit after the
                // document is saved and closed.
                oMsWord = new MsWord9.Application();

                oMsWord.Visible = false;
                MsWord9.Document oMsWordDoc = oMsWord.Application.Documents.Open(ref orgFilePath,
                    ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing,
                    ref missing, ref missing);

                // convert docx to txt
                oMsWordDoc.SaveAs(ref txtFilePath, ref oWordTxtFormat, ref missing, ref missing,
                    ref missing, ref missing, ref missing,
                    ref missing, ref missing, ref missing,
                    ref missing);

                oMsWordDoc.Close(ref missing, ref missing, ref missing);
                oMsWord.Quit(ref missing, ref missing, ref missing);

                return sTempFileName;
            }
            catch (Exception ex)
            {
                LogWarning(MethodBase.GetCurrentMethod().Name, "Converting word document as text", ex);

                if (oMsWord != null)
                {
                    object missing = System.Reflection.Missing.Value;

                    try
                    {
                        oMsWord.Quit(ref missing, ref missing, ref missing);
                    }
                    catch (Exception exQuit)
                    {
                        LogWarning(MethodBase.GetCurrentMethod().Name, "Quitting word failed", exQuit);
                    }
                }

                // Any failure is reported as Errors.MS_WORD_NOT_ADEQUATE, after an attempt to quit
                // the automation instance.
                throw new RemoteSMAPIException(Errors.MS_WORD_NOT_ADEQUATE);
            }

        }

        private System.Net.IPAddress[] GetServerAddresses(string sFullComputerName)
        {
            string sAdditionalInformation = SharedLogging.FormatArgs("full computer name", sFullComputerName);

            using (RemoteSMAPILog oLog = new RemoteSMAPILog(m_sClassName, MethodBase.GetCurrentMethod().Name, true, sAdditionalInformation))
            {
                System.Net.IPAddress[] oServerAddresses = null;

                try
                {
                    LogInfo(MethodBase.GetCurrentMethod().Name, String.Format("Retrieving addresses of server <{0}>", sFullComputerName));

                    // A resolution failure is logged and leaves the result null. UpdateServerList
                    // treats null as a reason to skip that server.
                    oServerAddresses = System.Net.Dns.GetHostAddresses(sFullComputerName);

                    oLog.m_bSucceeded = true;
                }
                catch (Exception ex)
                {
                    LogError(MethodBase.GetCurrentMethod().Name, String.Format("Retrieving addresses of server <{0}> failed", sFullComputerName), ex);
                }

                return oServerAddresses;
            }
        }

        #endregion 6. Additional methods for maintenance utilities

        #endregion IClient methods
    }
}
