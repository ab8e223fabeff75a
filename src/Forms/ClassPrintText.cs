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
            return new RectangleF(m.X * 0.72f, m.Y * 0.72f, m.Width * 0.72f, m.Height * 0.72f);
        }

        public static void DrawCentered(Graphics g, string text, Font font, Brush brush, RectangleF r, bool wrap)
        {
            List<string> lines = new List<string>();
            float line_h = font.GetHeight(g);
            int max_lines = wrap ? Math.Max(1, (int)(r.Height / line_h)) : 1;
            string rest = text ?? "";
            while (rest.Length > 0 && lines.Count < max_lines)
            {
                int n = rest.Length;
                while (n > 1 && g.MeasureString(rest.Substring(0, n), font).Width > r.Width)
                {
                    n--;
                }
                lines.Add(rest.Substring(0, n));
                rest = rest.Substring(n);
            }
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
