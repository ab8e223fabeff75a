/*
 * Previews and prints a key overlay, with one square per key laid out ten to a row. On load it
 * reads the FastTab table ordered by KeyNo to get each key's PLU number. It then looks up the name
 * in the PLU grid passed in, and builds two fonts from the grid's font family. The preview control
 * and the print button render through the same PrintPage handler. Page setup changes are applied
 * by rebuilding the preview.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 按键面膜(快捷键面贴)预览与打印: 每个键显示快捷键表(FastTab)所指PLU的品名
    /// </summary>
    public class FormShortKeyFace : Form
    {
        private const int KEY_COLS = 10;//每行键数
        private DataGridView plu_grid;
        private string[] key_plu_no;
        private string[] key_name;
        private Font font_no;
        private Font font_name;

        private System.Drawing.Printing.PrintDocument printDoc;
        private System.Windows.Forms.PrintPreviewControl ppcPreview;
        private System.Windows.Forms.Button btnPageSet;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnClose;
        private System.ComponentModel.IContainer components = null;

        public FormShortKeyFace(DataGridView grid, int print_mode)//调用处只传 print_mode=1: 键上印品名
        {
            InitializeComponent();
            plu_grid = grid;
        }

        private void FormShortKeyFace_Load(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[126];
            btnPageSet.Text = str[121];
            btnPrint.Text = str[65];
            btnClose.Text = str[239];

            // The number of keys comes from key_face_num, not from how many FastTab rows exist.
            int key_num = ClassGloalVar.key_face_num;
            key_plu_no = new string[key_num];
            key_name = new string[key_num];
            DataTable dt_key = ClassDataRecord.GetTabel("select * from db.FastTab Order by KeyNo", "FastTab");
            for (int k = 0; k < key_num; k++)
            {
                // Column 1 of each row is the PLU number; keys beyond the table's rows fall back
                // to their own key number, e.g. index 9 gives "10".
                key_plu_no[k] = (k < dt_key.Rows.Count) ? dt_key.Rows[k][1].ToString() : (k + 1).ToString();
                key_name[k] = FindPluName(key_plu_no[k]);
            }
            // These fonts live as long as the form and are disposed in Dispose.
            font_no = new Font(plu_grid.Font.FontFamily, 7f);
            font_name = new Font(plu_grid.Font.FontFamily, 10f, FontStyle.Bold);
            ppcPreview.Document = printDoc;
        }

        /// <summary>
        /// 在PLU表格中按编号(第0列)找品名(第1列)
        /// </summary>
        private string FindPluName(string plu_no)
        {
            foreach (DataGridViewRow row in plu_grid.Rows)
            {
                // The match is on the text of the value, so "01" does not match "1"; the grid's
                // blank new row is skipped.
                if (!row.IsNewRow && row.Cells[0].Value != null && row.Cells[0].Value.ToString() == plu_no)
                {
                    return Convert.ToString(row.Cells[1].Value);
                }
            }
            // An empty name leaves that key's centre blank.
            return "";
        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            RectangleF bounds = ClassPrintText.PageBounds(printDoc, e);
            // Cells are square and sized from the page width, e.g. 700 wide gives 70 per cell. Key
            // 23 then lands in column 3, row 2.
            float cell = bounds.Width / KEY_COLS;

            for (int k = 0; k < key_name.Length; k++)
            {
                RectangleF r = new RectangleF(bounds.Left + (k % KEY_COLS) * cell, bounds.Top + (k / KEY_COLS) * cell, cell, cell);
                g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
                //左上角: 键号, 右下角: PLU编号, 中间: 品名
                g.DrawString((k + 1).ToString(), font_no, Brushes.Gray, r.X + 2, r.Y + 2);
                SizeF sz = g.MeasureString(key_plu_no[k], font_no);
                g.DrawString(key_plu_no[k], font_no, Brushes.Gray, r.Right - sz.Width - 2, r.Bottom - sz.Height - 2);
                // Shrinking by 4 across and by one small-font line down keeps the name clear of
                // the corner numbers.
                RectangleF r_name = RectangleF.Inflate(r, -4, -font_no.GetHeight(g));
                ClassPrintText.DrawCentered(g, key_name[k], font_name, Brushes.Black, r_name, true);
            }
            // All keys go on a single page, whatever their count.
            e.HasMorePages = false;
        }

        private void btnPageSet_Click(object sender, EventArgs e)
        {
            using (PageSetupDialog dlg = new PageSetupDialog())
            {
                dlg.Document = printDoc;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The preview is rebuilt only when the new settings are accepted.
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
            // font_no is null if Load never ran; both fonts are made together, so checking one
            // covers both.
            if (disposing && font_no != null)
            {
                font_no.Dispose();
                font_name.Dispose();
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
            // FormShortKeyFace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(700, 550);
            this.Controls.Add(this.ppcPreview);
            this.Controls.Add(this.btnPageSet);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnClose);
            this.MinimizeBox = false;
            this.Name = "FormShortKeyFace";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormShortKeyFace_Load);
            this.ResumeLayout(false);
        }
    }
}
