/*
 * Provides a narrow borderless strip whose single label toggles a tool panel and reports the new
 * state to subscribers through the ShowTool event.
 */
using System;
using System.Windows.Forms;

namespace ModuleSensor
{
    /// <summary>
    /// 模块化读写工具的隐藏工具箱
    /// </summary>
    public class FrmLeftTool : Form
    {
        /// <summary>
        /// IsShow is true when the tool panel should now be visible.
        /// </summary>
        public delegate void HandlerShowTool(bool IsShow);

        private Label lblShowHid;

        /// <summary>
        /// 隐藏工具箱
        /// </summary>
        public event HandlerShowTool ShowTool;
        /// <summary>
        /// 是否显示工具栏
        /// </summary>
        private bool bolShow = true;

        private System.ComponentModel.IContainer components = null;

        public FrmLeftTool()
        {
            InitializeComponent();
        }
        //窗体加载结束
        private void FrmLeftTool_Load(object sender, EventArgs e)
        {
            //设置图标
            this.Icon = Common.ModularIco;
        }

        /// <summary>
        /// 隐藏或显示工具栏
        /// </summary>
        private void lblShowHid_Click(object sender, EventArgs e)
        {
            // The text is chosen before the flip, so it names the next action: hiding the panel
            // sets the label to "显示".
            lblShowHid.Text = bolShow ? "显\r\n\r\n示" : "隐\r\n\r\n藏";
            bolShow = !bolShow;
            // With no subscribers, the click only toggles the text and the local state.
            if (this.ShowTool != null)
            {
                ShowTool(bolShow);
            }
        }

        private void lblShowHid_MouseMove(object sender, MouseEventArgs e)
        {
            // Turns red on hover and goes back to black in MouseLeave, marking the label as
            // clickable.
            lblShowHid.ForeColor = System.Drawing.Color.Red;
        }

        private void lblShowHid_MouseLeave(object sender, EventArgs e)
        {
            lblShowHid.ForeColor = System.Drawing.Color.Black;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblShowHid = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblShowHid
            // 
            this.lblShowHid.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblShowHid.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblShowHid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblShowHid.Location = new System.Drawing.Point(0, 0);
            this.lblShowHid.Name = "lblShowHid";
            this.lblShowHid.Size = new System.Drawing.Size(25, 71);
            this.lblShowHid.TabIndex = 0;
            this.lblShowHid.Text = "隐\r\n\r\n藏";
            this.lblShowHid.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblShowHid.Click += new System.EventHandler(this.lblShowHid_Click);
            this.lblShowHid.MouseLeave += new System.EventHandler(this.lblShowHid_MouseLeave);
            this.lblShowHid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblShowHid_MouseMove);
            // 
            // FrmLeftTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(25, 71);
            this.Controls.Add(this.lblShowHid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmLeftTool";
            this.ShowInTaskbar = false;
            this.Text = "FrmLeftTool";
            this.Load += new System.EventHandler(this.FrmLeftTool_Load);
            this.ResumeLayout(false);
        }
    }
}
