/*
 * Mirrors the Windows WAVEFORMATEX audio header field by field, followed by four 64-bit Extra
 * fields, so format values copy across unchanged.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>Holds detailed information about the audio data format of a job or input channel.</para>
    /// </summary>
    [Serializable()]
    [Guid("B55AA1C5-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct WaveFormatEx
    {
        [DataMemberAttribute()]
        public ushort wFormatTag;

        [DataMemberAttribute()]
        public ushort nChannels;

        [DataMemberAttribute()]
        public uint nSamplesPerSec;

        /// <summary>
        /// For PCM, nBlockAlign is nChannels times wBitsPerSample divided by 8, and nAvgBytesPerSec
        /// is nSamplesPerSec times nBlockAlign. For 16 kHz mono 16-bit audio that gives 2 and
        /// 32000.
        /// </summary>
        [DataMemberAttribute()]
        public uint nAvgBytesPerSec;

        [DataMemberAttribute()]
        public ushort nBlockAlign;

        [DataMemberAttribute()]
        public ushort wBitsPerSample;

        [DataMemberAttribute()]
        public ushort cbSize;

        [DataMemberAttribute()]
        public ulong Extra1;

        [DataMemberAttribute()]
        public ulong Extra2;

        [DataMemberAttribute()]
        public ulong Extra3;

        [DataMemberAttribute()]
        public ulong Extra4;
    }
}
