/*
 * Describes one user account: login name, full name, gender and three permission or adaptation
 * flags. The strings are sent to COM as BSTRs.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Holds information about a user.</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1C0-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct UserInfo
    {
        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string UserName;

        /// <summary>
        /// Gender defaults to 0, which has no UserGender member, so set it before WCF serializes
        /// the struct.
        /// </summary>
        [DataMemberAttribute()]
        public UserGender Gender;

        /// <summary>
        ///   <para>TRUE or FALSE</para>
        /// </summary>
        [DataMemberAttribute()]
        public bool AdministratorRights;

        /// <summary>
        ///   <para>TRUE or FALSE</para>
        /// </summary>
        [DataMemberAttribute()]
        public bool RecognitionRights;

        /// <summary>
        ///   <para>TRUE or FALSE</para>
        /// </summary>
        [DataMemberAttribute()]
        public bool IncludeUserInAcousticAdaptation;

        /// <summary>
        /// FullName is kept apart from UserName, and neither is checked here for null or empty.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        [DataMemberAttribute()]
        public string FullName;

        [DataMemberAttribute()]
        public int Reserved;
    }
}
