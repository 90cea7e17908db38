/*
 * Reports one running application: its ApplicationType from the interop namespace, its name and
 * description, and the workstation it runs on. All strings are sent to COM as BSTRs.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using SpeechMagic.Interop.SmIa;
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Holds information about a running SpeechMagic application.</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1C9-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct RunningAppInfo
    {
        [DataMemberAttribute()]
        public ApplicationType ApplicationType;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ApplicationName;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ApplicationDescription;

        /// <summary>
        /// Only the workstation's name is carried here, not a numeric id as in SystemTaskInfo.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string WorkstationName;

        [DataMemberAttribute()]
        public int Reserved;
    }
}
