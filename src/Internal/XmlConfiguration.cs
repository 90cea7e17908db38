using System;
using System.Collections.Generic;
using System.Xml;

namespace SpeechMagic.InterActive.Internal
{
    // ======================================================================
    /// <summary>
    /// One server entry of the connection configuration file. An attribute that
    /// the entry does not have stays null; a missing port gives the default port.
    /// </summary>
    // ======================================================================
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct SServerData
    {
        public const int DEFAULT_PORT = 9070;

        public string name;
        public int port;
        public string alias;
        public string name_pattern;
        public string address_pattern;
    }

    // ======================================================================
    /// <summary>
    /// Reads the connection configuration file: a root element holding one
    /// &lt;Server&gt; element per entry, with the attributes name, port, alias,
    /// name_pattern and address_pattern (see RemoteSMAPI.config.xml).
    /// </summary>
    // ======================================================================
    [System.Runtime.InteropServices.ComVisible(false)]
    public class XmlConfiguration
    {
        private readonly XmlDocument m_oDocument = new XmlDocument();

        public XmlConfiguration(string sFileName)
        {
            m_oDocument.Load(sFileName);
        }

        // ------------------------------------------------------------------
        /// <summary>
        /// Returns the server entries in the order of the file.
        /// </summary>
        // ------------------------------------------------------------------
        public void GetServerList(out SServerData[] asServerDatas)
        {
            List<SServerData> oServerList = new List<SServerData>();

            foreach (XmlElement oElement in m_oDocument.GetElementsByTagName("Server"))
            {
                SServerData stServerData = new SServerData();
                stServerData.name = GetAttribute(oElement, "name");
                stServerData.alias = GetAttribute(oElement, "alias");
                stServerData.name_pattern = GetAttribute(oElement, "name_pattern");
                stServerData.address_pattern = GetAttribute(oElement, "address_pattern");
                string sPort = GetAttribute(oElement, "port");
                stServerData.port = sPort == null ? SServerData.DEFAULT_PORT : int.Parse(sPort);
                oServerList.Add(stServerData);
            }

            asServerDatas = oServerList.ToArray();
        }

        private static string GetAttribute(XmlElement oElement, string sName)
        {
            return oElement.HasAttribute(sName) ? oElement.GetAttribute(sName) : null;
        }
    }
}
