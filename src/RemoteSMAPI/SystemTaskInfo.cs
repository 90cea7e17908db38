/*
 * Describes one system task and the workstation assigned to it. SystemTaskType names the kind of
 * task by a fixed number that must match on both the WCF and COM sides.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Holds information about a system task, i.e. Purge or Recognition.</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1C8-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct SystemTaskInfo
    {
        [DataMemberAttribute()]
        public SystemTaskType SystemTaskType;

        /// <summary>
        /// A default record has WorkstationId 0, null strings and both flags false.
        /// </summary>
        [DataMemberAttribute()]
        public int WorkstationId;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string WorkstationName;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string WorkstationDescription;

        /// <summary>
        /// IsRunning and IsAssigned are separate flags, so all four combinations can arrive.
        /// </summary>
        [DataMemberAttribute()]
        public bool IsRunning;

        [DataMemberAttribute()]
        public bool IsAssigned;

        [DataMemberAttribute()]
        public int Reserved;
    }

    [Guid("B55AA1BC-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public enum SystemTaskType
    {
        /// <summary>
        /// Unknown at 0 is what an unset type reads as. The other values have gaps (7, 8, 25, 30,
        /// 31), so they cannot be walked as a range.
        /// </summary>
        [EnumMember()]
        Unknown = 0,

        [EnumMember()]
        Purge = 7,

        [EnumMember()]
        Recognition = 8,

        [EnumMember()]
        ConTextAdaptation = 25,

        [EnumMember()]
        RemoteSMAPI = 30,

        [EnumMember()]
        DataSync = 31,
    }
}
