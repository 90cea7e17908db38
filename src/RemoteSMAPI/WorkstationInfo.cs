/*
 * Describes one client installation by its workstation name, description, full computer name and
 * installed version text, all as BSTR strings, plus a reserved int. A default record has null
 * strings, so readers should handle null as well as empty.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Holds information about a SpeechMagic client installation.</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1CA-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct WorkstationInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string WorkstationName;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string WorkstationDescription;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string FullComputerName;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string SpeechMagicVersionInfo;

        [DataMemberAttribute()]
        public int Reserved;
    }
}
