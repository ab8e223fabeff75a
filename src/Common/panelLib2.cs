/*
 * Panel subclass that paints itself into an off-screen buffer and skips the separate background
 * erase.
 */
using System.Windows.Forms;

namespace panelLib2
{
    //双缓冲面板,绘制时不闪烁
    public class panelLib2 : Panel
    {
        public panelLib2()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
