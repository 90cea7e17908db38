/*
 * Describes the installed server software: product number and name, license counts, language, and
 * the producer and license-owner strings. Each string is marshalled to COM as a BSTR and
 * serialized by WCF under its field name.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Holds information about the installed server software.</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1D1-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct SystemInfo
    {
        [DataMemberAttribute()]
        public int ProductNumber;

        /// <summary>
        /// The two license counts are independent ints, and nothing keeps the free count at or
        /// below the total. Used licenses taken as total minus free can therefore go negative, for
        /// example 10 total and 12 free gives -2.
        /// </summary>
        [DataMemberAttribute()]
        public int NumberOfUserLicenses;

        [DataMemberAttribute()]
        public int NumberOfFreeUserLicenses;

        /// <summary>
        /// LanguageId is a plain int here, unlike the interop LanguageId enum in LanguageInfo.
        /// </summary>
        [DataMemberAttribute()]
        public int LanguageId;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string ProductName;

        /// <summary>
        /// ProductVersion and Version are separate strings, and no relation between them is
        /// enforced.
        /// </summary>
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
        public string LicenseOwner;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string LicenseOwnerCompany;

        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string Version;

        [DataMemberAttribute()]
        public int Reserved;
    }
}
