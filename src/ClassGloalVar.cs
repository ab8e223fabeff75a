/*
 * Holds the program-wide static state: settings, shared buffers, the label component array and the
 * bilingual text tables that callers index with language_mode. It also has routines that turn the
 * label layout and the PLU grid rows into fixed-layout ASCII records, and routines that read those
 * records back. MakeSaveLabInfoData and the two ProcessDispLab methods mirror each other. The
 * writer emits a '!0T' line for components 0 to 23 and a '!0R' line for components 24 to 55, and
 * the readers parse those same two-digit fields back into grpCalssLabContent. MakeSavePluInfoData
 * walks the form's dataGridPlu and appends one '!0V' record per row to a caller-supplied buffer.
 * Everything is static, so all callers read and change one shared copy of the label array and
 * settings.
 */
using System;
using System.Text;

namespace UsbApp
{
    /// <summary>
    /// All members are static, so one copy of every setting, buffer and table is shared by the
    /// whole program. Static field initializers run top to bottom, and the text tables below rely
    /// on that order.
    /// </summary>
    class ClassGloalVar
    {
        public static byte board_fac_id = 0x3d;//厂家ID
        /// <summary>
        /// fac_string is joined into entry 8 of both language_str_group rows with ver_str, so the
        /// English title is fac_string + "mscale" + ver_str.
        /// </summary>
        public static string fac_string = "XS";//厂
        public static int key_face_num = 50;//面膜数

        public static bool disp_pring_key_flag = true;//打印键的位置正确,不需重排
        public static string key_report_path_name = "XS_KEY.rdlc";

        /// <summary>
        /// ver_str must stay declared above language_str_group, because initializers run in textual
        /// order. If it were declared later it would still be null when the title entry is built,
        /// and the version would drop out of the concatenated string.
        /// </summary>
        public static string ver_str = "Ver:20030702"; //长度必须为13字节

        public static bool main_frm_load_finish_flag = false;//40080422加,用于保证UI都初始化好后再初始化数据,因为plu的初始化需要调用UI部份的工具
        public static int lab_code_type_index = 0;//条码类型
        public static int short_key_num = 189;//'-1:F键,-2:E键,-3:00键,其余为代码

        public static bool dev_id_conflict_flag = false;//20100328加,表示连接是否有重复的devid

        /// <summary>
        /// Selects row 0 or row 1 of every bilingual table, such as language_str_group and
        /// plu_mode_group. Those tables have exactly two rows, so any other value throws
        /// IndexOutOfRangeException when a table is read.
        /// </summary>
        public static byte language_mode = 0;//0为中文,1为英文, 20100410加
        public static bool hid_plug_in_flag = false;//20100303加

        public static bool dg_plu_init_finish_flag = false;
        public static bool dg_key_init_finish_flag = false;
        public static bool dg_paper_init_finish_flag = false;
        public static bool dg_lab_init_finish_flag = false;

        public static byte factory_id = 0;//判断是否与文档对应
        public static byte hard_soft_id = 0;
        public static byte small_ver_1 = 0;
        public static byte small_ver_2 = 0;
        public static int box_ver = -1; //20100826加

        public static byte comm_mode = 0; //0为USB模式，1为以太网模式.20100717加


        /// <summary>
        /// Slots 0–22 and 24–55 are read and written as font-and-position entries, and slot 23 as
        /// the barcode, the one entry that also carries a height. The array holds only default
        /// elements until its slots are assigned, so they must be filled before any label method
        /// runs.
        /// </summary>
        public static ClassLabContent[] grpCalssLabContent = new ClassLabContent[56];//设计时使用
        /// <summary>
        /// Barcode height is stored in steps of this many units: the writer divides Height by it
        /// and the reader multiplies back. With 6, a height of 30 is written as "05" and read back
        /// as 30, and a height of 32 is also written as "05" and comes back as 30.
        /// </summary>
        public static byte code_height_unit = 6;//条码高度单位

        /// <summary>
        /// Shared buffer of 2 * 1024 * 1024 = 2,097,152 bytes. Only the first file_data_len bytes
        /// belong to the current data.
        /// </summary>
        public static byte[] file_data = new byte[2 * 1024 * 1024];//从打开的文件或未打开的文件中读取的数据 暂定2兆
        public static int file_data_len;//读取数据的长度

        public static int file_check_sum_val;//文件校验值

        public static string current_lab_file_str;
        public static string current_plu_file_str;
        public static string defalut_plu_file_str;//打开标签浏览器的默认文件名

        public static string cur_usb_dev_addr;//记录当前操作的通讯地址,





        public static bool auto_update_cancel_flag = false;//20100326加,用于标志自动更新功能中,中途取消灵活选择是否退出

        //以下这些变量写在表格中,外部化

        public static bool read_sale_finish_flag = false;

        public static string set_time_str;//20100304加,修改秤的的时间,自动设置为计算机的时间

        public static int bk_tssDevSate_disp_index = -1;//20100306加,用于记录备份,避免不用要重刷状态导致退出卡死
        public static int bk_tssSateInfo_disp_index = -1;//20100306加

        /// <summary>
        /// Index into the current language's row of tssDevStateStr: 0 is the not-connected text, 1
        /// connected and 2 Ethernet mode.
        /// </summary>
        public static int tssDevSate_disp_index = 0;//20100302改


