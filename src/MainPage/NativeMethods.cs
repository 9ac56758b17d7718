/*
 * Declares the Win32 and ISP entry points that the program calls directly, along with the structs
 * they fill. The setupapi calls work as a chain. SetupDiGetClassDevs returns a device-information
 * set, SetupDiEnumDeviceInterfaces walks it by index, and SetupDiGetDeviceInterfaceDetail turns
 * each entry into a path; the set stays valid until SetupDiDestroyDeviceInfoList. CreateFile on
 * that path gives the handle every hid.dll call takes, and CloseHandle ends it. HidP_GetCaps reads
 * the preparsed data from HidD_GetPreparsedData, which must then be released through the
 * HidD_FreePreparsedData wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace MainPage
{
    /// <summary>
    /// Win32 declarations used by the HID scan, feature reports, raw input, window messages and
    /// the ISP library. The interface detail data is the ANSI form, whose size GetDevicePath sets
    /// (5 on 32-bit, 8 on 64-bit). Pointer-sized values that callers pass as int are nint.
    /// </summary>
    static class NativeMethods
    {
        /// <summary>
        /// These are combined as the share mode so that opening a HID path doesn't fail while other
        /// handles to the same interface are open.
        /// </summary>
        internal const uint FILE_SHARE_READ = 0x00000001;
        internal const uint FILE_SHARE_WRITE = 0x00000002;
        /// <summary>
        /// A device path can only be opened, never created, so CreateFile on it takes
        /// OPEN_EXISTING.
        /// </summary>
        internal const uint OPEN_EXISTING = 3;
        /// <summary>
        /// Access flags for CreateFile, ORed together when both reading and writing are needed.
        /// </summary>
        internal const uint GENERIC_READ = 0x80000000;
        internal const uint GENERIC_WRITE = 0x40000000;

        [Flags]
        internal enum DIGCF : uint
        {
            /// <summary>
            /// Together these make SetupDiGetClassDevs treat its GUID as a device interface class
            /// and skip devices that aren't plugged in.
            /// </summary>
            DIGCF_PRESENT = 0x00000002,
            DIGCF_DEVICEINTERFACE = 0x00000010
        }

        /// <summary>
        /// SP_DEVICE_INTERFACE_DATA: 28 bytes on 32-bit Windows, 32 on 64-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct DeviceInterfaceData
        {
            /// <summary>
            /// Size must hold Marshal.SizeOf of this struct before SetupDiEnumDeviceInterfaces, or
            /// the call fails; the IntPtr field is what makes that size differ by platform.
            /// </summary>
            internal int Size;
            internal Guid InterfaceClassGuid;
            internal int Flags;
            internal IntPtr Reserved;
        }

        /// <summary>
        /// SP_DEVICE_INTERFACE_DETAIL_DATA_A with room for a 255-character path.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct DeviceInterfaceDetailData
        {
            /// <summary>
            /// Size is the header size Windows expects, not Marshal.SizeOf of this struct; a value
            /// that counts the path buffer is rejected.
            /// </summary>
            internal int Size;
            /// <summary>
            /// Windows writes the single-byte path straight after Size, and this inline array
            /// matches that layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            internal string DevicePath;
        }

        /// <summary>
        /// HIDD_ATTRIBUTES: 10 bytes of fields padded to 12 by the int. VendorID and ProductID are
        /// the numbers shown in hex as vid_ and pid_ in a device path.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct HIDD_ATTRIBUTES
        {
            internal int Size;
            internal ushort VendorID;
            internal ushort ProductID;
            internal ushort VersionNumber;
        }

        /// <summary>
        /// HIDP_CAPS, 64 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct HidCaps
        {
            internal ushort Usage;
            internal ushort UsagePage;
            internal ushort InputReportByteLength;
            internal ushort OutputReportByteLength;
            /// <summary>
            /// Includes the leading report ID byte, so this is the buffer size to pass to
            /// HidD_SetFeature and HidD_GetFeature.
            /// </summary>
            internal ushort FeatureReportByteLength;
            /// <summary>
            /// The seventeen reserved values keep the count fields at the offsets hid.dll writes;
            /// changing SizeConst shifts every field after it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
            internal ushort[] Reserved;
            internal ushort NumberLinkCollectionNodes;
            internal ushort NumberInputButtonCaps;
            internal ushort NumberInputValueCaps;
            internal ushort NumberInputDataIndices;
            internal ushort NumberOutputButtonCaps;
            internal ushort NumberOutputValueCaps;
            internal ushort NumberOutputDataIndices;
            internal ushort NumberFeatureButtonCaps;
            internal ushort NumberFeatureValueCaps;
            internal ushort NumberFeatureDataIndices;
        }

        #region setupapi.dll
        /// <summary>
        /// Auto binds the Unicode entry point, and Enumerator may be null to cover every
        /// enumerator. On failure the result is INVALID_HANDLE_VALUE, not zero.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, string Enumerator, IntPtr hwndParent, uint Flags);

        /// <summary>
        /// DeviceInfoData is passed as zero so every device in the set is searched. MemberIndex
        /// counts up from 0 until the call returns false with ERROR_NO_MORE_ITEMS.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, nint DeviceInfoData, ref Guid InterfaceClassGuid, uint MemberIndex, ref DeviceInterfaceData DeviceInterfaceData);

        /// <summary>
        /// With IntPtr.Zero and a size of 0, this overload returns false and writes the needed byte
        /// count into RequiredSize.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref DeviceInterfaceData DeviceInterfaceData, IntPtr DeviceInterfaceDetailData, uint DeviceInterfaceDetailDataSize, ref uint RequiredSize, IntPtr DeviceInfoData);

        /// <summary>
        /// Ansi binds the A entry point, which matches the single-byte path in
        /// DeviceInterfaceDetailData. Pairing it with the Unicode SetupDiGetClassDevs works because
        /// the set handle and interface data carry no strings.
        /// </summary>
        [DllImport("setupapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref DeviceInterfaceData DeviceInterfaceData, ref DeviceInterfaceDetailData DeviceInterfaceDetailData, uint DeviceInterfaceDetailDataSize, ref uint RequiredSize, IntPtr DeviceInfoData);

        /// <summary>
        /// Interface data taken from the set can't be used after this call.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);
        #endregion

        #region kernel32.dll
        /// <summary>
        /// Auto binds CreateFileW, so a path read as ANSI is passed on as UTF-16. Failure returns
        /// INVALID_HANDLE_VALUE (-1), not zero.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr hObject);
        #endregion

        #region hid.dll
        /// <summary>
        /// hid.dll returns a one-byte BOOLEAN, so U1 reads only that byte. The default four-byte
        /// BOOL would also read undefined upper bytes and could turn false into true.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetAttributes(IntPtr HidDeviceObject, out HIDD_ATTRIBUTES Attributes);

        [DllImport("hid.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetPreparsedData(IntPtr HidDeviceObject, ref IntPtr PreparsedData);

        /// <summary>
        /// Returns an NTSTATUS, not a bool. Success is HIDP_STATUS_SUCCESS, which is nonzero, so
        /// testing the result against zero reads success as failure.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        internal static extern int HidP_GetCaps(IntPtr PreparsedData, ref HidCaps Capabilities);

        [DllImport("hid.dll", EntryPoint = "HidD_FreePreparsedData", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        static extern bool FreePreparsedData(IntPtr PreparsedData);

        /// <summary>
        /// Frees the data that PreparsedData points to and clears the pointer.
        /// </summary>
        internal static bool HidD_FreePreparsedData(ref IntPtr PreparsedData)
        {
            // The pointer is cleared whatever the result, so the caller's variable never keeps an
            // address that has already been handed to the free.
            bool freed = FreePreparsedData(PreparsedData);
            PreparsedData = IntPtr.Zero;
            return freed;
        }

        [DllImport("hid.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_SetFeature(IntPtr HidDeviceObject, byte[] ReportBuffer, uint ReportBufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetFeature(IntPtr HidDeviceObject, byte[] ReportBuffer, uint ReportBufferLength);

        /// <summary>
        /// Buffer receives a null-terminated UTF-16 string, and BufferLength counts bytes, not
        /// characters; the same holds for the product string.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetManufacturerString(IntPtr HidDeviceObject, byte[] Buffer, uint BufferLength);

        [DllImport("hid.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetProductString(IntPtr HidDeviceObject, byte[] Buffer, uint BufferLength);
        #endregion

        #region user32.dll
        /// <summary>
        /// cbSize must be Marshal.SizeOf of RAWINPUTDEV, which changes with the pointer size of
        /// hwndTarget.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool RegisterRawInputDevices(RawHIDInput.RAWINPUTDEV[] pRawInputDevices, uint uiNumDevices, uint cbSize);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool PostMessage(IntPtr hWnd, int Msg, nint wParam, nint lParam);

        /// <summary>
        /// The same string yields the same message number in every process of the session, within
        /// 0xC000 to 0xFFFF; zero means failure.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern uint RegisterWindowMessage(string lpString);
        #endregion

        #region Update.DLL
        /// <summary>
        /// These imports set no SetLastError, so Marshal.GetLastWin32Error says nothing about them.
        /// </summary>
        [DllImport("Update.DLL")]
        internal static extern int SnxISP_GetISPProcessPos();

        [DllImport("Update.DLL")]
        internal static extern int SnxISP_GetLastErrorCode();
        #endregion
    }
}
