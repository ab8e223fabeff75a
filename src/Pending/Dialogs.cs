// TEMPORARY placeholder so that main compiles: delete this file when the real dialogs land.
using System;
using System.Windows.Forms;
namespace UsbApp
{
    public class FormPluNum : Form { }
    public class FormSynTime : Form { }
    public class FormSelectIp : Form { public static string select_ip, select_dev_id; }
    public class ClassSelectQuery { public DateTime start_query_date, end_query_date; public int start_query_plu, end_query_plu; public string cur_select_addr; }
    public class FormQueryRecord : Form { public FormQueryRecord(FormMain f, ClassSelectQuery q) { } }
    public class FormMyPrint : Form { public FormMyPrint(DataGridView g) { } }
    public class FormShortKeyFace : Form { public FormShortKeyFace(DataGridView g, int m) { } }
    public class FormClrRecord : Form { public FormClrRecord(FormMain f) { } }
    public class FormClrAllRecord : Form { public FormClrAllRecord(FormMain f) { } }
    public class FormUser : Form { public FormUser(FormMain f) { } }
    public class FormCharTool : Form { }
    public class FormAbout : Form { }
    public class FormViewNetDevINfo : Form { }
}
