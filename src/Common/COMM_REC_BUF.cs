/*
 * Holds a 256-byte receive buffer whose head and tail are bytes, so any value either can hold
 * indexes a slot.
 */
namespace UsbApp
{
    //USB接收环形缓冲,头尾为byte,256字节自动回绕
    public struct COMM_REC_BUF
    {
        public byte[] data_buf;
        public byte data_head;
        public byte data_tail;
        public COMM_REC_BUF(int head, int tail)
        {
            data_buf = new byte[256];
            data_head = (byte)head;
            data_tail = (byte)tail;
        }
    }
}
