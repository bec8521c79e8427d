/*
 * A ListView preset as a details table that fills its parent, with full-row, single selection and
 * grid lines, and with double buffering turned on to reduce flicker when it repaints.
 */
using System.Windows.Forms;

namespace ModuleSensor
{
    public class MyListView : ListView
    {
        public MyListView()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint,
                true);
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
            this.Dock = DockStyle.Fill;
            this.FullRowSelect = true;
            this.GridLines = true;
            this.HideSelection = false;
            this.MultiSelect = false;
            this.UseCompatibleStateImageBehavior = false;
            this.View = View.Details;
        }

    }
}
