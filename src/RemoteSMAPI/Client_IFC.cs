/*
 * Declares the shared data contract for the remote dictation client. It holds enums and structs
 * marked both for data-contract serialization and with fixed COM Guids, plus the IClient interface
 * whose methods take and return them. Callers fill records such as InputChannel, ExportSRDInfo or
 * FormatStruct, pass them into IClient methods, and get back info records, JobStatus values, or
 * untyped objects from the generic methods. The Errors codes name failure values, and GetErrorText
 * takes one as an Int32. Enum numbers and member names are part of the serialized shape, so
 * renumbering or renaming them changes what both ends exchange.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using SpeechMagic.Interop.SmIa;

namespace SpeechMagic.InterActive.RemoteSMAPI
{
	#region Helper_Classes
	#region Enums Structs

	//Redmine ticket #75926 The Enums and Structs are TPs of the SMAPI, 
	//although effectively these aren't "real SmapiProxyClass".
	//Because of this indirecktion (TP - MirrorModells) all class like-referenced have to be public.

	#region Enums
	[Guid("B55AA1BF-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	public enum ConversionMode
	{
		/// <summary>
		/// Values are explicit and skip 3, so the number, not the declaration order, is what is
		/// sent. A new mode needs [EnumMember], because DataContractSerializer refuses to serialize
		/// an enum value that lacks it.
		/// </summary>
		[EnumMember] NoConversion = 0,
		[EnumMember] PreviousVersion = 1,
		[EnumMember] CurrentVersion = 2,
		[EnumMember] Version600 = 4,
		[EnumMember] Version610 = 5,
		[EnumMember] Version700 = 6
	};


	/// <summary>
	/// This is the argument of EnumGenericInfo. The first six kinds sit at 2 to 7 and the last
	/// three at 100 to 102, so inserting a member between them must keep the existing numbers.
	/// </summary>
	[Guid("B55AA1B9-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	public enum EnumAction
	{
		[EnumMember] SystemTasks = 2,
		[EnumMember] Workstations = 3,
		[EnumMember] InterfaceDrivers = 4,
		[EnumMember] RunningApplications = 5,
		[EnumMember] Languages = 6,
		[EnumMember] InputChannels = 7,
		[EnumMember] ConTexts = 100,
		[EnumMember] Users = 101,
		[EnumMember] Jobs = 102
	};


	/// <summary>
	/// The enum is backed by uint because every code except NO_ERROR is above Int32.MaxValue.
	/// GetErrorText takes an Int32, so passing a member needs an unchecked cast: for example,
	/// (int)Errors.TIMEOUT, which is 0x8000989E, becomes a negative int.
	/// </summary>
	[Guid("B55AA1B1-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	public enum Errors : uint
	{
		[EnumMember] NO_ERROR = 0,
		/// <summary>
		/// From here up to SERVER_SETUP_ACTIVE, codes rise by exactly one per member, apart from
		/// one gap noted further down.
		/// </summary>
		[EnumMember] ALREADY_ATTACHED = 0x80009858,
		[EnumMember] CED_STARTUP_FAILED = 0x80009859,
		[EnumMember] CONTEXT_EXPORT = 0x8000985A,
		[EnumMember] CONTEXT_IMPORT = 0x8000985B,
		[EnumMember] CONTEXT_NOT_FOUND = 0x8000985C,
		[EnumMember] DIRECTORY_NOT_EMPTY = 0x8000985D,
		[EnumMember] DIRECTORY_NOT_FOUND = 0x8000985E,
		[EnumMember] DISK_SPACE = 0x8000985F,
		[EnumMember] DLL_LOAD = 0x80009860,
		[EnumMember] DRIVER_ALREADY_INSTALLED = 0x80009861,
		[EnumMember] DRIVER_INVALID = 0x80009862,
		[EnumMember] DRIVER_NOT_INSTALLED = 0x80009863,
		[EnumMember] FILEIO = 0x80009864,
		[EnumMember] FILE_DOES_NOT_EXIST = 0x80009865,
		[EnumMember] IMPORTED_JOB = 0x80009866,
		[EnumMember] INCORRECT_STATUS = 0x80009867,
		[EnumMember] INSUFFICIENT_RIGHTS = 0x80009868,
		[EnumMember] INTERNAL = 0x80009869,
		[EnumMember] INVALID_API_USAGE = 0x8000986A,
		[EnumMember] INVALID_CHARACTERS = 0x8000986B,
		[EnumMember] INVALID_HANDLE = 0x8000986C,
		[EnumMember] INVALID_HANDLE_USAGE = 0x8000986D,
		[EnumMember] INVALID_JOB_NAME = 0x8000986E,
		[EnumMember] INVALID_PARAMETER = 0x8000986F,
		[EnumMember] INVALID_PARAMETER_TYPE = 0x80009870,
		[EnumMember] INVALID_PASSWORD = 0x80009871,
		[EnumMember] INVALID_STRUCT_SIZE = 0x80009872,
		[EnumMember] INVALID_USER_CONTEXT = 0x80009873,
		[EnumMember] INVALID_VALUE_ID = 0x80009874,
		[EnumMember] JOB_IN_USE = 0x80009875,
		[EnumMember] JOB_NOT_FOUND = 0x80009876,
		[EnumMember] JOBS_EXIST = 0x80009877,
		[EnumMember] NONRECOVERABLE_ERROR = 0x80009878,
		[EnumMember] NOT_ATTACHED = 0x80009879,
		[EnumMember] JOB_NOT_IMPORTED = 0x8000987A,
		[EnumMember] NO_BUFFER = 0x8000987B,
		[EnumMember] NO_CED = 0x8000987C,
		[EnumMember] NO_NAME = 0x8000987D,
		[EnumMember] PROCESS_CONFLICT = 0x8000987E,
		[EnumMember] RECOGNIZER_ALREADY_LOADED = 0x8000987F,
		[EnumMember] RECOGNIZER_NOT_LOADED = 0x80009880,
		[EnumMember] RECOGNIZER_RCG_NOT_RUNNING = 0x80009881,
		[EnumMember] RECOGNIZER_RCG_RUNNING = 0x80009882,
		[EnumMember] RECOGNIZER_STILL_LOADED = 0x80009883,
		[EnumMember] RETRIEVAL_FINISHED = 0x80009884,
		[EnumMember] STRING_TOO_LONG = 0x80009885,
		[EnumMember] THREAD_MISMATCH = 0x80009886,
		[EnumMember] UNSUPPORTED_FORMAT = 0x80009887,
		[EnumMember] USER_NOT_FOUND = 0x80009888,
		[EnumMember] WORKSTATION_NOT_CONFIGURED = 0x80009889,
		[EnumMember] INSUFFICIENT_SOUND_QUALITY = 0x8000988A,
		[EnumMember] FILE_OPEN = 0x8000988B,
		[EnumMember] LANGUAGE_LOOKUP = 0x8000988C,
		[EnumMember] INPUT_CHANNEL_LOOKUP = 0x8000988D,
		[EnumMember] UNSUPPORTED_SOUND_FILE_FORMAT = 0x8000988E,
		[EnumMember] SOUND_FILE_CONVERSION = 0x8000988F,
		[EnumMember] LIC = 0x80009890,
		[EnumMember] LIC_INVALID_KEY = 0x80009891,
		[EnumMember] LIC_KEY_IDENTICAL = 0x80009892,
		[EnumMember] LIC_LICENSE_NUMBER_INVALID = 0x80009893,
		[EnumMember] NOT_IMPACTING_USER_SETTINGS = 0x80009894,
		[EnumMember] RECOGNIZER_STOP = 0x80009895,
		[EnumMember] NO_CONTEXT_LICENSE_LEFT = 0x80009896,
		[EnumMember] NO_USER_LICENSE_LEFT = 0x80009897,
		[EnumMember] TOO_MANY_LMU_PENDING_JOBS = 0x80009898,
		[EnumMember] TOO_MANY_UWLMERGE_PENDING_JOBS = 0x80009899,
		[EnumMember] BLOCKED = 0x8000989A,
		[EnumMember] UNSUPPORTED_CONTEXT_VERSION = 0x8000989B,
		[EnumMember] UNSUPPORTED_SRD_VERSION = 0x8000989C,
		[EnumMember] SRD_VERSIONS_IDENTICAL = 0x8000989D,
		[EnumMember] TIMEOUT = 0x8000989E,
		[EnumMember] USER_GENDER_CHANGE_NOT_ALLOWED = 0x8000989F,
		[EnumMember] CONADA_STARTUP_FAILED = 0x800098A0,
		[EnumMember] USER_NAME_IN_USE = 0x800098A1,
		[EnumMember] UNSUPPORTED_LP_VERSION = 0x800098A2,
		[EnumMember] NAME_NOT_UNIQUE = 0x800098A3,
		[EnumMember] INVALID_USER_INPUT_CHANNEL = 0x800098A4,
		/// <summary>
		/// No member has 0x800098A5 or 0x800098A6. Casting either number to Errors still compiles
		/// and runs, but it yields a value with no name, and serializing it fails like any other
		/// unmarked value.
		/// </summary>
		[EnumMember] WARNING_MISSING_DATA = 0x800098A7,
		[EnumMember] MS_WORD_NOT_ADEQUATE = 0x800098A8,
		[EnumMember] TEXT_TOO_LONG = 0x800098A9,
		[EnumMember] SERVICE_NOT_RUNNING = 0x800098AA,
		[EnumMember] WORKSTATION_REBOOT_PENDING = 0x800098AB,
		[EnumMember] SETUP_ACTIVE = 0x800098AC,
		[EnumMember] SERVER_SETUP_ACTIVE = 0x800098AD,
		/// <summary>
		/// Like REMOTE_SMAPI_ERROR_LAST, this member has no [EnumMember], so DataContractSerializer
		/// throws if either one is serialized. LAST equals BASE plus 999, and the four named codes
		/// below are BASE plus 1 through 4.
		/// </summary>
		REMOTE_SMAPI_ERROR_BASE = 0x800186A0,
		[EnumMember] NO_CONNECTION = 0x800186A1,
		[EnumMember] INVALID_CONFIG_FILE = 0x800186A2,
		[EnumMember] NO_USEABLE_SERVER_FOUND = 0x800186A3,
		[EnumMember] SERVER_NOT_REGISTERED = 0x800186A4,
		REMOTE_SMAPI_ERROR_LAST = 0x80018A87,
	};


	/// <summary>
	/// Passed by value to ExportJobToSRD. In a struct built with new, every flag starts false, so
	/// each part wanted in the export must be set explicitly.
	/// </summary>
	[Guid("B55AA1C6-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	[Serializable]
	public struct ExportSRDInfo
	{
		[DataMember] public Boolean ExportRecognizedText;
		[DataMember] public Boolean ExportCorrectedText;
		[DataMember] public Boolean ExportWorkingInstruction;
		[DataMember] public Boolean ExportSoundData;
		[DataMember] public Boolean ConvertSoundData;
		[DataMember] public Boolean ExportMinimalSRD;
		[DataMember] public Boolean MakeSoundContinuous;
		[DataMember] public WaveFormatEx CustomSoundFormat;
		[DataMember] public Int32 Reserved;
	}


	/// <summary>
	/// Passed by value to GetRecognizedText and GetCorrectedText. Its four strings are marshaled as
	/// BSTRs over COM, and in a default instance they are all null.
	/// </summary>
	[Guid("B55AA1CC-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	[Serializable]
	public struct FormatStruct
	{
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String Blank;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String Tab;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String NewLine;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String Paragraph;
		[DataMember]
		public Int32 Reserved;
	}


	/// <summary>
	/// This is the argument of GetGenericInfo, whose result is typed Object, so the caller must
	/// cast it. The first two values differ by 10 (1000, 1010), and the rest run one apart from
	/// 1020 to 1029.
	/// </summary>
	[Guid("B55AA1BA-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	public enum GetAction
	{
		[EnumMember] Version = 1000,
		[EnumMember] AcousticAdaptationSystemState = 1010,
		[EnumMember]
		AddUnknownWordsFromCacheLexiconToConTextAutomatically = 1020,
		[EnumMember]
		AddUnknownWordsFromBackgroundLexiconToConTextAutomatically = 1021,
		[EnumMember] AddUnknownWordsToCacheLexicon = 1022,
		[EnumMember] CascadeUnknownWordAdd = 1023,
		[EnumMember] UnknownWordHideThreshold = 1024,
		[EnumMember] UnknownGrammarItemHideThreshold = 1025,
		[EnumMember] PurgeDelay = 1026,
		[EnumMember] PurgePollingInterval = 1027,
		[EnumMember] UseSkipList = 1028,
		[EnumMember] PurgeKPIMaxRecordAmount = 1029
	};


	/// <summary>
	/// Returned in arrays by EnumGrammarItems. One WrittenForm can carry several spoken forms in
	/// SpokenFormList.
	/// </summary>
	[Guid("B55AA1D2-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	[Serializable]
	public struct GrammarItem
	{
		[DataMember] public GrammarItemClass GrammarItemClass;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String WrittenForm;
		[DataMember] public String[] SpokenFormList; // is an array[x]Of wchar_t*
		[DataMember] public Boolean UserAdded;
		[DataMember] public Int32 Reserved;
	}


	/// <summary>
	/// These three numbered classes are the values of GrammarItem.GrammarItemClass. Members are
	/// numbered from 0, so a default GrammarItem reports Heading.
	/// </summary>
	[Guid("B55AA1D3-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	public enum GrammarItemClass
	{
		[EnumMember] Heading = 0,
		[EnumMember] ClassifiedFormatting = 1,
		[EnumMember] RedundantPhrase = 2
	};


	/// <summary>
	/// The counterpart of ExportSRDInfo, passed to ImportJobFromSRD. It has only three selectors,
	/// and a default instance selects none of them.
	/// </summary>
	[Guid("B55AA1C7-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	[Serializable]
	public struct ImportSRDInfo
	{
		[DataMember] public Boolean ImportRecognizedText;
		[DataMember] public Boolean ImportCorrectedText;
		[DataMember] public Boolean ImportSoundData;
		[DataMember] public Int32 Reserved;
	}


	/// <summary>
	/// A channel is identified by four typed fields (LanguageId, InputChannelId, Bandwidth and
	/// Resolution), with a name string for each and a description. The same struct is returned by
	/// EnumInputChannels and EnumItrainData and is passed back into the assignment, adaptation,
	/// export and CheckSoundQuality methods.
	/// </summary>
	[Guid("B55AA1C3-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	[Serializable]
	public struct InputChannel
	{
		[DataMember] public LanguageId LanguageId;
		[DataMember] public InputChannelId InputChannelId;
		[DataMember] public Bandwidth Bandwidth;
		[DataMember] public Resolution Resolution;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String LanguageName;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String InputChannelName;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String BandwidthName;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String ResolutionName;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String Description;
		[DataMember] public Int32 Reserved;
	}


	/// <summary>
	/// Pairs a host name with a driver DLL name. HostType is a raw Int32 with no enum to limit its
	/// values.
	/// </summary>
	[Guid("B55AA1CB-EF20-4BFB-9550-6051D317C0D6")]
	[DataContract]
	[Serializable]
	public struct InterfaceDriverInfo
	{
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String HostName;
		[DataMember]
		[MarshalAs(UnmanagedType.BStr)]
		public String InterfaceDriverDll;
		[DataMember] public Int32 HostType;
		[DataMember] public Int32 Reserved;
	}
	#endregion
	#endregion
	#endregion

	/// <summary>
	/// Carries a fixed Guid for COM interop. When the interface is exposed to COM, the declaration
	/// order of its methods sets the layout that callers bind to, so members should not be
	/// reordered. Many methods come as overloads that drop trailing parameters, and the shorter
	/// forms keep the same return type.
	/// </summary>
	[Guid("B55AA1D6-EF20-4BFB-9550-6051D317C0D6")]
	public interface IClient
	{
		#region Functions

		/// <summary>
		/// Open takes a list of addresses, while OpenWithConfigFile takes a single file path. Each
		/// has a form that adds a user name and password, and Close takes no arguments.
		/// </summary>
		void Open(String[] addressList);
		void Open(String[] addressList, String username, String password);
		void OpenWithConfigFile(String configFileName);
		void OpenWithConfigFile(String configFileName, String username, String password);
		void Close();
		UserInfo GetUserInfo(String userName);
		UserInfo[] EnumUserInfo(String conTextName);
		UserInfo[] EnumUserInfo();
		ConTextInfo GetConTextInfo(String conTextName);
		ConTextInfo[] EnumConTextInfo(String userName);
		ConTextInfo[] EnumConTextInfo();
		LanguageInfo GetLanguageInfo(LanguageId languageId);
		/// <summary>
		/// Takes a sound file path and a JobInfo record. The three-argument form adds a flag for
		/// checking sound quality, which CheckSoundQuality also exposes as a separate call.
		/// </summary>
		void QueueJob(String soundFileName, JobInfo jobInfo, Boolean checkSoundQuality);
		void QueueJob(String soundFileName, JobInfo jobInfo);
		JobInfo GetJobInfo(String jobName);
		/// <summary>
		/// The three overloads narrow from a query with a result limit, to a query alone, to no
		/// arguments at all. CountJobs takes the same string query and returns only a count.
		/// </summary>
		JobInfo[] QueryJobs(String query, Int32 maxAmount);
		JobInfo[] QueryJobs(String query);
		JobInfo[] QueryJobs();
		/// <summary>
		/// Takes a desired JobStatus and returns a JobStatus. The overload without ConversionMode
		/// leaves that choice out of the call.
		/// </summary>
		JobStatus ExportJobToSRD(String jobName, String SRDFileName,
		   JobStatus desiredJobStatus, ExportSRDInfo exportInfo, ConversionMode conversionMode);
		JobStatus ExportJobToSRD(String jobName, String SRDFileName,
		   JobStatus desiredJobStatus, ExportSRDInfo exportInfo);
		JobStatus ImportJobFromSRD(String SRDFileName, JobStatus desiredJobStatus, ImportSRDInfo importInfo, ConversionMode conversionMode);
		JobStatus ImportJobFromSRD(String SRDFileName, JobStatus desiredJobStatus, ImportSRDInfo importInfo);
		/// <summary>
		/// textDocument is typed Object, so the compiler enforces nothing about which document
		/// object is passed. ImportJobFromCorrection takes the same kind of argument.
		/// </summary>
		JobStatus ExportJobForCorrection(String jobName, Object textDocument, String speechRecognitionResultFileName, String soundFileName);
		JobStatus ImportJobFromCorrection(Object textDocument, String speechRecognitionResultFileName);
		void UndoExportJob(String jobName);
		InputChannel[] EnumInputChannels(String userName, LanguageId languageId);
		InputChannel[] EnumInputChannels(String userName);
		InputChannel[] EnumInputChannels(LanguageId languageId);
		InputChannel[] EnumInputChannels();
		/// <summary>
		/// offset is passed by ref and typed Object, so the callee may replace the caller's value.
		/// The IList result is untyped, and this signature does not fix its element type.
		/// </summary>
		System.Collections.IList EnumGenericInfo(EnumAction enumAction, Object criteria, int maxAmount, ref object offset);
		System.Collections.IList EnumGenericInfo(EnumAction enumAction, Object criteria);
		System.Collections.IList EnumGenericInfo(EnumAction enumAction);
		Object GetGenericInfo(GetAction getAction, Object criteria);
		Object GetGenericInfo(GetAction getAction);
		/// <summary>
		/// genericInfo is typed Object, so nothing in the signature ties its type to the chosen
		/// SetAction.
		/// </summary>
		void SetGenericInfo(SetAction setAction, Object criteria, Object genericInfo);
		void SetGenericInfo(SetAction setAction, Object genericInfo);
		void GetRecognizedText(String jobName, String outputFileName,
		   OutputFileType outputFileType, FormatStruct formatStruct);
		void GetCorrectedText(String jobName, String outputFileName,
		   OutputFileType outputFileType, FormatStruct formatStruct);
		void UseJobForConTextAdaptation(String jobName, Boolean detectUnknownWords, Boolean detectUnknownGrammarItems, Boolean adaptLanguageModel);
		void UseJobForAcousticAdaptation(String jobName, Boolean useJob);
		/// <summary>
		/// Takes an Int32 amount in addition to the job and target file. The two-argument overload
		/// omits it.
		/// </summary>
		void GetSoundFile(String jobName, String soundFileName, Int32 amount);
		void GetSoundFile(String jobName, String soundFileName);
		void AddUser(UserInfo userInfo, String password);
		void UpdateUser(UserInfo userInfo);
		void RemoveUser(String userName);
		void AddConTextAssignment(String userName, String conTextName);
		void AddInputChannelAssignment(String userName, InputChannel inputChannel);
		void RemoveConTextAssignment(String userName, String conTextName);
		void RemoveInputChannelAssignment(String userName, InputChannel inputChannel);
		void ForceCorrectedText(String jobName, String inputFileName);
		/// <summary>
		/// Adds a flag to the two-argument form, about whether the job's status is set to
		/// correction done.
		/// </summary>
		void ForceCorrectedText(String jobName, String inputFileName, Boolean setStatusToCorrectionDone);
		void RemoveJob(String jobName);
		void ChangeJobDescription(String jobName, String description);
		SoundQualityResult CheckSoundQuality(String soundFileName, InputChannel inputChannel);
		String GetErrorText(Int32 errorCode);
		void InstallInterfaceDriver(String hostName, String driverName);
		void ChangeInterfaceDriver(String hostName, String driverName);
		void RemoveInterfaceDriver(String hostName);
		void SetKPIAttributes(String jobName, KPIAttribute[] attributes);
		ConTextAdaptationRights[] GetConTextAdaptationRights(String userName, String conTextName);
		void SetConTextAdaptationRights(String userName, String conTextName, Boolean adaptOwnRights, Boolean adaptAllRights);
		/// <summary>
		/// Assigning and unassigning a system task both name the workstation and the task type, so
		/// each call acts on one pair at a time.
		/// </summary>
		void AssignSystemTask(String workstationName, SystemTaskType enSystemTaskType);
		void UnassignSystemTask(String workstationName, SystemTaskType enSystemTaskType);
		void RenameUser(String userName, String newUserName);
		void ChangeJobPriority(String jobName, Int32 priority);
		void ChangeJobUserDefinedData(String jobName, String userDefinedText1, String userDefinedText2, Int32 userDefinedValue1, Int32 userDefinedValue2);
		void FinalizeDigitalDictationJob(String jobName);
		Boolean CheckPassword(String userName, String password);
		void SetWorkingInstruction(String jobName, String instructionFile);
		SystemInfo GetSystemInfo();
		void RenameJob(String jobName, String desiredJobName);
		JobStatus ChangeJobStatus(String jobName, JobStatus desiredJobStatus);
		Boolean ValidateAssignment(String userName, String conText, InputChannel inputChannel);
		GrammarItem[] EnumGrammarItems(String conText);
		void TuneConText(String jobName, String inputFileName, String userName, String conText, Boolean ignoreUnknownWords, Boolean tuneLanguageModel, Boolean adaptGrammar);
		void ResetAcousticReference(String userName, InputChannel inputChannel);
		void ResetUserLanguageModel(String userName, String conText);
		void GetWorkingInstruction(String jobName, String instructionFile);
		Boolean IsJobUsedForConTextAdaptation(String jobName);
		Boolean IsJobUsedForAcousticAdaptation(String jobName);
		/// <summary>
		/// These two take the same keys as the matching reset and rights methods: a user with an
		/// InputChannel for acoustic material, and a user with a context name for context material.
		/// </summary>
		AcousticAdaptationMaterial GetAcousticAdaptationAmount(String userName, InputChannel inputChannel);
		ConTextAdaptationMaterial GetConTextAdaptationAmount(String userName, String conText);
		Int32 CountJobs(String query);
		/// <summary>
		/// The setter takes key-value pairs, while the getter takes only keys and returns key-value
		/// pairs for them.
		/// </summary>
		void SetSRDAttribute(String SRDFileName, SRDAttributeKeyValue[] SRDAttributeList);
		SRDAttributeKeyValue[] GetSRDAttribute(String SRDFileName, SRDAttribute[] SRDAttributeList);
		Boolean IsWorkingInstructionAvailable(String jobName);
		Int32 CountJobStatus(JobStatus enJobStatus);
		void InstallLanguage(String location);
		void UninstallLanguage(LanguageId language);
		/// <summary>
		/// The longer overload adds a license key, owner and owner company to the three shared
		/// arguments. ChangeConTextLicense later replaces only the key.
		/// </summary>
		void InstallConText(String location, String conTextName, Boolean useConTextNameAsSuffix, String licenseKey, String licenseOwner, String licenseOwnerCompany);
		void InstallConText(String location, String conTextName, Boolean useConTextNameAsSuffix);
		void UninstallConText(String conTextName);
		void ChangeConTextLicense(String conTextName, String licenseKey);
		void UpdateConText(String location, String conTextName);
		void ExportItrainData(String userName, InputChannel inputChannel, String exportDirectory, Boolean soundOnly);
		InputChannel[] EnumItrainData(String userName);
		void ExportAcousticReference(InputChannel inputChannel, String[] users, String exportDirectory);
		void ImportAcousticReference(UserMapping[] userMappings, String importDirectory);
		void ExportConTextData(String conText, String[] users, String exportDirectory);
		/// <summary>
		/// The six-argument overload adds userProfilesOnly after the two merge flags.
		/// </summary>
		void ImportConTextData(String conText, UserMapping[] userMappings, String importDirectory, Boolean delegateMerge, Boolean extendedMerge);
		void ImportConTextData(String conText, UserMapping[] userMappings, String importDirectory, Boolean delegateMerge, Boolean extendedMerge, Boolean userProfilesOnly);
		/// <summary>
		/// Upload returns a String. Download and Delete address the remote side by a RootType
		/// together with an item name.
		/// </summary>
		String Upload(String localItem, RootType remoteRootType, String remoteDirectory);
		void Download(RootType remoteRootType, String remoteItem, String localDirectory);
		void Delete(RootType remoteRootType, String remoteItem);
		/// <summary>
		/// Export names the job and the target file, while import takes only the file.
		/// </summary>
		void ExportHistoryBufferData(String jobName, String HBDFileName);
		void ImportHistoryBufferData(String HBDFileName);
	#endregion
	}
}
