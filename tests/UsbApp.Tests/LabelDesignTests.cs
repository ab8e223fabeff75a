using System.Drawing;
using UsbApp;
using Xunit;

namespace UsbApp.Tests
{
    public class LabelDesignTests
    {
        [Fact]
        public void FontNumberRoundTripsAndBadNumbersLeaveAValidFont()
        {
            for (int f = 0; f < ClassGloalVar.char_font_str.Length; f++)
            {
                var item = new ClassLabContent(30) { Font_index = f };
                byte n = item.CalNumFormFontInfo();
                Assert.InRange(n, 1, 99);
                var back = new ClassLabContent(30);
                back.ClaFontInfoFormNum(n);
                Assert.Equal(f, back.Font_index);
            }
            var text = new ClassLabContent(30);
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
            var inside = new Point(24 + 16 + 30, 24 + 8 + 20);
            Assert.False(item.CheckSelectLabIndex(inside));
            item.disp_flag = true;
            Assert.True(item.CheckSelectLabIndex(inside));

            item.angle = 90;   // now 24 wide and 36 tall
            Assert.False(item.CheckSelectLabIndex(inside));
            Assert.True(item.CheckSelectLabIndex(new Point(24 + 16 + 20, 24 + 8 + 30)));

            using (var bmp = new Bitmap(200, 200))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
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
