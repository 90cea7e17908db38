/*
 * Describes one dictation job as a flat struct of strings, flags, counters and timings, together
 * with the enum of states a job can be in. Each field marked DataMember is serialized by WCF under
 * its field name, so renaming a field changes the WCF contract. Every string is marshalled to COM
 * as a BSTR, and the field order fixes the COM layout, so reordering or retyping a field changes
 * the COM side. A default JobInfo has null strings, zero numbers, JobStatus.NoStatus and
 * JobWorkflowInfo set to BatchRecognition.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Holds all information about a job.</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1C4-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct JobInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string JobName;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string Author;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ConText;

        [DataMemberAttribute()]
        public InputChannel InputChannel;

        [DataMemberAttribute()]
        public JobStatus JobStatus;

        /// <summary>
        /// Any int is accepted here; the struct applies no range check to Priority.
        /// </summary>
        [DataMemberAttribute()]
        public int Priority;

        /// <summary>
        /// The four request flags are independent of each other, and a default JobInfo has all of
        /// them false.
        /// </summary>
        [DataMemberAttribute()]
        public bool UseForAcousticAdaptation;

        [DataMemberAttribute()]
        public bool DetectUnknownWords;

        [DataMemberAttribute()]
        public bool DetectUnknownGrammarItems;

        [DataMemberAttribute()]
        public bool AdaptLanguageModel;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string JobDescription;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string UserDefinedText1;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string UserDefinedText2;

        [DataMemberAttribute()]
        public int UserDefinedValue1;

        [DataMemberAttribute()]
        public int UserDefinedValue2;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string QueuingHost;

        /// <summary>
        /// WCF serializes this member under the field name JobWorkflowInfo, not under its type name
        /// WorkflowInfo.
        /// </summary>
        [DataMemberAttribute()]
        public WorkflowInfo JobWorkflowInfo;

        [DataMemberAttribute()]
        public int SpeechFileLength;

        [DataMemberAttribute()]
        public int CreationTime;

        [DataMemberAttribute()]
        public double RealtimeFactor;

        [DataMemberAttribute()]
        public double Perplexity;

        [DataMemberAttribute()]
        public double ErrorRateCharacterBased;

        [DataMemberAttribute()]
        public int NumberOfUnknownWords;

        [DataMemberAttribute()]
        public int NumberOfUnknownGrammarItems;

        /// <summary>
        /// The character counts and ErrorRateCharacterBased are stored side by side, and nothing
        /// here derives one from the others.
        /// </summary>
        [DataMemberAttribute()]
        public int NumberOfRecognizedCharacters;

        [DataMemberAttribute()]
        public int NumberOfCorrectedCharacters;

        [DataMemberAttribute()]
        public double ExpectedErrorRate;

        [DataMemberAttribute()]
        public double WrongSpeakerRatio;

        /// <summary>
        /// The start/stop pairs are independent ints, and no rule here makes a stop value follow
        /// its start. For example, a duration taken as RecognitionStopTime minus
        /// RecognitionStartTime with start 500 and stop still 0 gives -500, so zero values need
        /// handling.
        /// </summary>
        [DataMemberAttribute()]
        public int RecognitionInitializationStart;

        [DataMemberAttribute()]
        public int RecognitionInitializationStop;

        [DataMemberAttribute()]
        public int RecognitionStartTime;

        [DataMemberAttribute()]
        public int RecognitionStopTime;

        [DataMemberAttribute()]
        public int AcousticAdaptationStart;

        [DataMemberAttribute()]
        public int AcousticAdaptationStop;

        [DataMemberAttribute()]
        public int RecognitionAttempts;

        [DataMemberAttribute()]
        public int Reserved;
    }

    /// <summary>
    ///   <para>Determine the job status.</para>
    /// </summary>
    /// <remarks>
    ///   <list type="bullet">
    ///     <item>Use member  NoStatus  to indicate that the status does not matter.</item>
    ///   </list>
    /// </remarks>
    [Guid("B55AA1B4-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public enum JobStatus
    {
        /// <summary>
        /// Members travel by name over WCF and by number over COM, so both must stay fixed. The
        /// numbers do not follow a job's progress: AcousticAdaptationPending is 8 while
        /// AcousticAdaptationRunning is 17. Compare states for equality rather than with &lt; or
        /// &gt;.
        /// </summary>
        [EnumMember()]
        NoStatus = 0,

        [EnumMember()]
        RecognitionPending = 1,

        [EnumMember()]
        RecognitionRunning = 2,

        [EnumMember()]
        OnlineRecognitionPending = 3,

        [EnumMember()]
        OnlineRecognitionRunning = 4,

        [EnumMember()]
        CorrectionPending = 5,

        [EnumMember()]
        CorrectionRunning = 6,

        [EnumMember()]
        CorrectionExported = 7,

        [EnumMember()]
        AcousticAdaptationPending = 8,

        [EnumMember()]
        UnknownWordListMergePending = 9,

        [EnumMember()]
        UnknownWordListMergeRunning = 10,

        [EnumMember()]
        UnknownWordHandlingPending = 11,

        [EnumMember()]
        LanguageModelUpdatePending = 12,

        [EnumMember()]
        LanguageModelUpdateRunning = 13,

        [EnumMember()]
        PurgePending = 14,

        [EnumMember()]
        NotUseable = 15,

        [EnumMember()]
        UnknownWordDBUpdatePending = 16,

        [EnumMember()]
        AcousticAdaptationRunning = 17,

        [EnumMember()]
        TrainingStandby = 18,

        [EnumMember()]
        LanguageModelTrainingPending = 19,

        [EnumMember()]
        LanguageModelTrainingRunning = 20,

        [EnumMember()]
        AcousticReferenceTrainingPending = 21,

        [EnumMember()]
        AcousticReferenceTrainingRunning = 22,

        /// <summary>
        /// All, CorrectionDone and NoStatusPromotion lie outside the contiguous range 0 to 22, so a
        /// loop over that range skips all three.
        /// </summary>
        [EnumMember()]
        All = 100,

        /// <summary>
        ///   <para>The job has been corrected</para>
        /// </summary>
        [EnumMember()]
        CorrectionDone = 1000,

        [EnumMember()]
        NoStatusPromotion = 1001,
    }
}