        public static int tcp_comm_thread_count = 0;//20100825加,用于记录当前有多少个连接线的主机线程在运行，界面只能点击一次连接按钮
        /// <summary>
        /// Status text indexed [language_mode][tssSateInfo_disp_index]. Entry 1 in both rows is a
        /// single space, so the default index of 1 shows blank text.
        /// </summary>
        public static string[][] tssStateInfoStr = 
        {
            new string[]
            {
                "初始化成功",
                " ",
            },
            new string[]
            {
                "Initialization success",
                " ",
            },
        };
        public static int tssSateInfo_disp_index = 1;

        public static string[][] tssDevStateStr = 
        {
            new string[]
            {
                "设备未连接",
                "设备已连接",
                "以太网通信",
            },
            new string[]
            {
                "USB no connect",
                "USB connected",
                "Ethernet mode",
            }
        };
        /// <summary>
        /// Font sizes written as width*height. The Chinese-character list has four sizes and the
        /// plain-character list eight.
        /// </summary>
        public static string[] hz_font_str = new string[]{"12*24", "12*48", "24*24", "24*48" };
        public static string[] char_font_str = new string[]{ "8*16", "8*32", "12*24", "12*48", "16*16", "16*32", "24*24", "24*48" };

        public static string[][] key_board_str = 
        {
            new string[]
            {
                "键盘一",
                "键盘二" 
            },
            new string[]
            {
                "KeyBoard_1",
                "KeyBoard_2 " 
            }
        };
        public static int code_type_num = 7;//条码类型个数
        /// <summary>
        /// Unlike the language tables, the two rows here are parallel views of the same barcode
        /// layouts. Row 0 describes each field in words, and row 1 spells it one letter per digit:
        /// F shop, W code, E amount, N weight, C check digit, O inverse check. For example, entry 0
        /// is 1 F + 6 W + 5 E + 1 C = 13 digits, and entry 5 is 2 + 5 + 5 + 5 + 1 = 18 digits.
        /// </summary>
        public static string[][] code_type_str = new string[][] 
        {
            new string[]
            {
                "1店名F+6编码W+5金额E+校验C",
                "1店名F+6编码W+5重量N+校验C",
                 "2店名F+5编码W+5金额E+校验C",
                  "2店名F+5编码W+5重量N+校验C",
                   "13位商品码",
                "2店名F+5编码W+5金额E+5重量N+校验C",
                "2店名F+5编码W+5重量N+5金额E+校验C",
                 "2店名F+5编码W+5金额E+5重量N+反校验O",
                  "2店名F+5编码W+5重量N+5金额E+反校验O",
                   "2店名F+5编码W+5金额E+校验C+5重量N"
            },
            new string[]
            {
                "FWWWWWWEEEEEC",
                "FWWWWWWNNNNNC",
                 "FFWWWWWEEEEEC",
                  "FFWWWWWNNNNNC",
                   "WWWWWWWWWWWWW",
                "FFWWWWWEEEEENNNNNC",
                "FFWWWWWNNNNNEEEEEC",
                 "FFWWWWWEEEEENNNNNO",
                  "FFWWWWWNNNNNEEEEEO",
                   "FFWWWWWEEEEECNNNNN"
            }
        };

        public static string[][] sale_type =
        {
            new string[]
            {
                "销售",
                "退货"
            },
            new string[]
            {
                "Sale",
                "Return"
            }
        };


        /// <summary>
        /// MakeSavePluInfoData writes the position of the grid's mode text in this row as the PLU
        /// mode digit, so the order fixes the code: in English, "Count by pieces" becomes '1'. Both
        /// rows must keep the same order, or the same mode would encode differently depending on
        /// the language.
        /// </summary>
        public static string[][] plu_mode_group = 
        {
            new string[]
            {
                "称重",
                "计件",
                "定重"
            },
            new string[]
            {
                "Weight",
                "Count by pieces",
                "fixed_weight"
            }
        };

        /// <summary>
        /// Receipt font choices by index; index 0 means the line is not printed.
        /// </summary>
        public static string[][] paper_font_group = 
        {
            new string[]
            {
                "不打印",
                "标准字体",
                "倍宽",
                "倍高",
                "倍宽倍高"
            },
             new string[]
            {
                "Don't print",
                "Standard font",
                "Double width",
                "Double height",
                "Double both"
            }
        };

        /// <summary>
        /// Four price-lock combinations, listed in the same order in both rows so that one index
        /// means the same setting in either language.
        /// </summary>
        public static string[][] lock_price_str = 
        {
            new string[]
            {
                "单价不锁,总价锁定",
                "单价锁定,总价锁定",
                "单价锁定,总价不锁",
                "单价不锁,总价不锁"
            },
            new string[]
            {
                "U.P. Open,T.P. Lock",
                "Both Lock",
                "U.P. Lock,T.P. Open",
                "Both Open"
            }
        };

        public static string[][] fen_str = 
        {
            new string[]
            {
                "分保留",
                "分四舍五入",
                "分四舍五入,条码截位",
                "分舍弃",
                "毛四舍五入"
            },
            new string[]
            {
                "Reserve",
                "Round",
                "Round and BarCode Drop",
                "Drop",
                "Mao Reserve"
            }
        };

        public static string[][] li_str = 
        {
            new string[]
            {
                "舍弃",
                "四舍五入"
            },
            new string[]
            {
                "Drop",
                "Round"
            }
        };

        public static string[][] print_clr_str = 
        {
            new string[]
            {
                "打印清除单价",
                "打印保持单价"
            },
             new string[]
            {
                "Zero after printing",
                "Don''t zero after printing"
            }
        };

