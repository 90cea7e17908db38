/*
 * The amount of material for the ConText adaptation of a user: the jobs used and their corrected characters.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    [Serializable()]
    [Guid("B55AA1D9-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct ConTextAdaptationMaterial
    {
        [DataMemberAttribute()]
        public int NumberOfJobs;
        [DataMemberAttribute()]
        public int NumberOfCorrectedCharacters;
        [DataMemberAttribute()]
        public int Reserved;
    }
}
