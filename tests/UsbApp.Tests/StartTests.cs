/*
 * Checks the program's start, its language switch and its communication-mode switch on the one
 * main window that all tests share through Ui.Main. Controls are read through reflection on the UI
 * thread, and each stored choice is checked by querying its database table directly.
 */
using System.Data;
using System.Windows.Forms;
using UsbApp;
using Xunit;

namespace UsbApp.Tests
{
    // Jobs 1-3: start, language, communication mode.
    public class StartTests
    {
        /// <summary>
        /// Looks up a caption by language index and string index in the global string table; an
        /// index past either array throws.
        /// </summary>
        static string Str(int lang, int index) { return ClassGloalVar.language_str_group[lang][index]; }

        [Fact]
        public void Start_OpensAllTabsWithThePluGridFromTheDatabase()
        {
            FormMain f = Ui.Main;
            Assert.Equal(9, Ui.Field<TabControl>(f, "tabControl").TabCount);
            int rows = ClassDataRecord.GetTabel("select * from db.PluTab", "PluTab").Rows.Count;
            Assert.True(rows > 0);
            // The grid may show an extra empty add-row line when AllowUserToAddRows is on, so one
            // is subtracted in that case; for example, 5 table rows plus the add-row give 6 grid
            // rows, minus 1 gives 5.
            Assert.Equal(rows, Ui.Run(() => f.dataGridPlu.Rows.Count - (f.dataGridPlu.AllowUserToAddRows ? 1 : 0)));
            Assert.True(ClassGloalVar.main_frm_load_finish_flag);
            // WaitForm returns null once its 500 ms run out, so this holds only if no visible form
            // other than the main window opened.
            Assert.Null(Ui.WaitForm<Form>(500, except: f));
        }

        [Fact]
        public void Language_SwitchesEveryCaptionAndIsStored()
        {
            FormMain f = Ui.Main;
            // Ui.Call runs the handler on the UI thread and waits for it, so the captions and the
            // stored flag can be checked right after it.
            Ui.Call(f, "mniEn_Click", f, null);
            Assert.Equal(Str(1, 13), Ui.Field<TabPage>(f, "tabPlu").Text);
            Assert.Equal(Str(1, MyTag.ToolbarS_COMM_MODE), Ui.Field<ToolStripMenuItem>(f, "mniCommMode").Text);
            // Row 0 of LanguageTab holds the stored choice: "1" after mniEn_Click and "0" after
            // mniCh_Click below.
            Assert.Equal("1", ClassDataRecord.GetTabel("select * from db.LanguageTab", "LanguageTab").Rows[0]["Flag"].ToString());

            // Switching back leaves language 0 for the tests that follow, because they share the
            // window and the globals.
            Ui.Call(f, "mniCh_Click", f, null);
            Assert.Equal(Str(0, 13), Ui.Field<TabPage>(f, "tabPlu").Text);
            Assert.Equal(Str(0, 8), Ui.Run(() => f.Text));
            Assert.Equal("0", ClassDataRecord.GetTabel("select * from db.LanguageTab", "LanguageTab").Rows[0]["Flag"].ToString());
        }

        [Fact]
        public void CommMode_SwitchesTheModeAndStatusBarAndIsStored()
        {
            FormMain f = Ui.Main;
            ToolStripStatusLabel state = Ui.Field<ToolStripStatusLabel>(f, "tssDevState");
            Ui.Call(f, "mniEthComm_Click", f, null);
            Assert.Equal(1, ClassGloalVar.comm_mode);
            // The status text is polled because it may change only after the handler returns.
            Assert.True(Ui.WaitFor(() => state.Text == ClassGloalVar.tssDevStateStr[0][2]));
            Assert.Equal("1", ClassDataRecord.GetTabel("select * from db.CommModeTab", "CommModeTab").Rows[0]["CommMode"].ToString());

            // Switching back to mode 0 leaves the program in the mode that the USB tests start
            // from.
            Ui.Call(f, "mniUsbComm_Click", f, null);
            Assert.Equal(0, ClassGloalVar.comm_mode);
            Assert.True(Ui.WaitFor(() => state.Text != ClassGloalVar.tssDevStateStr[0][2]));
            Assert.Equal("0", ClassDataRecord.GetTabel("select * from db.CommModeTab", "CommModeTab").Rows[0]["CommMode"].ToString());
        }
    }
}
