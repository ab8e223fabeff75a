/*
 * Groups the protocol command bytes as constants, with most data kinds having separate read and
 * write codes.
 */
namespace UsbApp
{
    //等待秤应答的命令字:即请求帧的命令字节(销售数据应答为0x6A)
    public static class MyCommWaitCmd
    {
        public const byte CMD_SEARCH_ADDR = 0x03;
        public const byte CMD_MODIFY_ADDR = 0xF7;
        public const byte CMD_FIND_BOOT_VER = 0xF0;
        public const byte CMD_UP_PRG = 0xF1;
        public const byte CMD_JUMP_UP_BOX_PRG = 0x49;
        public const byte CMD_UP_FONT_DATA_BASE = 0xF2;
        /// <summary>
        /// For PLU, shortcut key, special, text and label parameters the read code is one below the
        /// write code. System and paper parameters break that pattern, so each code must be taken
        /// from here rather than computed.
        /// </summary>
        public const byte CMD_WRITE_PLU_TYPE = 0x56;
        public const byte CMD_READ_PLU_TYPE = 0x55;
        public const byte CMD_WRITE_SHORT_KEY_TYPE = 0x4C;
        public const byte CMD_READ_SHORTKEY_TYPE = 0x4B;
        /// <summary>
        /// 0x5C is also the value of MyTag.DEV_WR_COMMON_SETTING_CMD.
        /// </summary>
        public const byte CMD_WRITE_SYS_PARA_TYPE = 0x5C;
        public const byte CMD_READ_SYS_PARA_TYPE = 0x5F;
        public const byte CMD_TIME_TYPE = 0x50;
        public const byte CMD_ASK_SALE_SALE_DATA = 0x6A;
        /// <summary>
        /// The return-sale request has its own code, one above the sale request.
        /// </summary>
        public const byte CMD_ASK_RETURN_SALE_DATA = 0x6B;
        public const byte CMD_WIPE_SALE_RECORD = 0x48;
        public const byte CMD_WRITE_PAPER_PARA_TYPE = 0x5B;
        public const byte CMD_READ_PAPER_PARA_TYPE = 0x4F;
        public const byte CMD_WRITE_SPECIAL_TYPE = 0x58;
        public const byte CMD_READ_SPECIAL_TYPE = 0x57;
        public const byte CMD_WRITE_TXT_TYPE = 0x5A;
        public const byte CMD_READ_TXT_TYPE = 0x59;
        /// <summary>
        /// Label transfer is split into function info and text info in each direction, which gives
        /// four distinct codes: 0x54 and 0x52 down, 0x53 and 0x51 up.
        /// </summary>
        public const byte CMD_ACK_DOWN_LAB_FUN_INFO = 0x54;
        public const byte CMD_ACK_DOWN_LAB_TXT_INFO = 0x52;
        public const byte CMD_WRITE_LAB_PARA = 0x4E;
        public const byte CMD_ACK_UP_LAB_FUN_INFO = 0x53;
        public const byte CMD_ACK_UP_LAB_TXT_INFO = 0x51;
        public const byte CMD_READ_LAB_PARA = 0x4D;
    }
}
