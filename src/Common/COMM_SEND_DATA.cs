/*
 * Holds a send buffer of fixed size 2048, plus a length that starts at the given value.
 */
namespace UsbApp
{
    //发送缓冲
    public struct COMM_SEND_DATA
    {
        public byte[] buf;
        public int len;
        public COMM_SEND_DATA(int start_len)
        {
            buf = new byte[2048];
            len = start_len;
        }
    }
}
