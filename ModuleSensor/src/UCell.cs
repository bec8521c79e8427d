/*
 * Shows one sensor cell with a value line, a name area and an alarm label, and passes mouse moves
 * and leaves over its labels to the owner as events tagged with the cell's index, so one handler
 * can serve many cells.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ModuleSensor
{
    public partial class UCell : UserControl
    {
        public delegate void HandlerUCellMouseMove(int cIndex, Point loca);
        public event HandlerUCellMouseMove UCellMouseMove;

        public delegate void HandlerUCellMouseLeave(int cIndex);
        public event HandlerUCellMouseLeave UCellMouseLeave;


        private int cIndex;



        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams param = base.CreateParams;
                // ORs one extended window style bit into the creation parameters, which take
                // effect when the window handle is created.
                param.ExStyle |= 0x02000000;
                return param;
            }
        }
        public UCell(string sName, int cIndex)
        {
            InitializeComponent();
            lblName.Text = sName;
            lblValue.Text = "";
            lblAlarm.Text = "";
            this.cIndex = cIndex;
        }

        /// <summary>
        /// A status of 8 keeps the value already shown; an empty value also clears the alarm text.
        /// </summary>
        public void setValue(string value, int statu)
        {
            if (statu != 8)
            {
                lblValue.Text = value;
            }
            if (value == string.Empty)
            {
                lblAlarm.Text = "";
            }
        }

        private void lblName_MouseMove(object sender, MouseEventArgs e)
        {
            // The point is relative to whichever label raised the move, lblName or lblValue, not
            // to the cell itself.
            this.UCellMouseMove(this.cIndex, new Point(e.X, e.Y));

        }
        private void lblName_MouseLeave(object sender, EventArgs e)
        {
            this.UCellMouseLeave(this.cIndex);
        }
    }
}