        public static string[][] wipe_zero_str = 
        {
            new string[]
            {
                "禁止抹零",
                "允许抹零"
            },
            new string[]
            {
                "Forbid",
                "Allow"
            }
        };

        public static string[][] box_drive_str = 
        {
            new string[]
            {
                "关闭",
                "打开"
            },
            new string[]
            {
               "Close",
               "Open" 
            }
        };

        public static string[][] double_print_str = 
        {
            new string[]
            {
                "关闭",
                "打开"
            },
            new string[]
            {
               "Close",
               "Open" 
            }
        };

        /// <summary>
        /// Main message table, indexed [language_mode][message index]. Callers pick text by
        /// position, so both rows must keep the same order; inserting or removing an entry shifts
        /// every later index in that row. The number markers give those positions, e.g. 186 is the
        /// upgrade-complete message in both rows. Entry 8 is built once during initialization, so
        /// later changes to fac_string or ver_str do not update it.
        /// </summary>
        public static string[][] language_str_group = 
        {
            new string[]//--[0]
            {
                "plu导入成功",
                "plu导入失败",
                "plu导出成功",
                "plu导出失败",
                "确认",
                "取消",
                "用户名",
                "密码",
                fac_string+"收银秤管理"+ver_str,
                "通信设置",//--[9]
                "用户管理",
                "帮助",
                "欢迎",
                "PLU下载",
                "快捷键设置",
                "销售记录",
                "销售报表",
                "收银条设计",
                "基本设置",
                "标签设计",
                "系统维护",//--[20]
                "秤网卡搜索",
                "通信模式",
                "USB模式",
                "以太网模式",
                "区位码",
                "关于",
                "PLU编号",
                "品名",
                "商品编码",
                "价格(元/公斤)",//--[30]
                "计价模式",
                "保质期",
                "皮重",
                "13位码",
                "店号",
                "生成",
                "写入秤内",
                "从秤读取",
                "导出",
                "导入",
                "添加",
                "键盘编号",
                "打印面贴",
                "时间",
                "重量",
                "类型",
                "单价",
                "总价",
                "抹零",
                "扣率",
                "秤号",
                "销售次数",
                "销售量",
                "销售金额",
                "抹零金额",
                "应收金额",
                "当前秤号",
                "选择秤号",
                "PLU段",
                "起",
                "止",
                "时间段",
                "查询",
                "清除",
                "打印",
                "报表类型",
                "日报表",
                "日期报表",
                "秤报表",
                "放大选择",
                "内容",
                "收银条预览",
                "系统参数",
                "条码设置",
                "锁定价格",
                "分角设置",
                "厘位设置",
                "打印清零",
                "净重单位",
                "单价单位",
                "抹零设置",
                "抹零范围",
                "钱箱驱动",
                "修改设备号",
                "同步时间",
                "x坐标",
                "y坐标",
                "角度",
                "文本",
                "字体",
                "高度",
                "组件名称",
                "组件内容",
                "新建",
                "打开",
                "另存为",
                "保存",
                "默认标签",
                "收银秤程序升级",
                "清空销售数据库",
                "票首标题",
                "票首第一条",
                "票首第二条",
                "票首第三条",
                "票首第四条",
                "票尾第一条",
                "票尾第二条",
                "票尾第三条",
                "票尾第四条",
                "区位码转换",
                "输入",
                "输出",//区位码转换
                "警告：此操作将清空此电脑上的所有的销售记录！清空后将不可恢复",
                "如果继续操作,请在下框中输入1234 后,点击 <<确认>>按钮。",
                "序号",
                "地址",
                "状态",
                "标签宽",
                "标签高",
                "标签尺寸",
                "打印设置",
                "打印预览",
                "商品个数",
                "选择设备",
                "秤号",
                "按键面膜",
                "删除",
                "生成第",
                "条商品信息",
                "导入第",
                "准备开始导出",
                "键盘选择",
                "清除记录",
                "日期",
                "双键打印",
                "清除成功",
                "输入密码不对,清除失败",
                "保留",
                "净重(kg)",
                "皮重(kg)",
                "毛重(kg)",
                "原单价(kg/500g...)",
                "原总价",
                "活动净重(kg,500g...)",
                "活动单价(/kg,/500g...)",
                "单价(/kg)",
                "部门",
                "店名",
                "打印编号",
                "条型码",
                "导出第",
                "导出文件时出错,文件可能被占用\r\n",
                "下载第",
                "读取第",
                "标签参数",
                "标签内容",
                "空白",
                "读取系统参数",
                "读取系统参数成功",
                "读取系统参数失败",
                "下载系统参数",
                "下载系统参数成功",
                "下载系统参数失败",
                "读取快捷键",
                "读取快捷键成功",
                "读取快捷键失败",
                 "下载快捷键值",
                 "下载快捷键成功",
                 "下载快捷键失败",
                 "擦除销售记录",
                 "擦除销售记录成功",
                 "擦除销售记录失败",
                 "读取销售记录",
                 "读取销售记录失败",//-174
                 "读取销售记录第",
                 "准备升级程序",
                 "升级程序",
                 "下载字体参数",
                 "下载标题",
                 "商品",
                 "临时商品",
                 "销售",
                 "退货",
                 "PLU生成完成",//-184
                 "文件选择错误,请选择文件:",
                 "升级完成",
                 "升级程序失败",
                 "下载plu完成",
                 "下载PLU失败",
                 "读取PLU完成",
                 "读取PLU失败",
                 "下载小票完成",
                 "下载小票失败",//--193
                 "下载标签完成",
                 "下载标签失败",
                 "读取标签完成",
                  "读取标签失败",//197
                 "对时完成", 
                "对时失败",
                "读参数完成",
                "读参数失败",
                "初始化成功",
                 "重传",
                "初始化失败",
                "初始化",
                 "连接成功",
                 "累计",
                 "累计次数",
                 "累计金额",
                 "确保秤先上电,后开始升级",
                  "请切换至USB通信模式",
                  "净重",
                   "小计",
                   "无法创建Excel对象，可能您的机子未安装Excel",
                    "报表为空,无表格需要导出",
                    "没有找到表PLU,请检查",
                    "保存成功",
                    "当前标签将覆盖",
                    "提示",
                    "请切换到以太多信模式",
                    "语言",
                    "中文",
                    "英文",
                    "连接失败",
                     "有秤设备号冲突,请修改秤号",
                     "连接设备台数:",
                     "毛重",
                     "金额",
                     "天" ,
                     "点击查看", 
                     "秤信息",
                     "等待确认" ,
                     "修改设备号失败",
                     "没有任何设备被选中，不进行通信",
                     "只能选一个",
                     "请选择一台设备",
                     "找不到可连接设备",
                     "全选",
                     "关闭",
                     "下载",
                     "元",
                     "下载标签参数",
                     "读取标签参数",
                     "请输入整数字串",
                     "超出范围",
                     "版本",
                     "文件校验失败,请检查",
                     "请切换到usb模式升级",
                     "此操作将清除秤上的销售记录,请确保销售记录已全部读出或忽略,也可切换到usb模式下操作",
                     "读取字体参数",
                     "读取标题",
                     "读取小票完成"
            },
            new string[]
            {
                "PLU Import Finish",
                "PLU Import Fail",
                "PLU Export Finish",
                "PLU Export Fail",
                "Ok",
                "Cancel",
                "Name",
                "Password",
                fac_string+"mscale"+ver_str,
                "Communication",
                "LoginManger",
                "Help",
                "Welcome",
                "Merchandise",
                "HotKey",
                "Record",
                "Report",
                "Label",
                "Base Setting",
                "LabDesign",
                "Update",
                "Search",
                "CommMode",
                "USB",
                "Ethernet",
                "QW Code",
                "About",
                "PLU NO",
                "Name",
                "Code",
                "Price",
                "Mode",
                "EXP",
                "Tare",
                "13 Code",
                "Shop NO",
                "Make",
                "DownLoad",
                "CallBack",
                "Export",
                "Import",
                "Add",
                "Pannel NO",
                "PrintKey",
                "Time",
                "Weight",
                "Type",
                "Price",
                "Total Price",
                "Not Count",
                "Discount",
                "DevId",
                "count",
                "Sales volume",
                "Sales amount",
                "Not count change",
                "Amount recivable",
                "DevId",
                "SelectDevId",
                "PLU",
                "Form",
                "To",
                "Time",
                "Query",
                "Clear",
                "Print",
                "Report Type",
                "DayReport",
                "DateReport",
                "StallReport",
                "Type",
                "Content",
                "CashierStypePreview",
                "System Para",
                "BarCode",
                "Lock Price",
                "T.P. Last Bit",
                "R1.T.P. L BIT",
                "Auto zero",
                "Units of Net",//79
                "Units of U.P.",
                "Not Count",
                "Max Not count",
                "CashBox",
                "Modify ID",
                "SynTime",//85
                "Xpos",
                "Ypos",
                "Angel",
                "Text",
                "Font",//90
                "Hegitht",
                "Compoent",
                "Description",
                "New",
                "Open",
                "SaveAs",
                "Save",//97
                "DefaultLab",
                "Upgrade Firmware",
                "Initial Sales Database",
                "Receipt title",
                "Receipt head Item 1",
                "Receipt head Item 2",
                "Receipt head Item 3",
                "Receipt head Item 4",
                "Receipt tail Item 1",//106
                "Receipt tail Item 2",
                "Receipt tail Item 3",
                "Receipt tail Item 4",
                "QW code conversion",//110
                "Input",
                "OutPut",
                "Warning:The operation will clear all of the sale Record!",
                "and can\'t be recovered! Input 1234 to continue.",
                "No",//115
                "Addr",
                "State",
                "Width",
                "Height",
                "Lab Size",
                "PrintSet",
                "Preview",
                "Commodity Number",
                "Select",
                "DevId",//125
                "KeyFace",
                "Delete",//127
                "Make NO.",
                "Commodity information",
                "Import NO.",
                "Ready export",
                "PanelSelect",
                "ClearRecord",
                "Date",
                "Double Key Print",
                "Clean up success",
                "Incorrect input password, clear failure",
                "Reserve",
                "Net(kg)",
                "Tare(kg)",
                "Gross(kg)",
                "Origin Price(kg/500g...)",
                "Origin Total",
                "Active Net(kg,500g...)",
                "Active Price(/kg,/500g...)",
                "Price(/kg)",
                "Department",
                "Shop",
                "PrintNo",
                "BarCode",
                "Export NO.",
                "An error occurs when a file is exported, and the file may be occupied\r\n",
                "Download NO.",
                "CallBack NO.",
                "Lab Para",
                "Lab Content",
                "null",
                "CallBack System Para",
                "CallBack System Para Sucess",
                "CallBack System Para Fail",
                "Download System Para",
                "Download System Para Sucess",
                "Download System Para Fail",
                "CallBack Shortcut Key NO.",
                "CallBack Shortcut Key Sucess",
                "CallBack Shortcut Key Fail",
                "Download Shortcut Key NO.",
                "Download Shortcut Key Sucess",
                "Download Shortcut Key Fail",
                "Erase Slae Record",
                "Erase Slae Record Sucess",
                "Erase Slae Record Fail",
                "CallBack Sale Record",
                "CallBack Sale Record Fail",
                "CallBack Sale Record NO.",
                "Ready Upgrade Program",
                "Upgrade Program",
                "Download Font",
                "Download Title",
                "Commodity",
                "Temp Commodity",
                "Sale",
                "Return",
                "PLU Make Finish",
                "File selection error, please select:",
                "Upgrade program is completed", //186
                "Failure of the upgrade program", //187
                "Download PLU to complete",//188
                "Download PLU Failure",//189
                "CallBack PLU Complete",//190
                "CallBack PLU Failure",//191
                "Download Cashier Complete",               //192
                "Download Cashier Failure", //193
                "Download Lab Complete", //194
                "Download Lab Failure", //195
                "CallBack Lab Complete", //196
                "CallBack Lab Failure",//197
                "SynTime Complete",//198
                "SynTime Failure",//199
                "CallBack System Para Complete",//200
                "CallBack System Para Failure",//201
                "Initialization success",//202
                "Resend",//203
                "Initialization Failure",//204
                "Initialization",//205
                "Connection success",//206
                "Cumulative",//207
                "No of items",//208
                "Cumulative Amount",//209
                "Make sure the scale is on first and then start to upgrade",//210
                "Please switch to the USB communication mode",//211
                "Net",//212
                "Subtotal",//213
               "Unable to create Excel object, maybe your machine does not install Excel.",//214
                "The report is empty, no form needs to be exported.",//215
                "No table PLU is found. Please check",//216
                "Save success",//217
                "The current label will be overwritten",//218
                "Prompt",//219
                "Please switch to the Ethernet communication mode",//220
                "Language",//221
                "Chinese",//222
                "English",//223
                "Connect Failure",//224
                "There is a scale device number conflict, please change the scale number",//225
                "Number of connection devices:",//226
                "GrossW",//227
                "AMT",//228
                "Day",//229   
                "Click and view",
                "Scale information",//231
                "Wait for confirmation",
                "Modify device number failure",
                "No equipment was selected and no communication was carried out",
                "Only one choice",
                "Please select a device",
                "The connection device can not be found",
                "Select",
                "Close",//239
                "DownLoad",//240
                "$", //241
                "DownLoad Lab Para", //242
                "CallBack Lab Para",//243
                "Please enter the entire number string", //244
                "out of range",//245
                "Version",//246
                "File checkout failed, Please check",//247
                "Please switch to the USB mode upgrade",//248
                "This operation will clear the sales records on the scale, ensure that sales records are read out or ignored, or switch to USB mode operation.",//249
                "CallBack Font",
                "CallBack Title",
                "CallBack Cashier Complete"

            }
        };

