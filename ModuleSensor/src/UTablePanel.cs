/*
 * A grid of UCell controls inside a single-border TableLayoutPanel, placed by the position tables
 * in Common.asciiXML (mode 0) or Common.highSpeedXML (mode 2). Init sizes the grid and allocates
 * lblTxtArr, SetCaption creates each cell at the row and column its index maps to, and SetValue
 * updates cells that already exist. In any other mode both SetCaption and SetValue do nothing.
 * Mouse move and leave events from each cell are passed on, with the cell's index, to subscribers
 * of this panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ModuleSensor
{
    public partial class UTablePanel : UserControl
    {
        /// <summary>
        /// Cells indexed by [row, column], matching the grid. The array is null until Init runs,
        /// and each slot stays null until SetCaption fills it.
        /// </summary>
        private UCell[,] lblTxtArr = null;
        public UTablePanel()
        {
            InitializeComponent();
            // DoubleBuffered is protected on Control, so it is set through reflection to
            // double-buffer the inner grid as well as this control.
            typeof(TableLayoutPanel).GetProperty("DoubleBuffered", System.Reflection.BindingFlags.NonPublic |
            System.Reflection.BindingFlags.Instance).SetValue(tableLayoutPanel1, true, null);
        }

        public delegate void HandlerUCellMouseMove(int cIndex, Point loca);

        public event HandlerUCellMouseMove UCellMouseMove;

        public delegate void HandlerUCellMouseLeave(int cIndex);

        public event HandlerUCellMouseLeave UCellMouseLeave;

        /// <summary>
        /// Must run before SetCaption or SetValue, because they index lblTxtArr. Each column and
        /// row gets an equal percentage, so 4 columns get 25% each; the first style from the
        /// designer is replaced and the rest are added.
        /// </summary>
        public void Init(int RowCount, int ColumnCount)
        {
            tableLayoutPanel1.ColumnCount = ColumnCount;
            tableLayoutPanel1.RowCount = RowCount;
            lblTxtArr = new UCell[RowCount, ColumnCount];

            float icolSize = 100.0F / tableLayoutPanel1.ColumnCount;
            float irowSize = 100.0F / tableLayoutPanel1.RowCount;
            for (int icol = 0; icol < tableLayoutPanel1.ColumnCount; icol++)
            {
                if (icol == 0)
                    tableLayoutPanel1.ColumnStyles[0] = new ColumnStyle(System.Windows.Forms.SizeType.Percent, icolSize);
                else
                    tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, icolSize));
            }

            for (int irow = 0; irow < tableLayoutPanel1.RowCount; irow++)
            {
                if (irow == 0)
                    tableLayoutPanel1.RowStyles[irow] = new RowStyle(System.Windows.Forms.SizeType.Percent, irowSize);
                else
                    tableLayoutPanel1.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, irowSize));
            }
        }

        public void SetValue(int cIndex, string strVal, int statu)
        {
            if (Common.curMode == 0)
            {
                // Indexes beyond the mode's columnArr are ignored, and a position whose cell
                // SetCaption has not yet created is skipped.
                if (Common.asciiXML.columnArr.Count <= cIndex) return;
                if (lblTxtArr[Common.asciiXML.columnArr[cIndex].irow, Common.asciiXML.columnArr[cIndex].icol] != null)
                {
                    lblTxtArr[Common.asciiXML.columnArr[cIndex].irow, Common.asciiXML.columnArr[cIndex].icol].setValue(strVal, statu);
                }
            }
            else if (Common.curMode == 2)
            {
                if (Common.highSpeedXML.columnArr.Count <= cIndex) return;
                if (lblTxtArr[Common.highSpeedXML.columnArr[cIndex].irow, Common.highSpeedXML.columnArr[cIndex].icol] != null)
                {
                    lblTxtArr[Common.highSpeedXML.columnArr[cIndex].irow, Common.highSpeedXML.columnArr[cIndex].icol].setValue(strVal, statu);
                }
            }
        }

        public void SetCaption(int cIndex, string strVal)
        {
            if (Common.curMode == 0)
            {
                if (Common.asciiXML.columnArr.Count <= cIndex) return;
                // A cell is created only once per grid position, so a later call for a filled
                // position leaves its caption unchanged.
                if (lblTxtArr[Common.asciiXML.columnArr[cIndex].irow, Common.asciiXML.columnArr[cIndex].icol] == null)//add赋值
                {
                    UCell ucell = new UCell(strVal, cIndex);

                    // TableLayoutPanel.Controls.Add takes the column before the row, while
                    // lblTxtArr is indexed row first.
                    tableLayoutPanel1.Controls.Add(ucell, Common.asciiXML.columnArr[cIndex].icol, Common.asciiXML.columnArr[cIndex].irow);
                    ucell.Dock = DockStyle.Fill;
                    lblTxtArr[Common.asciiXML.columnArr[cIndex].irow, Common.asciiXML.columnArr[cIndex].icol] = ucell;
                    // The panel subscribes to each new cell so that its events reach
                    // ucell_MouseMove and ucell_MouseLeave below.
                    ucell.UCellMouseMove += new UCell.HandlerUCellMouseMove(ucell_MouseMove);
                    ucell.UCellMouseLeave += new UCell.HandlerUCellMouseLeave(ucell_MouseLeave);                    
                }
            }
            else if (Common.curMode == 2)
            {
                if (Common.highSpeedXML.columnArr.Count <= cIndex) return;
                if (lblTxtArr[Common.highSpeedXML.columnArr[cIndex].irow, Common.highSpeedXML.columnArr[cIndex].icol] == null)//add赋值
                {
                    UCell ucell = new UCell(strVal, cIndex);

                    tableLayoutPanel1.Controls.Add(ucell, Common.highSpeedXML.columnArr[cIndex].icol, Common.highSpeedXML.columnArr[cIndex].irow);
                    ucell.Dock = DockStyle.Fill;
                    lblTxtArr[Common.highSpeedXML.columnArr[cIndex].irow, Common.highSpeedXML.columnArr[cIndex].icol] = ucell;
                    ucell.UCellMouseMove += new UCell.HandlerUCellMouseMove(ucell_MouseMove);
                    ucell.UCellMouseLeave += new UCell.HandlerUCellMouseLeave(ucell_MouseLeave);
                }
            }
        }

        private void ucell_MouseMove(int cIndex, Point loca)
        {
            // Raised only when a subscriber exists; the cell index and location are passed through
            // unchanged.
            if (UCellMouseMove != null) UCellMouseMove(cIndex, loca);
        }

        private void ucell_MouseLeave(int cIndex)
        {
            if (UCellMouseLeave != null) UCellMouseLeave(cIndex);
        }
    }
}
