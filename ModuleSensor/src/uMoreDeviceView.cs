/*
 * Shows a grid with one row per displayed register and three columns for each added device (raw
 * value, converted value, status), and fills it by polling the devices on a background thread. The
 * read thread groups the selected registers into runs of consecutive addresses through
 * getRegCount, queues one read frame per device and run on Common.DownCommandList, and polls
 * Common.modbusXML.RegArr[startAddr].statu for the reply. It decodes the reply bytes, then passes
 * each value through UpdateDatas, which finds the cell through RowColKeyConn, and ShowData, which
 * moves onto the UI thread. The UI thread and the worker share bolReading, bolSingleRead,
 * DeviceList, RegRowList and RegChooseList. AddDevice rebuilds the fixed columns and rows only
 * while bolIniGridOK is false, so a ClearAll must come before a rebuild; this is also why
 * RemoveDevice re-adds every remaining device. Labels built from commandArr send write frames to
 * every device, and the manual tab sends typed text or hex bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ModuleSensor
{
    public partial class uMoreDeviceView : UserControl
    {
        /// <summary>
        /// Passed to the DownCommand constructor for fixed-command writes and manual sends;
        /// ReadThread passes 1 directly instead.
        /// </summary>
        private byte cMode = 1;
        /// <summary>
        /// Floating label placed over the grid in panel5; CellMouseMove fills it with a register's
        /// description and CellMouseLeave hides it.
        /// </summary>
        Label tipMessage = new Label();
        /// <summary>
        /// Size of every fixed-command label; autoFitBtnPlace also uses it as the grid step, with 5
        /// px gaps.
        /// </summary>
        Size btnSize = new Size(90, 25);
        /// <summary>
        /// Set once the fixed columns and register rows exist; ClearAll resets it so that the next
        /// AddDevice rebuilds them.
        /// </summary>
        bool bolIniGridOK = false;
        int ReadInterval = 0;//设备间隔读取时间
        /// <summary>
        /// Shared between the UI thread and ReadThread: setting it false ends the read loop at its
        /// next check and also ends the wait for a reply.
        /// </summary>
        bool bolReading = false;
        /// <summary>
        /// Grid column of the sequence number; the address is at FixCol+1 and the register name at
        /// FixCol+2, after the checkbox in column 0, so device data starts at FixCol+3, which is
        /// column 4.
        /// </summary>
        int FixCol = 1;
        /// <summary>
        /// 缓存｛0｝1_3f=> row, col ；｛1｝1_3f=> row, col
        /// </summary>
        Dictionary<string, int[]> RowColKeyConn = new Dictionary<string, int[]>();

        /// <summary>
        /// 缓存寄存器的关联索引
        /// </summary>
        Dictionary<ushort, int> RegKeyIndex = new Dictionary<ushort, int>();

        /// <summary>
        /// Created in the constructor and docked into panel5; every grid read and write goes
        /// through it.
        /// </summary>
        uDataGridView.DataView dataView1 = null;
        /// <summary>
        /// Lets ShowData call itself again on the UI thread when the worker thread calls it.
        /// </summary>
        public delegate void showDelegate(int row, int col, string rawDatas,  string strData, int cIndex, double rValue);
      
        /// <summary>
        /// One entry per grid row, in the order of the readRegArr entries whose show flag is 1;
        /// each entry holds the register address and its readRegArr index.
        /// </summary>
        List<showRegInfo> RegRowList=new List<showRegInfo>();
        /// <summary>
        /// 设备地址列表
        /// </summary>
        List<string> DeviceList=new List<string>();
        /// <summary>
        /// 寄存器选择结果
        /// </summary>
        List<bool> RegChooseList = new List<bool>();
        /// <summary>
        /// Builds the grid host, the tooltip label and one clickable label per configured command;
        /// the grid columns themselves are added later by AddDevice.
        /// </summary>
        public uMoreDeviceView()
        {
            InitializeComponent();
            // int.Parse throws if the INI value under SoftSetup/ReadInterval is not an integer;
            // the default used is "180".
            ReadInterval = int.Parse(ConfigHelper.ReadWriteInI.ReadString("SoftSetup", "ReadInterval", "180").Trim());
            dataView1 = new uDataGridView.DataView();
            panel5.Controls.Add(dataView1);
            dataView1.Dock = DockStyle.Fill;
            // Grid events: a click on the checkbox column or a device column, and hover tips over
            // the register-name column.
            this.dataView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellDoubleClick);
            this.dataView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.CellClick);
            this.dataView1.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.CellMouseMove);
            dataView1.CellMouseLeave += new DataGridViewCellEventHandler(CellMouseLeave);
            // Select and read controls stay disabled until AddDevice has built the grid.
            panel3.Enabled = false;
            panel2.Visible = true;//面板2先放着，平时显示这个面板，面板3用于调试
            /*调试功能*/
            uRegTextBox1.setValue("", 0, "", 0, true);//先假冒一个，用于登记该控件的目的
            // The tip starts hidden and sits in front of the grid; AutoSize is off so the 110x45
            // size and centred text are kept.
            tipMessage.Visible = false;
            panel5.Controls.Add(tipMessage);
            tipMessage.AutoSize = false;
            tipMessage.BringToFront();
            tipMessage.Size = new Size(110, 45);
            tipMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            tipMessage.BackColor = Color.Ivory;

            // Each command label is stored back in commandArr[i].cmdlabel so that autoFitBtnPlace
            // can move it later.
            if (Common.modbusXML.commandArr.Count>0)
            {
                for (int i = 0; i < Common.modbusXML.commandArr.Count; i++)
                {
                    Label newBtn = new Label();
                    // lbl_Click reads the command index back from this name with Substring(3); for
                    // example "cmd12" gives 12.
                    newBtn.Name = "cmd" + i;
                    newBtn.Text = Common.modbusXML.commandArr[i].name;
                    newBtn.AutoSize = false;
                    newBtn.Size = btnSize;
                    tabFixedCmd.Controls.Add(newBtn);
                    Common.modbusXML.commandArr[i].cmdlabel = newBtn;
                    newBtn.MouseLeave += new EventHandler(this.lbl_MouseLeave);
                    newBtn.MouseMove += new MouseEventHandler(this.lbl_MouseMove);
                    newBtn.MouseDown += new MouseEventHandler(this.lbl_MouseDown);
                    newBtn.MouseUp += new MouseEventHandler(this.lbl_MouseUp);
                    newBtn.BackColor = SystemColors.ControlLight;
                    newBtn.BorderStyle = BorderStyle.FixedSingle;
                    newBtn.TextAlign = ContentAlignment.MiddleCenter;
                    newBtn.Click += new EventHandler(lbl_Click);
                }
                // Lays the labels out only after all of them exist, since the layout wraps based
                // on how many there are.
                autoFitBtnPlace();
            }
            else
            {
                // With no configured commands, the fixed-command tab at index 0 is removed,
                // leaving only the manual tab.
                tabControl1.TabPages.RemoveAt(0);
            }
            // Translates the texts of this control's children using the "message" section.
            Common.LanguageC.EnumControlConvertLanguage(this, "message");
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refreshes Common.bolHotKey and re-lays out the labels when the fixed-command tab
            // becomes visible.
            getCurTabsName();
        }

        /// <summary>
        /// 按钮自动靠齐 
        /// </summary>
        private void autoFitBtnPlace()
        {
            // 界面自动缩放（InitializeComponent内）引发的Resize早于按钮创建，此时不排列
            if (Common.modbusXML.commandArr.Count>0 && Common.modbusXML.commandArr[0].cmdlabel != null)
            {
                //调用道软件的命令有多少个
                //调整按钮位置
                int MaxWidth = tabFixedCmd.Width;
                // Labels flow left to right and wrap when the next one would pass the tab width.
                // With a width of 300: labels go at 5, 100 and 195; after the third, BtnLeft is
                // 290 and 290+90 > 300, so the row wraps to top 35. This gives three labels per
                // row.
                int BtnLeft = 5;
                int BtnTop = 5;//是当前行的top距离
                for (int i = 0; i < Common.modbusXML.commandArr.Count; i++)
                {
                    Common.modbusXML.commandArr[i].cmdlabel.Location = new Point(BtnLeft, BtnTop);
                    BtnLeft = BtnLeft + btnSize.Width + 5;
                    // The last label never causes a wrap, so no empty row is added below it.
                    if ((BtnLeft + btnSize.Width) > MaxWidth && i != Common.modbusXML.commandArr.Count-1)
                    {
                        BtnTop = BtnTop + btnSize.Height + 5;
                        BtnLeft = 5;
                    }
                }
                // Sizes the bottom panel to the last row plus room for the tab headers; a single
                // row gives 5+25+30 = 60.
                panelBottom.Height = BtnTop + btnSize.Height + 30;
            }
        }

        /// <summary>
        /// Hover, press and leave handlers only change the label colour, to give button-like
        /// feedback.
        /// </summary>
        private void lbl_MouseMove(object sender, MouseEventArgs e)
        {
            ((Label)sender).BackColor = SystemColors.InactiveBorder;
        }
        /// <summary>
        /// Returns the selected tab's caption and sets Common.bolHotKey true only while the
        /// fixed-command tab is selected.
        /// </summary>
        public string getCurTabsName()
        {
            string strText = tabControl1.SelectedTab.Text;
            
            Common.bolHotKey = tabControl1.SelectedTab.Name == "tabFixedCmd";
            if (Common.bolHotKey)
            {
                autoFitBtnPlace();
            }
            return strText;
        }
        private void lbl_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = SystemColors.ControlLight;
        }

        private void lbl_MouseDown(object sender, MouseEventArgs e)
        {
            ((Label)sender).BackColor = SystemColors.InactiveCaption;
        }

        private void lbl_MouseUp(object sender, MouseEventArgs e)
        {
            ((Label)sender).BackColor = SystemColors.InactiveBorder;
        }

        /// <summary>
        /// Writes the clicked command's default value to its register on every listed device, then
        /// queues any extra writes from wothercmdArr. Nothing is sent while no serial port is open.
        /// </summary>
        private void lbl_Click(object sender, EventArgs e)
        {
            //发送指令
            if (Common.CurOpenSerialPort == string.Empty)
                return;
            // The control is disabled while frames are built, and re-enabled on every exit path
            // below.
            this.Enabled = false;
            string lblName = ((Label)sender).Name;
            int cIndex = int.Parse(lblName.Substring(3));//获取指令下标  
            byte[] data;
            double defV = Common.modbusXML.commandArr[cIndex].defvalue;
            string strDefV;
            short sDefV = 0;
            if (Common.modbusXML.commandArr[cIndex].wfun != string.Empty)
            {
                // When wfun is set, the default value is first passed through
                // Common.JavaExe.bCallFunc, with backslashes doubled in the text form; a failed
                // call aborts the whole click.
                if (Common.JavaExe.bCallFunc(defV.ToString().Replace("\\","\\\\"), Common.modbusXML.commandArr[cIndex].wfun, out strDefV))
                {
                    // The function result is parsed as a double, then truncated to short; for
                    // example "12.7" gives 12.
                    sDefV = (short)double.Parse(strDefV);
                }
                else
                {
                    MessageBox.Show("函数转换失败！");
                    this.Enabled = true;
                    return;
                }
            }
            else
            {
                sDefV = (short)defV;
            }
            ushort regAddr = (ushort)(Common.modbusXML.commandArr[cIndex].addr);
            for (int i = 0; i < DeviceList.Count; i++)
            {
                // Device IDs are hex strings; for example "1A" becomes address 26.
                byte dAddr = Convert.ToByte(DeviceList[i], 16);
                // A frame that fails to build for one device shows a message and the loop moves on
                // to the next device; the other devices still get their writes.
                if (Common.SAgreement.getWrite(dAddr, regAddr, sDefV, out data) == SensorAgreement.Agreement.CALLCORRECT)
                {
                    DownCommand cmd = new DownCommand(cMode);
                    cmd.cIndex = cIndex;
                    cmd.iType = 1;
                    cmd.bolSearch = false;
                    cmd.delay = 50;
                    cmd.cmdtype = 1;
                    cmd.data = data;
                    Common.DownCommandList.Enqueue(cmd);
                    //还有其他指令需要一起处理
                    for (int j = 0; j < Common.modbusXML.commandArr[cIndex].wothercmdArr.Count; j++)
                    {
                        // The extra writes go to the same device, using their own fixed address
                        // and value instead of the command's default.
                        short dv = (short)(Common.modbusXML.commandArr[cIndex].wothercmdArr[j].value);
                        if (Common.SAgreement.getWrite(dAddr, (ushort)(Common.modbusXML.commandArr[cIndex].wothercmdArr[j].addr), dv, out data) == SensorAgreement.Agreement.CALLCORRECT)
                        {
                            cmd = new DownCommand(cMode);
                            cmd.cIndex = cIndex;
                            cmd.iType = 1;
                            cmd.cmdtype = 1;
                            cmd.bolSearch = false;
                            cmd.delay = 50;
                            cmd.data = data;
                            Common.DownCommandList.Enqueue(cmd);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("无法下发指令");
                }
            }
            this.Enabled = true;
        }

        private void CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            tipMessage.Visible = false;
        }

        /// <summary>
        /// Column 3 holds the register name; hovering it shows the register's describe text 25 px
        /// below the cell, and only when that text is not empty.
        /// </summary>
        private void CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex == 3)
            {
                // RegKeyIndex maps the row's register address to its readRegArr index.
                int cIndex = RegKeyIndex[RegRowList[e.RowIndex].addr];
                if (Common.modbusXML.readRegArr[cIndex].describe != string.Empty)
                {
                    Point p = dataView1.getRowCelPoint(e.RowIndex, e.ColumnIndex);
                    tipMessage.Text = Common.modbusXML.readRegArr[cIndex].describe;
                    tipMessage.Visible = true;
                    tipMessage.Location = new Point(p.X, p.Y + 25);
                }
            }
        }

        /// <summary>
        /// A click on column 0 copies the checkbox state into RegChooseList; a click on a device
        /// column loads that device's register into uRegTextBox1.
        /// </summary>
        private void CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == 0 && e.RowIndex > -1)
            {
                RegChooseList[e.RowIndex] = bool.Parse(dataView1.CellValue(e.RowIndex, e.ColumnIndex));
            }
            if (e.RowIndex > -1 && e.ColumnIndex>3)
            {
                int deviceIndex = (e.ColumnIndex + 1-3) / 3;
                int selCol = e.ColumnIndex + 1 - ((e.ColumnIndex + 1-3) % 3);
                if (e.ColumnIndex + 1-3 >= 3 && (e.ColumnIndex + 1-3) % 3 == 0)
                {
                    selCol = e.ColumnIndex + 1-3;
                    if (deviceIndex > 0)
                    {
                        deviceIndex--;
                    }
                }
                // Device columns start at 4 in groups of three, and (c-3)%3 is 1 for raw, 2 for
                // converted and 0 for status. Column 5 gives device 0, remainder 2, selCol 4.
                // Column 6 gives 1 then device 0, selCol 4. Column 7 gives device 1, selCol 7. In
                // every case selCol ends on the raw-value column.
                deviceIndex = (e.ColumnIndex-3) / 3;
                if ((e.ColumnIndex-3) % 3 == 0)
                {
                    selCol = e.ColumnIndex - 2;
                    deviceIndex--;
                }
                else if ((e.ColumnIndex-3) % 3 == 2)
                {
                    selCol = e.ColumnIndex - 1;
                }
                else
                {
                    selCol = e.ColumnIndex;
                }
                Console.WriteLine("e.ColumnIndex=" + e.ColumnIndex);
                // Passes the device ID, register address, raw cell text and readRegArr index, so
                // the edit box works on the cell's register and device.
                uRegTextBox1.setValue(DeviceList[deviceIndex],RegRowList[e.RowIndex].addr, dataView1.CellValue(e.RowIndex, selCol),RegKeyIndex[RegRowList[e.RowIndex].addr],true);
            }
        }

        private void CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            
        }
        /// <summary>
        /// 确认转换完成后，显示
        /// </summary>

        private void ShowData(int row, int col, string rawDatas, string strData, int cIndex, double rValue)
        {
            // Invoke blocks the worker thread until the UI thread has written the cells.
            if (this.InvokeRequired)
            {
                this.Invoke(new showDelegate(ShowData), new object[] { row, col,  rawDatas, strData, cIndex, rValue });
                return;
            }
            try
            {
                // "@" marks a failed or short read: only the status cell at col+2 is cleared, and
                // the previous raw and converted values stay in place.
                if (strData == "@")
                {
                    dataView1.setValue(row, col + 2, "");
                }
                else
                {
                    string strV;
                    // The converted text comes from rValue, not from strData. With rfun set it
                    // goes through bCallFunc, and a failed call leaves an empty cell; without rfun
                    // the plain number is shown.
                    if (Common.modbusXML.readRegArr[cIndex].rfun!=string.Empty)
                    {
                        if (!Common.JavaExe.bCallFunc(rValue.ToString().Replace("\\","\\\\"), Common.modbusXML.readRegArr[cIndex].rfun, out strV))
                        {
                            strV = "";
                        }
                    }
                    else
                    {
                        strV = rValue.ToString ();
                    }
                    strData = strV;
                    // col is the device's raw-value column; the converted value and the localized
                    // success text fill the next two columns.
                    dataView1.setValue(row, col, rawDatas);
                    dataView1.setValue(row, col + 1, strData);
                    dataView1.setValue(row, col + 2, Common.LanguageC.getResult("成功", "message"));
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        public void UpdateDatas(string deviceId, ushort RegAddr, string rawDatas, string strDatas, int cIndex,double rValue)
        {
            // Key is the device ID plus the lowercase hex address padded to at least two digits;
            // for example device "01" and register 0x3F give "01_3f", and 0x100 gives "01_100".
            // Keys with no cell, such as a device that is no longer listed, are ignored.
            string keyV = deviceId + "_" + RegAddr.ToString("x2");
            if (RowColKeyConn.ContainsKey(keyV))
            {
                ShowData(RowColKeyConn[keyV][0], RowColKeyConn[keyV][1],   rawDatas,  strDatas, cIndex, rValue);
            }
        }

        public void Exit()
        {
            // Only clears the flag; the read thread ends at its next check.
            bolReading = false;
        }
        /// <summary>
        /// 添加设备
        /// </summary>
        /// <param name="deviceId"></param>
        public void AddDevice(string deviceId)
        {

            // Clears the edit box, since column positions may shift.
            uRegTextBox1.setValue("", 0, "", 0, true);
            // bolIniGridOK is false after ClearAll, so the fixed columns and register rows are
            // rebuilt only after a clear.
            if (!bolIniGridOK)
            {
                // Clearing DeviceList here is why RemoveDevice copies the list before it re-adds
                // the devices.
                DeviceList.Clear();
                // The four fixed columns are checkbox, sequence number, hex address and register
                // name.
                dataView1.AddColumns(Common.LanguageC.getResult("选择", "message"), DataGridViewContentAlignment.MiddleCenter, "", 25, 1);
                dataView1.AddColumns(Common.LanguageC.getResult("序号", "message"), DataGridViewContentAlignment.MiddleCenter, "", 40, 0);
                dataView1.AddColumns(Common.LanguageC.getResult("地址", "message"), DataGridViewContentAlignment.MiddleCenter, "", 45, 0);
                dataView1.AddColumns(Common.LanguageC.getResult("寄存器", "message"), DataGridViewContentAlignment.MiddleCenter, "", -1, 0);//暂时手动设置宽度（原始值+值+成功失败+间距10Px）
            }
            // A device ID that is already listed adds no columns, but the selection still resets
            // and a read still starts below.
            if (!DeviceList.Contains(deviceId))
            {
                //每一个设备三个标题：原始值，转换后值，状态
                dataView1.AddColumns(Common.LanguageC.getResult("原始值", "message"), DataGridViewContentAlignment.MiddleCenter, "【" + deviceId + "】" + Common.LanguageC.getResult("设备", "message"), -1, 0);//暂时手动设置宽度（原始值+值+成功失败+间距10Px）
                dataView1.AddColumns(Common.LanguageC.getResult("转换后值", "message"), DataGridViewContentAlignment.MiddleCenter, "【" + deviceId + "】" + Common.LanguageC.getResult("设备", "message"), -1, 0);//暂时手动设置宽度（原始值+值+成功失败+间距10Px）
                // The three columns share the merged header "【id】device" set up by MergeHeader
                // below.
                dataView1.AddColumns(Common.LanguageC.getResult("状态", "message"), DataGridViewContentAlignment.MiddleCenter, "【" + deviceId + "】" + Common.LanguageC.getResult("设备", "message"), 45, 0);//暂时手动设置宽度（原始值+值+成功失败+间距10Px）
                DeviceList.Add(deviceId);
                if (!bolIniGridOK)
                {
                    // Rows are built only for the first device after a clear: one row per
                    // readRegArr entry whose show flag is 1.
                    RegRowList.Clear();
                    RegChooseList.Clear();
                    RowColKeyConn.Clear();
                    int thisIndex = 0;
                    for (int i = 0; i < Common.modbusXML.readRegArr.Count; i++)
                    {
                        if (Common.modbusXML.readRegArr[i].show==1)
                        {
                            dataView1.AddRow();
                            dataView1.setValue(thisIndex, FixCol, (thisIndex + 1).ToString());
                            dataView1.setValue(thisIndex, FixCol + 1, Common.modbusXML.readRegArr[i].addr.ToString("x2"));
                            dataView1.setValue(thisIndex, FixCol + 2, Common.modbusXML.readRegArr[i].name);
                            RegRowList.Add(new showRegInfo((ushort)(Common.modbusXML.readRegArr[i].addr), i));
                            RegChooseList.Add(false);
                            // RegKeyIndex is never cleared, and for a repeated address it keeps
                            // the first readRegArr index.
                            if (!RegKeyIndex.ContainsKey((ushort)Common.modbusXML.readRegArr[i].addr))
                            {
                                RegKeyIndex.Add((ushort)Common.modbusXML.readRegArr[i].addr, i);
                            }
                            thisIndex++;
                        }
                    }
                    bolIniGridOK = true;
                }
                //对该设备上的寄存器进行的数据区进行创建
                for (int i = 0; i < RegRowList.Count; i++)
                {
                    string keyV = deviceId + "_" + RegRowList[i].addr.ToString("x2");
                    // Maps each register of the new device to its row and raw-value column:
                    // (Count-1)*3 + FixCol + 3, so the first device gets 4 and the second gets 7.
                    RowColKeyConn.Add(keyV, new int[2] { i, (DeviceList.Count - 1) * 3 + FixCol + 3 });
                }
                dataView1.MergeHeader();
            }

            panel3.Enabled = true;
            // Checking the box fires chkSelect_CheckedChanged, which selects all rows; when it is
            // already checked, the same work is done directly here.
            if (!chkSelect.Checked)
            {
                chkSelect.Checked = true;
            }
            else
            {
                for (int i = 0; i < RegRowList.Count; i++)
                {
                    dataView1.setValue(i, 0, true);
                    RegChooseList[i] = true;
                }
                chkSelect.Text = Common.LanguageC.getResult("反选", "message");
            }
            // btnRead_Click toggles, so this starts the loop when it is idle and stops it when it
            // is already running.
            btnRead_Click(null, null);
        }
        /// <summary>
        /// 移除设备
        /// </summary>
        public void RemoveDevice(string deviceId)
        {
            // Removes the device, clears the grid and re-adds the remaining devices in their old
            // order, so their column positions are recomputed.
            if (DeviceList.Contains(deviceId))
            {
                DeviceList.Remove(deviceId);
                ClearAll();
                string[] notExitsItems = DeviceList.ToArray();
                for (int i = 0; i < notExitsItems.Length; i++)
                {
                    AddDevice(notExitsItems[i]);
                }
            }      
        }
        /// <summary>
        /// 清除所有设备数据
        /// </summary>
        public void ClearAll()
        {
            // Stops reading, then waits 200 via Common.DelayTimes before clearing the grid that
            // the worker writes to.
            bolReading = false;
            btnRead.Text = Common.LanguageC.getResult("循环读取", "message");  
            Common.DelayTimes(200);
            bolIniGridOK = false;
            dataView1.ClearAll();
            panel3.Enabled = false;
        }
        private void btnGuoLu_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Starts the continuous loop on a background thread, or stops it when it is running;
        /// single read is disabled while the loop runs.
        /// </summary>
        private void btnRead_Click(object sender, EventArgs e)
        {
            if (!bolReading)
            {
                btnSingleRead.Enabled = false;
                bolSingleRead = false;
                btnRead.Text = Common.LanguageC.getResult("停止读取", "message");               
                bolReading = true;
                Thread thdRead = new Thread(ReadThread);
                thdRead.IsBackground = true;
                thdRead.Start();
            }
            else
            {
                btnRead.Text = Common.LanguageC.getResult("循环读取", "message");
                bolReading = false;
                btnSingleRead.Enabled = true;
            }
        }
        /// <summary>
        /// 要读取的寄存器起始地址和寄存器数量
        /// </summary>
        /// <param name="cIndex"></param>
        /// <param name="startAddr"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private bool getRegCount(int cIndex, out ushort startAddr, out int count, out int tIndex)
        {          
            // Finds the next run of consecutive selected addresses in sorted order, starting at
            // the cIndex-th selected one. tIndex returns the last index in the run, and the caller
            // passes tIndex+1 next time. For example, with 0x10, 0x11, 0x12 and 0x20 selected:
            // cIndex 0 gives start 0x10, count 3, tIndex 2; cIndex 3 gives 0x20, count 1; cIndex 4
            // wraps back to 0. It returns false only when nothing is selected.
            bool bolResult = false;
            tIndex = cIndex;
            count = 0;
            startAddr = 0;
            List<ushort> selRegList = new List<ushort>();
            for (int i = 0; i < RegChooseList.Count; i++)
            {
                if (RegChooseList[i])//显示是选中的进行连续寄存器的识别
                {
                    selRegList.Add(RegRowList[i].addr);
                }
            }
            if (selRegList.Count > 0)
            {
                count = 1;
                selRegList.Sort();
                if (tIndex >= selRegList.Count)
                {
                    tIndex = 0;                  
                }
                startAddr = selRegList[tIndex];//从第一个开始
                int tStart = tIndex + 1;
                for (int i = tStart; i < selRegList.Count; i++)
                {
                    // The address at i must equal startAddr + (i - tStart + 1) to extend the run;
                    // the first gap ends it.
                    if ((selRegList[i] - startAddr) == (i - tStart + 1))
                    {
                        tIndex = i;//用于给下一次循环时计数点
                        count++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            bolResult = (count > 0);
            return bolResult;
        }

        private void ReadThread()
        {
            // cIndex moves through the selected registers run by run across the loop passes, so
            // the passes take turns over all the runs.
            int cIndex = 0;
            
            int count = 0;
            int tIndex = 0;
            byte[] data = null;
            ushort startAddr;
           
            string S16Datas = "";

           
            string strDatas = "";
            byte[] bDatas = null;
            StringBuilder sb = new StringBuilder();
            string[] rawDatas = new string[30];
            // The loop ends when reading stops, the mode leaves 1, or the grid has no rows or
            // devices.
            while (bolReading &&Common.curMode==1 && RegRowList.Count > 0 && DeviceList.Count > 0)
            {
                if (getRegCount(cIndex, out startAddr, out count, out tIndex))
                {
                    sb.Clear();
                    // A bRecordFlag of 1 means recording was just requested: the header line is
                    // written once and the flag moves to 2.
                    if (Common.bRecordFlag == 1)
                    {
                        sb.Clear();
                        Common.bRecordFlag = 2;
                        for (int j = 0; j < rawDatas.Length; j++)
                        {
                            rawDatas[j] = "";
                        }
                        sb.Append(Common.LanguageC.getResult("设备", "message") + "\t" + Common.LanguageC.getResult("时间", "message") + "\t" + Common.LanguageC.getResult("原始数据", "message") + "\t");
                        for (int i = 0; i < Common.modbusXML.readRegArr.Count; i++)
                        {
                            if (Common.modbusXML.readRegArr[i].show == 1)
                            {
                                sb.Append(Common.modbusXML.readRegArr[i].name + "(" + Common.LanguageC.getResult("原始值", "message") + ")" + "\t");
                                sb.Append(Common.modbusXML.readRegArr[i].name + "\t");
                            }
                        }
                        sb.Append(Environment.NewLine);
                    }
                    for (int j = 0; j < DeviceList.Count; j++)
                    {
                        
                        if (Common.curMode != 1)
                        {
                            break;
                        }
                        else if (DeviceList.Count == 0)
                        {
                            break;
                        }
                        // The frame is built from the hex device ID; a device whose frame fails to
                        // build is skipped for this run.
                        if (Common.SAgreement.getRead(Convert.ToByte(DeviceList[j], 16), startAddr, count, ref data) == SensorAgreement.Agreement.CALLCORRECT)
                        {                           
                            try
                            {
                                // statu is reset to 0 before queueing, so any non-zero value
                                // afterwards comes from this request's reply.
                                Common.modbusXML.RegArr[startAddr].statu = 0;
                                DownCommand readCMD = new DownCommand(1);
                                readCMD.cIndex = startAddr;
                                readCMD.iType = 0;
                                readCMD.bolSearch = true;
                                readCMD.delay = 200;
                                readCMD.data = data;
                                Common.DownCommandList.Enqueue(readCMD);
                                //等待返回机制，成功或者失败都完成
                                int readIndex = RegKeyIndex[startAddr];
                                int thisNum = 0;
                                // Waits up to 200 passes of DelayTimes(1) for a reply, and leaves
                                // early if reading stops, the mode changes or the devices are
                                // cleared.
                                for (int delayI = 0; delayI < 200; delayI++)
                                {
                                    if (Common.modbusXML.RegArr[startAddr].statu != 0)
                                    {
                                        break;
                                    }
                                    else if (!bolReading)
                                    {
                                        break;

                                    }
                                    else if (Common.curMode != 1)
                                    {
                                        break;
                                    }
                                    else if (DeviceList.Count == 0)
                                    {
                                        break;
                                    }
                                    Common.DelayTimes(1);
                                }
                                // statu 1 means data arrived. Any other value, including 0 after a
                                // timeout, marks every register in the run with "@".
                                if (Common.modbusXML.RegArr[startAddr].statu == 1)
                                {
                                    double regValue;
                                    bool bolGetD;


                                    if (Common.bRecordFlag == 2)
                                    {
                                        // The whole reply is kept as spaced hex for this device's
                                        // record line.
                                        for (int k = 0; k < Common.modbusXML.RegArr[startAddr].resultData.Length; k++)
                                        {
                                            rawDatas[j] += Common.modbusXML.RegArr[startAddr].resultData[k].ToString("x2") + " ";
                                        }
                                    }
                                    regValue = 0.0;
                                    bolGetD = false;
                                    // resultData[2] is the byte count and the data starts at index
                                    // 3, as in a Modbus read response. Each value uses the size of
                                    // its readRegArr entry (8, 4, or else 2 bytes), and k also
                                    // moves past that value's extra bytes.
                                    for (int k = 0; k < Common.modbusXML.RegArr[startAddr].resultData[2]; k++)
                                    {

                                        bolGetD = false;
                                        if (Common.modbusXML.readRegArr[readIndex].size == 8)
                                        {
                                            //把8个字节的数据给取出来
                                            if (Common.modbusXML.RegArr[startAddr].resultData.Length >= (3 + k + 8))
                                            {
                                                // The bytes are reversed so that BitConverter, which
                                                // reads little-endian on the usual platforms, gives
                                                // the big-endian value; for example 01 02 becomes
                                                // {02,01}, and ToInt16 gives 258.
                                                bDatas = new byte[8] { Common.modbusXML.RegArr[startAddr].resultData[3 + k + 7], Common.modbusXML.RegArr[startAddr].resultData[3 + k + 6], Common.modbusXML.RegArr[startAddr].resultData[3 + k + 5], Common.modbusXML.RegArr[startAddr].resultData[3 + k + 4],
                                                                       Common.modbusXML.RegArr[startAddr].resultData[3 + k + 3], Common.modbusXML.RegArr[startAddr].resultData[3 + k + 2], Common.modbusXML.RegArr[startAddr].resultData[3 + k + 1], Common.modbusXML.RegArr[startAddr].resultData[3 + k]};
                                                regValue = BitConverter.ToInt64(bDatas, 0);//默认为小字节序，需要实时转换
                                                bolGetD = true;
                                            }
                                            k = k + 7;
                                        }
                                        else if (Common.modbusXML.readRegArr[readIndex].size == 4)
                                        {
                                            //把4个字节的数据给取出来
                                            if (Common.modbusXML.RegArr[startAddr].resultData.Length >= (3 + k + 4))
                                            {
                                                bDatas = new byte[4] {Common.modbusXML.RegArr[startAddr].resultData[3 + k + 3], Common.modbusXML.RegArr[startAddr].resultData[3 + k + 2], Common.modbusXML.RegArr[startAddr].resultData[3 + k + 1], Common.modbusXML.RegArr[startAddr].resultData[3 + k]};
                                                regValue = BitConverter.ToInt32(bDatas, 0);//默认为小字节序，需要实时转换
                                                bolGetD =true;
                                            }
                                            k = k + 3;

                                        }
                                        else
                                        {
                                            //2个字节
                                            if (Common.modbusXML.RegArr[startAddr].resultData.Length >= (3 + k + 2))
                                            {
                                                bDatas = new byte[2] { Common.modbusXML.RegArr[startAddr].resultData[3 + k + 1], Common.modbusXML.RegArr[startAddr].resultData[3 + k ]};
                                                regValue = BitConverter.ToInt16(bDatas, 0);//默认为小字节序，需要实时转换
                                                bolGetD = true;
                                            }
                                            k++;
                                        }
                                        // S16Datas rebuilds the bytes in wire order, such as "01
                                        // 02 ". strDatas only has to differ from "@", because
                                        // ShowData computes the converted text from regValue.
                                        if (bolGetD)
                                        {
                                            strDatas = S16Datas;
                                            S16Datas = "";
                                            foreach (var item in bDatas)
                                            {
                                                S16Datas = item.ToString("x2") + " " + S16Datas;
                                            }
                                        }
                                        else
                                        {
                                            strDatas = "@";
                                        }
                                        //重新创建数据空间，可以进行增加寄存器
                                        //当有重新打开设备列表的时候，异步线程中的空间为空
                                        if (DeviceList.Count == 0)
                                        {
                                            break;
                                        }
                                        // thisNum counts decoded values from startAddr, and
                                        // readIndex moves to the next readRegArr entry; decoding
                                        // stops after count values.
                                        UpdateDatas(DeviceList[j], (ushort)(startAddr + thisNum), S16Datas, strDatas, readIndex,  regValue);
                                        thisNum++;
                                        readIndex++;
                                        if (thisNum >= count)
                                        {
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    //将该设备的寄存器关联数据进行清空
                                    for (int k = 0; k < count; k++)
                                    {
                                        if (DeviceList.Count == 0)
                                        {
                                            break;
                                        }
                                        // The failure path clears each register's status for this
                                        // device across the whole run.
                                        UpdateDatas(DeviceList[j], (ushort)(startAddr + k), S16Datas, "@",0,0.0);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception ends the device loop for this run; the next run
                                // still follows.
                                Console.WriteLine("读取出错：" + ex.Message);
                                break;
                            }
                        }
                    }
                    // The next pass starts after the last address of this run.
                    cIndex = tIndex + 1;
                    // Each device that got data writes one record line: ID, time, raw reply, then
                    // the raw and converted cells of each shown row, read from columns 4+j*3 and
                    // 5+j*3.
                    if (Common.bRecordFlag == 2)
                    {
                        for (int j = 0; j < DeviceList.Count; j++)
                        {
                            if (rawDatas[j] != string.Empty)
                            {
                                sb.Append(" " + DeviceList[j] + "\t");
                                sb.Append(" " + DateTime.Now.ToString("HH:mm:ss.fff") + "\t");
                                sb.Append(rawDatas[j] + "\t");
                                int SaveIndex = 0;
                                for (int i = 0; i < Common.modbusXML.readRegArr.Count; i++)
                                {
                                    if (Common.modbusXML.readRegArr[i].show == 1)
                                    {
                                        int showI = (4 + j * 3);
                                        sb.Append(dataView1.CellValue(SaveIndex, showI + 0) + "\t");
                                        sb.Append(dataView1.CellValue(SaveIndex, showI + 1) + "\t");
                                        SaveIndex++;
                                    }
                                }
                                sb.Append(Environment.NewLine);
                            }
                        }
                        if (Common.bRecordFlag == 2)
                        {
                            Common.swRecord.Write(sb.ToString());
                        }
                        for (int j = 0; j < rawDatas.Length; j++)
                        {
                            rawDatas[j] = "";
                        }
                    }
                }              
                // A single read ends after one run of consecutive registers.
                if (bolSingleRead)
                {
                    break;
                }
                // Pause of 50 ms between runs.
                Thread.Sleep(50);
            }
            // The UI updates run on the UI thread: re-enable the control after a single read, and
            // reset the read button when the mode has left 1.
            this.Invoke(new MethodInvoker(() =>{
                if (bolSingleRead)
                {
                    bolSingleRead = false;
                    this.Enabled = true;
                }
                if (Common.curMode != 1)
                {
                    btnRead.Text = Common.LanguageC.getResult("循环读取", "message");
                    btnSingleRead.Enabled = true;
                }
            }));            
            bolReading = false;
        }
        /// <summary>
        /// 清除所有设备上的数据
        /// </summary>
        public void ClearData()
        {
            // Clears the raw, converted and status cells of every device; device i starts at
            // column 4+i*3.
            for (int i = 0; i < DeviceList.Count; i++)
            {
                int j = 0;
                for (int k = 0; k < Common.modbusXML.readRegArr.Count; k++)
                {
                    if (Common.modbusXML.readRegArr[k].show == 1)
                    {
                        int showI = (4 + i * 3);
                        dataView1.setValue(j, showI + 0, "");
                        dataView1.setValue(j, showI + 1, "");
                        dataView1.setValue(j, showI + 2, "");//清除成功/失败
                        j++;
                    }
                }
            }
        }

        private void chkSelect_CheckedChanged(object sender, EventArgs e)
        {
            // Checking selects all rows; unchecking inverts each row's current checkbox, and a
            // cell that cannot be parsed counts as false and so becomes selected.
            if (chkSelect.Checked)
            {
                for (int i = 0; i < RegRowList.Count; i++)
                {
                    dataView1.setValue(i, 0, true);
                    RegChooseList[i] = true;
                }
                chkSelect.Text = "反选";
            }
            else
            {
                for (int i = 0; i < RegRowList.Count; i++)
                {
                    bool bolN = false;
                    try
                    {
                        bolN = bool.Parse(dataView1.CellValue(i, 0));
                    }
                    catch (Exception)
                    {
                    }                  
                    dataView1.setValue(i, 0, !bolN);
                    RegChooseList[i] = !bolN;
                }
                chkSelect.Text = "全选";
            }
        }
        /// <summary>
        /// Read by ReadThread to stop after one run, and cleared again in its final Invoke.
        /// </summary>
        bool bolSingleRead = false;
        /// <summary>
        /// 单次读取
        /// </summary>
        private void btnSingleRead_Click(object sender, EventArgs e)
        {
            // The whole control stays disabled until ReadThread re-enables it through Invoke after
            // its single run.
            this.Enabled = false;
            bolSingleRead = true;
            bolReading = true;
            Thread thd = new Thread(ReadThread);
            thd.IsBackground = true;
            thd.Start();        
        }

        /// <summary>
        /// 控制指令下发
        /// </summary>
        private void btnParmCommand_Click(object sender, EventArgs e)
        {
            // Opens the control-command dialog with a copy of the device list, modal to this
            // control, and disposes it after it closes.
            FrmParmsCommand f = new FrmParmsCommand(DeviceList.ToArray());
            f.ShowDialog(this);
            f.Dispose();
            f = null;
        }
        /// <summary>
        /// 重新自动选择一个合理的排列
        /// </summary>
        private void uMoreDeviceView_Resize(object sender, EventArgs e)
        {
            // Re-flows the command labels to the new width; autoFitBtnPlace skips this until the
            // labels exist.
            autoFitBtnPlace();
        }

        /// <summary>
        /// 发送报文 -16进制测试方法
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            // Sends the text box content as a raw frame, either parsed as hex or encoded as text,
            // and optionally followed by a newline.
            if (Common.CurOpenSerialPort == string.Empty)
                return;
            string sendBuf = txtSend.Text;
            if (sendBuf == string.Empty)
            {
                Common.bShowDialogResult("请输入指令！", 0);
                return;
            }
            this.Enabled = false;
            try
            {
                List<byte> cBuf = new List<byte>();

                if (chkSendHex.Checked)
                {

                    // Lowercases the text and strips "0x" and spaces, then needs an even digit
                    // count; for example "0x01 03" becomes "0103", which gives {01,03}. A non-hex
                    // pair makes Convert.ToByte throw, and the catch reports it.
                    sendBuf = sendBuf.ToLower();
                    sendBuf = sendBuf.Replace("0x", "").Replace(" ", "");
                    if (sendBuf.Length % 2 != 0)
                    {
                        Common.bShowDialogResult("指令格式错误！", 0);
                        this.Enabled = true;
                        return;
                    }
                    for (int i = 0; i < sendBuf.Length; i = i + 2)
                    {
                        cBuf.Add(Convert.ToByte(sendBuf.Substring(i, 2), 16));
                    }
                }
                else
                {
                    // Text mode sends the system default encoding's bytes.
                    cBuf.AddRange(System.Text.Encoding.Default.GetBytes(sendBuf));
                }
                if (chkNewRows.Checked)
                {
                    // Adds Environment.NewLine in the same encoding after either form.
                    cBuf.AddRange(System.Text.Encoding.Default.GetBytes(System.Environment.NewLine));
                }
                DownCommand cmd = new DownCommand(cMode);
                cmd.cIndex = 0;
                cmd.iType = 0;
                cmd.data = cBuf.ToArray();
                Common.DownCommandList.Enqueue(cmd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Common.LanguageC.getResult("指令下发失败", "message") + Common.LanguageC.getResult("：", "message") + ex.Message);
            }
            this.Enabled = true;
        }

        private void chkSendHex_CheckedChanged(object sender, EventArgs e)
        {
            // Converts the text box between plain text and spaced hex when the box is toggled, so
            // the content keeps the same bytes. Empty text is left alone.
            string sendBuf = txtSend.Text;
            if (sendBuf == string.Empty)
                return;
            string strSendT = "";
            byte[] sendD;
            if (chkSendHex.Checked)
            {
                // To hex: each byte becomes two uppercase digits joined by spaces; for example
                // "AB" gives "41 42".
                sendD = System.Text.Encoding.Default.GetBytes(sendBuf);
                foreach (var item in sendD)
                {
                    strSendT = strSendT + " " + item.ToString("X2");
                }
                strSendT = strSendT.Substring(1);
            }
            else
            {
                // From hex: spaces are removed and an odd length is padded with a leading zero;
                // for example "141" becomes "0141", which gives {01,41}, and the bytes are then
                // decoded with the default encoding.
                sendBuf = sendBuf.Replace(" ", "").Trim();
                if (sendBuf.Length % 2 != 0)
                {
                    sendBuf = "0" + sendBuf;
                }
                int iCount = sendBuf.Length / 2;
                sendD = new byte[iCount];
                int j = 0;
                try
                {
                    for (int i = 0; i < sendBuf.Length; i = i + 2)
                    {
                        sendD[j++] = Convert.ToByte(sendBuf.Substring(i, 2), 16);
                    }
                }
                catch (Exception)
                {
                    // 粘贴进来的非16进制字符：提示，文本保持不变
                    Common.bShowDialogResult("指令格式错误！", 0);
                    return;
                }
                strSendT = System.Text.Encoding.Default.GetString(sendD);
            }
            txtSend.Text = strSendT;
        }
    }
}
