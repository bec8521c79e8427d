/*
 * Provides one row of a register panel for a single entry of Common.modbusXML.commandArr, applied
 * to every device address in deviceArr. A read builds a request per device through
 * Common.SAgreement and queues it on Common.DownCommandList. It then polls RegArr[addr].statu
 * until it leaves 0 and decodes resultData when it equals 1. A write converts the entered value,
 * optionally through a function run by Common.JavaExe, and queues a single-register write plus any
 * follow-up writes from wothercmdArr, without waiting for a reply. Both handlers disable the whole
 * control while they run and re-enable it at the end.
 */
using System;
using System.Windows.Forms;


namespace ModuleSensor
{
    public class Utextbox : UserControl
    {
        /// <summary>
        /// Device addresses as hexadecimal strings; every read or write is repeated for each entry,
        /// in array order.
        /// </summary>
        private string[] deviceArr;

        /// <summary>
        /// Index into Common.modbusXML.commandArr; that entry supplies the caption, register
        /// address, value size, defaults and conversion functions.
        /// </summary>
        private int cIndex;

        private Label lblwrite;

        private Label lblRead;

        private Label lblStatu;

        private TextBox txtValue;

        private Label lblCaption;

        private Panel panel1;

        private Panel panel2;

        private byte cMode = 1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The same four mouse handlers serve both button labels for hover and press feedback. A
        /// button shows only when the entry's read or write flag is exactly 1. The value box is
        /// editable only when wcontrol equals the literal that lblwrite_Click checks again.
        /// </summary>
        public Utextbox(string[] deviceArr, int cIndex)
        {
            this.InitializeComponent();
            this.lblRead.MouseLeave += new EventHandler(this.lbl_MouseLeave);
            this.lblRead.MouseMove += new MouseEventHandler(this.lbl_MouseMove);
            this.lblRead.MouseDown += new MouseEventHandler(this.lbl_MouseDown);
            this.lblRead.MouseUp += new MouseEventHandler(this.lbl_MouseUp);
            this.lblwrite.MouseLeave += new EventHandler(this.lbl_MouseLeave);
            this.lblwrite.MouseMove += new MouseEventHandler(this.lbl_MouseMove);
            this.lblwrite.MouseDown += new MouseEventHandler(this.lbl_MouseDown);
            this.lblwrite.MouseUp += new MouseEventHandler(this.lbl_MouseUp);
            this.deviceArr = deviceArr;
            this.cIndex = cIndex;
            this.lblRead.Visible = (Common.modbusXML.commandArr[cIndex].read == 1);
            this.lblwrite.Visible = (Common.modbusXML.commandArr[cIndex].write == 1);
            this.txtValue.Enabled = (Common.modbusXML.commandArr[cIndex].wcontrol == "文本框");
            // Prefills the configured write value; if the box is not editable, this text is still
            // what wfun receives on a write.
            this.txtValue.Text = Common.modbusXML.commandArr[cIndex].wvalue;
            this.lblStatu.Text = "";
            this.lblCaption.Text = Common.modbusXML.commandArr[cIndex].name;
        }

        /// <summary>
        /// Keeps the value box vertically centred and full-width; with a panel height of 30 and a
        /// box height of 21, the top becomes (30 - 21) / 2 = 4 by integer division.
        /// </summary>
        private void panel2_Resize(object sender, EventArgs e)
        {
            this.txtValue.Location = new System.Drawing.Point(0, (this.panel2.Height - this.txtValue.Height) / 2);
            this.txtValue.Width = this.panel2.Width;
        }

        private void lbl_MouseMove(object sender, MouseEventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveBorder;
        }

        /// <summary>
        /// Returns to the resting colour set in InitializeComponent.
        /// </summary>
        private void lbl_MouseLeave(object sender, EventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.ControlLight;
        }

        private void lbl_MouseDown(object sender, MouseEventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveCaption;
        }

