/*
 * Holds a receive buffer of fixed size 512, plus a length that starts at the given value.
 */
namespace UsbApp
{
    //接收帧缓冲
    public struct COMM_REC_DATA
    {
        public byte[] buf;
        public int len;
        public COMM_REC_DATA(int start_len)
        {
            buf = new byte[512];
            len = start_len;
        }
    }
}
