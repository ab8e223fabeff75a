/*
 * Tests label design. Saving, creating and reopening a .lab file must bring back the same layout.
 * A font index must survive the conversion to a font number and back. The hit test must match
 * where an item is drawn. Layout gives the layout as one string: width x height, then for each
 * item either nothing or its index, font, X, Y and Height. Two layouts are equal only if the same
 * items are shown in the same places.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UsbApp;
using Xunit;

namespace UsbApp.Tests
{
    // Job 17: label design.
    public class LabelDesignTests
    {
        static string Layout()
        {
            // Hidden items give empty strings but still add a separator, so each visible item
            // stays at its own index.
            return Ui.Run(() => ClassLabContent.lab_wid + "x" + ClassLabContent.lab_height + ";" + string.Join(";",
                ClassGloalVar.grpCalssLabContent.Select((c, i) => c.disp_flag ? i + ":" + c.Font_index + "," + c.X_pos + "," + c.Y_pos + "," + c.Height : "")));
        }

        // Types the path into the file dialog the program opened and presses its Save/Open button.
        static void AnswerFileDialog(FormMain f, string path)
        {
            Form dlg = Ui.WaitForm<Form>(except: f);
            Ui.Run(() =>
            {
                // Only combo boxes whose exact type is ComboBox are considered, and the last one
                // is taken as the file-name box. The dialog's AcceptButton then saves or opens.
                dlg.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = path;
                ((Button)dlg.AcceptButton).PerformClick();
            });
            Assert.True(Ui.WaitFor(() => !dlg.Visible));
        }

        [Fact]
        public void LabFile_SaveAsThenNewThenOpenGivesBackTheSameLayout()
        {
            FormMain f = Ui.Main;
            string path = Path.Combine(Path.GetTempPath(), "usbapp-test.lab"), empty = Path.Combine(Path.GetTempPath(), "usbapp-test-new.lab");
            File.Delete(path);
            File.Delete(empty);   // the save dialogs would ask before overwriting
            Ui.Run(() =>
            {
                // Sets a 50 x 35 label and hides all items except 0, 23 and 40, each with its own
                // font and position. Item 23 also has a height.
                ClassLabContent.lab_wid = 50;
                ClassLabContent.lab_height = 35;
                foreach (ClassLabContent c in ClassGloalVar.grpCalssLabContent) c.disp_flag = false;
                ClassLabContent name = ClassGloalVar.grpCalssLabContent[0], code = ClassGloalVar.grpCalssLabContent[23], text = ClassGloalVar.grpCalssLabContent[40];
                name.disp_flag = true; name.Font_index = 6; name.X_pos = 16; name.Y_pos = 8;
                code.disp_flag = true; code.Font_index = 1; code.Height = 36; code.X_pos = 24; code.Y_pos = 160;
                text.disp_flag = true; text.Font_index = 1; text.X_pos = 200; text.Y_pos = 80;
            });
            string saved = Layout();

            Ui.Click(f, "btnSaveAsLab_Click");
            AnswerFileDialog(f, path);
            // Waits until the saved file exists and is 366 bytes long.
            Assert.True(Ui.WaitFor(() => File.Exists(path) && new FileInfo(path).Length == 366));

            Ui.Click(f, "btnNewLab_Click");
            // New asks for a file name too. Afterwards every item must be hidden.
            AnswerFileDialog(f, empty);
            Assert.True(Ui.WaitFor(() => ClassGloalVar.grpCalssLabContent.All(c => !c.disp_flag)));

            Ui.Click(f, "btnOpenLab_Click");
            AnswerFileDialog(f, path);
            // Item 40 becoming visible is the sign that the open has finished.
            Assert.True(Ui.WaitFor(() => ClassGloalVar.grpCalssLabContent[40].disp_flag));
            Assert.Equal(saved, Layout());
            // Opening also ticks column 0 of row 23 in the label grid.
            Assert.Equal(true, Ui.Run(() => f.dataGridLab.Rows[23].Cells[0].Value));

            File.AppendAllText(path, new string('0', 100));//a file longer than 422 bytes opens the same
            // All items are hidden again, so waiting on item 40 tells the second open apart from
            // the first.
            Ui.Run(() => { foreach (ClassLabContent c in ClassGloalVar.grpCalssLabContent) c.disp_flag = false; });
            Ui.Click(f, "btnOpenLab_Click");
            AnswerFileDialog(f, path);
            Assert.True(Ui.WaitFor(() => ClassGloalVar.grpCalssLabContent[40].disp_flag));
            Assert.Equal(saved, Layout());
        }

        [Fact]
        public void FontNumberRoundTripsAndBadNumbersLeaveAValidFont()
        {
            for (int f = 0; f < ClassGloalVar.char_font_str.Length; f++)
            {
                var item = new ClassLabContent(30) { Font_index = f };
                // Every font index must map to a number from 1 to 99 and back to the same index.
                byte n = item.CalNumFormFontInfo();
                Assert.InRange(n, 1, 99);
                var back = new ClassLabContent(30);
                back.ClaFontInfoFormNum(n);
                Assert.Equal(f, back.Font_index);
            }
            var text = new ClassLabContent(30);
            // Negative, zero and out-of-table numbers must still leave a font index inside
            // char_font_str.
            foreach (int bad in new[] { -528, 0, 9, 99 })
            {
                text.ClaFontInfoFormNum(bad);
                Assert.InRange(text.Font_index, 0, ClassGloalVar.char_font_str.Length - 1);
            }
            var code = new ClassLabContent(23) { Font_index = -1 };   // cboCodeSet with nothing selected
            Assert.InRange(code.CalNumFormFontInfo(), 1, 99);
        }

        [Fact]
        public void HitTestFindsOnlyVisibleItemsWhereTheyAreDrawn()
        {
            // "ABC" in 12*24 at (2 mm, 1 mm): 36 x 24 dots from the ruler corner (24, 24)
            var item = new ClassLabContent(40) { str_content = "ABC", Font_index = 2, X_pos = 16, Y_pos = 8 };
            // The point (30, 20) is inside the 36 x 24 box, offset by the ruler corner (24, 24)
            // and the position (16, 8).
            var inside = new Point(24 + 16 + 30, 24 + 8 + 20);
            // An item that is not shown is never hit.
            Assert.False(item.CheckSelectLabIndex(inside));
            item.disp_flag = true;
            Assert.True(item.CheckSelectLabIndex(inside));

            item.angle = 90;   // now 24 wide and 36 tall
            // The point is 30 dots across, beyond the 24-dot width. The point 20 across and 30
            // down is inside.
            Assert.False(item.CheckSelectLabIndex(inside));
            Assert.True(item.CheckSelectLabIndex(new Point(24 + 16 + 20, 24 + 8 + 30)));

            using (var bmp = new Bitmap(200, 200))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                // Draws the item on white. Every pixel with red below 128 must lie in the hit
                // area, and more than 20 such pixels must be drawn.
                item.DrawLabContent(g);
                int drawn = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).R < 128)
                        {
                            drawn++;
                            Assert.True(item.CheckSelectLabIndex(new Point(x, y)), "drawn outside the hit area at " + x + "," + y);
                        }
                Assert.True(drawn > 20);
            }
        }
    }
}
