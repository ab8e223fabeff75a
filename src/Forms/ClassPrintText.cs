/*
 * Lays out and draws text for printed pages, using only DrawString calls at a point origin. Layout
 * splits the text greedily into lines that fit the rectangle width. DrawLines centres those lines
 * vertically and horizontally. DrawCentered ties the two together and shrinks the font when
 * wrapped text still overflows. PageBounds supplies the rectangle callers draw into, and for real
 * printing it switches the Graphics to point units.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace UsbApp
{
    /// <summary>
    /// 打印用的文字绘制: 在矩形中居中, 需要时按宽度折行, 放不下的部分截掉.
    /// 逐行从起点(x,y)画, 因为 Mono 打印到打印机时带矩形的 DrawString 画不出文字
    /// </summary>
    internal static class ClassPrintText
    {
        /// <summary>
        /// 返回可打印区域. 打印到打印机时把页面单位设为点, 区域也换成点:
        /// Mono 打印到打印机时, 以默认单位(1/100英寸)画的文字与线条比例不一致, 以点为单位则一致; 预览则用默认单位
        /// </summary>
        public static RectangleF PageBounds(PrintDocument doc, PrintPageEventArgs e)
        {
            Rectangle m = e.MarginBounds;//1/100英寸
            if (doc.PrintController != null && doc.PrintController.IsPreview)
            {
                return m;
            }
            e.Graphics.PageUnit = GraphicsUnit.Point;
            // 0.72 converts hundredths of an inch to points (72 per inch), so a margin of 100
            // becomes 72 points.
            return new RectangleF(m.X * 0.72f, m.Y * 0.72f, m.Width * 0.72f, m.Height * 0.72f);
        }

        public static void DrawCentered(Graphics g, string text, Font font, Brush brush, RectangleF r, bool wrap)
        {
            string rest;
            List<string> lines = Layout(g, text ?? "", font, r, wrap, out rest);
            if (wrap && rest.Length > 0)
            {
                //折行后仍放不下: 逐步缩小字体
                for (float size = font.Size - 1; size >= 5 && rest.Length > 0; size--)
                {
                    Font small = new Font(font.FontFamily, size, font.Style);
                    lines = Layout(g, text, small, r, true, out rest);
                    if (rest.Length == 0 || size - 1 < 5)
                    {
                        DrawLines(g, lines, small, brush, r);
                        small.Dispose();
                        return;
                    }
                    small.Dispose();
                }
            }
            DrawLines(g, lines, font, brush, r);
        }

        private static List<string> Layout(Graphics g, string text, Font font, RectangleF r, bool wrap, out string rest)
        {
            List<string> lines = new List<string>();
            // Without wrapping only one line is kept. With wrapping at least one line is kept,
            // even when the rectangle is shorter than a line.
            int max_lines = wrap ? Math.Max(1, (int)(r.Height / font.GetHeight(g))) : 1;
            rest = text;
            while (rest.Length > 0 && lines.Count < max_lines)
            {
                int n = rest.Length;
                // Shrinks the candidate one character at a time, but n never drops below 1. A
                // single character wider than the rectangle is still placed, so the outer loop
                // always advances.
                while (n > 1 && g.MeasureString(rest.Substring(0, n), font).Width > r.Width)
                {
                    n--;
                }
                lines.Add(rest.Substring(0, n));
                rest = rest.Substring(n);
            }
            return lines;
        }

        private static void DrawLines(Graphics g, List<string> lines, Font font, Brush brush, RectangleF r)
        {
            float line_h = font.GetHeight(g);
            // Centres the block of lines; if the lines are taller than r, the start moves above
            // r.Y.
            float y = r.Y + (r.Height - lines.Count * line_h) / 2;
            foreach (string s in lines)
            {
                float w = g.MeasureString(s, font).Width;
                g.DrawString(s, font, brush, r.X + (r.Width - w) / 2, y);
                y += line_h;
            }
        }
    }
}
