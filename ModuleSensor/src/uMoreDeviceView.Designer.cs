using System;
namespace ModuleSensor
{
    partial class uMoreDeviceView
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

            this.panel3 = new System.Windows.Forms.Panel();
            this.btnSingleRead = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnParmCommand = new System.Windows.Forms.Button();
            this.chkSelect = new System.Windows.Forms.CheckBox();
            this.btnRead = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.uRegTextBox1 = new ModuleSensor.URegTextBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabFixedCmd = new System.Windows.Forms.TabPage();
            this.tabInputCmd = new System.Windows.Forms.TabPage();
            this.panel6 = new System.Windows.Forms.Panel();
            this.txtSend = new System.Windows.Forms.TextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.btnSend = new System.Windows.Forms.Button();
            this.chkSendHex = new System.Windows.Forms.CheckBox();
            this.chkNewRows = new System.Windows.Forms.CheckBox();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabInputCmd.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnSingleRead);
            this.panel3.Controls.Add(this.panel2);
            this.panel3.Controls.Add(this.chkSelect);
            this.panel3.Controls.Add(this.btnRead);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(728, 41);
            this.panel3.TabIndex = 10;
            // 
            // btnSingleRead
            // 
            this.btnSingleRead.Location = new System.Drawing.Point(64, 10);
            this.btnSingleRead.Name = "btnSingleRead";
            this.btnSingleRead.Size = new System.Drawing.Size(113, 27);
            this.btnSingleRead.TabIndex = 7;
            this.btnSingleRead.Text = "单次读取";
            this.btnSingleRead.UseVisualStyleBackColor = true;
            this.btnSingleRead.Click += new System.EventHandler(this.btnSingleRead_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnParmCommand);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(610, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(118, 41);
            this.panel2.TabIndex = 6;
            // 
            // btnParmCommand
            // 
            this.btnParmCommand.Location = new System.Drawing.Point(3, 10);
            this.btnParmCommand.Name = "btnParmCommand";
            this.btnParmCommand.Size = new System.Drawing.Size(113, 27);
            this.btnParmCommand.TabIndex = 0;
            this.btnParmCommand.Text = "控制指令";
            this.btnParmCommand.UseVisualStyleBackColor = true;
            this.btnParmCommand.Click += new System.EventHandler(this.btnParmCommand_Click);
            // 
            // chkSelect
            // 
            this.chkSelect.AutoSize = true;
            this.chkSelect.Location = new System.Drawing.Point(11, 15);
            this.chkSelect.Name = "chkSelect";
            this.chkSelect.Size = new System.Drawing.Size(48, 16);
            this.chkSelect.TabIndex = 0;
            this.chkSelect.Text = "全选";
            this.chkSelect.UseVisualStyleBackColor = true;
            this.chkSelect.CheckedChanged += new System.EventHandler(this.chkSelect_CheckedChanged);
            // 
            // btnRead
            // 
            this.btnRead.Location = new System.Drawing.Point(183, 10);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(113, 27);
            this.btnRead.TabIndex = 2;
            this.btnRead.Text = "循环读取";
            this.btnRead.UseVisualStyleBackColor = true;
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panelBottom);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 41);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(728, 487);
            this.panel1.TabIndex = 12;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(728, 390);
            this.panel5.TabIndex = 4;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.uRegTextBox1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 390);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(728, 40);
            this.panel4.TabIndex = 3;
            // 
            // uRegTextBox1
            // 
            this.uRegTextBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uRegTextBox1.Location = new System.Drawing.Point(0, 0);
            this.uRegTextBox1.Name = "uRegTextBox1";
            this.uRegTextBox1.Size = new System.Drawing.Size(728, 40);
            this.uRegTextBox1.TabIndex = 0;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.tabControl1);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 430);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(728, 57);
            this.panelBottom.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabFixedCmd);
            this.tabControl1.Controls.Add(this.tabInputCmd);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(728, 57);
            this.tabControl1.TabIndex = 4;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabFixedCmd
            // 
            this.tabFixedCmd.Location = new System.Drawing.Point(4, 22);
            this.tabFixedCmd.Name = "tabFixedCmd";
            this.tabFixedCmd.Padding = new System.Windows.Forms.Padding(3);
            this.tabFixedCmd.Size = new System.Drawing.Size(720, 31);
            this.tabFixedCmd.TabIndex = 0;
            this.tabFixedCmd.Text = "固定指令";
            this.tabFixedCmd.UseVisualStyleBackColor = true;
            // 
            // tabInputCmd
            // 
            this.tabInputCmd.Controls.Add(this.panel6);
            this.tabInputCmd.Controls.Add(this.panel7);
            this.tabInputCmd.Location = new System.Drawing.Point(4, 22);
            this.tabInputCmd.Name = "tabInputCmd";
            this.tabInputCmd.Padding = new System.Windows.Forms.Padding(3);
            this.tabInputCmd.Size = new System.Drawing.Size(720, 31);
            this.tabInputCmd.TabIndex = 1;
            this.tabInputCmd.Text = "手动指令";
            this.tabInputCmd.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.txtSend);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(3, 3);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(461, 25);
            this.panel6.TabIndex = 16;
            // 
            // txtSend
            // 
            this.txtSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSend.Location = new System.Drawing.Point(0, 0);
            this.txtSend.Multiline = true;
            this.txtSend.Name = "txtSend";
            this.txtSend.Size = new System.Drawing.Size(461, 25);
            this.txtSend.TabIndex = 0;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.btnSend);
            this.panel7.Controls.Add(this.chkSendHex);
            this.panel7.Controls.Add(this.chkNewRows);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel7.Location = new System.Drawing.Point(464, 3);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(253, 25);
            this.panel7.TabIndex = 15;
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(203, 3);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(47, 23);
            this.btnSend.TabIndex = 14;
            this.btnSend.Text = "发送";
            this.btnSend.UseVisualStyleBackColor = true;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // chkSendHex
            // 
            this.chkSendHex.AutoSize = true;
            this.chkSendHex.Location = new System.Drawing.Point(3, 6);
            this.chkSendHex.Name = "chkSendHex";
            this.chkSendHex.Size = new System.Drawing.Size(84, 16);
            this.chkSendHex.TabIndex = 12;
            this.chkSendHex.Text = "16进制发送";
            this.chkSendHex.UseVisualStyleBackColor = true;
            this.chkSendHex.CheckedChanged += new System.EventHandler(this.chkSendHex_CheckedChanged);
            // 
            // chkNewRows
            // 
            this.chkNewRows.AutoSize = true;
            this.chkNewRows.Checked = true;
            this.chkNewRows.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkNewRows.Location = new System.Drawing.Point(90, 6);
            this.chkNewRows.Name = "chkNewRows";
            this.chkNewRows.Size = new System.Drawing.Size(108, 16);
            this.chkNewRows.TabIndex = 13;
            this.chkNewRows.Text = "额外增加换行符";
            this.chkNewRows.UseVisualStyleBackColor = true;
            // 
            // uMoreDeviceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel3);
            this.Name = "uMoreDeviceView";
            this.Size = new System.Drawing.Size(728, 528);
            this.Resize += new System.EventHandler(this.uMoreDeviceView_Resize);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabInputCmd.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnSingleRead;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnParmCommand;
        private System.Windows.Forms.CheckBox chkSelect;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel4;
        private URegTextBox uRegTextBox1;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabFixedCmd;
        private System.Windows.Forms.TabPage tabInputCmd;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.TextBox txtSend;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.CheckBox chkSendHex;
        private System.Windows.Forms.CheckBox chkNewRows;
    }
}
