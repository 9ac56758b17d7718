using System;
using System.Runtime.InteropServices;

namespace MainPage
{
    class RawHIDInput
    {
        /// <summary>
        /// RAWINPUTDEVICE: 12 bytes on 32-bit Windows, 16 on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RAWINPUTDEV
        {
            internal ushort usUsagePage;
            internal ushort usUsage;
            internal uint dwFlags;
            internal IntPtr hwndTarget;
        }
    }
}
