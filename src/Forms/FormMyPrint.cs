/*
 * Prints the visible content of a DataGridView as a bordered table, with a shaded header row and a
 * centred page number. On load it collects the visible columns in display order and the rows with
 * text, then attaches printDoc to the preview control. Every run, preview or real, starts with
 * BeginPrint resetting the row cursor, page count and column widths. The first PrintPage fits the
 * columns to the page, and each page draws the header plus as many rows as fit, carrying
 * cur_print_row on to the next page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 打印预览并打印传入的表格(销售记录, 销售报表)
    /// </summary>
    public class FormMyPrint : Form
    {
        private DataGridView grid_print;
        /// <summary>
        /// Visible columns sorted by DisplayIndex, filled once on load.
        /// </summary>
        private List<DataGridViewColumn> print_cols = new List<DataGridViewColumn>();
        private List<DataGridViewRow> print_rows = new List<DataGridViewRow>();
        /// <summary>
        /// Index of the next row to print; it carries across PrintPage calls and is reset in
        /// BeginPrint.
        /// </summary>
        private int cur_print_row;
        /// <summary>
        /// Incremented at the start of each page, so the first page is numbered 1.
        /// </summary>
        private int cur_page_no;
        private float[] col_w;//每列打印宽度
        /// <summary>
        /// 9-point measuring font in the grid's family. print_font is derived from it for each run
        /// and may be smaller.
        /// </summary>
        private Font base_font;
        private Font print_font;

        private System.Drawing.Printing.PrintDocument printDoc;
        private System.Windows.Forms.PrintPreviewControl ppcPreview;
        private System.Windows.Forms.Button btnPageSet;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnClose;
        private System.ComponentModel.IContainer components = null;

        public FormMyPrint(DataGridView grid)
        {
            InitializeComponent();
            grid_print = grid;
        }

        private void FormMyPrint_Load(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[122];
            btnPageSet.Text = str[121];
            btnPrint.Text = str[65];
            btnClose.Text = str[239];

            //只打印可见列(按显示顺序)和非空行
            foreach (DataGridViewColumn col in grid_print.Columns)
            {
                if (col.Visible)
                {
                    print_cols.Add(col);
                }
            }
            // Sorting by DisplayIndex gives on-screen order, which can differ from Columns order
            // once a column has been dragged.
            print_cols.Sort((a, b) => a.DisplayIndex.CompareTo(b.DisplayIndex));
            foreach (DataGridViewRow row in grid_print.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                foreach (DataGridViewColumn col in print_cols)
                {
                    // A row is kept if any printed cell has text, so rows whose only text is in
                    // hidden columns are left out.
                    if (CellText(row, col).Length > 0)
                    {
                        print_rows.Add(row);
                        break;
                    }
                }
            }
            base_font = new Font(grid_print.Font.FontFamily, 9f);
            ppcPreview.Document = printDoc;
        }

        private static string CellText(DataGridViewRow row, DataGridViewColumn col)
        {
            object val = row.Cells[col.Index].Value;
            // A null cell value prints as an empty string.
            return val == null ? "" : val.ToString();
        }

        private void printDoc_BeginPrint(object sender, PrintEventArgs e)
        {
            cur_print_row = 0;
            cur_page_no = 0;
            col_w = null;//页面设置可能已改, 重新计算列宽
        }

        /// <summary>
        /// 按表头和内容的宽度分配列宽, 放不下时缩小字体
        /// </summary>
        private void FitColumns(Graphics g, float page_w)
        {
            col_w = new float[print_cols.Count];
            float total = 0;
            for (int i = 0; i < print_cols.Count; i++)
            {
                float w = g.MeasureString(print_cols[i].HeaderText, base_font).Width;
                foreach (DataGridViewRow row in print_rows)
                {
                    w = Math.Max(w, g.MeasureString(CellText(row, print_cols[i]), base_font).Width);
                }
                // Adds 6 units of padding to each column.
                col_w[i] = w + 6;
                total += col_w[i];
            }
            // Scales every width by k so the widths sum to the page width. For example, widths
            // totalling 800 on a 600-wide page give k = 0.75, so a 9-point font prints at 6.75
            // points. With no columns k is 1.
            float k = total > 0 ? page_w / total : 1f;
            for (int i = 0; i < col_w.Length; i++)
            {
                col_w[i] *= k;
            }
            if (print_font != null)
            {
                print_font.Dispose();
            }
            // Min(1, k) stretches narrow tables to the page width without enlarging their font.
            print_font = new Font(base_font.FontFamily, base_font.Size * Math.Min(1f, k));
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            // PageBounds runs before FitColumns; when printing it switches g to points, so the
            // measured widths and the bounds share one unit.
            RectangleF bounds = ClassPrintText.PageBounds(printDoc, e);
            cur_page_no++;
            // Columns are fitted once per run, on its first page, and those widths are reused for
            // the rest of the run.
            if (col_w == null)
            {
                FitColumns(g, bounds.Width);
            }
            // Rows are 1.6 times the font's line height, and the footer reserves one row height
            // for the page number.
            float row_h = print_font.GetHeight(g) * 1.6f;
            float foot_h = row_h;

            float y = bounds.Top;
            //表头
            DrawRow(g, bounds.Left, y, row_h, null);
            y += row_h;
            //数据行
            while (cur_print_row < print_rows.Count && y + row_h <= bounds.Bottom - foot_h)
            {
                DrawRow(g, bounds.Left, y, row_h, print_rows[cur_print_row]);
                y += row_h;
                cur_print_row++;
            }
            //页码
            ClassPrintText.DrawCentered(g, "- " + cur_page_no + " -", print_font, Brushes.Black,
                new RectangleF(bounds.Left, bounds.Bottom - foot_h, bounds.Width, foot_h), false);

            // Requests another page while rows remain; an empty grid still gives one page holding
            // the header and page number.
            e.HasMorePages = cur_print_row < print_rows.Count;
        }

        private void DrawRow(Graphics g, float x, float y, float h, DataGridViewRow row)
        {
            for (int i = 0; i < print_cols.Count; i++)
            {
                // Cells advance from the left margin by their fitted widths, and text too wide for
                // a cell is cut because wrap is false.
                RectangleF r = new RectangleF(x, y, col_w[i], h);
                if (row == null)//表头
                {
                    g.FillRectangle(Brushes.Gainsboro, r);
                }
                // The border is drawn after the fill so the shading does not cover it.
                g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
                string text = row == null ? print_cols[i].HeaderText : CellText(row, print_cols[i]);
                ClassPrintText.DrawCentered(g, text, print_font, Brushes.Black, r, false);
                x += col_w[i];
            }
        }

        private void btnPageSet_Click(object sender, EventArgs e)
        {
            using (PageSetupDialog dlg = new PageSetupDialog())
            {
                dlg.Document = printDoc;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Regenerating the preview runs BeginPrint again, which clears col_w so the
                    // new margins and paper get refitted.
                    ppcPreview.InvalidatePreview();
                }
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            using (PrintDialog dlg = new PrintDialog())
            {
                dlg.Document = printDoc;
                dlg.UseEXDialog = true;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    printDoc.PrintController = new StandardPrintController();//预览控件换上的是预览用的控制器
                    // Print also starts with BeginPrint, so the real output restarts from the
                    // first row and refits its columns in points.
                    printDoc.Print();
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && base_font != null)
            {
                base_font.Dispose();
                if (print_font != null)
                {
                    print_font.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.printDoc = new System.Drawing.Printing.PrintDocument();
            this.ppcPreview = new System.Windows.Forms.PrintPreviewControl();
            this.btnPageSet = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // printDoc
            // 
            this.printDoc.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDoc_BeginPrint);
            this.printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDoc_PrintPage);
            // 
            // ppcPreview
            // 
            this.ppcPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ppcPreview.AutoZoom = true;
            this.ppcPreview.Location = new System.Drawing.Point(0, 0);
            this.ppcPreview.Name = "ppcPreview";
            this.ppcPreview.Size = new System.Drawing.Size(700, 500);
            this.ppcPreview.TabIndex = 0;
            // 
            // btnPageSet
            // 
            this.btnPageSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPageSet.Location = new System.Drawing.Point(370, 510);
            this.btnPageSet.Name = "btnPageSet";
            this.btnPageSet.Size = new System.Drawing.Size(100, 30);
            this.btnPageSet.TabIndex = 1;
            this.btnPageSet.UseVisualStyleBackColor = true;
            this.btnPageSet.Click += new System.EventHandler(this.btnPageSet_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.Location = new System.Drawing.Point(480, 510);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(100, 30);
            this.btnPrint.TabIndex = 2;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(590, 510);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(100, 30);
            this.btnClose.TabIndex = 3;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormMyPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 550);
            this.Controls.Add(this.ppcPreview);
            this.Controls.Add(this.btnPageSet);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnClose);
            this.MinimizeBox = false;
            this.Name = "FormMyPrint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormMyPrint_Load);
            this.ResumeLayout(false);
        }
    }
}
