/*
 * Static values shared across the program: window position, repeat count and current profile,
 * device identity and report-length strings, native handles, a delay value and the status messages
 * shown to the user. HIDFunction overwrites CompareDevice while it enumerates devices. The other
 * fields are plain mutable storage that starts with the values given here.
 */
using System;

namespace MainPage
{
    static class Define
    {
        internal static double Top = 0;
        internal static double Left = 0;
        /// <summary>
        /// Both are bytes, so they can only hold 0 to 255.
        /// </summary>
        internal static byte RepeatCount = 1;
        internal static byte NowProfile = 0;
        internal static string MouseDevice = "";
        internal static string DeviceVersion = "";
        internal static string HIDDevice = "";
        internal static bool ButtonOKCancel = false;
        internal static string UIVersion = "";
        internal static string DeviceVID = "";
        internal static string DevicePID = "";
        /// <summary>
        /// The report lengths are kept as strings and start out empty.
        /// </summary>
        internal static string MReportLength = "";
        internal static string KReportLength = "";
        //Mouse客制化
        internal static string RegString = "Tt eSPORTS Gaming Mouse";
        static byte[] Pstr = new byte[127];

        /// <summary>
        /// ListForHidDevice overwrites this with the result of every GetDevice call it makes. After
        /// enumeration it therefore holds the attributes of the last device that was queried.
        /// </summary>
        internal static NativeMethods.HIDD_ATTRIBUTES CompareDevice = new NativeMethods.HIDD_ATTRIBUTES();
        internal static IntPtr GetDLLProHandle = IntPtr.Zero;
        internal static IntPtr DLLHandle = IntPtr.Zero;
        internal static int CommandDelay = 10;
        internal static bool PlugDevice = false;
        /// <summary>
        /// The status texts are non-readonly static fields, so they can be reassigned at run time.
        /// </summary>
        internal static string DeviceError = "DeviceError!!";
        internal static string NoDevice = "Device Can not Ready!!please wait!!";
        internal static string MutiDevice = "Muti Device!!Please remove other Device.";
        internal static string connect = "Device connect!!";
        internal static string Restoring = "Restoring。。。";
        internal static string RestoreSuccess = "Restore Success!!";
        internal static string BootLoader = "Device is into Boot Loader Mode!!";
        internal static string SelectMouse = "Selected the Falcon Pro Mk2";
        internal static string SelectMouseII = "Selected the Falcon Pro";
        internal static string remove = "Device was removed!!";
        internal static string notsupport = "Device do not support!!";
        internal static string autoplug = "Device will auto plug,please wait!!";
        internal static string Replug = "Please plug and re updated mouse firmware!! ";
        internal static string needupdate = "Device need update firmware!!";
        internal static string notneedupdate = "Device not need update firmware!!";
        internal static string Updating = "Firmware updating,do not operate your computer!!";
        internal static string BasicMouse = "Mouse Bootloader";
        internal static string burning = "Restoring to default...";
        internal static string burnOK = "Restore sucesses!!";
        internal static string burnfail = "Restore fail,please reset to default!!";
        internal static string needreset = "Device need set to default!!";
        internal static string updatefail = "Firmware update fail,please plug and re updated mouse firmware!!";
        internal static string updatesuccese = "Firmware update success!!,please plug mouse!!";
    }
}
