/*
 * A single-register editor row. setValue fills in the device id, register address and value, and
 * the user edits the value in decimal or hex. The write button turns the text into bytes, asks
 * Common.SAgreement to build a write frame, and queues that frame as a DownCommand on
 * Common.DownCommandList. The labels are the only place the device id and address are kept, so
 * btnWrite_Click parses them back as hex. cIndex is stored by setValue and replaced after a mode 1
 * write; it picks the readRegArr entry whose size decides how chkHex_Click converts decimal to
 * hex.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace ModuleSensor
{
    public partial class URegTextBox : UserControl
    {
        /// <summary>
        /// Index of the shown register, or -1 when none is shown; chkHex_Click reads the size of
        /// Common.modbusXML.readRegArr at this index.
        /// </summary>
        private int cIndex = 0;
        public URegTextBox()
        {
            InitializeComponent();
        }
        public void setValue(string Deviceid,UInt16 regAddr, string sValue, int cIndex,bool IsHex)
        {
            this.lblDeviceId.Text = Deviceid;
            // An empty device id or an index of -1 clears the row and disables the write button,
            // so btnWrite_Click is never run against empty labels.
            if (Deviceid == string.Empty || cIndex == -1)
            {
                this.lblReg.Text = "";
                this.txtVal.Text = "";
                btnWrite.Enabled = false;
            }
            else
            {
                // x2 gives lowercase hex at least two digits wide, so 0x1A shows as 1a and 0x123
                // as 123; btnWrite_Click parses this text back with base 16.
                this.lblReg.Text = regAddr.ToString("x2");
                this.txtVal.Text = sValue;
                btnWrite.Enabled = true;
            }
            // Setting Checked from code raises CheckedChanged but not Click, so sValue is shown as
            // given and must already be in the format that IsHex states.
            chkHex.Checked = IsHex;
            this.cIndex = cIndex;
        }
        public void setTitle(string sText)
        {
            this.label2.Text = sText;
        }

        private void txtVal_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace always passes; any other key outside the digits, a to f in either case and
            // the minus sign is swallowed by marking it handled.
            if (!(e.KeyChar == (char)Keys.Back))
            {
                if (!"0123456789abcdef-".Contains(e.KeyChar.ToString().ToLower()))
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Turns txtVal into bytes for BitConverter.ToInt16 in btnWrite_Click. It returns false
        /// after showing an error for odd-length hex or unparseable text, and true with datas null
        /// for empty text. Spaces are removed first because chkHex_Click writes hex with a space
        /// between bytes.
        /// </summary>
        private bool CheckWriteValue(out byte[] datas)
        {
            bool bOk = false;
            datas = null;
            string val = this.txtVal.Text.Replace(" ", "").Trim();
            if (val.Length > 0)
            {
                try
                {
                    List<byte> lBytes = new List<byte>();
                    if (chkHex.Checked)
                    {
                        // Each byte needs two hex digits, so "7F" is accepted and "7F1" is
                        // rejected.
                        if (val.Length % 2 != 0)
                        {
                            Common.bShowDialogResult("数据格式错误！", 0);
                            this.Enabled = true;
                            return bOk;
                        }
                        for (int i = 0; i < val.Length; i += 2)
                        {
                            lBytes.Add(Convert.ToByte(val.Substring(i, 2), 16));
                        }
                    }
                    else
                    {
                        byte[] bytes;
                        // Values above 32767 take the four-byte int form and the rest take the
                        // two-byte short form; on a little-endian machine "300" gives {0x2C,
                        // 0x01}.
                        if (int.Parse(val) > short.MaxValue)
                            bytes = BitConverter.GetBytes(int.Parse(val));
                        else
                            bytes = BitConverter.GetBytes(short.Parse(val));

                        for (int i = 0; i < bytes.Length; i++)
                        {
                            lBytes.Add(bytes[i]);
                        }
                    }

                    // Only a one-byte hex value reaches this branch. "7F" becomes {0x00, 0x7F}
                    // and, after reversal, {0x7F, 0x00}, so ToInt16 gets two bytes and reads
                    // 0x007F.
                    if (lBytes.Count < 2)
                    {
                        lBytes.Insert(0, 0x00);
                    }
                    datas = lBytes.ToArray();
                    // Hex text is high byte first, so its bytes are reversed in every mode. {0x12,
                    // 0xAB} becomes {0xAB, 0x12}, which ToInt16 reads low byte first as 0x12AB.
                    // Decimal bytes from BitConverter are already low byte first.
                    if (chkHex.Checked)
                    {
                        List<byte> lBytesReversed = new List<byte>();
                        for (int i = lBytes.Count - 1; i >= 0; i--)
                        {
                            lBytesReversed.Add(lBytes[i]);
                        }
                        datas = lBytesReversed.ToArray();
                    }
                    bOk = true;
                }
                catch (System.Exception)
                {
                    Common.bShowDialogResult("数据格式错误！", 0);
                    this.Enabled = true;
                    return bOk;
                }

            }
            else
                bOk = true;

            return bOk;
        }

        private void chkHex_CheckedChanged(object sender, EventArgs e)
        {
         
        }

        /// <summary>
        /// In hex mode, eight or more digits after removing spaces (four bytes, e.g. "00 01 86 a0")
        /// lock the HEX box, and fewer digits unlock it.
        /// </summary>
        private void txtVal_TextChanged(object sender, EventArgs e)
        {
            if (chkHex.Checked)
            {
                if (this.txtVal.Text.Replace(" ", "").Trim().Length >= 8)
                {
                    chkHex.Enabled = false;
                }
                else
                {
                    chkHex.Enabled = true;
                }
            }
        }

        private void btnWrite_Click(object sender, EventArgs e)
        {
            txtVal.Text = txtVal.Text.Trim();

            // The control stays disabled while the value is checked and the frame is built, and it
            // is enabled again at the end whatever the outcome.
            this.Enabled = false;

            byte[] datas;
            // 空值时CheckWriteValue返回true而datas为null，不写入
            if (CheckWriteValue(out datas) && datas != null)
            {
                byte[] bytedatas;
                // Only the first two bytes of datas form the Int16 passed to getWrite. getWrite
                // puts the frame in bytedatas, and nothing is queued unless it returns
                // CALLCORRECT.
                if (Common.SAgreement.getWrite(Convert.ToByte(lblDeviceId.Text, 16), Convert.ToUInt16(lblReg.Text, 16),
                    BitConverter.ToInt16(datas, 0), out bytedatas) == SensorAgreement.Agreement.CALLCORRECT)
                {
                    // In mode 1 this clears the status of the register's RegArr entry and moves
                    // cIndex to the readRegArr entry with the same address; cIndex is left
                    // unchanged if no entry matches. In other modes Common.highSpeedXML's entry is
                    // cleared instead, and the address itself later serves as the index.
                    if (Common.curMode == 1)
                    {
                        Common.modbusXML.RegArr[Convert.ToUInt16(lblReg.Text, 16)].statu = 0;
                        for (int i = 0; i < Common.modbusXML.readRegArr.Count; i++)
                        {
                            if (Common.modbusXML.readRegArr[i].addr == Convert.ToUInt16(lblReg.Text, 16))
                            {
                                cIndex = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        Common.highSpeedXML.RegArr[Convert.ToUInt16(lblReg.Text, 16)].statu = 0;                       
                    }

                    // The command is only queued here. The built frame goes in data with a delay
                    // of 50, and outside mode 1 a name is looked up from the language table.
                    DownCommand dc = new DownCommand((byte)Common.curMode);
                    dc.cIndex = Common.curMode == 1 ? cIndex:Convert.ToUInt16(lblReg.Text, 16);
                    dc.iType = 1;
                    dc.cmdtype = 1;
                    dc.bolSearch = true;
                    dc.delay = 50;
                    dc.data = bytedatas;
                    dc.sName = Common.curMode == 1 ? "" : Common.LanguageC.getResult("回传速率", "message");
                    Common.DownCommandList.Enqueue(dc);
                }
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Click fires after Checked has already toggled. Checked true therefore means the text is
        /// still decimal and is rewritten as hex, and false means hex is rewritten as decimal.
        /// </summary>
        private void chkHex_Click(object sender, EventArgs e)
        {
            string val = this.txtVal.Text.Replace(" ", "").Trim();
           
            if (val != string.Empty)
            {
                try
                {
                    string valText = "";
                    if (chkHex.Checked)
                    {
                        byte[] bytes;
                        // A four-byte register is encoded as int and any other as short; the bytes
                        // are written high byte first with spaces, so 300 as short becomes "01
                        // 2c".
                        if (Common.modbusXML.readRegArr[cIndex].size == 4)
                            bytes = BitConverter.GetBytes(int.Parse(val));
                        else
                            bytes = BitConverter.GetBytes(short.Parse(val));
                        for (int i = bytes.Length - 1; i >= 0; i--)
                        {
                            valText += (bytes[i].ToString("x2") + " ");
                        }
                    }
                    else
                    {
                        // Hex above 0x7FFF is shown as a positive Int32, so "ffff" becomes 65535;
                        // smaller values go through Int16.
                        if (Convert.ToInt32(val, 16) > short.MaxValue)
                            valText = Convert.ToInt32(val, 16).ToString();
                        else
                            valText = Convert.ToInt16(val, 16).ToString();
                    }
                    this.txtVal.Text = valText.Trim();
                }
                catch (System.Exception)
                {
                    // On a parse error a dialog is shown and the text is left as it was.
                    Common.bShowDialogResult("数据格式错误！", 0);
                }
            }
        }
    }
}
