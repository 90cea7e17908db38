/*
 * Names a job's workflow by a fixed number from 0 to 4. BatchRecognition at 0 is what
 * JobInfo.JobWorkflowInfo holds when left unset.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Specifies the type of a job workflow.</para>
    /// </summary>
    [Guid("B55AA1B5-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public enum WorkflowInfo
    {
        [EnumMember()]
        BatchRecognition = 0,

        [EnumMember()]
        OnlineRecognition = 1,

        [EnumMember()]
        DictationOnly = 2,

        [EnumMember()]
        ConTextTuning = 3,

        [EnumMember()]
        InterActive = 4,
    }
}
