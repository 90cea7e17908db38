/*
 * Stand-in for the remote speech-recognition server (a host program that is not rebuilt here).
 * It implements the IRemoteSMAPI contract of the library with plain in-memory state (users,
 * ConTexts, languages, input channels, jobs, system tasks, workstations, interface drivers) and
 * real files under one data folder: Temp (transfer files), Jobs (job sound), Public and Log (one
 * per RootType). Its "recognition" describes the job's sound file (length, format, signal level);
 * it does no speech recognition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Ionic.Zip;

using SpeechMagic.InterActive.Internal;
using SpeechMagic.Interop.SmIa;
using SpeechMagic.Interop.SmIaDocumentConverter;

namespace SpeechMagic.InterActive.RemoteSMAPI.StandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class RemoteSMAPIService : IRemoteSMAPI
    {
        private const int TRANSFER_BUFFER_SIZE = 1048576;
        private static readonly InputChannelId[] CHANNELS = { InputChannelId.Microphone, InputChannelId.Telephone, InputChannelId.DigitalRecorder };

        private class User
        {
            public UserInfo Info;
            public string Password;
            public HashSet<string> ConTexts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public List<InputChannel> Channels = new List<InputChannel>();
            public Dictionary<string, ConTextAdaptationRights> Rights = new Dictionary<string, ConTextAdaptationRights>(StringComparer.OrdinalIgnoreCase);
            // adaptation material: "A:<channel>" -> {jobs, speech ms}, "C:<ConText>" -> {jobs, characters}
            public Dictionary<string, int[]> Material = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);
        }

        private class ConText
        {
            public ConTextInfo Info;
            public ConTextInstallationInfo Installation;
            public List<GrammarItem> Grammar = new List<GrammarItem>();
            public SortedSet<string> Words = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        private class Job
        {
            public JobInfo Info;
            public string SoundFile;
            public string RecognizedText;
            public string CorrectedText;
            public byte[] Instruction;
            public bool UsedForConTextAdaptation;
            public JobStatus StatusBeforeExport;
            public KPIAttribute[] KPIAttributes = new KPIAttribute[0];
            public List<string> History = new List<string>();
        }

        private readonly object m_oLock = new object();
        private readonly string m_sHostName;
        private readonly string m_sTempRoot, m_sJobRoot, m_sPublicRoot, m_sLogRoot;
        private readonly Dictionary<string, User> m_oUsers = new Dictionary<string, User>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, ConText> m_oConTexts = new Dictionary<string, ConText>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<LanguageId, LanguageInfo> m_oLanguages = new Dictionary<LanguageId, LanguageInfo>();
        private readonly Dictionary<string, Job> m_oJobs = new Dictionary<string, Job>(StringComparer.OrdinalIgnoreCase);
        private readonly List<SystemTaskInfo> m_oSystemTasks = new List<SystemTaskInfo>();
        private readonly Dictionary<string, InterfaceDriverInfo> m_oInterfaceDrivers = new Dictionary<string, InterfaceDriverInfo>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> m_oSettings = new Dictionary<string, object>();
        private readonly Dictionary<string, FileStream> m_oStreams = new Dictionary<string, FileStream>(StringComparer.OrdinalIgnoreCase);
        private readonly WorkstationInfo m_stWorkstation;

        /// <param name="hostName">the name under which clients reach this server</param>
        /// <param name="dataFolder">the folder holding the roots of the server's files</param>
        public RemoteSMAPIService(string hostName, string dataFolder)
        {
            m_sHostName = hostName;
            m_sTempRoot = Directory.CreateDirectory(Path.Combine(dataFolder, "Temp")).FullName;
            m_sJobRoot = Directory.CreateDirectory(Path.Combine(dataFolder, "Jobs")).FullName;
            m_sPublicRoot = Directory.CreateDirectory(Path.Combine(dataFolder, "Public")).FullName;
            m_sLogRoot = Directory.CreateDirectory(Path.Combine(dataFolder, "Log")).FullName;
            m_stWorkstation = new WorkstationInfo { WorkstationName = Environment.MachineName, WorkstationDescription = "stand-in server", FullComputerName = hostName, SpeechMagicVersionInfo = Version };
            foreach (SystemTaskType enType in new[] { SystemTaskType.RemoteSMAPI, SystemTaskType.Recognition })
            {
                m_oSystemTasks.Add(new SystemTaskInfo { SystemTaskType = enType, WorkstationId = 1, WorkstationName = m_stWorkstation.WorkstationName, WorkstationDescription = m_stWorkstation.WorkstationDescription, IsAssigned = true, IsRunning = true });
            }
        }

        private static string Version { get { return typeof(RemoteSMAPIService).Assembly.GetName().Version.ToString(); } }

        private static RemoteSMAPIException Error(Errors enError) { return new RemoteSMAPIException(enError); }

        private string TempPath(string sName) { return Path.Combine(m_sTempRoot, sName); }

        private string RootPath(RootType enRootType, string sItem)
        {
            return Path.Combine(enRootType == RootType.LogRoot ? m_sLogRoot : m_sPublicRoot, sItem);
        }

        private User GetUser(string sName)
        {
            if (String.IsNullOrEmpty(sName)) throw Error(Errors.NO_NAME);
            if (!m_oUsers.TryGetValue(sName, out User oUser)) throw Error(Errors.USER_NOT_FOUND);
            return oUser;
        }

        private ConText GetConText(string sName)
        {
            if (String.IsNullOrEmpty(sName)) throw Error(Errors.NO_NAME);
            if (!m_oConTexts.TryGetValue(sName, out ConText oConText)) throw Error(Errors.CONTEXT_NOT_FOUND);
            return oConText;
        }

        private Job GetJob(string sName)
        {
            if (String.IsNullOrEmpty(sName)) throw Error(Errors.NO_NAME);
            if (!m_oJobs.TryGetValue(sName, out Job oJob)) throw Error(Errors.JOB_NOT_FOUND);
            return oJob;
        }

        private static string ChannelKey(InputChannel stChannel) { return stChannel.LanguageId + "/" + stChannel.InputChannelId; }

        private void SetStatus(Job oJob, JobStatus enStatus)
        {
            oJob.Info.JobStatus = enStatus;
            oJob.History.Add(String.Format("{0:s} {1}", DateTime.Now, enStatus));
        }

        /// <summary>Hands a list back directly, or in the result file when the client names one.</summary>
        private void ReturnList(IEnumerable oItems, string sResultFileName, out ArrayList oList)
        {
            oList = new ArrayList();
            foreach (object oItem in oItems) oList.Add(oItem);
            if (sResultFileName != null)
            {
                using (FileStream oStream = File.Create(TempPath(sResultFileName)))
                {
                    new BinaryFormatter().Serialize(oStream, oList);
                }
                oList = null;
            }
        }

        /// <summary>Reads "key=value" lines; a key may repeat.</summary>
        private static List<KeyValuePair<string, string>> ReadKeyValues(string sFileName)
        {
            return File.ReadAllLines(sFileName).Where(l => l.Contains('='))
                .Select(l => new KeyValuePair<string, string>(l.Substring(0, l.IndexOf('=')).Trim(), l.Substring(l.IndexOf('=') + 1).Trim())).ToList();
        }

        #region files

        /// <summary>Appends to the file's open write stream; the first call after a Close starts the file anew.</summary>
        public void AppendData(string sRequestId, string sFileName, byte[] abData)
        {
            lock (m_oStreams)
            {
                if (!m_oStreams.TryGetValue(sFileName, out FileStream oStream))
                {
                    m_oStreams[sFileName] = oStream = File.Create(TempPath(sFileName));
                }
                oStream.Write(abData, 0, abData.Length);
            }
        }

        /// <summary>Hands on the next chunk of the file's open read stream; an empty or short chunk ends it.</summary>
        public void ReadData(string sRequestId, string sFileName, out byte[] abData, int iReserved)
        {
            lock (m_oStreams)
            {
                if (!m_oStreams.TryGetValue(sFileName, out FileStream oStream))
                {
                    if (!File.Exists(TempPath(sFileName))) throw Error(Errors.FILE_DOES_NOT_EXIST);
                    m_oStreams[sFileName] = oStream = File.OpenRead(TempPath(sFileName));
                }
                abData = new byte[Math.Min(TRANSFER_BUFFER_SIZE, oStream.Length - oStream.Position)];
                oStream.Read(abData, 0, abData.Length);
            }
        }

        public void Close(string sRequestId, string sFileName, bool bFlush)
        {
            lock (m_oStreams)
            {
                if (m_oStreams.TryGetValue(sFileName, out FileStream oStream))
                {
                    if (bFlush) oStream.Flush();
                    oStream.Dispose();
                    m_oStreams.Remove(sFileName);
                }
            }
        }

        public void GetHash(string sRequestId, string sFileName, out byte[] abHash)
        {
            if (!File.Exists(TempPath(sFileName))) throw Error(Errors.FILE_DOES_NOT_EXIST);
            using (MD5 oMD5 = MD5.Create())
            using (FileStream oStream = File.OpenRead(TempPath(sFileName)))
            {
                abHash = oMD5.ComputeHash(oStream);
            }
        }

        public void Delete(string sRequestId, string sFileName)
        {
            Close(sRequestId, sFileName, false);
            if (!File.Exists(TempPath(sFileName))) throw Error(Errors.FILE_DOES_NOT_EXIST);
            File.Delete(TempPath(sFileName));
        }

        public void CreateDirectory(string sRequestId, string sDirectoryName) { Directory.CreateDirectory(TempPath(sDirectoryName)); }

        public void DeleteDirectory(string sRequestId, string sDirectoryName)
        {
            if (!Directory.Exists(TempPath(sDirectoryName))) throw Error(Errors.DIRECTORY_NOT_FOUND);
            Directory.Delete(TempPath(sDirectoryName), true);
        }

        private static void Compress(string sPath, string sZipFileName)
        {
            using (ZipFile oZip = new ZipFile())
            {
                if (Directory.Exists(sPath)) oZip.AddDirectory(sPath, Path.GetFileName(sPath));
                else if (File.Exists(sPath)) oZip.AddFile(sPath, "");
                else throw Error(Errors.FILE_DOES_NOT_EXIST);
                oZip.Save(sZipFileName);
            }
        }

        private static void Extract(string sZipFileName, string sDirectoryName)
        {
            using (ZipFile oZip = ZipFile.Read(sZipFileName))
            {
                oZip.ExtractAll(sDirectoryName, ExtractExistingFileAction.OverwriteSilently);
            }
        }

        public void CompressDirectory(string sRequestId, string sDirectoryName, string sZipFileName)
        {
            using (ZipFile oZip = new ZipFile())
            {
                oZip.AddDirectory(TempPath(sDirectoryName));
                oZip.Save(TempPath(sZipFileName));
            }
        }

        public void ExtractDirectory(string sRequestId, string sZipFileName, string sDirectoryName)
        {
            Extract(TempPath(sZipFileName), TempPath(sDirectoryName));
        }

        public void CompressPersistent(string sRequestId, string sItem, RootType enRootType, string sZipFileName)
        {
            Compress(RootPath(enRootType, sItem), TempPath(sZipFileName));
        }

        public void ExtractPersistent(string sRequestId, string sZipFileName, string sDirectoryName, RootType enRootType, out string sFullPath)
        {
            sFullPath = RootPath(enRootType, sDirectoryName);
            Extract(TempPath(sZipFileName), sFullPath);
            using (ZipFile oZip = ZipFile.Read(TempPath(sZipFileName)))
            {
                if (oZip.Count == 1) sFullPath = Path.Combine(sFullPath, oZip[0].FileName);
            }
        }

        public void DeletePersistent(string sRequestId, string sItem, RootType enRootType)
        {
            string sPath = RootPath(enRootType, sItem);
            if (Directory.Exists(sPath)) Directory.Delete(sPath, true);
            else if (File.Exists(sPath)) File.Delete(sPath);
            else throw Error(Errors.FILE_DOES_NOT_EXIST);
        }

        /// <summary>Negative when idle, else the number of jobs waiting for or in recognition.</summary>
        public int GetPenalty(string sRequestId)
        {
            lock (m_oLock)
            {
                int iBusy = m_oJobs.Values.Count(j => j.Info.JobStatus == JobStatus.RecognitionPending || j.Info.JobStatus == JobStatus.RecognitionRunning);
                return iBusy == 0 ? -1 : iBusy;
            }
        }

        #endregion files

        #region users, ConTexts, languages, input channels

        public void GetUserInfo(string sRequestId, string userName, out UserInfo userInfo, int iReserved)
        {
            lock (m_oLock) userInfo = GetUser(userName).Info;
        }

        public void EnumUserInfo(string sRequestId, string conTextName, out ArrayList userInfoList, string sResultFileName, int iReserved)
        {
            lock (m_oLock)
            {
                if (!String.IsNullOrEmpty(conTextName)) GetConText(conTextName);
                ReturnList(m_oUsers.Values.Where(u => String.IsNullOrEmpty(conTextName) || u.ConTexts.Contains(conTextName)).Select(u => u.Info), sResultFileName, out userInfoList);
            }
        }

        public void InstallUser(string sRequestId, string userName, UserInfo userInfo, string password, string conTextName, InputChannel inputChannel, InstallUserType mode, int iReserved)
        {
            lock (m_oLock)
            {
                if (mode == InstallUserType.Add)
                {
                    if (String.IsNullOrEmpty(userName)) throw Error(Errors.NO_NAME);
                    if (m_oUsers.ContainsKey(userName)) throw Error(Errors.USER_NAME_IN_USE);
                    m_oUsers[userName] = new User { Info = userInfo, Password = password ?? "" };
                    return;
                }
                User oUser = GetUser(userName);
                switch (mode)
                {
                    case InstallUserType.Update:
                        userInfo.UserName = oUser.Info.UserName;
                        oUser.Info = userInfo;
                        break;
                    case InstallUserType.ChangePassword:
                        oUser.Password = password ?? "";
                        break;
                    case InstallUserType.Remove:
                        if (m_oJobs.Values.Any(j => String.Equals(j.Info.Author, userName, StringComparison.OrdinalIgnoreCase))) throw Error(Errors.JOBS_EXIST);
                        m_oUsers.Remove(userName);
                        break;
                    case InstallUserType.Assign:
                        if (!String.IsNullOrEmpty(conTextName))
                        {
                            GetConText(conTextName);
                            oUser.ConTexts.Add(conTextName);
                        }
                        else
                        {
                            InputChannel stChannel = FindChannel(inputChannel);
                            if (!oUser.Channels.Any(c => ChannelKey(c) == ChannelKey(stChannel))) oUser.Channels.Add(stChannel);
                        }
                        break;
                    case InstallUserType.Unassign:
                        if (!String.IsNullOrEmpty(conTextName))
                        {
                            if (!oUser.ConTexts.Remove(conTextName)) throw Error(Errors.CONTEXT_NOT_FOUND);
                        }
                        else if (oUser.Channels.RemoveAll(c => ChannelKey(c) == ChannelKey(inputChannel)) == 0)
                        {
                            throw Error(Errors.INPUT_CHANNEL_LOOKUP);
                        }
                        break;
                }
            }
        }

        public void RenameUser(string sRequestId, string userName, string newUserName, int iReserved)
        {
            lock (m_oLock)
            {
                User oUser = GetUser(userName);
                if (String.IsNullOrEmpty(newUserName)) throw Error(Errors.NO_NAME);
                if (m_oUsers.ContainsKey(newUserName)) throw Error(Errors.USER_NAME_IN_USE);
                m_oUsers.Remove(userName);
                oUser.Info.UserName = newUserName;
                m_oUsers[newUserName] = oUser;
                foreach (Job oJob in m_oJobs.Values.Where(j => String.Equals(j.Info.Author, userName, StringComparison.OrdinalIgnoreCase)))
                {
                    oJob.Info.Author = newUserName;
                }
            }
        }

        public void CheckPassword(string sRequestId, string userName, string password, out bool passwordOk, int iReserved)
        {
            lock (m_oLock) passwordOk = GetUser(userName).Password == (password ?? "");
        }

        public void GetConTextInfo(string sRequestId, string conTextName, out ConTextInfo conTextInfo, int iReserved)
        {
            lock (m_oLock) conTextInfo = GetConText(conTextName).Info;
        }

        public void EnumConTextInfo(string sRequestId, string userName, out ArrayList conTextInfoList, int iReserved)
        {
            lock (m_oLock)
            {
                HashSet<string> oAssigned = String.IsNullOrEmpty(userName) ? null : GetUser(userName).ConTexts;
                ReturnList(m_oConTexts.Values.Where(c => oAssigned == null || oAssigned.Contains(c.Info.ConTextName)).Select(c => c.Info), null, out conTextInfoList);
            }
        }

        public void GetLanguageInfo(string sRequestId, LanguageId languageId, out LanguageInfo languageInfo, int iReserved)
        {
            lock (m_oLock)
            {
                if (!m_oLanguages.TryGetValue(languageId, out languageInfo)) throw Error(Errors.LANGUAGE_LOOKUP);
            }
        }

        /// <summary>Installs the language package (Language.lpi: "field=value" lines of LanguageInfo), or uninstalls a language.</summary>
        public void InstallLanguage(string sRequestId, string sDirectoryName, LanguageId languageId, bool uninstall, int iReserved)
        {
            lock (m_oLock)
            {
                if (uninstall)
                {
                    if (!m_oLanguages.Remove(languageId)) throw Error(Errors.LANGUAGE_LOOKUP);
                    return;
                }
                string sPackage = Path.Combine(TempPath(sDirectoryName), "Language.lpi");
                if (!File.Exists(sPackage)) throw Error(Errors.FILE_DOES_NOT_EXIST);
                object oInfo = new LanguageInfo { LanguageId = languageId, LanguageName = languageId.ToString() };
                foreach (KeyValuePair<string, string> oEntry in ReadKeyValues(sPackage))
                {
                    System.Reflection.FieldInfo oField = typeof(LanguageInfo).GetField(oEntry.Key);
                    if (oField != null && oField.FieldType == typeof(string)) oField.SetValue(oInfo, oEntry.Value);
                }
                m_oLanguages[languageId] = (LanguageInfo)oInfo;
            }
        }

        /// <summary>Reads a ConText file (CONTEXT.FSC or CONTEXT.INI): LanguageId, Word and GrammarItemClass entries.</summary>
        private void LoadConText(ConText oConText, string sDirectory)
        {
            string sFile = new[] { "CONTEXT.FSC", "CONTEXT.INI" }.Select(f => Path.Combine(sDirectory, f)).FirstOrDefault(File.Exists);
            if (sFile == null) throw Error(Errors.FILE_DOES_NOT_EXIST);
            oConText.Grammar.Clear();
            foreach (KeyValuePair<string, string> oEntry in ReadKeyValues(sFile))
            {
                if (oEntry.Key == "LanguageId")
                {
                    LanguageId enLanguage = (LanguageId)Enum.Parse(typeof(LanguageId), oEntry.Value);
                    if (!m_oLanguages.ContainsKey(enLanguage)) throw Error(Errors.LANGUAGE_LOOKUP);
                    oConText.Info.LanguageId = enLanguage;
                }
                else if (oEntry.Key == "Word")
                {
                    oConText.Words.Add(oEntry.Value);
                }
                else if (Enum.IsDefined(typeof(GrammarItemClass), oEntry.Key))
                {
                    oConText.Grammar.Add(new GrammarItem { GrammarItemClass = (GrammarItemClass)Enum.Parse(typeof(GrammarItemClass), oEntry.Key), WrittenForm = oEntry.Value, SpokenFormList = new[] { oEntry.Value.ToLowerInvariant() } });
                }
            }
        }

        public void InstallConText(string sRequestId, string sDirectoryName, ConTextInstallationInfo conTextInstallationInfo, ConTextInstallationMode mode, int iReserved)
        {
            lock (m_oLock)
            {
                string sName = conTextInstallationInfo.ConTextName;
                if (mode == ConTextInstallationMode.InstallNew || mode == ConTextInstallationMode.InstallNewInstance)
                {
                    if (String.IsNullOrEmpty(sName)) throw Error(Errors.NO_NAME);
                    if (m_oConTexts.ContainsKey(sName)) throw Error(Errors.NAME_NOT_UNIQUE);
                    ConText oNew = new ConText { Info = new ConTextInfo { ConTextName = sName, LanguageId = LanguageId.UndefinedLanguageId }, Installation = conTextInstallationInfo };
                    LoadConText(oNew, TempPath(sDirectoryName));
                    m_oConTexts[sName] = oNew;
                    return;
                }
                ConText oConText = GetConText(sName);
                switch (mode)
                {
                    case ConTextInstallationMode.Uninstall:
                        m_oConTexts.Remove(sName);
                        foreach (User oUser in m_oUsers.Values) oUser.ConTexts.Remove(sName);
                        break;
                    case ConTextInstallationMode.ChangeLicense:
                        oConText.Installation.LicenseKey = conTextInstallationInfo.LicenseKey;
                        break;
                    case ConTextInstallationMode.Upgrade:
                        LoadConText(oConText, TempPath(sDirectoryName));
                        break;
                }
            }
        }

        public void EnumGrammarItems(string sRequestId, string conTextName, out ArrayList grammarItemList, string sResultFileName, int iReserved)
        {
            lock (m_oLock) ReturnList(GetConText(conTextName).Grammar, sResultFileName, out grammarItemList);
        }

        /// <summary>The input channels that the installed languages offer.</summary>
        private IEnumerable<InputChannel> AllChannels()
        {
            foreach (LanguageInfo stLanguage in m_oLanguages.Values)
            {
                foreach (InputChannelId enChannel in CHANNELS)
                {
                    Bandwidth enBandwidth = enChannel == InputChannelId.Telephone ? Bandwidth.Narrowband : Bandwidth.Wideband;
                    yield return new InputChannel
                    {
                        LanguageId = stLanguage.LanguageId, InputChannelId = enChannel, Bandwidth = enBandwidth, Resolution = Resolution.Bits16,
                        LanguageName = stLanguage.LanguageName, InputChannelName = enChannel.ToString(), BandwidthName = enBandwidth.ToString(),
                        ResolutionName = Resolution.Bits16.ToString(), Description = stLanguage.LanguageName + " " + enChannel
                    };
                }
            }
        }

        private InputChannel FindChannel(InputChannel stChannel)
        {
            foreach (InputChannel stKnown in AllChannels())
            {
                if (ChannelKey(stKnown) == ChannelKey(stChannel)) return stKnown;
            }
            throw Error(Errors.INPUT_CHANNEL_LOOKUP);
        }

        public void EnumInputChannels(string sRequestId, string userName, LanguageId languageId, out ArrayList inputChannelList, int iReserved)
        {
            lock (m_oLock)
            {
                IEnumerable<InputChannel> oChannels = String.IsNullOrEmpty(userName) ? AllChannels() : GetUser(userName).Channels;
                ReturnList(oChannels.Where(c => languageId == LanguageId.UndefinedLanguageId || c.LanguageId == languageId).ToList(), null, out inputChannelList);
            }
        }

        public void ValidateAssignment(string sRequestId, string userName, string conTextName, InputChannel inputChannel, out bool isValid, int iReserved)
        {
            lock (m_oLock)
            {
                User oUser = GetUser(userName);
                ConText oConText = GetConText(conTextName);
                isValid = oUser.ConTexts.Contains(conTextName) && oConText.Info.LanguageId == inputChannel.LanguageId
                    && oUser.Channels.Any(c => ChannelKey(c) == ChannelKey(inputChannel));
            }
        }

        public void CheckSoundQuality(string sRequestId, string sSoundFileName, InputChannel inputChannel, out SoundQualityResult soundQualityResult, int iReserved)
        {
            soundQualityResult = Wave.Read(TempPath(sSoundFileName)).Quality();
        }

        #endregion users, ConTexts, languages, input channels

        #region jobs

        public void QueueJob(string sRequestId, string sSoundFileName, JobInfo jobInfo, bool checkSoundQuality, int iReserved)
        {
            Wave oWave = Wave.Read(TempPath(sSoundFileName));
            if (checkSoundQuality && !oWave.Quality().Acceptable) throw Error(Errors.INSUFFICIENT_SOUND_QUALITY);
            Job oJob;
            lock (m_oLock)
            {
                if (String.IsNullOrEmpty(jobInfo.JobName)) throw Error(Errors.INVALID_JOB_NAME);
                if (m_oJobs.ContainsKey(jobInfo.JobName)) throw Error(Errors.NAME_NOT_UNIQUE);
                GetUser(jobInfo.Author);
                if (!String.IsNullOrEmpty(jobInfo.ConText)) GetConText(jobInfo.ConText);
                oJob = new Job { Info = jobInfo, SoundFile = Path.Combine(m_sJobRoot, Guid.NewGuid() + ".wav") };
                File.Copy(TempPath(sSoundFileName), oJob.SoundFile);
                oJob.Info.SpeechFileLength = oWave.LengthMilliseconds;
                oJob.Info.CreationTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                SetStatus(oJob, JobStatus.RecognitionPending);
                m_oJobs[jobInfo.JobName] = oJob;
            }
            new Thread(delegate () { Recognize(oJob, oWave); }) { IsBackground = true }.Start();
        }

        /// <summary>The stand-in's recognition: the recognized text describes the sound.</summary>
        private void Recognize(Job oJob, Wave oWave)
        {
            Thread.Sleep(100);
            lock (m_oLock)
            {
                if (oJob.Info.JobStatus != JobStatus.RecognitionPending) return;
                SetStatus(oJob, JobStatus.RecognitionRunning);
                oJob.Info.RecognitionStartTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            }
            string sText = oWave.Describe();
            lock (m_oLock)
            {
                oJob.RecognizedText = sText;
                oJob.Info.NumberOfRecognizedCharacters = sText.Length;
                oJob.Info.RecognitionAttempts++;
                oJob.Info.RecognitionStopTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                SetStatus(oJob, JobStatus.CorrectionPending);
            }
        }

        public void GetJobInfo(string sRequestId, string jobName, out JobInfo jobInfo, int iReserved)
        {
            lock (m_oLock) jobInfo = GetJob(jobName).Info;
        }

        /// <summary>A query is a list of "Field=Value" or "Field&lt;&gt;Value" conditions on JobInfo fields joined by " AND ".</summary>
        private List<JobInfo> Query(string query)
        {
            IEnumerable<JobInfo> oJobs = m_oJobs.Values.Select(j => j.Info);
            foreach (string sCondition in (query ?? "").Split(new[] { " AND " }, StringSplitOptions.RemoveEmptyEntries))
            {
                bool bUnequal = sCondition.Contains("<>");
                string[] asParts = sCondition.Split(new[] { "<>", "=" }, 2, StringSplitOptions.None);
                System.Reflection.FieldInfo oField = asParts.Length == 2 ? typeof(JobInfo).GetField(asParts[0].Trim()) : null;
                if (oField == null) throw Error(Errors.INVALID_PARAMETER);
                oJobs = oJobs.Where(j => String.Equals(Convert.ToString(oField.GetValue(j)), asParts[1].Trim(), StringComparison.OrdinalIgnoreCase) != bUnequal);
            }
            return oJobs.ToList();
        }

        public void QueryJobs(string sRequestId, string query, int maxAmount, out ArrayList jobInfoList, string sResultFileName, int iReserved)
        {
            lock (m_oLock)
            {
                List<JobInfo> oJobs = Query(query);
                ReturnList(maxAmount < 0 ? oJobs : oJobs.Take(maxAmount), sResultFileName, out jobInfoList);
            }
        }

        public void CountJobs(string sRequestId, string query, out int numberOfJobs, int iReserved)
        {
            lock (m_oLock) numberOfJobs = Query(query).Count;
        }

        public void CountJobStatus(string sRequestId, JobStatus jobStatus, out int numberOfJobs, int iReserved)
        {
            lock (m_oLock) numberOfJobs = m_oJobs.Values.Count(j => jobStatus == JobStatus.All || j.Info.JobStatus == jobStatus);
        }

        public void RemoveJob(string sRequestId, string jobName, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                if (oJob.Info.JobStatus == JobStatus.RecognitionRunning) throw Error(Errors.JOB_IN_USE);
                m_oJobs.Remove(jobName);
                File.Delete(oJob.SoundFile);
            }
        }

        /// <summary>Renames a job and/or sets its status (NoStatus keeps it); hands back the current status.</summary>
        public void RenameJob(string sRequestId, string jobName, string desiredJobName, ref JobStatus jobStatus, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                if (String.IsNullOrEmpty(desiredJobName)) throw Error(Errors.INVALID_JOB_NAME);
                if (!String.Equals(jobName, desiredJobName, StringComparison.OrdinalIgnoreCase))
                {
                    if (m_oJobs.ContainsKey(desiredJobName)) throw Error(Errors.NAME_NOT_UNIQUE);
                    m_oJobs.Remove(jobName);
                    m_oJobs[desiredJobName] = oJob;
                }
                oJob.Info.JobName = desiredJobName;
                if (jobStatus != JobStatus.NoStatus) SetStatus(oJob, jobStatus);
                jobStatus = oJob.Info.JobStatus;
            }
        }

        public void ChangeJobDescription(string sRequestId, string jobName, string description, int iReserved)
        {
            lock (m_oLock) GetJob(jobName).Info.JobDescription = description;
        }

        public void ChangeJobPriority(string sRequestId, string jobName, int priority, int iReserved)
        {
            lock (m_oLock) GetJob(jobName).Info.Priority = priority;
        }

        public void ChangeJobUserDefinedData(string sRequestId, string jobName, string userDefinedText1, string userDefinedText2, int userDefinedValue1, int userDefinedValue2, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                oJob.Info.UserDefinedText1 = userDefinedText1;
                oJob.Info.UserDefinedText2 = userDefinedText2;
                oJob.Info.UserDefinedValue1 = userDefinedValue1;
                oJob.Info.UserDefinedValue2 = userDefinedValue2;
            }
        }

        /// <summary>A digital dictation job has no recognition: it goes straight to correction.</summary>
        public void FinalizeDigitalDictationJob(string sRequestId, string jobName, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                if (oJob.Info.JobWorkflowInfo != WorkflowInfo.DictationOnly) throw Error(Errors.INCORRECT_STATUS);
                SetStatus(oJob, JobStatus.CorrectionDone);
            }
        }

        public void SetKPIAttributes(string sRequestId, string jobName, KPIAttribute[] attributes, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                oJob.KPIAttributes = oJob.KPIAttributes.Where(a => !attributes.Any(n => n.KPIAttributeKey == a.KPIAttributeKey)).Concat(attributes).ToArray();
            }
        }

        #endregion jobs

        #region texts, sound, SRD

        private void WriteText(string sText, string sOutputFileName, FormatStruct formatStruct)
        {
            if (sText == null) throw Error(Errors.INCORRECT_STATUS);
            if (formatStruct.Paragraph != null) sText = sText.Replace("\r\n\r\n", formatStruct.Paragraph);
            if (formatStruct.NewLine != null) sText = sText.Replace("\r\n", formatStruct.NewLine);
            if (formatStruct.Tab != null) sText = sText.Replace("\t", formatStruct.Tab);
            if (formatStruct.Blank != null) sText = sText.Replace(" ", formatStruct.Blank);
            File.WriteAllText(TempPath(sOutputFileName), sText);
        }

        public void GetRcgText(string sRequestId, string jobName, string sOutputFileName, OutputFileType outputFileType, FormatStruct formatStruct, int iReserved)
        {
            lock (m_oLock) WriteText(GetJob(jobName).RecognizedText, sOutputFileName, formatStruct);
        }

        /// <summary>The corrected text; before any correction it is the recognized text.</summary>
        public void GetCorrText(string sRequestId, string jobName, string sOutputFileName, OutputFileType outputFileType, FormatStruct formatStruct, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                WriteText(oJob.CorrectedText ?? oJob.RecognizedText, sOutputFileName, formatStruct);
            }
        }

        public void ForceCorrText(string sRequestId, string jobName, string sInputFileName, int iSetStatusToCorrectionDone)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                oJob.CorrectedText = File.ReadAllText(TempPath(sInputFileName));
                oJob.Info.NumberOfCorrectedCharacters = oJob.CorrectedText.Length;
                if (iSetStatusToCorrectionDone == 1) SetStatus(oJob, JobStatus.CorrectionDone);
            }
        }

        public void SetWorkingInstruction(string sRequestId, string jobName, string sInstructionFileName, int iReserved)
        {
            lock (m_oLock) GetJob(jobName).Instruction = sInstructionFileName == "" ? null : File.ReadAllBytes(TempPath(sInstructionFileName));
        }

        public void GetWorkingInstruction(string sRequestId, string jobName, ref string sInstructionFileName, bool checkOnly, out bool isExisting, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                isExisting = oJob.Instruction != null;
                if (checkOnly) return;
                if (!isExisting) throw Error(Errors.FILE_DOES_NOT_EXIST);
                File.WriteAllBytes(TempPath(sInstructionFileName), oJob.Instruction);
            }
        }

        /// <summary>Writes the job's sound; a non-negative amount keeps that many milliseconds.</summary>
        public void GetSoundFile(string sRequestId, string jobName, string sSoundFileName, int amount, int iReserved)
        {
            string sSource;
            lock (m_oLock) sSource = GetJob(jobName).SoundFile;
            Wave.Read(sSource).Write(TempPath(sSoundFileName), amount);
        }

        public void ExportJobToSRD(string sRequestId, string jobName, string sSRDFileName, JobStatus desiredJobStatus, out JobStatus currentJobStatus, ExportSRDInfo exportInfo, ConversionMode conversionMode, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                string sSRD = TempPath(sSRDFileName);
                SrdFile.WriteAttributes(sSRD, new Dictionary<string, string>
                {
                    { SRDAttribute.DictationName.ToString(), oJob.Info.JobName }, { SRDAttribute.AuthorName.ToString(), oJob.Info.Author },
                    { SRDAttribute.Description.ToString(), oJob.Info.JobDescription }, { SRDAttribute.ConTextName.ToString(), oJob.Info.ConText },
                    { SRDAttribute.InputChannel.ToString(), ChannelKey(oJob.Info.InputChannel) }, { SRDAttribute.Version.ToString(), conversionMode.ToString() },
                    { SRDAttribute.AuthorGender.ToString(), m_oUsers.TryGetValue(oJob.Info.Author ?? "", out User oAuthor) ? oAuthor.Info.Gender.ToString() : "" }
                });
                if (exportInfo.ExportRecognizedText && oJob.RecognizedText != null) SrdFile.WriteEntry(sSRD, SrdFile.RECOGNIZED_TEXT, Encoding.UTF8.GetBytes(oJob.RecognizedText));
                if (exportInfo.ExportCorrectedText && oJob.CorrectedText != null) SrdFile.WriteEntry(sSRD, SrdFile.CORRECTED_TEXT, Encoding.UTF8.GetBytes(oJob.CorrectedText));
                if (exportInfo.ExportWorkingInstruction && oJob.Instruction != null) SrdFile.WriteEntry(sSRD, SrdFile.WORKING_INSTRUCTION, oJob.Instruction);
                if (exportInfo.ExportSoundData) SrdFile.WriteEntry(sSRD, SrdFile.SOUND, File.ReadAllBytes(oJob.SoundFile));
                if (desiredJobStatus != JobStatus.NoStatus)
                {
                    oJob.StatusBeforeExport = oJob.Info.JobStatus;
                    SetStatus(oJob, desiredJobStatus);
                }
                currentJobStatus = oJob.Info.JobStatus;
            }
        }

        /// <summary>Imports into the job that the SRD names, or creates that job if it is not known.</summary>
        public void ImportJobFromSRD(string sRequestId, string sSRDFileName, JobStatus desiredJobStatus, out JobStatus currentJobStatus, ImportSRDInfo importInfo, ConversionMode conversionMode, int iReserved)
        {
            string sSRD = TempPath(sSRDFileName);
            Dictionary<string, string> oAttributes = SrdFile.ReadAttributes(sSRD);
            if (!oAttributes.TryGetValue(SRDAttribute.DictationName.ToString(), out string sJobName)) throw Error(Errors.UNSUPPORTED_FORMAT);
            lock (m_oLock)
            {
                if (!m_oJobs.TryGetValue(sJobName, out Job oJob))
                {
                    byte[] abSound = SrdFile.ReadEntry(sSRD, SrdFile.SOUND);
                    if (abSound == null) throw Error(Errors.JOB_NOT_IMPORTED);
                    oJob = new Job { SoundFile = Path.Combine(m_sJobRoot, Guid.NewGuid() + ".wav") };
                    File.WriteAllBytes(oJob.SoundFile, abSound);
                    oJob.Info.JobName = sJobName;
                    oJob.Info.Author = GetUser(oAttributes[SRDAttribute.AuthorName.ToString()]).Info.UserName;
                    oJob.Info.ConText = oAttributes[SRDAttribute.ConTextName.ToString()];
                    oJob.Info.JobDescription = oAttributes[SRDAttribute.Description.ToString()];
                    oJob.Info.InputChannel = AllChannels().FirstOrDefault(c => ChannelKey(c) == oAttributes[SRDAttribute.InputChannel.ToString()]);
                    oJob.Info.SpeechFileLength = Wave.Read(oJob.SoundFile).LengthMilliseconds;
                    m_oJobs[sJobName] = oJob;
                }
                byte[] abRecognized = SrdFile.ReadEntry(sSRD, SrdFile.RECOGNIZED_TEXT), abCorrected = SrdFile.ReadEntry(sSRD, SrdFile.CORRECTED_TEXT), abSoundData = SrdFile.ReadEntry(sSRD, SrdFile.SOUND);
                if (importInfo.ImportRecognizedText && abRecognized != null) oJob.RecognizedText = Encoding.UTF8.GetString(abRecognized);
                if (importInfo.ImportCorrectedText && abCorrected != null) oJob.CorrectedText = Encoding.UTF8.GetString(abCorrected);
                if (importInfo.ImportSoundData && abSoundData != null) File.WriteAllBytes(oJob.SoundFile, abSoundData);
                if (desiredJobStatus != JobStatus.NoStatus) SetStatus(oJob, desiredJobStatus);
                currentJobStatus = oJob.Info.JobStatus;
            }
        }

        public void UndoExportJob(string sRequestId, string jobName, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                if (oJob.Info.JobStatus != JobStatus.CorrectionExported) throw Error(Errors.INCORRECT_STATUS);
                SetStatus(oJob, oJob.StatusBeforeExport);
            }
        }

        public void GetSRDAttribute(string sRequestId, string sSRDFileName, ref SRDAttributeKeyValue[] SRDAttributeList, int iReserved)
        {
            Dictionary<string, string> oAttributes = SrdFile.ReadAttributes(TempPath(sSRDFileName));
            for (int i = 0; i < SRDAttributeList.Length; i++)
            {
                oAttributes.TryGetValue(SRDAttributeList[i].SRDAttributeKey.ToString(), out string sValue);
                SRDAttributeList[i].Value = sValue;
            }
        }

        public void SetSRDAttribute(string sRequestId, string sSRDFileName, SRDAttributeKeyValue[] SRDAttributeList, int iReserved)
        {
            string sSRD = TempPath(sSRDFileName);
            Dictionary<string, string> oAttributes = SrdFile.ReadAttributes(sSRD);
            foreach (SRDAttributeKeyValue stAttribute in SRDAttributeList)
            {
                oAttributes[stAttribute.SRDAttributeKey.ToString()] = Convert.ToString(stAttribute.Value);
            }
            SrdFile.WriteAttributes(sSRD, oAttributes);
        }

        #endregion texts, sound, SRD

        #region adaptation

        private int[] Material(User oUser, string sKey)
        {
            if (!oUser.Material.TryGetValue(sKey, out int[] aiMaterial)) oUser.Material[sKey] = aiMaterial = new int[2];
            return aiMaterial;
        }

        public void UseJobForConTextAdaptation(string sRequestId, string jobName, bool detectUnknownWords, bool detectUnknownGrammarItems, bool adaptLanguageModel, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                if (oJob.Info.JobStatus != JobStatus.CorrectionDone) throw Error(Errors.INCORRECT_STATUS);
                oJob.Info.DetectUnknownWords = detectUnknownWords;
                oJob.Info.DetectUnknownGrammarItems = detectUnknownGrammarItems;
                oJob.Info.AdaptLanguageModel = adaptLanguageModel;
                if (!oJob.UsedForConTextAdaptation)
                {
                    int[] aiMaterial = Material(GetUser(oJob.Info.Author), "C:" + oJob.Info.ConText);
                    aiMaterial[0]++;
                    aiMaterial[1] += (oJob.CorrectedText ?? "").Length;
                }
                oJob.UsedForConTextAdaptation = true;
            }
        }

        public void UseJobForAcousticAdaptation(string sRequestId, string jobName, bool useJob, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                if (oJob.Info.UseForAcousticAdaptation != useJob)
                {
                    int[] aiMaterial = Material(GetUser(oJob.Info.Author), "A:" + ChannelKey(oJob.Info.InputChannel));
                    aiMaterial[0] += useJob ? 1 : -1;
                    aiMaterial[1] += useJob ? oJob.Info.SpeechFileLength : -oJob.Info.SpeechFileLength;
                }
                oJob.Info.UseForAcousticAdaptation = useJob;
            }
        }

        public void IsJobUsedForConTextAdaptation(string sRequestId, string jobName, out bool isUsed, int iReserved)
        {
            lock (m_oLock) isUsed = GetJob(jobName).UsedForConTextAdaptation;
        }

        public void IsJobUsedForAcousticAdaptation(string sRequestId, string jobName, out bool isUsed, int iReserved)
        {
            lock (m_oLock) isUsed = GetJob(jobName).Info.UseForAcousticAdaptation;
        }

        public void GetAcousticAdaptationAmount(string sRequestId, string userName, InputChannel inputChannel, out AcousticAdaptationMaterial acousticAdaptationMaterial, int iReserved)
        {
            lock (m_oLock)
            {
                int[] aiMaterial = Material(GetUser(userName), "A:" + ChannelKey(inputChannel));
                acousticAdaptationMaterial = new AcousticAdaptationMaterial { NumberOfJobs = aiMaterial[0], SpeechFileLength = aiMaterial[1] };
            }
        }

        public void GetConTextAdaptationAmount(string sRequestId, string userName, string conTextName, out ConTextAdaptationMaterial conTextAdaptationMaterial, int iReserved)
        {
            lock (m_oLock)
            {
                GetConText(conTextName);
                int[] aiMaterial = Material(GetUser(userName), "C:" + conTextName);
                conTextAdaptationMaterial = new ConTextAdaptationMaterial { NumberOfJobs = aiMaterial[0], NumberOfCorrectedCharacters = aiMaterial[1] };
            }
        }

        /// <summary>The rights of a user (all users if none is named) on a ConText (all assigned ones if none is named).</summary>
        public void GetConTextAdaptationRights(string sRequestId, string userName, string conTextName, out ArrayList conTextAdaptationRightsList, int iReserved)
        {
            lock (m_oLock)
            {
                List<ConTextAdaptationRights> oRights = new List<ConTextAdaptationRights>();
                foreach (User oUser in String.IsNullOrEmpty(userName) ? m_oUsers.Values.ToList() : new List<User> { GetUser(userName) })
                {
                    foreach (string sConText in oUser.ConTexts.Where(c => String.IsNullOrEmpty(conTextName) || String.Equals(c, conTextName, StringComparison.OrdinalIgnoreCase)))
                    {
                        oUser.Rights.TryGetValue(sConText, out ConTextAdaptationRights stRights);
                        stRights.UserName = oUser.Info.UserName;
                        stRights.ConTextName = sConText;
                        oRights.Add(stRights);
                    }
                }
                ReturnList(oRights, null, out conTextAdaptationRightsList);
            }
        }

        public void SetConTextAdaptationRights(string sRequestId, string userName, string conTextName, bool adaptOwnRights, bool adaptAllRights, int iReserved)
        {
            lock (m_oLock)
            {
                User oUser = GetUser(userName);
                if (!oUser.ConTexts.Contains(conTextName)) throw Error(Errors.INVALID_USER_CONTEXT);
                oUser.Rights[conTextName] = new ConTextAdaptationRights { UserName = oUser.Info.UserName, ConTextName = conTextName, AdaptOwnRights = adaptOwnRights, AdaptAllRights = adaptAllRights };
            }
        }

        /// <summary>Adds the words of the text to the ConText and the text to the user's language model material.</summary>
        public void TuneConText(string sRequestId, string jobName, string sInputFileName, string userName, string conTextName, bool ignoreUnknownWords, bool tuneLanguageModel, bool adaptGrammar, int iReserved)
        {
            string sText = File.ReadAllText(TempPath(sInputFileName));
            lock (m_oLock)
            {
                ConText oConText = GetConText(conTextName);
                User oUser = GetUser(userName);
                if (!ignoreUnknownWords)
                {
                    foreach (string sWord in sText.Split(new[] { ' ', '\t', '\r', '\n', '.', ',', ';', ':', '!', '?' }, StringSplitOptions.RemoveEmptyEntries)) oConText.Words.Add(sWord);
                }
                if (tuneLanguageModel) Material(oUser, "C:" + conTextName)[1] += sText.Length;
            }
        }

        public void ResetAcousticReference(string sRequestId, string userName, InputChannel inputChannel, int iReserved)
        {
            lock (m_oLock) GetUser(userName).Material.Remove("A:" + ChannelKey(inputChannel));
        }

        public void ResetUserLanguageModel(string sRequestId, string userName, string conTextName, int iReserved)
        {
            lock (m_oLock)
            {
                GetConText(conTextName);
                GetUser(userName).Material.Remove("C:" + conTextName);
            }
        }

        #endregion adaptation

        #region data transfer

        /// <summary>Writes the sound (and, unless soundOnly, the corrected text) of the user's jobs on the channel.</summary>
        public void ExportItrainData(string sRequestId, string userName, InputChannel inputChannel, string sDirectoryName, bool soundOnly, int iReserved)
        {
            lock (m_oLock)
            {
                GetUser(userName);
                foreach (Job oJob in m_oJobs.Values.Where(j => String.Equals(j.Info.Author, userName, StringComparison.OrdinalIgnoreCase) && ChannelKey(j.Info.InputChannel) == ChannelKey(inputChannel)))
                {
                    File.Copy(oJob.SoundFile, Path.Combine(TempPath(sDirectoryName), oJob.Info.JobName + ".wav"), true);
                    if (!soundOnly && oJob.CorrectedText != null) File.WriteAllText(Path.Combine(TempPath(sDirectoryName), oJob.Info.JobName + ".txt"), oJob.CorrectedText);
                }
            }
        }

        public void EnumItrainData(string sRequestId, string userName, out ArrayList inputChannelList, string sResultFileName, int iReserved)
        {
            lock (m_oLock)
            {
                GetUser(userName);
                IEnumerable<InputChannel> oChannels = m_oJobs.Values.Where(j => String.Equals(j.Info.Author, userName, StringComparison.OrdinalIgnoreCase))
                    .Select(j => j.Info.InputChannel).GroupBy(ChannelKey).Select(g => g.First());
                ReturnList(oChannels, sResultFileName, out inputChannelList);
            }
        }

        /// <summary>One file per user: "user.acr" with the acoustic material of the channel.</summary>
        public void ExportAcousticReference(string sRequestId, InputChannel inputChannel, string[] users, string sDirectoryName, ExportAcousticReferenceMode mode, int iReserved)
        {
            lock (m_oLock)
            {
                foreach (string sUser in users)
                {
                    int[] aiMaterial = Material(GetUser(sUser), "A:" + ChannelKey(inputChannel));
                    File.WriteAllText(Path.Combine(TempPath(sDirectoryName), sUser + ".acr"), String.Format("Channel={0}\nJobs={1}\nLength={2}\n", ChannelKey(inputChannel), aiMaterial[0], aiMaterial[1]));
                }
            }
        }

        public void ImportAcousticReference(string sRequestId, UserMapping[] userMappings, string sDirectoryName, ImportAcousticReferenceMode mode, int iReserved)
        {
            lock (m_oLock)
            {
                foreach (UserMapping stMapping in userMappings)
                {
                    string sFile = Path.Combine(TempPath(sDirectoryName), stMapping.RemoteUser + ".acr");
                    if (!File.Exists(sFile)) throw Error(Errors.FILE_DOES_NOT_EXIST);
                    Dictionary<string, string> oValues = ReadKeyValues(sFile).ToDictionary(e => e.Key, e => e.Value);
                    GetUser(stMapping.LocalUser).Material["A:" + oValues["Channel"]] = new[] { int.Parse(oValues["Jobs"]), int.Parse(oValues["Length"]) };
                }
            }
        }

        /// <summary>Writes CONTEXT.INI (language, grammar, words) and one "user.prf" profile per user.</summary>
        public void ExportConTextData(string sRequestId, string conTextName, string[] users, string sDirectoryName, int exportMode, int iReserved)
        {
            lock (m_oLock)
            {
                ConText oConText = GetConText(conTextName);
                string sDirectory = TempPath(sDirectoryName);
                StringBuilder oConTextFile = new StringBuilder();
                if ((exportMode & (int)ExportConTextFlags.ExportConText) != 0)
                {
                    oConTextFile.AppendFormat("LanguageId={0}\n", oConText.Info.LanguageId);
                    foreach (GrammarItem stItem in oConText.Grammar) oConTextFile.AppendFormat("{0}={1}\n", stItem.GrammarItemClass, stItem.WrittenForm);
                }
                if ((exportMode & (int)ExportConTextFlags.ExportWordLists) != 0)
                {
                    foreach (string sWord in oConText.Words) oConTextFile.AppendFormat("Word={0}\n", sWord);
                }
                File.WriteAllText(Path.Combine(sDirectory, "CONTEXT.INI"), oConTextFile.ToString());
                if ((exportMode & (int)ExportConTextFlags.ExportProfiles) == 0) return;
                foreach (string sUser in users)
                {
                    int[] aiMaterial = Material(GetUser(sUser), "C:" + conTextName);
                    File.WriteAllText(Path.Combine(sDirectory, sUser + ".prf"), String.Format("Jobs={0}\nCharacters={1}\n", aiMaterial[0], aiMaterial[1]));
                }
            }
        }

        public void ImportConTextData(string sRequestId, string conTextName, UserMapping[] userMappings, string sDirectoryName, int importMode, int iReserved)
        {
            lock (m_oLock)
            {
                string sDirectory = TempPath(sDirectoryName);
                if ((importMode & (int)ImportConTextFlags.ImportConText) != 0)
                {
                    if (!m_oConTexts.TryGetValue(conTextName ?? "", out ConText oConText))
                    {
                        oConText = new ConText { Info = new ConTextInfo { ConTextName = conTextName, LanguageId = LanguageId.UndefinedLanguageId } };
                    }
                    // words are merged into the ConText's word list in every case
                    LoadConText(oConText, sDirectory);
                    m_oConTexts[conTextName] = oConText;
                }
                GetConText(conTextName);
                IEnumerable<UserMapping> oMappings = (importMode & (int)ImportConTextFlags.RenameUsers) != 0 ? userMappings
                    : Directory.GetFiles(sDirectory, "*.prf").Select(f => new UserMapping { RemoteUser = Path.GetFileNameWithoutExtension(f), LocalUser = Path.GetFileNameWithoutExtension(f) });
                foreach (UserMapping stMapping in oMappings)
                {
                    string sFile = Path.Combine(sDirectory, stMapping.RemoteUser + ".prf");
                    if (!File.Exists(sFile)) throw Error(Errors.FILE_DOES_NOT_EXIST);
                    Dictionary<string, string> oValues = ReadKeyValues(sFile).ToDictionary(e => e.Key, e => e.Value);
                    User oUser = GetUser(stMapping.LocalUser);
                    oUser.ConTexts.Add(conTextName);
                    oUser.Material["C:" + conTextName] = new[] { int.Parse(oValues["Jobs"]), int.Parse(oValues["Characters"]) };
                }
            }
        }

        /// <summary>The history buffer of a job: its name, then one line per status change.</summary>
        public void ExportHistoryBufferData(string sRequestId, string jobName, string sHBDFileName, int iReserved)
        {
            lock (m_oLock)
            {
                Job oJob = GetJob(jobName);
                File.WriteAllLines(TempPath(sHBDFileName), new[] { oJob.Info.JobName }.Concat(oJob.History));
            }
        }

        public void ImportHistoryBufferData(string sRequestId, string sHBDFileName, int iReserved)
        {
            string[] asLines = File.ReadAllLines(TempPath(sHBDFileName));
            if (asLines.Length == 0) throw Error(Errors.UNSUPPORTED_FORMAT);
            lock (m_oLock)
            {
                Job oJob = GetJob(asLines[0]);
                oJob.History = asLines.Skip(1).Union(oJob.History).ToList();
            }
        }

        #endregion data transfer

        #region system

        /// <summary>Lists the items of one kind; offset is the index to start at, and comes back as the index after the last item.</summary>
        public void EnumGenericInfo(string sRequestId, EnumAction enumAction, object criteria, out ArrayList genericInfoList, int maxAmount, ref object offset, string sResultFileName, int iReserved)
        {
            lock (m_oLock)
            {
                IEnumerable oItems;
                switch (enumAction)
                {
                    case EnumAction.SystemTasks: oItems = m_oSystemTasks; break;
                    case EnumAction.Workstations: oItems = new[] { m_stWorkstation }; break;
                    case EnumAction.InterfaceDrivers: oItems = m_oInterfaceDrivers.Values; break;
                    case EnumAction.RunningApplications:
                        oItems = new[] { new RunningAppInfo { ApplicationType = ApplicationType.RemoteSMAPISystemTask, ApplicationName = "RemoteSMAPI", ApplicationDescription = m_stWorkstation.WorkstationDescription, WorkstationName = m_stWorkstation.WorkstationName } };
                        break;
                    case EnumAction.Languages: oItems = m_oLanguages.Values; break;
                    case EnumAction.InputChannels: oItems = AllChannels(); break;
                    case EnumAction.ConTexts: oItems = m_oConTexts.Values.Select(c => c.Info); break;
                    case EnumAction.Users: oItems = m_oUsers.Values.Select(u => u.Info); break;
                    case EnumAction.Jobs: oItems = Query(criteria as string); break;
                    default: throw Error(Errors.INVALID_PARAMETER);
                }
                int iStart = offset == null ? 0 : Convert.ToInt32(offset);
                List<object> oPage = oItems.Cast<object>().Skip(iStart).Take(maxAmount < 0 ? int.MaxValue : maxAmount).ToList();
                offset = iStart + oPage.Count;
                ReturnList(oPage, sResultFileName, out genericInfoList);
            }
        }

        public void GetGenericInfo(string sRequestId, GetAction getAction, object criteria, out object genericInfo, int iReserved)
        {
            lock (m_oLock)
            {
                if (getAction == GetAction.Version) genericInfo = Version;
                else if (!m_oSettings.TryGetValue(getAction.ToString(), out genericInfo)) throw Error(Errors.INVALID_VALUE_ID);
            }
        }

        public void SetGenericInfo(string sRequestId, SetAction setAction, object criteria, object genericInfo, int iReserved)
        {
            lock (m_oLock) m_oSettings[setAction.ToString()] = genericInfo;
        }

        public void GetSystemInfo(string sRequestId, out SystemInfo systemInfo, int iReserved)
        {
            lock (m_oLock)
            {
                systemInfo = new SystemInfo
                {
                    ProductName = "Remote SMAPI stand-in server", ProductVersion = Version, Version = Version,
                    NumberOfUserLicenses = Client.LicenseAmountUnlimited, NumberOfFreeUserLicenses = Client.LicenseAmountUnlimited,
                    LanguageId = m_oLanguages.Count > 0 ? (int)m_oLanguages.Keys.First() : (int)LanguageId.UndefinedLanguageId,
                    ProducerName = m_stWorkstation.WorkstationDescription, ProducerAddress = m_sHostName, ProducerCountry = "", LicenseOwner = "", LicenseOwnerCompany = ""
                };
            }
        }

        /// <summary>The text of an error code: the name of the Errors member in words.</summary>
        public void GetErrorText(string sRequestId, int errorCode, out string errorText, int iReserved)
        {
            Errors enError = (Errors)unchecked((uint)errorCode);
            if (!Enum.IsDefined(typeof(Errors), enError)) throw Error(Errors.INVALID_PARAMETER);
            string sWords = enError.ToString().Replace('_', ' ').ToLowerInvariant();
            errorText = Char.ToUpperInvariant(sWords[0]) + sWords.Substring(1) + ".";
        }

        public void AssignSystemTask(string sRequestId, EnumAction action, string workstationName, SystemTaskType systemTaskType, int iReserved)
        {
            lock (m_oLock)
            {
                if (!String.Equals(workstationName, m_stWorkstation.WorkstationName, StringComparison.OrdinalIgnoreCase)) throw Error(Errors.WORKSTATION_NOT_CONFIGURED);
                bool bAssign = (int)action == (int)EnumActionEx.Assign;
                int iIndex = m_oSystemTasks.FindIndex(t => t.SystemTaskType == systemTaskType);
                if (iIndex < 0)
                {
                    if (!bAssign) throw Error(Errors.INVALID_PARAMETER);
                    m_oSystemTasks.Add(new SystemTaskInfo { SystemTaskType = systemTaskType, WorkstationId = 1, WorkstationName = m_stWorkstation.WorkstationName, WorkstationDescription = m_stWorkstation.WorkstationDescription });
                    iIndex = m_oSystemTasks.Count - 1;
                }
                SystemTaskInfo stTask = m_oSystemTasks[iIndex];
                stTask.IsAssigned = stTask.IsRunning = bAssign;
                m_oSystemTasks[iIndex] = stTask;
            }
        }

        public void InstallInterfaceDriver(string sRequestId, string hostName, int hostType, string driverName, int iReserved)
        {
            lock (m_oLock)
            {
                if (m_oInterfaceDrivers.ContainsKey(hostName)) throw Error(Errors.DRIVER_ALREADY_INSTALLED);
                m_oInterfaceDrivers[hostName] = new InterfaceDriverInfo { HostName = hostName, HostType = hostType, InterfaceDriverDll = driverName };
            }
        }

        public void ChangeInterfaceDriver(string sRequestId, string hostName, int hostType, string driverName, int iReserved)
        {
            lock (m_oLock)
            {
                if (!m_oInterfaceDrivers.ContainsKey(hostName)) throw Error(Errors.DRIVER_NOT_INSTALLED);
                m_oInterfaceDrivers[hostName] = new InterfaceDriverInfo { HostName = hostName, HostType = hostType, InterfaceDriverDll = driverName };
            }
        }

        public void RemoveInterfaceDriver(string sRequestId, string hostName, int iReserved)
        {
            lock (m_oLock)
            {
                if (!m_oInterfaceDrivers.Remove(hostName)) throw Error(Errors.DRIVER_NOT_INSTALLED);
            }
        }

        #endregion system
    }
}
