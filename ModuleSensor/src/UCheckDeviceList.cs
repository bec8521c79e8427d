/*
 * Lists devices found on the bus as checkboxes and turns user actions into events for the owner. A
 * search scans addresses 0 to 254 on a background thread. For each address it queues one read into
 * Common.DownCommandList and polls Common.modbusXML.RegArr for the reply. Each address that
 * answers correctly is added on the UI thread as a two-digit hex checkbox. Search state is shared
 * through Common.bolSearchDevice and Common.curMode, which the scan rechecks so other code can
 * stop it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;

namespace ModuleSensor
{
    public partial class UCheckDeviceList : UserControl
    {

        public delegate void HandlerDeviceChecked(string DeviceId, bool IsChecked);
        public event HandlerDeviceChecked DeviceChecked;

        public delegate void HandlerSearchDevice();
        public event HandlerSearchDevice SearchDevice;

        public delegate void HandlerChooseAllDevice(string[] DeviceIds);
        public event HandlerChooseAllDevice ChooseAllDevice;


        /// <summary>
        /// checkCount counts devices added since the last ClearAll and picks the column; mTop is
        /// the y position of the current row.
        /// </summary>
        private int checkCount = 0;
        private int mTop = 1;
        private Label lblStatu = new Label();

        private byte cMode = 1;

        public UCheckDeviceList()
        {
            InitializeComponent();
            this.Controls.Add(lblStatu);
            lblStatu.BringToFront();
            lblStatu.Location = new Point(0, this.Height - lblStatu.Height - 1);
            lblStatu.Visible = false;

            this.btnAllSelect.Enabled = false;
            this.panel2.Enabled = false;
        }

        private void AddNewDevice(string deviceId)
        {
            checkCount++;
            CheckBox chkDevice = new CheckBox();
            chkDevice.AutoSize = false;
            // Two columns share the width: with Width 184, each box is (184-30)/2 = 77 wide.
            chkDevice.Width = (this.Width - 30) / 2;

            chkDevice.Text = deviceId;

            panel2.Controls.Add(chkDevice);
            // Odd-numbered devices go in the left column. Even ones go on the right at Width - box
            // width - 20 (184-77-20 = 87) and then move mTop down for the next row.
            if (checkCount % 2 == 1)
            {
                chkDevice.Location = new Point(1, mTop);
            }
            else
            {
                chkDevice.Location = new Point(this.Width - chkDevice.Width - 20, mTop);
                mTop += chkDevice.Height - 5;
            }

            chkDevice.Click += new EventHandler(checkBox_Click);

            
        }

        /// <summary>
        /// Resets the layout counters so the next device lands top-left again.
        /// </summary>
        public void ClearAll()
        {
            checkCount = 0;
            mTop = 1;
            panel2.Controls.Clear();
        }

        /// <summary>
        /// Acts only with a port open in mode 1. It reports only the first checked device, and with
        /// no devices listed it starts a search instead, unless one is already running.
        /// </summary>
        public void AutoReadData()
        {
            if (Common.CurOpenSerialPort == string.Empty) return;
            if (Common.curMode != 1) return;
            if (panel2.Controls.Count > 0)
            {
                if (DeviceChecked != null)
                {
                    foreach (Control tempControl in panel2.Controls)
                    {
                        // Mode is rechecked inside the loop because it is shared state.
                        if (Common.curMode != 1) break;
                        if (((CheckBox)tempControl).Checked == true)
                        {
                            DeviceChecked(((CheckBox)tempControl).Text, ((CheckBox)tempControl).Checked);
                            break;
                        }
                    }
                }
            }
            else if (!Common.bolSearchDevice)
            {
                // 搜索进行中列表为空时不再切换按钮，否则会停止正在进行的搜索
                btnSearch_Click(null, null);
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // The button caption, compared with the localized search text, is the only record of
            // whether this control is searching, so it must stay in step with
            // Common.bolSearchDevice.
            if (btnSearch.Text == Common.LanguageC.getResult("搜索设备", "message"))
            {
                Common.bolSearchDevice = true;
                if (SearchDevice != null)
                {
                    SearchDevice();
                }
                btnAllSelect.Enabled = false;
                this.panel2.Enabled = false;
                btnSearch.Text = Common.LanguageC.getResult("停止搜索", "message");
                ClearAll();

                // Rechecked after the SearchDevice handlers and ClearAll have run; the scan thread
                // starts only if the flag is still set.
                if (Common.bolSearchDevice)
                {
                    Thread thdSearch = new Thread(new ThreadStart(searchThread));
                    thdSearch.IsBackground = true;
                    thdSearch.Start();
                }

            }
            else
            {
                btnSearch.Text = Common.LanguageC.getResult("搜索设备", "message");
                Common.bolSearchDevice = false;
                lblStatu.Visible = false;
                lblStatu.Text = "";
                btnAllSelect.Enabled = true;
                this.panel2.Enabled = true;
                if (SearchDevice != null)
                {
                    SearchDevice();
                }
            }

        }

        /// <summary>
        /// Runs on a background thread, so every control change goes through Invoke.
        /// </summary>
        private void searchThread()
        {
            byte[] cmdByte = null;

            for (int i = 0; i < 255; i++)
            {
                if (Common.curMode != 1) break;
                if (Common.bolSearchDevice == false) break;
                // Builds a read of one register at address 0 for device address i; an address is
                // probed only when the command builds.
                if (Common.SAgreement.getRead((byte)i, 0, 1, ref cmdByte) == SensorAgreement.Agreement.CALLCORRECT)
                {
                    // Resetting statu to 0 before queuing lets the wait below tell a fresh reply
                    // apart; here RegArr is indexed by device address.
                    Common.modbusXML.RegArr[i].statu = 0;

                    DownCommand dcmd = new DownCommand(cMode);
                    dcmd.cIndex = i;
                    dcmd.iType = 0;
                    dcmd.bolSearch = true;
                    // Faster links get a shorter delay: 50 above 9600 baud, otherwise 80.
                    dcmd.delay = Common.curBaud > 9600 ? 50: 80;
                    dcmd.data = cmdByte;
                    Common.DownCommandList.Enqueue(dcmd);

                    Console.WriteLine("正在搜索" + i.ToString("x2"));
                    this.Invoke(new MethodInvoker(delegate() {
                        lblStatu.Text = Common.LanguageC.getResult("正在搜索...", "message") + i.ToString("x2");
                        lblStatu.Visible = true;
                        lblStatu.BringToFront();
                        lblStatu.Location = new Point(0, this.Height - lblStatu.Height - 1);
                    }));
                    // Waits up to 200 rounds of Common.DelayTimes(1) for statu to leave 0, ending
                    // early if the search is stopped or the mode changes.
                    for (int j = 0; j < 200; j++)
                    {
                        if (Common.modbusXML.RegArr[i].statu != 0) break;
                        if (Common.bolSearchDevice == false) break;
                        if (Common.curMode != 1) break;
                        Common.DelayTimes(1);
                    }

                    if (Common.modbusXML.RegArr[i].statu == 1)
                    {
                        // A device is listed only if the value read back equals its own address;
                        // address 10 answering 10 is listed as "0a".
                        if (Common.modbusXML.RegArr[i].value == i)
                        {
                            this.Invoke(new MethodInvoker(delegate()
                            {
                                AddNewDevice(i.ToString("x2"));
                            }));
                        }
                    }
                    else if (Common.modbusXML.RegArr[i].statu == 2)
                    {
                        // Status 2 ends the whole scan, not just this address.
                        break;
                    }
                }
            }
            // Every exit from the loop comes here, so the flag and the UI are restored after both
            // full and stopped scans.
            Common.bolSearchDevice = false;
            this.Invoke(new MethodInvoker(delegate()
            {
                btnSearch.Text = Common.LanguageC.getResult("搜索设备", "message");
                lblStatu.Visible = false;
                lblStatu.Text = "";
                btnAllSelect.Enabled = true;
                this.panel2.Enabled = true;
                if (SearchDevice != null)
                {
                    SearchDevice();
                }
                // In mode 1 the first listed device is checked and reported directly, because
                // setting Checked in code does not raise the checkbox's Click.
                if (Common.curMode == 1)
                {
                    if (DeviceChecked != null)
                    {
                        if (panel2.Controls.Count > 0)
                        {
                            ((CheckBox)panel2.Controls[0]).Checked = true;                            
                            DeviceChecked(((CheckBox)panel2.Controls[0]).Text, true);
                        }
                    }
                }
            }));

        }

        /// <summary>
        /// Checks every box and reports all ids at once through ChooseAllDevice. Setting Checked
        /// does not raise Click, so DeviceChecked is not raised for each box.
        /// </summary>
        private void btnAllSelect_Click(object sender, EventArgs e)
        {
            List<string> arr = new List<string>();
            foreach (Control tempControl in panel2.Controls)
            {
                ((CheckBox)tempControl).Checked = true;
                arr.Add(((CheckBox)tempControl).Text);
            }

            if (ChooseAllDevice != null)
            {
                ChooseAllDevice(arr.ToArray());
            }
        }

        private void checkBox_Click(object sender, EventArgs e)
        {
            if (DeviceChecked != null)
            {
                // Reports the box's state after the click has toggled it.
                this.Invoke(new MethodInvoker(delegate() { 
                    DeviceChecked(((CheckBox)sender).Text, ((CheckBox)sender).Checked);
                }));
            }
        }


    }
}