        /// <summary>
        /// Restores the hover colour rather than the resting one, because the pointer is still over
        /// the label after a click.
        /// </summary>
        private void lbl_MouseUp(object sender, MouseEventArgs e)
        {
            ((Label)sender).BackColor = System.Drawing.SystemColors.InactiveBorder;
        }

        /// <summary>
        /// Reads the entry's value from each device in turn. The value box and status are
        /// overwritten per device, so with several devices they show the last device whose request
        /// could be built. If getRead fails for all of them, the status stays at "...".
        /// </summary>
        private void lblRead_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            this.txtValue.ForeColor = System.Drawing.Color.Black;
            this.lblStatu.Text = "...";
            this.lblStatu.ForeColor = System.Drawing.Color.Black;
            byte[] cmdByte = null;
            byte[] databyte;
            // The register address also indexes RegArr, where the reply for that address is
            // reported.
            ushort uaddr = (ushort)Common.modbusXML.commandArr[this.cIndex].addr;
            for (int i = 0; i < this.deviceArr.Length; i++)
            {
                // Device addresses are hex strings, so "1A" is device 26. A string that isn't hex
                // throws. size is in bytes and a register holds 2, so a 4- or 8-byte value is read
                // as 2 or 4 registers.
                if (Common.SAgreement.getRead(System.Convert.ToByte(this.deviceArr[i], 16), uaddr, (Common.modbusXML.commandArr[this.cIndex].size + 1) / 2, ref cmdByte) == SensorAgreement.Agreement.CALLCORRECT)
                {
                    // Clearing statu before queuing lets the wait loop below tell a fresh reply
                    // from an earlier one.
                    Common.modbusXML.RegArr[uaddr].statu = 0;
                    // Here cIndex carries the register address, whereas lblwrite_Click sets it to
                    // this.cIndex.
                    DownCommand downCommand = new DownCommand(1);
                    downCommand.cIndex = uaddr;
                    downCommand.iType = 1;
                    downCommand.bolSearch = true;
                    downCommand.delay = 200;
                    downCommand.data = cmdByte;
                    Common.DownCommandList.Enqueue(downCommand);
                    // Polls up to 200 times, with Common.DelayTimes(1) between checks; if statu
                    // never leaves 0, the read is reported as failed below.
                    for (int j = 0; j < 200; j++)
                    {
                        if (Common.modbusXML.RegArr[uaddr].statu != 0)
                        {
                            break;
                        }
                        Common.DelayTimes(1);
                    }
                    // Only statu 1 counts as a good reply; any other nonzero value is a failure.
                    if (Common.modbusXML.RegArr[uaddr].statu == 1)
                    {
                        double dvalue = 0.0;
                        bool readOk = false;
                        int k = 0;
                        // resultData[2] is taken as the data byte count, with data from index 3,
                        // as in a Modbus read response. A count of 0 skips decoding and reports
                        // failure. The body ends in break, so it runs at most once and decodes
                        // only the value at index 3.
                        while (k < Common.modbusXML.RegArr[uaddr].resultData[2])
                        {
                            readOk = false;
                            // Modbus sends high bytes first, so the bytes are reversed into the
                            // order BitConverter expects on a little-endian machine.
                            if (Common.modbusXML.commandArr[this.cIndex].size == 8)
                            {
                                // A reply shorter than the value leaves readOk false instead of
                                // indexing past the array.
                                if (Common.modbusXML.RegArr[uaddr].resultData.Length >= 3 + k + 8)
                                {
                                    databyte = new byte[]
					{
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 7],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 6],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 5],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 4],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 3],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 2],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 1],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k]
					};
                                    dvalue = System.BitConverter.ToInt64(databyte, 0);
                                    readOk = true;
                                }
                                k += 7;
                            }
                            else if (Common.modbusXML.commandArr[this.cIndex].size == 4)
                            {
                                if (Common.modbusXML.RegArr[uaddr].resultData.Length >= 3 + k + 4)
                                {
                                    databyte = new byte[]
					{
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 3],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 2],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 1],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k]
					};
                                    dvalue = System.BitConverter.ToInt32(databyte, 0);
                                    readOk = true;
                                }
                                k += 3;
                            }
                            else
                            {
                                if (Common.modbusXML.RegArr[uaddr].resultData.Length >= 3 + k + 2)
                                {
                                    databyte = new byte[]
					{
						Common.modbusXML.RegArr[uaddr].resultData[3 + k + 1],
						Common.modbusXML.RegArr[uaddr].resultData[3 + k]
					};
                                    // Data bytes 0x01 0x2C become the array 2C 01, giving 300;
                                    // 0xFF 0xFE give -2 because the value is signed.
                                    dvalue = System.BitConverter.ToInt16(databyte, 0);
                                    readOk = true;
                                }
                                k++;
                            }
                            break;
                        }
                        if (readOk)
                        {
                            string str;
                            // With rfun set, the decoded number is passed as text to
                            // Common.JavaExe.bCallFunc, backslashes doubled, and the box shows its
                            // result.
                            if (Common.modbusXML.commandArr[this.cIndex].rfun != string.Empty)
                            {
                                if (!Common.JavaExe.bCallFunc(dvalue.ToString().Replace("\\", "\\\\"), Common.modbusXML.commandArr[this.cIndex].rfun, out str))
                                {
                                    str = "";
                                    // 转换函数失败：状态显示失败
                                    readOk = false;
                                }
                            }
                            else
                            {
                                str = dvalue.ToString();
                            }
                            // A failed conversion still reaches here with str empty, so the box is
                            // cleared and only the status shows failure.
                            this.txtValue.Text = str;
                            this.txtValue.ForeColor = System.Drawing.Color.Blue;
                            this.lblStatu.Text = readOk ? "成功" : "失败";
                            this.lblStatu.ForeColor = readOk ? System.Drawing.Color.Blue : System.Drawing.Color.Red;
                        }
                        else
                        {
                            this.lblStatu.Text = "失败";
                            this.lblStatu.ForeColor = System.Drawing.Color.Red;
                        }
                    }
                    else
                    {
                        this.lblStatu.Text = "失败";
                        this.lblStatu.ForeColor = System.Drawing.Color.Red;
                    }
                }
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Sends the box's value to the entry's register on each device. Commands are only queued;
        /// no reply is awaited, and the status label is left unchanged.
        /// </summary>
        private void lblwrite_Click(object sender, EventArgs e)
        {
            if (this.txtValue.Text.Trim() == string.Empty)
            {
                MessageBox.Show("请输入数值！");
            }
            else
            {
                this.Enabled = false;
                byte[] cmdByte;
                // When the box is not editable, this default is written unless wfun replaces it.
                double dvalue = Common.modbusXML.commandArr[this.cIndex].defvalue;
                // 文本框的值不是数字时提示，行恢复可用
                if (Common.modbusXML.commandArr[this.cIndex].wcontrol == "文本框" && !double.TryParse(this.txtValue.Text.Trim(), out dvalue))
                {
                    MessageBox.Show("请输入数值！");
                    this.Enabled = true;
                    return;
                }
                string str;
                short writeValue = 0;
                // wfun gets the raw trimmed text, not the parsed number, and its output must parse
                // as a number.
                if (Common.modbusXML.commandArr[this.cIndex].wfun != string.Empty)
                {
                    // 转换结果不是数字时按转换失败处理
                    if (Common.JavaExe.bCallFunc(this.txtValue.Text.Trim().Replace("\\", "\\\\"), Common.modbusXML.commandArr[this.cIndex].wfun, out str) && double.TryParse(str, out dvalue))
                    {
                        // The cast drops any fraction toward zero: 12.7 is written as 12 and -3.9
                        // as -3.
                        writeValue = (short)dvalue;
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
                    writeValue = (short)dvalue;
                }
                ushort addr = (ushort)Common.modbusXML.commandArr[this.cIndex].addr;
                for (int i = 0; i < this.deviceArr.Length; i++)
                {
                    // One register is written per device; if the main write cannot be built, that
                    // device's follow-up writes are skipped too.
                    if (Common.SAgreement.getWrite(System.Convert.ToByte(this.deviceArr[i], 16), addr, writeValue, out cmdByte) == SensorAgreement.Agreement.CALLCORRECT)
                    {
                        DownCommand downCommand = new DownCommand(1);
                        downCommand.cIndex = this.cIndex;
                        downCommand.iType = 1;
                        downCommand.bolSearch = false;
                        downCommand.delay = 50;
                        downCommand.cmdtype = 1;
                        downCommand.data = cmdByte;
                        Common.DownCommandList.Enqueue(downCommand);
                        // Follow-up writes go to the same device right after the main write, in
                        // list order; any that cannot be built are skipped silently.
                        for (int j = 0; j < Common.modbusXML.commandArr[this.cIndex].wothercmdArr.Count; j++)
                        {
                            short value = (short)Common.modbusXML.commandArr[this.cIndex].wothercmdArr[j].value;
                            if (Common.SAgreement.getWrite(System.Convert.ToByte(this.deviceArr[i], 16), (ushort)Common.modbusXML.commandArr[this.cIndex].wothercmdArr[j].addr, value, out cmdByte) == SensorAgreement.Agreement.CALLCORRECT)
                            {
                                downCommand = new DownCommand(1);
                                downCommand.cIndex = this.cIndex;
                                downCommand.iType = 1;
                                downCommand.cmdtype = 1;
                                downCommand.bolSearch = false;
                                downCommand.delay = 50;
                                downCommand.data = cmdByte;
                                Common.DownCommandList.Enqueue(downCommand);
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
        }

        /// <summary>
        /// components is disposed only when non-null; base.Dispose releases the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the row as the caption docked left, the button panel docked right and panel2
        /// filling the rest. panel2 is added first because WinForms docks from the end of the
        /// collection, so the edge-docked controls take their space before it fills what remains.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblwrite = new System.Windows.Forms.Label();
            this.lblRead = new System.Windows.Forms.Label();
            this.lblStatu = new System.Windows.Forms.Label();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.lblwrite.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblwrite.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblwrite.Location = new System.Drawing.Point(51, 4);
            this.lblwrite.Name = "lblwrite";
            this.lblwrite.Size = new System.Drawing.Size(49, 23);
            this.lblwrite.TabIndex = 18;
            this.lblwrite.Text = "设置";
            this.lblwrite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblwrite.Click += new System.EventHandler(this.lblwrite_Click);
            this.lblRead.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblRead.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRead.Location = new System.Drawing.Point(3, 4);
            this.lblRead.Name = "lblRead";
            this.lblRead.Size = new System.Drawing.Size(49, 23);
            this.lblRead.TabIndex = 17;
            this.lblRead.Text = "读取";
            this.lblRead.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRead.Click += new System.EventHandler(this.lblRead_Click);
            this.lblStatu.AutoSize = true;
            this.lblStatu.Location = new System.Drawing.Point(106, 9);
            this.lblStatu.Name = "lblStatu";
            this.lblStatu.Size = new System.Drawing.Size(29, 12);
            this.lblStatu.TabIndex = 16;
            this.lblStatu.Text = "成功";
            this.txtValue.Location = new System.Drawing.Point(26, 4);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(70, 21);
            this.txtValue.TabIndex = 15;
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(72, 30);
            this.lblCaption.TabIndex = 14;
            this.lblCaption.Text = "label1";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.panel1.Controls.Add(this.lblRead);
            this.panel1.Controls.Add(this.lblwrite);
            this.panel1.Controls.Add(this.lblStatu);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(321, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(139, 30);
            this.panel1.TabIndex = 19;
            this.panel2.Controls.Add(this.txtValue);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(72, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(249, 30);
            this.panel2.TabIndex = 20;
            this.panel2.Resize += new System.EventHandler(this.panel2_Resize);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.Controls.Add(this.panel2);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.lblCaption);
            base.Name = "Utextbox";
            base.Size = new System.Drawing.Size(460, 30);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