        // 固件升级使用的变量

        public static string update_prg_file_name = "";
        public static string update_font_file_name = "";

        public static bool abort_usb_comm_thread_flag = false;




        /// <summary>
        /// Serializes the label layout into byte_data as two CRLF-terminated ASCII lines and
        /// returns the byte count, which is always 366. The '!0T' line takes 166 bytes: header 6,
        /// size 4, 23 components of 6, barcode 8, reserved 7, '7' and CRLF. The '!0R' line takes
        /// 200 bytes: header 6, 32 components of 6, and CRLF. byte_data must hold at least 366
        /// bytes, and every numeric field is written as two ASCII decimal digits.
        /// </summary>
        public static int MakeSaveLabInfoData(byte[] byte_data)//竖条
        {
            int i = 0;
            int j = 0;
            byte d;
            j = 0;
            // Header '!0T' plus the settings bytes '0','0','A'. ProcessDispLabInfoData with type 0
            // skips exactly these six bytes.
            byte_data[j++] = (byte)'!';
            byte_data[j++] = (byte)'0';
            byte_data[j++] = (byte)'T';

            byte_data[j++] = (byte)'0';//方向顺时针
            byte_data[j++] = (byte)'0';//范围波特率
            byte_data[j++] = (byte)'A';//标签尺寸
            // Width and height take two digits each, so only 0 to 99 round-trip. For example,
            // lab_wid 40 gives '4','0', and 140 would give '4','0' as well.
            byte_data[j++] = (byte)(0x30 + ((ClassLabContent.lab_wid / 10) % 10));
            byte_data[j++] = (byte)(0x30 + ((ClassLabContent.lab_wid / 1) % 10));
            byte_data[j++] = (byte)(0x30 + ((ClassLabContent.lab_height / 10) % 10));
            byte_data[j++] = (byte)(0x30 + ((ClassLabContent.lab_height / 1) % 10));
            // Components 0 to 22. When the loop ends, i is 23, and the barcode block below uses
            // that value as its index.
            for (i = 0; i < 23; i++)
            {
                // A hidden component is written as six '0' digits. The reader treats font code 00
                // as hidden, so a shown component whose CalNumFormFontInfo returns 0 also reads
                // back as hidden.
                if (grpCalssLabContent[i].disp_flag == true)
                {
                    d = grpCalssLabContent[i].CalNumFormFontInfo();
                    byte_data[j++] = (byte)(0x30 + (d / 10) % 10);
                    byte_data[j++] = (byte)(0x30 + (d / 1) % 10);

                    // Positions are stored divided by 8: X_pos 100 becomes 12 ('1','2') and reads
                    // back as 96. Positions therefore return as multiples of 8, and only values
                    // below 800 keep all their digits.
                    d = (byte)(grpCalssLabContent[i].X_pos / 8);
                    byte_data[j++] = (byte)(0x30 + ((d / 10) % 10));
                    byte_data[j++] = (byte)(0x30 + ((d / 1) % 10));

                    d = (byte)(grpCalssLabContent[i].Y_pos / 8);
                    byte_data[j++] = (byte)(0x30 + ((d / 10) % 10));
                    byte_data[j++] = (byte)(0x30 + ((d / 1) % 10));
                }
                else
                {
                    byte_data[j++] = (byte)'0';
                    byte_data[j++] = (byte)'0';

                    byte_data[j++] = (byte)'0';
                    byte_data[j++] = (byte)'0';

                    byte_data[j++] = (byte)'0';
                    byte_data[j++] = (byte)'0';
                }
            }
            //673组件为条码,需要特殊对待
            if (grpCalssLabContent[i].disp_flag == true)
            {
                d = grpCalssLabContent[i].CalNumFormFontInfo();
                byte_data[j++] = (byte)(0x30 + (d / 10) % 10);
                byte_data[j++] = (byte)(0x30 + (d / 1) % 10);

                d = (byte)(grpCalssLabContent[i].X_pos / 8);
                byte_data[j++] = (byte)(0x30 + ((d / 10) % 10));
                byte_data[j++] = (byte)(0x30 + ((d / 1) % 10));

                d = (byte)(grpCalssLabContent[i].Y_pos / 8);
                byte_data[j++] = (byte)(0x30 + ((d / 10) % 10));
                byte_data[j++] = (byte)(0x30 + ((d / 1) % 10));

                // The barcode height is a fourth field, counted in code_height_unit steps. The
                // reader caps it at 10 steps, so Height 90 is written as '1','5' but comes back as
                // 60.
                d = (byte)(grpCalssLabContent[i].Height / ClassGloalVar.code_height_unit);
                byte_data[j++] = (byte)(0x30 + ((d / 10) % 10));
                byte_data[j++] = (byte)(0x30 + ((d / 1) % 10));
            }
            else
            {
                // A hidden barcode still takes all eight digits, so the fields after it stay at
                // fixed offsets.
                byte_data[j++] = (byte)'0';
                byte_data[j++] = (byte)'0';

                byte_data[j++] = (byte)'0';
                byte_data[j++] = (byte)'0';

                byte_data[j++] = (byte)'0';
                byte_data[j++] = (byte)'0';

                byte_data[j++] = (byte)'0';
                byte_data[j++] = (byte)'0';
            }

            // Seven reserved '0' digits and the literal '7' close the first line;
            // ProcessDispLabInfoData stops reading before these bytes.
            for (int b_i = 0; b_i < 7; b_i++)
            {
                byte_data[j++] = (byte)(0x30);//保留
            }

            byte_data[j++] = (byte)'7';

            byte_data[j++] = 0x0d;
            byte_data[j++] = 0x0a;

            // The second line uses the same six-byte header form with 'R' but has no size field,
            // so its components start right after the header.
            byte_data[j++] = (byte)'!';
            byte_data[j++] = (byte)'0';
            byte_data[j++] = (byte)'R';

            byte_data[j++] = (byte)'0';//方向顺时针
            byte_data[j++] = (byte)'0';//范围波特率
            byte_data[j++] = (byte)'A';//标签尺寸

            // Components 24 to 55, 32 entries of six digits each. Slot 23 is not repeated here.
            for (i = 24; i < 56; i++)
            {
                if (grpCalssLabContent[i].disp_flag == true)
                {
                    d = grpCalssLabContent[i].CalNumFormFontInfo();
                    byte_data[j++] = (byte)(0x30 + (d / 10) % 10);
                    byte_data[j++] = (byte)(0x30 + (d / 1) % 10);

                    d = (byte)(grpCalssLabContent[i].X_pos / 8);
                    byte_data[j++] = (byte)(0x30 + ((d / 10) % 10));
                    byte_data[j++] = (byte)(0x30 + ((d / 1) % 10));

                    d = (byte)(grpCalssLabContent[i].Y_pos / 8);
                    byte_data[j++] = (byte)(0x30 + ((d / 10) % 10));
                    byte_data[j++] = (byte)(0x30 + ((d / 1) % 10));
                }
                else
                {
                    byte_data[j++] = (byte)'0';
                    byte_data[j++] = (byte)'0';

                    byte_data[j++] = (byte)'0';
                    byte_data[j++] = (byte)'0';

                    byte_data[j++] = (byte)'0';
                    byte_data[j++] = (byte)'0';
                }
            }
            byte_data[j++] = 0x0d;
            byte_data[j++] = 0x0a;

            return j;
        }






