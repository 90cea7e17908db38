/*
 * Keys for the dictation attributes carried in SRDAttributeKeyValue, numbered 1 to 7. No member is
 * 0, so an unset key is unnamed and fails WCF serialization.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    [Guid("B55AA1D0-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public enum SRDAttribute
    {
        [EnumMember()]
        DictationName = 1,

        [EnumMember()]
        AuthorName = 2,

        [EnumMember()]
        Description = 3,

        [EnumMember()]
        ConTextName = 4,

        [EnumMember()]
        InputChannel = 5,

        [EnumMember()]
        Version = 6,

        [EnumMember()]
        AuthorGender = 7,
    }
}
