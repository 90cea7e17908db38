/*
 * Chooses which of the two job roots a call works on, and PublicRoot at 0 is what an unset value
 * selects.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Specifies the type of job root.</para>
    /// </summary>
    [Guid("B55AA1DC-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public enum RootType
    {
        [EnumMember()]
        PublicRoot = 0,

        [EnumMember()]
        LogRoot = 1,
    }
}
