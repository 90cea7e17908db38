using System;

using System.Runtime.InteropServices;

using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;

using SpeechMagic.InterActive.RemoteSMAPI;

using System.Net.Sockets;

namespace SpeechMagic.InterActive.Internal
{
    // ======================================================================
    /// <summary>
    /// This class is an addtional implementation of Remote SMAPI's SharedTools, but for internal use
    /// only. It holds some internal helper methods that are not applicable to be inside of the official
    /// SMAPI's SharedTools implementation.
    /// </summary>
    // ======================================================================
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SharedTools
    {
        // ------------------------------------------------------------------
        /// <summary>
        /// Returns an address string with removed Scheme (http or net.tcp)
        /// </summary>
        // ------------------------------------------------------------------
        private static string TrunctedAddress(string address)
        {
            if (!SharedTools.IsHTTPS(address)
                && !SharedTools.IsTCP(address))
                return address;

            return address.Substring(address.IndexOfAny(@"\/".ToCharArray()) + 2);
        }



        // ------------------------------------------------------------------
        /// <summary>
        /// Returns a string containing the base address or an empty string
        /// in case of errors.
        /// </summary>
        // ------------------------------------------------------------------
        public static string BaseAddress(string address)
        {
            String temp = SharedTools.TrunctedAddress(address);
            try
            {
                return temp.Substring(0, temp.IndexOf(':'));
            }
            catch
            {
                return temp;
            }
        }



        // ------------------------------------------------------------------
        /// <summary>
        /// Checks wether the protocol beginning with "https" is used.
        ///
        /// Works for HTTP(s) and net.tcp(s) transports
        /// </summary>
        // ------------------------------------------------------------------
        public static bool IsHTTPS(string address)
        {
            try
            {
                return address.StartsWith(@"https:\\", StringComparison.InvariantCultureIgnoreCase) ||
                       address.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase);
            }
            catch
            {
                return false;
            }
        }




        // ------------------------------------------------------------------
        /// <summary>
        /// Checks wether the protocol beginning with "net.tcp" is used.
        ///
        /// Works for HTTP(s) and net.tcp(s) transports
        /// </summary>
        // ------------------------------------------------------------------
        public static bool IsTCP(string address)
        {
            try
            {
                return address.StartsWith(@"net.tcp:\\", StringComparison.InvariantCultureIgnoreCase) ||
                       address.StartsWith("net.tcp://", StringComparison.InvariantCultureIgnoreCase) ||
                       address.StartsWith(@"tcp:\\", StringComparison.InvariantCultureIgnoreCase) ||
                       address.StartsWith("tcp://", StringComparison.InvariantCultureIgnoreCase);
            }
            catch
            {
                return false;
            }
        }



        // ------------------------------------------------------------------
        /// <summary>
        /// Returns a the port specified in the address or throws an exception.
        /// </summary>
        // ------------------------------------------------------------------
        public static int Port(string address)
        {
            try
            {
                String temp = SharedTools.TrunctedAddress(address);
                return int.Parse(temp.Substring(temp.IndexOf(':') + 1).Split('/', '\\')[0]);
            }
            catch
            {
                throw new RemoteSMAPIException(Errors.INVALID_API_USAGE);
            }
        }



        // ------------------------------------------------------------------
        /// <summary>
        /// Creates a request id based on the construction parameters.
        /// </summary>
        // ------------------------------------------------------------------
        public static string CreateRequestId(string sClassName, string sMethodName)
        {
            string sResult = "";
            if (sClassName != null && sClassName.Length > 0) { sResult = sClassName + "::"; }
            if (sMethodName != null && sMethodName.Length > 0) { sResult = sResult + sMethodName + "::"; }
            sResult += System.Guid.NewGuid().ToString();
            return sResult;
        }



        // ==================================================================
        // network stuff
        // ==================================================================


        // ------------------------------------------------------------------
        /// <summary>
        /// Get WCF Binding for SMAPI use with or without SSL support.
        ///
        /// Throws
        ///   Nothing
        ///
        /// </summary>
        // ------------------------------------------------------------------
        public static Binding CreateBinding(bool https, bool authenticated)
        {
            if (!https)
            {
                NetTcpBinding binding =
                    new NetTcpBinding(SecurityMode.None);

                binding.Security.Message.ClientCredentialType = MessageCredentialType.None;
                binding.Security.Transport.ClientCredentialType = TcpClientCredentialType.None;

                binding.MaxReceivedMessageSize = Int32.MaxValue;
                binding.MaxBufferSize = Int32.MaxValue;
                binding.MaxBufferPoolSize = Int32.MaxValue;

                binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                binding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;

                binding.ReceiveTimeout = TimeSpan.MaxValue;

                return binding;
            }
            else
            {
                WSHttpBinding result = new WSHttpBinding(SecurityMode.TransportWithMessageCredential);

                result.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                result.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;

                result.MaxReceivedMessageSize = Int32.MaxValue;
                result.MaxBufferPoolSize = Int32.MaxValue;

                result.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                result.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                result.ReaderQuotas.MaxDepth = Int32.MaxValue;
                result.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                result.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;

                result.ReceiveTimeout = TimeSpan.MaxValue;

                return result;
            }
        }
    }
}
