namespace ModuleSensor
{
    partial class FrmRedReadWrite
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
            this.uMoreDeviceView1 = new ModuleSensor.uMoreDeviceView();
            this.SuspendLayout();
            // 
            // uMoreDeviceView1
            // 
            this.uMoreDeviceView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uMoreDeviceView1.Location = new System.Drawing.Point(0, 0);
            this.uMoreDeviceView1.Name = "uMoreDeviceView1";
            this.uMoreDeviceView1.Size = new System.Drawing.Size(728, 528);
            this.uMoreDeviceView1.TabIndex = 0;
            // 
            // FrmRedReadWrite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(728, 528);
            this.Controls.Add(this.uMoreDeviceView1);
            this.Name = "FrmRedReadWrite";
            this.Text = "寄存器读写";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmRedReadWrite_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion

        private uMoreDeviceView uMoreDeviceView1;
    }
}
