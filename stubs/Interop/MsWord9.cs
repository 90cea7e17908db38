/*
 * Stand-in for Word's MsWord9 interop (Word cannot run here). It opens .docx (the text of its
 * word/document.xml), .rtf (the text left once control words and groups are removed) and plain text,
 * and saves the text as a plain text file. Other formats, such as the binary .doc, are refused.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Ionic.Zip;

namespace MsWord9
{
    public enum WdSaveFormat
    {
        wdFormatText = 2
    }

    public class _Application
    {
        public Application Application { get { return (Application)this; } }
    }

    public class Application : _Application
    {
        public bool Visible { get; set; }

        public Documents Documents { get; } = new Documents();

        /// <summary>
        /// Empty in this stub, whereas Word's Quit ends the Word application.
        /// </summary>
        public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
        }
    }

    public class Documents
    {
        /// <summary>
        /// Only fileName is read here; Word also honours readOnly, the passwords, format, encoding
        /// and the other arguments.
        /// </summary>
        public Document Open(ref object fileName, ref object confirmConversions, ref object readOnly, ref object addToRecentFiles,
            ref object passwordDocument, ref object passwordTemplate, ref object revert, ref object writePasswordDocument,
            ref object writePasswordTemplate, ref object format, ref object encoding, ref object visible)
        {
            string path = (string)fileName;
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".docx":
                case ".docm":
                    return new Document(ReadDocx(path));
                case ".rtf":
                    return new Document(ReadRtf(File.ReadAllText(path)));
                case ".txt":
                    return new Document(File.ReadAllText(path));
                default:
                    throw new NotSupportedException("The Word stand-in cannot open " + path);
            }
        }

        private static string ReadDocx(string path)
        {
            StringBuilder text = new StringBuilder();
            using (ZipFile zip = ZipFile.Read(path))
            using (MemoryStream stream = new MemoryStream())
            {
                zip["word/document.xml"].Extract(stream);
                stream.Position = 0;
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "t")
                        {
                            text.Append(reader.ReadElementContentAsString());
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "p")
                        {
                            text.Append("\r\n");
                        }
                    }
                }
            }
            return text.ToString();
        }

        private static string ReadRtf(string rtf)
        {
            // drop destination groups such as font and colour tables, then control words and braces
            string text = Regex.Replace(rtf, @"\{(\\\*)?\\(fonttbl|colortbl|stylesheet|info)[^{}]*(\{[^{}]*\}[^{}]*)*\}", "");
            text = Regex.Replace(text, @"\\par[d]?\s?", "\r\n");
            text = Regex.Replace(text, @"\\'([0-9a-fA-F]{2})", m => ((char)Convert.ToInt32(m.Groups[1].Value, 16)).ToString());
            text = Regex.Replace(text, @"\\[a-zA-Z]+-?\d* ?", "");
            return text.Replace("{", "").Replace("}", "").Trim();
        }
    }

    public class Document
    {
        private readonly string m_sText;

        public Document(string text)
        {
            m_sText = text;
        }

        public void SaveAs(ref object fileName, ref object fileFormat, ref object lockComments, ref object password,
            ref object addToRecentFiles, ref object writePassword, ref object readOnlyRecommended, ref object embedTrueTypeFonts,
            ref object saveNativePictureFormat, ref object saveFormsData, ref object saveAsAOCELetter)
        {
            // Word's SaveAs writes many formats; this stub throws for every format but
            // wdFormatText.
            if ((WdSaveFormat)fileFormat != WdSaveFormat.wdFormatText)
            {
                throw new NotSupportedException("The Word stand-in saves plain text only");
            }
            File.WriteAllText((string)fileName, m_sText);
        }

        /// <summary>
        /// Empty in this stub, whereas Word's Close closes the document.
        /// </summary>
        public void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
        }
    }
}
