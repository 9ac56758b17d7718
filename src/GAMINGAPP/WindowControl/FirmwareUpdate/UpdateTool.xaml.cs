/*
 * Runs the firmware update as a chain of DispatcherTimer ticks on the UI thread, driven by Windows
 * device-change notifications. On load, the window hooks its message loop and starts a one-shot 2
 * s scan, and each device change re-arms that scan. For a "3501" device the scan checks the
 * version and may send a command and start the write timer; for a "3500" device it starts the
 * write timer directly. The write timer sends one checksummed 2048-byte block per step. A 1 s
 * status timer confirms each block through the shared CheckCMDOK flag and FwUpdateStatus index
 * before the next block is sent.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;


namespace GAMINGAPP.WindowControl.FirmwareUpdate
{
    /// <summary>
    /// Interaction logic for UpdateTool.xaml
    /// </summary>
    public partial class UpdateTool : Window
    {
        #region Property

        /// <summary>
        /// variable
        /// </summary>
        byte FwUpdateStatus;
        /// <summary>
        /// Set only after the last block is confirmed. On close it decides whether status 2 or 3 is
        /// broadcast.
        /// </summary>
        bool updateSuccess;
        /// <summary>
        /// Result of the last scan, replaced only by ListDevice. Entry 8 is compared with "3500"
        /// and "3501". Entry 1 is the target for block writes, and entry 0 is the target for 9-byte
        /// commands and status reads.
        /// </summary>
        System.Collections.ArrayList[] Device;
        int beforeCount;
        /// <summary>
        /// Set in Window_Loaded. SendMessage broadcasts with this id, so it must be set before any
        /// status is sent.
        /// </summary>
        uint FwUpdateMessage;
        /// <summary>
        /// Counts exceptions caught by the outer handler in UpdateFirmwareTimer_Tick. Reset
        /// whenever ListDevice starts an update.
        /// </summary>
        int ErrorCount = 0;
        Point WindowMouseXY = new Point(0, 0);
        /// <summary>
        /// White is used with the hover image. NormalColor matches the labels' XAML grey and is
        /// restored when the pointer leaves.
        /// </summary>
        SolidColorBrush HoverColor = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        SolidColorBrush NormalColor = new SolidColorBrush(Color.FromRgb(95, 95, 95));
        /// <summary>
        /// Timer
        /// </summary>
        System.Windows.Threading.DispatcherTimer UpdateFirmwareTimer = new System.Windows.Threading.DispatcherTimer();
        System.Windows.Threading.DispatcherTimer GetCommandStatus = new System.Windows.Threading.DispatcherTimer();
        System.Windows.Threading.DispatcherTimer StartListDevice = new System.Windows.Threading.DispatcherTimer();
        byte[] databuffer = new byte[6];
        /// <summary>
        /// Gate between the two timers. The write timer sends only while this is true. It is
        /// cleared after each send and set again by the status timer once the block is confirmed,
        /// retried or the transfer is over.
        /// </summary>
        bool CheckCMDOK = true;

        string LatestVersionText = "Your firmware has already been the latest\nversion, we will periodically provide new\nupdates to ensure your gaming\nexperience is optimized.";
        string UpdatingText = "Update";
        string UpdateFailText = "Update fail";
        #endregion

        #region FormDefine

        /// <summary>
        /// Posts to HWND_BROADCAST (0xffff) without waiting. Status is 1 when a "3500" update
        /// starts, 2 when the firmware is current or the update succeeded, and 3 when closing
        /// without success.
        /// </summary>
        private void SendMessage(int status)
        {
            MainPage.NativeMethods.PostMessage((IntPtr)0xffff, (int)FwUpdateMessage, 0x310128DA, status);
        }

        /// <summary>
        /// 537 is WM_DEVICECHANGE and 7 is DBT_DEVNODES_CHANGED, so any device change re-arms the 2
        /// s scan. A scan that is already pending is not restarted. handled stays false, so WPF
        /// still processes every message.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {

            if (Msg == 537)
            {
                if (wParam.ToInt32() == 7)
                {
                    if (!StartListDevice.IsEnabled)
                    {
                        StartListDevice.Start();
                    }
                }
            }
            return IntPtr.Zero;
        }

        public UpdateTool()
        {
            InitializeComponent();

            StartListDevice.Interval = new TimeSpan(0, 0, 0, 2, 0);
            StartListDevice.Tick += StartListDevice_Tick;

            // 500 ms only until the first block is sent; after that the tick sets 1 ms, and the 1
            // s status check sets the pace.
            UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 500);
            UpdateFirmwareTimer.Tick += UpdateFirmwareTimer_Tick;
            GetCommandStatus.Interval = new TimeSpan(0, 0, 0, 1, 0); //update: 1 sec
            GetCommandStatus.Tick += GetCommandStatus_Tick;
        }

        /// <summary>
        /// Does nothing when Device[1] is empty or entry 8 matches neither case, so the window
        /// waits for the next device change.
        /// </summary>
        void ListDevice()
        {

            Device = MainPage.HIDFunction.ListForHidDevice();
            if (Device[1].Count > 0 && Device[8][0].ToString() == "3501")
            {
                // Command 08 is sent and the reply read up to five times, 100 ms apart, stopping
                // once reply byte 1 is 0xB0. If all five replies differ, nothing below runs.
                byte[] dataResult;
                int i = 0;
                // 檢查EEPROM是否boot區了
                do
                {
                    i++;
                    MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x08, 0x00 }, Device[0][0], 9);
                    MainPage.Functions.DelayTime(100);
                    dataResult = MainPage.Functions.GetFeature(0, Device[0][0], 9);
                    MainPage.Functions.DelayTime(100);

                } while (i != 5 && dataResult[1] != 0xb0);   //檢查五次 還不是boot或restart 回應錯誤

                if (dataResult[1] == 0xb0)
                {

                    // Reply byte 4 decides the outcome: 20 or lower starts the update, while 21 or
                    // higher broadcasts 2 and exits.
                    if (dataResult[4] < 21)
                    {
                        ErrorCount = 0;
                        MessageT.Text = UpdatingText;


                        Progress.Visibility = Visibility.Visible;

                        // Device is left unchanged here, so the write timer, which acts only on
                        // "3500", idles until a later scan replaces Device.
                        MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x05, 0x00, 0x00 }, Device[0][0], 9);

                        FwUpdateStatus = 0;
                        Progress.Value = 0;
                        UpdateFirmwareTimer.Start();

                        Start_Update.Visibility = Visibility.Hidden;
                        Close.Visibility = Visibility.Hidden;

                    }
                    else
                    {
                        SendMessage(2);
                        MessageT.Text = LatestVersionText;


                        Progress.Visibility = Visibility.Hidden;
                        Start_Update.Visibility = Visibility.Visible;
                        Close.Visibility = Visibility.Visible;
                        Application.Current.Shutdown();
                    }
                }
            }
            else if (Device[1].Count > 0 && Device[8][0].ToString() == "3500")
            {
                // The "3500" case writes at once without a version check.
                ErrorCount = 0;
                MessageT.Text = UpdatingText;

                Progress.Visibility = Visibility.Visible;

                Start_Update.Visibility = Visibility.Hidden;
                Close.Visibility = Visibility.Hidden;

                FwUpdateStatus = 0;
                Progress.Value = 0;

                SendMessage(1);
                MainPage.Functions.DelayTime(100);
                UpdateFirmwareTimer.Start();

            }
        }

        #endregion

        #region TIMER
        private void StartListDevice_Tick(object sender, EventArgs e)
        {
            // Stopping here makes every start of this timer produce exactly one scan.
            ListDevice();
            StartListDevice.Stop();
        }
        #endregion

        #region MouseEvent

        private void MouseDownHandle(object sender, MouseButtonEventArgs e)
        {
            // Marks mouse-down on both labels as handled so it stops routing upward.
            e.Handled = true;
        }

        private void MButtonEnter(object sender, MouseEventArgs e)
        {
            Label ThisSender = (Label)sender;
            switch (ThisSender.Name)
            {
                case "Start_Update":
                    {

                        MainPage.LabelSet.BackGround(ThisSender, new Uri(@"pack://application:,,,/Resources/BTM_D.png", UriKind.Absolute), HoverColor);

                        break;
                    }
                case "Close":
                    {
                        MainPage.LabelSet.BackGround(ThisSender, new Uri(@"pack://application:,,,/Resources/cls_D.png", UriKind.Absolute), HoverColor);
                        break;
                    }


            }
        }

        private void MButtonLeave(object sender, MouseEventArgs e)
        {
            Label ThisSender = (Label)sender;
            switch (ThisSender.Name)
            {
                case "Start_Update":
                    {

                        MainPage.LabelSet.BackGround(ThisSender, new Uri(@"pack://application:,,,/Resources/BTM_N.png", UriKind.Absolute), NormalColor);

                        break;
                    }
                case "Close":
                    {
                        MainPage.LabelSet.BackGround(ThisSender, new Uri(@"pack://application:,,,/Resources/cls_N.png", UriKind.Absolute), NormalColor);
                        break;
                    }
            }
        }

        /// <summary>
        /// Shared by the OK and close labels. It is ignored while blocks are being written;
        /// otherwise it broadcasts 2 after a confirmed update and 3 in every other case, then
        /// exits.
        /// </summary>
        private void Start_Update_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!UpdateFirmwareTimer.IsEnabled)
            {
                if (updateSuccess)
                {
                    SendMessage(2);
                }
                else
                {
                    SendMessage(3);
                }
                Application.Current.Shutdown();
            }

        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            WindowMouseXY = e.GetPosition(this);
            MainPage.Define.Top = this.Top;
            MainPage.Define.Left = this.Left;

        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException if the left button is no longer down; that
            // case is ignored.
            try
            {
                // Only a press in the strip left of x 426 and above y 45, measured at the last
                // MouseMove, drags the window.
                if (WindowMouseXY.X < 426 && WindowMouseXY.Y < 45)
                {
                    this.DragMove();
                }
            }
            catch (InvalidOperationException) { }

        }
        #endregion

        /// <summary>
        /// While CheckCMDOK is true, each tick sends block FwUpdateStatus. Indices 0 to 15 are the
        /// 16 blocks, 32768 image bytes in all, and 16 and 17 are closing steps.
        /// </summary>
        private void UpdateFirmwareTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (Device[8][0].ToString() == "3500" && CheckCMDOK)
                {


                    if (FwUpdateStatus < 16)
                    {
                        // Block 0 shows 6.25, block 7 shows 50 and block 15 shows 100.
                        Progress.Value = ((FwUpdateStatus + 1) / 16.0f) * 100;
                    }
                    else
                    {
                        // The tick that finds 16 moves the index to 17. The next tick reaches 18,
                        // marks success, stops the timer and sends command 01.
                        GetCommandStatus.Stop();
                        FwUpdateStatus++;
                        if (FwUpdateStatus == 18)
                        {
                            updateSuccess = true;
                            UpdateFirmwareTimer.Stop();
                            MainPage.Functions.SetFeature(new byte[] { 0x00, 0xC4, 0x01 }, Device[0][0], 9);

                        }

                        return;
                    }
                    // Byte 0 is 0x0A, byte 1 is 0x10, byte 2 is the block index, byte 3 is the
                    // checksum, bytes 4 to 2051 are the data, and byte 2052 stays 0: 2053 bytes in
                    // all.
                    byte[] writeBuffer = new byte[2048 + 5];
                    byte Checksum = 0;
                    UpdateFirmwareTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);

                    // Block n reads image bytes 2048*n to 2048*n+2047; block 2 reads 4096 to 6143.
                    // An image shorter than 32768 bytes throws here, and the outer catch handles
                    // it.
                    for (int i = 2048 * (FwUpdateStatus); i < 2048 * (FwUpdateStatus + 1); i++)
                    {
                        writeBuffer[i - 2048 * (FwUpdateStatus) + 4] = GAMINGAPP.Properties.Resources.GM35_20160512_R1[i];
                    }

                    writeBuffer[0] = 0x0A;
                    writeBuffer[1] = 0x10;
                    writeBuffer[2] = FwUpdateStatus; //return data index
                    writeBuffer[3] = 0x00;

                    // Byte addition wraps, giving the sum of bytes 4 to 2052 modulo 256.
                    for (int j = 4; j < writeBuffer.Length; j++)
                    {
                        Checksum = (byte)(Checksum + writeBuffer[j]);
                    }

                    // Makes sum plus checksum 0 modulo 256: a sum of 0x37 gives 0xC9. A sum of 0
                    // stays 0, since 256 would not fit in a byte.
                    if (Checksum != 0)
                    {

                        Checksum = (byte)(256 - Checksum);
                    }

                    writeBuffer[3] = Checksum;
                    try
                    {
                        MainPage.Functions.SetFeature(writeBuffer, Device[1][0], (uint)writeBuffer.Length);

                    }
                    catch (SystemException)
                    {
                        // A failed write ends the update at once and brings the OK and close
                        // labels back.
                        UpdateFirmwareTimer.Stop();
                        GetCommandStatus.Stop();
                        MessageT.Text = UpdateFailText;

                        Start_Update.Visibility = Visibility.Visible;
                        Close.Visibility = Visibility.Visible;

                        return;
                    }

                    // Arms the confirmation and blocks further sends. FwUpdateStatus now names the
                    // next block.
                    GetCommandStatus.Start();
                    FwUpdateStatus++;
                    CheckCMDOK = false;
                }
            }
            catch (SystemException)
            {

                // Other exceptions, such as an empty Device entry, are retried on the next tick.
                // The update fails at the 11th, when ErrorCount is already 10.
                if (ErrorCount >= 10)
                {
                    UpdateFirmwareTimer.Stop();
                    GetCommandStatus.Stop();
                    MessageT.Text = UpdateFailText;
                    CheckCMDOK = true;
                    Start_Update.Visibility = Visibility.Visible;
                    Close.Visibility = Visibility.Visible;

                }
                ErrorCount++;

            }

        }

        /// <summary>
        /// Reads the device's status after every block, the last one (index 16) included. Past
        /// that, the gate is cleared without reading the device.
        /// </summary>
        private void GetCommandStatus_Tick(object sender, EventArgs e)
        {
            if (!CheckCMDOK)
            {
                if (FwUpdateStatus > 16)
                {
                    CheckCMDOK = true;
                }
                else
                {
                    try
                    {
                        // A reply byte 1 other than 0xB0 steps the index back so the same block is
                        // resent: after block 3 the index is 4, and a bad reply makes it 3 again.
                        byte[] cmdstatus = MainPage.Functions.GetFeature(0, Device[0][0], 9);
                        if (cmdstatus[1] != 0xb0)
                        {
                            FwUpdateStatus--;
                            CheckCMDOK = true;
                        }
                        else
                        {
                            CheckCMDOK = true;
                        }
                    }
                    catch (SystemException)
                    {
                        // A read that throws while a block is unconfirmed ends the update as failed.
                        if (FwUpdateStatus <= 16)
                        {
                            UpdateFirmwareTimer.Stop();
                            GetCommandStatus.Stop();
                            MessageT.Text = UpdateFailText;
                            CheckCMDOK = true;
                            Start_Update.Visibility = Visibility.Visible;
                            Close.Visibility = Visibility.Visible;
                        }

                    }
                }

            }




        }

        #region Window
        /*--------------------非主要表單事件----------------------*/
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stopped so no tick touches the device or this window's controls after closing.
            if (UpdateFirmwareTimer.IsEnabled || GetCommandStatus.IsEnabled)
            {
                UpdateFirmwareTimer.Stop();
                GetCommandStatus.Stop();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The hook needs the window handle, which exists from Loaded onward. The message id
            // must be registered before the scan can broadcast any status.
            HwndSource hwndsource = HwndSource.FromHwnd(new WindowInteropHelper(this).Handle);
            hwndsource.AddHook(WndProc);
            FwUpdateMessage = MainPage.NativeMethods.RegisterWindowMessage("ZALLERA_FWUPDATE_MESSAGE");
            StartListDevice.Start();

        }
        #endregion
    }

}
