/*
 * Platform calls into kernel32 that create and release a console for command-line mode.
 */
using System.Runtime.InteropServices;

namespace PAC_File_Changer
{
    public class Win32
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool AllocConsole();

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool FreeConsole();
    }
}
