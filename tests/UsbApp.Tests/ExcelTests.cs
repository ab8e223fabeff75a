/*
 * Tests the Excel export and import of the PLU table through FormMain. The round-trip test exports
 * PluTab to an xlsx and checks the sheet with ClosedXML. It then changes one price in the file,
 * imports it back and expects only that field to change. The other test imports a workbook with no
 * "PLU" sheet and expects message 216 with PluTab unchanged. AnswerFileDialog uses Find to walk
 * the file dialog's control tree for the name box and the Save/Open button.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ClosedXML.Excel;
using UsbApp;
using Xunit;

namespace UsbApp.Tests
{
    // Job 10: 导出 / 导入, the PLU grid to an Excel workbook and back.
    public class ExcelTests
    {
        static string[] PluRows()
        {
            // Each row becomes its fields joined with '|', in ID order, so whole tables can be
            // compared as string arrays.
            DataTable t = ClassDataRecord.GetTabel("select * from db.PluTab Order by ID", "PluTab");
            return t.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray)).ToArray();
        }

        static T Find<T>(Control c, Func<T, bool> match) where T : Control
        {
            // Depth-first search that can return c itself. It returns the first match in control
            // order, or null.
            if (c is T && match((T)c)) return (T)c;
            return c.Controls.Cast<Control>().Select(k => Find(k, match)).FirstOrDefault(k => k != null);
        }

        // Types the path into the file dialog the click opened and presses Save / Open.
        static void AnswerFileDialog(string path)
        {
            // The file dialog is taken to be the next form that opens other than the main form.
            Form d = Ui.WaitForm<Form>(except: Ui.Main);
            Assert.NotNull(d);
            Ui.Run(() =>
            {
                // The editable drop-down combo box is the file-name box.
                Find<ComboBox>(d, c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                Find<Button>(d, b => b.Text == "Save" || b.Text == "Open").PerformClick();
            });
        }

        static void RunPluJob(FormMain f, string handler, string path)
        {
            Ui.Click(f, handler);
            AnswerFileDialog(path);
            // The job must show FormCommState and then close it; both are awaited.
            Assert.NotNull(Ui.WaitForm<FormCommState>());
            Assert.True(Ui.WaitClosed<FormCommState>());
        }

        [Fact]
        public void ExportThenImport_GivesTheSameRowsWithTheEditedPrice()
        {
            FormMain f = Ui.Main;
            string path = Path.Combine(Path.GetTempPath(), "usbapp-plu.xlsx");
            // The file is deleted first so that the export starts with no file at the path.
            File.Delete(path);
            string[] before = PluRows();

            RunPluJob(f, "btnExportPlu_Click", path);
            using (var wb = new XLWorkbook(path))
            {
                IXLWorksheet ws = wb.Worksheet("PLU");
                // The last used row is the header plus one row for each PLU.
                Assert.Equal(before.Length + 1, ws.LastRowUsed().RowNumber());
                Assert.Equal(Ui.Run(() => f.dataGridPlu.Columns[1].HeaderText), ws.Cell(1, 2).GetString());
                // Column 8 holds the row's eighth PluTab field. It must be stored as text of 13
                // characters.
                Assert.Equal(XLDataType.Text, ws.Cell(2, 8).DataType);
                Assert.Equal(before[0].Split('|')[7], ws.Cell(2, 8).GetString());
                Assert.Equal(13, ws.Cell(2, 8).GetString().Length);
                ws.Cell(3, 4).Value = 12.5;   // the price of the second row, typed as a number
                wb.Save();
            }

            RunPluJob(f, "btnImportPlu_Click", path);
            string[] second = before[1].Split('|');
            // The price typed as the number 12.5 must be imported as "12.50". All other fields
            // stay as exported.
            second[3] = "12.50";
            before[1] = string.Join("|", second);
            Assert.Equal(before, PluRows());
            Assert.Equal("12.50", Ui.Run(() => f.dataGridPlu.Rows[1].Cells[3].Value));
        }

        [Fact]
        public void Import_OfAWorkbookWithoutPluSheet_ShowsString216()
        {
            FormMain f = Ui.Main;
            string path = Path.Combine(Path.GetTempPath(), "usbapp-nosheet.xlsx");
            using (var wb = new XLWorkbook())
            {
                // The only sheet is named "Goods". A cell containing "PLU" does not count as the
                // PLU sheet.
                wb.Worksheets.Add("Goods").Cell(1, 1).Value = "PLU";
                wb.SaveAs(path);
            }
            string[] before = PluRows();

            Ui.Click(f, "btnImportPlu_Click");
            AnswerFileDialog(path);
            Form box = null;
            // Waits for a visible form whose type is named MessageBoxForm.
            Assert.True(Ui.WaitFor(() => (box = Application.OpenForms.Cast<Form>()
                .FirstOrDefault(x => x.Visible && x.GetType().Name == "MessageBoxForm")) != null));
            // The message text is read from the private msgbox_text field by reflection.
            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][216], text.GetValue(box));
            Ui.Run(() => box.Close());
            // A rejected import must leave PluTab unchanged.
            Assert.Equal(before, PluRows());
        }
    }
}