        /// <summary>
        /// Builds one ASCII record per PLU grid row into data and returns the total length. Records
        /// vary in size, because decimal points are dropped and the name is length-prefixed, so
        /// data must be sized for the longest rows expected. Each record is '!0V', a four-digit row
        /// number, 'A', the fixed fields, 'B', the name, 'C', CRLF and a 0x03 byte.
        /// </summary>
        public static int MakeSavePluInfoData(byte[] data, FormMain frm)
        {
            byte[] tmp_byte0 = new byte[512];
            byte[] tmp_byte = new byte[128];
            FormMain tmp_frm = frm;
            string tmp_str;
            int i = 0;
            int j = 0;
            int m = 0;
            int k = 0;
            int len = 0;

            i = 0;
            // Rows are read in order until the first one whose column 0 is null; any later rows
            // are not written.
            while (i < tmp_frm.dataGridPlu.Rows.Count)
            {
                if ((tmp_frm.dataGridPlu.Rows[i].Cells[0].Value == null))
                {
                    break;
                }

                data[j++] = (byte)'!';
                data[j++] = (byte)'0';
                data[j++] = (byte)'V';

                // k is the 1-based record number, so row 0 is written as "0001" and row 41 as
                // "0042".
                k = i + 1;
                tmp_str = k.ToString().PadLeft(4, '0');
                tmp_byte = Encoding.ASCII.GetBytes(tmp_str);
                data[j++] = tmp_byte[0];
                data[j++] = tmp_byte[1];
                data[j++] = tmp_byte[2];
                data[j++] = tmp_byte[3];

                data[j++] = (byte)'A';

                // Each cell is cast to string, so the columns read here must hold strings. A
                // shorter value is left-padded with '0', and only the first bytes the loop copies
                // are used, here 7: "30" becomes "0000030".
                tmp_str = (string)tmp_frm.dataGridPlu.Rows[k - 1].Cells[2].Value;//2为保质期
                if (tmp_str.Length < 7)
                {
                    tmp_str = tmp_str.ToString().PadLeft(7, '0');
                }
                tmp_byte = Encoding.ASCII.GetBytes(tmp_str);
                for (m = 0; m < 7; m++)
                {
                    data[j++] = tmp_byte[m];
                }

                // Tare is padded to 7 characters, then '.' (0x2e) bytes among those 7 are skipped.
                // So "1.500" becomes "001.500" and is written as the six digits "001500", while a
                // value without a point writes all 7.
                tmp_str = (string)tmp_frm.dataGridPlu.Rows[k - 1].Cells[3].Value;//皮重
                if (tmp_str.Length < 7)
                {
                    tmp_str = tmp_str.ToString().PadLeft(7, '0');
                }
                tmp_byte = Encoding.ASCII.GetBytes(tmp_str);
                for (m = 0; m < 7; m++)
                {
                    if (tmp_byte[m] != 0x2e)
                    {
                        data[j++] = tmp_byte[m];
                    }
                }
                tmp_str = (string)tmp_frm.dataGridPlu.Rows[k - 1].Cells[4].Value;

                // The mode text is looked up in the current language's plu_mode_group row, and its
                // position is written as one digit: "定重" in Chinese mode gives '2'. When the
                // lookup returns -1, for instance for text in the other language, '0' is written.
                int n = Comm.FindStrGroupIndex(plu_mode_group[language_mode], tmp_str);
                if (n != -1)
                {
                    data[j++] = (byte)(0x30 + n);
                }
                else
                {
                    data[j++] = (byte)'0';
                }
                for (m = 0; m < 6; m++)
                {
                    data[j++] = (byte)('0');//保留
                }
                // Department is padded to 3 digits, so "7" becomes "007".
                tmp_str = (string)tmp_frm.dataGridPlu.Rows[(k - 1)].Cells[5].Value;//部门
                if (tmp_str.Length < 3)
                {
                    tmp_str = tmp_str.ToString().PadLeft(3, '0');
                }
                tmp_byte = Encoding.ASCII.GetBytes(tmp_str);
                for (m = 0; m < 3; m++)
                {
                    data[j++] = tmp_byte[m];
                }

                // The print number comes from column 8 but is placed before the code from column
                // 7. The record's field order is fixed and does not follow the grid's column
                // order.
                tmp_str = (string)tmp_frm.dataGridPlu.Rows[(k - 1)].Cells[8].Value;//打印编号
                if (tmp_str.Length < 2)
                {
                    tmp_str = tmp_str.ToString().PadLeft(2, '0');
                }
                tmp_byte = Encoding.ASCII.GetBytes(tmp_str);
                for (m = 0; m < 2; m++)
                {
                    data[j++] = tmp_byte[m];
                }

                for (m = 0; m < 2; m++)
                {
                    data[j++] = (byte)(0x30);//保留
                }

                // The 13-digit code is left-padded with '0', so "6901234" becomes "0000006901234".
                tmp_str = (string)tmp_frm.dataGridPlu.Rows[k - 1].Cells[7].Value;//13位码
                if (tmp_str.Length < 13)
                {
                    tmp_str = tmp_str.ToString().PadLeft(13, '0');
                }
                tmp_byte = Encoding.ASCII.GetBytes(tmp_str);
                for (m = 0; m < 13; m++)
                {
                    data[j++] = tmp_byte[m];
                }

                // Price is padded to 6 characters, and points are skipped as for tare. So "12.50"
                // becomes "012.50" and is written as "01250", five bytes.
                tmp_str = (string)tmp_frm.dataGridPlu.Rows[k - 1].Cells[6].Value;//价格
                if (tmp_str.Length < 6)
                {
                    tmp_str = tmp_str.ToString().PadLeft(6, '0');
                }
                tmp_byte = Encoding.ASCII.GetBytes(tmp_str);
                for (m = 0; m < 6; m++)
                {
                    if (tmp_byte[m] != 0x2e)
                    {
                        data[j++] = tmp_byte[m];
                    }
                }
                // 28 reserved '0' bytes, then 'B' opens the name section.
                for (m = 0; m < 28; m++)
                {
                    data[j++] = (byte)(0x30);//保留
                }

                data[j++] = (byte)'B';//标识为商品数据

                // An empty name is replaced by a single space, so the length byte below is at
                // least 1.
                tmp_str = (string)tmp_frm.dataGridPlu.Rows[k - 1].Cells[1].Value;//品名
                if (tmp_str == "")
                {
                    tmp_str = " ";
                }

                // The name is cut to 30 characters and then encoded with Encoding.Default. The
                // byte count, not the character count, goes into the length byte, so 30 characters
                // in a double-byte code page give a length of 60.
                len = tmp_str.Length;
                if (len > 30)
                {
                    tmp_str = tmp_str.Substring(0, 30);
                }
                tmp_byte = Encoding.Default.GetBytes(tmp_str);
                // The cast keeps the low byte of the length. The 30-character cap keeps it far
                // below 256 even at 3 bytes per character, which gives 90.
                data[j++] = (byte)tmp_byte.Length;
                for (m = 0; m < tmp_byte.Length; m++)
                {
                    data[j++] = tmp_byte[m];
                }

                // 'C', CRLF and the 0x03 byte end every record, including the last one.
                data[j++] = (byte)'C';//标识为商品数据
                data[j++] = 0x0d;
                data[j++] = 0x0a;

                data[j++] = 0x03;  //记录之间加so分隔

                i++;
            }
            return j;
        }







