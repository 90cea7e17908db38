/*
 * Maps a remote user name to a local one. Unlike the other structs here it has no COM Guid or BSTR
 * marshalling and is shaped only for serialization.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.Serialization;

    [Serializable()]
    [DataContractAttribute()]
    public struct UserMapping
    {
        [DataMemberAttribute()]
        public string RemoteUser;

        [DataMemberAttribute()]
        public string LocalUser;

        [DataMemberAttribute()]
        public int Reserved;
    }
}
