/*
 * Collects three unrelated groups of constants. The first is byte operation codes for the current
 * communication job, the second is frame delimiter bytes, and the third is integer string indexes
 * for toolbar entries and messages.
 */
namespace UsbApp
{
    //操作类型,状态栏及菜单字符串索引,帧标志
    public static class MyTag
    {
        /// <summary>
        /// These operation codes are consecutive from 0 to 22 with no gaps.
        /// </summary>
        public const byte COMM_DATA_NULL = 0;
        public const byte COMM_DATA_FIND_DEV = 1;
        public const byte COMM_DATA_DOWN_PLU = 2;
        public const byte COMM_DATA_DOWN_ONE_PLU = 3;
        public const byte COMM_DATA_READ_PLU = 4;
        public const byte COMM_DATA_MAKE_PLU = 5;
        public const byte COMM_DATA_EXPORT_PLU = 6;
        public const byte COMM_DATA_IMPORT_PLU = 7;
        public const byte COMM_DATA_READ_SALE_DATA = 8;
        public const byte COMM_DATA_WIPE_SALE_RECORD = 9;
        public const byte COMM_DATA_READ_SHORT_KEY = 10;
        public const byte COMM_DATA_WRITE_SHORT_KEY = 11;
        public const byte COMM_DATA_WRITE_PAPER = 12;
        public const byte COMM_DATA_READ_PAPER = 13;
        public const byte COMM_DATA_WRITE_LAB = 14;
        public const byte COMM_DATA_READ_LAB = 15;
        public const byte COMM_DATA_SYN_TIME = 16;
        public const byte COMM_DATA_READ_PARA = 17;
        public const byte COMM_DATA_WRITE_PARA = 18;
        public const byte COMM_DATA_DOWN_DEV_NO = 19;
        public const byte COMM_DATA_UPDATE_PRG = 20;
        public const byte COMM_DATA_UPDATE_QX_BOX_PRG = 21;
        public const byte COMM_DATA_UPGRADE_FONT = 22;

        /// <summary>
        /// TAG_ETX has the same value, 0x03, as MyCommWaitCmd.CMD_SEARCH_ADDR, so comparing the
        /// byte alone cannot tell them apart.
        /// </summary>
        public const byte TAG_CR = 0x0D;
        public const byte TAG_LF = 0x0A;
        public const byte TAG_ETX = 0x03;

        /// <summary>
        /// Unlike the byte constants around it this one is an int, and it equals
        /// MyCommWaitCmd.CMD_WRITE_SYS_PARA_TYPE.
        /// </summary>
        public const int DEV_WR_COMMON_SETTING_CMD = 0x5C;

        /// <summary>
        /// The toolbar indexes jump from 11 to 21 and the message indexes start at 225, so these
        /// values are not consecutive positions.
        /// </summary>
        public const int ToolbarS_SETTING = 9;
        public const int ToolbarS_USER_MT = 10;
        public const int ToolbarS_HELP = 11;
        public const int ToolbarS_SEARCH_NET_DEV = 21;
        public const int ToolbarS_COMM_MODE = 22;
        public const int ToolbarS_COMM_USB = 23;
        public const int ToolbarS_COMM_ETH = 24;
        public const int ToolbarS_QRCODE = 25;
        public const int ToolbarS_ABOUT = 26;
        public const int DEV_ID_CONFLICT_STR = 225;
        public const int NET_DEV_COUNT_NOTE = 226;
        public const int RIGHT_CLICK_NOTE = 230;
    }
}
