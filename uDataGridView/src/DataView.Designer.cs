namespace uDataGridView
{
    partial class DataView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dGView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dGView)).BeginInit();
            this.SuspendLayout();
            this.dGView.AllowUserToAddRows = false;
            this.dGView.AllowUserToDeleteRows = false;
            this.dGView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dGView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dGView.Location = new System.Drawing.Point(0, 0);
            this.dGView.Name = "dGView";
            this.dGView.ReadOnly = true;
            this.dGView.RowHeadersWidth = 30;
            this.dGView.RowTemplate.Height = 23;
            this.dGView.Size = new System.Drawing.Size(585, 425);
            this.dGView.TabIndex = 5;
            this.dGView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGView_CellClick);
            this.dGView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGView_CellDoubleClick);
            this.dGView.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dGView_CellMouseLeave);
            this.dGView.CellMouseMove += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dGView_CellMouseMove);
            this.dGView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dGView_CellPainting);
            // 
            // DataView
            // 

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dGView);
            this.Name = "DataView";
            this.Size = new System.Drawing.Size(585, 425);
            ((System.ComponentModel.ISupportInitialize)(this.dGView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dGView;
    }
}
