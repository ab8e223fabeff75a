/*
 * Runs the program's Ethernet scale jobs end to end against two ScaleDevice.exe processes started
 * under mono on loopback addresses. xUnit builds a new instance for each test, so the constructor
 * and Dispose run around every test. The constructor writes a sales file, starts both scales,
 * switches FormMain to Ethernet mode and waits until the search lists both. Most tests fill a
 * FormMain grid, write it to both scales by ticking rows in FormEthCommState, blank the grid, read
 * it back from one scale through FormSelectIp, and compare. Finish is the shared wait: it polls
 * the static connection list until every client thread has stopped, then closes the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using UsbApp;
using Xunit;

namespace UsbApp.Tests
{
    // The scale jobs in Ethernet mode (jobs 5, 8, 9, 11, 13, 15, 16, 18): two scale stand-ins on loopback addresses,
    // found by the search, written through FormEthCommState and read back through FormSelectIp.
    public class EthernetJobsTests : IDisposable
    {
        /// <summary>
        /// The scale at IpA is started with device address 2 and the one at IpB with address 3. The
        /// search test checks that the 3 comes back as IpB's str_dev_id.
        /// </summary>
        const string IpA = "127.0.0.2", IpB = "127.0.0.3";
        /// <summary>
        /// Index 0 is the IpA scale and index 1 the IpB scale. The split-reply test replaces index
        /// 0, so Dispose kills whichever process is current.
        /// </summary>
        readonly List<Process> scales = new List<Process>();
        readonly FormMain f;

        public EthernetJobsTests()
        {
            f = Ui.Main;
            // The grid's row count is used as the PLU number of the second sale record, so the
            // sale-record test can match it against the grid's last row.
            int last = Ui.Run(() => f.dataGridPlu.RowCount);//a record of the grid's last PLU
            // The first record gives the 15.43 total the sale-record test expects, and the second
            // refers to PLU `last`. Only the IpB scale is given this file.
            File.WriteAllText("eth_sales.txt", "2024-03-15 14:30:05,1,0,1.234,12.50,15.43\n2024-03-15 14:31:10," + last + ",1,0.000,3.00,6.00,0.00,0.00,R\n");
            // Each StartScale call returns only once that scale is listening. Both scales
            // therefore exist before the search below runs.
            scales.Add(StartScale(IpA, 2, ""));
            scales.Add(StartScale(IpB, 3, "--records eth_sales.txt"));
            // The Ethernet menu handler runs only after both scales are up, so the search that the
            // next assertion waits on can see them.
            Ui.Call(f, "mniEthComm_Click", f, null);
            Assert.True(Ui.WaitFor(() => Dev(IpA) != null && Dev(IpB) != null), "both scales found by the search");
        }

        public void Dispose()
        {
            // The program is put back in USB mode before the scale processes are killed.
            Ui.Call(f, "mniUsbComm_Click", f, null);
            foreach (Process p in scales)
            {
                p.Kill();
            }
        }

        static Process StartScale(string ip, int addr, string more)
        {
            // Each scale gets its own loopback address with TCP port 4001 and UDP port 6000.
            // UseShellExecute must be false for standard output to be redirected.
            Process p = Process.Start(new ProcessStartInfo("mono", "ScaleDevice.exe --usb none --tcp " + ip + ":4001 --udp " + ip + ":6000 --addr " + addr + " " + more)
            { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks on the scale's output until it prints the line containing "udp: and on". If
            // the process ends first, ReadLine returns null and the call throws, failing the test.
            // The output stays redirected, and the update test reads more lines from it later.
            while (!p.StandardOutput.ReadLine().Contains("udp: and on"))//listening on all its ports
            {
            }
            return p;
        }

        static NetDevInfo Dev(string ip)
        {
            // Returns the first listed device whose str_ip equals ip, skipping null entries. It
            // returns null while the search has not yet found that address.
            return ClassSearchNet.myNetDevList.ToArray().FirstOrDefault(d => d != null && d.str_ip == ip);
        }


        static void AnswerPluNum(int n)
        {
            // Waits for the dialog asking how many PLUs, types n and presses OK. The PLU write and
            // read jobs both ask this before the next dialog opens.
            FormPluNum d = Ui.WaitForm<FormPluNum>();
            Ui.Run(() => { Ui.C<TextBox>(d, "txtPluNum").Text = n.ToString(); Ui.C<Button>(d, "btnOk").PerformClick(); });
        }

        // Waits until every connection the status dialog started has ended, and returns each row's last state.
        static string[] Finish(FormEthCommState st, int count)
        {
            DataGridView g = Ui.C<DataGridView>(st, "dgViewTcpState");
            // Done only when the connection list holds exactly `count` clients and every client
            // thread has stopped. The wait gives up after 60 seconds.
            bool ended = Ui.WaitFor(() => FormEthCommState.TcpClientMangerList.Count == count
                && FormEthCommState.TcpClientMangerList.Cast<ClassMyTcpClient>().All(c => c.MyTcpClientThread.ThreadState == System.Threading.ThreadState.Stopped), 60000);
            // Column 5 holds each row's state text. It is read before the assertion so a timeout
            // message shows every row's state and the client count.
            string[] state = Ui.Run(() => g.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[5].Value)).ToArray());
            Assert.True(ended, string.Join(" | ", state) + " " + FormEthCommState.TcpClientMangerList.Count);
            Ui.Run(() => st.Close());
            // If the dialog does not close, the failure message lists every open form's type and
            // title.
            Assert.True(Ui.WaitClosed<FormEthCommState>(), string.Join(",", Ui.Run(() => Application.OpenForms.Cast<Form>().Select(x => x.GetType().Name + ":" + x.Text).ToArray())));
            return state;
        }

        // 写入秤内: ticks both scales in the status dialog and presses its OK, as the user does.
        void WriteToBoth(string handler, Action answer = null)
        {
            // Both scales are ticked, so Finish waits for two connections.
            RunOnScales(handler, answer, IpA, IpB);
        }

        string[] RunOnScales(string handler, Action answer, params string[] ips)
        {
            // Clicks the main-form job, answers any question it asks first, then ticks only the
            // given addresses in the status dialog.
            Ui.Click(f, handler);
            answer?.Invoke();
            return TickAndRun(ips);
        }

        static string[] TickAndRun(params string[] ips)
        {
            FormEthCommState st = Ui.WaitForm<FormEthCommState>();
            DataGridView g = Ui.C<DataGridView>(st, "dgViewTcpState");
            Ui.Run(() =>
            {
                foreach (DataGridViewRow r in g.Rows)
                {
                    // Column 2 of the status grid holds the scale's address. Column 0 is the tick,
                    // set as the text "True" or "False".
                    string ip = Convert.ToString(r.Cells[2].Value);
                    r.Cells[0].Value = ips.Contains(ip) ? "True" : "False";
                }
                Ui.C<Button>(st, "btnOk").PerformClick();
            });
            // Waits for as many finished connections as addresses were ticked.
            string[] state = Finish(st, ips.Length);
            foreach (string s in state)
            {
                // A job passes only if no row's final state contains 失败.
                Assert.DoesNotContain("失败", s);
            }
            return state;
        }

        // 从秤读取: picks one scale in FormSelectIp.
        void ReadFrom(string ip, string handler, Action answer = null)
        {
            Ui.Click(f, handler);
            answer?.Invoke();
            FormSelectIp sel = Ui.WaitForm<FormSelectIp>();
            DataGridView g = Ui.C<DataGridView>(sel, "dgViewDev");
            Ui.Run(() =>
            {
                foreach (DataGridViewRow r in g.Rows)
                {
                    // Exactly the row whose address equals ip is ticked, so one connection is
                    // expected below.
                    r.Cells[0].Value = Convert.ToString(r.Cells[2].Value) == ip;
                }
                Ui.C<Button>(sel, "btnOk").PerformClick();
            });
            string[] state = Finish(Ui.WaitForm<FormEthCommState>(), 1);
            Assert.DoesNotContain("失败", state[0]);
        }

        [Fact]
        public void Search_CountsTheScalesListsThemAndRunsTheSearchTool()
        {
            ToolStripStatusLabel count = Ui.Field<ToolStripStatusLabel>(f, "tssNetDevCount");
            // Waits until the status label shows the count note text followed by the current
            // net_dev_count.
            Assert.True(Ui.WaitFor(() => count.Text.Contains(ClassGloalVar.language_str_group[0][MyTag.NET_DEV_COUNT_NOTE] + ClassSearchNet.net_dev_count)));
            Assert.Equal(ClassSearchNet.myNetDevList.Count, ClassSearchNet.net_dev_count);
            Assert.Equal("3", Dev(IpB).str_dev_id);

            // Clicking the count label opens the device list. The test checks that some cell in it
            // holds IpB's address.
            Ui.Click(f, "tssNetDevCount_Click");
            FormViewNetDevINfo view = Ui.WaitForm<FormViewNetDevINfo>();
            DataGridView g = view.Controls.OfType<DataGridView>().First();
            Assert.True(Ui.Run(() => g.Rows.Cast<DataGridViewRow>().Any(r => r.Cells.Cast<DataGridViewCell>().Any(c => Convert.ToString(c.Value) == IpB))));
            Ui.Run(() => view.Close());

            // Runs the search a second time while both scales are already listed, and expects no
            // error to be recorded.
            Ui.Call(f, "mniSearchNetDev_Click", f, null);
            Assert.Empty(Ui.Errors);
        }

        [Fact]
        public void Plu_WrittenToBothScalesReadsBackWithChineseNames()
        {
            string[] names = { "苹果", "香蕉", "梨" };
            // The first three rows get Chinese names, so the round trip covers multi-byte text.
            Ui.Run(() => { for (int i = 0; i < 3; i++) f.dataGridPlu.Rows[i].Cells[1].Value = names[i]; });
            WriteToBoth("btnPluDown_Click", () => AnswerPluNum(100));//more than the grid holds: the rows there are sent

            // The names are overwritten with "x" so that a read which changed nothing fails the
            // comparison below.
            Ui.Run(() => { for (int i = 0; i < 3; i++) f.dataGridPlu.Rows[i].Cells[1].Value = "x"; });
            ReadFrom(IpB, "btnPluRead_Click", () => AnswerPluNum(20));//past the last PLU the scale has: the rows read are kept
            Assert.Equal(names, Ui.Run(() => Enumerable.Range(0, 3).Select(i => Convert.ToString(f.dataGridPlu.Rows[i].Cells[1].Value)).ToArray()));
            // ID 3 is the third row, so reading back must also store the name in PluTab.
            Assert.Equal("梨", ClassDataRecord.GetTabel("select * from db.PluTab where ID=3", "PluTab").Rows[0]["PluName"].ToString());
        }

        [Fact]
        public void ShortKeys_AllPagesWrittenAndReadBack()
        {
            // The rows are spread from the first to the last key. Each value is k % 9 + 2, so for
            // example row 187 gets 187 % 9 + 2 = 9.
            int[] keys = { 0, 1, 40, 100, 187 };
            Ui.Run(() => { foreach (int k in keys) f.dataGridKey.Rows[k].Cells[1].Value = (k % 9 + 2).ToString(); });
            WriteToBoth("btnDownShortKey_Click");

            // Every tested key is reset to 1 so that only the read can restore the written values.
            Ui.Run(() => { foreach (int k in keys) f.dataGridKey.Rows[k].Cells[1].Value = "1"; });
            ReadFrom(IpA, "btnReadShortKey_Click");
            Assert.Equal(keys.Select(k => (k % 9 + 2).ToString()), Ui.Run(() => keys.Select(k => Convert.ToString(f.dataGridKey.Rows[k].Cells[1].Value)).ToArray()));
        }

        [Fact]
        public void Receipt_TextsWrittenAndReadBack()
        {
            // Row 3 mixes Chinese and ASCII text.
            Ui.Run(() => { f.dataGridPaper.Rows[0].Cells[1].Value = "欢迎光临"; f.dataGridPaper.Rows[3].Cells[1].Value = "谢谢Thanks"; });
            WriteToBoth("btnDownpaper_Click");

            Ui.Run(() => { f.dataGridPaper.Rows[0].Cells[1].Value = ""; f.dataGridPaper.Rows[3].Cells[1].Value = ""; });
            // The receipt read goes straight to the status dialog, so it is run like a write but
            // with only IpB ticked.
            RunOnScales("btnReadPaper_Click", null, IpB);
            Assert.Equal("欢迎光临", Ui.Run(() => Convert.ToString(f.dataGridPaper.Rows[0].Cells[1].Value)));
            Assert.Equal("谢谢Thanks", Ui.Run(() => Convert.ToString(f.dataGridPaper.Rows[3].Cells[1].Value)));
        }

        [Fact]
        public void SystemParameters_WrittenReadBackAndTimeSent()
        {
            // The wipe range is left empty to check how an empty value is sent.
            Ui.Run(() => { f.cboLockPrice.SelectedIndex = 2; f.cboWipeZero.SelectedIndex = 1; f.textWipeRange.Text = ""; });
            WriteToBoth("btnDownSysPara_Click");

            Ui.Run(() => { f.cboLockPrice.SelectedIndex = 0; f.cboWipeZero.SelectedIndex = 0; f.textWipeRange.Text = "5.00"; });
            ReadFrom(IpA, "btnReadSysPara_Click");
            Assert.Equal(2, Ui.Run(() => f.cboLockPrice.SelectedIndex));
            Assert.Equal(1, Ui.Run(() => f.cboWipeZero.SelectedIndex));
            Assert.Equal("0.00", Ui.Run(() => f.textWipeRange.Text));//an empty wipe range is sent as none

            // Time sync first opens FormSynTime. Its OK must be pressed before the status dialog
            // appears.
            WriteToBoth("btnSynTime_Click", () =>
            {
                FormSynTime t = Ui.WaitForm<FormSynTime>();
                Ui.Run(() => Ui.C<Button>(t, "btnOk").PerformClick());
            });
            // The first eight characters of the time sent must match the current year, month, day
            // and hour.
            Assert.Equal(DateTime.Now.ToString("yyMMddHH"), ClassGloalVar.set_time_str.Substring(0, 8));
        }

        [Fact]
        public void RepliesSplitOverTwoReadsAreTakenWhole()
        {
            // The IpA scale is restarted with "--split 3". The system-parameter read must still
            // succeed with no failed state.
            scales[0].Kill();
            scales[0].WaitForExit();
            scales[0] = StartScale(IpA, 2, "--split 3");
            ReadFrom(IpA, "btnReadSysPara_Click");
        }

        [Fact]
        public void SaleRecords_ReadIntoTheGridAndTable()
        {
            // Counts rows before the read, because SaleRecordTab may already hold records from
            // other tests.
            int before = ClassDataRecord.GetTabel("select * from db.SaleRecordTab", "SaleRecordTab").Rows.Count;
            ReadFrom(IpB, "btnReadSaleData_Click");
            System.Data.DataTable t = ClassDataRecord.GetTabel("select * from db.SaleRecordTab", "SaleRecordTab");
            // The two records in eth_sales.txt are added.
            Assert.Equal(before + 2, t.Rows.Count);
            Assert.Equal("15.43", t.Rows[before]["TotalPrice"].ToString());
            // DevNo is the IpB scale's address, 3.
            Assert.Equal("3", t.Rows[before]["DevNo"].ToString());
            // The second record names PLU `last`, so its stored name must be the grid's last row's
            // name.
            Assert.Equal(Ui.Run(() => f.dataGridPlu.Rows[f.dataGridPlu.RowCount - 1].Cells[1].Value), t.Rows[before + 1]["PluName"]);

            ReadFrom(IpB, "btnReadSaleData_Click");//the scale has wiped its records: none more are saved
            Assert.Equal(before + 2, ClassDataRecord.GetTabel("select * from db.SaleRecordTab", "SaleRecordTab").Rows.Count);
        }

        [Fact]
        public void ProgramAndFontUpdates_EveryFrameAcknowledgedByBothScales()
        {
            // what 收银秤程序升级 and 升级字库 load once the file is chosen: factory id 61, hardware id 1, then the data
            ClassGloalVar.file_check_sum_val = 0;
            ClassGloalVar.file_data_len = 2500;
            for (int i = 0; i < 2500; i++)
            {
                ClassGloalVar.file_data[i] = (byte)(i == 0 ? 61 : i == 1 ? 1 : i * 7);
                ClassGloalVar.file_check_sum_val += ClassGloalVar.file_data[i];
            }
            // ShowDialog blocks, so it is posted rather than run; TickAndRun then finds the dialog
            // and ticks both scales.
            Ui.Post(() => new FormEthCommState(f, MyTag.COMM_DATA_UPDATE_PRG).ShowDialog());
            // Every row must end with string 186 of language group 0.
            Assert.All(TickAndRun(IpA, IpB), s => Assert.Equal(ClassGloalVar.language_str_group[0][186], s));

            Ui.Post(() => new FormEthCommState(f, MyTag.COMM_DATA_UPGRADE_FONT).ShowDialog());
            Assert.All(TickAndRun(IpA, IpB), s => Assert.Equal("升级字库完成", s));
            foreach (Process p in scales)
            {
                string line;
                // Reads each scale's output until its update-end line. Lines printed earlier, such
                // as the listening line, were already consumed.
                while (!(line = p.StandardOutput.ReadLine()).Contains("font/QX update: end"))
                {
                }
                Assert.EndsWith("end, 3 frames, checksum ok", line);//1024 + 1024 + 452 bytes
            }
        }

        [Fact]
        public void Label_WrittenAndReadBackIntoTheDesigner()
        {
            // Keeps a reference to item 24 to check that reading back also updates the shared
            // label item, not only the grid.
            ClassLabContent name = ClassGloalVar.grpCalssLabContent[24];
            // Sets the label to 58 x 37, and the text in column 2 of row 24 to "品名X".
            Ui.Run(() => { ClassLabContent.lab_wid = 58; ClassLabContent.lab_height = 37; f.dataGridLab.Rows[24].Cells[2].Value = "品名X"; });
            WriteToBoth("btnDownLab_Click");

            // Changes the width and clears the text so the read must restore both. The height is
            // left as is.
            Ui.Run(() => { ClassLabContent.lab_wid = 40; f.dataGridLab.Rows[24].Cells[2].Value = ""; });
            ReadFrom(IpA, "btnUpLab_Click");
            Assert.Equal(58, ClassLabContent.lab_wid);
            Assert.Equal(37, ClassLabContent.lab_height);
            Assert.Equal("品名X", Ui.Run(() => Convert.ToString(f.dataGridLab.Rows[24].Cells[2].Value)));
            Assert.Equal("品名X", name.str_content);
        }
    }
}
