/*
 * Stand-in for the SpeechMagic.Interop.SmIaDocumentConverter interop assembly, which cannot be had here.
 * The stand-in SRD file is a zip archive (SrdFile) with one text entry per part: attributes, recognized
 * and corrected text, working instruction and sound. The speech-recognition result file (SRR) is such an
 * archive too. The converter splits an SRD into text document, SRR and sound file, and joins them back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;

namespace SpeechMagic.Interop.SmIaDocumentConverter
{
    public struct SSrdAttributes2
    {
        public string DictationName;
        public string AuthorName;
    }

    public class DocumentConverterClass
    {
        public bool AudioEncryption { get; set; }

        /// <summary>Splits an SRD into the text document (a file name), the SRR file and the sound file.</summary>
        public void SmToIa(string srdFileName, object textDocument, string srrFileName, string soundFileName, out SSrdAttributes2 attributes)
        {
            Dictionary<string, string> attributeList = SrdFile.ReadAttributes(srdFileName);
            attributeList.TryGetValue("DictationName", out attributes.DictationName);
            attributeList.TryGetValue("AuthorName", out attributes.AuthorName);

            byte[] corrected = SrdFile.ReadEntry(srdFileName, SrdFile.CORRECTED_TEXT);
            File.WriteAllBytes((string)textDocument, corrected ?? SrdFile.ReadEntry(srdFileName, SrdFile.RECOGNIZED_TEXT) ?? new byte[0]);
            File.WriteAllBytes(soundFileName, SrdFile.ReadEntry(srdFileName, SrdFile.SOUND) ?? new byte[0]);
            File.Copy(srdFileName, srrFileName, true);
        }

        /// <summary>Joins the text document (a file name) as corrected text with the SRR file (and a sound file, if named) into an SRD.</summary>
        public void IaToSm(object textDocument, string srrFileName, string soundFileName, string srdFileName, ref SSrdAttributes2 attributes, int flags)
        {
            File.Copy(srrFileName, srdFileName, true);
            SrdFile.WriteEntry(srdFileName, SrdFile.CORRECTED_TEXT, File.ReadAllBytes((string)textDocument));
            if (!String.IsNullOrEmpty(soundFileName))
            {
                SrdFile.WriteEntry(srdFileName, SrdFile.SOUND, File.ReadAllBytes(soundFileName));
            }
        }
    }

    /// <summary>
    /// The stand-in SRD format, shared by the converter and the stand-in server.
    /// </summary>
    public static class SrdFile
    {
        public const string ATTRIBUTES = "attributes.txt";
        public const string RECOGNIZED_TEXT = "recognized.txt";
        public const string CORRECTED_TEXT = "corrected.txt";
        public const string WORKING_INSTRUCTION = "instruction.txt";
        public const string SOUND = "sound.wav";

        /// <summary>Returns the bytes of an entry, or null if the SRD has no such entry.</summary>
        public static byte[] ReadEntry(string srdFileName, string entryName)
        {
            using (ZipFile zip = ZipFile.Read(srdFileName))
            {
                ZipEntry entry = zip[entryName];
                if (entry == null)
                {
                    return null;
                }
                using (MemoryStream stream = new MemoryStream())
                {
                    entry.Extract(stream);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>Adds or replaces an entry; creates the SRD if it does not exist.</summary>
        public static void WriteEntry(string srdFileName, string entryName, byte[] data)
        {
            using (ZipFile zip = File.Exists(srdFileName) ? ZipFile.Read(srdFileName) : new ZipFile())
            {
                zip.UpdateEntry(entryName, data);
                zip.Save(srdFileName);
            }
        }

        /// <summary>Reads the attributes, one "key=value" line each.</summary>
        public static Dictionary<string, string> ReadAttributes(string srdFileName)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>();
            byte[] data = ReadEntry(srdFileName, ATTRIBUTES);
            if (data != null)
            {
                foreach (string line in Encoding.UTF8.GetString(data).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int separator = line.IndexOf('=');
                    attributes[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
            return attributes;
        }

        public static void WriteAttributes(string srdFileName, Dictionary<string, string> attributes)
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                text.Append(attribute.Key).Append('=').Append(attribute.Value).Append('\n');
            }
            WriteEntry(srdFileName, ATTRIBUTES, Encoding.UTF8.GetBytes(text.ToString()));
        }
    }
}
