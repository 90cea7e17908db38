/*
 * Wraps the platform MD5 in a HashAlgorithm subclass: HashCore feeds each block into the wrapped
 * instance, HashFinal closes it and reads the 16-byte digest, and Dispose releases it.
 */
using System.Security.Cryptography;

namespace SpeechMagic.InterActive.Internal
{
    // ======================================================================
    /// <summary>
    /// MD5 hash algorithm, computed by the platform's MD5 implementation.
    /// </summary>
    // ======================================================================
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MD5Managed : HashAlgorithm
    {
        private readonly MD5 m_oMD5 = MD5.Create();

        public MD5Managed()
        {
            // 128 bits is the 16-byte MD5 digest, reported through HashSize.
            HashSizeValue = 128;
        }

        public override void Initialize()
        {
            m_oMD5.Initialize();
        }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            m_oMD5.TransformBlock(array, ibStart, cbSize, null, 0);
        }

        protected override byte[] HashFinal()
        {
            // An empty final block, because every byte already went in through HashCore.
            m_oMD5.TransformFinalBlock(new byte[0], 0, 0);
            byte[] abHash = m_oMD5.Hash;
            // Reset so the same instance can hash new data after a result.
            m_oMD5.Initialize();
            return abHash;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_oMD5.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
