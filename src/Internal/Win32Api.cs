/*
 * Declares the kernel32 computer-name imports that MiscHelper calls, plus the name-format enum
 * that GetComputerNameEx takes.
 */
using System.Text;
using System.Runtime.InteropServices;

namespace SpeechMagic.InterActive.Internal
{
    // ======================================================================
    /// <summary>
    /// This class defines the import of external win32 functions.
    /// </summary>
    // ======================================================================
    public class Win32Api
    {
        /// <summary>
        /// Members keep their default values 0 to 7 in this order, and that integer is what
        /// GetComputerNameEx receives, so reordering or inserting members changes the requested
        /// format.
        /// </summary>
        public enum COMPUTER_NAME_FORMAT
        {
            ComputerNameNetBIOS,
            ComputerNameDnsHostname,
            ComputerNameDnsDomain,
            /// <summary>
            /// MiscHelper.GetFullComputerName requests this format with a 260-character buffer.
            /// </summary>
            ComputerNameDnsFullyQualified,
            ComputerNamePhysicalNetBIOS,
            ComputerNamePhysicalDnsHostname,
            ComputerNamePhysicalDnsDomain,
            ComputerNamePhysicalDnsFullyQualified
        }

        // returns names in uppercaes
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern bool GetComputerName(StringBuilder name, out uint buffer);

        // will return the complete name
        [DllImport("kernel32.dll", EntryPoint = "GetComputerNameEx", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool GetComputerNameEx(COMPUTER_NAME_FORMAT NameType,
           [Out] StringBuilder lpBuffer, ref uint lpnSize);


    }
}
