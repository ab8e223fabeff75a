/*
 * Names the byte state codes 0 to 4: idle, data setup, send, resend and waiting for success.
 */
namespace UsbApp
{
    //通信线程状态
    public static class MyCommState
    {
        public const byte COMM_NULL_STATE = 0;
        public const byte COMM_SETUP_DATA_STATE = 1;
        public const byte COMM_SEND_STATE = 2;
        public const byte COMM_RESEND_STATE = 3;
        public const byte COMM_WAIT_COMM_SUCESS_STATE = 4;
    }
}
