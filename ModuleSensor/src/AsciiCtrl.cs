/*
 * Shows ASCII sensor data in a list and a table, and lets the user queue commands for the serial
 * link. The constructor builds the list columns, command labels and table cells from
 * Common.asciiXML, then starts a background thread. That thread drains Common.asciiXML.records
 * into the list on the UI thread, updates the table panel and can append rows to a record file.
 * Clicking a command label, or sending typed text, only enqueues DownCommand objects on
 * Common.DownCommandList. Column order matters: record fields 0 and 1 go to the time and raw-data
 * columns, and field j≥2 goes to configured column j-2.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Concurrent;

namespace ModuleSensor
{
    public partial class AsciiCtrl : UserControl
    {
        /// <summary>
        /// Background thread running UpdateInterFaceControl; it also serves as the 50 ms wait at
        /// the end of each loop pass.
        /// </summary>
        Thread UpdateInterfaceTh;
        /// <summary>
        /// Mode passed to every DownCommand this control creates; nothing here changes it from 0.
        /// </summary>
        private byte cMode = 0;

        /// <summary>
        /// Fixed size of every command label, also used as the grid step in autoFitBtnPlace.
        /// </summary>
        Size btnSize = new Size(90, 25);
        public AsciiCtrl()
        {
            InitializeComponent();
            listViewData.Columns.Clear();
            // Column 0 is the item text (row number). The next two columns take record fields 0
            // and 1, and each configured column takes field j at list column j+1.
            listViewData.Columns.Add("序号", 45); //以下几行顺序不能换
            listViewData.Columns.Add("时间", 90);
            listViewData.Columns.Add("原始数据");

            #region ColumnData
            columninfo cItem;
            for (int i = 0; i < Common.asciiXML.columnArr.Count; i++)
            {
                cItem = Common.asciiXML.columnArr[i];
                listViewData.Columns.Add(cItem.name, 90);
            }

            #endregion
            //Button
            #region 命令
            if (Common.asciiXML.commandArr.Count > 0)
            {
                for (int i = 0; i < Common.asciiXML.commandArr.Count; i++)
                {
                    // Labels are named "cmd" plus their index; lbl_Click parses the index back
                    // from the name, so the prefix must stay three characters.
                    Label btn = new Label();
                    btn.Name = "cmd" + i;
                    btn.Text = Common.asciiXML.commandArr[i].name;
                    btn.AutoSize = false;
                    btn.Size = btnSize;
                    tabFixedCmd.Controls.Add(btn);
                    // Storing the label on the command lets autoFitBtnPlace move it later.
                    Common.asciiXML.commandArr[i].cmdlabel = btn;
                    btn.MouseLeave += new EventHandler(lbl_MouseLeave);
                    btn.MouseMove += new MouseEventHandler(lbl_MouseMove);
                    btn.MouseDown += new MouseEventHandler(lbl_MouseDown);
                    btn.MouseUp += new MouseEventHandler(lbl_MouseUp);
                    btn.BackColor = System.Drawing.SystemColors.ControlLight;
                    btn.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    btn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                    btn.Click += new EventHandler(lbl_Click);
                }

                autoFitBtnPlace();
            }
            else
            {
                // With no configured commands, the fixed-command tab is removed and only manual
                // entry remains.
                tabControl1.TabPages.RemoveAt(0);
            }
            #endregion

            // Rows round up: 7 columns with RColCount 3 give 7/3 = 2, plus 1 for the remainder, so
            // 3 rows.
            int iPanelRows = Common.asciiXML.columnArr.Count / Common.asciiXML.RColCount;
            if (Common.asciiXML.columnArr.Count % Common.asciiXML.RColCount != 0)
                iPanelRows++;

            uTablePanel1.Init(iPanelRows, Common.asciiXML.RColCount);

            #region ColumnData

            // Cells fill row by row; with RColCount 3, column index 4 lands at row 1, column 1.
            int rowindex = 0, colindex = 0;
            for (int i = 0; i < Common.asciiXML.columnArr.Count; i++)
            {
                cItem = Common.asciiXML.columnArr[i];
                cItem.irow = rowindex;
                cItem.icol = colindex;
                uTablePanel1.SetCaption(i, cItem.name);

                colindex += 1;
                if (colindex == Common.asciiXML.RColCount)
                {
                    rowindex += 1;
                    colindex = 0;
                }
            }


            #endregion

            // Three panel rows give a splitter distance of 210.
            splitContainer1.SplitterDistance = iPanelRows * 70; //每行分配70像素的高度 
            // Called directly because the designer-time resize ran before the columns existed.
            groupBox1_Resize(null,null);

            UpdateInterfaceTh = new Thread(new ThreadStart(UpdateInterFaceControl));
            UpdateInterfaceTh.IsBackground = true;
            // The thread is started last, after every column and cell it writes to exists.
            UpdateInterfaceTh.Start();
        }

        ///受重置窗体事件影响，第一次始终会被重置两次，但第二次为推荐值
        private void groupBox1_Resize(object sender, EventArgs e)
        {
            // 界面自动缩放（InitializeComponent内）引发的Resize早于列创建，此时不调整
            if (listViewData.Columns.Count < 3) return;
            // The raw-data column takes the leftover width. At 640 pixels with 3 configured
            // columns: 640 - 270 - 45 - 90 - 30 = 205.
            listViewData.Columns[2].Width = listViewData.Width - Common.asciiXML.columnArr.Count * 90 - listViewData.Columns[0].Width - listViewData.Columns[1].Width - 30;
        }

        /// <summary>
        /// The hover colour; MouseUp restores it, MouseLeave returns to ControlLight, MouseDown
        /// darkens to InactiveCaption.
        /// </summary>
        private void lbl_MouseMove(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveBorder;
        }

        /// <summary>
        /// Besides returning the tab caption, sets Common.bolHotKey true only while the
        /// fixed-command tab is selected, and re-lays out the labels because that tab's width is
        /// now current.
        /// </summary>
        public string getCurTabsName()
        {
            string str = tabControl1.SelectedTab.Text;
            Common.bolHotKey = tabControl1.SelectedTab.Name == "tabFixedCmd";
            if (Common.bolHotKey)
                autoFitBtnPlace();
            return str;
        }

        private void lbl_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.ControlLight;
        }

        private void lbl_MouseDown(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveCaption;
        }

        private void lbl_MouseUp(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveBorder;
        }

        /// <summary>
        /// Does nothing while no serial port is open. Otherwise it enqueues the command's own data,
        /// then each follow-up command with its delay, in list order.
        /// </summary>
        private void lbl_Click(object sender, EventArgs e)
        {
            if (Common.CurOpenSerialPort == string.Empty)
                return;

            this.Enabled = false;
            string name = ((Label)sender).Name;
            // "cmd12" gives index 12.
            int cmdIndex = int.Parse(name.Substring(3));

            DownCommand mDownCommand = new DownCommand(cMode);
            mDownCommand.cIndex = cmdIndex;
            // iType 1 marks a fixed command; follow-ups share cIndex and differ by oIndex.
            mDownCommand.iType = 1;
            mDownCommand.data = Common.asciiXML.commandArr[cmdIndex].data;
            Common.DownCommandList.Enqueue(mDownCommand);

            for (int i = 0; i < Common.asciiXML.commandArr[cmdIndex].wothercmdArr.Count; i++)
            {
                mDownCommand = new DownCommand(cMode);
                mDownCommand.cIndex = cmdIndex;
                mDownCommand.iType = 1;
                mDownCommand.oIndex = i;
                mDownCommand.data = Common.asciiXML.commandArr[cmdIndex].wothercmdArr[i].data;
                mDownCommand.delay = Common.asciiXML.commandArr[cmdIndex].wothercmdArr[i].delay;
                Common.DownCommandList.Enqueue(mDownCommand);
            }
            this.Enabled = true;
        }

        /// <summary>
        /// 订阅一次手动指令
        /// </summary>
        private void btnSend_Click(object sender, EventArgs e)
        {
            // Sends nothing without an open port; an empty text box shows a message instead.
            if (Common.CurOpenSerialPort == string.Empty)
                return;

            string str = txtSend.Text;
            if (str == string.Empty)
            {
                Common.bShowDialogResult("请输入指令！", 0);
                return;
            }

            this.Enabled = false;
            try
            {
                List<byte> lstByte = new List<byte>();
                if (chkSendHex.Checked)
                {
                    // "0x41 42" becomes "4142", which gives bytes 0x41 0x42. Letters are lowered
                    // first so "0X" prefixes are also stripped.
                    str = str.ToLower().Replace("0x", "").Replace(" ", "");
                    if (str.Length % 2 != 0)
                    {
                        Common.bShowDialogResult("指令格式错误！", 0);
                        // Re-enabled here because this return skips the Enabled = true at the end.
                        this.Enabled = true;
                        return;
                    }
                    for (int i = 0; i < str.Length; i += 2)
                        lstByte.Add(Convert.ToByte(str.Substring(i, 2), 16));
                }
                else
                    lstByte.AddRange(Encoding.Default.GetBytes(str));

                // When checked, CR LF is appended after the data in both hex and text modes.
                if (chkNewRows.Checked)
                    lstByte.AddRange(Encoding.Default.GetBytes("\r\n"));

                DownCommand mDownCommand = new DownCommand(cMode);
                mDownCommand.cIndex = 0;
                // iType 0 with cIndex 0 marks a manually typed command.
                mDownCommand.iType = 0;
                mDownCommand.data = lstByte.ToArray();

                Common.DownCommandList.Enqueue(mDownCommand);
    
            }           
            catch (Exception ex)
            {
                  System.Windows.Forms.MessageBox.Show(Common.LanguageC.getResult("指令下发失败", "message") + Common.LanguageC.getResult("：", "message") + ex.Message);
            }
            // Reached after both success and a caught exception.
            this.Enabled = true;
        }

        /// <summary>
        /// Converts the existing text to match the new checkbox state, which has already changed
        /// when this runs. Checked means text becomes hex: "AB" becomes "41 42".
        /// </summary>
        private void chkSendHex_CheckedChanged(object sender, EventArgs e)
        {
            string str = txtSend.Text;
            if (str == string.Empty)
                return;

            string res = "";
            byte[] bytes;
            if (chkSendHex.Checked)
            {
                bytes = Encoding.Default.GetBytes(str);
                foreach (byte t in bytes)
                    res += " " + t.ToString("X2");
                // Drops the leading space added before the first byte.
                res = res.Substring(1);
            }
            else
            {
                str = str.Replace(" ", "").Trim();
                // When switching back to text, an odd digit count is padded with a leading zero:
                // "ABC" becomes "0ABC", which is bytes 0x0A 0xBC. Invalid digits show a message
                // and leave the text as it is.
                if (str.Length % 2 != 0)
                    str = "0" + str;
                int r = str.Length / 2;
                bytes = new byte[r];
                int j = 0;
                try
                {
                    for (int i = 0; i < str.Length; i += 2)
                    {
                        bytes[j] = Convert.ToByte(str.Substring(i, 2), 16);
                        j++;
                    }
                }
                catch (Exception)
                {
                    Common.bShowDialogResult("指令格式错误！", 0);
                    return;
                }
                // Bytes are decoded with Encoding.Default, the same encoding the text mode sends
                // with.
                res = Encoding.Default.GetString(bytes);
            }

            txtSend.Text = res;
        }

        private void txtSend_KeyPress(object sender, KeyPressEventArgs e)
        {
            // In hex mode only hex digits, space and backspace get through; lowercase a–f pass
            // because the key is uppercased before the check.
            if (chkSendHex.Checked)
            {
                if (e.KeyChar == (char)Keys.Back)
                    return;
                if (!"0123456789ABCDEF ".Contains(e.KeyChar.ToString().ToUpper()))
                    e.Handled = true;
            }
        }

        /// <summary>
        /// Set before each UI pass and cleared at its end or on an exception, so a new pass starts
        /// only after the last has finished.
        /// </summary>
        bool bolUpdateInterFace = false;
        /// <summary>
        /// Runs until Common.bolExit is set. Each pass snapshots the queue length and dequeues at
        /// most that many records; later records wait for the next pass. All list, table and file
        /// work runs inside Invoke on the UI thread.
        /// </summary>
        private void UpdateInterFaceControl()
        {
            string[] sdata;
            string parmValue;
            int TCount = 0;
            DateTime tmpTime = DateTime.Now;
            bool bolUpdate = false;
            StringBuilder TempStrlst = new StringBuilder();

            while (!Common.bolExit)
            {
                if (!bolUpdateInterFace)
                {
                    TCount = Common.asciiXML.records.Count;
                    if (TCount > 0)
                    {
                        bolUpdateInterFace = true;
                        try
                        {
                            this.Invoke((MethodInvoker)(() =>
                                {
                                    listViewData.BeginUpdate();
                                    // Worked out once per pass, so the table panel refreshes at
                                    // most about every 50 ms while the list gets every record.
                                    bolUpdate = tmpTime.AddMilliseconds(50) < DateTime.Now;
                                    TempStrlst.Clear();
                                    for (int i = 0; i < TCount; i++)
                                    {                                  
                                        if (Common.asciiXML.records.TryDequeue(out sdata))
                                        {
                                            // Flag 1 means a record file was just started: the
                                            // buffer is cleared and restarted with a tab-separated
                                            // header of all columns but the first, then the flag
                                            // becomes 2 so rows are written from then on.
                                            if (Common.bRecordFlag == 1)
                                            {
                                                TempStrlst.Clear();
                                                Common.bRecordFlag = 2;
                                                for (int j = 1; j < listViewData.Columns.Count; j++) //从1开始（第一列为序号）
                                                    TempStrlst.Append(listViewData.Columns[j].Text + "\t");

                                                TempStrlst.Append("\r\n");
                                            }

                                            // Newest record goes on top; its number is the count
                                            // before insertion plus one, so numbers rise and
                                            // restart after ClearData.
                                            listViewData.Items.Insert(0, (listViewData.Items.Count + 1).ToString());

                                            // Index 0 is the item just inserted.
                                            int itmp = 0;
                                            for (int j = 0; j < sdata.Length; j++)
                                            {
                                                // Fields beyond the last list column are dropped.
                                                if (j < (listViewData.Columns.Count - 1)) //保证显示数据不会超过列的列数
                                                {
                                                    if (j < 2)
                                                        parmValue = sdata[j];
                                                    else
                                                    {
                                                        if (Common.asciiXML.columnArr[j - 2].rfun != string.Empty)
                                                        {
                                                            // When a column has an rfun, the displayed value
                                                            // comes from that function applied to this record's
                                                            // field sdata[j].
                                                            // Backslashes are doubled before the call. A failed
                                                            // call shows an empty string.
                                                            if (!Common.JavaExe.bCallFunc(sdata[j].Replace("\\", "\\\\"), Common.asciiXML.columnArr[j - 2].rfun, out parmValue))
                                                                parmValue = "";
                                                        }
                                                        else
                                                            parmValue = sdata[j];

                                                        // Stores the shown value so the table panel later
                                                        // shows the latest value per column.
                                                        Common.asciiXML.columnArr[j - 2].value = parmValue;
                                                    }

                                                    // Sub-item order follows field order, so field j
                                                    // fills list column j+1.
                                                    listViewData.Items[itmp].SubItems.Add(parmValue);
                                                    if (Common.bRecordFlag == 2)
                                                        TempStrlst.Append(parmValue + "\t");
                                                }
                                            }
                                            // Each record ends its line; the buffer is only
                                            // written while the flag is 2.
                                            TempStrlst.Append("\r\n");
                                            if (bolUpdate)
                                            {
                                                // Every configured cell is set from the stored
                                                // latest values, not only those in this record.
                                                for (int j = 0; j < Common.asciiXML.columnArr.Count; j++)
                                                    uTablePanel1.SetValue(j, Common.asciiXML.columnArr[j].value, 0);
                                                tmpTime = DateTime.Now;
                                            }
                                        }
                                    }
                                    listViewData.EndUpdate();
                                    // Lets the window repaint and handle input before the file
                                    // write.
                                    Application.DoEvents();
                                    bolUpdateInterFace = false;
                                    #region write record file
                                    if (Common.bRecordFlag == 2)
                                    {
                                        // One Write per pass holds all rows taken in that pass.
                                        Common.swRecord.Write(TempStrlst.ToString());
                                    }
                                    #endregion
                                }));

                        }
                        catch(Exception ex)
                        {
                            bolUpdateInterFace = false;
                            Console.WriteLine("记录数据出错：" + ex.Message);
                        }
                    }
                }
                // Joining its own thread with a timeout just waits 50 ms between passes.
                UpdateInterfaceTh.Join(50);
            }
        }

        /// <summary>
        /// Empties only the list; table values and the record queue are untouched.
        /// </summary>
        public void ClearData()
        {
            listViewData.Items.Clear();
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            getCurTabsName();
        }

        /// <summary>
        /// Left empty; label layout happens on the control's own Resize.
        /// </summary>
        private void panelBottom_Resize(object sender, EventArgs e)
        {
        }

        //定位按钮的位置
        private void autoFitBtnPlace()
        {
            // 界面自动缩放（InitializeComponent内）引发的Resize早于按钮创建，此时不排列
            if (Common.asciiXML.commandArr.Count > 0 && Common.asciiXML.commandArr[0].cmdlabel != null)
            {
                // Labels flow left to right with 5-pixel gaps and wrap when the next one would not
                // fit in the tab width.
                int tabpanelWidth = tabFixedCmd.Width;
                int curBtnLocationX = 5, curBtnLocationY = 5, BetweenBtnInterval = 5;

                for (int i = 0; i < Common.asciiXML.commandArr.Count; i++)
                {
                    Common.asciiXML.commandArr[i].cmdlabel.Location = new Point(curBtnLocationX, curBtnLocationY);

                    curBtnLocationX += btnSize.Width + BetweenBtnInterval;
                    // At width 300 the third label is placed at x 195, x becomes 290, 290 + 90 >
                    // 300, so the next row starts at y 35. No wrap follows the last label, so no
                    // empty row is added.
                    if ((curBtnLocationX + btnSize.Width > tabpanelWidth) && (i != (Common.asciiXML.commandArr.Count - 1)))
                    {
                        curBtnLocationY += btnSize.Height + BetweenBtnInterval;
                        curBtnLocationX = BetweenBtnInterval;
                    }
                }
                // The bottom panel grows to fit the rows plus 30 pixels for the tab header; one
                // row gives 60.
                panelBottom.Height = curBtnLocationY + btnSize.Height + 30;
            }
        }

        /// <summary>
        /// Re-lays out the labels whenever the control is resized.
        /// </summary>
        private void AsciiCtrl_Resize(object sender, EventArgs e)
        {
            autoFitBtnPlace();
        }
    }
}
