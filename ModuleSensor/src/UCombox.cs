/*
 * Edits one configured command through a dropdown, for a set of devices given as hex address
 * strings. The caption and choices come from Common.modbusXML.commandArr at the command index.
 * Reading queues a register read per device through Common.DownCommandList, waits for the reply in
 * RegArr at the command's address, decodes it and selects the matching item. Writing sends the
 * selected index, optionally converted by a script function, plus any extra writes the command
 * lists. Reads wait for replies; writes only queue commands.
 */
using System;
using System.Windows.Forms;

namespace ModuleSensor
{
    public partial class UCombox : UserControl
    {
        /// <summary>
        /// deviceArr holds device addresses as hex strings, parsed with Convert.ToByte(..., 16);
        /// cIndex indexes commandArr.
        /// </summary>
        private string[] deviceArr;
        private int cIndex;
        private byte cMode = 1;

        public UCombox(string[] deviceArr, int cIndex)
        {
            InitializeComponent();
            // Both action labels share the same hover, press and release colours, so they act as
            // flat buttons.
            lblRead.MouseLeave+=new EventHandler(lbl_MouseLeave);
            lblRead.MouseMove += new System.Windows.Forms.MouseEventHandler(lbl_MouseMove);
            lblRead.MouseDown += new System.Windows.Forms.MouseEventHandler(lbl_MouseDown);
            lblRead.MouseUp += new System.Windows.Forms.MouseEventHandler(lbl_MouseUp);

            lblwrite.MouseLeave += new EventHandler(lbl_MouseLeave);
            lblwrite.MouseMove += new System.Windows.Forms.MouseEventHandler(lbl_MouseMove);
            lblwrite.MouseDown += new System.Windows.Forms.MouseEventHandler(lbl_MouseDown);
            lblwrite.MouseUp += new System.Windows.Forms.MouseEventHandler(lbl_MouseUp);            

            this.deviceArr = deviceArr;
            this.cIndex = cIndex;
            lblCaption.Text = Common.modbusXML.commandArr[cIndex].name;
            // Choices come from the comma-separated wvalue with blank entries dropped, so "a,
            // b,,c" gives a, b and c; an item's position is the value later written.
            string[] aw = Common.modbusXML.commandArr[cIndex].wvalue.Split(',');
            foreach (string cmdVal in aw)
            {
                if (cmdVal.Trim() != string.Empty)
                {
                    cmbValue.Items.Add(cmdVal.Trim());
                }
            }
        }

        private void lbl_MouseMove(object sender, MouseEventArgs e)
        {
           ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveBorder ;
        }
        private void lbl_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.ControlLight;
        }
        private void lbl_MouseDown(object sender, MouseEventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveCaption;
        }
        private void lbl_MouseUp(object sender, MouseEventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveBorder;
        }


        private void panel2_Resize(object sender, EventArgs e)
        {         
            // Centres the dropdown vertically and stretches it across the panel; with a panel
            // height of 31 and a dropdown height of 20, it sits at y = 5.
            cmbValue.Location = new System.Drawing.Point(0, (panel2.Height - cmbValue.Height) / 2);
            cmbValue.Width = panel2.Width;
        }

