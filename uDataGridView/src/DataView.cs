/*
 * Wraps a DataGridView in a UserControl that builds columns one at a time, shades every second
 * row, and can show grouped two-level column headers drawn with Labels laid over the header row.
 * AddColumns collects runs of adjacent columns that share a merge name into MergeInfo ranges.
 * MergeHeader then has ChangeCtrl create and place each group's labels, and the CellPainting
 * handler places them again whenever the header repaints. RemoveCol and ClearAll keep MergeList
 * and its labels in step with the grid's columns. Cell events from the inner grid are passed on
 * through this control's own events, with checkbox cells toggled by a single click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace uDataGridView
{
    public partial class DataView : UserControl
    {
        /// <summary>
        /// One entry per run of adjacent columns sharing a non-empty merge name, in the order the
        /// runs were added; each entry's range holds column indices of dGView.
        /// </summary>
        List<MergeInfo> MergeList;
        /// <summary>
        /// Merge name of the last column added; AddColumns compares the next name with it to choose
        /// between widening the last group and opening a new one.
        /// </summary>
        string TempMergeColName = "";
        /// <summary>
        /// Set by MergeHeader once at least one group exists; until then, header painting leaves
        /// the labels alone.
        /// </summary>
        bool bolMergeHeader;


        public DataView()
        {
            InitializeComponent();

            MergeList = new List<MergeInfo>();
        }

        #region Add

        /// <summary>
        /// 新增欄位
        /// </summary>
        /// <param name="sColName">欄位名稱</param>
        /// <param name="TextAlign">欄位text對齊</param>
        /// <param name="MergeColName">欄位的mergeHeader名稱</param>
        /// <param name="ColWidth">欄位寬</param>
        /// <param name="ColType">欄位型態(0:文字列表，1:圖示)</param>
        public void AddColumns(string sColName, DataGridViewContentAlignment TextAlign = DataGridViewContentAlignment.NotSet, string MergeColName = "", int ColWidth = -1, int ColType = 0)
        {
            // Columns are appended at the end, so Count is the index the new column receives.
            int Count = dGView.Columns.Count;
            // ColType 1 adds a checkbox column with only its header text set; any other value adds
            // a text column named "h" followed by its index.
            if (ColType == 1)
            {
                DataGridViewCheckBoxColumn ch = new DataGridViewCheckBoxColumn();
                ch.HeaderText = sColName;
                dGView.Columns.Add(ch);
            }
            else
                dGView.Columns.Add("h" + Count, sColName);

            dGView.Columns[Count].DefaultCellStyle.Alignment = TextAlign;

            // The default of -1, or any negative width, keeps the grid's default column width.
            if (ColWidth >= 0)
                dGView.Columns[Count].Width = ColWidth;

            //merge header

            if (TempMergeColName != MergeColName)
            {
                // A changed name opens a group that covers only this column. An empty name opens
                // none but is still stored, so a later named column starts fresh. For example,
                // names "A","A","","A" give groups A 0..1 and A 3..3.
                if (MergeColName != string.Empty)
                    MergeList.Add(new MergeInfo(MergeColName, Count, Count));
                TempMergeColName = MergeColName;
            }
            else if (TempMergeColName != string.Empty)
            {
                // The name matches the previous non-empty one, so the group opened for it, which
                // is the last entry, widens to end at this column.
                MergeList[MergeList.Count - 1].EndColndex = Count;
            }

            // Stripes are per-cell styles, so the new column's cells in existing rows need
            // GhostWhite applied to match their row.
            ParityColor();
        }

        /// <summary>
        /// 取得儲存格的座標
        /// </summary>
        public Point getRowCelPoint(int row, int col)
        {
            // With false the rectangle is not cut to the visible area. A cell that is not
            // displayed at all gives an empty rectangle, so the point is (0,0). Coordinates are
            // relative to the grid, which fills this control.
            return new Point(dGView.GetCellDisplayRectangle(col, row, false).Left,
                dGView.GetCellDisplayRectangle(col, row, false).Top);
        }

        /// <summary>
        /// 刪除欄位
        /// </summary>
        /// <param name="colIndex">欄位</param>
        public void RemoveCol(int colIndex)
        {
            dGView.Columns.RemoveAt(colIndex);

            // 合併header跟著調整：刪除該欄的名稱Label，之後的欄位前移一格，沒有欄位的群組整個移除
            for (int i = MergeList.Count - 1; i >= 0; i--)
            {
                // Groups are walked from the end so RemoveAt(i) skips no entry. When labels exist,
                // index 0 is the title, 1 the spacer and 2+k the name of column Start+k. Example:
                // in group 3..5, removing column 4 disposes spanLabel[3].
                if (MergeList[i].bolLoadOK && colIndex >= MergeList[i].StartColIndex && colIndex <= MergeList[i].EndColndex)
                {
                    MergeList[i].spanLabel[2 + colIndex - MergeList[i].StartColIndex].Dispose();
                    MergeList[i].spanLabel.RemoveAt(2 + colIndex - MergeList[i].StartColIndex);
                }
                // Columns right of the removed one move left by one. Example: group 3..5 becomes
                // 3..4 when column 4 goes, or 2..4 when column 1 goes.
                if (MergeList[i].StartColIndex > colIndex)
                    MergeList[i].StartColIndex--;
                if (MergeList[i].EndColndex >= colIndex)
                    MergeList[i].EndColndex--;
                // A group whose only column was removed ends with End below Start (3..3 becomes
                // 3..2), so its remaining labels are disposed and the entry dropped.
                if (MergeList[i].EndColndex < MergeList[i].StartColIndex)
                {
                    for (int j = 0; j < MergeList[i].spanLabel.Count; j++)
                    {
                        MergeList[i].spanLabel[j].Dispose();
                    }
                    MergeList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 清空
        /// </summary>
        public void ClearAll()
        {
            dGView.Columns.Clear();
            dGView.Rows.Clear();

            // Labels are children of this control, not of the grid, so clearing the grid's columns
            // leaves them in place; they are removed and disposed here.
            for (int i = 0; i < MergeList.Count; i++)
            {
                for (int j = 0; j < MergeList[i].spanLabel.Count; j++)
                {
                    this.Controls.Remove(MergeList[i].spanLabel[j]);
                    MergeList[i].spanLabel[j].Dispose();
                }
            }

            MergeList.Clear();
            // Resetting these makes the next AddColumns start new groups and stops header painting
            // from touching labels.
            TempMergeColName = "";
            bolMergeHeader = false;
        }

        /// <summary>
        /// 新增一列
        /// </summary>
        public void AddRow()
        {
            dGView.Rows.Add();
            // The new row's 1-based position equals the row count, so the 2nd, 4th and later rows
            // are shaded. Only columns present now are coloured; ParityColor covers columns added
            // later.
            if (dGView.Rows.Count % 2 == 0)
            {
                for (int i = 0; i < dGView.Columns.Count; i++)
                {
                    dGView.Rows[dGView.Rows.Count - 1].Cells[i].Style.BackColor = Color.GhostWhite;
                }
            }
        }

        /// <summary>
        /// 新增多列
        /// </summary>
        /// <param name="RowCount">多少筆數</param>
        public void AddRow(int RowCount)
        {
            dGView.Rows.Add(RowCount);
            // Only the rows just added are coloured: even-numbered rows by position counted from
            // the top of the grid, as AddRow() does.
            for (int i = dGView.Rows.Count - RowCount; i < dGView.Rows.Count; i++)
            {
                // Zero-based index 1, 3, 5 is the 2nd, 4th, 6th row, matching the single-row
                // AddRow.
                if ((i + 1) % 2 == 0)
                {
                    for (int j = 0; j < dGView.Columns.Count; j++)
                    {
                        dGView.Rows[i].Cells[j].Style.BackColor = Color.GhostWhite;
                    }
                }
            }
        }

        /// <summary>
        /// 設為雙數顏色區分
        /// </summary>
        void ParityColor()
        {
            // Walks every row and column each time a column is added. Odd rows are never reset,
            // only even rows set.
            int Rows = dGView.Rows.Count;
            for (int i = 0; i < Rows; i++)
            {
                if ((i + 1) % 2 == 0)
                {
                    for (int j = 0; j < dGView.Columns.Count; j++)
                    {
                        dGView.Rows[i].Cells[j].Style.BackColor = Color.GhostWhite;
                    }
                }
            }
        }
        #endregion

        #region Set

        /// <summary>
        /// 設定儲存格的值
        /// </summary>
        /// <param name="RowIndex">儲存格</param>
        /// <param name="ColIndex">欄位</param>
        public void setValue(int RowIndex, int ColIndex, object sValue)
        {
            // Negative indices are ignored silently; indices past the end are not checked here and
            // go to the grid's indexers.
            if (RowIndex < 0 || ColIndex < 0)
                return;

            dGView.Rows[RowIndex].Cells[ColIndex].Value = sValue;
        }


        /// <summary>
        /// 合併header
        /// </summary>
        public void MergeHeader()
        {
            // With no groups, nothing but TempMergeColName changes.
            if (MergeList.Count > 0)
            {
                // The header height is fixed at 50 so the title row and the column-name row of
                // labels, each about half of it, fit.
                dGView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                dGView.ColumnHeadersHeight = 50;

                //Label標題設定
                for (int i = 0; i < MergeList.Count; i++)
                {
                    // The first call builds each group's labels; every call sets their bounds.
                    ChangeCtrl(i);
                }

                //欄位header設定SortMode
                for (int i = 0; i < dGView.Columns.Count; i++)
                {
                    //欄排列模式
                    dGView.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                }

                // From now on each header repaint lays the labels out again, so they follow
                // scrolling and column resizing.
                bolMergeHeader = true;
            }

            // A later AddColumns with the last group's name therefore opens a new group instead of
            // widening the old one.
            TempMergeColName = "";
        }

        /// <summary>
        /// 欄位背景色
        /// </summary>
        /// <param name="ColIndex">欄位</param>
        /// <param name="cValue">色碼</param>
        public void ColumnsBackColor(int ColIndex, Color cValue)
        {
            //欄位色
            dGView.Columns[ColIndex].DefaultCellStyle.BackColor = cValue;
        }
        #endregion

        #region PaintEvent

        /// <summary>
        /// 合併header用的
        /// </summary>
        private void dGView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // RowIndex -1 is the header row. This runs for each header cell painted, so every
            // group is laid out several times per repaint.
            if (bolMergeHeader && e.RowIndex == -1)
            {
                for (int i = 0; i < MergeList.Count; i++)
                {
                    ChangeCtrl(i);
                }
            }
        }

        /// <summary>
        /// 設定Label位置與大小
        /// </summary>
        private void ChangeCtrl(int groupId)
        {
            int width;
            int colNum;

            // Labels are built only on the first call for a group; later calls only move and size
            // them.
            if (!MergeList[groupId].bolLoadOK)
            {
                MergeList[groupId].bolLoadOK = true;

                #region 欄位名稱註冊

                #region 標題
                // spanLabel[0] is the title label, showing the group name across all its columns.
                MergeList[groupId].spanLabel.Add(new Label());
                this.Controls.Add(MergeList[groupId].spanLabel[0]);
                MergeList[groupId].spanLabel[0].AutoSize = false;
                MergeList[groupId].spanLabel[0].BringToFront();
                MergeList[groupId].spanLabel[0].TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                MergeList[groupId].spanLabel[0].Text = MergeList[groupId].MergeColName;
                MergeList[groupId].spanLabel[0].BackColor = dGView.DefaultCellStyle.BackColor;
                #endregion

                #region 隔空
                // spanLabel[1] is a one-pixel spacer between the title and the column names.
                MergeList[groupId].spanLabel.Add(new Label());
                this.Controls.Add(MergeList[groupId].spanLabel[1]);
                MergeList[groupId].spanLabel[1].AutoSize = false;
                MergeList[groupId].spanLabel[1].BringToFront();
                MergeList[groupId].spanLabel[1].Height = 1;
                MergeList[groupId].spanLabel[1].Text = "";
                #endregion

                #region 名稱
                // Count starts at 2, so the name of column Start+k sits at index 2+k, the layout
                // RemoveCol relies on.
                int Count = MergeList[groupId].spanLabel.Count;
                for (int i = MergeList[groupId].StartColIndex; i <= MergeList[groupId].EndColndex; i++)
                {
                    MergeList[groupId].spanLabel.Add(new Label());

                    this.Controls.Add(MergeList[groupId].spanLabel[Count]);
                    MergeList[groupId].spanLabel[Count].AutoSize = false;
                    MergeList[groupId].spanLabel[Count].BringToFront();
                    MergeList[groupId].spanLabel[Count].TextAlign = ContentAlignment.MiddleCenter;
                    MergeList[groupId].spanLabel[Count].Text = dGView.Columns[i].HeaderText;
                    // The header text moves into the label and is blanked in the grid, so the grid
                    // draws an empty header under the label.
                    dGView.Columns[i].HeaderText = "";
                    MergeList[groupId].spanLabel[Count].BackColor = dGView.DefaultCellStyle.BackColor;

                    Count++;
                }
                #endregion

                #region 點擊事件
                // Every label of the group gets the same handler, which has no body.
                for (int i = 0; i < MergeList[groupId].spanLabel.Count; i++)
                {
                    MergeList[groupId].spanLabel[i].Click += new EventHandler(lbl_Click);
                }
                #endregion


                #endregion
            }

            // The span runs from the start column's left edge to the end column's right edge.
            // Example: start Left 30, end Left 130, end Width 100 gives 200. With true, columns
            // partly scrolled off count only their visible part.
            width = dGView.GetCellDisplayRectangle(MergeList[groupId].EndColndex, -1, true).Left
                - dGView.GetCellDisplayRectangle(MergeList[groupId].StartColIndex, -1, true).Left
                + dGView.GetCellDisplayRectangle(MergeList[groupId].EndColndex, -1, true).Width;

            MergeList[groupId].spanLabel[0].Location = new Point(dGView.GetCellDisplayRectangle(MergeList[groupId].StartColIndex, -1, true).Left,
                    dGView.GetCellDisplayRectangle(MergeList[groupId].StartColIndex, -1, true).Top + 1); //起始點
            // With a header height of 50 and a spacer of 1, the title is (50-1)/2-1 = 23 pixels
            // high and one pixel narrower than the span.
            MergeList[groupId].spanLabel[0].Size = new Size(width - 1, (dGView.ColumnHeadersHeight - MergeList[groupId].spanLabel[1].Height) / 2 - 1);

            MergeList[groupId].spanLabel[1].Width = MergeList[groupId].spanLabel[0].Width;
            // The spacer sits right under the title and is as wide. For a header at y 0: title 1
            // to 24, spacer at 24, names from 25.
            MergeList[groupId].spanLabel[1].Location = new Point(MergeList[groupId].spanLabel[0].Left, MergeList[groupId].spanLabel[0].Top + MergeList[groupId].spanLabel[0].Height);

            colNum = 2;
            for (int i = MergeList[groupId].StartColIndex; i <= MergeList[groupId].EndColndex; i++)
            {
                // Each name label lines up with its own column, under the spacer, and is 50/2-1 =
                // 24 pixels high for a 50-pixel header.
                MergeList[groupId].spanLabel[colNum].Location = new Point(dGView.GetCellDisplayRectangle(i, -1, true).Left,
                    MergeList[groupId].spanLabel[1].Top + MergeList[groupId].spanLabel[1].Height);
                MergeList[groupId].spanLabel[colNum].Size = new Size(dGView.GetCellDisplayRectangle(i, -1, true).Width - 1, dGView.ColumnHeadersHeight / 2 - 1);

                colNum++;
            }


        }

        private void lbl_Click(object sender, EventArgs e)
        {
        }

        #endregion

        #region CellClick-事件

        /// <summary>
        /// Snapshot of a cell's position and its value as text, filled by CurrentCellValue and
        /// CurrentSelectAreaCellValue.
        /// </summary>
        public struct CellValueInFo
        {
            public int rowIndex;
            public int colIndex;
            public string sValue;
        }

        /// <summary>
        /// These events are raised from the inner grid's handlers, passing the grid as sender
        /// rather than this control.
        /// </summary>
        public event DataGridViewCellEventHandler CellClick;

        public event DataGridViewCellEventHandler CellDoubleClick;

        public event DataGridViewCellMouseEventHandler CellMouseMove;

        public event DataGridViewCellEventHandler CellMouseLeave;

        private void dGView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the column header (row -1) or the row header (column -1) are neither
            // toggled nor passed on.
            if(e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            if (dGView.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                // The grid is read-only, so the checkbox value is flipped here from its displayed
                // state.
                if ((bool)dGView.Rows[e.RowIndex].Cells[e.ColumnIndex].EditedFormattedValue)
                {
                    dGView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = false;
                }
                else
                {
                    dGView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = true;
                }
            }
            
            // CellClick is raised after the toggle, so subscribers read the new checkbox value.
            if (CellClick != null)
            {
                CellClick(sender, e);
            }
        }

        /// <summary>
        /// 回傳指定儲存格
        /// </summary>
        public DataGridViewCell getDataGridViewCell(int row, int col)
        {
            // No bounds check; the indices go straight to the grid.
            return dGView.Rows[row].Cells[col];
        }

        /// <summary>
        /// 取得按到的值
        /// </summary>
        public bool CurrentCellValue(out CellValueInFo CellValue)
        {
            // The out value is always assigned; on false it keeps zero indices and a null text.
            CellValue = new CellValueInFo();
            if (dGView.CurrentCell != null && dGView.CurrentCell.RowIndex >= 0 && dGView.CurrentCell.ColumnIndex >= 0)
            {
                CellValue.rowIndex = dGView.CurrentCell.RowIndex;
                CellValue.colIndex = dGView.CurrentCell.ColumnIndex;
                if (dGView.CurrentCell.Value != null)
                {
                    CellValue.sValue = dGView.CurrentCell.Value.ToString();
                }
                // This returns true for any valid current cell, even when its value is null. In
                // that case the text stays null; row and column are the current cell's.
                return true;
            }
            return false;
        }

        public string CurrentCellValue()
        {
            string sValue = "";

            // No current cell and a null value both give "", the same as a cell holding empty
            // text.
            if (dGView.CurrentCell != null && (dGView.CurrentCell.RowIndex >= 0 && dGView.CurrentCell.ColumnIndex >= 0) && dGView.CurrentCell.Value!=null)
            {
                sValue = dGView.CurrentCell.Value.ToString();
            }

            return sValue;
        }


        public string CellValue(int rowIndex, int colIndex)
        {
            string sValue = "";

            // A row or column index at or past the grid's count, or a null value, gives "".
            if (dGView.Rows.Count > rowIndex && dGView.Columns.Count > colIndex && dGView.Rows[rowIndex].Cells[colIndex].Value != null)
            {
                sValue = dGView.Rows[rowIndex].Cells[colIndex].Value.ToString();
            }

            return sValue;
        }


        /// <summary>
        /// 取得目前所選範圍所有格子的值
        /// </summary>
        public bool CurrentSelectAreaCellValue(out CellValueInFo[] CellValueArr)
        {
            CellValueArr = new CellValueInFo[1];
            List<CellValueInFo> CVList = new List<CellValueInFo>();

            // Cells come in the grid's SelectedCells order, not sorted by row or column. Null
            // values become "" here, unlike CurrentCellValue(out), which leaves null.
            for (int i = 0; i < dGView.SelectedCells.Count; i++)
            {
                CellValueInFo CellValue = new CellValueInFo();
                CellValue.rowIndex = dGView.SelectedCells[i].RowIndex;
                CellValue.colIndex = dGView.SelectedCells[i].ColumnIndex;
                CellValue.sValue = "";

                if (dGView.SelectedCells[i].Value != null)
                {
                    CellValue.sValue = dGView.SelectedCells[i].Value.ToString();
                }

                CVList.Add(CellValue);
            }

            CellValueArr = CVList.ToArray();
            // An empty selection returns false with an empty array.
            return CVList.Count > 0;
        }

        private void dGView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            // A double-click on a checkbox cell reaches CellClick subscribers as a click and
            // CellDoubleClick is not raised; nothing is toggled here.
            if (dGView.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                if (CellClick != null)
                {
                    CellClick(sender, e);
                }
                return;
            }          

            if (CellDoubleClick != null)
            {
                CellDoubleClick(sender, e);
            }
        }

        /// <summary>
        /// Mouse movement and leaving are passed on unchanged, with no index filtering, so header
        /// cells are included.
        /// </summary>
        private void dGView_CellMouseMove(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (CellMouseMove != null)
            {
                CellMouseMove(sender, e);
            }
        }

        private void dGView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (CellMouseLeave != null)
            {
                CellMouseLeave(sender, e);
            }
        }

        #endregion
    }

    /// <summary>
    /// One header group. Start and End are inclusive column indices, and spanLabel stays empty
    /// until ChangeCtrl sets bolLoadOK and adds title, spacer and one name label per column.
    /// </summary>
    class MergeInfo
    {
        public string MergeColName { get; set; }
        public int StartColIndex { get; set; }
        public int EndColndex { get; set; }
        public List<Label> spanLabel { get; set; }
        public bool bolLoadOK { get; set; }

        public MergeInfo(string MergeColName, int StartColIndex, int EndColndex)
        {
            bolLoadOK = false;
            this.MergeColName = MergeColName;
            spanLabel = new List<Label>();
            this.StartColIndex = StartColIndex;
            this.EndColndex = EndColndex;
        }
    }
}
