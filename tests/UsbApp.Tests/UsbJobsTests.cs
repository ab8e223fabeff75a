/*
 * Drives each USB job of the main window end to end against a ScaleDevice.exe process. Each test
 * acts as a user would: it edits grids, calls click handlers or opens FormCommState directly,
 * waits for the state dialog to finish and close, and then compares the grid, the database or the
 * scale's standard-output log. Scale.Start selects USB mode, waits until no scale counts as
 * plugged in, starts the process on a free loopback port and points the program's private USB link
 * field at it. Dispose kills the process and clears that field. Tests run one at a time and share
 * Ui.Main and the static globals, so state left by one test is seen by the next.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using UsbApp;
using Xunit;

namespace UsbApp.Tests
{
    // The USB jobs (4, 8, 9, 11, 13, 15, 16, 18, 19) against a scale stand-in (ScaleDevice.exe) that each test starts
    // on a port of its own; the program's USB link is pointed there through its UsbScaleAddress setting.
    public class UsbJobsTests : IDisposable
    {
        /// <summary>
        /// Returns a language-0 string; the tests compare final state texts with it, so they rely
        /// on language mode 0 being active.
        /// </summary>
        static string S(int i) { return ClassGloalVar.language_str_group[0][i]; }

        /// <summary>
        /// Ui.Main creates and shows the window only on its first use, so every test instance gets
        /// the same form.
        /// </summary>
        readonly FormMain f = Ui.Main;
        /// <summary>
        /// Set only by tests that need a scale; Dispose skips it when it is null.
        /// </summary>
        Scale scale;

        /// <summary>
        /// xUnit creates an instance per test and calls Dispose after it, so a scale left running
        /// by a failed assert is still killed and unpointed before the next test's Scale.Start.
        /// </summary>
        public void Dispose()
        {
            if (scale != null)
            {
                scale.Dispose();
            }
        }

        [Fact]
        public void Job4_FindsTheScaleAndLosesItWhenUnplugged()
        {
            // Scale.Start has already waited for status text tssDevStateStr[0][1], so the first
            // check holds at once, while the address label is polled.
            scale = Scale.Start("--addr", "7");
            Assert.Equal(ClassGloalVar.tssDevStateStr[0][1], Ui.Field<ToolStripStatusLabel>(f, "tssDevState").Text);
            Assert.True(Ui.WaitFor(() => Ui.Field<Label>(f, "lblDispCurAddr").Text == "7"));
            // Killing the process acts as the unplug: the status must fall back to
            // tssDevStateStr[0][0] and the device-info flag must clear. Because scale is not set
            // to null, Dispose runs again at the end, finds the process exited and only clears the
            // address.
            scale.Dispose();
            Assert.True(Ui.WaitFor(() => Ui.Field<ToolStripStatusLabel>(f, "tssDevState").Text == ClassGloalVar.tssDevStateStr[0][0]));
            Assert.False(Comm.read_dev_info_sucess_flag);
        }

        [Fact]
        public void Job8_DownloadsPlusWithChineseNames()
        {
            scale = Scale.Start();
            // SetPlus fills grid rows 1-3, and plu_num = 3 has the download cover those three.
            SetPlus();
            Comm.plu_num = 3;
            // RunOp opens the state dialog for this operation code and returns its last text;
            // S(188) is the text expected at the end of the download.
            Assert.Equal(S(188), RunOp(MyTag.COMM_DATA_DOWN_PLU));
            // Names are checked in the scale's log as it decoded them, so the Chinese and mixed
            // names must arrive intact.
            Assert.Contains("write PLU 1 \"苹果\"", scale.Log);
            Assert.Contains("write PLU 2 \"香蕉 Banana\"", scale.Log);
            Assert.Contains("write PLU 3 \"Milk\"", scale.Log);
        }

        [Fact]
        public void Job9_ReadsBackWhatWasDownloaded()
        {
            scale = Scale.Start();
            string[][] rows = SetPlus();
            Comm.plu_num = 3;
            Assert.Equal(S(188), RunOp(MyTag.COMM_DATA_DOWN_PLU));
            // Two cells are changed after the download so that the read has to overwrite them;
            // otherwise the loop below would pass on the values SetPlus left.
            Ui.Run(() => { f.dataGridPlu.Rows[0].Cells[1].Value = "x"; f.dataGridPlu.Rows[1].Cells[3].Value = "1.00"; });
            Assert.Equal(S(190), RunOp(MyTag.COMM_DATA_READ_PLU));
            // Columns 1-8 are compared; column 0 holds the number, which SetPlus does not write.
            for (int r = 0; r < 3; r++)
            {
                for (int c = 1; c < 9; c++)
                {
                    // Ui.Run finishes before the loop moves on, so the lambda reads the current r
                    // and c.
                    Assert.Equal(rows[r][c], Ui.Run(() => f.dataGridPlu.Rows[r].Cells[c].Value.ToString()));
                }
            }
            // The read also saves into PluTab: the name of ID 1 and the price of ID 2 must match
            // what the scale returned.
            DataTable db = ClassDataRecord.GetTabel("select * from db.PluTab", "PluTab");
            Assert.Equal("苹果", db.Select("ID=1")[0]["PluName"].ToString());
            Assert.Equal("3.50", db.Select("ID=2")[0]["PluPrice"].ToString());
        }

        [Fact]
        public void Job9_ReadingPastTheLastPluEndsOnNoplu()
        {
            scale = Scale.Start();
            SetPlus();
            Comm.plu_num = 1;
            Assert.Equal(S(188), RunOp(MyTag.COMM_DATA_DOWN_PLU));
            // Only one PLU was downloaded but three are read. The read must still end on S(190),
            // the log must show noplu for PLU 3, and PLU 1 must be left intact in both the grid
            // and the table.
            Comm.plu_num = 3;
            Assert.Equal(S(190), RunOp(MyTag.COMM_DATA_READ_PLU));
            Assert.Equal("苹果", Ui.Run(() => f.dataGridPlu.Rows[0].Cells[1].Value.ToString()));
            Assert.Contains("read PLU 3: noplu", scale.Log);
            Assert.Equal("苹果", ClassDataRecord.GetTabel("select * from db.PluTab", "PluTab").Select("ID=1")[0]["PluName"].ToString());
        }

        [Fact]
        public void Job8_AFrameTheScaleDropsIsSentAgain()
        {
            // The scale's log must show that it dropped a 0x56 request. Both writes still have to
            // appear and the download must still end on S(188), so the program has to send that
            // frame again.
            scale = Scale.Start("--drop", "56");
            SetPlus();
            Comm.plu_num = 2;
            Assert.Equal(S(188), RunOp(MyTag.COMM_DATA_DOWN_PLU));
            Assert.Contains("dropped request 0x56", scale.Log);
            Assert.Contains("write PLU 1", scale.Log);
            Assert.Contains("write PLU 2", scale.Log);
        }

        [Fact]
        public void Job11_ShortKeysGoToTheScaleAndComeBack()
        {
            scale = Scale.Start();
            DataGridView keys = f.dataGridKey;
            // Rows 0 and 40 of the key grid get 3 and 2 before the download, then 9 before the
            // read, so the read has to bring back 3 and 2.
            Ui.Run(() => { keys.Rows[0].Cells[1].Value = "3"; keys.Rows[40].Cells[1].Value = "2"; });
            Assert.Equal(S(168), RunClick("btnDownShortKey_Click"));
            Ui.Run(() => { keys.Rows[0].Cells[1].Value = "9"; keys.Rows[40].Cells[1].Value = "9"; });
            Assert.Equal(S(165), RunClick("btnReadShortKey_Click"));
            Assert.Equal("3", Ui.Run(() => keys.Rows[0].Cells[1].Value.ToString()));
            Assert.Equal("2", Ui.Run(() => keys.Rows[40].Cells[1].Value.ToString()));
            // KeyNo 1 is grid row 0; the read also saves it into FastTab.
            Assert.Equal("3", ClassDataRecord.GetTabel("select * from db.FastTab", "FastTab").Select("KeyNo=1")[0]["PluNo"].ToString());
        }

        // Runs a while another program holds db.mdb for writing.
        static void WhileDbLocked(Action a)
        {
            // Whatever a does, including a failing assert, the finally rolls back the transaction
            // and closes the connection, so later tests do not find the database held.
            var conn = ClassDataRecord.GreatConn();
            conn.Open();
            var tx = conn.BeginTransaction();
            try { a(); } finally { tx.Rollback(); conn.Close(); }
        }

        [Fact]
        public void Job9_ClearingPluTabOfALockedDatabaseLeavesItUsableAfter()
        {
            // The grid's table is kept before the failing call so that it can be filled again
            // afterwards through the form's own adapter_plu.
            DataTable dt = Ui.Run(() => (DataTable)f.dataGridPlu.DataSource);
            // The callback must throw while the database is held. ThrowsAny accepts any exception
            // type, so it does not matter how the reflective and cross-thread calls wrap the
            // exception.
            WhileDbLocked(() => Assert.ThrowsAny<Exception>(() => Ui.Call(f, "UpDateGridPluCallBack", new[] { "1" }, 0, 1, 1)));
            object adapter = Ui.Field<object>(f, "adapter_plu");
            // Fill(DataTable) is found by reflection because the adapter's type is not named in
            // this test.
            Ui.Run(() => adapter.GetType().GetMethod("Fill", new[] { typeof(DataTable) }).Invoke(adapter, new object[] { dt }));//the grid as PluTab still has it
            // With the hold released, this no-op update has to succeed, which shows the database
            // still takes writes.
            f.ExecuteAccessNonQuery("update FastTab set PluNo=PluNo where KeyNo=1");
        }

        [Fact]
        public void Job13_ReadsTheSaleRecordsThenWipesThem()
        {
            string file = Path.GetTempFileName();
            int last = Ui.Run(() => f.dataGridPlu.RowCount);//a record of the grid's last PLU
            // The second line uses the grid's last PLU number and has more fields than the first,
            // so the record conversion is tested on both forms.
            File.WriteAllText(file, "2024-03-15 14:30:05,1,0,1.234,12.50,15.43\n2024-03-16 09:01:02," + last + ",1,0.000,3.00,6.00,0.00,0.10,R\n");
            scale = Scale.Start("--addr", "5", "--records", file);
            // The count is taken first so that the check below is relative to the rows already in
            // SaleRecordTab.
            int before = ClassDataRecord.GetTabel("select * from db.SaleRecordTab", "SaleRecordTab").Rows.Count;
            Assert.Equal(S(171), RunClick("btnReadSaleData_Click"));
            DataGridView g = Ui.Field<DataGridView>(f, "gridSaleRecord");
            // The grid shows two spaces between date and time, where the file's line has one.
            Assert.Equal("2024-03-15  14:30:05", Ui.Run(() => g.Rows[0].Cells[0].Value.ToString()));
            // Cells 3 and 7 of the first row must equal the line's fourth and sixth fields as they
            // stand.
            Assert.Equal("1.234", Ui.Run(() => g.Rows[0].Cells[3].Value.ToString()));
            Assert.Equal("15.43", Ui.Run(() => g.Rows[0].Cells[7].Value.ToString()));
            Assert.Equal(S(183), Ui.Run(() => g.Rows[1].Cells[5].Value.ToString()));
            Assert.Equal("0.10", Ui.Run(() => g.Rows[1].Cells[9].Value.ToString()));
            // Cell 2 of the second row must be the name that the PLU grid holds for that PLU
            // number.
            Assert.Equal(Ui.Run(() => f.dataGridPlu.Rows[last - 1].Cells[1].Value), Ui.Run(() => g.Rows[1].Cells[2].Value));
            // Both records are saved, and the log shows the scale was told to wipe both.
            Assert.Equal(before + 2, ClassDataRecord.GetTabel("select * from db.SaleRecordTab", "SaleRecordTab").Rows.Count);
            Assert.Contains("wipe sale records (2)", scale.Log);
            // A second read finds no records on the scale; it still ends on S(171) and adds no
            // rows.
            Assert.Equal(S(171), RunClick("btnReadSaleData_Click"));//none left on the scale: none more are saved
            Assert.Equal(before + 2, ClassDataRecord.GetTabel("select * from db.SaleRecordTab", "SaleRecordTab").Rows.Count);
            File.Delete(file);
        }

        [Fact]
        public void Job15_ReceiptTextAndFontsGoToTheScaleAndComeBack()
        {
            scale = Scale.Start();
            DataGridView p = f.dataGridPaper;
            // paper_font_group[0] lists the language-0 font names, and the grid's first column
            // holds one of them as text.
            string[] fonts = ClassGloalVar.paper_font_group[0];
            Ui.Run(() =>
            {
                // Rows 0, 1 and 8 are set, row 8 being the last of the nine rows that are reset
                // below.
                p.Rows[0].Cells[0].Value = fonts[4]; p.Rows[0].Cells[1].Value = "欢迎光临";
                p.Rows[1].Cells[0].Value = fonts[2]; p.Rows[1].Cells[1].Value = "Tel 123";
                p.Rows[8].Cells[0].Value = fonts[3]; p.Rows[8].Cells[1].Value = "谢谢";
            });
            Assert.Equal(S(192), RunClick("btnDownpaper_Click"));
            // All nine rows are reset to fonts[1] and empty text, so each value that comes back
            // must have come from the scale.
            Ui.Run(() => { for (int r = 0; r < 9; r++) { p.Rows[r].Cells[0].Value = fonts[1]; p.Rows[r].Cells[1].Value = ""; } });
            Assert.Equal(S(252), RunClick("btnReadPaper_Click"));
            // Joining the two cells with "" checks the font and the text in one assert; a null
            // cell would become empty.
            Assert.Equal(fonts[4] + "欢迎光临", Ui.Run(() => p.Rows[0].Cells[0].Value + "" + p.Rows[0].Cells[1].Value));
            Assert.Equal(fonts[2] + "Tel 123", Ui.Run(() => p.Rows[1].Cells[0].Value + "" + p.Rows[1].Cells[1].Value));
            Assert.Equal(fonts[3] + "谢谢", Ui.Run(() => p.Rows[8].Cells[0].Value + "" + p.Rows[8].Cells[1].Value));
        }

        [Fact]
        public void Job16_SystemParametersAndTime()
        {
            scale = Scale.Start("--addr", "12");
            // cboSetFen is public, and the other controls are private fields read by reflection.
            ComboBox fen = f.cboSetFen, unit = Ui.Field<ComboBox>(f, "cboWeightUnit"), key = Ui.Field<ComboBox>(f, "cboDoubleKeyPrint");
            TextBox wipe = Ui.Field<TextBox>(f, "textWipeRange");
            // These values differ from the reset values 0, 0, 0 and "0" used below, so the read
            // has to restore them.
            Ui.Run(() => { fen.SelectedIndex = 2; unit.SelectedIndex = 1; key.SelectedIndex = 1; wipe.Text = "12.34"; });
            Assert.Equal(S(162), RunClick("btnDownSysPara_Click"));
            Ui.Run(() => { fen.SelectedIndex = 0; unit.SelectedIndex = 0; key.SelectedIndex = 0; wipe.Text = "0"; });
            Assert.Equal(S(200), RunClick("btnReadSysPara_Click"));
            // cur_usb_dev_addr must read back as "12", the address the scale was started with.
            Assert.Equal(new object[] { 2, 1, 1, "12.34", "12" },
                Ui.Run(() => new object[] { fen.SelectedIndex, unit.SelectedIndex, key.SelectedIndex, wipe.Text, ClassGloalVar.cur_usb_dev_addr }));

            // The time text is sent as it stands, so the scale's log must show the same digits.
            ClassGloalVar.set_time_str = "240315143005";
            Assert.Equal(S(198), RunOp(MyTag.COMM_DATA_SYN_TIME));
            Assert.Contains("set time 240315143005", scale.Log);

            // Dispose waits until the old scale counts as unplugged, so Start can find the new
            // one.
            scale.Dispose();
            scale = Scale.Start("--drop", "5F:9");//a read the scale never answers, in English
            // With language_mode 1 the dialog text is matched in English. The finally puts 0 back
            // even when an assert fails, because the other tests compare texts with S(...).
            ClassGloalVar.language_mode = 1;
            try
            {
                // The click is posted and watched here rather than through RunClick, because
                // WaitEnd looks only for the language-0 words.
                Ui.Click(f, "btnReadSysPara_Click");
                FormCommState dlg = Ui.WaitForm<FormCommState>();
                Label state = Ui.Field<Label>(dlg, "label1");
                // Up to 60 s for the unanswered read to give up; the prefix match waits for the
                // final text, which is then compared whole.
                Assert.True(Ui.WaitFor(() => state.Text.StartsWith("CallBack System Para "), 60000));
                Assert.Equal("CallBack System Para Failure", Ui.Run(() => state.Text));
                // The dialog is closed from the test, and the wait on this_use_flag keeps the next
                // test from starting while the operation still counts as busy.
                Ui.Run(() => dlg.Close());
                Assert.True(Ui.WaitFor(() => !Comm.this_use_flag));
            }
            finally
            {
                ClassGloalVar.language_mode = 0;
            }
        }

        [Fact]
        public void Job18_LabelGoesToTheScaleAndComesBack()
        {
            scale = Scale.Start();
            DataGridView lab = f.dataGridLab;
            // lab_wid and lab_height are static and set directly. Rows 24 and 40 get text in
            // column 2, then everything is overwritten before the upload, so 58, 37 and both texts
            // must come back from the scale.
            Ui.Run(() => { ClassLabContent.lab_wid = 58; ClassLabContent.lab_height = 37; lab.Rows[24].Cells[2].Value = "品名"; lab.Rows[40].Cells[2].Value = "ABC"; });
            Assert.Equal(S(194), RunClick("btnDownLab_Click"));
            Ui.Run(() => { ClassLabContent.lab_wid = 40; ClassLabContent.lab_height = 30; lab.Rows[24].Cells[2].Value = "-"; lab.Rows[40].Cells[2].Value = "-"; });
            Assert.Equal(S(196), RunClick("btnUpLab_Click"));
            Assert.Equal(58, ClassLabContent.lab_wid);
            Assert.Equal(37, ClassLabContent.lab_height);
            Assert.Equal("品名", Ui.Run(() => lab.Rows[24].Cells[2].Value.ToString()));
            Assert.Equal("ABC", Ui.Run(() => lab.Rows[40].Cells[2].Value.ToString()));
        }

        [Fact]
        public void Job19_ProgramAndFontUpdatesAreAcknowledged()
        {
            scale = Scale.Start();
            // The buffer is a 16-byte head followed by 2500 body bytes. Only the first two head
            // bytes are set; the body gets i * 7 cut to a byte, so it is not all zeros.
            byte[] bin = new byte[16 + 2500];
            bin[0] = 61;
            bin[1] = 1;
            for (int i = 16; i < bin.Length; i++)
            {
                bin[i] = (byte)(i * 7);
            }
            string file = Path.Combine(Path.GetTempPath(), "asg61_test.bin");
            File.WriteAllBytes(file, bin);
            // update_prg_file_name is the path that the update operation reads.
            ClassGloalVar.update_prg_file_name = file;
            Assert.Equal(S(186), RunOp(MyTag.COMM_DATA_UPDATE_PRG));
            Assert.Contains("program update: end, 3 frames, checksum ok", scale.Log);

            // What 升级字库 does once the file is chosen: the file is in file_data.
            ClassGloalVar.file_data_len = 3000;
            // file_data_len gives how many bytes of file_data are sent; the values i * 3 wrap at
            // 256.
            for (int i = 0; i < 3000; i++)
            {
                ClassGloalVar.file_data[i] = (byte)(i * 3);
            }
            // The expected end text here is a literal, not an S(...) entry.
            Assert.Equal("升级字库完成", RunOp(MyTag.COMM_DATA_UPGRADE_FONT));
            Assert.Contains("font/QX update: end, 3 frames, checksum ok", scale.Log);//1024 + 1024 + 952 bytes
            File.Delete(file);
        }

        [Fact]
        public void StateDialogClosedBeforeTheScaleAnswersEndsItsThread()
        {
            // The scale leaves the parameter read unanswered, so the dialog's thread is still
            // waiting when btnOk closes the dialog.
            scale = Scale.Start("--drop", "5F:9");
            // The dialog is opened directly with the read-parameter code; the call is posted
            // because ShowDialog does not return until the dialog closes.
            Ui.Post(() => new FormCommState(f, MyTag.COMM_DATA_READ_PARA).ShowDialog());
            FormCommState dlg = Ui.WaitForm<FormCommState>();
            // The thread is taken before closing so that it can be joined after the form is gone.
            Thread t = Ui.Field<Thread>(dlg, "my_thread");
            Ui.Run(() => Ui.C<Button>(dlg, "btnOk").PerformClick());
            Assert.True(Ui.WaitClosed<FormCommState>());
            // Closing the dialog must stop its thread within 3 s instead of leaving it waiting for
            // the scale.
            Assert.True(t.Join(3000), "the dialog's thread runs on");
            Assert.True(Ui.WaitFor(() => !Comm.this_use_flag));
        }

        // PLU rows 1-3 as a user fills them in the grid; returns them.
        string[][] SetPlus()
        {
            // Each row uses a different entry of the language-0 mode list: 0, 1 and 2.
            string[] mode = ClassGloalVar.plu_mode_group[0];
            string[][] rows =
            {
                new[] { "1", "苹果", "0000101", "12.50", mode[0], "7", "0.015", "2000000000015", "1" },
                new[] { "2", "香蕉 Banana", "0000102", "3.50", mode[1], "30", "1.500", "2000000000022", "12" },
                new[] { "3", "Milk", "0000103", "8.00", mode[2], "0", "0.000", "6901234567892", "0" },
            };
            Ui.Run(() =>
            {
                DataTable dt = (DataTable)f.dataGridPlu.DataSource;
                // Rows are added until there are 3, each with the next number in its first column;
                // with one row present, rows 2 and 3 are added.
                while (dt.Rows.Count < 3)
                {
                    dt.Rows.Add(dt.Rows.Count + 1);
                }
                for (int r = 0; r < 3; r++)
                {
                    for (int c = 1; c < 9; c++)
                    {
                        // Cells are set through the grid, so the edits reach the bound table as a
                        // user's edits would; column 0 stays as it is.
                        f.dataGridPlu.Rows[r].Cells[c].Value = rows[r][c];
                    }
                }
            });
            return rows;
        }

        // Starts a USB operation as the buttons do (after their own dialogs) and returns its last state text.
        string RunOp(byte op)
        {
            // Posted because ShowDialog blocks until the dialog closes; WaitEnd then finds the
            // dialog and follows it.
            Ui.Post(() => new FormCommState(f, op).ShowDialog());
            return WaitEnd();
        }

        string RunClick(string handler)
        {
            // Ui.Click posts the handler with the form as sender and empty event args.
            Ui.Click(f, handler);
            return WaitEnd();
        }

        static string WaitEnd()
        {
            // Waits up to 15 s for the dialog to appear, up to 60 s for a final text, up to 30 s
            // for the dialog to close, and up to 15 s for the busy flag to clear.
            FormCommState dlg = Ui.WaitForm<FormCommState>();
            Assert.NotNull(dlg);
            Label state = Ui.Field<Label>(dlg, "label1");
            string text = "";
            Ui.WaitFor(() =>
            {
                text = state.Text;
                // A text counts as final when it contains one of three language-0 words, so this
                // matches nothing in language mode 1.
                return text.Contains("完成") || text.Contains("成功") || text.Contains("失败");
            }, 60000);
            Assert.True(Ui.WaitClosed<FormCommState>(), "still open at: " + text);
            // The last text seen goes into both messages, so a failed assert shows where the
            // operation stopped.
            Assert.True(Ui.WaitFor(() => !Comm.this_use_flag), "still busy at: " + text);
            return text;
        }

        // A ScaleDevice.exe process on a free loopback port, with the program's USB link pointed at it.
        sealed class Scale : IDisposable
        {
            readonly Process p;
            /// <summary>
            /// OutputDataReceived runs on another thread, so the builder is locked both where lines
            /// are appended and in Log.
            /// </summary>
            readonly StringBuilder log = new StringBuilder();

            Scale(Process process)
            {
                p = process;
            }

            public string Log
            {
                get { lock (log) { return log.ToString(); } }
            }

            public static Scale Start(params string[] args)
            {
                FormMain f = Ui.Main;
                // The mode handler is called only when the mode differs, so USB mode is not set
                // again when it is already active.
                if (ClassGloalVar.comm_mode != (int)Comm_In.USB_MODE)
                {
                    Ui.Call(f, "mniUsbComm_Click", f, null);
                }
                // A scale left from the last test must first count as unplugged, or the new one
                // could not be told apart from it.
                Assert.True(Ui.WaitFor(() => !ClassGloalVar.hid_plug_in_flag), "still connected to another scale");
                // Port 0 lets the system pick a free loopback port, and the listener is stopped at
                // once so ScaleDevice.exe can bind that port.
                TcpListener free = new TcpListener(IPAddress.Loopback, 0);
                free.Start();
                string address = "127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port;
                free.Stop();

                // The arguments give the USB address, set --tcp and --udp to none, and add the
                // test's own arguments.
                ProcessStartInfo psi = new ProcessStartInfo("mono");
                psi.Arguments = "ScaleDevice.exe --usb " + address + " --tcp none --udp none " + string.Join(" ", args);
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                // Standard output is read as UTF-8 under a UTF-8 locale, so the Chinese names in
                // the log compare equal to the test's strings.
                psi.StandardOutputEncoding = Encoding.UTF8;
                psi.EnvironmentVariables["LANG"] = "C.UTF-8";
                psi.WorkingDirectory = Path.GetDirectoryName(typeof(UsbJobsTests).Assembly.Location);
                // The Scale object exists before the process starts, so the output handler can
                // lock and append to its log.
                Scale s = new Scale(new Process());
                s.p.StartInfo = psi;
                s.p.OutputDataReceived += (o, e) => { lock (s.log) { s.log.AppendLine(e.Data); } };
                s.p.Start();
                // Reading the output can begin only after Start.
                s.p.BeginOutputReadLine();
                // The program is pointed at the port only after the process has started. The wait
                // then needs the device info read, the program idle and status text [1]; on
                // failure the message shows what the scale printed.
                SetUsbAddress(address);
                Assert.True(Ui.WaitFor(() => Comm.read_dev_info_sucess_flag && !Comm.this_use_flag
                    && Ui.Field<ToolStripStatusLabel>(f, "tssDevState").Text == ClassGloalVar.tssDevStateStr[0][1]), "no scale found: " + s.Log);
                return s;
            }

            public void Dispose()
            {
                // The process is killed only if it still runs, and WaitForExit makes sure it is
                // gone before the address is cleared.
                if (!p.HasExited)
                {
                    p.Kill();
                    p.WaitForExit();
                }
                // Clearing the address is what the program sees as an unplug; the wait below lets
                // hid_plug_in_flag drop.
                SetUsbAddress(null);
                Ui.WaitFor(() => !ClassGloalVar.hid_plug_in_flag);
                if (Comm.this_use_flag)
                {
                    // unplugged while the program was finding the scale: that operation waits for the next plug-in;
                    // the user ends it by switching the mode, as the tests after this one need
                    FormMain f = Ui.Main;
                    Ui.Call(f, "mniEthComm_Click", f, null);
                    Ui.WaitFor(() => !Comm.this_use_flag);
                    Ui.Call(f, "mniUsbComm_Click", f, null);
                }
            }

            // Points the program's USB link at this scale, as its UsbScaleAddress setting does at start.
            static void SetUsbAddress(string address)
            {
                // usb is a private field of FormMain, and scale_address is a private field of its
                // type; both are reached by reflection, and null clears the address.
                object usb = Ui.Field<object>(Ui.Main, "usb");
                usb.GetType().GetField("scale_address", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(usb, address);
            }
        }
    }
}
