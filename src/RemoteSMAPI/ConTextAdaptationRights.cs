/*
 * Says whether a user may adapt a ConText with own jobs and with the jobs of all users.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    [Serializable()]
    [Guid("B55AA1D4-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct ConTextAdaptationRights
    {
        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string UserName;
        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ConTextName;
        [DataMemberAttribute()]
        public bool AdaptOwnRights;
        [DataMemberAttribute()]
        public bool AdaptAllRights;
        [DataMemberAttribute()]
        public int Reserved;
    }
}
