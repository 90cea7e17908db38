/*
 * Part of the stand-in server: reads PCM .wav files and measures them, for the stand-in's
 * "recognition" (a description of the sound) and its sound quality check.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace SpeechMagic.InterActive.RemoteSMAPI.StandIn
{
    public class Wave
    {
        private const int FRAME_MILLISECONDS = 20;

        public int Channels, SamplesPerSecond, BitsPerSample, BlockAlign, AverageBytesPerSecond;
        public byte[] Data;

        public int LengthMilliseconds { get { return (int)(Data.LongLength * 1000 / AverageBytesPerSecond); } }

        /// <summary>Reads a PCM wave file with 8 or 16 bit samples.</summary>
        public static Wave Read(string sFileName)
        {
            Wave oWave = new Wave();
            using (BinaryReader oReader = new BinaryReader(File.OpenRead(sFileName)))
            {
                if (oReader.BaseStream.Length < 12 || Encoding.ASCII.GetString(oReader.ReadBytes(4)) != "RIFF" | oReader.ReadInt32() == 0 | Encoding.ASCII.GetString(oReader.ReadBytes(4)) != "WAVE")
                {
                    throw new RemoteSMAPIException(Errors.UNSUPPORTED_SOUND_FILE_FORMAT);
                }
                bool bPCM = false;
                while (oReader.BaseStream.Position + 8 <= oReader.BaseStream.Length && oWave.Data == null)
                {
                    string sChunk = Encoding.ASCII.GetString(oReader.ReadBytes(4));
                    int iSize = oReader.ReadInt32();
                    if (sChunk == "fmt ")
                    {
                        byte[] abFormat = oReader.ReadBytes(iSize);
                        bPCM = BitConverter.ToInt16(abFormat, 0) == 1;
                        oWave.Channels = BitConverter.ToInt16(abFormat, 2);
                        oWave.SamplesPerSecond = BitConverter.ToInt32(abFormat, 4);
                        oWave.AverageBytesPerSecond = BitConverter.ToInt32(abFormat, 8);
                        oWave.BlockAlign = BitConverter.ToInt16(abFormat, 12);
                        oWave.BitsPerSample = BitConverter.ToInt16(abFormat, 14);
                    }
                    else if (sChunk == "data")
                    {
                        oWave.Data = oReader.ReadBytes(iSize);
                    }
                    else
                    {
                        oReader.BaseStream.Seek(iSize + (iSize & 1), SeekOrigin.Current);
                    }
                }
                if (!bPCM || oWave.Data == null || (oWave.BitsPerSample != 8 && oWave.BitsPerSample != 16) || oWave.AverageBytesPerSecond <= 0)
                {
                    throw new RemoteSMAPIException(Errors.UNSUPPORTED_SOUND_FILE_FORMAT);
                }
            }
            return oWave;
        }

        /// <summary>Writes the wave; a non-negative amount keeps only that many milliseconds from the start.</summary>
        public void Write(string sFileName, int iAmountMilliseconds)
        {
            int iLength = iAmountMilliseconds < 0 ? Data.Length : (int)Math.Min(Data.Length, (long)iAmountMilliseconds * AverageBytesPerSecond / 1000 / BlockAlign * BlockAlign);
            using (BinaryWriter oWriter = new BinaryWriter(File.Create(sFileName)))
            {
                oWriter.Write(Encoding.ASCII.GetBytes("RIFF"));
                oWriter.Write(36 + iLength);
                oWriter.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                oWriter.Write(16);
                oWriter.Write((short)1);
                oWriter.Write((short)Channels);
                oWriter.Write(SamplesPerSecond);
                oWriter.Write(AverageBytesPerSecond);
                oWriter.Write((short)BlockAlign);
                oWriter.Write((short)BitsPerSample);
                oWriter.Write(Encoding.ASCII.GetBytes("data"));
                oWriter.Write(iLength);
                oWriter.Write(Data, 0, iLength);
            }
        }

        /// <summary>The first channel's samples, scaled to -1..1.</summary>
        private double[] Samples()
        {
            int iCount = Data.Length / BlockAlign;
            double[] adSamples = new double[iCount];
            for (int i = 0; i < iCount; i++)
            {
                adSamples[i] = BitsPerSample == 16 ? BitConverter.ToInt16(Data, i * BlockAlign) / 32768.0 : (Data[i * BlockAlign] - 128) / 128.0;
            }
            return adSamples;
        }

        /// <summary>The root mean square of each frame, sorted.</summary>
        private double[] FrameLevels(double[] adSamples)
        {
            int iFrame = Math.Max(1, SamplesPerSecond * FRAME_MILLISECONDS / 1000);
            return Enumerable.Range(0, Math.Max(1, adSamples.Length / iFrame))
                .Select(f => Math.Sqrt(adSamples.Skip(f * iFrame).Take(iFrame).Select(x => x * x).DefaultIfEmpty(0).Average()))
                .OrderBy(l => l).ToArray();
        }

        private static double Decibel(double dLevel) { return 20 * Math.Log10(Math.Max(dLevel, 1e-5)); }

        public SoundQualityResult Quality()
        {
            double[] adSamples = Samples();
            double[] adLevels = FrameLevels(adSamples);
            double dNoise = adLevels[adLevels.Length / 10], dSpeech = adLevels[adLevels.Length * 9 / 10];
            SoundQualityResult stResult = new SoundQualityResult
            {
                SignalLevel = (int)Decibel(Math.Sqrt(adSamples.Select(x => x * x).DefaultIfEmpty(0).Average())),
                SignalToNoiseRatio = (int)(Decibel(dSpeech) - Decibel(dNoise)),
                ClippingRatio = adSamples.Length == 0 ? 0 : adSamples.Count(x => Math.Abs(x) >= 0.99) / (double)adSamples.Length,
                NoiseToSpeechRatio = dSpeech == 0 ? 1 : dNoise / dSpeech
            };
            stResult.Acceptable = stResult.SignalToNoiseRatio >= 10 && stResult.ClippingRatio < 0.01 && stResult.SignalLevel > -50;
            return stResult;
        }

        /// <summary>The stand-in's recognized text: what the sound is.</summary>
        public string Describe()
        {
            double[] adLevels = FrameLevels(Samples());
            double dThreshold = (adLevels[adLevels.Length / 10] + adLevels[adLevels.Length * 9 / 10]) / 2;
            int iSpeechPercent = dThreshold == 0 ? 0 : adLevels.Count(l => l > dThreshold) * 100 / adLevels.Length;
            return String.Format(System.Globalization.CultureInfo.InvariantCulture,
                "Dictation of {0:0.0} seconds, {1} Hz, {2} bit, {3} channel(s).\r\nSpeech in {4} percent of the signal.",
                LengthMilliseconds / 1000.0, SamplesPerSecond, BitsPerSample, Channels, iSpeechPercent);
        }
    }
}
