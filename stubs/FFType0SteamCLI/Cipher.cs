// Stand-in for the cipher part of the native launcher library: it keeps the module bytes it is
// given and decodes nothing.
using System.Runtime.InteropServices;

namespace FFType0SteamCLI
{
    public partial class ApiMethod
    {
        private byte[] m_cipher_module = null;

        public unsafe void CipherInit(byte* module, int size)
        {
            m_cipher_module = new byte[size];
            Marshal.Copy((System.IntPtr)module, m_cipher_module, 0, size);
        }

        public void CipherFinalize()
        {
            m_cipher_module = null;
        }
    }
}
