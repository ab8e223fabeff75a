/*
 * UI tests that drive FormMain's button and menu handlers, fill in the dialog each one opens, and
 * then check the result both on screen and in the database tables read back through Tab. A test
 * calls a handler by name, waits for the dialog's form type to appear and later to close, and
 * compares a grid column or a query result with the values it expects. The grid helpers read only
 * rows that have a first cell. WaitCol keeps reading until the column matches, because a grid may
 * still be filling after its dialog is gone. Message boxes and the print dialog are closed by
 * AnswerOk, which presses their OK button.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UsbApp;
using Xunit;

namespace UsbApp.Tests
{
    // Jobs served by the dialogs FormMain opens: 6 生成, 12 打印面贴, 13 查询 / 清空销售数据库, 20 用户管理, 21 区位码, 22 关于.
    public class DialogJobsTests
    {

        /// <summary>
        /// Reads a table through the program's own data class, so queries name tables with the db.
        /// prefix, as in the tests below.
        /// </summary>
        static DataTable Tab(string sql, string name) { return ClassDataRecord.GetTabel(sql, name); }

        static string[] ColNow(DataGridView g, int col)
        {
            // The grid's empty new row and any row without a first-cell value are skipped, and
            // each cell is turned into a string, with null giving an empty string.
            return g.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && r.Cells[0].Value != null)
                .Select(r => Convert.ToString(r.Cells[col].Value)).ToArray();
        }

        static string[] Col(DataGridView g, int col) { return Ui.Run(() => ColNow(g, col)); }

        // The handler goes on filling the grid after its dialog has closed: wait for the expected column.
        static string[] WaitCol(DataGridView g, int col, string[] expected)
        {
            // Holds the last column read, so that on a timeout the caller's Assert.Equal shows
            // what the grid actually held rather than nothing.
            string[] got = null;
            Ui.WaitFor(() => (got = ColNow(g, col)).SequenceEqual(expected), 5000);
            return got;
        }

        // Answers the next box the program opens (a MessageBox, or the print dialog) with its OK button.
        static void AnswerOk(Form except)
        {
            // Open forms are searched for a visible one that is neither the dialog passed in nor
            // FormMain and that has an OK button; the assertion fails if the wait gives false.
            Button ok = null;
            Form box = null;
            Assert.True(Ui.WaitFor(() =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.Visible && f != except && !(f is FormMain))
                    {
                        ok = FindOk(f);
                        box = f;
                        if (ok != null) return true;
                    }
                }
                return false;
            }));
            Ui.Run(() => ok.PerformClick());
            // Waiting until the box is hidden or gone keeps a second call from finding this same
            // box again.
            Assert.True(Ui.WaitFor(() => !box.Visible || !Application.OpenForms.Cast<Form>().Contains(box)));//gone before the next one is looked for
        }

        /// <summary>
        /// Searches depth first through nested controls, so an OK button inside a panel is found;
        /// returns the first visible match in control order, or null.
        /// </summary>
        static Button FindOk(Control c)
        {
            foreach (Control x in c.Controls)
            {
                if (x is Button && (x.Text == "OK" || x.Text == "确定") && x.Visible) return (Button)x;
                Button b = FindOk(x);
                if (b != null) return b;
            }
            return null;
        }

        static void AddSale(FormMain f, string time, string plu, string dev)
        {
            // Inserts one sale by plain SQL text, so the time, PLU and scale number given go into
            // the record unchanged.
            f.ExecuteAccessNonQuery("insert into SaleRecordTab (SaleTime,PluNo,PluName,PluWeight,PluMode,SaleType,UnitPrice,TotalPrice,WipeZero,Discount,DevNo) values ('"
                + time + "','" + plu + "','苹果','1.000','计重','销售','2.00','2.00','0','100','" + dev + "')");
        }

        [Fact]
        public void MakePlu_AsksTheCountAndPutsThatManyPlusInTheGridAndPluTab()
        {
            FormMain f = Ui.Main;
            // Running the dialog twice checks that making PLUs replaces the earlier ones: after
            // the second run both the grid and PluTab hold exactly IDs 1 to 5, not six rows.
            foreach (string n in new[] { "1", "5" })//a run of one row is the first and the last
            {
                Ui.Click(f, "btnMakePlu_Click");
                FormPluNum d = Ui.WaitForm<FormPluNum>();
                Ui.Run(() => { Ui.C<TextBox>(d, "txtPluNum").Text = n; Ui.C<Button>(d, "btnOk").PerformClick(); });
                Assert.True(Ui.WaitClosed<FormPluNum>());
                Assert.NotNull(Ui.WaitForm<FormCommState>());
                Assert.True(Ui.WaitClosed<FormCommState>());
                // For n = 5 this gives "1","2","3","4","5", the IDs expected in grid column 0 and
                // in PluTab ordered by ID.
                string[] ids = Enumerable.Range(1, int.Parse(n)).Select(i => i.ToString()).ToArray();
                Assert.Equal(ids, WaitCol(f.dataGridPlu, 0, ids));
                Assert.Equal(ids, Tab("select * from db.PluTab Order by ID", "PluTab").Rows.Cast<DataRow>().Select(r => r["ID"].ToString()).ToArray());
            }
        }

        [Fact]
        public void QueryRecord_ShowsTheRecordsOfTheChosenDaysPluRangeAndScale()
        {
            FormMain f = Ui.Main;
            f.ExecuteAccessNonQuery("Delete * from SaleRecordTab");
            // The four sales test each filter: PLU 3 at the chosen day's start, PLU 4 on scale 2
            // one second before midnight, PLU 3 one second after midnight on the next day, and PLU
            // 8 outside the PLU range 1 to 5.
            AddSale(f, "2026-01-05  08:00:00", "3", "1");
            AddSale(f, "2026-01-05  23:59:59", "4", "2");
            AddSale(f, "2026-01-06  00:00:01", "3", "1");
            AddSale(f, "2026-01-05  09:00:00", "8", "1");
            DataGridView grid = Ui.Field<DataGridView>(f, "gridSaleRecord");
            foreach (string dev in new[] { "All", "2" })
            {
                Ui.Click(f, "btnQueryRecord_Click");
                FormQueryRecord d = Ui.WaitForm<FormQueryRecord>();
                Ui.Run(() =>
                {
                    Ui.C<DateTimePicker>(d, "dtpStart").Value = new DateTime(2026, 1, 5);
                    Ui.C<DateTimePicker>(d, "dtpEnd").Value = new DateTime(2026, 1, 5);
                    Ui.C<TextBox>(d, "txtStartPlu").Text = "1";
                    Ui.C<TextBox>(d, "txtEndPlu").Text = "5";
                    Ui.C<ComboBox>(d, "cboDev").SelectedItem = dev;
                    Ui.C<Button>(d, "btnOk").PerformClick();
                });
                Assert.True(Ui.WaitClosed<FormQueryRecord>());
                // With all scales, only the PLU 3 and PLU 4 sales of the chosen day pass; with
                // scale 2, only PLU 4, in column 1 of the sale grid.
                string[] expected = dev == "All" ? new[] { "3", "4" } : new[] { "4" };
                Assert.Equal(expected, WaitCol(grid, 1, expected));
            }
        }

        [Fact]
        public void ClearAllRecords_KeepsThemOnAWrongCodeAndEmptiesSaleRecordTabOn1234()
        {
            FormMain f = Ui.Main;
            AddSale(f, "2026-01-05  08:00:00", "3", "1");
            int before = Tab("select * from db.SaleRecordTab", "SaleRecordTab").Rows.Count;
            Ui.Click(f, "btnClrAllRecord_Click");
            FormClrAllRecord d = Ui.WaitForm<FormClrAllRecord>();

            // A wrong code must bring a message box and leave every row in place, so the count is
            // compared with the count taken before.
            Ui.Run(() => Ui.C<TextBox>(d, "txtCode").Text = "4321");
            Ui.Post(() => Ui.C<Button>(d, "btnOk").PerformClick());
            // The dialog is passed as the form to skip, since it stays open while its message box
            // is shown.
            AnswerOk(d);
            Assert.Equal(before, Tab("select * from db.SaleRecordTab", "SaleRecordTab").Rows.Count);

            Ui.Run(() => Ui.C<TextBox>(d, "txtCode").Text = "1234");
            Ui.Post(() => Ui.C<Button>(d, "btnOk").PerformClick());
            AnswerOk(d);
            Assert.True(Ui.WaitClosed<FormClrAllRecord>());
            Assert.Equal(0, Tab("select * from db.SaleRecordTab", "SaleRecordTab").Rows.Count);
        }

        [Fact]
        public void KeyFace_PrintsEachKeyWithTheNameOfItsPlu()
        {
            FormMain f = Ui.Main;
            // Row index 1 is used, so the PLU grid needs at least two rows; that PLU is then
            // assigned to key 1.
            string plu = Col(f.dataGridPlu, 0)[1];
            string name = Col(f.dataGridPlu, 1)[1];
            f.ExecuteAccessNonQuery("update FastTab set PluNo='" + plu + "' where KeyNo=1");
            string dir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            // One second is taken off the start so that a PDF whose file time is rounded down
            // still counts as new.
            DateTime start = DateTime.Now.AddSeconds(-1);

            Ui.Click(f, "btnPrintShortKeyFace_Click");
            FormShortKeyFace d = Ui.WaitForm<FormShortKeyFace>();
            Ui.Post(() => Ui.C<Button>(d, "btnPrint").PerformClick());
            AnswerOk(d);
            string pdf = null;
            // Waits up to 60 s for a non-empty PDF written since the start; a file dated before
            // then is ignored.
            Assert.True(Ui.WaitFor(() => (pdf = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.pdf")
                .FirstOrDefault(p => File.GetLastWriteTime(p) >= start && new FileInfo(p).Length > 0) : null) != null, 60000));
            Ui.Run(() => d.Close());

            // pdftotext writes the raw text to standard output, where it is read in full before
            // the exit is awaited.
            Process p2 = Process.Start(new ProcessStartInfo("pdftotext", "-raw \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = p2.StandardOutput.ReadToEnd();
            p2.WaitForExit();
            Assert.Contains(name.Replace(" ", ""), System.Text.RegularExpressions.Regex.Replace(text, "\\s", ""));//a long name may wrap on its key
        }

        [Fact]
        public void Users_AddedAndDeletedAreKeptInUserTab()
        {
            FormMain f = Ui.Main;
            Ui.Click(f, "mniUserManger_Click");
            FormUser d = Ui.WaitForm<FormUser>();
            Ui.Run(() =>
            {
                Ui.C<TextBox>(d, "txtName").Text = "张三"; Ui.C<TextBox>(d, "txtPass").Text = "111"; Ui.C<Button>(d, "btnAdd").PerformClick();
                Ui.C<TextBox>(d, "txtName").Text = "lisi"; Ui.C<TextBox>(d, "txtPass").Text = "222"; Ui.C<Button>(d, "btnAdd").PerformClick();
                DataGridView g = Ui.C<DataGridView>(d, "dgvUser");
                // Selecting a cell in the 张三 row picks the user that btnDel removes.
                g.CurrentCell = g.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == "张三").Cells[0];
                Ui.C<Button>(d, "btnDel").PerformClick();
                d.Close();
            });
            // Reopening the dialog makes the grid load again, so it shows what was stored rather
            // than what the first dialog held.
            Ui.Click(f, "mniUserManger_Click");
            d = Ui.WaitForm<FormUser>();
            DataGridView grid = Ui.Run(() => Ui.C<DataGridView>(d, "dgvUser"));
            Assert.Contains("lisi", Col(grid, 0));
            Assert.DoesNotContain("张三", Col(grid, 0));
            Assert.Equal("222", Tab("select * from db.UserTab where UserName='lisi'", "UserTab").Rows[0]["PassWord"].ToString());
            Ui.Run(() => d.Close());
        }

        [Fact]
        public void Database_AFailedCommandLeavesTheDatabaseUsable()
        {
            FormMain f = Ui.Main;
            // Inserting a key that already exists must throw; the delete that follows checks that
            // later commands still work and take effect.
            Assert.ThrowsAny<Exception>(() => f.ExecuteAccessNonQuery("insert into FastTab (KeyNo,PluNo) values (1,'1')"));//key 1 is there already
            f.ExecuteAccessNonQuery("Delete * from SaleRecordTab");
            Assert.Equal(0, Tab("select * from db.SaleRecordTab", "SaleRecordTab").Rows.Count);
        }

        [Fact]
        public void QwCodeTool_ShowsTheGb2312AreaAndPositionOfEachCharacter()
        {
            FormMain f = Ui.Main;
            Ui.Click(f, "mniQrCode_Click");
            FormCharTool d = Ui.WaitForm<FormCharTool>();
            string output = Ui.Run(() => { Ui.C<TextBox>(d, "txtInput").Text = "啊A 1"; return Ui.C<TextBox>(d, "txtOutput").Text; });
            Ui.Run(() => d.Close());
            // The input has four characters, its space among them, and the output holds one
            // four-digit group per character, in input order, separated by single spaces.
            Assert.Equal("1601 0333 0101 0317", output);
        }

        [Fact]
        public void About_ShowsTheProgramNameAndVersion()
        {
            FormMain f = Ui.Main;
            Ui.Click(f, "mniAbout_Click");
            FormAbout d = Ui.WaitForm<FormAbout>();
            string name = Ui.Run(() => Ui.C<Label>(d, "lblName").Text);
            string ver = Ui.Run(() => Ui.C<Label>(d, "lblVer").Text);
            Ui.Run(() => Ui.C<Button>(d, "btnOk").PerformClick());
            Assert.True(Ui.WaitClosed<FormAbout>());
            // The name label must match entry 8 of the current language's string group and also
            // contain the maker's string; the version label needs only the version text without
            // its "Ver:" prefix.
            Assert.Equal(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][8], name);
            Assert.Contains(ClassGloalVar.fac_string, name);
            Assert.Contains(ClassGloalVar.ver_str.Replace("Ver:", ""), ver);
        }
    }
}
