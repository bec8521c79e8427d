/*
 * Shows fast-arriving device frames as live values and a scrolling list, and lets the user queue
 * commands to the device. The constructor builds list columns, a caption grid and one clickable
 * label per fixed command, all from Common.highSpeedXML, then starts a background polling loop.
 * Every 50 ms that loop checks the shared records queue; on the UI thread it turns each byte frame
 * into one row of per-column values and can append tab-separated text to Common.swRecord. Rows
 * collect in a shared list that a short-lived thread moves into the list view, while the
 * fixed-command labels and the send button only enqueue DownCommand objects on
 * Common.DownCommandList. The flags bolUpdateInterFace and bolUpdateListView keep at most one
 * batch and one list insertion in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace ModuleSensor
{
    public class HighSpeed : UserControl
    {
        private GroupBox groupBox1;
        private SplitContainer splitContainer1;
        private UTablePanel uTablePanel1;
        private MyListView listViewData;
        private TabControl tabControl1;
        private TabPage tabFixedCmd;
        private TabPage tabInputCmd;
        private Panel panel3;
        private TextBox txtSend;
        private Panel panel4;
        private Button btnSend;
        private CheckBox chkSendHex;
        private CheckBox chkNewRows;
        private Panel panelTop;
        private Panel panelBottom;
        private Panel panel1;
        private URegTextBox uRegTextBox1;
        private IContainer components = null;

        /// <summary>
        /// Mode passed to DownCommand for manually typed commands; fixed-command clicks pass 2
        /// directly.
        /// </summary>
        private byte cMode = 2;
        /// <summary>
        /// Background polling loop; it also calls Join(50) on itself, which works as a 50 ms pause
        /// between polls.
        /// </summary>
        private Thread UpdateInterfaceTh;
        /// <summary>
        /// Floating label showing a grid column's describe text while the mouse is over that cell;
        /// the constructor adds it above the other controls.
        /// </summary>
        private Label tipMessage = new Label();

        /// <summary>
        /// Size of every fixed-command label; autoFitBtnPlace uses it for spacing and for deciding
        /// when a row wraps.
        /// </summary>
        private Size btnSize = new Size(90, 25);

        /// <summary>
        /// Running row number shown in the first list column; it keeps counting across batches and
        /// only ClearData resets it.
        /// </summary>
        private long record_id = 0;
        /// <summary>
        /// Set while a batch is being converted so the polling loop does not start a second batch
        /// on top of it.
        /// </summary>
        private bool bolUpdateInterFace = false;
        /// <summary>
        /// Set while an addViewDataThread is pending; while it is set, new rows keep collecting in
        /// the shared row list instead of starting another thread.
        /// </summary>
        private bool bolUpdateListView = false;
        /// <summary>
        /// Builds the columns, the command labels and the grid from the configuration, then starts
        /// the polling thread; the data-loop code relies on the column layout made here.
        /// </summary>
        public HighSpeed()
        {
            InitializeComponent();

            // Starts the rate box empty; setCurDevice later fills in the device id.
            uRegTextBox1.setValue("", 0, "", 0,false);
            uRegTextBox1.setTitle("自定义回传速率");

            // Three fixed columns (number, time, raw hex) come first, then one 90-pixel column per
            // configured value, so column index 2 is always the raw data that groupBox1_Resize
            // stretches.
            listViewData.Columns.Clear();
            listViewData.Columns.Add("序号", 45);
            listViewData.Columns.Add("时间", 90);
            listViewData.Columns.Add("原始数据");
            for (int i = 0; i < Common.highSpeedXML.columnArr.Count; i++)
            {
                listViewData.Columns.Add(Common.highSpeedXML.columnArr[i].name, 90);
            }
            //固定指令生成
            if (Common.highSpeedXML.commandArr.Count > 0)
            {
                // Each label is named "cmd" plus its index, and lbl_Click parses the index back
                // from the text after "cmd", so the names must stay in step with commandArr order;
                // the stored cmdlabel reference is what autoFitBtnPlace moves.
                for (int i = 0; i < Common.highSpeedXML.commandArr.Count; i++)
                {
                    Label lbl = new Label();
                    lbl.Name = "cmd" + i;
                    lbl.Text = Common.highSpeedXML.commandArr[i].name;
                    lbl.AutoSize = false;
                    lbl.Size = btnSize;
                    this.tabFixedCmd.Controls.Add(lbl);
                    Common.highSpeedXML.commandArr[i].cmdlabel = lbl;//引用赋值

                    lbl.MouseLeave += new System.EventHandler(this.lbl_MouseLeave);
                    lbl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseMove);
                    lbl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseDown);
                    lbl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_MouseUp);
                    lbl.BackColor = System.Drawing.SystemColors.ControlLight;
                    lbl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    lbl.Click += new System.EventHandler(this.lbl_Click);
                }
                autoFitBtnPlace();
            }
            else
            {
                // With no fixed commands, the first page (the fixed-command page) is removed and
                // only the manual input page remains.
                tabControl1.TabPages.RemoveAt(0);
            }

            // Row count is a ceiling division; for example 7 columns with RColCount 3 give 2 plus
            // 1 for the remainder, so 3 rows. RColCount must be nonzero or the division throws.
            int irows = Common.highSpeedXML.columnArr.Count / Common.highSpeedXML.RColCount;
            if ((Common.highSpeedXML.columnArr.Count % Common.highSpeedXML.RColCount) != 0) { irows++; }
            //采集的数据控件		
            uTablePanel1.Init(irows, Common.highSpeedXML.RColCount);
            int startrow = 0;
            int startcol = 0;
            // Fills cells row by row and stores each column's position in irow/icol for tooltip
            // placement; with RColCount 3, column index 4 lands at row 1, column 1.
            for (int i = 0; i < Common.highSpeedXML.columnArr.Count; i++)
            {
                Common.highSpeedXML.columnArr[i].irow = startrow;
                Common.highSpeedXML.columnArr[i].icol = startcol;
                uTablePanel1.SetCaption(i, Common.highSpeedXML.columnArr[i].name);
                startcol++;
                if (startcol == Common.highSpeedXML.RColCount)
                {
                    startrow++;
                    startcol = 0;
                }
            }
            // Gives the grid 70 pixels per row and the list the rest.
            splitContainer1.SplitterDistance = irows * 70;

            // Called by hand once the columns exist, because earlier Resize events skip the
            // adjustment.
            this.groupBox1_Resize(null, null);//统一设置控件大小

            // The loop runs until Common.bolExit is set; as a background thread it does not keep
            // the process alive.
            UpdateInterfaceTh = new Thread(new ThreadStart(UpdateInterFaceControl));
            UpdateInterfaceTh.IsBackground = true;
            UpdateInterfaceTh.Start();
            tipMessage.Visible = false;
            this.Controls.Add(tipMessage);
            tipMessage.AutoSize = false;
            tipMessage.BringToFront();
            tipMessage.Size = new Size(110, 45);
            tipMessage.TextAlign = ContentAlignment.MiddleCenter;
            tipMessage.BackColor = Color.CadetBlue;

            // Runs the language conversion over the finished control tree, including the labels
            // created above.
            Common.LanguageC.EnumControlConvertLanguage(this, "message");
        }
        /// <summary>
        /// 将当前设备写入到文本框
        /// </summary>
        public void setCurDevice()
        {
            // Only when speed is zero or more is the device id written, as hex with at least two
            // lowercase digits.
            if (Common.highSpeedXML.speed >= 0)
            {
                uRegTextBox1.setValue(Common.highSpeedXML.DeviceId.ToString("x2"), 255,"", 0,false);
            }
        }
        /// <summary>
        /// 控件宽度变动时，同时变动listview的第三列宽度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void groupBox1_Resize(object sender, EventArgs e)
        {
            // 界面自动缩放（InitializeComponent内）引发的Resize早于列创建，此时不调整
            if (listViewData.Columns.Count < 3) return;
            // The raw-data column takes whatever width is left. For example, a list 644 wide with
            // 4 value columns gives 644 - 360 - 45 - 90 - 30 = 119.
            listViewData.Columns[2].Width = listViewData.Width - Common.highSpeedXML.columnArr.Count * 90 - listViewData.Columns[0].Width - listViewData.Columns[1].Width - 30;
        }
        /// <summary>
        /// lable按钮划入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveBorder;
        }
        /// <summary>
        /// Returns the selected tab's caption and sets Common.bolHotKey only while the
        /// fixed-command page is selected; when there are no fixed commands that page is removed
        /// and the flag stays false.
        /// </summary>
        public string getCurTabsName()
        {
            string pnlName = tabControl1.SelectedTab.Text;
            Common.bolHotKey = tabControl1.SelectedTab.Name == "tabFixedCmd";
            
            if (Common.bolHotKey)
            {                
                // Lays the labels out again for the page's current width whenever the
                // fixed-command page is selected.
                autoFitBtnPlace();
            }

            return pnlName;
        }
        /// <summary>
        /// lable按钮划出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_MouseLeave(object sender, System.EventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.ControlLight;
        }
        /// <summary>
        /// lable按钮按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveCaption;
        }
        /// <summary>
        /// lable按钮释放
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveBorder;
        }
        /// <summary>
        /// 标签按钮点击，将相应的值写入到队列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbl_Click(object sender, System.EventArgs e)
        {
            // With no open port the click does nothing at all.
            if (Common.CurOpenSerialPort == "")
            {
                return;
            }

            // The whole control is disabled while the frames are built; each exit path below
            // re-enables it.
            this.Enabled = false;
            string sIndex = ((Label)sender).Name;
            // The command index comes from the label name, so "cmd3" selects commandArr[3].
            int cmdIndex = int.Parse(sIndex.Substring(3));

            byte[] data;

            double defvalue = Common.highSpeedXML.commandArr[cmdIndex].defvalue;
            string value;
            short pValue = 0;
            // When a write function is set, the default value is passed as text (with backslashes
            // doubled) to Common.JavaExe.bCallFunc, and the result is parsed and cast to short,
            // dropping any fraction; a failed call shows a message and queues nothing.
            if (Common.highSpeedXML.commandArr[cmdIndex].wfun != "")
            {
                if (Common.JavaExe.bCallFunc(defvalue.ToString().Replace("\\", "\\\\"), Common.highSpeedXML.commandArr[cmdIndex].wfun, out value))
                {
                    pValue = (short)double.Parse(value);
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
                // Without a function, the default value is cast straight to short, so 12.7 becomes
                // 12.
                pValue = (short)defvalue;
            }
            ushort addr = (ushort)Common.highSpeedXML.commandArr[cmdIndex].addr;
            // A negative device id queues nothing and shows no message.
            if (Common.highSpeedXML.DeviceId >= 0)
            {
                // The main write is queued first and the extra writes from wothercmdArr follow in
                // list order, each with a 50 ms delay.
                if (Common.SAgreement.getWrite(Common.highSpeedXML.DeviceId, addr, pValue, out data) == SensorAgreement.Agreement.CALLCORRECT)
                {
                    DownCommand cmd = new DownCommand(2);
                    cmd.cIndex = cmdIndex;
                    cmd.iType = 1;
                    cmd.bolSearch = false;
                    cmd.delay = 50;
                    cmd.cmdtype = 1;
                    cmd.data = data;
                    Common.DownCommandList.Enqueue(cmd);

                    for (int i = 0; i < Common.highSpeedXML.commandArr[cmdIndex].wothercmdArr.Count; i++)
                    {
                        // Extra writes use their configured value cast to short, with no function
                        // call.
                        short value2 = (short)Common.highSpeedXML.commandArr[cmdIndex].wothercmdArr[i].value;
                        addr = (ushort)Common.highSpeedXML.commandArr[cmdIndex].wothercmdArr[i].addr;
                        // An extra write whose frame cannot be built is skipped with no message;
                        // the writes already queued stay queued.
                        if (Common.SAgreement.getWrite(Common.highSpeedXML.DeviceId, addr, value2, out data) == SensorAgreement.Agreement.CALLCORRECT)
                        {
                            cmd = new DownCommand(2);
                            cmd.cIndex = cmdIndex;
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
                    // Only a failure of the main write is reported.
                    MessageBox.Show("无法下发指令");
                }
            }
            this.Enabled = true;
        }
        /// <summary>
        /// 发送按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSend_Click(object sender, EventArgs e)
        {
            if (Common.CurOpenSerialPort == "")
            {
                return;
            }
            // Empty input is rejected with a prompt before the control is disabled.
            string sendstr = txtSend.Text;
            if (sendstr == "")
            {
                Common.bShowDialogResult("请输入指令！", 0);
                return;
            }
            this.Enabled = false;
            try
            {
                List<byte> lstValue = new List<byte>();
                if (chkSendHex.Checked)
                {
                    // In hex mode the text is lowercased and "0x" prefixes and spaces are removed,
                    // so "0x01 0A ff" becomes "010aff" and then the bytes 01 0A FF. An odd length
                    // is rejected, and a non-hex pair makes Convert.ToByte throw into the catch
                    // below.
                    sendstr = sendstr.ToLower().Replace("0x", "").Replace(" ", "");
                    if ((sendstr.Length % 2) != 0)
                    {
                        Common.bShowDialogResult("指令格式错误！", 0);
                        this.Enabled = true;
                        return;
                    }
                    for (int i = 0; i < sendstr.Length; i += 2)
                    {
                        lstValue.Add(Convert.ToByte(sendstr.Substring(i, 2), 16));
                    }
                }
                else
                {
                    // Text mode sends the string in the system default encoding.
                    lstValue.AddRange(System.Text.Encoding.Default.GetBytes(sendstr));
                }
                // The CR LF pair is added in both modes when the box is checked.
                if (chkNewRows.Checked)
                {
                    lstValue.AddRange(System.Text.Encoding.Default.GetBytes("\r\n"));
                }

                // Manual commands use cMode with iType 0 and index 0; the other fields keep their
                // constructor defaults.
                DownCommand cmd = new DownCommand(cMode);
                cmd.cIndex = 0;
                cmd.iType = 0;
                cmd.data = lstValue.ToArray();
                Common.DownCommandList.Enqueue(cmd);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Common.LanguageC.getResult("指令下发失败", "message") + Common.LanguageC.getResult("：", "message") + ex.Message);
            }
            this.Enabled = true;
        }
        /// <summary>
        /// 是否以16进制格式显示指令
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkSendHex_CheckedChanged(object sender, EventArgs e)
        {
            // Converts the text already typed to match the new mode, so switching modes does not
            // change the bytes that would be sent.
            string sendstr = txtSend.Text;
            if (sendstr == "")
            {
                return;
            }
            string result = "";
            byte[] data;
            if (chkSendHex.Checked)
            {
                // Hex on: each byte of the default-encoded text becomes two uppercase hex digits
                // separated by spaces, so "AB" becomes "41 42".
                data = Encoding.Default.GetBytes(sendstr);
                foreach (byte b in data)
                {
                    result += " " + b.ToString("X2");
                }
                result = result.Substring(1);
            }
            else
            {
                // Hex off: spaces are removed and an odd length gets a leading zero, so "1 41"
                // becomes "0141", which gives the bytes 01 41 and is then decoded as text.
                sendstr = sendstr.Replace(" ", "").Trim();
                if ((sendstr.Length % 2) != 0)
                {
                    sendstr = "0" + sendstr;
                }
                int len = sendstr.Length / 2;
                data = new byte[len];
                int j = 0;
                try
                {
                    for (int i = 0; i < sendstr.Length; i += 2)
                    {
                        data[j] = Convert.ToByte(sendstr.Substring(i, 2), 16);
                        j++;
                    }
                }
                catch (Exception)
                {
                    // 粘贴进来的非16进制字符：提示，文本保持不变
                    Common.bShowDialogResult("指令格式错误！", 0);
                    // If the text cannot be parsed, it is left as it was even though the checkbox
                    // state has already changed.
                    return;
                }

                result = Encoding.Default.GetString(data);
            }
            txtSend.Text = result;
        }
        /// <summary>
        /// 指令输入框限制16进制时，输入的内容只能是16进制字符
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSend_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Only in hex mode are keys filtered: hex digits in either case and space pass,
            // Backspace passes, and any other key is swallowed.
            if (chkSendHex.Checked)
            {
                if (e.KeyChar == (char)Keys.Back)
                {
                    return;
                }
                if (!("0123456789ABCDEF ".Contains(e.KeyChar.ToString().ToUpper())))
                {
                    e.Handled = true;
                }
            }
        }
        /// <summary>
        /// 更新采集数据
        /// </summary>
        private void UpdateInterFaceControl()
        {
            // These locals live for the thread's lifetime; TempRecord carries rows from batch to
            // batch until addViewDataThread takes and clears them.
            int TCount = 0;
            bool bolUpdate = false;
            DateTime tmpTime = DateTime.Now;
            List<string[]> TempRecord = new List<string[]>();
            StringBuilder TempStrlst = new StringBuilder();
            byte[] data;
            string sHex = "";
            List<string> tmpStrlist = new List<string>();
            string strValue = "", parmValue = null;
            while (!Common.bolExit)
            {
                if (!bolUpdateInterFace)
                {
                    // The count is a snapshot, and only that many frames are dequeued in this
                    // batch; frames arriving meanwhile wait for the next pass.
                    TCount = Common.highSpeedXML.records.Count;
                    if (TCount > 0)
                    {
                        System.Console.WriteLine("总数====" + TCount);
                        bolUpdateInterFace = true;
                        try
                        {
                            // Invoke runs the batch on the UI thread and blocks this thread until
                            // it finishes, so list, grid and TempRecord are only touched from the
                            // UI thread.
                            this.Invoke(new MethodInvoker(() =>
                            {

                                // The grid and list are refreshed only when more than 50 ms have
                                // passed since the last refresh; tmpTime moves forward only when a
                                // refresh happens.
                                bolUpdate = tmpTime.AddMilliseconds(50) < DateTime.Now;

                                TempStrlst.Clear();
                                for (int i = 0; i < TCount; i++)
                                {
                                    //数据记录
                                    if (Common.highSpeedXML.records.TryDequeue(out data))
                                    {
                                        // A flag value of 1 means recording has just begun: the
                                        // builder is emptied and column titles from index 1 on
                                        // (skipping the row number) are written as a header, then
                                        // the flag becomes 2 so later frames are logged.
                                        if (Common.bRecordFlag == 1)
                                        {
                                            TempStrlst.Clear();
                                            Common.bRecordFlag = 2;
                                            for (int j = 1; j < listViewData.Columns.Count; j++)
                                            {
                                                TempStrlst.Append(listViewData.Columns[j].Text + "\t");
                                            }
                                            TempStrlst.Append("\r\n");
                                        }
                                        // Each row holds the number, the time, the raw hex, then
                                        // one value per decoded column.
                                        record_id++;
                                        tmpStrlist.Add(record_id.ToString());//记录数ID

                                        int iNum = 0;
                                        sHex = "";
                                        // The raw frame becomes lowercase spaced hex, so {0x01,
                                        // 0x03, 0x04} shows as "01 03 04".
                                        for (int j = 0; j < data.Length; j++)
                                        {
                                            sHex += data[j].ToString("x2") + " ";
                                        }
                                        tmpStrlist.Add(DateTime.Now.ToString("HH:mm:ss.fff"));
                                        tmpStrlist.Add(sHex.Trim());
                                        if (Common.bRecordFlag == 2)
                                        {
                                            // Each logged line starts with a space, then the time
                                            // and raw hex, separated by tabs.
                                            TempStrlst.Append(" " + DateTime.Now.ToString("HH:mm:ss.fff") + "\t" + sHex.Trim() + "\t");
                                        }

                                        // Walks the frame from byte 3, so the first three bytes
                                        // are never split into values. Each pass reads
                                        // columnArr[iNum].size bytes, then the jump below skips
                                        // past them. With sizes 2 and 4, values come from bytes
                                        // 3-4 and 5-8. A column is read only when all its bytes
                                        // lie inside the frame, so a shorter frame (one that holds
                                        // only the three header bytes, or a write's echo) gives
                                        // fewer values instead of reading past its end.
                                        for (int j = 3; j + Common.highSpeedXML.columnArr[iNum].size <= data.Length; j++)
                                        {
                                            // sHex keeps the column's bytes as hex and strValue as
                                            // decimal; the bytes 0x01 0xF4 give "01 f4" and "1
                                            // 244".
                                            sHex = ""; strValue = "";
                                            for (int b = 0; b < Common.highSpeedXML.columnArr[iNum].size; b++)
                                            {
                                                sHex += data[j + b].ToString("x2") + " ";
                                                strValue += data[j + b] + " ";
                                            }
                                            // An rfuncId of -1 means the hex text is shown as is;
                                            // otherwise the decimal text goes to
                                            // Common.JavaExe.bCallFunc, and a failed call shows an
                                            // empty value.
                                            if (Common.highSpeedXML.columnArr[iNum].rfuncId != -1)
                                            {
                                                if (!Common.JavaExe.bCallFunc(strValue.Trim(), Common.highSpeedXML.columnArr[iNum].rfuncId, out parmValue))
                                                {
                                                    parmValue = "";
                                                }
                                            }
                                            else
                                            {
                                                parmValue = sHex.Trim();
                                            }

                                            // svalue holds each column's latest value, which the
                                            // grid refresh reads even when several batches pass
                                            // between refreshes.
                                            Common.highSpeedXML.columnArr[iNum].svalue = parmValue;
                                            tmpStrlist.Add(parmValue);

                                            // Together with the loop's own j++, this moves j to
                                            // the first byte of the next column.
                                            j = j + Common.highSpeedXML.columnArr[iNum].size - 1;
                                            if (Common.bRecordFlag == 2)
                                            {
                                                TempStrlst.Append(parmValue + "\t");
                                            }
                                            iNum++;
                                            // Extra bytes past the last configured column are
                                            // ignored.
                                            if (iNum >= Common.highSpeedXML.columnArr.Count)
                                            {
                                                break;
                                            }
                                        }
                                        // The row is copied into TempRecord and the scratch list
                                        // is cleared for reuse by the next frame.
                                        TempRecord.Add(tmpStrlist.ToArray());
                                        tmpStrlist.Clear();
                                        // A line break is appended for every frame, but the text
                                        // is only written when the flag is 2.
                                        TempStrlst.Append("\r\n");
                                    }
                                }

                                // Without a refresh, the rows just converted stay in TempRecord
                                // for a later batch.
                                if (bolUpdate)
                                {
                                    for (int j = 0; j < Common.highSpeedXML.columnArr.Count; j++)
                                    {
                                        uTablePanel1.SetValue(j, Common.highSpeedXML.columnArr[j].svalue, 0);
                                    }

                                    tmpTime = DateTime.Now;
                                    // If an earlier list thread is still pending, no new one
                                    // starts; the pending one will insert from the same list.
                                    if (!bolUpdateListView)
                                    {
                                        bolUpdateListView = true;
                                        Thread addDataTh = new Thread(addViewDataThread);
                                        addDataTh.IsBackground = true;
                                        // The thread gets the same TempRecord list, not a copy,
                                        // and clears it when done.
                                        addDataTh.Start(TempRecord);
                                    }
                                }
                                // The busy flag is cleared inside the UI-thread body, before the
                                // log write that follows.
                                bolUpdateInterFace = false;

                                if (Common.bRecordFlag == 2)
                                {
                                    Common.swRecord.Write(TempStrlst.ToString());
                                }
                            }));

                        }
                        catch (Exception e)
                        {
                            // An exception thrown inside the UI-thread body comes back through
                            // Invoke and lands here; the flag is reset so polling continues, but
                            // frames already dequeued in that batch are lost.
                            bolUpdateInterFace = false;
                            System.Console.WriteLine("记录数据出错：" + e.Message);
                        }
                    }
                }
                //阻塞指定时间
                UpdateInterfaceTh.Join(50);
            }
        }
        /// <summary>
        /// 添加更新数据进入listview
        /// </summary>
        /// <param name="data"></param>
        private void addViewDataThread(object data)
        {
            // Runs on its own thread, but all list work happens through Invoke on the UI thread.
            try
            {
                List<string[]> TempRecord = (List<string[]>)data;

                this.Invoke(new MethodInvoker(() =>
                {
                    // 在界面线程里取记录数：界面线程同时往TempRecord里追加，Clear前取的数才包括全部记录
                    int startId = 0;
                    int count = TempRecord.Count;
                    // Only the newest ten collected rows are shown; the rest are dropped from view
                    // but still counted in record_id and in the log. For example, 25 rows give
                    // startId 15.
                    if (count > 10)
                    {
                        startId = count - 10;
                    }
                    listViewData.BeginUpdate();
                    for (int i = startId; i < count; i++)
                    {
                        // Each row is inserted at the top, so the last row in TempRecord ends up
                        // first.
                        listViewData.Items.Insert(0, TempRecord[i][0]);
                        for (int j = 1; j < TempRecord[i].Length; j++)
                        {
                            // Sub-items are added only when the list has at least as many columns
                            // as the row has fields; otherwise the row shows just its number.
                            if (listViewData.Columns.Count >= TempRecord[i].Length)
                            {
                                listViewData.Items[0].SubItems.Add(TempRecord[i][j]);
                            }
                        }
                        // The list is capped at 300 items by dropping the bottom (oldest) item.
                        if (listViewData.Items.Count > 300)
                        {
                            listViewData.Items.RemoveAt(listViewData.Items.Count - 1);
                        }
                    }
                    TempRecord.Clear();
                    listViewData.EndUpdate();
                }));
            }
            catch (Exception)
            {
                
            }
            // Reset after Invoke returns or fails, so the polling loop can start the next list
            // thread.
            bolUpdateListView = false;
        }
        /// <summary>
        /// 清除采集数据
        /// </summary>
        public void ClearData()
        {
            // Clears only the list and the numbering; rows waiting in TempRecord and the grid
            // values stay as they are.
            listViewData.Items.Clear();
            record_id = 0;
        }
        /// <summary>
        /// 选项卡切换事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            getCurTabsName();//记录当前选项卡切换的是哪一个              
        }
        /// <summary>
        /// 自动放置按钮
        /// </summary>
        private void autoFitBtnPlace()
        {
            //在固定指令页的宽度范围内，放置按钮
            // 界面自动缩放（InitializeComponent内）引发的Resize早于按钮创建，此时不排列
            if (Common.highSpeedXML.commandArr.Count > 0 && Common.highSpeedXML.commandArr[0].cmdlabel != null)
            {
                //获取固定指令页的控件宽度
                int tabpanelWidth = tabFixedCmd.Width;
                //组件间间隙
                int curBtnLocationX = 5;
                // Labels start at (5,5) and step 95 pixels across. With a page 300 wide, they sit
                // at x = 5, 100 and 195; after the third, 290 + 90 > 300, so the fourth goes to y
                // = 35.
                int curBtnLocationY = 5;
                for (int i = 0; i < Common.highSpeedXML.commandArr.Count; i++)
                {
                    Common.highSpeedXML.commandArr[i].cmdlabel.Location = new Point(curBtnLocationX, curBtnLocationY);
                    curBtnLocationX += btnSize.Width + 5;
                    // When the next button would pass the tab's width, the row wraps. No wrap
                    // happens after the last button, so curBtnLocationY ends on the last row used.
                    if ((curBtnLocationX + btnSize.Width > tabpanelWidth) && (i != Common.highSpeedXML.commandArr.Count - 1))
                    {
                        curBtnLocationY += btnSize.Height + 5;
                        curBtnLocationX = 5;
                    }
                }
                // The bottom panel is made tall enough for the last row used plus 30 pixels for
                // the tab header, so a single row gives 5 + 25 + 30 = 60.
                panelBottom.Height = curBtnLocationY + btnSize.Height + 30;
            }
        }
        /// <summary>
        /// A change in control size changes the page width, so the labels are laid out again.
        /// </summary>
        private void HighSpeed_Resize(object sender, EventArgs e)
        {
            autoFitBtnPlace();
        }

        /// <summary>
        /// Shows a column's description only when it has one. Row height is the grid height divided
        /// by the row count (last column's irow + 1): a grid 140 high with 2 rows and 600 wide with
        /// RColCount 3 puts a column at row 0, column 1 at (205, 95), 195 wide.
        /// </summary>
        private void uTablePanel1_UCellMouseMove(int cIndex, Point loca)
        {
            if (Common.highSpeedXML.columnArr[cIndex].describe != "")
            {
                tipMessage.Text = Common.highSpeedXML.columnArr[cIndex].describe;
                tipMessage.Visible = true;
                int trow = uTablePanel1.Height / (Common.highSpeedXML.columnArr[Common.highSpeedXML.columnArr.Count - 1].irow + 1);
                int tcol = uTablePanel1.Width / Common.highSpeedXML.RColCount;
                int x, y;
                y = (Common.highSpeedXML.columnArr[cIndex].irow + 1) * trow;
                x = Common.highSpeedXML.columnArr[cIndex].icol * tcol;

                tipMessage.Location = new System.Drawing.Point(x + 5, y + 25);
                tipMessage.Width = tcol - 5;
            }
        }
        /// <summary>
        /// Hides the tooltip as soon as the mouse leaves any cell.
        /// </summary>
        private void uTablePanel1_UCellMouseLeave(int cIndex)
        {
            tipMessage.Visible = false;
        }

        /// <summary>
        /// Disposes the component container if there is one, then lets the base class dispose the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the top panel fills the control and holds the data group (grid above
        /// the list in a horizontal split) with the rate box docked under it, and the bottom panel
        /// holds the command tabs. It also wires the resize, tab, key, click and grid-hover events
        /// that the methods above handle.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabFixedCmd = new System.Windows.Forms.TabPage();
            this.tabInputCmd = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtSend = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnSend = new System.Windows.Forms.Button();
            this.chkSendHex = new System.Windows.Forms.CheckBox();
            this.chkNewRows = new System.Windows.Forms.CheckBox();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.uTablePanel1 = new UTablePanel();
            this.listViewData = new MyListView();
            this.uRegTextBox1 = new URegTextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabInputCmd.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.splitContainer1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(650, 391);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "数据区";
            this.groupBox1.Resize += new System.EventHandler(this.groupBox1_Resize);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 17);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.uTablePanel1);
            this.splitContainer1.Panel2.Controls.Add(this.listViewData);
            this.splitContainer1.Size = new System.Drawing.Size(644, 371);
            this.splitContainer1.SplitterDistance = 131;
            this.splitContainer1.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabFixedCmd);
            this.tabControl1.Controls.Add(this.tabInputCmd);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(650, 57);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabFixedCmd
            // 
            this.tabFixedCmd.Location = new System.Drawing.Point(4, 22);
            this.tabFixedCmd.Name = "tabFixedCmd";
            this.tabFixedCmd.Padding = new System.Windows.Forms.Padding(3);
            this.tabFixedCmd.Size = new System.Drawing.Size(642, 31);
            this.tabFixedCmd.TabIndex = 0;
            this.tabFixedCmd.Text = "固定指令";
            this.tabFixedCmd.UseVisualStyleBackColor = true;
            // 
            // tabInputCmd
            // 
            this.tabInputCmd.Controls.Add(this.panel3);
            this.tabInputCmd.Controls.Add(this.panel4);
            this.tabInputCmd.Location = new System.Drawing.Point(4, 22);
            this.tabInputCmd.Name = "tabInputCmd";
            this.tabInputCmd.Padding = new System.Windows.Forms.Padding(3);
            this.tabInputCmd.Size = new System.Drawing.Size(642, 31);
            this.tabInputCmd.TabIndex = 1;
            this.tabInputCmd.Text = "手动指令";
            this.tabInputCmd.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtSend);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(383, 25);
            this.panel3.TabIndex = 16;
            // 
            // txtSend
            // 
            this.txtSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSend.Location = new System.Drawing.Point(0, 0);
            this.txtSend.Multiline = true;
            this.txtSend.Name = "txtSend";
            this.txtSend.Size = new System.Drawing.Size(383, 25);
            this.txtSend.TabIndex = 0;
            this.txtSend.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSend_KeyPress);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnSend);
            this.panel4.Controls.Add(this.chkSendHex);
            this.panel4.Controls.Add(this.chkNewRows);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(386, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(253, 25);
            this.panel4.TabIndex = 15;
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(203, 3);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(47, 23);
            this.btnSend.TabIndex = 14;
            this.btnSend.Text = "发送";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // chkSendHex
            // 
            this.chkSendHex.AutoSize = true;
            this.chkSendHex.Location = new System.Drawing.Point(3, 6);
            this.chkSendHex.Name = "chkSendHex";
            this.chkSendHex.Size = new System.Drawing.Size(84, 16);
            this.chkSendHex.TabIndex = 12;
            this.chkSendHex.Text = "16进制发送";
            this.chkSendHex.UseVisualStyleBackColor = true;
            this.chkSendHex.CheckedChanged += new System.EventHandler(this.chkSendHex_CheckedChanged);
            // 
            // chkNewRows
            // 
            this.chkNewRows.AutoSize = true;
            this.chkNewRows.Checked = true;
            this.chkNewRows.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNewRows.Location = new System.Drawing.Point(90, 6);
            this.chkNewRows.Name = "chkNewRows";
            this.chkNewRows.Size = new System.Drawing.Size(108, 16);
            this.chkNewRows.TabIndex = 13;
            this.chkNewRows.Text = "额外增加换行符";
            this.chkNewRows.UseVisualStyleBackColor = true;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.panel1);
            this.panelTop.Controls.Add(this.uRegTextBox1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(650, 431);
            this.panelTop.TabIndex = 7;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.tabControl1);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 431);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(650, 57);
            this.panelBottom.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(650, 391);
            this.panel1.TabIndex = 4;
            // 
            // uTablePanel1
            // 
            this.uTablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uTablePanel1.Location = new System.Drawing.Point(0, 0);
            this.uTablePanel1.Name = "uTablePanel1";
            this.uTablePanel1.Size = new System.Drawing.Size(644, 131);
            this.uTablePanel1.TabIndex = 0;
            this.uTablePanel1.UCellMouseMove += new UTablePanel.HandlerUCellMouseMove(this.uTablePanel1_UCellMouseMove);
            this.uTablePanel1.UCellMouseLeave += new UTablePanel.HandlerUCellMouseLeave(this.uTablePanel1_UCellMouseLeave);
            // 
            // listViewData
            // 
            this.listViewData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewData.FullRowSelect = true;
            this.listViewData.GridLines = true;
            this.listViewData.HideSelection = false;
            this.listViewData.Location = new System.Drawing.Point(0, 0);
            this.listViewData.MultiSelect = false;
            this.listViewData.Name = "listViewData";
            this.listViewData.Size = new System.Drawing.Size(644, 236);
            this.listViewData.TabIndex = 0;
            this.listViewData.UseCompatibleStateImageBehavior = false;
            this.listViewData.View = System.Windows.Forms.View.Details;
            // 
            // uRegTextBox1
            // 
            this.uRegTextBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.uRegTextBox1.Location = new System.Drawing.Point(0, 391);
            this.uRegTextBox1.Name = "uRegTextBox1";
            this.uRegTextBox1.Size = new System.Drawing.Size(650, 40);
            this.uRegTextBox1.TabIndex = 3;
            // 
            // HighSpeed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Name = "HighSpeed";
            this.Size = new System.Drawing.Size(650, 488);
            this.Resize += new System.EventHandler(this.HighSpeed_Resize);
            this.groupBox1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabInputCmd.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
