namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using SpeechMagic.Interop.SmIa;
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Specifies a language</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1C2-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct LanguageInfo
    {
        /// <summary>
        /// This is the interop LanguageId enum, whereas SystemInfo.LanguageId is a plain int, so
        /// moving a value between them needs a cast.
        /// </summary>
        [DataMemberAttribute()]
        public LanguageId LanguageId;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string LanguageName;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ProductVersion;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ProducerName;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ProducerAddress;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ProducerCountry;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string Copyright;

        [DataMemberAttribute()]
        public int Reserved;
    }
}
