/*
 * Main window of a serial sensor tool. It picks a serial port and baud rate, switches between mode
 * 0 (text lines), mode 1 (register polling) and mode 2 (high speed), and shows one view per mode
 * inside panelRight. FrmMain_Shown starts two background threads that share state through the
 * static Common class. DownCommand takes commands from Common.DownCommandList and writes them to
 * the port, and AcceptThread reads the port and parses the replies into asciiXML, modbusXML or
 * highSpeedXML according to Common.curMode. The one-second timerPort rescans port names and
 * reopens a port through the menu handler, while mode switches, auto-search and the record toggle
 * run on the UI thread.
 */
using System;
using System.Collections.Generic; 
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ConfigHelper;
using System.Text; 
using System.IO.Ports;
using uDataGridView;
using DataTypeEnum; 
using System.Diagnostics;
using LanguageConversion;
using System.Drawing.Drawing2D;
using SensorAgreement;

namespace ModuleSensor
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// View for mode 0. It is created and docked in FrmMain_Load, and changeMode shows it only
        /// in mode 0.
        /// </summary>
        AsciiCtrl asciiCtrl = null;
        /// <summary>
        /// View for mode 2. It is created the first time changeMode(2) runs and stays null until
        /// then, so the other branches of changeMode check it for null before hiding it.
        /// </summary>
        HighSpeed HighSpeedCtrl = null;
        /// <summary>
        /// Baud rate used when opening a port. It is loaded from Config.ini in FrmMain_Load and
        /// replaced by the baud menu or by the rate that auto-search detects.
        /// </summary>
        int iBaud = 9600; 
        /// <summary>
        /// Receive thread. AcceptThread calls Join(1) on it as a one-millisecond pause between
        /// passes.
        /// </summary>
        Thread SportTh;
        /// <summary>
        /// Send thread. DownCommand calls Join(1) on it as a one-millisecond pause between passes.
        /// </summary>
        Thread DownCommandTh;
        /// <summary>
        /// View for mode 1. changeMode(1) creates it on first use and afterwards only hides or
        /// shows it; the device-list handlers call it directly.
        /// </summary>
        FrmRedReadWrite frmRedReadWrite = null;
        /// <summary>
        /// Floating tool window owned by this form. moveleftFrmPlace places it and shows it only in
        /// mode 1.
        /// </summary>
        FrmLeftTool frmShowHid = null;
        /// <summary>
        /// Preferred port name. It is set by auto-search from Common.curPortName or when the user
        /// opens a port from the menu, and Get_Serialport reopens it whenever it is not the port
        /// currently open.
        /// </summary>
        string TempSerialPort = "";

        /// <summary>
        /// Set when the user closes the port through the Close item. While it is true, automatic
        /// opens (those with a null EventArgs) are skipped, so the port stays closed until the user
        /// picks one or auto-search clears the flag.
        /// </summary>
        bool bolCloseSport = false;
        /// <summary>
        /// Command most recently taken by DownCommand. AcceptThread reads its cmdtype, Mode and
        /// cIndex to decide which slot a reply belongs to, so both threads use it.
        /// </summary>
        DownCommand CurCommand=null;
        bool bolChangingMode = true;

        public FrmMain()
        {
            InitializeComponent();
        }
        #region  启动界面事件 (界面控制)

        private void FrmMain_Load(object sender, EventArgs e)
        {
            #region 加载配置文件
            // The icon and start-up path are stored in Common before Common.Init runs.
            Common.ModularIco = this.Icon;
            Common.strAppPath = Application.StartupPath;
            Common.Init();  
            // If Common.Init leaves an error text in asciiXML.strErr, that text is shown and the
            // application exits without building the mode views.
            if (Common.asciiXML.strErr != string.Empty)
            {
                Common.bShowDialogResult(Common.asciiXML.strErr, 2);
                Application.Exit();

            }
            else
            {
                // An empty configured title keeps the title set in the designer.
                if (Common.asciiXML.mainformtitle != "")
                {
                    this.Text = Common.asciiXML.mainformtitle;
                }
                string[] vver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Replace(" ", "").Split('.');
                this.Text += "(V" + vver[0] + "." + vver[1] + "." + vver[2] + ")";
                // The mode 0 view is created here so that changeMode(0) can show it without a null
                // check.
                asciiCtrl = new AsciiCtrl(); 
                panelRight.Controls.Add(asciiCtrl);
                asciiCtrl.Dock = DockStyle.Fill; 
                //根据配置文件配置显示的ＵＩ界面  
              
                ConfigHelper.ReadWriteInI.Init(Common.strAppPath + @"\Config.ini");
                // Reads the SystemSetup/Baud entry with "9600" as the default, trims it and parses
                // it, e.g. " 115200 " gives 115200.
                iBaud = int.Parse(ConfigHelper.ReadWriteInI.ReadString("SystemSetup", "Baud", "9600").Trim());
              
                // A configured size of (0, 0) counts as not set and keeps the designer size.
                if (Common.asciiXML.mainformsize != new Size(0, 0))
                {
                    this.Size = Common.asciiXML.mainformsize;
                }
                // Centres the form on the primary screen, e.g. screen width 1920 and form width
                // 841 give x = (1920 - 841) / 2 = 539 in integer division.
                this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Width) / 2, (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2);
                // The device list stays hidden until changeMode sets panelLeft.Visible to (curMode
                // == 1).
                panelLeft.Visible = false;
                //设备列表的隐藏工具箱
                frmShowHid = new FrmLeftTool();
                frmShowHid.ShowTool += FrmShowHid_ShowTool;
                // The tool window is shown with this form as its owner, so it stays above the
                // form. moveleftFrmPlace then places it and hides it unless the mode is 1.
                frmShowHid.Show(this);
                moveleftFrmPlace();

                //读取翻译文件
                Common.LanguageC.EnumControlConvertLanguage(this, "message");
              // Builds the clock caption from translated pieces and fills the time at once,
              // instead of waiting for the first timer tick.
              toolStripStatusLabel1.Text = Common.LanguageC.getResult("当前时间", "message")+Common.LanguageC.getResult("：", "message"); 
                    toolStripStatusLabelTime.Text = DateTime.Now.ToString("HH:mm:ss"); 
            }
            #endregion
        }
        #endregion

        private void FrmMain_KeyUp(object sender, KeyEventArgs e)
        {
     Console.WriteLine("==="+e.KeyValue);
            // Hotkeys act only while a port is open and Common.bolHotKey is set. changeMode clears
            // bolHotKey, and mode 2 has no hotkey table here.
            if (Common.CurOpenSerialPort == string.Empty)
                return;
            if (!Common.bolHotKey)
                return;
            if (Common.curMode == 0)
            {
                // Only the first command whose hotkey matches fires, because the loop breaks after
                // the first click.
                for (int i = 0; i < Common.asciiXML.commandArr.Count; i++)
                {
                    int keyValue = e.KeyValue;
                    if (keyValue >= (int)Keys.NumPad0 && keyValue <= (int)Keys.NumPad9)
                    {
                        // Maps number-pad digits to top-row digits: NumPad0 is 96 and D0 is 48, so
                        // NumPad5 (101) becomes 101 - 48 = 53, the value of D5 and of a configured
                        // "5".
                        keyValue -= Keys.NumPad0 - Keys.D0;
                    }
                    if (Common.asciiXML.commandArr[i].hotkey == keyValue)
                    {
                        // A hotkey of 0 means no hotkey, so a key value of 0 never triggers a
                        // command.
                        if (Common.asciiXML.commandArr[i].hotkey > 0)
                        {
                            callOnClick(Common.asciiXML.commandArr[i].cmdlabel);
                            break;
                        }
                    }
                }
            }
            else if (Common.curMode == 1)
            {
                // Same matching as in mode 0, but over the register-mode command table.
                for (int i = 0; i < Common.modbusXML.commandArr.Count; i++)
                {
                    int keyValue = e.KeyValue;
                    if (keyValue >= (int)Keys.NumPad0 && keyValue <= (int)Keys.NumPad9)
                    {
                        keyValue -= Keys.NumPad0 - Keys.D0;
                    }
                    if (Common.modbusXML.commandArr[i].hotkey == keyValue)
                    {
                        if (Common.modbusXML.commandArr[i].hotkey > 0)
                        {
                            callOnClick(Common.modbusXML.commandArr[i].cmdlabel);
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 事件响应
        /// </summary>
        /// <param name="btn"></param>
        private void callOnClick(Label btn)
        {
            // Raises the label's Click as if the user had clicked it, by calling Label's protected
            // OnClick through reflection. Invoke runs it on the UI thread, so callers on any
            // thread can use it; a null label is ignored.
            if (btn == null) return;
            this.Invoke(new MethodInvoker(() =>
            {
             
                Type t = typeof(Label);
                object[] p = new object[1];
                System.Reflection.MethodInfo m;
                m = t.GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                p[0] = System.EventArgs.Empty;
                m.Invoke(btn, p);

            }));
         
        }

        /// <summary>
        /// Turns a configured key name into a Keys value. Matching ignores case and includes the
        /// Chinese names for the arrow keys. An unknown name longer than one character returns 0,
        /// which FrmMain_KeyUp treats as no hotkey.
        /// </summary>
        private int getHotKeyValue(string strKey)
        {
            int iKey = 0;
            switch (strKey.ToUpper())
            {
                case "F1":
                    iKey = (int)Keys.F1;
                    break;
                case "F2":
                    iKey = (int)Keys.F2;
                    break;
                case "F3":
                    iKey = (int)Keys.F3;
                    break;
                case "F4":
                    iKey = (int)Keys.F4;
                    break;
                case "F5":
                    iKey = (int)Keys.F5;
                    break;
                case "F6":
                    iKey = (int)Keys.F6;
                    break;
                case "F7":
                    iKey = (int)Keys.F7;
                    break;
                case "F8":
                    iKey = (int)Keys.F8;
                    break;
                case "F9":
                    iKey = (int)Keys.F9;
                    break;
                case "F10":
                    iKey = (int)Keys.F10;
                    break;
                case "F11":
                    iKey = (int)Keys.F11;
                    break;
                case "F12":
                    iKey = (int)Keys.F12;
                    break;
                case "ESC":
                    iKey = (int)Keys.Escape;
                    break;
                case "SPACE":
                    iKey = (int)Keys.Space;
                    break;
                case "ENTER":
                    iKey = (int)Keys.Enter;
                    break;
                case "SHIFT":
                    iKey = (int)Keys.ShiftKey;
                    break;
                case "CTRL":
                    iKey = (int)Keys.ControlKey;
                    break;
                case "ALT":
                    iKey = (int)Keys.Menu;
                    break;
                case "上":
                    iKey = (int)Keys.Up;
                    break;
                case "下":
                    iKey = (int)Keys.Down;
                    break;
                case "左":
                    iKey = (int)Keys.Left;
                    break;
                case "右":
                    iKey = (int)Keys.Right;
                    break;
                default:
                    break;
            }
            // Any other single character gives the first byte of its upper-case form in
            // Encoding.Default, e.g. "a" gives 65 (Keys.A) and "7" gives 55 (Keys.D7). The iKey ==
            // 0 test keeps the one-character arrow names such as "上" on their Keys.Up mapping.
            if (strKey.Length == 1 && iKey == 0)
            {
                iKey = Encoding.Default.GetBytes(strKey.ToUpper())[0];
            }
            return iKey;
        }

        /// <summary>
        /// Sends a rate setting twice, 50 ms apart. changeMode passes 0 to the protocol it leaves
        /// and the configured rate to the one it enters.
        /// </summary>
        private void setDeviceRate(int iprate,byte iType)
        {
            if (iType == 0)
            {
                // Type 0 uses the text form, e.g. rate 10 is sent as "AT+PRATE=10" followed by CR
                // LF.
                byte[] sendbuf = System.Text.Encoding.Default.GetBytes("AT+PRATE=" + iprate + "\r\n"); 
                for (int i = 0; i < 2; i++)
                {
                    Common.sPort.iWrite(sendbuf);
                    Thread.Sleep(50);
                }
            }
            else
            {
                byte[] cmdByte;
                byte rateRegAddr = 0xff; 
                // Any other type builds a write frame through Common.SAgreement.getWrite, using
                // highSpeedXML.DeviceId, register address 0xff and the rate cast to short.
                Common.SAgreement.getWrite(Common.highSpeedXML.DeviceId, rateRegAddr, (short)iprate, out cmdByte); 
                for (int i = 0; i < 2; i++)
                {
                    Common.sPort.iWrite(cmdByte);
                    Thread.Sleep(50);
                }
            }
        }

        private void cmbMode_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Runs every 1000 ms once timerPort is enabled. It updates the clock, stores the form
        /// position plus panelRight's offset in Common.MAIpoint, and rescans the ports.
        /// </summary>
        private void timerPort_Tick(object sender, EventArgs e)
        {
            toolStripStatusLabelTime.Text = DateTime.Now.ToString("HH:mm:ss");
            Common.MAIpoint = new Point(this.Left + panelRight.Left, this.Top + panelRight.Top);
            Get_Serialport();
        }

        /// <summary>
        /// Brings the port submenu in line with SerialPort.GetPortNames. Each port item has its
        /// port name as both Name and Text, and the close item has the key "Close" and stays at the
        /// end.
        /// </summary>
        private void Get_Serialport()
        {
            List<string> connectionList = new List<string>();
            bool bNewPort = false;
            foreach (string myPortName in SerialPort.GetPortNames())
            {
                connectionList.Add(myPortName);
                if (serialPortToolStripMenuItem.DropDownItems.IndexOfKey(myPortName) == -1)
                {
                    // A newly found port gets an item whose key is the port name, so the
                    // IndexOfKey and RemoveByKey lookups work.
                    serialPortToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem(myPortName, null, new EventHandler(MenuItemserialPortDropDownItems_Click), myPortName));
                    serialPortToolStripMenuItem.DropDownItems[myPortName].ImageScaling = ToolStripItemImageScaling.None;
                    bNewPort = true;
                }
            }
            // Missing ports are collected first and removed afterwards, because removing items
            // inside the index loop would shift the indexes.
            List<string> iRemoved = new List<string>();
            for (int i = 0; i < serialPortToolStripMenuItem.DropDownItems.Count; i++)
            {
                if (serialPortToolStripMenuItem.DropDownItems[i].Name != "Close")
                {
                    if (!connectionList.Contains(serialPortToolStripMenuItem.DropDownItems[i].Text))
                    {
                        //移除的串口名称
                        iRemoved.Add(serialPortToolStripMenuItem.DropDownItems[i].Text);
                    }
                }
            }
            foreach (var item in iRemoved)
            {
                // If the removed port is the open one, it is closed and CurOpenSerialPort is
                // cleared before its item goes.
                if (Common.CurOpenSerialPort == item)
                {
                    Common.CurOpenSerialPort = "";
                    Common.sPort.CloseSerialPort();
                }
                serialPortToolStripMenuItem.DropDownItems.RemoveByKey(item);
            }
            // When a port was added, the Close item is removed here and re-added at the bottom of
            // this method, so it stays the last entry.
            if (bNewPort)
            {

                if (!(serialPortToolStripMenuItem.DropDownItems.IndexOfKey("Close") == -1))
                {
                    serialPortToolStripMenuItem.DropDownItems.RemoveByKey("Close");
                }
            }
            if (serialPortToolStripMenuItem.DropDownItems.Count > 0)
            {
                int CurPortIndex = -1;

                // A detected (or last picked) port that is not open yet is preferred; otherwise, with no port open,
                // the last port entry is chosen, skipping the trailing Close entry.
                if (TempSerialPort != string.Empty && Common.CurOpenSerialPort != TempSerialPort)
                {
                    for (int i = 0; i < serialPortToolStripMenuItem.DropDownItems.Count; i++)
                    {
                        if (serialPortToolStripMenuItem.DropDownItems[i].Name == TempSerialPort)
                        {
                            CurPortIndex = i;
                            break;
                        }
                    }
                }
                if (Common.CurOpenSerialPort == string.Empty && CurPortIndex == -1)
                {
                    // Example: items [COM1, COM3, Close] give Count 3 with Close present, so the
                    // index is 3 - 1 - 1 = 1, which is COM3. Without Close the last item is taken.
                    CurPortIndex = serialPortToolStripMenuItem.DropDownItems.Count - 1 - (serialPortToolStripMenuItem.DropDownItems.IndexOfKey("Close") == -1 ? 0 : 1);
                } 
                if (CurPortIndex >=0)
                {
                    // A null EventArgs marks this as an automatic open. The handler skips it while
                    // bolCloseSport is set and does not change TempSerialPort.
                    MenuItemserialPortDropDownItems_Click(serialPortToolStripMenuItem.DropDownItems[CurPortIndex], null);
                }
            }
            // Close is added only when at least one port item exists, so an empty menu shows no
            // close entry.
            if (serialPortToolStripMenuItem.DropDownItems.IndexOfKey("Close") == -1)
            {
                if (serialPortToolStripMenuItem.DropDownItems.Count > 0)
                {
                    serialPortToolStripMenuItem.DropDownItems.Add(new ToolStripMenuItem("关闭串口", null, new EventHandler(MenuItemserialPortDropDownItems_Click), "Close"));

                }
            }
        }

        private void MenuItemserialPortDropDownItems_Click(object sender, EventArgs e)
        {

            ToolStripMenuItem curMenu = (ToolStripMenuItem)sender;
            // The Close entry closes the open port and unchecks its item. With no port open it
            // does nothing and leaves bolCloseSport as it is.
            if (curMenu.Name == "Close")
            {
                if (Common.CurOpenSerialPort != string.Empty)
                {
                    Common.sPort.CloseSerialPort();
                    if (!(serialPortToolStripMenuItem.DropDownItems.IndexOfKey(Common.CurOpenSerialPort) == -1))
                        ((ToolStripMenuItem)serialPortToolStripMenuItem.DropDownItems[Common.CurOpenSerialPort]).Checked = false;
                    Common.CurOpenSerialPort = "";
                    // Stops the timer from reopening a port until the user or auto-search clears
                    // this flag.
                    bolCloseSport = true;
                }

            }
            else
            {
                // Clicking the port that is already open does nothing, so the port is not
                // reopened.
                if (curMenu.Checked)
                    return;
                if (e == null && bolCloseSport)
                    return;

                curMenu.Checked = true;

                bool isChecked = curMenu.Checked;
                string portName = curMenu.Name;
                // Switching to another port first closes the current one and unchecks its item.
                if (Common.CurOpenSerialPort != string.Empty && Common.CurOpenSerialPort != portName)
                {
                    Common.sPort.CloseSerialPort();
                    if (!(serialPortToolStripMenuItem.DropDownItems.IndexOfKey(Common.CurOpenSerialPort) == -1))
                        ((ToolStripMenuItem)serialPortToolStripMenuItem.DropDownItems[Common.CurOpenSerialPort]).Checked = false;
                    Common.CurOpenSerialPort = "";
                }
                Console.WriteLine(portName + "=" + isChecked.ToString());
                if (isChecked)
                {
                    string msg;
                    // Opens the port at iBaud. On failure the returned message goes to the status
                    // bar and the item is unchecked again.
                    bool bolOpen = Common.sPort.bOpenSerialPort(portName, iBaud, out msg);
                    if (bolOpen)
                    {
                        Common.CurOpenSerialPort = portName;
                        // 用户从菜单选的串口成为首选串口，定时刷新时不再换回检测到的串口
                        if (e != null)
                            TempSerialPort = portName;
                        showMessage(Common.LanguageC.getResult("串口打开成功", "message"));

                    }
                    else
                    {
                        showMessage(Common.LanguageC.getResult("串口打开失败：", "message")  + msg);
                        curMenu.Checked = false;

                    }
                    // Any open attempt that gets this far re-enables automatic reopening by the
                    // timer.
                    bolCloseSport = false;

                }
                else
                {
                    Common.CurOpenSerialPort = "";
                }

            }
        }

        /// <summary>
        /// Writes to the status bar with the current time in front, e.g. "14:05:09 text". It
        /// touches a control, so the background threads call it through Invoke.
        /// </summary>
        private void showMessage(string sContext)
        {
            toolStripStatusLabel2.Text = DateTime.Now.ToString("HH:mm:ss")+" "+sContext;
        }
       
        private void FrmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Setting bolExit ends the loops of both background threads.
            Common.bolExit = true; 
            // 记录数据时关闭窗体：保存并关闭记录文件（标志3：不询问是否打开）
            if (Common.bRecordFlag != 0)
            {
                Common.bRecordFlag = 3;
                toolRecordDataStripMenuItem_Click(null, null);
            }
        }
        
        /// <summary>
        /// The threads start only once the form is visible. Both are background threads, so they do
        /// not keep the process alive after the window closes.
        /// </summary>
        private void FrmMain_Shown(object sender, EventArgs e)
        {

            SportTh = new Thread(AcceptThread);
            SportTh.IsBackground = true;
            SportTh.Start(); 

            DownCommandTh = new Thread(DownCommand);
            DownCommandTh.IsBackground = true;
            DownCommandTh.Start();
            // Auto-search runs as a modal dialog before the device-list events below are hooked,
            // so device-list events raised before then reach no handler here.
            aotoCheckDeviceToolStripMenuItem_Click(null, null);
            timerPort.Enabled = true;
            
            uCheckDeviceList1.DeviceChecked += new UCheckDeviceList.HandlerDeviceChecked(DeviceChecked);
            uCheckDeviceList1.ChooseAllDevice += ChooseAllDevice;
            uCheckDeviceList1.SearchDevice += SearchDevice;
        }

        /// <summary>
        /// The tool window's toggle shows or hides the device list, then moveleftFrmPlace moves the
        /// tool to the new edge.
        /// </summary>
        private void FrmShowHid_ShowTool(bool IsShow)
        {
           
            panelLeft.Visible = IsShow;
            moveleftFrmPlace();
        }
        /// <summary>
        /// 设备勾选改变后的事件（联动模式时，信息显示）
        /// </summary>
        /// <param name="DeviceId"></param>
        /// <param name="IsChecked"></param>
        private void DeviceChecked(string DeviceId, bool IsChecked)
        {
            // Forwards the change to frmRedReadWrite, which exists only after changeMode(1) has
            // run.
            if (IsChecked)
            {
                frmRedReadWrite.AddDevice(DeviceId);
            }
            else
            {
                frmRedReadWrite.RemoveDevice(DeviceId);
            }
        }
        /// <summary>
        /// 器件全选框改变后事件（联动模式）
        /// </summary>
        /// <param name="DeviceIds"></param>
        private void ChooseAllDevice(string[] DeviceIds)
        {
            // Clears the list and adds every id again, so the view holds exactly the ids passed
            // in.
            frmRedReadWrite.ClearAll();
            foreach (var item in DeviceIds)
            {
                frmRedReadWrite.AddDevice(item);
            }
        }

        /// <summary>
        /// 搜索设备（联动模式）
        /// </summary>
        private void SearchDevice()
        {
           
            // While Common.bolSearchDevice is set, earlier readings are cleared and the right
            // panel is disabled. The next event with the flag cleared enables the panel again.
            if (Common.bolSearchDevice)
            {
                frmRedReadWrite.ClearAll();
            }
            panelRight.Enabled = !Common.bolSearchDevice;
        }
        /// <summary>
        /// 数据接收线程
        /// </summary>
        private void AcceptThread()
        {

            // valueMsg keeps a partial text frame, import receives the frames parsed in one pass,
            // and iLastMode remembers the mode of the previous read; all three live across loop
            // passes.
            byte[] btArrayTemp;
            int index;
            List<byte[]> import = new List<byte[]>();
            List<byte> valueMsg = new List<byte>();

            bool bolAnyMatch = false;
            string strRcv = "";
            string[] sCellValue;
            int iMatchCount = 0;
            string temp = "";
            StringBuilder sbRow = new StringBuilder();
            int iLastMode = -1;//上次的模式

            while (!Common.bolExit)
            {
                try
                {
                    // With no port open or no mode chosen, the thread only pauses for 1 ms and
                    // checks again.
                    if (Common.CurOpenSerialPort == string.Empty)
                    {
                        SportTh.Join(1);
                        continue;
                    }
                    if (Common.curMode < 0)
                    {
                        SportTh.Join(1);
                        continue;
                    }
                    if (Common.sPort.bolReadData(out btArrayTemp))
                    {
                        // On a mode change, leftover bytes and frames are dropped so that a frame
                        // from the old protocol is not completed under the new one.
                        if (iLastMode != Common.curMode)
                        {
                            valueMsg.Clear();
                            iLastMode = Common.curMode;
                            import.Clear();
                        }
                        // Example with end marker [13, 10]: the bytes "T=25,H=40" plus CR LF give
                        // strRcv "T=25,H=40". With datasplit "," and namesplit "=", the columns
                        // get 25 and 40, and the queued row is [" HH:mm:ss.fff", "T=25,H=40",
                        // "25", "40"].
                        if (Common.curMode == 0)
                        {
                            string shexrecv = "";
                            foreach (byte bitem in btArrayTemp)
                            {
                                shexrecv += bitem.ToString("x2") + " ";
                                valueMsg.Add(bitem);
                                // A frame is tested once the buffer holds the end marker; a bare
                                // end marker (an empty line) gives an empty strRcv, which adds no
                                // row and is cleared, so it is not joined to the next line.
                                if (valueMsg.Count >= Common.asciiXML.endsymbolArr.Count)
                                {
                                    iMatchCount = 0;
                                    bolAnyMatch = false;
                                    for (int i = 0; i < Common.asciiXML.endsymbolArr.Count; i++)
                                    {
                                        if (valueMsg[valueMsg.Count - Common.asciiXML.endsymbolArr.Count + i] == Common.asciiXML.endsymbolArr[i])
                                        {
                                            iMatchCount++;
                                            bolAnyMatch = true;
                                        }
                                    }
                                    // iMatchCount must equal the marker length; bolAnyMatch alone only
                                    // shows that at least one byte matched.
                                    if ((iMatchCount == Common.asciiXML.endsymbolArr.Count) && bolAnyMatch)
                                    { 
                                        strRcv = Common.byteToSTR(valueMsg.ToArray(), 0, valueMsg.Count - Common.asciiXML.endsymbolArr.Count);
                                        valueMsg.Clear();
                                        if (strRcv != string.Empty)
                                        {
                                            sbRow.Clear();
                                            sbRow.Append(" " + DateTime.Now.ToString("HH:mm:ss.fff"));
                                            sbRow.Append("|" + strRcv);
                                            Common.asciiXML.rawData=strRcv;
                                            // Replacing the configured separator with '@' lets a
                                            // separator of several characters be split with a
                                            // single-character Split. A '@' already in the data
                                            // also splits there.
                                            strRcv = strRcv.Replace(Common.asciiXML.datasplit, "@");
                                            sCellValue = strRcv.Split('@');
                                            for (int i = 0; i < sCellValue.Length; i++)
                                            {
                                                // Fields beyond the number of configured columns are
                                                // ignored.
                                                if (Common.asciiXML.columnArr.Count > i)
                                                {
                                                    temp = "";
                                                    if (Common.asciiXML.namesplit != string.Empty)
                                                    {
                                                        int columnNameSplit = sCellValue[i].IndexOf(Common.asciiXML.namesplit);
                                                        // A field without the name separator, or with it at
                                                        // position 0, adds an empty cell and leaves the
                                                        // column value as it was. Otherwise the text after
                                                        // the separator's first character is kept.
                                                        if (columnNameSplit > 0)
                                                        {
                                                            Common.asciiXML.columnArr[i].value = sCellValue[i].Substring(columnNameSplit + 1);
                                                            temp = Common.asciiXML.columnArr[i].value;

                                                        }
                                                    }
                                                    else
                                                    {
                                                        Common.asciiXML.columnArr[i].value = sCellValue[i];
                                                        temp = Common.asciiXML.columnArr[i].value;
                                                    }
                                                    sbRow.Append("|" + temp);
                                                }
                                           
                                            } 
                                            // The row is queued as an array, and updateTime and
                                            // bolUpdate are set for the readers of asciiXML.
                                            Common.asciiXML.records.Enqueue(sbRow.ToString().Split('|'));
                                            Common.asciiXML.updateTime = DateTime.Now;
                                            Common.asciiXML.bolUpdate = true; 
                                            Console.WriteLine("=========================");
                                        }
                                    }
                                }
                            }
                            Console.WriteLine(shexrecv);
                            // A buffer over 300 bytes with no end marker is dropped, so data
                            // without markers cannot make it grow without limit.
                            if (valueMsg.Count > 300)
                            {
                                valueMsg.Clear();
                            }
                        }
                        if (Common.curMode == 1)
                        {
                            // Frames are parsed with device filter 0xff. For a command of cmdtype
                            // 0, each frame marks its RegArr slot with statu 1 and stores the
                            // frame and its first byte. DownCommand waits for that statu 1.
                            index = Common.SAgreement.getData(btArrayTemp, ref import, 0xff);

                            foreach (var item in import)
                            {
                                if (CurCommand.cmdtype == 0)
                                {
                                    Common.modbusXML.RegArr[CurCommand.cIndex].statu = 1;
                                    Common.modbusXML.RegArr[CurCommand.cIndex].value = item[0];
                                    Common.modbusXML.RegArr[CurCommand.cIndex].resultData = item;
                                }
                              
                            }
                        }
                        if (Common.curMode == 2)
                        {
                            // The filter is highSpeedXML.DeviceId once a speed is known (speed !=
                            // -1), and 0xff otherwise.
                            index = Common.SAgreement.getData(btArrayTemp, ref import, (byte)(Common.highSpeedXML.speed != -1 ? Common.highSpeedXML.DeviceId : 0xff));
                            foreach (var item in import)
                            {

                                // During a device search, a mode 2 command's reply only marks its
                                // slot as answered. Outside a search, frames are queued only when
                                // a positive speed is set.
                                if (Common.bolSearchDevice && CurCommand.Mode == 2)
                                {
                                    Common.highSpeedXML.RegArr[CurCommand.cIndex].statu = 1;
                                }
                                else
                                {
                                    if (Common.highSpeedXML.speed > 0)
                                    {
                                        Common.highSpeedXML.records.Enqueue(item);
                                    }
                                }
                                Console.WriteLine(CurCommand.cIndex + " " + DateTime.Now.ToString("HH:mm:ss.fff"));


                            }
                        }
                    }
                }

                catch (Exception ex)
                {

                    // Errors are written to the console and the loop continues; the Join(1) below
                    // sets the pace.
                    Console.WriteLine("接收出错："+ ex.Message);
                }
                SportTh.Join(1); 
            }
        }


        /// <summary>
        /// Send loop. It dequeues commands, writes them to the port, reports them in the status
        /// bar, and in modes 1 and 2 waits for a reply or a timeout before sending the next one.
        /// </summary>
        void DownCommand()
        {

            bool bolSendNext = true;
            DateTime preTime = DateTime.Now;
            string msg = "";
            bool bolCrLf = false;
            while (!Common.bolExit )
            {
                if (Common.CurOpenSerialPort == string.Empty)
                {
                    DownCommandTh.Join(1);
                    continue;
                }
                if (Common.curMode == -1)
                {
                    DownCommandTh.Join(1);
                    continue;
                }
                try
                {
                    if (bolSendNext)
                    {
                        if (Common.DownCommandList.Count > 0)
                        { 
                           
                            // In polling mode the next command is sent only after the previous one
                            // is answered or times out; bolSendNext is false while such a reply is
                            // awaited.
                            if (Common.DownCommandList.TryDequeue(out CurCommand))
                            {  if (CurCommand.Mode == Common.curMode)
                                {
                                    // In mode 0, delay is a pause before sending. In modes 1 and 2
                                    // the same field is the reply timeout checked in the waiting
                                    // branch.
                                    if (CurCommand.delay > 0 && CurCommand.Mode == 0) Thread.Sleep(CurCommand.delay);
                                    Common.sPort.iWrite(CurCommand.data);
                                 
                                    // The send time starts the timeout that the waiting branch
                                    // measures.
                                    preTime = DateTime.Now;
                                    if (CurCommand.Mode == 0)
                                    {
                                        bolCrLf = false;
                                        // The Length > 1 test keeps the two-byte look-back inside
                                        // the array. A trailing CR LF (13, 10) is left out of the
                                        // status text, e.g. "AT+X" plus CR LF is shown as "AT+X".
                                        if (CurCommand.data.Length > 1)
                                        {
                                            bolCrLf = CurCommand.data[CurCommand.data.Length - 2] == 13 && CurCommand.data[CurCommand.data.Length - 1] == 10;
                                        }
                                        msg = Common.byteToSTR(CurCommand.data, 0, CurCommand.data.Length - (bolCrLf ? 2 : 0));
                                        // Commands of iType 0 are labelled as writes; any other
                                        // iType uses the name of asciiXML.commandArr[cIndex].
                                        if (CurCommand.iType == 0)
                                        {
                                            msg = Common.LanguageC.getResult("写入", "message") +Common.LanguageC.getResult("：", "message") + msg;
                                        }
                                        else
                                        {
                                            msg = Common.LanguageC.getResult(Common.asciiXML.commandArr[CurCommand.cIndex].name,"message") + Common.LanguageC.getResult("：", "message")+ msg;
                                            // For an autosearch command, after a 500 ms delay the
                                            // UI thread shows the message and reruns auto-search.
                                            // Invoke blocks this thread until that modal dialog
                                            // closes, and msg is cleared so it is not shown twice.
                                            if (Common.asciiXML.commandArr[CurCommand.cIndex].autosearch == 1)
                                            {
                                                Common.DelayTimes(500);
                                                this.Invoke(new MethodInvoker(() =>
                                                {
                                                    showMessage(msg);
                                                    aotoCheckDeviceToolStripMenuItem_Click(null, null);
                                                    msg = "";
                                                }));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        msg = "";
                                        // Only cmdtype 1 is shown, as hex bytes, e.g. {0x01, 0x03}
                                        // gives "01 03 ", labelled with sName or the command name
                                        // for mode 2, or with the read-register name for mode 1.
                                        if (CurCommand.cmdtype == 1)
                                        {
                                            foreach (var item in CurCommand.data)
                                            {
                                                msg += item.ToString("x2") + " ";
                                            }
                                            if (CurCommand.Mode == 2)
                                            {
                                                msg = (CurCommand.sName != string.Empty ? Common.LanguageC.getResult(CurCommand.sName, "message") : Common.LanguageC.getResult(Common.highSpeedXML.commandArr[CurCommand.cIndex].name, "message")) + Common.LanguageC.getResult("：", "message")+ msg;
                                            }
                                            else
                                            {
                                                msg = Common.LanguageC.getResult(Common.modbusXML.readRegArr[CurCommand.cIndex].name, "message") + Common.LanguageC.getResult("：", "message") + msg;
                                            }
                                        }

                                        // Only register and high-speed commands wait for a reply;
                                        // text commands leave bolSendNext true and the next one is sent
                                        // straight away.
                                        bolSendNext = false;
                                    }
                                    
                                    // An empty msg, from a command that is not cmdtype 1 or from
                                    // an autosearch command, shows nothing.
                                    if (msg!=string.Empty)
                                    {
                                        this.Invoke(new MethodInvoker(() =>
                                        {
                                            showMessage(msg);
                                        }));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                      

                        // Timeout: once delay milliseconds have passed since the send, the next
                        // command is allowed and a search command's slot is marked 2 (no reply).
                        // 高速模式的指令用highSpeedXML.RegArr，与接收线程标记的一致
                        if (preTime.AddMilliseconds(CurCommand.delay) < DateTime.Now)
                        {
                            bolSendNext = true;
                            if (CurCommand.bolSearch)
                            {
                                (CurCommand.Mode == 2 ? Common.highSpeedXML.RegArr : Common.modbusXML.RegArr)[CurCommand.cIndex].statu = 2;
                            }
                        }
                        else
                        {
                            // A slot marked 1 by the receive thread ends the wait early.
                            if ((CurCommand.Mode == 2 ? Common.highSpeedXML.RegArr : Common.modbusXML.RegArr)[CurCommand.cIndex].statu == 1)
                            {
                                bolSendNext = true;
                            }
                        }
                    }

                }
                catch (Exception)
                {
                    // After an error the next pass goes to the waiting branch, so sending resumes
                    // only after CurCommand's reply or timeout.
                    bolSendNext = false;
                }

                DownCommandTh.Join(1);
            }
        }

    

        private void cmbBaud_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }






        void FrmMain_Resize(object sender, EventArgs e)
        {
            // Keeps the window at least 600 by 300 unless it is minimised, then moves the tool
            // window with the resized form.
            if (WindowState != FormWindowState.Minimized)
            {
                if (Width < 600)
                {
                    Width = 600;
                }
                if (Height < 300)
                {
                    Height = 300;
                }
            }
            moveleftFrmPlace();
        }

        void FrmMain_Activated(object sender, EventArgs e)
        {


        }

        void FrmMain_Deactivate(object sender, EventArgs e)
        {

        }
        protected override void WndProc(ref Message m)
        {
            // Message 0x3 is WM_MOVE in Win32; the tool window follows the form whenever the form
            // is moved.
            if (m.Msg == 0x3)
            {
                moveleftFrmPlace();
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// 工具箱紧贴设备列表右侧（列表隐藏时贴窗体左边），只在Modbus模式显示
        /// </summary>
        private void moveleftFrmPlace()
        {
            if (frmShowHid == null)
                return;
            frmShowHid.Visible = Common.curMode == 1;
            // Example: device list visible with Right 162, Top 25 and Height 517, and a tool
            // height of 100, give the client point (162, 25 + 208 = 233), which is then converted
            // to screen coordinates.
            frmShowHid.Location = PointToScreen(new Point(panelLeft.Visible ? panelLeft.Right : 0, panelLeft.Top + (panelLeft.Height - frmShowHid.Height) / 2));
        }
        /// <summary>
        /// 串口波特率设置事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItemBaud_Click(object sender, EventArgs e)
        {
            // The baud comes from the clicked item's text, so only the three items with numeric
            // text may call this handler. The new rate goes to Common.curBaud and to the port, and
            // the check marks are updated.
            string strBaud = ((ToolStripMenuItem)sender).Text;
            iBaud = int.Parse(strBaud);
             Common.curBaud = iBaud;
            Common.sPort.setBaudRate(iBaud);
         
            toolStripMenuItem2.Checked = iBaud == 9600;
            toolStripMenuItem3.Checked = iBaud == 115200;
            toolStripMenuItem4.Checked = iBaud == 460800;

        }

        private void aSCIIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            changeMode(0);
        }

        private void modbusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            changeMode(1);
        }

        /// <summary>
        /// Switches mode on the UI thread with the form disabled. The order is: clear the command
        /// queue, set curMode, turn hotkeys off, close any recording with flag 3, then set the menu
        /// checks, send rates to the devices and show the view for the new mode.
        /// </summary>
        private void changeMode(int mode)
        {
            this.Enabled = false;
            bolChangingMode = true;
            Common.ClearCommand();
            // Once curMode changes, DownCommand drops queued commands of the old mode and
            // AcceptThread resets its buffers.
            Common.curMode = mode;
            Common.bolHotKey = false; 
            if (Common.bRecordFlag != 0)
            {
                Common.bRecordFlag = 3;
                toolRecordDataStripMenuItem_Click(null, null);
               
            }
           

            if (Common.curMode == 1)
            {
                aSCIIToolStripMenuItem.Checked = false;
                highSpeedToolStripMenuItem.Checked = false;
                modbusToolStripMenuItem.Checked = true;
                // Entering mode 1 sends rate 0 as text and, if a high-speed rate is configured,
                // rate 0 as a register write.
                setDeviceRate(0, 0);
                if (Common.highSpeedXML.speed > 0)
                {
                    setDeviceRate(0, 2);
                }

                asciiCtrl.Visible = false;
                if (HighSpeedCtrl != null)
                {
                    HighSpeedCtrl.Visible = false;
                }
                if (frmRedReadWrite == null)
                {
                    frmRedReadWrite = new FrmRedReadWrite();
                    frmRedReadWrite.FormBorderStyle = FormBorderStyle.None;
                    frmRedReadWrite.TopLevel = false;
                    frmRedReadWrite.Visible = true;
                    panelRight.Controls.Add(frmRedReadWrite);
                    frmRedReadWrite.Dock = DockStyle.Fill;
                }
                else
                {
                    frmRedReadWrite.Visible = true;
                }
                // A curBaud of -1 means auto-search found no sensor, and then no automatic read is
                // started.
                if (Common.curBaud != -1)
                {
                    uCheckDeviceList1.AutoReadData();
                }

              
            }
            else if (Common.curMode == 2)
            {
                if (HighSpeedCtrl == null)
                {
                    HighSpeedCtrl = new HighSpeed();
                    panelRight.Controls.Add(HighSpeedCtrl);
                    HighSpeedCtrl.Dock = DockStyle.Fill;
                }
                
                setDeviceRate(0, 0);
                aSCIIToolStripMenuItem.Checked = false;
                highSpeedToolStripMenuItem.Checked = true;
                modbusToolStripMenuItem.Checked = false;
                HighSpeedCtrl.Visible = true;
                asciiCtrl.Visible = false;
                if (frmRedReadWrite != null)
                {
                    frmRedReadWrite.Visible = false;
                }
                HighSpeedCtrl.getCurTabsName();
                // With no high-speed rate known yet (speed == -1) and a sensor detected, a modal
                // device search runs first, then the view takes the chosen device and clears old
                // data.
                if (Common.highSpeedXML.speed == -1 && Common.curBaud != -1)
                {
                    FrmAutoSearchDevice autoSearchDevice = new FrmAutoSearchDevice();
                    autoSearchDevice.ShowDialog();
                    autoSearchDevice.Dispose();
                    autoSearchDevice = null;
                    HighSpeedCtrl.setCurDevice();
                    HighSpeedCtrl.ClearData();
                }
                // Bytes already received are dropped before the new rate is sent, so they are not
                // parsed as frames of the new mode.
                Common.sPort.DiscardInBuffer();
                if (Common.highSpeedXML.speed > 0)
                {
                    setDeviceRate(Common.highSpeedXML.speed, 2);
                } 


            }
            else
            {
                aSCIIToolStripMenuItem.Checked = true;
                highSpeedToolStripMenuItem.Checked = false;
                modbusToolStripMenuItem.Checked = false;
                asciiCtrl.Visible = true;
                if (HighSpeedCtrl != null)
                {
                    HighSpeedCtrl.Visible = false;
                }

                if (frmRedReadWrite != null)
                {
                    frmRedReadWrite.Visible = false;
                }
                if (Common.highSpeedXML.speed > 0)
                {
                    setDeviceRate(0, 2);
                }
                // Returning to text mode sends the stored text rate again when it is positive.
                if (Common.curRate > 0)
                {
                    setDeviceRate(Common.curRate, 0);
                }
                asciiCtrl.getCurTabsName();
            }
            // The device list is shown only in mode 1, and the tool window is shown or hidden to
            // match.
            panelLeft.Visible = Common.curMode == 1;
            moveleftFrmPlace();
            bolChangingMode = false;
            this.Enabled = true;
        }

        private void aotoCheckDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The timer is stopped so that it does not reopen a port during the search. curBaud is
            // set to -1 first, so any other value after the dialog counts as a detected baud, with
            // Common.curPortName as the port.
            timerPort.Enabled = false;
            Common.curBaud = -1;
            if (!(serialPortToolStripMenuItem.DropDownItems.IndexOfKey("Close") == -1))
            {
                // Closes the open port through the Close entry, which also sets bolCloseSport.
                MenuItemserialPortDropDownItems_Click(serialPortToolStripMenuItem.DropDownItems["Close"], null);
            }
            // Each mode menu item is shown only if its mode is enabled in the configuration.
            aSCIIToolStripMenuItem.Visible = Common.asciiXML.AcciEnabled == 1;
            modbusToolStripMenuItem.Visible = Common.asciiXML.ModbusEnabled == 1;
            highSpeedToolStripMenuItem.Visible = Common.asciiXML.HighSpeedEnabled == 1;

            Common.DelayTimes(100);
            FrmAutoCheck frmAutoCheck = new FrmAutoCheck();
            frmAutoCheck.ShowDialog(this);
            frmAutoCheck.Dispose();
            frmAutoCheck = null;
            if (Common.curBaud != -1)
            {

                // Clears the close flag and sets the detected port as preferred, so Get_Serialport
                // opens it at once at the detected baud.
                bolCloseSport = false;
                iBaud = Common.curBaud;
                TempSerialPort = Common.curPortName;
                toolStripMenuItem2.Checked = iBaud == 9600;
                toolStripMenuItem3.Checked = iBaud == 115200;
                toolStripMenuItem4.Checked = iBaud == 460800;
                Get_Serialport();
                
            }
            else
            {
                Common.bShowDialogResult("未检测到传感器，请检查串口！", 0);
            }
          

            // The first enabled mode is entered, in the order text, register, high speed. The
            // timer is restarted only in these branches.
            if (Common.asciiXML.AcciEnabled == 1)
            {
                changeMode(0);
                if (Common.curRate == 0)
                {
                    // A text rate of 0 prompts the user to set up the sensor's reporting rate.
                    Common.bShowDialogResult("请初始化传感器并设置回传速率！", 0);
                }
                timerPort.Enabled = true;
            }
            else if (Common.asciiXML.ModbusEnabled == 1)
            {
                changeMode(1);
                timerPort.Enabled = true;
            }
            else if (Common.asciiXML.HighSpeedEnabled == 1)
            {
                changeMode(2);
                timerPort.Enabled = true;
            }


        }

        private void highSpeedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            changeMode(2);
        }

        /// <summary>
        /// Toggles recording. With flag 0 it opens a new file; with any other flag it closes the
        /// file and, only for flag 2, offers to open it in Notepad. Flags 1 and 3 close silently.
        /// </summary>
        private void toolRecordDataStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            if (Common.bRecordFlag == 0)
            {
                toolRecordDataStripMenuItem.ForeColor = Color.Red;
                // The file goes in a Data folder under the application path, named by mode prefix
                // (ASCII_, MODBUS_ or HighSpeed_) and a yyMMddHHmmss stamp with the .txt
                // extension.
                Common.strlogFile = Common.strAppPath + @"\Data";
                if (!Directory.Exists(Common.strlogFile))
                {
                    Directory.CreateDirectory(Common.strlogFile);
                }
                if (Common.curMode == 0)
                {
                    Common.strlogFile = Common.strlogFile + "\\" + "ASCII_" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt";
                } 
                else if (Common.curMode == 1)
                {
                    Common.strlogFile = Common.strlogFile + "\\" + "MODBUS_" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt";
                }
                else
                {
                    Common.strlogFile = Common.strlogFile + "\\" + "HighSpeed_" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt";
                } 
                Common.swRecord = new StreamWriter(Common.strlogFile);
                // Flag 1 marks recording as active for the code that writes to Common.swRecord.
                Common.bRecordFlag = 1;
                toolRecordDataStripMenuItem.Text = Common.LanguageC.getResult("保存数据","message");
                
            }
            else
            {
                int preFlag = Common.bRecordFlag;
                // The flag is cleared before the writer is flushed and closed.
                Common.bRecordFlag = 0;
                toolRecordDataStripMenuItem.Text = Common.LanguageC.getResult("记录数据", "message");
                
                Common.swRecord.Flush();
                Common.swRecord.Close();
                if (preFlag == 2)
                {
                    if (Common.bShowDialogResult("打开记录文件？", 3))
                    {
                        Process.Start("notepad.exe", Common.strlogFile);

                    }
                }
                toolRecordDataStripMenuItem.ForeColor = Color.Black;
            }
            this.Enabled = true;
        }

        private void toolClearDataStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Clears the view of the current mode. Mode 2, like any value other than 0 or 1, goes
            // to HighSpeedCtrl.
            if (Common.curMode == 0)
                asciiCtrl.ClearData();
            else if (Common.curMode == 1)
                frmRedReadWrite.ClearData();
            else
        HighSpeedCtrl.ClearData();

        }

        private void toolStripStatusLabel2_Click(object sender, EventArgs e)
        {

        }
    }
}