        private void lblRead_Click(object sender, EventArgs e)
        {
            // The control stays disabled for the whole read, which waits in this click handler for
            // each device in turn.
            this.Enabled = false;
            lblStatu.Text = "...";
            lblStatu.ForeColor = System.Drawing.Color.Black;

            byte[] cmdByte = null;
            byte[] databyte;
            // The command's address is both the register read and the RegArr slot where the reply
            // is looked for.
            ushort uaddr = (ushort)Common.modbusXML.commandArr[cIndex].addr;
            for (int i = 0; i < deviceArr.Length; i++)
            {
                // size按字节计，每个寄存器2字节：4、8字节的值读2、4个寄存器
                if (Common.SAgreement.getRead(Convert.ToByte(deviceArr[i], 16), uaddr, (Common.modbusXML.commandArr[cIndex].size + 1) / 2, ref cmdByte) == SensorAgreement.Agreement.CALLCORRECT)
                {
                    // Clearing statu first lets the wait loop below detect this reply.
                    Common.modbusXML.RegArr[uaddr].statu = 0;

                    DownCommand dcmd = new DownCommand(cMode);
                    dcmd.cIndex = uaddr;
                    dcmd.iType = 1;
                    dcmd.bolSearch = true;
                    dcmd.delay = 200;
                    dcmd.data = cmdByte;
                    Common.DownCommandList.Enqueue(dcmd);
                    // Polls up to 200 rounds of Common.DelayTimes(1); if statu is still 0
                    // afterwards, the read counts as failed.
                    for (int j = 0; j < 200; j++)
                    {
                        if (Common.modbusXML.RegArr[uaddr].statu != 0) break;
                        Common.DelayTimes(1);
                    }
                    if (Common.modbusXML.RegArr[uaddr].statu == 1)
                    {
                        double dvalue = 0.0;
                        bool readOk = false;
                        // resultData[2] is taken as the byte count, with data from resultData[3].
                        // The body always ends in break, so only the first value is decoded, and a
                        // zero count leaves readOk false.
                        for (int k = 0; k < Common.modbusXML.RegArr[uaddr].resultData[2]; k += 2)
                        {
                            readOk = false;
                            if (Common.modbusXML.commandArr[cIndex].size == 8)
                            {
                                if (Common.modbusXML.RegArr[uaddr].resultData.Length >= 3 + k + 8)
                                {
                                    // Eight bytes become a signed 64-bit value; the length check
                                    // needs at least 11 bytes in resultData.
                                    databyte = new byte[] {Common.modbusXML.RegArr[uaddr].resultData[3 + k + 7],Common.modbusXML.RegArr[uaddr].resultData[3 + k + 6],
                                                           Common.modbusXML.RegArr[uaddr].resultData[3 + k + 5], Common.modbusXML.RegArr[uaddr].resultData[3 + k + 4]
                                                          ,Common.modbusXML.RegArr[uaddr].resultData[3 + k + 3], Common.modbusXML.RegArr[uaddr].resultData[3 + k + 2],
                                                           Common.modbusXML.RegArr[uaddr].resultData[3 + k + 1],Common.modbusXML.RegArr[uaddr].resultData[3 + k]
                                                         };

                                    dvalue = BitConverter.ToInt64(databyte, 0);

                                    readOk = true;
                                }
                                k += 8 - 1;
                            }
                            else if (Common.modbusXML.commandArr[cIndex].size == 4)
                            {
                                // Four bytes become a signed 32-bit value; the length check needs
                                // at least 7 bytes in resultData.
                                if (Common.modbusXML.RegArr[uaddr].resultData.Length >= 3 + k + 4)
                                {
                                    databyte = new byte[] { Common.modbusXML.RegArr[uaddr].resultData[3 + k + 3], Common.modbusXML.RegArr[uaddr].resultData[3 + k + 2]
                                                          ,Common.modbusXML.RegArr[uaddr].resultData[3 + k + 1], Common.modbusXML.RegArr[uaddr].resultData[3 + k]};

                                    dvalue = BitConverter.ToInt32(databyte, 0);
                                    readOk = true;
                                }
                                k += 4 - 1;
                            }
                            else
                            {
                                if (Common.modbusXML.RegArr[uaddr].resultData.Length >= 3 + k + 2)
                                {
                                    // Bytes are reversed before BitConverter so the first received
                                    // byte is most significant on a little-endian machine: 0x01
                                    // 0x02 becomes {0x02, 0x01}, and ToInt16 gives 258.
                                    databyte = new byte[] { Common.modbusXML.RegArr[uaddr].resultData[3 + k + 1], Common.modbusXML.RegArr[uaddr].resultData[3 + k] };

                                    dvalue = BitConverter.ToInt16(databyte, 0);
                                    readOk = true;
                                }
                            }
                            break;
                        }
                        if (readOk)
                        {
                            string result;
                            if (Common.modbusXML.commandArr[cIndex].rfun != string.Empty)
                            {
                                // With rfun set, the number goes to the script function with
                                // backslashes doubled; a failed call leaves an empty result, which
                                // then fails to parse.
                                if (!Common.JavaExe.bCallFunc(dvalue.ToString().Replace("\\", "\\\\"), Common.modbusXML.commandArr[cIndex].rfun, out result))
                                {
                                    result = "";
                                }
                            }
                            else
                            {
                                result = dvalue.ToString();
                            }
                            int selIndex;
                            // The result must be a whole number from -1 to the item count minus
                            // one, and -1 clears the selection. With three items, "2" selects the
                            // last item and "3" reports failure.
                            if (int.TryParse(result, out selIndex) && selIndex >= -1 && selIndex < cmbValue.Items.Count)
                            {
                                cmbValue.SelectedIndex = selIndex;
                                // Each device overwrites the status label, so after several
                                // devices it shows the last outcome.
                                lblStatu.Text = "成功";
                                lblStatu.ForeColor = System.Drawing.Color.Blue;
                            }
                            else
                            {
                                lblStatu.Text = "失败";
                                lblStatu.ForeColor = System.Drawing.Color.Red;
                            }
                        }
                        else
                        {
                            lblStatu.Text = "失败";
                            lblStatu.ForeColor = System.Drawing.Color.Red;
                        }
                    }
                    else
                    {
                        lblStatu.Text = "失败";
                        lblStatu.ForeColor = System.Drawing.Color.Red;
                    }
                }
            }
            this.Enabled = true;
        }

