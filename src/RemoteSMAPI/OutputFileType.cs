/*
 * Selects the export format by number. Only 1 and 4 are named, so the default value 0 is no member
 * and must be replaced before WCF serialization.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Specifies the export format</para>
    /// </summary>
    [Guid("B55AA1BE-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public enum OutputFileType
    {
        [EnumMember()]
        PlainText = 1,

        [EnumMember()]
        TextAndAudioPosition = 4,
    }
}
