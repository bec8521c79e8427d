/*
 * Runs a modal scan for a device address on a background thread and records the first address that
 * answers correctly. When the form is shown, it sets the shared Common.bolSearchDevice flag and
 * starts searchThread. The thread probes each address, queues a DownCommand for each one that
 * replies, and waits for that address's statu to change. Closing the form clears the flag, which
 * makes the thread return at its next check; if the thread finishes on its own, it clears the flag
 * and closes the form through Invoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;


namespace ModuleSensor
{
    /// <summary>
    /// 自动搜索设备ID
    /// </summary>
    public class FrmAutoSearchDevice : Form
    {
        private Label lblTip;
        private Label lblNo;
        /// <summary>
        /// 自动关闭窗口
        /// </summary>
        private bool bolClose = false;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FrmAutoSearchDevice()
        {
            // 
            // 必需的 Windows 窗体设计器支持
            // 
            InitializeComponent();
        }

        private void FrmAutoSearchDevice_Load(object sender, EventArgs e)
        {
            this.Icon = Common.ModularIco;
            Common.LanguageC.EnumControlConvertLanguage(this, "message");
        }

        private void searchThread()
        {
            try
            {
                // Address 255 is never probed because the loop stops at 254.
                for (int i = 0; i < 255; i++)
                {
                    // Leaving mode 2 breaks out of the loop, so the form still closes below;
                    // clearing the flag returns at once and skips the close.
                    if (Common.curMode != 2)
                        break;
                    if (!Common.bolSearchDevice)
                        return;
                    byte[] rData = new byte[ ] { };
                    // A fresh empty buffer is passed by ref, and getRead fills it; only a
                    // CALLCORRECT reply leads to the follow-up command.
                    if (Common.SAgreement.getRead((byte)i, 0, 1, ref rData) == SensorAgreement.Agreement.CALLCORRECT)
                    {
                        // Resets the status to 0 before queuing so the wait loop below can see any
                        // non-zero value set after this point.
                        Common.highSpeedXML.RegArr[i].statu = 0;
                        DownCommand downData = new DownCommand(2);
                        downData.cIndex = i;
                        downData.iType = 0;
                        downData.bolSearch = true;
                        // A faster link gets a shorter delay, for example 50 at 19200 baud and 80
                        // at 9600.
                        downData.delay = Common.curBaud > 9600 ? 50 : 80; 
                        downData.data = rData;
                        Common.DownCommandList.Enqueue(downData);
                        Console.WriteLine("正在搜索" + i.ToString("x2") + " " + DateTime.Now.ToString("HH:mm:ss.fff"));
                        if (!Common.bolSearchDevice)
                            return;
                        // The worker thread cannot touch controls directly, so the label update is
                        // marshalled to the UI thread; i = 10 shows as "0x0a".
                        this.Invoke(new MethodInvoker(delegate { lblNo.Text = "0x" + i.ToString("x2"); }));
                        // Polls at most 200 times and stops early on a status change, a cancel, or
                        // a mode change.
                        for (int t = 0; t < 200; t++)
                        {
                            if (Common.highSpeedXML.RegArr[i].statu != 0)
                                break;
                            if (!Common.bolSearchDevice)
                                return;
                            if (Common.curMode != 2)
                                break;
                            Common.DelayTimes(1);
                        }
                        Console.WriteLine("等待 " + DateTime.Now.ToString("HH:mm:ss.fff"));
                        // Only status 1 counts as a match; any other result, or a timeout that
                        // leaves 0, moves on to the next address.
                        if (Common.highSpeedXML.RegArr[i].statu == 1)
                        {
                            Common.highSpeedXML.DeviceId = (byte)i;
                            Common.highSpeedXML.speed = 2000;
                            break;
                        }
                    }
                }
                // The flag is still set only when no close has happened yet, so Close is not
                // invoked on a form the user already closed.
                if (Common.bolSearchDevice)
                {
                    Common.bolSearchDevice = false;
                    this.Invoke(new MethodInvoker(() => { Close(); }));
                }
            }
            catch (Exception error)
            {
                EasyLog.Log.OpError(error.Message + "  " + error.StackTrace);
            }
        }

        private void FrmAutoSearchDevice_Shown(object sender, EventArgs e)
        {
            Common.bolSearchDevice = true;
            Thread threadSearch = new Thread(searchThread);
            threadSearch.IsBackground = true;
            threadSearch.Start();
        }

        private void FrmAutoSearchDevice_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Signals the worker thread to return at its next flag check.
            Common.bolSearchDevice = false;
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；
        /// 否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTip = new System.Windows.Forms.Label();
            this.lblNo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTip
            // 
            this.lblTip.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTip.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTip.Location = new System.Drawing.Point(0, 0);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(376, 58);
            this.lblTip.TabIndex = 1;
            this.lblTip.Text = "正在搜索模块，请稍后......";
            this.lblTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblNo
            // 
            this.lblNo.AutoSize = true;
            this.lblNo.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNo.Location = new System.Drawing.Point(318, 58);
            this.lblNo.Name = "lblNo";
            this.lblNo.Size = new System.Drawing.Size(58, 27);
            this.lblNo.TabIndex = 2;
            this.lblNo.Text = "0x00";
            // 
            // FrmAutoSearchDevice
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(376, 84);
            this.Controls.Add(this.lblNo);
            this.Controls.Add(this.lblTip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmAutoSearchDevice";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "搜索模块";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmAutoSearchDevice_FormClosed);
            this.Load += new System.EventHandler(this.FrmAutoSearchDevice_Load);
            this.Shown += new System.EventHandler(this.FrmAutoSearchDevice_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
