/*
 * Holds the main window's state and lets worker threads read and change its controls safely. The
 * constructor binds one delegate to each private callback, and the public wrappers pass those
 * delegates to Control.Invoke, so the callback runs on the thread that owns the control while the
 * caller waits. Each callback reads or sets a single combo box, text box, label or grid. PLU rows
 * and sale records that arrive this way go into grids and are also saved to an Access database
 * through OleDb, either with adapter_plu.Update or with ExecuteAccessNonQuery. A wrapper works
 * only after the constructor has created its delegate and the target control has a window handle.
 * The constructor also fills the shared font scale table, creates the label content objects and
 * checks for a USB HID device with fixed ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using System.Drawing.Imaging;
using UsbApp;
using System.Data.OleDb;

namespace UsbApp
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Set to false in the constructor.
        /// </summary>
        private bool tab_plu_firse_enter_flag;
        private Point startP;
        private Point curP = new Point();
        private Point endP;
        /// <summary>
        /// Starts as an empty string in the constructor.
        /// </summary>
        private string disp_select_item_str;

        string m_ConStr;

        /// <summary>
        /// Saves the PLU DataTable to the database in UpDateGridPluCallBack, but only for o_type 1
        /// and 2.
        /// </summary>
        System.Data.OleDb.OleDbDataAdapter adapter_plu;
        System.Data.OleDb.OleDbDataAdapter adapter_lab;
        System.Data.DataTable dt_lab;

        /// <summary>
        /// This pair and the paper pair below start at -1 in the constructor, a value that matches
        /// no grid row or column index.
        /// </summary>
        private int bk_plu_grid_col;
        private int bk_plu_grid_row;

        private int bk_paper_grid_col;
        private int bk_paper_grid_row;

        DataSet DataSet_plu;
        DataSet DataSet_lab;
        /// <summary>
        /// Opened and closed around each command in UpDateGridPluCallBack and
        /// ExecuteAccessNonQuery. Both expect it to be closed on entry, because
        /// OleDbConnection.Open throws InvalidOperationException on a connection that is already
        /// open.
        /// </summary>
        public System.Data.OleDb.OleDbConnection thisConnection;
        public int select_down_plu_row = 0;
        bool mdFlag = false;
        private ComboBox cmb_Temp = new ComboBox();
        /// <summary>
        /// GDI call that builds a logical font from a LOGFONT structure and returns its handle, or
        /// IntPtr.Zero on failure.
        /// </summary>
        [DllImport("gdi32.dll")]
        internal static extern IntPtr CreateFontIndirect([In] LOGFONT lplf);
        Thread myMainThread;
        /// <summary>
        /// Receives this form in the constructor, so it can call back into the form.
        /// </summary>
        ClassSearchNet class_search_net;

        /// <summary>
        /// Each UPdate delegate field holds a callback that writes one control. The public wrappers
        /// hand these to Invoke, so each field must be set in the constructor before its wrapper is
        /// used.
        /// </summary>
        private UPdateGridPaperParaDelegate UpdateGridPaperParaDelegate;
        private UPdateGridPaperStrDelegate UpdateGridPaperStrDelegate;
        private UPdateNetStateDelegate UpdateNetStateDelegate;
        private UPdateGridPluDelegate UpdateGridPluDelegate;
        private UPdateGridLabDelegate UpdateGridLabDelegate;
        private UPdateCboCodeSetIndexDelegate UpdateCboCodeSetIndexDelegate;
        private UPdateCboLockPriceIndexDelegate UpdateCboLockPriceIndexDelegate;
        private UPdateCboSetFenIndexDelegate UpdateCboSetFenIndexDelegate;
        private UPdateCboSetLiIndexDelegate UpdateCboSetLiIndexDelegate;
        private UPdateCboPrintClrIndexDelegate UpdateCboPrintClrIndexDelegate;
        private UPdateCboWeightUnitIndexDelegate UpdateCboWeightUnitIndexDelegate;
        private UPdateCboPriceUnitIndexDelegate UpdateCboPriceUnitIndexDelegate;
        private UPdateCboWipeZeroIndexDelegate UpdateCboWipeZeroIndexDelegate;
        private UPdateCboMbDriveIndexDelegate UpdateCboMbDriveIndexDelegate;
        private UPdateCboDoubleKeyPrintIndexDelegate UpdateCboDoubleKeyPrintIndexDelegate;
        private UPdateTextWipeRangeDelegate UpdateTextWipeRangeDelegate;
        private UPdateTextModifyAddrDelegate UpdateTextModifyAddrDelegate;
        private UPdateGridKeyDelegate UpdateGridKeyDelegate;
        private UPdatelblDispAddrDelegate UpdatelblDispAddrDelegate;
        private UPdateGridSaleRecordDelegate UpdateGridSaleRecordDelegate;
        /// <summary>
        /// Each GEt delegate field holds a callback that returns a control's current value. The Get
        /// wrappers run them through Invoke and unbox the object result.
        /// </summary>
        private GEtCboCodeSetIndexDelegate GetCboCodeSetIndexDelegate;
        private GEtCboLockPriceIndexDelegate GetCboLockPriceIndexDelegate;
        private GEtCboSetFenIndexDelegate GetCboSetFenIndexDelegate;
        private GEtCboSetLiIndexDelegate GetCboSetLiIndexDelegate;
        private GEtCboPrintClrIndexDelegate GetCboPrintClrIndexDelegate;
        private GEtCboWeightUnitIndexDelegate GetCboWeightUnitIndexDelegate;
        private GEtCboPriceUnitIndexDelegate GetCboPriceUnitIndexDelegate;
        private GEtCboWipeZeroIndexDelegate GetCboWipeZeroIndexDelegate;
        private GEtCboMbDriveIndexDelegate GetCboMbDriveIndexDelegate;
        private GEtCboDoubleKeyPrintIndexDelegate GetCboDoubleKeyPrintIndexDelegate;
        private GEtTextWipeRangeDelegate GetTextWipeRangeDelegate;
        private GEtTextModifyAddrDelegate GetTextModifyAddrDelegate;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Its ProductId and VendorId are set in the constructor before the presence check runs.
        /// </summary>
        private UsbLibrary.UsbHidPort usb;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private MenuStrip mainMenu;
        private ToolStripMenuItem mniCommSet;
        private ToolStripMenuItem mniSearchNetDev;
        private TabControl tabControl;
        private TabPage tabWelcom;
        private TabPage tabPlu;
        private ListBox lb_message;
        private Button btn_send;
        private TextBox tb_send;
        private Button btnMakePlu;
        private Button btnPluRead;
        private Button btnPluDown;
        private TabPage tabLabDesgn;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private ImageList imageList1;
        private ComboBox cboLabFont;
        private System.Windows.Forms.Label label4;
        private NumericUpDown numUD_y;
        private NumericUpDown numUD_x;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private ComboBox cboLabAngel;
        private System.Windows.Forms.Label label1;
        private SplitContainer splitContainer3;
        private TextBox textLabItem;
        private System.Windows.Forms.Label label5;
        private DataGridViewCheckBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private panelLib2.panelLib2 panelSetLabSize;
        private panelLib2.panelLib2 panelLabDispSItem;
        public ToolStripStatusLabel tssStateInfo;
        /// <summary>
        /// Its DataSource must be a DataTable, because UpDateGridPluCallBack casts it to one.
        /// </summary>
        public DataGridView dataGridPlu;
        private ComboBox cboDataPluMode;
        private Button btnExportPlu;
        private Button btnImportPlu;
        private TabPage tabShortKey;
        private DataGridViewTextBoxColumn c_key_no;
        private DataGridViewTextBoxColumn c_key_plu_no;
        private DataGridViewTextBoxColumn c_key_plu_name;
        private EventLog eventLog1;
        private Button btnReadShortKey;
        private Button btnDownShortKey;
        private ComboBox cboCodeHeight;
        private System.Windows.Forms.Label label6;
        private Button btnNewLab;
        private Button btnOpenLab;
        private Button btnSaveAsLab;
        private panelLib2.panelLib2 panDispLabName;
        private Button btnSaveLab;
        private Button btnDefLab;
        private Button btnUpLab;
        private Button btnDownLab;
        /// <summary>
        /// Rows are addressed 1-based by UpDateGridLabCallBack, which also mirrors row text into
        /// ClassGloalVar.grpCalssLabContent at the same position.
        /// </summary>
        public DataGridView dataGridLab;
        private ListBox lb_read;
        private TabPage tabSetPara;
        private GroupBox grpSysPara;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private Button btnSynTime;
        private Button btnReadSysPara;
        private Button btnDownSysPara;
        public ComboBox cboPriceUnit;
        public ComboBox cboWeightUnit;
        public ComboBox cboPrintClr;
        public ComboBox cboSetLi;
        public ComboBox cboSetFen;
        public ComboBox cboLockPrice;
        public ComboBox cboWipeZero;
        public TextBox textWipeRange;
        public ComboBox cboMbDrive;
        public ComboBox cboDoubleKeyPrint;
        public DataGridView dataGridKey;
        private TabPage tabSaleRecord;
        private System.Windows.Forms.Label lblDispCurAddr;
        private System.Windows.Forms.Label lblCurAddr;
        private Button btnPrintRecord;
        private Button btnQueryRecord;
        private Button btnClrRecord;
        private Button btnReadSaleData;
        /// <summary>
        /// Needs at least 11 columns: UpdateGridSaleRecordCallBack reads and writes cells 0 to 10
        /// of each row.
        /// </summary>
        private DataGridView gridSaleRecord;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column9;
        private DataGridViewTextBoxColumn Column10;
        private DataGridViewTextBoxColumn Column11;
        private DataGridViewTextBoxColumn Column12;
        private DataGridViewTextBoxColumn Column13;
        private DataGridViewTextBoxColumn Column14;
        private TabPage tabSaleReport;
        private GroupBox grpReportType;
        private RadioButton rbDevReport;
        private RadioButton rbMonthReport;
        private RadioButton rbDayReport;
        private ComboBox cboReportAddr;
        private System.Windows.Forms.Label labReportAddr;
        private GroupBox grpReportDate;
        public DateTimePicker dtpEndReport;
        public DateTimePicker dtpStartReport;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private GroupBox grpReportPlu;
        private TextBox textEndReportPlu;
        private System.Windows.Forms.Label label23;
        private TextBox textStartReportPlu;
        private System.Windows.Forms.Label label24;
        private Button btnPrintReport;
        private Button btnQueryReport;
        private DataGridView dataGridReport;
        private TabPage tabPaperSet;
        private DataGridViewTextBoxColumn Column16;
        private DataGridViewTextBoxColumn Column17;
        private Button btnDownpaper;
        /// <summary>
        /// Column 0 shows a font name picked by UpDateGridPaperParaCallBack, and column 1 shows
        /// text set by UpDateGridPaperStrCallBack.
        /// </summary>
        public DataGridView dataGridPaper;
        private TabPage tabSysUpdate;
        private Button btnUpdatePrg;
        private GroupBox grpPaperView;
        private panelLib2.panelLib2 panPaperView;
        private ComboBox cboPaperFont;
        private ToolStripMenuItem mniCommMode;
        private ToolStripMenuItem mniUsbComm;
        private ToolStripMenuItem mniEthComm;
        private ToolStripMenuItem mniUserManger;
        public ToolStripStatusLabel tssDevState;
        private PictureBox pictureBox1;
        private GroupBox grpShortKey;
        private Button btnPrintShortKeyFace;
        private ComboBox cboKeyBoardIndex;
        private System.Windows.Forms.Label labKeyBoardSel;
        private Button btnAddPlu;
        private Button btnClrAllRecord;
        private ToolStripMenuItem mniHelp;
        private ToolStripMenuItem mniQrCode;
        private ToolStripMenuItem mniAbout;
        private Button btnUpdateFontBase;
        public panelLib2.panelLib2 panLabDisp;
        private ToolStripMenuItem mniLanguage;
        private ToolStripMenuItem mniCh;
        private ToolStripMenuItem mniEn;
        private ToolStripStatusLabel tssNetDevCount;
        private ContextMenuStrip CMgridPluPop;
        private ToolStripMenuItem CMDownPLu;
        private panelLib2.panelLib2 panPluFileName;
        private Button btnSavePluFile;
        private Button btnOpenPluFile;
        private Button btnSaveAsPlu;
        public ComboBox cboCodeSet;
        private GroupBox grpCodeSet;
        private Button btnReadPaper;

        public FormMain()
        {
            // Must run first, because it creates usb and every control that the lines below and
            // the callbacks use.
            InitializeComponent();

            disp_select_item_str = "";
            tab_plu_firse_enter_flag = false;

            // Resets the shared static flags, so other code sees an idle main thread, no device
            // info read yet and an uninitialised PLU grid.
            Comm.main_thread_busy_flag = false;
            Comm.read_dev_info_sucess_flag = false;
            ClassGloalVar.dg_plu_init_finish_flag = false;

            bk_plu_grid_col = -1;
            bk_plu_grid_row = -1;

            bk_paper_grid_col = -1;
            bk_paper_grid_row = -1;

            // "invalid" marks that no USB device address is known yet.
            ClassGloalVar.cur_usb_dev_addr = "invalid";
            class_search_net = new ClassSearchNet(this);

            // Every delegate is bound here, before any wrapper can be called. A wrapper whose
            // delegate field is still null fails when Invoke is given that null.
            UpdateNetStateDelegate = new UPdateNetStateDelegate(UpdateNetStateCallBack);
            UpdateGridPluDelegate = new UPdateGridPluDelegate(UpDateGridPluCallBack);
            UpdateGridLabDelegate = new UPdateGridLabDelegate(UpDateGridLabCallBack);
            UpdateGridPaperParaDelegate = new UPdateGridPaperParaDelegate(UpDateGridPaperParaCallBack);
            UpdateGridPaperStrDelegate = new UPdateGridPaperStrDelegate(UpDateGridPaperStrCallBack);

            UpdateGridSaleRecordDelegate = new UPdateGridSaleRecordDelegate(UpdateGridSaleRecordCallBack);

            UpdateCboCodeSetIndexDelegate = new UPdateCboCodeSetIndexDelegate(UpdateCboCodeSetIndexCallBack);
            UpdateCboLockPriceIndexDelegate = new UPdateCboLockPriceIndexDelegate(UpdateCboLockPriceIndexCallBack);
            UpdateCboSetFenIndexDelegate = new UPdateCboSetFenIndexDelegate(UpdateCboSetFenIndexCallBack);
            UpdateCboSetLiIndexDelegate = new UPdateCboSetLiIndexDelegate(UpdateCboSetLiIndexCallBack);
            UpdateCboPrintClrIndexDelegate = new UPdateCboPrintClrIndexDelegate(UpdateCboPrintClrIndexCallBack);
            UpdateCboWeightUnitIndexDelegate = new UPdateCboWeightUnitIndexDelegate(UpdateCboWeightUnitIndexCallBack);
            UpdateCboPriceUnitIndexDelegate = new UPdateCboPriceUnitIndexDelegate(UpdateCboPriceUnitIndexCallBack);
            UpdateCboWipeZeroIndexDelegate = new UPdateCboWipeZeroIndexDelegate(UpdateCboWipeZeroIndexCallBack);
            UpdateCboMbDriveIndexDelegate = new UPdateCboMbDriveIndexDelegate(UpdateCboMbDriveIndexCallBack);
            UpdateCboDoubleKeyPrintIndexDelegate = new UPdateCboDoubleKeyPrintIndexDelegate(UpdateCboDoubleKeyPrintIndexCallBack);
            UpdateTextWipeRangeDelegate = new UPdateTextWipeRangeDelegate(UpdateTextWipeRangeCallBack);
            UpdateTextModifyAddrDelegate = new UPdateTextModifyAddrDelegate(UpdateTextModifyAddrCallBack);
            UpdatelblDispAddrDelegate = new UPdatelblDispAddrDelegate(UpdatelblDispAddrCallBack);
            
            GetCboCodeSetIndexDelegate = new GEtCboCodeSetIndexDelegate(GetCboCodeSetIndexCallBack);
            GetCboLockPriceIndexDelegate = new GEtCboLockPriceIndexDelegate(GetCboLockPriceIndexCallBack);
            GetCboSetFenIndexDelegate = new GEtCboSetFenIndexDelegate(GetCboSetFenIndexCallBack);
            GetCboSetLiIndexDelegate = new GEtCboSetLiIndexDelegate(GetCboSetLiIndexCallBack);
            GetCboPrintClrIndexDelegate = new GEtCboPrintClrIndexDelegate(GetCboPrintClrIndexCallBack);
            GetCboWeightUnitIndexDelegate = new GEtCboWeightUnitIndexDelegate(GetCboWeightUnitIndexCallBack);
            GetCboPriceUnitIndexDelegate = new GEtCboPriceUnitIndexDelegate(GetCboPriceUnitIndexCallBack);
            GetCboWipeZeroIndexDelegate = new GEtCboWipeZeroIndexDelegate(GetCboWipeZeroIndexCallBack);
            GetCboMbDriveIndexDelegate = new GEtCboMbDriveIndexDelegate(GetCboMbDriveIndexCallBack);
            GetCboDoubleKeyPrintIndexDelegate = new GEtCboDoubleKeyPrintIndexDelegate(GetCboDoubleKeyPrintIndexCallBack);
            GetTextWipeRangeDelegate = new GEtTextWipeRangeDelegate(GetTextWipeRangeCallBack);
            
            UpdateGridKeyDelegate =new UPdateGridKeyDelegate(UpdateDataGridKeyCallBack);

            // Fills font_scale slots 0 to 7 in a fixed order, so slot i always refers to the i-th
            // named scale array in this list.
            ClassLabContent.font_scale[0] = ClassLabContent.font_scale_8_16;
            ClassLabContent.font_scale[1] = ClassLabContent.font_scale_8_32;
            ClassLabContent.font_scale[2] = ClassLabContent.font_scale_12_24;
            ClassLabContent.font_scale[3] = ClassLabContent.font_scale_12_48;
            ClassLabContent.font_scale[4] = ClassLabContent.font_scale_16_16;
            ClassLabContent.font_scale[5] = ClassLabContent.font_scale_16_32;
            ClassLabContent.font_scale[6] = ClassLabContent.font_scale_24_24;
            ClassLabContent.font_scale[7] = ClassLabContent.font_scale_24_48;

            // Creates one ClassLabContent for each slot of grpCalssLabContent and passes it that
            // slot's index. UpDateGridLabCallBack later writes str_content into these objects.
            for (int i = 0; i < ClassGloalVar.grpCalssLabContent.Length; i++)
            {
                ClassGloalVar.grpCalssLabContent[i] = new ClassLabContent(i);
            }

            try
            {
                // The ids are set before CheckDevicePresent, so the presence check looks for a
                // device matching them.
                usb.ProductId = 0x302;
                usb.VendorId = 0x2017;
                usb.CheckDevicePresent();
            }
            catch (Exception error)
            {
                // Any exception from the USB setup is only shown in a message box. The constructor
                // still finishes and the form still opens.
                MessageBox.Show(error.ToString());
            }
        }


        #region=======获取接收数据方法===========
        /// <summary>
        /// Each Get...CallBack in this region returns its control's SelectedIndex, which is -1 when
        /// nothing is selected. The Get wrappers run them on the UI thread.
        /// </summary>
        int GetCboCodeSetIndexCallBack()
        {
            return cboCodeSet.SelectedIndex;
        }

        int GetCboLockPriceIndexCallBack()
        {
            return cboLockPrice.SelectedIndex;
        }

        int GetCboSetFenIndexCallBack()
        {
            return cboSetFen.SelectedIndex;
        }

        int GetCboSetLiIndexCallBack()
        {
            return cboSetLi.SelectedIndex;
        }

        int GetCboPrintClrIndexCallBack()
        {
            return cboPrintClr.SelectedIndex;
        }

        int GetCboWeightUnitIndexCallBack()
        {
            return cboWeightUnit.SelectedIndex;
        }

        int GetCboPriceUnitIndexCallBack()
        {
            return cboPriceUnit.SelectedIndex;
        }

        int GetCboWipeZeroIndexCallBack()
        {
            return cboWipeZero.SelectedIndex;
        }

        int GetCboMbDriveIndexCallBack()
        {
            return cboMbDrive.SelectedIndex;
        }

        int GetCboDoubleKeyPrintIndexCallBack()
        {
            return cboDoubleKeyPrint.SelectedIndex;
        }

        string GetTextWipeRangeCallBack()
        {
            return textWipeRange.Text;
        }

        /// <summary>
        /// Control.Invoke runs the delegate on the thread that owns cboCodeSet, blocks until it
        /// returns, and hands back an object that is unboxed to int. Called from the UI thread, the
        /// delegate simply runs right away. Invoke throws InvalidOperationException if the
        /// control's handle has not been created yet.
        /// </summary>
        public int GetCboCodeSetIndex()
        {
            return (int)(cboCodeSet.Invoke(GetCboCodeSetIndexDelegate));
        }

        public int GetCboLockPriceIndex()
        {
            return (int)(cboLockPrice.Invoke(GetCboLockPriceIndexDelegate));
        }

        public int GetCboSetFenIndex()
        {
            return (int)(cboSetFen.Invoke(GetCboSetFenIndexDelegate));
        }

        public int GetCboSetLiIndex()
        {
            return (int)(cboSetLi.Invoke(GetCboSetLiIndexDelegate));
        }

        public int GetCboPrintClrIndex()
        {
            return (int)(cboPrintClr.Invoke(GetCboPrintClrIndexDelegate));
        }

        public int GetCboWeightUnitIndex()
        {
            return (int)(cboWeightUnit.Invoke(GetCboWeightUnitIndexDelegate));
        }

        public int GetCboPriceUnitIndex()
        {
            return (int)(cboPriceUnit.Invoke(GetCboPriceUnitIndexDelegate));
        }

        public int GetCboWipeZeroIndex()
        {
            return (int)(cboWipeZero.Invoke(GetCboWipeZeroIndexDelegate));
        }

        public int GetCboMbDriveIndex()
        {
            return (int)(cboMbDrive.Invoke(GetCboMbDriveIndexDelegate));
        }

        public int GetCboDoubleKeyPrintIndex()
        {
            return (int)(cboDoubleKeyPrint.Invoke(GetCboDoubleKeyPrintIndexDelegate));
        }

        /// <summary>
        /// Same pattern as the index getters, but the boxed result is cast to string.
        /// </summary>
        public string GetTextWipeRange()
        {
            return (string)(textWipeRange.Invoke(GetTextWipeRangeDelegate));
        }
        #endregion
        #region=======更新显示方法===========
        /// <summary>
        /// Each Update...CallBack in this region sets SelectedIndex directly. -1 clears the
        /// selection, and an index below -1 or at least the item count throws
        /// ArgumentOutOfRangeException inside Invoke.
        /// </summary>
        void UpdateCboCodeSetIndexCallBack(int index)
        {
            cboCodeSet.SelectedIndex = index;
        }

        void UpdateCboLockPriceIndexCallBack(int index)
        {
            cboLockPrice.SelectedIndex = index;
        }

        void UpdateCboSetFenIndexCallBack(int index)
        {
            cboSetFen.SelectedIndex = index;
        }

        void UpdateCboSetLiIndexCallBack(int index)
        {
            cboSetLi.SelectedIndex = index;
        }

        void UpdateCboPrintClrIndexCallBack(int index)
        {
            cboPrintClr.SelectedIndex = index;
        }

        void UpdateCboWeightUnitIndexCallBack(int index)
        {
            cboWeightUnit.SelectedIndex = index;
        }

        void UpdateCboPriceUnitIndexCallBack(int index)
        {
            cboPriceUnit.SelectedIndex = index;
        }

        void UpdateCboWipeZeroIndexCallBack(int index)
        {
            cboWipeZero.SelectedIndex = index;
        }

        void UpdateCboMbDriveIndexCallBack(int index)
        {
            cboMbDrive.SelectedIndex = index;
        }

        void UpdateCboDoubleKeyPrintIndexCallBack(int index)
        {
            cboDoubleKeyPrint.SelectedIndex = index;
        }

        void UpdateTextWipeRangeCallBack(string str)
        {
            textWipeRange.Text = str;
        }

        void UpdateTextModifyAddrCallBack(string str)
        {
        }

        void UpdatelblDispAddrCallBack(string str)
        {
            lblDispCurAddr.Text = str;
        }

        /// <summary>
        /// Writes str into lblDispCurAddr on the UI thread and waits for it to finish.
        /// </summary>
        public void UpdateLblDispAddr(string str)
        {
            lblDispCurAddr.Invoke(UpdatelblDispAddrDelegate, new object[] { str });
        }

        /// <summary>
        /// row is 1-based, so row 1 writes Rows[0].Cells[2] and grpCalssLabContent[0]. Row 0, or a
        /// row past the grid or the array, throws.
        /// </summary>
        void UpDateGridLabCallBack(string str, int row)
        {
            dataGridLab.Rows[row - 1].Cells[2].Value = str;
            ClassGloalVar.grpCalssLabContent[row - 1].str_content = str;//设计区也显示秤上的文本
        }
        #region====更新标签打印机字体=======
        /// <summary>
        /// no is 1-based. For example, no = 3 sets dataGridPaper.Rows[2].Cells[1] to str.
        /// </summary>
        public void UpdateGridPaperStr(int no, string str)
        {
            dataGridPaper.Invoke(UpdateGridPaperStrDelegate, new object[] { no,str });
        }
        void UpDateGridPaperStrCallBack(int no,string str)
        {
            dataGridPaper.Rows[no - 1].Cells[1].Value = str;
        }

        /// <summary>
        /// Reads one byte per grid row, so data must hold at least dataGridPaper.Rows.Count bytes.
        /// Each byte picks a font name from paper_font_group for the current language_mode.
        /// </summary>
        void UpDateGridPaperParaCallBack(byte[] data)
        {
            for (int i = 0; i < dataGridPaper.Rows.Count; i++)
            {
                byte font_temp = data[i];
                // Values above 4 fall back to 0, keeping the index in the range 0 to 4. For
                // example, byte 7 shows entry 0 and byte 3 shows entry 3.
                if (font_temp > 4)
                {
                    font_temp = 0;
                }
                dataGridPaper.Rows[i].Cells[0].Value = ClassGloalVar.paper_font_group[ClassGloalVar.language_mode][font_temp];
            }
        }
        #endregion
        /// <summary>
        /// Writes one PLU record into the grid's DataTable. o_type 1 empties both the table and
        /// PluTab in the database, then writes and saves the record. o_type 3 and 4 empty only the
        /// table and do not save. o_type 2 adds to the existing rows and saves. Any other value
        /// writes the record without clearing or saving.
        /// </summary>
        void UpDateGridPluCallBack(string[] str, int col, int row, int o_type)//o_type=1:清空所有显示,2:读到一条数据
        {
           
            DataTable dt = (DataTable)(dataGridPlu.DataSource);
            if (o_type == 1)
            {
                // DataRowCollection.Clear removes rows without marking them deleted, so
                // adapter_plu.Update would not delete them from the database. That is why PluTab
                // is emptied with an explicit SQL command.
                dt.Rows.Clear();
                thisConnection.Open();
                try
                {
                    string querystring = "Delete * from PluTab";
                    System.Data.OleDb.OleDbCommand myDelCommand = new System.Data.OleDb.OleDbCommand(querystring, thisConnection);
                    myDelCommand.ExecuteNonQuery();
                }
                finally
                {
                    thisConnection.Close();
                }
            }
            else if ((o_type == 4))
            {
                dt.Rows.Clear();
            }
            else if ((o_type == 3))
            {
                dt.Rows.Clear();
            }
            // Hands the same table back to the grid as its source.
            dataGridPlu.DataSource = dt;

            // Pads the table with blank rows until it has at least row rows. For example, row = 5
            // with 2 rows present adds 3, so index 4 exists.
            while (dt.Rows.Count < row)
            {
                dt.Rows.Add();
            }


            // row_disp keeps the 1-based number and row becomes the 0-based index. Row 0 stays 0,
            // so it targets the same first row as row 1.
            int row_disp = row;
            if (row >= 1)
            {
                row = row - 1;
            }

            // Column 0 first gets the 1-based row number, but the copy loop below overwrites it
            // with str[0] whenever str has at least one element.
            dt.Rows[row][0] = row_disp;
            #region=======handle length============
               // Copies at most 9 elements. With 12 strings only str[0] to str[8] are stored. With
               // fewer than 9, the remaining columns keep their old values, or DBNull in a freshly
               // added row.
               int lengtht_temp=str.Length;
               if (lengtht_temp > 9)
               {
                   lengtht_temp = 9;
               }
               #endregion
                for (int i = 0; i < lengtht_temp;i++ )
                {
                    dt.Rows[row][i] = str[i];
                }
         
          
            #region=====save plu data to access file======
            if (o_type == 2 || o_type == 1)//save to file
            {               
                // Sends the table's pending changes through the adapter's commands. After the
                // explicit delete for o_type 1, this inserts only the newly written row.
                adapter_plu.Update(dt);
            }
            #endregion
        }

        //存取数据的函数
        public void ExecuteAccessNonQuery(string cmdText)
        {
            // Same as the overload below, with no parameters.
            ExecuteAccessNonQuery(cmdText, null);
        }

        /// <summary>
        /// Opens the connection, runs cmdText inside its own transaction, and commits on success.
        /// On failure it rolls back and rethrows the exception. The finally block closes the
        /// connection on every path, so each call is self-contained and needs the connection closed
        /// beforehand.
        /// </summary>
        public void ExecuteAccessNonQuery(string cmdText, OleDbParameter[] parameters)
        {
            thisConnection.Open();
            try
            {
                OleDbCommand command = new OleDbCommand(cmdText, thisConnection);
                command.CommandType = CommandType.Text;
                if (parameters != null)
                {
                    command.Parameters.AddRange(parameters);
                }

                using (OleDbTransaction transaction = thisConnection.BeginTransaction())
                {
                    // The command must be enlisted, because OleDb refuses to run a command on a
                    // connection that has a pending local transaction unless the command's
                    // Transaction is set.
                    command.Transaction = transaction;
                    try
                    {
                        command.ExecuteNonQuery();
                        transaction.Commit();
                    }
                    catch
                    {
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            finally
            {
                thisConnection.Close();
            }
        }

        /// <summary>
        /// Runs UpdateGridSaleRecordCallBack on the grid's UI thread with the same arguments and
        /// waits for it to finish.
        /// </summary>
        public void UpdateGridSaleRecord(string[] str_g, int col, int row, int o_type)//o_type=1:清空所有显示,2:读到一条数据
        {
            gridSaleRecord.Invoke(UpdateGridSaleRecordDelegate, new object[] { str_g, col, row, o_type });
        }

        void UpdateGridSaleRecordCallBack(string[] str,  int col, int row, int o_type)
        {
           
            // o_type 1 only clears the grid and then falls through to the row write below, so that
            // call's record becomes the first content. o_type 2 saves instead and returns. Any
            // other o_type writes the record into the grid.
            if (o_type == 1)
            {
                gridSaleRecord.Rows.Clear();
            }
            else if ((o_type == 2))
            {

                // Saves every grid row whose first cell is not null as one SaleRecordTab row, each
                // in its own transaction through ExecuteAccessNonQuery. A failing insert throws
                // and stops the loop, and the rows already inserted stay saved.
                string cmdText = "";
                string[] sRecordT = new string[11];
                foreach  (DataGridViewRow grid_row in gridSaleRecord.Rows)
                {

                    for (int i = 0; i < 11; i++ )
                    {
                        // Each cell value is cast to string, so a cell that holds a non-string
                        // value throws InvalidCastException.
                        sRecordT[i] = (string)(grid_row.Cells[i].Value);
                    }
                    if (sRecordT[0] == null)
                        continue;
                   
                     cmdText = "insert into SaleRecordTab (SaleTime,PluNo,PluName,PluWeight,PluMode,SaleType,UnitPrice,TotalPrice,WipeZero,Discount,DevNo) values (?,?,?,?,?,?,?,?,?,?,?)";
                     OleDbParameter[] parameters = new OleDbParameter[11];
                     for (int i = 0; i < 11; i++)
                     {
                         // OleDb binds ? placeholders by position, not by name, so parameter i
                         // fills the i-th column in the insert list. A null cell is sent as an
                         // empty string.
                         parameters[i] = new OleDbParameter("@p" + i, sRecordT[i] ?? "");
                     }
                     ExecuteAccessNonQuery(cmdText, parameters);
                }
                return;
               
            }

            // Pads until RowCount reaches row + 1. For example, row = 1 on an empty grid adds rows
            // until there are 2, then writes Rows[0].
            while (gridSaleRecord.RowCount < row + 1)
            {
                gridSaleRecord.Rows.Add();
            }

            // row is 1-based and str must hold at least 11 values. Values 0 to 10 go into cells 0
            // to 10 of that row.
            for (int i = 0; i < 11; i++)
            {
                gridSaleRecord.Rows[row-1].Cells[i].Value = str[i];
            }
            
           

        }

        #endregion

        //===myclass form main call=================
        public void UPdateCboCodeSetIndex(int index)
        {
            // Each UPdateCbo wrapper passes the boxed index to its callback through Invoke, so the
            // selection changes on the UI thread while the caller waits.
            cboCodeSet.Invoke(UpdateCboCodeSetIndexDelegate, new object[] { index });
        }

        public void UPdateCboLockPriceIndex(int index)
        {
            cboLockPrice.Invoke(UpdateCboLockPriceIndexDelegate, new object[] { index });
        }

        public void UPdateCboSetFenIndex(int index)
        {
            cboSetFen.Invoke(UpdateCboSetFenIndexDelegate, new object[] { index });
        }


        public void UPdateCboSetLiIndex(int index)
        {
            cboSetLi.Invoke(UpdateCboSetLiIndexDelegate, new object[] { index });
        }
       
    }
}
