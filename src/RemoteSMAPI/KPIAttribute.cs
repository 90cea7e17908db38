/*
 * Pairs a KPI key from the interop enum with its value held as a BSTR string. Any value that is
 * not text has to be converted to and from a string by both sides.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using SpeechMagic.Interop.SmIa;
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Specifies a KPI attribute</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1CE-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct KPIAttribute
    {
        [DataMemberAttribute()]
        public KPIAttributeKey KPIAttributeKey;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string Value;

        [DataMemberAttribute()]
        public int Reserved;
    }
}