        private void lblwrite_Click(object sender, EventArgs e)
        {
            if (cmbValue.Text.Trim() == string.Empty)
            {
                MessageBox.Show("请选择数值！");
            }
            else
            {
                this.Enabled = false;
                byte[] cmdByte;
                // The value written is the selected item's position, not its text.
                double dvalue = cmbValue.SelectedIndex;
                string result;
                short writevalue = 0;
                if (Common.modbusXML.commandArr[cIndex].wfun != string.Empty)
                {
                    // wfun gets the index with backslashes doubled, and its result is parsed as a
                    // double and truncated to a 16-bit register value.
                    // 转换结果不是数字时按转换失败处理
                    if (Common.JavaExe.bCallFunc(dvalue.ToString().Replace("\\", "\\\\"), Common.modbusXML.commandArr[cIndex].wfun, out result) && double.TryParse(result, out dvalue))
                    {
                        // The cast truncates toward zero, so 3.7 gives 3.
                        writevalue = (short)dvalue;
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
                    writevalue = (short)dvalue;
                }

                ushort uaddr = (ushort)Common.modbusXML.commandArr[cIndex].addr;
                for (int i = 0; i < deviceArr.Length; i++)
                {
                    // Each device gets a single-register write. If the command cannot be built, a
                    // message is shown, that device's extra writes are skipped, and the loop moves
                    // on.
                    if (Common.SAgreement.getWrite(Convert.ToByte(deviceArr[i], 16), uaddr, writevalue, out cmdByte) == SensorAgreement.Agreement.CALLCORRECT)
                    {
                        DownCommand dcmd = new DownCommand(cMode);
                        // Unlike reads, write commands carry the command index in cIndex rather
                        // than the register address.
                        dcmd.cIndex = cIndex;
                        dcmd.iType = 1;
                        dcmd.bolSearch = false;
                        dcmd.delay = 50; 
                        dcmd.cmdtype = 1;
                        dcmd.data = cmdByte;
                        Common.DownCommandList.Enqueue(dcmd);

                        // Extra writes from wothercmdArr follow the main write for the same device
                        // in list order, each with its own address and value.
                        for (int j = 0; j < Common.modbusXML.commandArr[cIndex].wothercmdArr.Count; j++)
                        {
                            short othervalue = (short)Common.modbusXML.commandArr[cIndex].wothercmdArr[j].value;
                            if (Common.SAgreement.getWrite(Convert.ToByte(deviceArr[i], 16), (ushort)Common.modbusXML.commandArr[cIndex].wothercmdArr[j].addr, othervalue, out cmdByte) == SensorAgreement.Agreement.CALLCORRECT)
                            {
                                dcmd = new DownCommand(cMode);
                                dcmd.cIndex = cIndex;
                                dcmd.iType = 1;
                                dcmd.cmdtype = 1;
                                dcmd.bolSearch = false;
                                dcmd.delay = 50;
                                dcmd.data = cmdByte;
                                Common.DownCommandList.Enqueue(dcmd);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("无法下发指令");
                    }
                }
                // The control is re-enabled as soon as the commands are queued; write results are
                // not awaited here.
                this.Enabled = true;
            }
        }
    }
}
