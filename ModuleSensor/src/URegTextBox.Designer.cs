using System;
using System.ComponentModel;
using System.Drawing;


namespace ModuleSensor
{
    partial class URegTextBox
    {

        #region 组件设计器生成的代码

        private System.Windows.Forms.CheckBox chkHex;
        private System.Windows.Forms.TextBox txtVal;
        private System.Windows.Forms.Label lblReg;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblDeviceId;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnWrite;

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

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.chkHex = new System.Windows.Forms.CheckBox();
            this.txtVal = new System.Windows.Forms.TextBox();
            this.lblReg = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblDeviceId = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.btnWrite = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkHex
            // 
            this.chkHex.AutoSize = true;
            this.chkHex.Location = new System.Drawing.Point(484, 17);
            this.chkHex.Name = "chkHex";
            this.chkHex.Size = new System.Drawing.Size(42, 16);
            this.chkHex.TabIndex = 13;
            this.chkHex.Text = "HEX";
            this.chkHex.UseVisualStyleBackColor = true;
            this.chkHex.CheckedChanged += new System.EventHandler(this.chkHex_CheckedChanged);
            this.chkHex.Click += new System.EventHandler(this.chkHex_Click);
            // 
            // txtVal
            // 
            this.txtVal.ForeColor = System.Drawing.Color.Blue;
            this.txtVal.Location = new System.Drawing.Point(351, 15);
            this.txtVal.Name = "txtVal";
            this.txtVal.Size = new System.Drawing.Size(127, 21);
            this.txtVal.TabIndex = 12;
            this.txtVal.TextChanged += new System.EventHandler(this.txtVal_TextChanged);
            this.txtVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtVal_KeyPress);
            // 
            // lblReg
            // 
            this.lblReg.AutoSize = true;
            this.lblReg.ForeColor = System.Drawing.Color.Blue;
            this.lblReg.Location = new System.Drawing.Point(209, 19);
            this.lblReg.Name = "lblReg";
            this.lblReg.Size = new System.Drawing.Size(17, 12);
            this.lblReg.TabIndex = 11;
            this.lblReg.Text = "00";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(255, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(95, 12);
            this.label4.TabIndex = 10;
            this.label4.Text = "寄存器对应的值:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(156, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(47, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "寄存器:";
            // 
            // lblDeviceId
            // 
            this.lblDeviceId.AutoSize = true;
            this.lblDeviceId.ForeColor = System.Drawing.Color.Blue;
            this.lblDeviceId.Location = new System.Drawing.Point(115, 19);
            this.lblDeviceId.Name = "lblDeviceId";
            this.lblDeviceId.Size = new System.Drawing.Size(17, 12);
            this.lblDeviceId.TabIndex = 8;
            this.lblDeviceId.Text = "50";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(62, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 12);
            this.label1.TabIndex = 7;
            this.label1.Text = "设备ID:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(56, 47);
            this.panel1.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.LightSkyBlue;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 47);
            this.label2.TabIndex = 0;
            this.label2.Text = "当前\r\n寄存器";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnWrite
            // 
            this.btnWrite.Location = new System.Drawing.Point(532, 14);
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.Size = new System.Drawing.Size(100, 23);
            this.btnWrite.TabIndex = 15;
            this.btnWrite.Text = "写入";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // URegTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnWrite);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.chkHex);
            this.Controls.Add(this.txtVal);
            this.Controls.Add(this.lblReg);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblDeviceId);
            this.Controls.Add(this.label1);
            this.Name = "URegTextBox";
            this.Size = new System.Drawing.Size(635, 47);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
