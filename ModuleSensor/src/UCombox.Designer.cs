namespace ModuleSensor
{
    partial class UCombox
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbValue = new System.Windows.Forms.ComboBox();
            this.lblCaption = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblRead = new System.Windows.Forms.Label();
            this.lblwrite = new System.Windows.Forms.Label();
            this.lblStatu = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmbValue
            // 
            this.cmbValue.FormattingEnabled = true;
            this.cmbValue.Location = new System.Drawing.Point(32, 6);
            this.cmbValue.Name = "cmbValue";
            this.cmbValue.Size = new System.Drawing.Size(58, 20);
            this.cmbValue.TabIndex = 13;
            // 
            // lblCaption
            // 
            this.lblCaption.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblCaption.Location = new System.Drawing.Point(0, 0);
            this.lblCaption.Name = "lblCaption";
            this.lblCaption.Size = new System.Drawing.Size(72, 31);
            this.lblCaption.TabIndex = 12;
            this.lblCaption.Text = "label1";
            this.lblCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblRead);
            this.panel1.Controls.Add(this.lblwrite);
            this.panel1.Controls.Add(this.lblStatu);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(455, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(139, 31);
            this.panel1.TabIndex = 20;
            // 
            // lblRead
            // 
            this.lblRead.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblRead.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblRead.Location = new System.Drawing.Point(3, 4);
            this.lblRead.Name = "lblRead";
            this.lblRead.Size = new System.Drawing.Size(49, 23);
            this.lblRead.TabIndex = 17;
            this.lblRead.Text = "读取";
            this.lblRead.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRead.Click += new System.EventHandler(this.lblRead_Click);
            // 
            // lblwrite
            // 
            this.lblwrite.BackColor = System.Drawing.SystemColors.ControlLight;
            this.lblwrite.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblwrite.Location = new System.Drawing.Point(51, 4);
            this.lblwrite.Name = "lblwrite";
            this.lblwrite.Size = new System.Drawing.Size(49, 23);
            this.lblwrite.TabIndex = 18;
            this.lblwrite.Text = "设置";
            this.lblwrite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblwrite.Click += new System.EventHandler(this.lblwrite_Click);
            // 
            // lblStatu
            // 
            this.lblStatu.AutoSize = true;
            this.lblStatu.Location = new System.Drawing.Point(106, 9);
            this.lblStatu.Name = "lblStatu";
            this.lblStatu.Size = new System.Drawing.Size(29, 12);
            this.lblStatu.TabIndex = 16;
            this.lblStatu.Text = "成功";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.cmbValue);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(72, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(383, 31);
            this.panel2.TabIndex = 21;
            this.panel2.Resize += new System.EventHandler(this.panel2_Resize);
            // 
            // UCombox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblCaption);
            this.Name = "UCombox";
            this.Size = new System.Drawing.Size(594, 31);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        
        private System.Windows.Forms.ComboBox cmbValue;
        private System.Windows.Forms.Label lblCaption;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblRead;
        private System.Windows.Forms.Label lblwrite;
        private System.Windows.Forms.Label lblStatu;
        private System.Windows.Forms.Panel panel2;
    }
}