        /// <summary>
        /// Reads back the '!0T' line written by MakeSaveLabInfoData: the label size, components 0
        /// to 22, and the barcode at slot 23. Each field is (tens - 0x30) * 10 + (units - 0x30), so
        /// '3','7' gives 37. Results go into the static ClassLabContent size fields and into
        /// grpCalssLabContent.
        /// </summary>
        public static void ProcessDispLabInfoData(byte[] data, int len, byte type)
        {
            int i, tmp;
            int k = 0;

            // Type 0 expects the six-byte header the writer produces. Any other type assumes a
            // header one byte shorter, with the size field at offset 5.
            if (type == 0)
            {
                k += 6;
            }
            else
            {
                k += 5;
            }

            ClassLabContent.lab_wid = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
            k += 2;
            ClassLabContent.lab_height = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
            k += 2;

            // A font code of 0 marks the component hidden. In that case only disp_flag is cleared,
            // so the earlier font and position stay in the object. Stored positions are multiplied
            // back by 8, so 12 becomes 96.
            for (i = 0; i < 23; i++)
            {
                tmp = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
                k += 2;
                int X_pos = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
                k += 2;
                int Y_pos = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
                k += 2;

                if (tmp != 0)
                {
                    grpCalssLabContent[i].ClaFontInfoFormNum(tmp);
                    grpCalssLabContent[i].disp_flag = true;

                    grpCalssLabContent[i].X_pos = (X_pos * 8);
                    grpCalssLabContent[i].Y_pos = (Y_pos * 8);
                }
                else
                {
                    grpCalssLabContent[i].disp_flag = false;
                }
            }
            //673条码特殊对待
            tmp = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
            k += 2;
            int X_pos1 = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
            k += 2;
            int Y_pos1 = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
            k += 2;
            // The fourth barcode field is the height in code_height_unit steps. i is 23 here
            // because the loop above ended there.
            int z = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
            k += 2;


            if (tmp != 0)
            {
                grpCalssLabContent[i].ClaFontInfoFormNum(tmp);
                grpCalssLabContent[i].disp_flag = true;

                grpCalssLabContent[i].X_pos = X_pos1 * 8;
                grpCalssLabContent[i].Y_pos = Y_pos1 * 8;
                // Height steps are capped at 10, so with code_height_unit 6 a barcode never reads
                // back taller than 60, whatever value was stored.
                if (z > 10)
                {
                    z = 10;
                }
                grpCalssLabContent[i].Height = z * ClassGloalVar.code_height_unit;
            }
            else
            {
                grpCalssLabContent[i].disp_flag = false;
            }
        }




