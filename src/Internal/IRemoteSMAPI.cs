/*
 * Defines the remote server's WCF contract together with the enums and the one struct that only
 * its calls use. Each operation is request-reply, as WCF's default is: the in parameters travel to
 * the server, the out and ref parameters come back in the reply, and a void operation still waits
 * for that reply. The interface-level ServiceKnownType list tells the serializer which concrete
 * types may sit inside the untyped ArrayList and object parameters, and a value of a type missing
 * from it fails to serialize. The remaining enums and ConTextInstallationInfo carry the mode and
 * data arguments of the user, ConText and transfer operations.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.ServiceModel;

using SpeechMagic.Interop.SmIa;
using SpeechMagic.InterActive.RemoteSMAPI;

namespace SpeechMagic.InterActive.Internal
{
    // ======================================================================
    /// <summary>
    /// The WCF service contract of the remote server. Every operation takes the
    /// request id first; a list comes back either in the out ArrayList or, when
    /// that is null, as a BinaryFormatter ArrayList in the named result file.
    /// File names are relative to the server's temporary root.
    /// </summary>
    // ======================================================================
    [ServiceContract]
    [ServiceKnownType(typeof(UserInfo))]
    [ServiceKnownType(typeof(ConTextInfo))]
    [ServiceKnownType(typeof(LanguageInfo))]
    [ServiceKnownType(typeof(InputChannel))]
    [ServiceKnownType(typeof(JobInfo))]
    [ServiceKnownType(typeof(GrammarItem))]
    [ServiceKnownType(typeof(ConTextAdaptationRights))]
    [ServiceKnownType(typeof(SystemTaskInfo))]
    [ServiceKnownType(typeof(WorkstationInfo))]
    [ServiceKnownType(typeof(RunningAppInfo))]
    [ServiceKnownType(typeof(InterfaceDriverInfo))]
    [ServiceKnownType(typeof(LanguageId))]
    [ServiceKnownType(typeof(JobStatus))]
    [System.Runtime.InteropServices.ComVisible(false)]
    public interface IRemoteSMAPI
    {
        // file transfer and file system
        [OperationContract] void AppendData(string sRequestId, string sFileName, byte[] abData);
        /// <summary>
        /// Like most operations below, this one ends with an int iReserved that the contract gives
        /// no use, yet callers must still pass a value; abData is out, so the bytes arrive only in
        /// the reply.
        /// </summary>
        [OperationContract] void ReadData(string sRequestId, string sFileName, out byte[] abData, int iReserved);
        /// <summary>
        /// Acts on a server file named by sFileName, so it is separate from closing the WCF channel
        /// itself.
        /// </summary>
        [OperationContract] void Close(string sRequestId, string sFileName, bool bFlush);
        [OperationContract] void GetHash(string sRequestId, string sFileName, out byte[] abHash);
        [OperationContract] void Delete(string sRequestId, string sFileName);
        [OperationContract] void CreateDirectory(string sRequestId, string sDirectoryName);
        [OperationContract] void DeleteDirectory(string sRequestId, string sDirectoryName);
        /// <summary>
        /// CompressDirectory and ExtractDirectory take their names in opposite orders, the source
        /// first in each: directory then zip here, zip then directory in the next operation.
        /// </summary>
        [OperationContract] void CompressDirectory(string sRequestId, string sDirectoryName, string sZipFileName);
        [OperationContract] void ExtractDirectory(string sRequestId, string sZipFileName, string sDirectoryName);
        /// <summary>
        /// Takes an item and a RootType instead of a directory name; ExtractPersistent below hands
        /// back the full path it used through the out sFullPath.
        /// </summary>
        [OperationContract] void CompressPersistent(string sRequestId, string sItem, RootType enRootType, string sZipFileName);
        [OperationContract] void ExtractPersistent(string sRequestId, string sZipFileName, string sDirectoryName, RootType enRootType, out string sFullPath);
        [OperationContract] void DeletePersistent(string sRequestId, string sItem, RootType enRootType);
        /// <summary>
        /// The only operation that returns its result directly instead of through an out parameter.
        /// </summary>
        [OperationContract] int GetPenalty(string sRequestId);

        // users, ConTexts, languages and input channels
        [OperationContract] void GetUserInfo(string sRequestId, string userName, out UserInfo userInfo, int iReserved);
        [OperationContract] void EnumUserInfo(string sRequestId, string conTextName, out ArrayList userInfoList, string sResultFileName, int iReserved);
        /// <summary>
        /// All six InstallUserType actions share this one signature, so password, conTextName and
        /// inputChannel are sent on every call whatever the mode.
        /// </summary>
        [OperationContract] void InstallUser(string sRequestId, string userName, UserInfo userInfo, string password, string conTextName, InputChannel inputChannel, InstallUserType mode, int iReserved);
        [OperationContract] void RenameUser(string sRequestId, string userName, string newUserName, int iReserved);
        /// <summary>
        /// The result comes back only in the out passwordOk; the password itself travels in the
        /// request.
        /// </summary>
        [OperationContract] void CheckPassword(string sRequestId, string userName, string password, out bool passwordOk, int iReserved);
        [OperationContract] void GetConTextInfo(string sRequestId, string conTextName, out ConTextInfo conTextInfo, int iReserved);
        /// <summary>
        /// EnumConTextInfo, EnumInputChannels and GetConTextAdaptationRights have no result file
        /// name, so their lists come back only in the out ArrayList.
        /// </summary>
        [OperationContract] void EnumConTextInfo(string sRequestId, string userName, out ArrayList conTextInfoList, int iReserved);
        [OperationContract] void GetLanguageInfo(string sRequestId, LanguageId languageId, out LanguageInfo languageInfo, int iReserved);
        [OperationContract] void InstallLanguage(string sRequestId, string sDirectoryName, LanguageId languageId, bool uninstall, int iReserved);
        [OperationContract] void InstallConText(string sRequestId, string sDirectoryName, ConTextInstallationInfo conTextInstallationInfo, ConTextInstallationMode mode, int iReserved);
        [OperationContract] void EnumGrammarItems(string sRequestId, string conTextName, out ArrayList grammarItemList, string sResultFileName, int iReserved);
        [OperationContract] void EnumInputChannels(string sRequestId, string userName, LanguageId languageId, out ArrayList inputChannelList, int iReserved);
        [OperationContract] void ValidateAssignment(string sRequestId, string userName, string conTextName, InputChannel inputChannel, out bool isValid, int iReserved);
        /// <summary>
        /// SoundQualityResult is not on the known-type list and needs no entry there, because WCF
        /// knows every type declared directly in a signature.
        /// </summary>
        [OperationContract] void CheckSoundQuality(string sRequestId, string sSoundFileName, InputChannel inputChannel, out SoundQualityResult soundQualityResult, int iReserved);

        // jobs
        [OperationContract] void QueueJob(string sRequestId, string sSoundFileName, JobInfo jobInfo, bool checkSoundQuality, int iReserved);
        [OperationContract] void GetJobInfo(string sRequestId, string jobName, out JobInfo jobInfo, int iReserved);
        [OperationContract] void QueryJobs(string sRequestId, string query, int maxAmount, out ArrayList jobInfoList, string sResultFileName, int iReserved);
        [OperationContract] void CountJobs(string sRequestId, string query, out int numberOfJobs, int iReserved);
        /// <summary>
        /// Counts by one JobStatus value instead of by a query string as CountJobs does.
        /// </summary>
        [OperationContract] void CountJobStatus(string sRequestId, JobStatus jobStatus, out int numberOfJobs, int iReserved);
        [OperationContract] void RemoveJob(string sRequestId, string jobName, int iReserved);
        /// <summary>
        /// jobStatus is ref: the caller's value goes to the server and the server's value replaces
        /// it on return, so read it only after the call.
        /// </summary>
        [OperationContract] void RenameJob(string sRequestId, string jobName, string desiredJobName, ref JobStatus jobStatus, int iReserved);
        [OperationContract] void ChangeJobDescription(string sRequestId, string jobName, string description, int iReserved);
        [OperationContract] void ChangeJobPriority(string sRequestId, string jobName, int priority, int iReserved);
        [OperationContract] void ChangeJobUserDefinedData(string sRequestId, string jobName, string userDefinedText1, string userDefinedText2, int userDefinedValue1, int userDefinedValue2, int iReserved);
        [OperationContract] void FinalizeDigitalDictationJob(string sRequestId, string jobName, int iReserved);
        [OperationContract] void SetKPIAttributes(string sRequestId, string jobName, KPIAttribute[] attributes, int iReserved);

        // texts, sound and SRD files
        [OperationContract] void GetRcgText(string sRequestId, string jobName, string sOutputFileName, OutputFileType outputFileType, FormatStruct formatStruct, int iReserved);
        [OperationContract] void GetCorrText(string sRequestId, string jobName, string sOutputFileName, OutputFileType outputFileType, FormatStruct formatStruct, int iReserved);
        /// <summary>
        /// The last int here is a real flag, iSetStatusToCorrectionDone, in the place where the
        /// other operations carry iReserved.
        /// </summary>
        [OperationContract] void ForceCorrText(string sRequestId, string jobName, string sInputFileName, int iSetStatusToCorrectionDone);
        [OperationContract] void SetWorkingInstruction(string sRequestId, string jobName, string sInstructionFileName, int iReserved);
        /// <summary>
        /// sInstructionFileName is ref, so after the call it holds whatever the server sent back,
        /// not necessarily what was sent; isExisting always comes back as an out value.
        /// </summary>
        [OperationContract] void GetWorkingInstruction(string sRequestId, string jobName, ref string sInstructionFileName, bool checkOnly, out bool isExisting, int iReserved);
        [OperationContract] void GetSoundFile(string sRequestId, string jobName, string sSoundFileName, int amount, int iReserved);
        /// <summary>
        /// The desired status goes in and the current one comes out as two separate parameters,
        /// unlike RenameJob's single ref status.
        /// </summary>
        [OperationContract] void ExportJobToSRD(string sRequestId, string jobName, string sSRDFileName, JobStatus desiredJobStatus, out JobStatus currentJobStatus, ExportSRDInfo exportInfo, ConversionMode conversionMode, int iReserved);
        [OperationContract] void ImportJobFromSRD(string sRequestId, string sSRDFileName, JobStatus desiredJobStatus, out JobStatus currentJobStatus, ImportSRDInfo importInfo, ConversionMode conversionMode, int iReserved);
        [OperationContract] void UndoExportJob(string sRequestId, string jobName, int iReserved);
        /// <summary>
        /// The attribute array travels both ways and is replaced on return, while SetSRDAttribute
        /// below only sends one.
        /// </summary>
        [OperationContract] void GetSRDAttribute(string sRequestId, string sSRDFileName, ref SRDAttributeKeyValue[] SRDAttributeList, int iReserved);
        [OperationContract] void SetSRDAttribute(string sRequestId, string sSRDFileName, SRDAttributeKeyValue[] SRDAttributeList, int iReserved);

        // adaptation
        [OperationContract] void UseJobForConTextAdaptation(string sRequestId, string jobName, bool detectUnknownWords, bool detectUnknownGrammarItems, bool adaptLanguageModel, int iReserved);
        /// <summary>
        /// Takes a useJob flag to switch the job on or off, while UseJobForConTextAdaptation above
        /// has no such flag and takes three detail flags instead.
        /// </summary>
        [OperationContract] void UseJobForAcousticAdaptation(string sRequestId, string jobName, bool useJob, int iReserved);
        /// <summary>
        /// Query counterparts of the two Use operations; each answers only through the out isUsed.
        /// </summary>
        [OperationContract] void IsJobUsedForConTextAdaptation(string sRequestId, string jobName, out bool isUsed, int iReserved);
        [OperationContract] void IsJobUsedForAcousticAdaptation(string sRequestId, string jobName, out bool isUsed, int iReserved);
        [OperationContract] void GetAcousticAdaptationAmount(string sRequestId, string userName, InputChannel inputChannel, out AcousticAdaptationMaterial acousticAdaptationMaterial, int iReserved);
        [OperationContract] void GetConTextAdaptationAmount(string sRequestId, string userName, string conTextName, out ConTextAdaptationMaterial conTextAdaptationMaterial, int iReserved);
        /// <summary>
        /// The rights come back as ConTextAdaptationRights entries, a type on the known-type list;
        /// SetConTextAdaptationRights sends the two bools for one user and one ConText.
        /// </summary>
        [OperationContract] void GetConTextAdaptationRights(string sRequestId, string userName, string conTextName, out ArrayList conTextAdaptationRightsList, int iReserved);
        [OperationContract] void SetConTextAdaptationRights(string sRequestId, string userName, string conTextName, bool adaptOwnRights, bool adaptAllRights, int iReserved);
        [OperationContract] void TuneConText(string sRequestId, string jobName, string sInputFileName, string userName, string conTextName, bool ignoreUnknownWords, bool tuneLanguageModel, bool adaptGrammar, int iReserved);
        [OperationContract] void ResetAcousticReference(string sRequestId, string userName, InputChannel inputChannel, int iReserved);
        [OperationContract] void ResetUserLanguageModel(string sRequestId, string userName, string conTextName, int iReserved);

        // data transfer
        [OperationContract] void ExportItrainData(string sRequestId, string userName, InputChannel inputChannel, string sDirectoryName, bool soundOnly, int iReserved);
        [OperationContract] void EnumItrainData(string sRequestId, string userName, out ArrayList inputChannelList, string sResultFileName, int iReserved);
        [OperationContract] void ExportAcousticReference(string sRequestId, InputChannel inputChannel, string[] users, string sDirectoryName, ExportAcousticReferenceMode mode, int iReserved);
        /// <summary>
        /// UserMapping[] is declared in the signature, so like the string[] of users it needs no
        /// known-type entry.
        /// </summary>
        [OperationContract] void ImportAcousticReference(string sRequestId, UserMapping[] userMappings, string sDirectoryName, ImportAcousticReferenceMode mode, int iReserved);
        /// <summary>
        /// exportMode and importMode are plain ints, so ExportConTextFlags and ImportConTextFlags
        /// values have to be cast to int to be passed here.
        /// </summary>
        [OperationContract] void ExportConTextData(string sRequestId, string conTextName, string[] users, string sDirectoryName, int exportMode, int iReserved);
        [OperationContract] void ImportConTextData(string sRequestId, string conTextName, UserMapping[] userMappings, string sDirectoryName, int importMode, int iReserved);
        [OperationContract] void ExportHistoryBufferData(string sRequestId, string jobName, string sHBDFileName, int iReserved);
        [OperationContract] void ImportHistoryBufferData(string sRequestId, string sHBDFileName, int iReserved);

        // system
        [OperationContract, ServiceKnownType(typeof(RunningAppInfo)), ServiceKnownType(typeof(WorkstationInfo))] void EnumGenericInfo(string sRequestId, EnumAction enumAction, object criteria, out ArrayList genericInfoList, int maxAmount, ref object offset, string sResultFileName, int iReserved);
        /// <summary>
        /// criteria and genericInfo are typed object, so the caller casts the returned genericInfo
        /// itself, and whatever is put in either must be on the known-type list.
        /// </summary>
        [OperationContract] void GetGenericInfo(string sRequestId, GetAction getAction, object criteria, out object genericInfo, int iReserved);
        [OperationContract] void SetGenericInfo(string sRequestId, SetAction setAction, object criteria, object genericInfo, int iReserved);
        [OperationContract] void GetSystemInfo(string sRequestId, out SystemInfo systemInfo, int iReserved);
        /// <summary>
        /// errorCode is an int, so an Errors value is passed as a cast.
        /// </summary>
        [OperationContract] void GetErrorText(string sRequestId, int errorCode, out string errorText, int iReserved);
        [OperationContract] void AssignSystemTask(string sRequestId, EnumAction action, string workstationName, SystemTaskType systemTaskType, int iReserved);
        /// <summary>
        /// hostType is a plain int; Install and Change share one signature, while
        /// RemoveInterfaceDriver needs only the host name.
        /// </summary>
        [OperationContract] void InstallInterfaceDriver(string sRequestId, string hostName, int hostType, string driverName, int iReserved);
        [OperationContract] void ChangeInterfaceDriver(string sRequestId, string hostName, int hostType, string driverName, int iReserved);
        [OperationContract] void RemoveInterfaceDriver(string sRequestId, string hostName, int iReserved);
    }

    /// <summary>What InstallUser does with the user.</summary>
    public enum InstallUserType
    {
        /// <summary>
        /// Add is 0, so a default InstallUserType means Add; the others follow as 1 to 5 in the
        /// written order, and reordering the members changes the numbers the server receives.
        /// </summary>
        Add,
        Update,
        ChangePassword,
        Remove,
        Assign,
        Unassign
    }

    /// <summary>The actions of AssignSystemTask, sent in place of an EnumAction, whose values they take so that they serialize.</summary>
    public enum EnumActionEx
    {
        /// <summary>
        /// Both values come from EnumAction, so (EnumAction)EnumActionEx.Assign equals
        /// EnumAction.SystemTasks and casting it back gives Assign again; the two source members
        /// must stay different or Assign and Unassign become one value.
        /// </summary>
        Assign = (int)EnumAction.SystemTasks,
        Unassign = (int)EnumAction.Workstations
    }

    /// <summary>What InstallConText does with the ConText.</summary>
    public enum ConTextInstallationMode
    {
        /// <summary>
        /// InstallNew is 0 and Upgrade 4, numbered by member order, so the order is part of what
        /// goes over the wire.
        /// </summary>
        InstallNew,
        InstallNewInstance,
        Uninstall,
        ChangeLicense,
        Upgrade
    }

    /// <summary>
    /// Full is the only member and, being 0, also the default value of the type.
    /// </summary>
    public enum ExportAcousticReferenceMode
    {
        Full
    }

    /// <summary>
    /// As with the export mode, Full is 0 and therefore the default.
    /// </summary>
    public enum ImportAcousticReferenceMode
    {
        Full
    }

    /// <summary>
    /// Each member is a single bit, so they combine with |: ExportConText | ExportWordLists is 1 +
    /// 4 = 5, and HasFlag tests one bit of such a value.
    /// </summary>
    [Flags]
    public enum ExportConTextFlags
    {
        ExportConText = 1,
        ExportProfiles = 2,
        ExportWordLists = 4
    }

    /// <summary>
    /// Combined like the export flags: ImportConText | RenameUsers | MergeVocabularyWordLists is 1
    /// + 2 + 8 = 11.
    /// </summary>
    [Flags]
    public enum ImportConTextFlags
    {
        ImportConText = 1,
        RenameUsers = 2,
        DelegateMergeWordLists = 4,
        MergeVocabularyWordLists = 8
    }

    /// <summary>The name and licence data of a ConText to install.</summary>
    [DataContract]
    [Serializable]
    public struct ConTextInstallationInfo
    {
        /// <summary>
        /// A default instance sends null for the four strings and false for the flag; Serializable
        /// lets BinaryFormatter handle the struct as well as the DataContractSerializer of WCF.
        /// </summary>
        [DataMember] public string ConTextName;
        [DataMember] public string LicenseKey;
        [DataMember] public string LicenseOwner;
        [DataMember] public string LicenseOwnerCompany;
        [DataMember] public bool UseConTextNameAsSuffix;
    }
}
