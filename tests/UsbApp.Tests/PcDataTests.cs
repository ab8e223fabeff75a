/*
 * Tests the jobs that work only on the PC's data: the PLU grid and files, the key table, sale
 * reports and record queries, and the receipt texts. Each test works the FormMain controls as a
 * user does and checks what lands in the Access tables through ClassDataRecord.GetTabel. Edit
 * types into a grid cell and posts EndEdit, and Answer closes the modal box that the edit or a
 * click opens. Several tests share PluTab and SaleRecordTab. AddSales clears and refills
 * SaleRecordTab, and the PLU grid test restores PluTab after emptying it.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using UsbApp;
using Xunit;

namespace UsbApp.Tests
{
    // Jobs on the PC's own data: 6 PLU grid, 7 PLU files, 11 key table, 13 查询, 14 sale reports, 15 receipt text.
    public class PcDataTests
    {
        static DataTable Tab(string table, string order)
        {
            // The table name and order are put into the SQL text as given.
            return ClassDataRecord.GetTabel("select * from db." + table + " Order by " + order, table);
        }

        static string[][] Rows(DataGridView g, int cols)
        {
            // Skips the new row and rows with a null first cell. It returns the first `cols` cells
            // of each row as strings.
            return Ui.Run(() => g.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.Cells[0].Value != null)
                .Select(r => Enumerable.Range(0, cols).Select(c => Convert.ToString(r.Cells[c].Value)).ToArray()).ToArray());
        }

        static void Show(FormMain f, string tab)
        {
            Ui.Run(() => Ui.Field<TabControl>(f, "tabControl").SelectedTab = Ui.Field<TabPage>(f, tab));
        }

        // Types into a cell and leaves it, as the user does: CellValidating, then CellValueChanged.
        static void Edit(DataGridView g, int row, int col, string text)
        {
            // Makes the cell current, opens its editor and types into it.
            Ui.Run(() => { g.CurrentCell = g.Rows[row].Cells[col]; g.BeginEdit(true); g.EditingControl.Text = text; });
            // EndEdit is posted rather than run, so the test can go on to answer a box that
            // validation may open.
            Ui.Post(() => g.EndEdit());
        }

        // Presses the accept (OK / 保存 / 打开) or cancel button of the next box the program opens.
        static void Answer(bool ok, Action<Form> fill = null)
        {
            Form d = null;
            // Waits for a visible modal form other than FormMain.
            Assert.True(Ui.WaitFor(() => (d = Application.OpenForms.Cast<Form>()
                .FirstOrDefault(x => x.Visible && x.Modal && !(x is FormMain))) != null));
            Ui.Run(() =>
            {
                if (fill != null) fill(d);
                // OK uses the form's AcceptButton, or else its button labelled "OK". Cancel uses
                // its CancelButton.
                IButtonControl b = ok ? (d.AcceptButton ?? d.Controls.OfType<Button>().First(x => x.Text == "OK")) : d.CancelButton;
                b.PerformClick();
            });
            Assert.True(Ui.WaitFor(() => !d.Visible));
        }

        static void AnswerFile(string path)
        {
            // The file-name box is the drop-down combo box of exact type ComboBox.
            Answer(true, d => d.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path);
        }

        [Fact]
        public void PluGrid_EditsAreStoredInPluTab_AddAppendsARow_ModeListSetsTheMode()
        {
            FormMain f = Ui.Main;
            DataGridView g = f.dataGridPlu;
            Show(f, "tabPlu");
            // Edits price, offset weight, name and code in rows 0 and 1.
            Edit(g, 0, 3, "12.5");
            Edit(g, 0, 6, "0.15");
            Edit(g, 1, 1, "香蕉 banana");
            Edit(g, 1, 2, "1234567");
            Ui.Run(() => { g.CurrentCell = g.Rows[1].Cells[4]; });
            // A click on column 4 of row 1 is what the mode combo box acts on. Choosing index 1
            // must store 计件 as that row's price mode.
            Ui.Call(f, "dataGridPlu_CellMouseClick", g, new DataGridViewCellMouseEventArgs(4, 1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            Ui.Run(() => Ui.Field<ComboBox>(f, "cboDataPluMode").SelectedIndex = 1);
            int count = Rows(g, 1).Length;
            // Adds a row after the last; `count` is the number of rows before the add.
            Ui.Call(f, "btnAdd_Click", f, EventArgs.Empty);

            DataTable t = Tab("PluTab", "ID");
            // Typed 12.5 and 0.15 are stored as "12.50" and "0.150".
            Assert.Equal(new[] { "12.50", "0.150" }, new[] { t.Rows[0]["PluPrice"], t.Rows[0]["OffsetW"] });
            Assert.Equal(new[] { "香蕉 banana", "1234567", "计件" }, new[] { t.Rows[1]["PluName"], t.Rows[1]["PluCode"], t.Rows[1]["PriceMode"] });
            Assert.Equal(count + 1, t.Rows.Count);
            // The new row's ID is count + 1, with name 商品 plus that number and the number padded
            // to seven digits. For example, count 20 gives "21", "商品21" and "0000021".
            Assert.Equal(new[] { (count + 1).ToString(), "商品" + (count + 1), (count + 1).ToString().PadLeft(7, '0') },
                t.Rows[count].ItemArray.Take(3).Select(Convert.ToString).ToArray());
            // The grid's nine columns must match PluTab row by row.
            Assert.Equal(t.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(Convert.ToString).ToArray()).ToArray(), Rows(g, 9));

            DataTable dt = Ui.Run(() => (DataTable)g.DataSource), keep = dt.Copy();//a table emptied, PluTab too: 添加 starts at 1
            // PluTab and the grid's table are both emptied before 添加.
            f.ExecuteAccessNonQuery("Delete * from PluTab");
            Ui.Run(() => dt.Rows.Clear());
            Ui.Call(f, "btnAdd_Click", f, EventArgs.Empty);
            // The add must then produce the single ID 1.
            Assert.Equal(new[] { "1" }, Tab("PluTab", "ID").Rows.Cast<DataRow>().Select(r => Convert.ToString(r["ID"])));
            f.ExecuteAccessNonQuery("Delete * from PluTab");
            // Restores the grid's rows and accepts the changes. The next line writes them back
            // into PluTab, so later tests see the original table.
            Ui.Run(() => { dt.Rows.Clear(); foreach (DataRow r in keep.Rows) dt.Rows.Add(r.ItemArray); dt.AcceptChanges(); });
            foreach (DataRow r in keep.Rows) f.ExecuteAccessNonQuery("insert into PluTab values ('" + string.Join("','", r.ItemArray) + "')");
        }

        [Fact]
        public void PluGrid_RejectsAnEightDigitCodeAndAPriceWithLetters()
        {
            FormMain f = Ui.Main;
            DataGridView g = f.dataGridPlu;
            Show(f, "tabPlu");
            string[] before = Tab("PluTab", "ID").Rows[2].ItemArray.Select(Convert.ToString).ToArray();
            // An eight-digit code in column 2 and a price with letters in column 3 must both be
            // rejected.
            foreach (var bad in new[] { new { col = 2, text = "12345678" }, new { col = 3, text = "12a" } })
            {
                Edit(g, 2, bad.col, bad.text);
                // Closes the box that rejects the value. The edit is then cancelled, and the cell
                // must keep its old value.
                Answer(true);
                Ui.Run(() => { g.CancelEdit(); g.EndEdit(); });
                Assert.Equal(before[bad.col], Ui.Run(() => Convert.ToString(g.Rows[2].Cells[bad.col].Value)));
            }
            // Neither bad value reaches PluTab.
            Assert.Equal(before, Tab("PluTab", "ID").Rows[2].ItemArray.Select(Convert.ToString).ToArray());
        }

        [Fact]
        public void PluFile_SaveAsOpensBackTheSameRows_CancelKeepsTheFile_DefaultFileWritten()
        {
            FormMain f = Ui.Main;
            DataGridView g = f.dataGridPlu;
            Show(f, "tabPlu");
            // Row 0 gets a mixed-language name and a value in column 6 before the rows are saved.
            Ui.Run(() => { g.Rows[0].Cells[1].Value = "苹果 apple"; g.Rows[0].Cells[6].Value = "1.25"; });
            Ui.Call(f, "btnAdd_Click", f, EventArgs.Empty);
            string[][] saved = Rows(g, 9);
            string path = Path.Combine(Path.GetTempPath(), "pcdata-test.plu");
            File.Delete(path);

            Ui.Click(f, "btnSaveAsPlu_Click");
            AnswerFile(path);
            // Save As must make the chosen path the current PLU file.
            Assert.True(Ui.WaitFor(() => ClassGloalVar.current_plu_file_str == path));
            Ui.Click(f, "btnSaveAsPlu_Click");
            // Cancelling a second Save As must keep the current file.
            Answer(false);
            Assert.Equal(path, ClassGloalVar.current_plu_file_str);

            Ui.Run(() => g.Rows[0].Cells[1].Value = "changed");
            // btnOpenLabFile_Click opens the PLU file. Restoring row 0's name is the sign the open
            // finished.
            Ui.Click(f, "btnOpenLabFile_Click");
            AnswerFile(path);
            Assert.True(Ui.WaitFor(() => Convert.ToString(g.Rows[0].Cells[1].Value) == "苹果 apple"));
            foreach (string[] r in saved) if (r[6] == "0") r[6] = "0.000";//添加的行皮重为"0",读回为"0.000"
            Assert.Equal(saved, Rows(g, 9));
            // Opening the file must rewrite PluTab with the same rows.
            Assert.Equal(saved, Tab("PluTab", "ID").Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(Convert.ToString).ToArray()).ToArray());

            Ui.Click(f, "btnSavePluFile_Click");
            // Save asks first and is answered OK. SaveDefPluFile must then write a default file
            // byte-for-byte equal to the saved one.
            Answer(true);
            Ui.Call(f, "SaveDefPluFile");
            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(ClassGloalVar.defalut_plu_file_str));
        }

        [Fact]
        public void ShortKeys_KeyEditIsStoredInFastTabAndShowsThePluName()
        {
            FormMain f = Ui.Main;
            Show(f, "tabShortKey");
            DataGridView k = Ui.Field<DataGridView>(f, "dataGridKey");
            int last = Rows(f.dataGridPlu, 1).Length;
            // Keys 0, 2, 3 and 4 are set to PLU 2, 1, 0 and the last PLU.
            Ui.Run(() => { k.Rows[0].Cells[1].Value = "2"; k.Rows[2].Cells[1].Value = "1"; k.Rows[3].Cells[1].Value = "0"; k.Rows[4].Cells[1].Value = last.ToString(); });
            DataTable t = Tab("FastTab", "KeyNo");
            Assert.Equal(new[] { "2", "1", "0" }, new[] { t.Rows[0]["PluNo"], t.Rows[2]["PluNo"], t.Rows[3]["PluNo"] });
            // Column 2 of a key row shows the name of its PLU. Key 0 points to PLU 2, which is PLU
            // grid row 1.
            Assert.Equal(Rows(f.dataGridPlu, 2)[1][1], Rows(k, 3)[0][2]);
            Assert.Equal(Rows(f.dataGridPlu, 2)[0][1], Rows(k, 3)[2][2]);
            Assert.Equal(Rows(f.dataGridPlu, 2)[last - 1][1], Rows(k, 3)[4][2]);
            Ui.Call(f, "InitDataGridKey");//0: the key has no PLU
            Assert.Equal("0", Rows(k, 2)[3][1]);
        }

        /// <summary>
        /// Clears SaleRecordTab and adds five records over three days, for PLUs 1 to 3 on scales 1
        /// and 2. Two of them have a wipe-zero amount.
        /// </summary>
        static void AddSales(FormMain f)
        {
            f.ExecuteAccessNonQuery("Delete * from SaleRecordTab");
            foreach (string v in new[] {
                "'2026-12-01  09:00:00','0001','苹果','1.500','称重','销售','10.00','15.00','0.00','0','1'",
                "'2026-12-01  10:00:00','0001','苹果','0.500','称重','销售','10.00','5.00','0.10','0','1'",
                "'2026-12-01  11:00:00','0002','香蕉','2.000','计件','销售','6.00','12.00','0.00','0','2'",
                "'2026-12-02  09:30:00','0002','香蕉','1.000','称重','销售','6.00','6.00','0.00','0','2'",
                "'2026-12-03  09:30:00','0003','梨','1.000','称重','销售','8.00','8.00','0.50','0','1'" })
            {
                f.ExecuteAccessNonQuery("insert into SaleRecordTab (SaleTime,PluNo,PluName,PluWeight,PluMode,SaleType,UnitPrice,TotalPrice,WipeZero,Discount,DevNo) values (" + v + ")");
            }
        }

        [Fact]
        public void SaleReports_DayMonthAndScaleTotalsFromSaleRecordTab()
        {
            FormMain f = Ui.Main;
            AddSales(f);
            Show(f, "tabSaleReport");
            DataGridView r = Ui.Field<DataGridView>(f, "dataGridReport");
            Ui.Run(() =>
            {
                // Sets the range to three days, PLUs 1 to 100 and all scales.
                f.dtpStartReport.Value = new DateTime(2026, 12, 1);
                Ui.Field<DateTimePicker>(f, "dtpEndReport").Value = new DateTime(2026, 12, 3);
                Ui.Field<TextBox>(f, "textStartReportPlu").Text = "1";
                Ui.Field<TextBox>(f, "textEndReportPlu").Text = "100";
                Ui.Field<ComboBox>(f, "cboReportAddr").Text = "All";
            });
            Func<string, string[][]> query = rb =>
            {
                // Checks the given report type, runs the query and returns the whole report grid.
                Ui.Run(() => Ui.Field<RadioButton>(f, rb).Checked = true);
                Ui.Call(f, "btnQueryReport_Click", f, EventArgs.Empty);
                return Rows(r, Ui.Run(() => r.ColumnCount));
            };
            // The day report covers only the start day. For example, PLU 1 has two sales of 1.500
            // + 0.500 = 2.000, 15.00 + 5.00 = 20.00 and 0.10 wiped, giving 19.90. The 累计 row sums
            // the two PLUs.
            Assert.Equal(new[] {
                new[] { "1", "苹果", "称重", "2", "2.000", "20.00", "0.10", "19.90" },
                new[] { "2", "香蕉", "计件", "1", "2.000", "12.00", "0.00", "12.00" },
                new[] { "累计", "2", "", "3", "4.000", "32.00", "0.10", "31.90" } }, query("rbDayReport"));
            // The month report has one row per day in the range, then the total: 5 sales, 46.00
            // less 0.60 wiped is 45.40.
            Assert.Equal(new[] {
                new[] { "2026-12-01", "3", "4.000", "32.00", "0.10", "31.90" },
                new[] { "2026-12-02", "1", "1.000", "6.00", "0.00", "6.00" },
                new[] { "2026-12-03", "1", "1.000", "8.00", "0.50", "7.50" },
                new[] { "累计", "5", "6.000", "46.00", "0.60", "45.40" } }, query("rbMonthReport"));
            // The scale report has one row per scale. Scale 1 has three sales: 1.5 + 0.5 + 1 =
            // 3.000, 15 + 5 + 8 = 28.00, less 0.60 gives 27.40.
            Assert.Equal(new[] {
                new[] { "1", "3", "3.000", "28.00", "0.60", "27.40" },
                new[] { "2", "2", "3.000", "18.00", "0.00", "18.00" },
                new[] { ClassGloalVar.language_str_group[0][207], "5", "6.000", "46.00", "0.60", "45.40" } }, query("rbDevReport"));
        }

        [Fact]
        public void SaleReports_AnEmptyOrNonNumericPluBoxAsksForANumber()
        {
            FormMain f = Ui.Main;
            Show(f, "tabSaleReport");
            // On the first pass the start box is empty; on the second the end box holds "abc".
            // Both must bring up message 244.
            foreach (string box in new[] { "textStartReportPlu", "textEndReportPlu" })
            {
                Ui.Run(() =>
                {
                    Ui.Field<TextBox>(f, "textStartReportPlu").Text = "1";
                    Ui.Field<TextBox>(f, "textEndReportPlu").Text = "100";
                    Ui.Field<TextBox>(f, box).Text = box == "textStartReportPlu" ? "" : "abc";
                });
                Ui.Click(f, "btnQueryReport_Click");
                Form m = null;
                Assert.True(Ui.WaitFor(() => (m = Application.OpenForms.Cast<Form>()
                    .FirstOrDefault(x => x.Visible && x.GetType().Name == "MessageBoxForm")) != null), box);
                FieldInfo text = m.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.Equal(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][244], text.GetValue(m));
                Ui.Run(() => m.Close());
            }
            // Restores the end box after the last pass left "abc" in it.
            Ui.Run(() => Ui.Field<TextBox>(f, "textEndReportPlu").Text = "100");
        }

        [Fact]
        public void SaleRecords_QueryShowsTheRecordsOfThePluRangeAndScaleChosen()
        {
            FormMain f = Ui.Main;
            AddSales(f);
            Show(f, "tabSaleRecord");
            Ui.Click(f, "btnQueryRecord_Click");
            // The query dialog is given two days, PLUs from 2 and scale 2.
            Answer(true, d =>
            {
                ((DateTimePicker)d.Controls.Find("dtpStart", true)[0]).Value = new DateTime(2026, 12, 1);
                ((DateTimePicker)d.Controls.Find("dtpEnd", true)[0]).Value = new DateTime(2026, 12, 2);
                d.Controls.Find("txtStartPlu", true)[0].Text = "2";
                d.Controls.Find("cboDev", true)[0].Text = "2";
            });
            // Only PLU 2's two records on scale 2 fall in range. Column 10 is the scale number.
            Assert.Equal(new[] { new[] { "2026-12-01  11:00:00", "0002", "香蕉", "2" }, new[] { "2026-12-02  09:30:00", "0002", "香蕉", "2" } },
                Rows(Ui.Field<DataGridView>(f, "gridSaleRecord"), 11).Select(x => new[] { x[0], x[1], x[2], x[10] }).ToArray());
        }

        [Fact]
        public void Receipt_TextsAndSizesStoredInPaperTab_PreviewPaintsThem()
        {
            FormMain f = Ui.Main;
            Show(f, "tabPaperSet");
            DataGridView p = f.dataGridPaper;
            // Row 0 gets font size 1 and a greeting, and row 5 gets a text. Row 5 is made current
            // for the font choice below.
            Ui.Run(() => { p.Rows[0].Cells[0].Value = ClassGloalVar.paper_font_group[0][1]; p.Rows[0].Cells[1].Value = "欢迎光临"; p.Rows[5].Cells[1].Value = "Thank you"; p.CurrentCell = p.Rows[5].Cells[0]; });
            Ui.Call(f, "dataGridPaper_CellMouseClick", p, new DataGridViewCellMouseEventArgs(0, 5, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
            // With the combo box focused, choosing index 4 must store font 4 as row 5's Size in
            // PaperTab.
            Ui.Run(() => { ComboBox c = Ui.Field<ComboBox>(f, "cboPaperFont"); c.Focus(); c.SelectedIndex = 4; });
            DataTable t = Tab("PaperTab", "PNo");
            Assert.Equal("欢迎光临", t.Rows[0]["Memo"]);
            Assert.Equal(new object[] { ClassGloalVar.paper_font_group[0][4], "Thank you" }, new[] { t.Rows[5]["Size"], t.Rows[5]["Memo"] });

            Control view = Ui.Field<Control>(f, "panPaperView");
            // Runs the paint handler into a bitmap the size of the preview panel.
            Bitmap bmp = Ui.Run(() =>
            {
                Bitmap b = new Bitmap(view.Width, view.Height);
                using (Graphics g = Graphics.FromImage(b))
                {
                    Ui.Call(f, "panelPaperView_Paint", view, new PaintEventArgs(g, new Rectangle(0, 0, b.Width, b.Height)));
                }
                return b;
            });
            // True if any pixel in rows y0 to y1 - 1 has red below 128.
            Func<int, int, bool> inked = (y0, y1) => Enumerable.Range(y0, y1 - y0).Any(y => Enumerable.Range(0, bmp.Width).Any(x => bmp.GetPixel(x, y).R < 128));
            Assert.True(inked(0, 20));
            // The top 20 rows must hold ink, and the bottom 40 rows must be blank.
            Assert.False(inked(bmp.Height - 40, bmp.Height));
        }
    }
}
