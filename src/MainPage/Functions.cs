/*
 * Static helpers for talking to a HID device and for the settings screen around it: they read the
 * device's name strings, send and read feature reports with retries, register and remove raw-input
 * listeners, map key codes to Language entries, convert DPI slider steps, and load macro names.
 * The device calls follow one pattern: open a handle through HIDFunction.GetDevice, act on
 * HIDFunction.OpenHIDHandle, wait with DelayTime, then close the handle. The macro readers fill a
 * profile buffer from StoredMacro and mirror it into a per-button buffer from ActiveMacro before
 * decoding the name. State lives in static fields (string buffer, stopwatch, last result), so
 * every caller shares it.
 */
namespace MainPage {
    internal class Functions {
        /// <summary>
        /// Outcome of the most recent HidD_SetFeature call. It is shared by SetFeature and
        /// HIDSetFeature, and SetFeature's retry loop reads it to decide whether to try again.
        /// </summary>
        private static bool result;
        /// <summary>
        /// Slider-step-to-value table for A95PathDPIValue and A95PathSliderValue. It has 57
        /// ascending entries covering 1 to 63, with 6, 15, 24, 34, 46 and 54 absent. The array
        /// index plus one is the slider step.
        /// </summary>
        private static readonly byte[] DpiSteps = new byte[]{
            1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 12, 13, 14, 16, 17, 18, 19, 20, 21, 22,
            23, 25, 26, 27, 28, 29, 30, 31, 32, 33, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44,
            45, 47, 48, 49, 50, 51, 52, 53, 55, 56, 57, 58, 59, 60, 61, 62, 63};
        internal static string GetMName() {
            // A fresh zeroed buffer of the same size means bytes left from an earlier, longer
            // string cannot leak into this one.
            Pstr = new byte[Pstr.Length];
            // The 127-byte buffer and the `length` field must stay the same size, because the
            // native call is told the buffer holds `length` bytes.
            NativeMethods.HidD_GetManufacturerString(HIDFunction.OpenHIDHandle, Pstr, length);
            return ReadDeviceString();
        }
        internal static string GetPName() {
            Pstr = new byte[Pstr.Length];
            NativeMethods.HidD_GetProductString(HIDFunction.OpenHIDHandle, Pstr, length);
            return ReadDeviceString();
        }
        /// <summary>
        /// Decodes Pstr into ShowPStr by taking every non-zero byte except the last one and
        /// decoding each byte on its own. For a UTF-16LE device string such as bytes 'A',0,'B',0
        /// the zero bytes are skipped, giving "AB". Characters whose second byte is non-zero lose
        /// that byte.
        /// </summary>
        private static string ReadDeviceString() {
            ShowPStr = string.Empty;
            for (int index = 0; index < Pstr.Length - 1; index++) {
                if (Pstr[index] != 0) {
                    ShowPStr += System.Text.Encoding.GetEncoding("BIG5").GetString(Pstr, index, 1);
                }
            }
            // An empty result, or one equal to this specific two-character value, is treated as
            // having no usable name. The caller then gets Define.BasicMouse instead.
            if (ShowPStr.Length > 0 && ShowPStr.CompareTo("\t\u0004") != 0) {
                return ShowPStr;
            }
            return Define.BasicMouse;
        }
        /// <summary>
        /// Busy-waits the calling thread for Delay milliseconds. Stop followed by Start does not
        /// reset the stopwatch, so elapsed time keeps accumulating and the target is taken relative
        /// to it. For example, with 1200 ms already elapsed and Delay 300, the loop spins until
        /// ElapsedMilliseconds reaches 1500. A Delay of zero or less returns at once.
        /// </summary>
        internal static void DelayTime(long Delay) {
            WatchTemp = 0L;
            WatchTime.Stop();
            WatchTime.Start();
            WatchTemp = WatchTime.ElapsedMilliseconds;
            WatchTemp += Delay;
            do {
            } while (WatchTemp > WatchTime.ElapsedMilliseconds);
        }
        /// <summary>
        /// Polls the update DLL for progress first and error code second. It returns them as
        /// {errorCode, progress} and also keeps the progress in ProgressValue for other readers.
        /// </summary>
        internal static int[] SONIXISP() {
            ProgressValue = NativeMethods.SnxISP_GetISPProcessPos();
            int errorCode = NativeMethods.SnxISP_GetLastErrorCode();
            return new int[]{errorCode, ProgressValue};
        }
        /// <summary>
        /// Adds the System attribute to the update DLL at ISPDLL when that file exists. I/O or
        /// permission failures derive from SystemException and are swallowed, so a missing folder
        /// or locked file is silently ignored.
        /// </summary>
        internal static void ISPDLLLoad() {
            try {
                if (System.IO.File.Exists(ISPDLL)) {
                    System.IO.File.SetAttributes(ISPDLL, System.IO.File.GetAttributes(ISPDLL) | System.IO.FileAttributes.System);
                }
            } catch (System.SystemException) {
            }
        }
        /// <summary>
        /// Sends one feature report and makes up to five attempts. Each attempt reopens the device,
        /// sends the report, waits Define.CommandDelay and closes the handle, and the loop stops at
        /// the first success. An empty DevicePath returns false without touching the device.
        /// </summary>
        internal static bool SetFeature(byte[] SFBuffer, object DevicePath, uint Length) {
            int attempt = 0;
            if (DevicePath.ToString().Length > 0) {
                do {
                    HIDFunction.GetDevice(DevicePath, -1);
                    result = NativeMethods.HidD_SetFeature(HIDFunction.OpenHIDHandle, SFBuffer, Length);
                    DelayTime(Define.CommandDelay);
                    CloseHandle(HIDFunction.OpenHIDHandle);
                    attempt++;
                } while (attempt != 5 && !result);
                return result;
            }
            return false;
        }
        /// <summary>
        /// Sends a command on DevicePath and reads the reply back from HIDDevicePath with report ID
        /// ReturnID. It repeats up to five times until response[Checkbyte] equals 176. The last
        /// response is returned whether or not that byte matched, so callers must check it
        /// themselves. An empty DevicePath returns a zero-filled array of Length bytes.
        /// </summary>
        internal static byte[] HIDSetFeature(byte[] SFBuffer, object DevicePath, object HIDDevicePath, int ReturnLength, byte ReturnID, int Checkbyte, uint Length) {
            int attempt = 0;
            byte[] response = new byte[(int)Length];
            if (DevicePath.ToString().Length > 0) {
                do {
                    attempt++;
                    HIDFunction.GetDevice(DevicePath, -1);
                    result = NativeMethods.HidD_SetFeature(HIDFunction.OpenHIDHandle, SFBuffer, Length);
                    // Unlike SetFeature, this closes the handle before waiting. The fixed 300 ms
                    // pause gives the device time before GetFeature opens a new handle to read the
                    // reply.
                    CloseHandle(HIDFunction.OpenHIDHandle);
                    DelayTime(300L);
                    response = GetFeature(ReturnID, HIDDevicePath, ReturnLength);
                } while (attempt != 5 && response[Checkbyte] != 176);
            }
            return response;
        }
        /// <summary>
        /// Reads a feature report of ByteLength bytes, with report[0] set to the report ID as
        /// HidD_GetFeature expects. On a failed read byte 0 is overwritten with 255. An empty path
        /// or a zero length returns the single-byte array {255} instead, so callers can test byte 0
        /// for 255 in every failure case.
        /// </summary>
        internal static byte[] GetFeature(byte ID, object DevicePath, int ByteLength) {
            if (DevicePath.ToString().Length > 0) {
                HIDFunction.GetDevice(DevicePath, -1);
                byte[] report = new byte[ByteLength];
                if (report.Length != 0) {
                    report[0] = ID;
                    bool success = NativeMethods.HidD_GetFeature(HIDFunction.OpenHIDHandle, report, (uint)ByteLength);
                    DelayTime(Define.CommandDelay);
                    CloseHandle(HIDFunction.OpenHIDHandle);
                    if (!success) {
                        report[0] = 255;
                    }
                    return report;
                }
            }
            return new byte[]{255};
        }
        /// <summary>
        /// Thin wrapper so the device methods close HIDFunction.OpenHIDHandle after every exchange.
        /// </summary>
        internal static void CloseHandle(System.IntPtr Handle) {
            NativeMethods.CloseHandle(Handle);
        }
        /// <summary>
        /// Makes a single RegisterRawInputDevices call with three entries. The two usage-page-1
        /// entries have flag 1 and a null target, which removes them. The usage-page-8 entry has
        /// flag 256 and Handle as its target, so it stays registered to that window. A failed call
        /// throws Win32Exception with the last Win32 error.
        /// </summary>
        internal static unsafe void unRegRawInput2(System.IntPtr Handle) {
            RawHIDInput.RAWINPUTDEV[] devices = new RawHIDInput.RAWINPUTDEV[3];
            devices[0].usUsagePage = 1;
            devices[0].usUsage = 2;
            devices[0].dwFlags = 1u;
            // A null target is required for the removal entries; RegisterRawInputDevices rejects a
            // remove request that names a window.
            devices[0].hwndTarget = System.IntPtr.Zero;
            devices[1].usUsagePage = 1;
            devices[1].usUsage = 6;
            devices[1].dwFlags = 1u;
            devices[1].hwndTarget = System.IntPtr.Zero;
            devices[2].usUsagePage = 8;
            devices[2].usUsage = 75;
            devices[2].dwFlags = 256u;
            devices[2].hwndTarget = Handle;
            if (!NativeMethods.RegisterRawInputDevices(devices, 3u, (uint)sizeof(RawHIDInput.RAWINPUTDEV))) {
                throw new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error(), "ListeningWindow::RegisterRawInputDevices");
            }
        }
        /// <summary>
        /// Removes only the usage-page-8 registration, using flag 1 with a null target. Failure
        /// throws Win32Exception. The Handle argument is not used for the removal.
        /// </summary>
        internal static unsafe void unRegRawInput(System.IntPtr Handle) {
            RawHIDInput.RAWINPUTDEV[] devices = new RawHIDInput.RAWINPUTDEV[1];
            devices[0].usUsagePage = 8;
            devices[0].usUsage = 75;
            devices[0].dwFlags = 1u;
            devices[0].hwndTarget = System.IntPtr.Zero;
            if (!NativeMethods.RegisterRawInputDevices(devices, 1u, (uint)sizeof(RawHIDInput.RAWINPUTDEV))) {
                throw new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error(), "ListeningWindow::RegisterRawInputDevices");
            }
        }
        /// <summary>
        /// Registers the usage-page-8 device to the window Handle. Win32Exception derives from
        /// SystemException, so a failed registration is caught below and the method returns without
        /// any sign of the failure.
        /// </summary>
        internal static unsafe void RegRawInput(System.IntPtr Handle) {
            try {
                RawHIDInput.RAWINPUTDEV[] devices = new RawHIDInput.RAWINPUTDEV[1];
                devices[0].usUsagePage = 8;
                devices[0].usUsage = 75;
                devices[0].dwFlags = 256u;
                devices[0].hwndTarget = Handle;
                if (!NativeMethods.RegisterRawInputDevices(devices, 1u, (uint)sizeof(RawHIDInput.RAWINPUTDEV))) {
                    throw new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error(), "ListeningWindow::RegisterRawInputDevices");
                }
            } catch (System.SystemException) {
            }
        }
        /// <summary>
        /// Registers all three entries to the window Handle with flag 256, as the counterpart of
        /// unRegRawInput2. Unlike RegRawInput, a failure here propagates as Win32Exception.
        /// </summary>
        internal static unsafe void RegRawInput2(System.IntPtr Handle) {
            RawHIDInput.RAWINPUTDEV[] devices = new RawHIDInput.RAWINPUTDEV[3];
            devices[0].usUsagePage = 1;
            devices[0].usUsage = 2;
            devices[0].dwFlags = 256u;
            devices[0].hwndTarget = Handle;
            devices[1].usUsagePage = 1;
            devices[1].usUsage = 6;
            devices[1].dwFlags = 256u;
            devices[1].hwndTarget = Handle;
            devices[2].usUsagePage = 8;
            devices[2].usUsage = 75;
            devices[2].dwFlags = 256u;
            devices[2].hwndTarget = Handle;
            if (!NativeMethods.RegisterRawInputDevices(devices, 3u, (uint)sizeof(RawHIDInput.RAWINPUTDEV))) {
                throw new System.ComponentModel.Win32Exception(System.Runtime.InteropServices.Marshal.GetLastWin32Error(), "ListeningWindow::RegisterRawInputDevices");
            }
        }
        /// <summary>
        /// Maps a virtual key code to a two-element Language entry. Code1 separates the two
        /// variants of codes 16 and 255. Code2 picks among up to four variants of codes 16, 17, 18,
        /// 44 and 91. Code3 is read only for 243 and 244. Any code or sub-code without an entry
        /// yields new string[2], whose elements are both null, so callers must handle null strings.
        /// </summary>
        internal static string[] ReturnKeyboardHScanCode(int VirtualKeyCode, int Code1, int Code2, int Code3) {
            switch (VirtualKeyCode) {
            case 8:
                return Language.B2A;
            case 9:
                return Language.B2B;
            case 12:
                return Language.B67;
            case 13:
                return Language.B28;
            case 16:
                if (Code1 == 42) {
                    if (Code2 == 0) {
                        return Language.BE1;
                    }
                    if (Code2 == 1) {
                        return Language.BE11;
                    }
                } else if (Code1 == 54) {
                    if (Code2 == 0) {
                        return Language.BE5;
                    }
                    if (Code2 == 1) {
                        return Language.BE51;
                    }
                }
                // Reached when Code1 is neither 42 nor 54, or when Code2 is not 0 or 1.
                return new string[2];
            case 17:
                if (Code2 == 0) {
                    return Language.BE0;
                }
                if (Code2 == 1) {
                    return Language.BE01;
                }
                if (Code2 == 2) {
                    return Language.BE4;
                }
                if (Code2 == 3) {
                    return Language.BE41;
                }
                return new string[2];
            case 18:
                if (Code2 == 0) {
                    return Language.BE2;
                }
                if (Code2 == 1) {
                    return Language.BE21;
                }
                if (Code2 == 2) {
                    return Language.BE6;
                }
                if (Code2 == 3) {
                    return Language.BE61;
                }
                return new string[2];
            case 20:
                return Language.B39;
            case 27:
                return Language.B29;
            case 32:
                return Language.B2C;
            case 33:
                return Language.B4B;
            case 34:
                return Language.B4E;
            case 35:
                return Language.B4D;
            case 36:
                return Language.B4A;
            case 37:
                return Language.B50;
            case 38:
                return Language.B52;
            case 39:
                return Language.B4F;
            case 40:
                return Language.B51;
            case 44:
                if (Code2 == 2) {
                    return Language.B46;
                }
                if (Code2 == 3) {
                    return Language.B461;
                }
                return new string[2];
            case 45:
                return Language.B49;
            case 46:
                return Language.B4C;
            case 48:
                return Language.B27;
            case 49:
                return Language.B1E;
            case 50:
                return Language.B1F;
            case 51:
                return Language.B20;
            case 52:
                return Language.B21;
            case 53:
                return Language.B22;
            case 54:
                return Language.B23;
            case 55:
                return Language.B24;
            case 56:
                return Language.B25;
            case 57:
                return Language.B26;
            case 65:
                return Language.B04;
            case 66:
                return Language.B05;
            case 67:
                return Language.B06;
            case 68:
                return Language.B07;
            case 69:
                return Language.B08;
            case 70:
                return Language.B09;
            case 71:
                return Language.B0A;
            case 72:
                return Language.B0B;
            case 73:
                return Language.B0C;
            case 74:
                return Language.B0D;
            case 75:
                return Language.B0E;
            case 76:
                return Language.B0F;
            case 77:
                return Language.B10;
            case 78:
                return Language.B11;
            case 79:
                return Language.B12;
            case 80:
                return Language.B13;
            case 81:
                return Language.B14;
            case 82:
                return Language.B15;
            case 83:
                return Language.B16;
            case 84:
                return Language.B17;
            case 85:
                return Language.B18;
            case 86:
                return Language.B19;
            case 87:
                return Language.B1A;
            case 88:
                return Language.B1B;
            case 89:
                // For the five Lan values listed here, the entries returned for 89 and 90 are
                // swapped relative to every other language.
                switch (Language.Lan) {
                case 1031:
                case 2055:
                case 3079:
                case 4103:
                case 5127:
                    return Language.B1D;
                default:
                    return Language.B1C;
                }
            case 90:
                switch (Language.Lan) {
                case 1031:
                case 2055:
                case 3079:
                case 4103:
                case 5127:
                    return Language.B1C;
                default:
                    return Language.B1D;
                }
            case 91:
                if (Code2 == 2) {
                    return Language.BE3;
                }
                if (Code2 == 3) {
                    return Language.BE31;
                }
                if (Code2 == 0) {
                    return Language.BE7;
                }
                if (Code2 == 1) {
                    return Language.BE71;
                }
                return new string[2];
            case 93:
                return Language.B65;
            case 96:
                return Language.B62;
            case 97:
                return Language.B59;
            case 98:
                return Language.B5A;
            case 99:
                return Language.B5B;
            case 100:
                return Language.B5C;
            case 101:
                return Language.B5D;
            case 102:
                return Language.B5E;
            case 103:
                return Language.B5F;
            case 104:
                return Language.B60;
            case 105:
                return Language.B61;
            case 106:
                return Language.B55;
            case 107:
                return Language.B57;
            case 109:
                return Language.B56;
            case 110:
                return Language.B63;
            case 111:
                return Language.B54;
            case 112:
                return Language.B3A;
            case 113:
                return Language.B3B;
            case 114:
                return Language.B3C;
            case 115:
                return Language.B3D;
            case 116:
                return Language.B3E;
            case 117:
                return Language.B3F;
            case 118:
                return Language.B40;
            case 119:
                return Language.B41;
            case 120:
                return Language.B42;
            case 121:
                return Language.B43;
            case 122:
                return Language.B44;
            case 123:
                return Language.B45;
            case 124:
                return Language.B68;
            case 125:
                return Language.B69;
            case 126:
                return Language.B6A;
            case 127:
                return Language.B6B;
            case 128:
                return Language.B6C;
            case 129:
                return Language.B6D;
            case 130:
                return Language.B6E;
            case 131:
                return Language.B6F;
            case 132:
                return Language.B70;
            case 133:
                return Language.B71;
            case 134:
                return Language.B72;
            case 135:
                return Language.B73;
            case 144:
                return Language.B53;
            case 145:
                return Language.B47;
            case 186:
                // When Lan is 1041, this code and several that follow (187, 192, 219–222, 226)
                // return different entries. Some of them, 220 and 226, return the empty pair.
                if (Language.Lan == 1041) {
                    return Language.B34;
                }
                return Language.B33;
            case 187:
                if (Language.Lan == 1041) {
                    return Language.B33;
                }
                return Language.B2E;
            case 188:
                return Language.B36;
            case 189:
                return Language.B2D;
            case 190:
                return Language.B37;
            case 191:
                return Language.B38;
            case 192:
                if (Language.Lan == 1041) {
                    return Language.B2F;
                }
                return Language.B35;
            case 219:
                if (Language.Lan == 1041) {
                    return Language.B30;
                }
                return Language.B2F;
            case 220:
                if (Language.Lan == 1041) {
                    return new string[2];
                }
                return Language.B31;
            case 221:
                if (Language.Lan == 1041) {
                    return Language.B31;
                }
                return Language.B30;
            case 222:
                if (Language.Lan == 1041) {
                    return Language.B2E;
                }
                return Language.B34;
            case 226:
                if (Language.Lan == 1041) {
                    return new string[2];
                }
                return Language.B64;
            case 243:
            case 244:
                if (Language.Lan == 1041) {
                    // When Code3 is 257 the B35 entry is returned unchanged. Otherwise its second
                    // element is parsed as hex, 128 is added, and the sum is formatted as
                    // uppercase hex with at least two digits. For example, "35" gives 0x35 + 0x80
                    // = 0xB5, so the result is "B5". A parsed value of 0x80 or more yields three
                    // digits.
                    if (Code3 == 257) {
                        return Language.B35;
                    }
                    return new string[]{Language.B35[0], string.Format("{0:X2}", System.Convert.ToInt16(Language.B35[1], 16) + 128)};
                }
                return new string[2];
            case 255:
                switch (Code1) {
                case 69:
                    return Language.B48;
                case 94:
                    return Language.B66;
                default:
                    return new string[2];
                }
            default:
                return new string[2];
            }
        }
        /// <summary>
        /// Shortens Data until its UTF-16 byte count is at most SmallerLength, removing one char
        /// from the end at a time, and then appends "...". The appended dots are not counted
        /// against the limit. For example, "ABCDEFG" with limit 10 is 14 bytes; trimming stops at
        /// "ABCDE" (10 bytes), so the result is "ABCDE...". Strings already within the limit come
        /// back unchanged, with no dots.
        /// </summary>
        internal static string SmallerString(string Data, int SmallerLength) {
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(Data);
            if (bytes.Length <= SmallerLength) {
                return Data;
            }
            while (bytes.Length > SmallerLength) {
                Data = Data.Remove(Data.Length - 1);
                bytes = System.Text.Encoding.Unicode.GetBytes(Data);
            }
            return Data + "...";
        }
        /// <summary>
        /// Sets Language.FontName on every listed control type inside the collection and descends
        /// into nested Grids. The match is on the exact runtime type name, so subclasses of these
        /// controls are skipped, and panels other than Grid are not entered. ComboBox and ListBox
        /// items must be ComboBoxItem or ListBoxItem instances, or the cast throws.
        /// </summary>
        internal static void SetControl(System.Windows.Controls.UIElementCollection Control) {
            for (int index = 0; Control.Count > index; index++) {
                string typeName = Control[index].GetType().Name;
                if (typeName == "Grid") {
                    SetControl(((System.Windows.Controls.Grid)Control[index]).Children);
                } else if (typeName == "ComboBox") {
                    System.Windows.Controls.ComboBox comboBox = (System.Windows.Controls.ComboBox)Control[index];
                    // The box itself and each of its items get the font, because the items are
                    // styled separately from the box.
                    comboBox.FontFamily = new System.Windows.Media.FontFamily(Language.FontName);
                    for (int item = 0; comboBox.Items.Count > item; item++) {
                        ((System.Windows.Controls.ComboBoxItem)comboBox.Items[item]).FontFamily = new System.Windows.Media.FontFamily(Language.FontName);
                    }
                } else if (typeName == "Label") {
                    ((System.Windows.Controls.Label)Control[index]).FontFamily = new System.Windows.Media.FontFamily(Language.FontName);
                } else if (typeName == "TextBlock") {
                    ((System.Windows.Controls.TextBlock)Control[index]).FontFamily = new System.Windows.Media.FontFamily(Language.FontName);
                } else if (typeName == "RadioButton") {
                    ((System.Windows.Controls.RadioButton)Control[index]).FontFamily = new System.Windows.Media.FontFamily(Language.FontName);
                } else if (typeName == "TextBox") {
                    ((System.Windows.Controls.TextBox)Control[index]).FontFamily = new System.Windows.Media.FontFamily(Language.FontName);
                } else if (typeName == "ListBox") {
                    System.Windows.Controls.ListBox listBox = (System.Windows.Controls.ListBox)Control[index];
                    // As with ComboBox, each ListBoxItem is set separately.
                    listBox.FontFamily = new System.Windows.Media.FontFamily(Language.FontName);
                    for (int item = 0; listBox.Items.Count > item; item++) {
                        ((System.Windows.Controls.ListBoxItem)listBox.Items[item]).FontFamily = new System.Windows.Media.FontFamily(Language.FontName);
                    }
                }
            }
        }
        /// <summary>
        /// Converts a slider position to a display string of 100 per step. The double is truncated,
        /// so 16.7 becomes step 16 and gives "1600". Steps outside 1–57 give "0".
        /// </summary>
        internal static string PathDPIValue(double Value) {
            int step = (int)Value;
            if (step >= 1 && step <= 57) {
                return (step * 100).ToString();
            }
            return "0";
        }
        /// <summary>
        /// Converts a slider step to its device value through DpiSteps. Step 6 gives DpiSteps[5],
        /// which is 7. Truncation applies first, and any step outside 1–57 falls back to 1.
        /// </summary>
        internal static byte A95PathDPIValue(double Value) {
            int step = (int)Value;
            if (step >= 1 && step <= DpiSteps.Length) {
                return DpiSteps[step - 1];
            }
            return 1;
        }
        /// <summary>
        /// Reverse of A95PathDPIValue: searches DpiSteps linearly for the value and returns its
        /// index plus one. A value of 7 gives step 6. A value missing from the table, such as 6 or
        /// 64, falls back to step 1, so only table values round-trip exactly.
        /// </summary>
        internal static byte A95PathSliderValue(double Value) {
            int register = (int)Value;
            for (int index = 0; DpiSteps.Length > index; index++) {
                if (DpiSteps[index] == register) {
                    return (byte)(index + 1);
                }
            }
            return 1;
        }
        internal static string[] VENTUSXRunApp(int profile, int key, bool Run) {
            return RunButtonApp("VENTUSX", profile, key, Run);
        }
        internal static string[] BLACKV2RunApp(int profile, int key, bool Run) {
            return RunButtonApp("BLACK V2", profile, key, Run);
        }
        internal static string[] VENTUSRunApp(int profile, int key, bool Run) {
            return RunButtonApp("VENTUS", profile, key, Run);
        }
        /// <summary>
        /// Reads the application path and display name bound to one button under HKCU for the given
        /// model subkey. For profile 2 and key 5 it reads the values "Profile2Button5App" and
        /// "Profile2Button5AppName". It returns {path, name}, with an empty string for any value
        /// that is absent. When Run is true and a path exists, the path is launched.
        /// </summary>
        private static string[] RunButtonApp(string model, int profile, int key, bool Run) {
            string modelPath = "Software\\Tt quariRa\\GAMING MOUSE\\" + model;
            // The subkey is created first if it is missing, so the read-only OpenSubKey that
            // follows does not return null.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(modelPath).Close();
            Microsoft.Win32.RegistryKey modelKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(modelPath);
            string valuePrefix = string.Concat(new object[]{"Profile", profile, "Button", key});
            string[] app = new string[]{"", ""};
            object appPath = modelKey.GetValue(valuePrefix + "App");
            if (appPath != null) {
                app[0] = appPath.ToString();
                try {
                    if (Run) {
                        System.Diagnostics.Process.Start(app[0]);
                    }
                } catch (System.SystemException) {
                }
            }
            object appName = modelKey.GetValue(valuePrefix + "AppName");
            if (appName != null) {
                app[1] = appName.ToString();
            }
            modelKey.Close();
            return app;
        }
        /// <summary>
        /// Returns {macro name, first stored byte as decimal text} for a button. The profile must
        /// be 0–4 and the button 0–7; anything else gives an empty pair. When stored[2] is zero the
        /// buffer is treated as not yet loaded and is fetched from the device. In either case the
        /// per-button buffer from ActiveMacro ends up holding the same bytes as the stored one.
        /// </summary>
        internal static string[] GetMacro(int NowProfile, int ButtonNum) {
            string[] macro = new string[]{"", ""};
            byte[] stored = StoredMacro(NowProfile, ButtonNum);
            if (stored == null || ButtonNum > 7) {
                return macro;
            }
            byte[] active = ActiveMacro(ButtonNum);
            if (stored[2] == 0) {
                // The fourth command byte is ButtonNum + NowProfile * 8, which is unique for
                // buttons 0–7. For example, profile 1 and button 3 give 11. The reply is a
                // 2053-byte report with ID 4, and checking byte 0 for 176 confirms it.
                byte[] response = HIDSetFeature(new byte[]{0, 196, 11, (byte)(ButtonNum + NowProfile * 8), 0}, Define.MouseDevice, Define.HIDDevice, 2053, 4, 0, 2053u);
                for (int index = 0; stored.Length > index; index++) {
                    // The macro bytes begin at offset 4 of the reply. Both buffers receive them,
                    // so the stored copy counts as loaded next time, provided byte 2 is non-zero.
                    stored[index] = response[index + 4];
                    active[index] = response[index + 4];
                }
            } else {
                for (int index = 0; stored.Length > index; index++) {
                    active[index] = stored[index];
                }
            }
            FillMacroName(stored, macro);
            return macro;
        }
        /// <summary>
        /// Variant of GetMacro that reads the macro from device memory one byte at a time. A buffer
        /// counts as not loaded only when both stored[2] and stored[6] are zero. Unlike GetMacro,
        /// button 8 is accepted here. An unknown profile or button gives an empty pair.
        /// </summary>
        internal static string[] V2GetMacro(int NowProfile, int ButtonNum) {
            string[] macro = new string[]{"", ""};
            byte[] stored = StoredMacro(NowProfile, ButtonNum);
            if (stored == null) {
                return macro;
            }
            byte[] active = ActiveMacro(ButtonNum);
            if (stored[2] == 0 && stored[6] == 0) {
                // Each profile spans 2816 bytes starting at 3328, and each button slot spans 48
                // bytes. For example, profile 1 and button 2 give 3328 + 2816 + 96 = 6240.
                int address = 3328 + NowProfile * 2816 + ButtonNum * 48;
                for (int offset = 0; 35 > offset; offset++) {
                    // The address is sent as a low byte at index 2 and a high byte at index 4. For
                    // example, 6240 is sent as 96 and 24. Each written address is followed by a
                    // 9-byte read whose byte 2 holds the data at that address.
                    SetFeature(new byte[]{0, 223, (byte)((address + offset) % 256), 0, (byte)((address + offset) / 256), 0, 0, 0, 0}, Define.MouseDevice, 9u);
                    byte[] response = GetFeature(0, Define.MouseDevice, 9);
                    // Only stored[5..39] is filled: the length byte and the 34 name bytes that
                    // FillMacroName reads. Bytes 0–4 are left as they were.
                    stored[offset + 5] = response[2];
                    active[offset + 5] = response[2];
                }
            } else {
                for (int index = 0; stored.Length > index; index++) {
                    active[index] = stored[index];
                }
            }
            FillMacroName(stored, macro);
            return macro;
        }
        /// <summary>
        /// Decodes the 34 bytes at stored[6..39] as UTF-16LE, which gives at most 17 characters.
        /// The text is then cut to stored[5] / 2 characters, capped at 17. For example, stored[5] =
        /// 10 keeps 5 characters. The stored buffer must be at least 40 bytes long.
        /// </summary>
        private static void FillMacroName(byte[] stored, string[] macro) {
            byte[] nameBytes = new byte[34];
            for (int index = 0; nameBytes.Length > index; index++) {
                nameBytes[index] = stored[6 + index];
            }
            macro[0] = System.Text.Encoding.Unicode.GetString(nameBytes).Remove(System.Math.Min(stored[5] / 2, nameBytes.Length / 2));
            macro[1] = stored[0].ToString();
        }
        /// <summary>
        /// Maps buttons 0–8 to the shared per-button working buffers. Any other value returns null,
        /// and copying into null would throw, so callers must pass a button in range.
        /// </summary>
        private static byte[] ActiveMacro(int button) {
            switch (button) {
            case 0:
                return EEPROM.EEPROMAddress.ProfileMacro1;
            case 1:
                return EEPROM.EEPROMAddress.ProfileMacro2;
            case 2:
                return EEPROM.EEPROMAddress.ProfileMacro3;
            case 3:
                return EEPROM.EEPROMAddress.ProfileMacro4;
            case 4:
                return EEPROM.EEPROMAddress.ProfileMacro5;
            case 5:
                return EEPROM.EEPROMAddress.ProfileMacro6;
            case 6:
                return EEPROM.EEPROMAddress.ProfileMacro7;
            case 7:
                return EEPROM.EEPROMAddress.ProfileMacro8;
            case 8:
                return EEPROM.EEPROMAddress.ProfileMacro9;
            default:
                return null;
            }
        }
        /// <summary>
        /// Maps profiles 0–4 and buttons 0–8 to their buffers in EEPROM.EEPROMAddress, returning
        /// null for anything else. It hands back the arrays themselves, so the macro readers'
        /// writes go straight into that shared state.
        /// </summary>
        private static byte[] StoredMacro(int profile, int button) {
            switch (profile) {
            case 0:
                switch (button) {
                case 0:
                    return EEPROM.EEPROMAddress.Profile1Macro1;
                case 1:
                    return EEPROM.EEPROMAddress.Profile1Macro2;
                case 2:
                    return EEPROM.EEPROMAddress.Profile1Macro3;
                case 3:
                    return EEPROM.EEPROMAddress.Profile1Macro4;
                case 4:
                    return EEPROM.EEPROMAddress.Profile1Macro5;
                case 5:
                    return EEPROM.EEPROMAddress.Profile1Macro6;
                case 6:
                    return EEPROM.EEPROMAddress.Profile1Macro7;
                case 7:
                    return EEPROM.EEPROMAddress.Profile1Macro8;
                case 8:
                    return EEPROM.EEPROMAddress.Profile1Macro9;
                }
                break;
            case 1:
                switch (button) {
                case 0:
                    return EEPROM.EEPROMAddress.Profile2Macro1;
                case 1:
                    return EEPROM.EEPROMAddress.Profile2Macro2;
                case 2:
                    return EEPROM.EEPROMAddress.Profile2Macro3;
                case 3:
                    return EEPROM.EEPROMAddress.Profile2Macro4;
                case 4:
                    return EEPROM.EEPROMAddress.Profile2Macro5;
                case 5:
                    return EEPROM.EEPROMAddress.Profile2Macro6;
                case 6:
                    return EEPROM.EEPROMAddress.Profile2Macro7;
                case 7:
                    return EEPROM.EEPROMAddress.Profile2Macro8;
                case 8:
                    return EEPROM.EEPROMAddress.Profile2Macro9;
                }
                break;
            case 2:
                switch (button) {
                case 0:
                    return EEPROM.EEPROMAddress.Profile3Macro1;
                case 1:
                    return EEPROM.EEPROMAddress.Profile3Macro2;
                case 2:
                    return EEPROM.EEPROMAddress.Profile3Macro3;
                case 3:
                    return EEPROM.EEPROMAddress.Profile3Macro4;
                case 4:
                    return EEPROM.EEPROMAddress.Profile3Macro5;
                case 5:
                    return EEPROM.EEPROMAddress.Profile3Macro6;
                case 6:
                    return EEPROM.EEPROMAddress.Profile3Macro7;
                case 7:
                    return EEPROM.EEPROMAddress.Profile3Macro8;
                case 8:
                    return EEPROM.EEPROMAddress.Profile3Macro9;
                }
                break;
            case 3:
                switch (button) {
                case 0:
                    return EEPROM.EEPROMAddress.Profile4Macro1;
                case 1:
                    return EEPROM.EEPROMAddress.Profile4Macro2;
                case 2:
                    return EEPROM.EEPROMAddress.Profile4Macro3;
                case 3:
                    return EEPROM.EEPROMAddress.Profile4Macro4;
                case 4:
                    return EEPROM.EEPROMAddress.Profile4Macro5;
                case 5:
                    return EEPROM.EEPROMAddress.Profile4Macro6;
                case 6:
                    return EEPROM.EEPROMAddress.Profile4Macro7;
                case 7:
                    return EEPROM.EEPROMAddress.Profile4Macro8;
                case 8:
                    return EEPROM.EEPROMAddress.Profile4Macro9;
                }
                break;
            case 4:
                switch (button) {
                case 0:
                    return EEPROM.EEPROMAddress.Profile5Macro1;
                case 1:
                    return EEPROM.EEPROMAddress.Profile5Macro2;
                case 2:
                    return EEPROM.EEPROMAddress.Profile5Macro3;
                case 3:
                    return EEPROM.EEPROMAddress.Profile5Macro4;
                case 4:
                    return EEPROM.EEPROMAddress.Profile5Macro5;
                case 5:
                    return EEPROM.EEPROMAddress.Profile5Macro6;
                case 6:
                    return EEPROM.EEPROMAddress.Profile5Macro7;
                case 7:
                    return EEPROM.EEPROMAddress.Profile5Macro8;
                case 8:
                    return EEPROM.EEPROMAddress.Profile5Macro9;
                }
                break;
            }
            return null;
        }
        /// <summary>
        /// DelayTime's target time in stopwatch milliseconds. The stopwatch itself keeps running
        /// across calls, so elapsed time only grows.
        /// </summary>
        private static long WatchTemp = 0L;
        private static System.Diagnostics.Stopwatch WatchTime = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Shared receive buffer for GetMName and GetPName. Its size must match `length`, and it is
        /// replaced with a zeroed array before each read.
        /// </summary>
        private static byte[] Pstr = new byte[127];
        /// <summary>
        /// Working string built by ReadDeviceString and reset at the start of each call.
        /// </summary>
        private static string ShowPStr = "";
        private static uint length = 127u;
        internal static int MDataADD = 2;
        internal static int SDataADD = 2;
        internal static int MWriteH = 4;
        internal static int MReadL = 2;
        internal static int MRWRD = 3;
        internal static int CreateCount = 0;
        internal static int MainVersion = 0;
        internal static int FlashLEDTIMES = 0;
        /// <summary>
        /// Last progress position read by SONIXISP.
        /// </summary>
        internal static int ProgressValue = 0;
        internal static int EvvezoUpdateStatus = 0;
        internal static System.IntPtr DLLHandle = System.IntPtr.Zero;
        internal static System.IntPtr GetDLLProHandle = System.IntPtr.Zero;
        /// <summary>
        /// Location of the update DLL that ISPDLLLoad marks with the System attribute, built from
        /// the user's Personal folder.
        /// </summary>
        internal static string ISPDLL = string.Concat(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "\\Tt quariRa\\Update.DLL");
        internal static bool PlugDevice = false;
    }
}
