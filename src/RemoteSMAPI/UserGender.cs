/*
 * Gives a user's gender as a fixed number: 1 and 2 are set directly, 3 asks for detection, and 4
 * and 5 hold a detected result.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Determines the gender attribute of a user.</para>
    /// </summary>
    [Guid("B55AA1B3-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public enum UserGender
    {
        /// <summary>
        /// No member is 0, so a UserGender left at its default is unnamed.
        /// </summary>
        [EnumMember()]
        Male = 1,

        [EnumMember()]
        Female = 2,

        [EnumMember()]
        AutoDetect = 3,

        [EnumMember()]
        AutoDetectedMale = 4,

        [EnumMember()]
        AutoDetectedFemale = 5,
    }
}
