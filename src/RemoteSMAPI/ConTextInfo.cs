/*
 * Describes one installed ConText: its name and the language it recognizes.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using SpeechMagic.Interop.SmIa;
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    [Serializable()]
    [Guid("B55AA1C1-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct ConTextInfo
    {
        /// <summary>
        /// BStr sets the string's form when marshalled to COM, and DataMember includes it in WCF
        /// messages.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ConTextName;
        /// <summary>
        /// A default instance has a null name and the LanguageId member whose value is 0.
        /// </summary>
        [DataMemberAttribute()]
        public LanguageId LanguageId;
        [DataMemberAttribute()]
        public int Reserved;
    }
}
