/*
 * Mirrors the Win32 LOGFONT memory layout as a sequential class, so it can be handed to native
 * font calls by reference.
 */
using System.Runtime.InteropServices;

namespace UsbApp
{
    //GDI LOGFONT,供 Font.ToLogFont 填写
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class LOGFONT
    {
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public byte lfCharSet;
        public byte lfOutPrecision;
        public byte lfClipPrecision;
        public byte lfQuality;
        public byte lfPitchAndFamily;
        /// <summary>
        /// ByValTStr with SizeConst 32 makes the face name a fixed inline character array, and
        /// longer names are cut to fit.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string lfFaceName;
    }
}
