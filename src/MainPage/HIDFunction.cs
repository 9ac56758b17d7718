/*
 * Enumerates the present HID device interfaces through SetupAPI and keeps only those whose paths
 * match the ShareCode lists. Each matching device is then split into a mouse path and a paired
 * keyboard-collection path. ListForHidDevice drives the work: it gathers interface paths with
 * GetDevicePath, then calls GetDevice on each candidate. GetDevice opens the path, reads its
 * attributes and, through GetDeviceCapabilities, fills the shared OpenCapabilities field, which
 * the caller reads right afterwards. Results build up in static parallel ArrayLists indexed per
 * mouse, and each call clears these lists first, so the lists a call returns are refilled in place
 * by the next call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;


namespace MainPage
{
    class HIDFunction
    {
        /// <summary>
        /// This value is passed as the interface class to SetupDiGetClassDevs and to each
        /// SetupDiEnumDeviceInterfaces call. It is a static field because those calls take it by
        /// ref.
        /// </summary>
        static Guid HID_GUID = new Guid("{0x4D1E55B2, 0xF16F, 0x11CF, { 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30}}");
        /// <summary>
        /// Holds the paths from the last enumeration. ListForHidDevice filters it in place, and
        /// after the mouse split it holds only the non-mouse paths.
        /// </summary>
        static ArrayList DevicePathList = new ArrayList();
        /// <summary>
        /// Holds the handle GetDevice opened most recently. GetDeviceCapabilities reads from this
        /// field.
        /// </summary>
        internal static IntPtr OpenHIDHandle = IntPtr.Zero;
        static ArrayList DeviceVID = new ArrayList();//紀錄Device VID
        static ArrayList DevicePID = new ArrayList();//紀錄Device PID
        static ArrayList DeviceSN = new ArrayList();//紀錄Device SN
                                                    //---------------------------------------------------------------
        static ArrayList DeviceName = new ArrayList();//紀錄Device Name
        static ArrayList DeviceMName = new ArrayList();//紀錄Device M_Name
        /// <summary>
        /// Holds one feature report length per mouse, aligned by index with the returned mouse path
        /// list.
        /// </summary>
        static ArrayList MouseFeatureReportLength = new ArrayList();
        /// <summary>
        /// Holds the feature report lengths of the keyboard collections, with an empty string
        /// wherever a mouse has no paired collection.
        /// </summary>
        static ArrayList KeyBoardFeatureReportLength = new ArrayList();
        /// <summary>
        /// Holds the capabilities of the last device GetDevice queried. It is reset before each
        /// read, so a failed read leaves it zeroed.
        /// </summary>
        internal static NativeMethods.HidCaps OpenCapabilities;
        internal static NativeMethods.HIDD_ATTRIBUTES Attributes;
        static IntPtr PreparsedData = IntPtr.Zero;
        //---------------------------------------------------------------
        /// <summary>
        /// List hidclass device
        /// </summary>
        internal static ArrayList[] ListForHidDevice()
        {
            string DevicePath = "";
            bool MoreToGo;
            IntPtr hInfoSet;
            int MemberIndex = 0;
            IntPtr OpenHIDHandle = IntPtr.Zero;
            NativeMethods.DeviceInterfaceData oInterface = new NativeMethods.DeviceInterfaceData();//!!
            System.Collections.ArrayList devicelist = new ArrayList();
            // ***************************************************
            // variables used with API functions
            // ***************************************************
            {
                DevicePath = "";
                OpenHIDHandle = IntPtr.Zero;
                MemberIndex = 0;
                oInterface = new NativeMethods.DeviceInterfaceData();
                // ***************************************************
                // initializations
                // ***************************************************
                devicelist.Clear();
                DevicePath = "";
                OpenHIDHandle = IntPtr.Zero;
                MoreToGo = false;
                hInfoSet = IntPtr.Zero;
                MemberIndex = 0;
                OpenHIDHandle = IntPtr.Zero;
                oInterface = new NativeMethods.DeviceInterfaceData();    //!!
                // get a list of all the hid devices
                hInfoSet = NativeMethods.SetupDiGetClassDevs(ref HID_GUID, null, IntPtr.Zero, (uint)(NativeMethods.DIGCF.DIGCF_PRESENT | NativeMethods.DIGCF.DIGCF_DEVICEINTERFACE));
                // ***************************************************
                // API function: SetupDiEnumDeviceInterfaces
                // purpose: 	 Enumerates the device interfaces that are contained
                //				 in a device information set.
                // accepts:		 hInfoSet - handle returned from call to SetupDiGetClassDevs
                //				 next parameter is NULL 
                //				 pointer to a globally unique identifier (GUID) 
                //				 index to specify a device
                //				 pointer to an SP_DEVICE_INTERFACE_DATA structure to 
                //					receive information about the specified interface
                // ***************************************************
                // step one: fill the structure's size parameter
                if (IntPtr.Size == 8) // for 64 bit operating systems
                    oInterface.Size = 32;
                else if (IntPtr.Size == 4) // for 32 bit systems
                    oInterface.Size = 28;
                else
                    return null;
                // The first enumeration call uses index 0. Before it, Size was set to the native
                // structure size for the pointer width: 32 on 64-bit, 28 on 32-bit. Any other
                // pointer size made the method return null before reaching here.
                MoreToGo = NativeMethods.SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref HID_GUID, (uint)MemberIndex, ref oInterface);

                // Paths from an earlier call are dropped before new ones are collected.
                DevicePathList.Clear();
                // step two: get the device path of every interface
                do
                {
                    // If the first enumeration fails, including when no HID devices exist, the
                    // loop runs once and DevicePathList stays empty.
                    if (MoreToGo)
                    {
                        // GetDevicePath returns null if the detail query fails.
                        DevicePath = GetDevicePath(hInfoSet, ref oInterface);
                        DevicePathList.Add(DevicePath);
                        // prepare for next call to SetupDiEnumDeviceInterfaces (second call returns false = ERROR_NO_MORE_ITEMS)
                        MemberIndex++;
                        MoreToGo = NativeMethods.SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref HID_GUID, (uint)MemberIndex, ref oInterface);
                    }
                } while (MoreToGo == true);
                //清除SetupDiGetClassDevs函式列出的Device清單
                NativeMethods.SetupDiDestroyDeviceInfoList(hInfoSet);

                // Drops any interface whose feature report length is 0. GetDevice with 2 resets
                // OpenCapabilities, fills it and closes the handle, so the check reads this path's
                // own value. After a removal the index steps back (to -1 when at 0), so the loop's
                // i++ lands on the entry that shifted into the same slot.
                for (int i = 0; DevicePathList.Count > i; i++)
                {
                    //Receive目前Device路徑字串的資訊.------------------------------------------------------
                    Define.CompareDevice = GetDevice(DevicePathList[i], 2);
                    if (OpenCapabilities.FeatureReportByteLength == 0)
                    {
                        DevicePathList.RemoveAt(i);
                        if (i == 0)
                            i = -1;
                        else
                            i--;
                    }
                }
                //依ShareCode字串刪除List相存不符合字串的Device--------------------------------------------
                for (int i = 0; DevicePathList.Count > i; i++)
                {
                    // A path stays if it contains any VIDAry entry, and is removed only after the
                    // last entry also fails. For example, with two entries a path matching neither
                    // is removed at j = 1, since j + 1 == 2. If VIDAry were empty, every path
                    // would be kept.
                    for (int j = 0; ShareCode.VIDAry.Length > j; j++)
                    {
                        if (DevicePathList[i].ToString().Contains(ShareCode.VIDAry[j]))
                            break;
                        if (j + 1 == (ShareCode.VIDAry.Length))
                        {
                            DevicePathList.RemoveAt(i);
                            // Steps back so the entry that shifted into slot i is checked next.
                            i--;
                            break;
                        }
                    }
                }
                for (int i = 0; DevicePathList.Count > i; i++)
                {
                    // Applies the same filter against PIDAry to the paths that passed the VIDAry
                    // check, so a kept path contains one VID and one PID substring. Contains is
                    // case-sensitive.
                    for (int j = 0; ShareCode.PIDAry.Length > j; j++)
                    {
                        if (DevicePathList[i].ToString().Contains(ShareCode.PIDAry[j]))
                            break;
                        if (j + 1 == (ShareCode.PIDAry.Length))
                        {
                            DevicePathList.RemoveAt(i);
                            i--;
                            break;
                        }
                    }
                }
                //陣列初始化-------------------------------------------------------------------------
                DeviceVID.Clear();
                DevicePID.Clear();
                DeviceSN.Clear();
                // GetDevice with FunctionNum 1 fills DeviceName and DeviceMName, adding one entry
                // per mouse. Clearing them here keeps them index-aligned with MouseDevicelist.
                DeviceName.Clear();
                DeviceMName.Clear();
                MouseFeatureReportLength.Clear();
                KeyBoardFeatureReportLength.Clear();
                //--------------------------------------------------------------------------------------
                ArrayList MouseDevicelist = new ArrayList();
                ArrayList KeyBoarddevicelist = new ArrayList();
                //依字串搜尋結果存取路徑-----------------------------------------------------------------
                for (int i = 0; DevicePathList.Count > i; i++)
                {
                    // Interface 0, or a pid_7500 path, counts as the mouse. Everything else stays
                    // in DevicePathList as a keyboard candidate.
                    if (DevicePathList[i].ToString().Contains("mi_00") || (DevicePathList[i].ToString().Contains("pid_7500")))
                    {
                        MouseDevicelist.Add(DevicePathList[i]);
                        // Removing the mouse path leaves DevicePathList holding only keyboard
                        // candidates, and i-- re-checks the entry that shifted into slot i.
                        DevicePathList.RemoveAt(i);
                        i--;
                    }
                }
                //讀取Mouse Device的資訊-----------------------------------------

                for (int i = 0; MouseDevicelist.Count > i; i++)
                {
                    // FunctionNum 1 also appends the device's names, so one call per mouse adds
                    // one entry to every per-mouse list. VID, PID and version are stored as four
                    // uppercase hex digits; for example, a VendorID of 0x1A2B becomes "1A2B".
                    Define.CompareDevice = GetDevice(MouseDevicelist[i], 1);
                    DeviceVID.Add(String.Format("{0:X4}", Define.CompareDevice.VendorID));//VID
                    DevicePID.Add(String.Format("{0:X4}", Define.CompareDevice.ProductID));//PID
                    DeviceSN.Add(String.Format("{0:X4}", Define.CompareDevice.VersionNumber));//SN
                    MouseFeatureReportLength.Add(OpenCapabilities.FeatureReportByteLength);//MouseFeatureReportLength
                }
                //依PID,VID配對MouseDevicelist和str兩個陣列相符的元素
                int ArrayIndex = 0;
                // ArrayIndex walks the mouse entries in order and moves on once a mouse has its
                // keyboard entry, real or blank. The pairing relies on DevicePathList keeping the
                // same device order as MouseDevicelist.
                for (int j = 0; DevicePathList.Count > j && MouseDevicelist.Count > ArrayIndex; j++)
                {
                    // The stored uppercase VID and PID are lowered before matching against the
                    // path; for example, "1A2B" is looked for as "1a2b".
                    if ((DevicePathList[j].ToString().Contains(DeviceVID[ArrayIndex].ToString().ToLower())) && (DevicePathList[j].ToString().Contains(DevicePID[ArrayIndex].ToString().ToLower())))
                    {
                        // Other collections of the same mouse are skipped.
                        if (DevicePathList[j].ToString().Contains("mi_01&col03"))
                        {
                            // GetDevice with 2 reads this collection's length into
                            // OpenCapabilities and closes the handle.
                            KeyBoarddevicelist.Add(DevicePathList[j]);
                            Define.CompareDevice = GetDevice(DevicePathList[j], 2);
                            KeyBoardFeatureReportLength.Add(OpenCapabilities.FeatureReportByteLength);
                            ArrayIndex++;
                        }
                    }
                    else
                    {
                        // A path from a different device means the current mouse has no keyboard
                        // collection. That mouse gets blank entries, and j-- keeps this path so it
                        // can be compared with the next mouse.
                        KeyBoarddevicelist.Add("");
                        KeyBoardFeatureReportLength.Add("");
                        j--;//避免讀KeyBoard依PID,VID配對MouseDevicelist和str兩個陣列沒對齊的部分
                        ArrayIndex++;
                    }
                }
                //補足KeyBoarddevicelist數量少於MouseDevicelist的部分
                if (KeyBoarddevicelist.Count != MouseDevicelist.Count)
                {
                    // Mice still unmatched when the paths ran out get blank entries. For example,
                    // 3 mice and 1 keyboard entry give Count = 2.
                    int Count = MouseDevicelist.Count - KeyBoarddevicelist.Count;
                    for (int j = 0; j < Count; j++)
                    {
                        KeyBoarddevicelist.Add("");
                        KeyBoardFeatureReportLength.Add("");
                    }
                    if (KeyBoarddevicelist.Count == 0)//Kbd index全部都不正確時
                    {
                        for (int j = 0; MouseDevicelist.Count > j; j++)
                        {
                            KeyBoarddevicelist.Add("");
                            KeyBoardFeatureReportLength.Add("");
                        }
                    }
                }
                //依ShareCode字串刪除不符合版本號碼的Device-----------------------
                for (int i = 0; MouseDevicelist.Count > i; i++)
                {
                    // A mouse stays only if its version string exactly equals an SNAry entry.
                    // Otherwise index i is removed from every parallel list, including the name
                    // lists GetDevice filled and the padded keyboard lists, so all returned lists
                    // keep the same length.
                    for (int j = 0; ShareCode.SNAry.Length > j; j++)
                    {
                        if (DeviceSN[i].ToString() == (ShareCode.SNAry[j]))
                            break;
                        if (j + 1 == (ShareCode.SNAry.Length))
                        {
                            MouseDevicelist.RemoveAt(i);
                            DeviceName.RemoveAt(i);
                            DeviceMName.RemoveAt(i);
                            DeviceVID.RemoveAt(i);
                            DevicePID.RemoveAt(i);
                            DeviceSN.RemoveAt(i);
                            MouseFeatureReportLength.RemoveAt(i);
                            KeyBoardFeatureReportLength.RemoveAt(i);
                            if (KeyBoarddevicelist.Count != 0)//MouseDevicelist不执行下列或会出异常
                                KeyBoarddevicelist.RemoveAt(i);
                            // Steps back so the entry that moved into slot i is checked next.
                            i--;
                            break;
                        }
                    }
                }
                // The result is ordered by index: 0 mouse paths, 1 keyboard paths, 2 and 3 their
                // feature report lengths, 4 and 5 the two name lists, 6 VID, 7 PID, 8 version.
                // Every list after the first two is a static list itself, so the next call clears
                // and refills it.
                return new ArrayList[] { MouseDevicelist, KeyBoarddevicelist, MouseFeatureReportLength, KeyBoardFeatureReportLength, DeviceName, DeviceMName, DeviceVID, DevicePID, DeviceSN, };
            }
        }
         //-------------------------------------------------------------------------------------------
        internal static string GetDevicePath(IntPtr hInfoSet, ref NativeMethods.DeviceInterfaceData oInterface)
        {
            // Uses a two-call pattern. The first call passes no buffer and only reports
            // RequiredSize, returning false. The second call fills oDetail using that size. If the
            // first call succeeds or the second one fails, the method returns null.
            uint RequiredSize = 0;
            NativeMethods.DeviceInterfaceDetailData oDetail = new NativeMethods.DeviceInterfaceDetailData();

            // step one: fill the structure's size parameter
            if (IntPtr.Size == 4) // for 32 bit systems
                oDetail.Size = 5; // 4 + sizeof(TCHAR) for C# Unicode defaults to 5
            else if (IntPtr.Size == 8) // for 64 bit operating systems
                oDetail.Size = 8; // (4 + sizeof(TCHAR)) but structure alignment/padding in 64 bit environment sets this to 8? Got this figure through trial and error, not sure if 7 is better because 4 + 2 (2 unicode chars = 4 bytes) would be optimal but doesn't seem to work.

            // step two: get the necessary buffer size
            if (!NativeMethods.SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, IntPtr.Zero, 0, ref RequiredSize, IntPtr.Zero))
            {
                // step three: fill the buffer using the size from step two
                if (NativeMethods.SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, ref oDetail, RequiredSize, ref RequiredSize, IntPtr.Zero))
                {
                    return oDetail.DevicePath;
                }
            }
            return null;
        }
        //---------------------------------------------------------------
        internal static NativeMethods.HIDD_ATTRIBUTES GetDevice(Object DevicePath, int FunctionNum)
        {
            // Attributes is a shared field reset on each call. An empty path returns a zeroed
            // struct and leaves OpenHIDHandle and OpenCapabilities as they were.
            Attributes = new NativeMethods.HIDD_ATTRIBUTES();
            if (DevicePath.ToString().Length > 0)
            {
                //device path is not blank and contains device path of a hid device 
                OpenHIDHandle = NativeMethods.CreateFile(DevicePath.ToString(),
                        0,
                        (NativeMethods.FILE_SHARE_READ | NativeMethods.FILE_SHARE_WRITE),
                        IntPtr.Zero,
                        NativeMethods.OPEN_EXISTING,  
                        (NativeMethods.GENERIC_READ | NativeMethods.GENERIC_WRITE),
                        IntPtr.Zero
                        );
                // HidD_GetAttributes expects Size to hold the structure's byte size.
                Attributes.Size = Marshal.SizeOf(Attributes);
                NativeMethods.HidD_GetAttributes(OpenHIDHandle, out Attributes);
                //-------------------------------------------------------------------
                switch (FunctionNum)
                {
                    // FunctionNum 0 reads capabilities and leaves the handle open in
                    // OpenHIDHandle. With 1, it also appends the results of Functions.GetPName and
                    // GetMName, then closes the handle. With 2, it reads capabilities and closes
                    // the handle. Any other value reads only the attributes and leaves the handle
                    // open.
                    case 0:
                        OpenCapabilities = new NativeMethods.HidCaps();//初始化
                        GetDeviceCapabilities(OpenHIDHandle);
                        break;
                    case 1:
                        OpenCapabilities = new NativeMethods.HidCaps();//初始化
                        GetDeviceCapabilities(OpenHIDHandle);
                        DeviceName.Add(Functions.GetPName());
                        DeviceMName.Add(Functions.GetMName());
                        Functions.CloseHandle(OpenHIDHandle);
                        break;
                    case 2:
                        OpenCapabilities = new NativeMethods.HidCaps();//初始化
                        GetDeviceCapabilities(OpenHIDHandle);
                        Functions.CloseHandle(OpenHIDHandle);
                        break;
                }
                
                //-------------------------------------------------------------------
                return Attributes;
            }
            //no existing
            return new NativeMethods.HIDD_ATTRIBUTES();
        }
        //-----------------------------------------------------
        internal static void GetDeviceCapabilities(IntPtr DeviceHandle)
        {
            // Works on the OpenHIDHandle field that GetDevice sets just before calling. If
            // CreateFile failed and returned -1, the capabilities stay as GetDevice reset them.
            PreparsedData = IntPtr.Zero;
            try
            {
                if ((int)OpenHIDHandle != -1)
                {
                    NativeMethods.HidD_GetPreparsedData(OpenHIDHandle, ref PreparsedData);
                    // HidP_GetCaps copies the capabilities into OpenCapabilities, so the preparsed
                    // data can be freed right after.
                    NativeMethods.HidP_GetCaps(PreparsedData, ref OpenCapabilities);
                    NativeMethods.HidD_FreePreparsedData(ref PreparsedData);
                }
            }
            catch(AccessViolationException )
            { }
        }
        //-----------------------------------------------------
        static void RemoveAtDevice(int Address)
        {
            // Removes one index from DevicePathList and the per-device lists together, keeping
            // them aligned.
            DevicePathList.RemoveAt(Address);
            DeviceName.RemoveAt(Address);
            DeviceMName.RemoveAt(Address);
            DeviceVID.RemoveAt(Address);
            DevicePID.RemoveAt(Address);
            DeviceSN.RemoveAt(Address);
        }
    }

}
