namespace ModuleSensor
{
    partial class FrmParmsCommand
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
            this.panelRows = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelRows
            // 
            this.panelRows.AutoScroll = true;
            this.panelRows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelRows.Location = new System.Drawing.Point(0, 0);
            this.panelRows.Name = "panelRows";
            this.panelRows.Size = new System.Drawing.Size(594, 331);
            this.panelRows.TabIndex = 0;
            // 
            // FrmParmsCommand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(594, 331);
            this.Controls.Add(this.panelRows);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmParmsCommand";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "控制指令";
            this.Load += new System.EventHandler(this.FrmParmsCommand_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelRows;
    }
}
