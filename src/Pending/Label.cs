// TEMPORARY placeholder so that main compiles: delete this file when the real ClassLabContent lands.
using System.Drawing;
namespace UsbApp
{
    public class ClassLabContent
    {
        public static int select_index = -1, lab_wid = 60, lab_height = 40, x_pos_offset = 24, y_pos_offset = 24;
        public static float[][] font_scale = new float[8][];
        public static float[] font_scale_8_16 = { 8, 16 }, font_scale_8_32 = { 8, 32 }, font_scale_12_24 = { 12, 24 }, font_scale_12_48 = { 12, 48 },
            font_scale_16_16 = { 16, 16 }, font_scale_16_32 = { 16, 32 }, font_scale_24_24 = { 24, 24 }, font_scale_24_48 = { 24, 48 };
        public string str_content = "";
        public bool disp_flag, select_flag, type_flag, code_18_flag;
        public int Font_index, angle;
        public float X_pos, Y_pos, Height;
        public ClassLabContent(int index) { }
        public byte CalNumFormFontInfo() { return 1; }
        public void ClaFontInfoFormNum(int n) { }
        public bool CheckSelectLabIndex(Point p) { return false; }
        public void DrawLabContent(Graphics g) { }
    }
}
namespace UsbApp
{
    public class FormLabSize : System.Windows.Forms.Form { }
}
