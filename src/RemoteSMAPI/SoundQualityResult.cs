/*
 * Returns one audio test outcome: an overall Acceptable flag plus integer signal-to-noise and
 * level figures and fractional clipping and noise-to-speech ratios.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Holds the result of the SpeechMagic Audio Test Suite.</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1CD-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct SoundQualityResult
    {
        /// <summary>
        /// A default result has Acceptable set to false and every measurement at zero.
        /// </summary>
        [DataMemberAttribute()]
        public bool Acceptable;

        [DataMemberAttribute()]
        public int SignalToNoiseRatio;

        [DataMemberAttribute()]
        public int SignalLevel;

        [DataMemberAttribute()]
        public double ClippingRatio;

        [DataMemberAttribute()]
        public double NoiseToSpeechRatio;

        [DataMemberAttribute()]
        public int Reserved;
    }
}