        /// <summary>
        /// Reads back the '!0R' line: after the same type-dependent header skip, it reads six-digit
        /// entries for components 24 to 55. This line has no label-size field. A hidden entry only
        /// clears disp_flag and leaves the rest of the component unchanged.
        /// </summary>
        public static void ProcessDispLabTxtData(byte[] data, int len, byte type)
        {
            int i, tmp;
            int k = 0;

            if (type == 0)
            {
                k += 6;
            }
            else
            {
                k += 5;
            }

            // With type 0, the first entry starts at offset 6 and entry 55 ends at offset 6 + 32 *
            // 6 = 198, just before the CRLF the writer appends.
            for (i = 24; i < 56; i++)
            {
                tmp = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
                k += 2;
                int X_pos = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
                k += 2;
                int Y_pos = ((data[k] - 0x30) * 10) + ((data[k + 1] - 0x30));
                k += 2;

                if (tmp != 0)
                {
                    grpCalssLabContent[i].ClaFontInfoFormNum(tmp);
                    grpCalssLabContent[i].disp_flag = true;

                    grpCalssLabContent[i].X_pos = (X_pos * 8);
                    grpCalssLabContent[i].Y_pos = (Y_pos * 8);
                }
                else
                {
                    grpCalssLabContent[i].disp_flag = false;
                }
            }
        }

        /// <summary>
        /// Returns orgin_index unchanged, so callers get back the index they passed in whatever
        /// flag is.
        /// </summary>
        public static int CodeIndexTurn(int orgin_index, int flag)
        {
            return orgin_index;
        }
    }

}
