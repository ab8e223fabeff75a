/*
 * Holds one item of the label designer: a data field, free text or the barcode. It works out the
 * item's size in printer dots, places it on the panel after the ruler offset, and draws it rotated
 * in steps of 90 degrees. The same rectangle is used for mouse hit-testing and as the drawing
 * clip, so clicks and pixels always agree. Text is drawn one character per fixed cell. The barcode
 * is built as a string of '1'/'0' modules from one of two fixed digit strings.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace UsbApp
{
    /// <summary>
    /// One item of the label designer (56 of them in ClassGloalVar.grpCalssLabContent).
    /// Positions and sizes are printer dots, 8 dots a mm; one screen pixel is one dot.
    /// Items 0..22 are the data fields, 23 the barcode, 24..55 free texts.
    /// </summary>
    public class ClassLabContent
    {
        /// <summary>
        /// lab_wid and lab_height are shared by every item and are set from FormLabSize.
        /// </summary>
        public static int lab_wid = 40;//标签宽 mm
        public static int lab_height = 30;//标签高 mm
        /// <summary>
        /// Origin adds these offsets, so item position (0,0) is drawn just past the rulers.
        /// </summary>
        public static int x_pos_offset = 24;//标尺宽度
        public static int y_pos_offset = 24;
        public static int select_index = -1;

        //字符格 宽*高 (点), 顺序同 ClassGloalVar.char_font_str
        public static Size font_scale_8_16 = new Size(8, 16);
        public static Size font_scale_8_32 = new Size(8, 32);
        public static Size font_scale_12_24 = new Size(12, 24);
        public static Size font_scale_12_48 = new Size(12, 48);
        public static Size font_scale_16_16 = new Size(16, 16);
        public static Size font_scale_16_32 = new Size(16, 32);
        public static Size font_scale_24_24 = new Size(24, 24);
        public static Size font_scale_24_48 = new Size(24, 48);
        public static Size[] font_scale = new Size[] { font_scale_8_16, font_scale_8_32, font_scale_12_24, font_scale_12_48,
                                                       font_scale_16_16, font_scale_16_32, font_scale_24_24, font_scale_24_48 };

        const int def_font_index = 2;//12*24
        const int bar_module = 2;//条码最窄条宽 (点)
        const int code_digit_height = 16;//条码下方数字高 (8*16)
        const float ref_font_px = 32f;

        /// <summary>
        /// Seven modules per digit, indexed by the digit's value; right-half digits use this
        /// pattern with every bit inverted.
        /// </summary>
        static readonly string[] ean_l_code = { "0001101", "0011001", "0010011", "0111101", "0100011",
                                                "0110001", "0101111", "0111011", "0110111", "0001011" };

        int item_index;

        public float X_pos;
        public float Y_pos;
        public int Font_index;//文字: char_font_str 序号; 条码: 条码类型
        public int Height;//条码高 (点), code_height_unit 的倍数
        public int angle;//0/90/180/270 顺时针
        public string str_content;
        public bool disp_flag;
        public bool select_flag;
        public bool code_18_flag;//18位条码
        public bool type_flag;//条码项

        public ClassLabContent(int index)
        {
            item_index = index;
            // Only the item at the barcode index becomes a barcode; it starts with code type 0 and
            // a height of 5 code_height_unit.
            type_flag = (index == (int)ID.CodeBar_Font_index);
            Font_index = type_flag ? 0 : def_font_index;
            Height = type_flag ? 5 * ClassGloalVar.code_height_unit : 0;
        }

        static int CodeTypeCount
        {
            get { return ClassGloalVar.code_type_str[0].Length; }
        }

        int ValidFontIndex()
        {
            // Out-of-range indexes fall back to 12*24 rather than throwing, so a bad value read
            // from the scale still draws.
            return (Font_index >= 0 && Font_index < font_scale.Length) ? Font_index : def_font_index;
        }

        int ValidCodeType()
        {
            return (Font_index >= 0 && Font_index < CodeTypeCount) ? Font_index : 0;
        }

        /// <summary>字体编号 (标签帧中的两位数, 1..99)</summary>
        public byte CalNumFormFontInfo()
        {
            if (type_flag)
            {
                // The number is the index plus one, e.g. text Font_index 2 (12*24) gives 3;
                // ClaFontInfoFormNum reverses this.
                return (byte)(ValidCodeType() + 1);
            }
            return (byte)(ValidFontIndex() + 1);
        }

        /// <summary>由字体编号恢复 Font_index; 错误编号取默认值</summary>
        public void ClaFontInfoFormNum(int num)
        {
            int count = type_flag ? CodeTypeCount : font_scale.Length;
            if (num >= 1 && num <= count)
            {
                Font_index = num - 1;
            }
            else
            {
                // Any number from 0 up, or above the count, resets to the default rather than
                // keeping the old index.
                Font_index = type_flag ? 0 : def_font_index;
            }
        }

        string Text
        {
            get { return str_content ?? ""; }
        }

        string CodeDigits
        {
            get { return code_18_flag ? "201234500012345678" : "2012345001234"; }
        }

        /// <summary>未旋转时的大小 (点)</summary>
        SizeF ContentSize()
        {
            if (type_flag)
            {
                return new SizeF(CodeModules().Length * bar_module, Height + code_digit_height);
            }
            Size cell = font_scale[ValidFontIndex()];
            int cells = 0;
            foreach (char c in Text)
            {
                // Non-ASCII characters take two cells, e.g. "AB中" at 12*24 is 4 cells = 48*24
                // dots; empty text still takes one cell so the item stays clickable.
                cells += (c < 0x80) ? 1 : 2;
            }
            if (cells == 0)
            {
                cells = 1;
            }
            return new SizeF(cells * cell.Width, cell.Height);
        }

        int NormAngle()
        {
            // Wraps negatives and rounds down to a multiple of 90, e.g. -90 gives 270, 100 gives
            // 90, 450 gives 90.
            int a = ((angle % 360) + 360) % 360;
            return (a / 90) * 90;
        }

        /// <summary>左上角在 panLabDisp 上的像素位置 (拖动时 X_pos/Y_pos 带小数, 画在整像素上)</summary>
        PointF Origin()
        {
            // Flooring snaps a fractional drag position to a whole pixel, e.g. 24 + 10.6 gives 34.
            return new PointF((float)Math.Floor(x_pos_offset + X_pos), (float)Math.Floor(y_pos_offset + Y_pos));
        }

        /// <summary>画在 panLabDisp 上的区域 (像素)</summary>
        public RectangleF DispRect()
        {
            SizeF s = ContentSize();
            int a = NormAngle();
            if (a == 90 || a == 270)
            {
                // At 90 or 270 degrees the box is swapped, matching the area DrawLabContent fills
                // after rotation.
                s = new SizeF(s.Height, s.Width);
            }
            PointF o = Origin();
            return new RectangleF(o.X, o.Y, s.Width, s.Height);
        }

        public bool CheckSelectLabIndex(Point p)
        {
            if (!disp_flag)
            {
                // Hidden items can never be hit.
                return false;
            }
            return DispRect().Contains(p.X, p.Y);
        }

        public void DrawLabContent(Graphics g)
        {
            if (!disp_flag)
            {
                return;
            }
            SizeF s = ContentSize();
            GraphicsState state = g.Save();
            PointF o = Origin();
            g.TranslateTransform(o.X, o.Y);
            switch (NormAngle())
            {
                case 90:
                    // Rotating 90 clockwise about the origin would swing the box into negative x;
                    // shifting by its height first keeps it in [0,h]x[0,w], the same area DispRect
                    // reports.
                    g.TranslateTransform(s.Height, 0);
                    g.RotateTransform(90);
                    break;
                case 180:
                    g.TranslateTransform(s.Width, s.Height);
                    g.RotateTransform(180);
                    break;
                case 270:
                    g.TranslateTransform(0, s.Width);
                    g.RotateTransform(270);
                    break;
            }
            // The clip is set in rotated local coordinates, so glyph overhang outside the item's
            // box is cut off.
            g.IntersectClip(new RectangleF(0, 0, s.Width, s.Height));//只画在自己的区域内, 与点选区域一致

            if (select_flag)
            {
                using (Brush b = new SolidBrush(Color.FromArgb(90, Color.DeepSkyBlue)))
                {
                    g.FillRectangle(b, 0, 0, s.Width, s.Height);
                }
            }

            if (type_flag)
            {
                DrawCode(g);
            }
            else
            {
                Size cell = font_scale[ValidFontIndex()];
                DrawCells(g, Text, 0, 0, cell.Width, cell.Height);
            }

            if (select_flag)
            {
                using (Pen p = new Pen(Color.Blue, 1))
                {
                    p.DashStyle = DashStyle.Dash;
                    // One pixel less on width and height keeps the dashed border inside the clip.
                    g.DrawRectangle(p, 0, 0, s.Width - 1, s.Height - 1);
                }
            }
            // Restoring the state undoes this item's transform and clip before the next item is
            // drawn.
            g.Restore(state);
        }

        /// <summary>每个字符画进自己的字符格, 汉字占两格宽</summary>
        static void DrawCells(Graphics g, string text, float x, float y, int cell_w, int cell_h)
        {
            // Each glyph is laid out at a fixed 32 px reference height and then scaled, so one
            // font serves every cell size.
            using (Font f = new Font("宋体", ref_font_px * 0.9f, FontStyle.Regular, GraphicsUnit.Pixel))
            using (StringFormat fmt = new StringFormat(StringFormat.GenericTypographic))
            {
                foreach (char c in text)
                {
                    int cells = (c < 0x80) ? 1 : 2;
                    // The reference box is 16 px wide per cell, e.g. at 12*24 an ASCII char scales
                    // by 12/16 = 0.75 across and 24/32 = 0.75 down.
                    float ref_w = ref_font_px / 2 * cells;
                    string s = c.ToString();
                    SizeF m = g.MeasureString(s, f, PointF.Empty, fmt);
                    GraphicsState st = g.Save();
                    g.TranslateTransform(x, y);
                    g.ScaleTransform(cell_w * cells / ref_w, cell_h / ref_font_px);
                    // The measured glyph is centred in the reference box before scaling.
                    g.DrawString(s, f, Brushes.Black, (ref_w - m.Width) / 2, (ref_font_px - m.Height) / 2, fmt);
                    g.Restore(st);
                    x += cell_w * cells;
                }
            }
        }

        /// <summary>EAN 式条空: 起始符, 左半 L 码, 中间符, 右半 R 码, 终止符</summary>
        string CodeModules()
        {
            // The first digit adds no bars; 13 digits leave 12 (6 per half) for 3+42+5+42+3 = 95
            // modules, and 18 digits leave 17 (8 left, 9 right) for 130 modules.
            string digits = CodeDigits.Substring(1);
            int left = digits.Length / 2;
            System.Text.StringBuilder sb = new System.Text.StringBuilder("101");
            for (int i = 0; i < digits.Length; i++)
            {
                if (i == left)
                {
                    // The centre guard goes in just before the first right-half digit.
                    sb.Append("01010");
                }
                string l = ean_l_code[digits[i] - '0'];
                if (i < left)
                {
                    sb.Append(l);
                }
                else
                {
                    foreach (char c in l)
                    {
                        sb.Append(c == '0' ? '1' : '0');
                    }
                }
            }
            sb.Append("101");
            return sb.ToString();
        }

        void DrawCode(Graphics g)
        {
            string modules = CodeModules();
            for (int i = 0; i < modules.Length; i++)
            {
                if (modules[i] == '1')
                {
                    // Each '1' module is a bar_module-wide bar of the item's Height, e.g. 95
                    // modules make a 190-dot-wide code.
                    g.FillRectangle(Brushes.Black, i * bar_module, 0, bar_module, Height);
                }
            }
            string digits = CodeDigits;
            float w = modules.Length * bar_module;
            // The digits use 8-dot cells centred under the bars, e.g. (190 - 13*8)/2 = 43 for the
            // 13-digit code.
            float x = (w - digits.Length * 8) / 2;
            DrawCells(g, digits, x, Height, 8, code_digit_height);
        }
    }
}
