/*
 * The amount of material for the acoustic adaptation of a user on an input channel: the jobs used and their speech length.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    [Serializable()]
    [Guid("B55AA1D8-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct AcousticAdaptationMaterial
    {
        [DataMemberAttribute()]
        public int NumberOfJobs;
        [DataMemberAttribute()]
        public int SpeechFileLength;
        [DataMemberAttribute()]
        public int Reserved;
    }
}
