namespace ModuleSensor
{
    partial class AsciiCtrl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.uTablePanel1 = new UTablePanel();
            this.listViewData = new MyListView();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabFixedCmd = new System.Windows.Forms.TabPage();
            this.tabInputCmd = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.txtSend = new System.Windows.Forms.TextBox();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnSend = new System.Windows.Forms.Button();
            this.chkSendHex = new System.Windows.Forms.CheckBox();
            this.chkNewRows = new System.Windows.Forms.CheckBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabInputCmd.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.splitContainer1);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(646, 415);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "数据区";
            this.groupBox1.Resize += new System.EventHandler(this.groupBox1_Resize);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 17);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.uTablePanel1);
            this.splitContainer1.Panel2.Controls.Add(this.listViewData);
            this.splitContainer1.Size = new System.Drawing.Size(640, 395);
            this.splitContainer1.SplitterDistance = 141;
            this.splitContainer1.TabIndex = 2;
            // 
            // uTablePanel1
            // 
            this.uTablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uTablePanel1.Location = new System.Drawing.Point(0, 0);
            this.uTablePanel1.Name = "uTablePanel1";
            this.uTablePanel1.Size = new System.Drawing.Size(640, 141);
            this.uTablePanel1.TabIndex = 0;
            // 
            // listViewData
            // 
            this.listViewData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewData.FullRowSelect = true;
            this.listViewData.GridLines = true;
            this.listViewData.HideSelection = false;
            this.listViewData.Location = new System.Drawing.Point(0, 0);
            this.listViewData.MultiSelect = false;
            this.listViewData.Name = "listViewData";
            this.listViewData.Size = new System.Drawing.Size(640, 250);
            this.listViewData.TabIndex = 0;
            this.listViewData.UseCompatibleStateImageBehavior = false;
            this.listViewData.View = System.Windows.Forms.View.Details;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabFixedCmd);
            this.tabControl1.Controls.Add(this.tabInputCmd);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(646, 57);
            this.tabControl1.TabIndex = 3;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabFixedCmd
            // 
            this.tabFixedCmd.Location = new System.Drawing.Point(4, 22);
            this.tabFixedCmd.Name = "tabFixedCmd";
            this.tabFixedCmd.Padding = new System.Windows.Forms.Padding(3);
            this.tabFixedCmd.Size = new System.Drawing.Size(638, 31);
            this.tabFixedCmd.TabIndex = 0;
            this.tabFixedCmd.Text = "固定指令";
            this.tabFixedCmd.UseVisualStyleBackColor = true;
            // 
            // tabInputCmd
            // 
            this.tabInputCmd.Controls.Add(this.panel3);
            this.tabInputCmd.Controls.Add(this.panel4);
            this.tabInputCmd.Location = new System.Drawing.Point(4, 22);
            this.tabInputCmd.Name = "tabInputCmd";
            this.tabInputCmd.Padding = new System.Windows.Forms.Padding(3);
            this.tabInputCmd.Size = new System.Drawing.Size(638, 31);
            this.tabInputCmd.TabIndex = 1;
            this.tabInputCmd.Text = "手动指令";
            this.tabInputCmd.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.txtSend);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(3, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(379, 25);
            this.panel3.TabIndex = 16;
            // 
            // txtSend
            // 
            this.txtSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSend.Location = new System.Drawing.Point(0, 0);
            this.txtSend.Multiline = true;
            this.txtSend.Name = "txtSend";
            this.txtSend.Size = new System.Drawing.Size(379, 25);
            this.txtSend.TabIndex = 0;
            this.txtSend.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSend_KeyPress);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnSend);
            this.panel4.Controls.Add(this.chkSendHex);
            this.panel4.Controls.Add(this.chkNewRows);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(382, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(253, 25);
            this.panel4.TabIndex = 15;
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
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.tabControl1);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 415);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(646, 57);
            this.panelBottom.TabIndex = 4;
            this.panelBottom.Resize += new System.EventHandler(this.panelBottom_Resize);
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.groupBox1);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(646, 415);
            this.panelTop.TabIndex = 5;
            // 
            // AsciiCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.DoubleBuffered = true;
            this.Name = "AsciiCtrl";
            this.Size = new System.Drawing.Size(646, 472);
            this.Resize += new System.EventHandler(this.AsciiCtrl_Resize);
            this.groupBox1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabInputCmd.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabFixedCmd;
        private System.Windows.Forms.TabPage tabInputCmd;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.TextBox txtSend;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.CheckBox chkSendHex;
        private System.Windows.Forms.CheckBox chkNewRows;
        private MyListView listViewData;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private UTablePanel uTablePanel1;
    }
}
