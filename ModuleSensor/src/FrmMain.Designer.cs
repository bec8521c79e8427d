namespace ModuleSensor
{
    partial class FrmMain
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMain));
            this.statusS = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabelTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.uCheckDeviceList1 = new ModuleSensor.UCheckDeviceList();
            this.panelRight = new System.Windows.Forms.Panel();
            this.timerPort = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.serialPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.serialPortBaudToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.deviceModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aSCIIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modbusToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.highSpeedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolRecordDataStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolClearDataStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aotoCheckDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusS.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panel1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusS
            // 
            this.statusS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabelTime,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel2});
            this.statusS.Location = new System.Drawing.Point(0, 542);
            this.statusS.Name = "statusS";
            this.statusS.Size = new System.Drawing.Size(841, 22);
            this.statusS.TabIndex = 6;
            this.statusS.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Image = global::ModuleSensor.Properties.Resources.time_green;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(84, 17);
            this.toolStripStatusLabel1.Text = "当前时间：";
            // 
            // toolStripStatusLabelTime
            // 
            this.toolStripStatusLabelTime.AutoSize = false;
            this.toolStripStatusLabelTime.Name = "toolStripStatusLabelTime";
            this.toolStripStatusLabelTime.Size = new System.Drawing.Size(75, 17);
            this.toolStripStatusLabelTime.Text = "18:00:00";
            this.toolStripStatusLabelTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(11, 17);
            this.toolStripStatusLabel3.Text = "|";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(50, 17);
            this.toolStripStatusLabel2.Text = "就绪......";
            this.toolStripStatusLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripStatusLabel2.Click += new System.EventHandler(this.toolStripStatusLabel2_Click);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.panel1);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 25);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(162, 517);
            this.panelLeft.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.uCheckDeviceList1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(156, 517);
            this.panel1.TabIndex = 2;
            // 
            // uCheckDeviceList1
            // 
            this.uCheckDeviceList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uCheckDeviceList1.Location = new System.Drawing.Point(0, 0);
            this.uCheckDeviceList1.Name = "uCheckDeviceList1";
            this.uCheckDeviceList1.Size = new System.Drawing.Size(156, 517);
            this.uCheckDeviceList1.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRight.Location = new System.Drawing.Point(162, 25);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(679, 517);
            this.panelRight.TabIndex = 8;
            // 
            // timerPort
            // 
            this.timerPort.Interval = 1000;
            this.timerPort.Tick += new System.EventHandler(this.timerPort_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.serialPortToolStripMenuItem,
            this.serialPortBaudToolStripMenuItem,
            this.deviceModeToolStripMenuItem,
            this.toolRecordDataStripMenuItem,
            this.toolClearDataStripMenuItem1,
            this.aotoCheckDeviceToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(841, 25);
            this.menuStrip1.TabIndex = 9;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // serialPortToolStripMenuItem
            // 
            this.serialPortToolStripMenuItem.Name = "serialPortToolStripMenuItem";
            this.serialPortToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.serialPortToolStripMenuItem.Text = "串口";
            // 
            // serialPortBaudToolStripMenuItem
            // 
            this.serialPortBaudToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
            this.serialPortBaudToolStripMenuItem.Name = "serialPortBaudToolStripMenuItem";
            this.serialPortBaudToolStripMenuItem.Size = new System.Drawing.Size(56, 21);
            this.serialPortBaudToolStripMenuItem.Text = "波特率";
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(118, 22);
            this.toolStripMenuItem2.Text = "9600";
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItemBaud_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(118, 22);
            this.toolStripMenuItem3.Text = "115200";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItemBaud_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(118, 22);
            this.toolStripMenuItem4.Text = "460800";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuItemBaud_Click);
            // 
            // deviceModeToolStripMenuItem
            // 
            this.deviceModeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aSCIIToolStripMenuItem,
            this.modbusToolStripMenuItem,
            this.highSpeedToolStripMenuItem});
            this.deviceModeToolStripMenuItem.Name = "deviceModeToolStripMenuItem";
            this.deviceModeToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.deviceModeToolStripMenuItem.Text = "模式";
            // 
            // aSCIIToolStripMenuItem
            // 
            this.aSCIIToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.aSCIIToolStripMenuItem.Name = "aSCIIToolStripMenuItem";
            this.aSCIIToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.aSCIIToolStripMenuItem.Text = "ASCII";
            this.aSCIIToolStripMenuItem.Click += new System.EventHandler(this.aSCIIToolStripMenuItem_Click);
            // 
            // modbusToolStripMenuItem
            // 
            this.modbusToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.modbusToolStripMenuItem.Name = "modbusToolStripMenuItem";
            this.modbusToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.modbusToolStripMenuItem.Text = "Modbus";
            this.modbusToolStripMenuItem.Click += new System.EventHandler(this.modbusToolStripMenuItem_Click);
            // 
            // highSpeedToolStripMenuItem
            // 
            this.highSpeedToolStripMenuItem.Name = "highSpeedToolStripMenuItem";
            this.highSpeedToolStripMenuItem.Size = new System.Drawing.Size(125, 22);
            this.highSpeedToolStripMenuItem.Text = "高速";
            this.highSpeedToolStripMenuItem.Click += new System.EventHandler(this.highSpeedToolStripMenuItem_Click);
            // 
            // toolRecordDataStripMenuItem
            // 
            this.toolRecordDataStripMenuItem.Name = "toolRecordDataStripMenuItem";
            this.toolRecordDataStripMenuItem.Size = new System.Drawing.Size(68, 21);
            this.toolRecordDataStripMenuItem.Text = "记录数据";
            this.toolRecordDataStripMenuItem.Click += new System.EventHandler(this.toolRecordDataStripMenuItem_Click);
            // 
            // toolClearDataStripMenuItem1
            // 
            this.toolClearDataStripMenuItem1.Name = "toolClearDataStripMenuItem1";
            this.toolClearDataStripMenuItem1.Size = new System.Drawing.Size(68, 21);
            this.toolClearDataStripMenuItem1.Text = "清除数据";
            this.toolClearDataStripMenuItem1.Click += new System.EventHandler(this.toolClearDataStripMenuItem1_Click);
            // 
            // aotoCheckDeviceToolStripMenuItem
            // 
            this.aotoCheckDeviceToolStripMenuItem.Name = "aotoCheckDeviceToolStripMenuItem";
            this.aotoCheckDeviceToolStripMenuItem.Size = new System.Drawing.Size(68, 21);
            this.aotoCheckDeviceToolStripMenuItem.Text = "自动搜索";
            this.aotoCheckDeviceToolStripMenuItem.Click += new System.EventHandler(this.aotoCheckDeviceToolStripMenuItem_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(841, 564);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.statusS);
            this.Controls.Add(this.menuStrip1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "传感器模块上位机";
            this.Activated += new System.EventHandler(this.FrmMain_Activated);
            this.Deactivate += new System.EventHandler(this.FrmMain_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMain_FormClosed);
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Shown += new System.EventHandler(this.FrmMain_Shown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmMain_KeyUp);
            this.Resize += new System.EventHandler(this.FrmMain_Resize);
            this.statusS.ResumeLayout(false);
            this.statusS.PerformLayout();
            this.panelLeft.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusS;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Timer timerPort;
        private UCheckDeviceList uCheckDeviceList1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem serialPortToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem serialPortBaudToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deviceModeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aSCIIToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modbusToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem aotoCheckDeviceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem highSpeedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolRecordDataStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolClearDataStripMenuItem1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabelTime;
    }
}
