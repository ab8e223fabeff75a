using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Security.Cryptography;
using UsbLibrary;

namespace UsbApp
{
    public partial class FormMain : Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssDevState = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssStateInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.tssNetDevCount = new System.Windows.Forms.ToolStripStatusLabel();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.mniLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.mniCh = new System.Windows.Forms.ToolStripMenuItem();
            this.mniEn = new System.Windows.Forms.ToolStripMenuItem();
            this.mniCommSet = new System.Windows.Forms.ToolStripMenuItem();
            this.mniSearchNetDev = new System.Windows.Forms.ToolStripMenuItem();
            this.mniCommMode = new System.Windows.Forms.ToolStripMenuItem();
            this.mniUsbComm = new System.Windows.Forms.ToolStripMenuItem();
            this.mniEthComm = new System.Windows.Forms.ToolStripMenuItem();
            this.mniUserManger = new System.Windows.Forms.ToolStripMenuItem();
            this.mniHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mniQrCode = new System.Windows.Forms.ToolStripMenuItem();
            this.mniAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabWelcom = new System.Windows.Forms.TabPage();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lb_read = new System.Windows.Forms.ListBox();
            this.lb_message = new System.Windows.Forms.ListBox();
            this.btn_send = new System.Windows.Forms.Button();
            this.tb_send = new System.Windows.Forms.TextBox();
            this.tabPlu = new System.Windows.Forms.TabPage();
            this.btnSaveAsPlu = new System.Windows.Forms.Button();
            this.btnOpenPluFile = new System.Windows.Forms.Button();
            this.btnSavePluFile = new System.Windows.Forms.Button();
            this.panPluFileName = new panelLib2.panelLib2();
            this.btnAddPlu = new System.Windows.Forms.Button();
            this.btnImportPlu = new System.Windows.Forms.Button();
            this.btnExportPlu = new System.Windows.Forms.Button();
            this.cboDataPluMode = new System.Windows.Forms.ComboBox();
            this.btnPluRead = new System.Windows.Forms.Button();
            this.btnPluDown = new System.Windows.Forms.Button();
            this.btnMakePlu = new System.Windows.Forms.Button();
            this.dataGridPlu = new System.Windows.Forms.DataGridView();
            this.tabShortKey = new System.Windows.Forms.TabPage();
            this.btnReadShortKey = new System.Windows.Forms.Button();
            this.btnDownShortKey = new System.Windows.Forms.Button();
            this.btnPrintShortKeyFace = new System.Windows.Forms.Button();
            this.grpShortKey = new System.Windows.Forms.GroupBox();
            this.cboKeyBoardIndex = new System.Windows.Forms.ComboBox();
            this.labKeyBoardSel = new System.Windows.Forms.Label();
            this.dataGridKey = new System.Windows.Forms.DataGridView();
            this.c_key_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_key_plu_no = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.c_key_plu_name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabSaleRecord = new System.Windows.Forms.TabPage();
            this.gridSaleRecord = new System.Windows.Forms.DataGridView();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column9 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnPrintRecord = new System.Windows.Forms.Button();
            this.btnQueryRecord = new System.Windows.Forms.Button();
            this.btnClrRecord = new System.Windows.Forms.Button();
            this.btnReadSaleData = new System.Windows.Forms.Button();
            this.lblDispCurAddr = new System.Windows.Forms.Label();
            this.lblCurAddr = new System.Windows.Forms.Label();
            this.tabSaleReport = new System.Windows.Forms.TabPage();
            this.dataGridReport = new System.Windows.Forms.DataGridView();
            this.btnPrintReport = new System.Windows.Forms.Button();
            this.btnQueryReport = new System.Windows.Forms.Button();
            this.grpReportDate = new System.Windows.Forms.GroupBox();
            this.dtpEndReport = new System.Windows.Forms.DateTimePicker();
            this.dtpStartReport = new System.Windows.Forms.DateTimePicker();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.grpReportPlu = new System.Windows.Forms.GroupBox();
            this.textEndReportPlu = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.textStartReportPlu = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.cboReportAddr = new System.Windows.Forms.ComboBox();
            this.labReportAddr = new System.Windows.Forms.Label();
            this.grpReportType = new System.Windows.Forms.GroupBox();
            this.rbDevReport = new System.Windows.Forms.RadioButton();
            this.rbMonthReport = new System.Windows.Forms.RadioButton();
            this.rbDayReport = new System.Windows.Forms.RadioButton();
            this.tabPaperSet = new System.Windows.Forms.TabPage();
            this.btnReadPaper = new System.Windows.Forms.Button();
            this.cboPaperFont = new System.Windows.Forms.ComboBox();
            this.grpPaperView = new System.Windows.Forms.GroupBox();
            this.panPaperView = new panelLib2.panelLib2();
            this.btnDownpaper = new System.Windows.Forms.Button();
            this.dataGridPaper = new System.Windows.Forms.DataGridView();
            this.Column16 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column17 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabSetPara = new System.Windows.Forms.TabPage();
            this.label17 = new System.Windows.Forms.Label();
            this.cboDoubleKeyPrint = new System.Windows.Forms.ComboBox();
            this.btnSynTime = new System.Windows.Forms.Button();
            this.btnDownSysPara = new System.Windows.Forms.Button();
            this.btnReadSysPara = new System.Windows.Forms.Button();
            this.grpSysPara = new System.Windows.Forms.GroupBox();
            this.cboMbDrive = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.textWipeRange = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.cboWipeZero = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cboPriceUnit = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.cboWeightUnit = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cboPrintClr = new System.Windows.Forms.ComboBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cboSetFen = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cboLockPrice = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cboSetLi = new System.Windows.Forms.ComboBox();
            this.tabLabDesgn = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.grpCodeSet = new System.Windows.Forms.GroupBox();
            this.cboCodeSet = new System.Windows.Forms.ComboBox();
            this.panDispLabName = new panelLib2.panelLib2();
            this.cboCodeHeight = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panelLabDispSItem = new panelLib2.panelLib2();
            this.panelSetLabSize = new panelLib2.panelLib2();
            this.textLabItem = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cboLabFont = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numUD_y = new System.Windows.Forms.NumericUpDown();
            this.numUD_x = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cboLabAngel = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.panLabDisp = new panelLib2.panelLib2();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.dataGridLab = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnDefLab = new System.Windows.Forms.Button();
            this.btnUpLab = new System.Windows.Forms.Button();
            this.btnDownLab = new System.Windows.Forms.Button();
            this.btnSaveLab = new System.Windows.Forms.Button();
            this.btnSaveAsLab = new System.Windows.Forms.Button();
            this.btnOpenLab = new System.Windows.Forms.Button();
            this.btnNewLab = new System.Windows.Forms.Button();
            this.tabSysUpdate = new System.Windows.Forms.TabPage();
            this.btnUpdateFontBase = new System.Windows.Forms.Button();
            this.btnClrAllRecord = new System.Windows.Forms.Button();
            this.btnUpdatePrg = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.eventLog1 = new System.Diagnostics.EventLog();
            this.CMgridPluPop = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMDownPLu = new System.Windows.Forms.ToolStripMenuItem();
            this.usb = new UsbLibrary.UsbHidPort(this.components);
            this.statusStrip1.SuspendLayout();
            this.mainMenu.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabWelcom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabPlu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPlu)).BeginInit();
            this.tabShortKey.SuspendLayout();
            this.grpShortKey.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridKey)).BeginInit();
            this.tabSaleRecord.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSaleRecord)).BeginInit();
            this.tabSaleReport.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridReport)).BeginInit();
            this.grpReportDate.SuspendLayout();
            this.grpReportPlu.SuspendLayout();
            this.grpReportType.SuspendLayout();
            this.tabPaperSet.SuspendLayout();
            this.grpPaperView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPaper)).BeginInit();
            this.tabSetPara.SuspendLayout();
            this.grpSysPara.SuspendLayout();
            this.tabLabDesgn.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.grpCodeSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numUD_y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUD_x)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridLab)).BeginInit();
            this.tabSysUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
            this.CMgridPluPop.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.tssDevState,
            this.tssStateInfo,
            this.tssNetDevCount});
            this.statusStrip1.Location = new System.Drawing.Point(0, 728);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(997, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 17);
            // 
            // tssDevState
            // 
            this.tssDevState.Name = "tssDevState";
            this.tssDevState.Size = new System.Drawing.Size(68, 17);
            this.tssDevState.Text = "设备未连接";
            // 
            // tssStateInfo
            // 
            this.tssStateInfo.Name = "tssStateInfo";
            this.tssStateInfo.Size = new System.Drawing.Size(63, 17);
            this.tssStateInfo.Text = "state_info";
            // 
            // tssNetDevCount
            // 
            this.tssNetDevCount.Name = "tssNetDevCount";
            this.tssNetDevCount.Size = new System.Drawing.Size(40, 17);
            this.tssNetDevCount.Text = "count";
            this.tssNetDevCount.Click += new System.EventHandler(this.tssNetDevCount_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.AllowMerge = false;
            this.mainMenu.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniLanguage,
            this.mniCommSet,
            this.mniUserManger,
            this.mniHelp});
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(997, 25);
            this.mainMenu.TabIndex = 8;
            // 
            // mniLanguage
            // 
            this.mniLanguage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniCh,
            this.mniEn});
            this.mniLanguage.Name = "mniLanguage";
            this.mniLanguage.Size = new System.Drawing.Size(44, 21);
            this.mniLanguage.Text = "语言";
            // 
            // mniCh
            // 
            this.mniCh.Name = "mniCh";
            this.mniCh.Size = new System.Drawing.Size(100, 22);
            this.mniCh.Text = "中文";
            this.mniCh.Click += new System.EventHandler(this.mniCh_Click);
            // 
            // mniEn
            // 
            this.mniEn.Name = "mniEn";
            this.mniEn.Size = new System.Drawing.Size(100, 22);
            this.mniEn.Text = "英文";
            this.mniEn.Click += new System.EventHandler(this.mniEn_Click);
            // 
            // mniCommSet
            // 
            this.mniCommSet.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniSearchNetDev,
            this.mniCommMode});
            this.mniCommSet.Name = "mniCommSet";
            this.mniCommSet.Size = new System.Drawing.Size(68, 21);
            this.mniCommSet.Text = "通信设置";
            // 
            // mniSearchNetDev
            // 
            this.mniSearchNetDev.Name = "mniSearchNetDev";
            this.mniSearchNetDev.Size = new System.Drawing.Size(136, 22);
            this.mniSearchNetDev.Text = "秤网卡搜索";
            this.mniSearchNetDev.Click += new System.EventHandler(this.mniSearchNetDev_Click);
            // 
            // mniCommMode
            // 
            this.mniCommMode.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniUsbComm,
            this.mniEthComm});
            this.mniCommMode.Name = "mniCommMode";
            this.mniCommMode.Size = new System.Drawing.Size(136, 22);
            this.mniCommMode.Text = "通信模式";
            // 
            // mniUsbComm
            // 
            this.mniUsbComm.Name = "mniUsbComm";
            this.mniUsbComm.Size = new System.Drawing.Size(136, 22);
            this.mniUsbComm.Text = "USB模式";
            this.mniUsbComm.Click += new System.EventHandler(this.mniUsbComm_Click);
            // 
            // mniEthComm
            // 
            this.mniEthComm.Checked = true;
            this.mniEthComm.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mniEthComm.Name = "mniEthComm";
            this.mniEthComm.Size = new System.Drawing.Size(136, 22);
            this.mniEthComm.Text = "以太网模式";
            this.mniEthComm.Click += new System.EventHandler(this.mniEthComm_Click);
            // 
            // mniUserManger
            // 
            this.mniUserManger.Name = "mniUserManger";
            this.mniUserManger.Size = new System.Drawing.Size(68, 21);
            this.mniUserManger.Text = "用户管理";
            this.mniUserManger.Click += new System.EventHandler(this.mniUserManger_Click);
            // 
            // mniHelp
            // 
            this.mniHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mniQrCode,
            this.mniAbout});
            this.mniHelp.Name = "mniHelp";
            this.mniHelp.Size = new System.Drawing.Size(44, 21);
            this.mniHelp.Text = "帮助";
            // 
            // mniQrCode
            // 
            this.mniQrCode.Name = "mniQrCode";
            this.mniQrCode.Size = new System.Drawing.Size(112, 22);
            this.mniQrCode.Text = "区位码";
            this.mniQrCode.Click += new System.EventHandler(this.mniQrCode_Click);
            // 
            // mniAbout
            // 
            this.mniAbout.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.mniAbout.Name = "mniAbout";
            this.mniAbout.Size = new System.Drawing.Size(112, 22);
            this.mniAbout.Text = "关于";
            this.mniAbout.Click += new System.EventHandler(this.mniAbout_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabWelcom);
            this.tabControl.Controls.Add(this.tabPlu);
            this.tabControl.Controls.Add(this.tabShortKey);
            this.tabControl.Controls.Add(this.tabSaleRecord);
            this.tabControl.Controls.Add(this.tabSaleReport);
            this.tabControl.Controls.Add(this.tabPaperSet);
            this.tabControl.Controls.Add(this.tabSetPara);
            this.tabControl.Controls.Add(this.tabLabDesgn);
            this.tabControl.Controls.Add(this.tabSysUpdate);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tabControl.HotTrack = true;
            this.tabControl.ItemSize = new System.Drawing.Size(120, 30);
            this.tabControl.Location = new System.Drawing.Point(0, 25);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(997, 703);
            this.tabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl.TabIndex = 9;
            this.tabControl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tabControl_DrawItem);
            this.tabControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabControl_MouseClick);
            // 
            // tabWelcom
            // 
            this.tabWelcom.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabWelcom.Controls.Add(this.pictureBox1);
            this.tabWelcom.Controls.Add(this.lb_read);
            this.tabWelcom.Controls.Add(this.lb_message);
            this.tabWelcom.Controls.Add(this.btn_send);
            this.tabWelcom.Controls.Add(this.tb_send);
            this.tabWelcom.Location = new System.Drawing.Point(4, 34);
            this.tabWelcom.Name = "tabWelcom";
            this.tabWelcom.Padding = new System.Windows.Forms.Padding(3);
            this.tabWelcom.Size = new System.Drawing.Size(989, 665);
            this.tabWelcom.TabIndex = 0;
            this.tabWelcom.Text = "欢迎";
            this.tabWelcom.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(983, 659);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            // 
            // lb_read
            // 
            this.lb_read.FormattingEnabled = true;
            this.lb_read.ItemHeight = 16;
            this.lb_read.Location = new System.Drawing.Point(53, 180);
            this.lb_read.Name = "lb_read";
            this.lb_read.Size = new System.Drawing.Size(590, 196);
            this.lb_read.TabIndex = 13;
            // 
            // lb_message
            // 
            this.lb_message.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lb_message.FormattingEnabled = true;
            this.lb_message.ItemHeight = 16;
            this.lb_message.Location = new System.Drawing.Point(790, 6);
            this.lb_message.Name = "lb_message";
            this.lb_message.Size = new System.Drawing.Size(133, 336);
            this.lb_message.TabIndex = 12;
            // 
            // btn_send
            // 
            this.btn_send.Location = new System.Drawing.Point(707, 281);
            this.btn_send.Name = "btn_send";
            this.btn_send.Size = new System.Drawing.Size(48, 21);
            this.btn_send.TabIndex = 11;
            this.btn_send.Text = "Send";
            this.btn_send.UseVisualStyleBackColor = true;
            // 
            // tb_send
            // 
            this.tb_send.Location = new System.Drawing.Point(3, 394);
            this.tb_send.Name = "tb_send";
            this.tb_send.Size = new System.Drawing.Size(767, 26);
            this.tb_send.TabIndex = 10;
            // 
            // tabPlu
            // 
            this.tabPlu.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabPlu.Controls.Add(this.btnSaveAsPlu);
            this.tabPlu.Controls.Add(this.btnOpenPluFile);
            this.tabPlu.Controls.Add(this.btnSavePluFile);
            this.tabPlu.Controls.Add(this.panPluFileName);
            this.tabPlu.Controls.Add(this.btnAddPlu);
            this.tabPlu.Controls.Add(this.btnImportPlu);
            this.tabPlu.Controls.Add(this.btnExportPlu);
            this.tabPlu.Controls.Add(this.cboDataPluMode);
            this.tabPlu.Controls.Add(this.btnPluRead);
            this.tabPlu.Controls.Add(this.btnPluDown);
            this.tabPlu.Controls.Add(this.btnMakePlu);
            this.tabPlu.Controls.Add(this.dataGridPlu);
            this.tabPlu.Location = new System.Drawing.Point(4, 34);
            this.tabPlu.Name = "tabPlu";
            this.tabPlu.Padding = new System.Windows.Forms.Padding(3);
            this.tabPlu.Size = new System.Drawing.Size(989, 665);
            this.tabPlu.TabIndex = 1;
            this.tabPlu.Text = "PLU下载";
            this.tabPlu.UseVisualStyleBackColor = true;
            this.tabPlu.Enter += new System.EventHandler(this.tabPlu_Enter);
            // 
            // btnSaveAsPlu
            // 
            this.btnSaveAsPlu.AutoSize = true;
            this.btnSaveAsPlu.Location = new System.Drawing.Point(896, 460);
            this.btnSaveAsPlu.Name = "btnSaveAsPlu";
            this.btnSaveAsPlu.Size = new System.Drawing.Size(75, 26);
            this.btnSaveAsPlu.TabIndex = 36;
            this.btnSaveAsPlu.Text = "另存为";
            this.btnSaveAsPlu.UseVisualStyleBackColor = true;
            this.btnSaveAsPlu.Click += new System.EventHandler(this.btnSaveAsPlu_Click);
            // 
            // btnOpenPluFile
            // 
            this.btnOpenPluFile.AutoSize = true;
            this.btnOpenPluFile.Location = new System.Drawing.Point(896, 374);
            this.btnOpenPluFile.Name = "btnOpenPluFile";
            this.btnOpenPluFile.Size = new System.Drawing.Size(75, 26);
            this.btnOpenPluFile.TabIndex = 35;
            this.btnOpenPluFile.Text = "打开";
            this.btnOpenPluFile.UseVisualStyleBackColor = true;
            this.btnOpenPluFile.Click += new System.EventHandler(this.btnOpenLabFile_Click);
            // 
            // btnSavePluFile
            // 
            this.btnSavePluFile.AutoSize = true;
            this.btnSavePluFile.Location = new System.Drawing.Point(896, 417);
            this.btnSavePluFile.Name = "btnSavePluFile";
            this.btnSavePluFile.Size = new System.Drawing.Size(75, 26);
            this.btnSavePluFile.TabIndex = 34;
            this.btnSavePluFile.Text = "保存";
            this.btnSavePluFile.UseVisualStyleBackColor = true;
            this.btnSavePluFile.Click += new System.EventHandler(this.btnSavePluFile_Click);
            // 
            // panPluFileName
            // 
            this.panPluFileName.AllowDrop = true;
            this.panPluFileName.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panPluFileName.Location = new System.Drawing.Point(824, 542);
            this.panPluFileName.Name = "panPluFileName";
            this.panPluFileName.Size = new System.Drawing.Size(162, 120);
            this.panPluFileName.TabIndex = 33;
            this.panPluFileName.Paint += new System.Windows.Forms.PaintEventHandler(this.panPluFileName_Paint);
            // 
            // btnAddPlu
            // 
            this.btnAddPlu.AllowDrop = true;
            this.btnAddPlu.AutoSize = true;
            this.btnAddPlu.Location = new System.Drawing.Point(896, 293);
            this.btnAddPlu.Name = "btnAddPlu";
            this.btnAddPlu.Size = new System.Drawing.Size(75, 26);
            this.btnAddPlu.TabIndex = 7;
            this.btnAddPlu.Text = "添加";
            this.btnAddPlu.UseVisualStyleBackColor = true;
            this.btnAddPlu.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnImportPlu
            // 
            this.btnImportPlu.AutoSize = true;
            this.btnImportPlu.Location = new System.Drawing.Point(896, 227);
            this.btnImportPlu.Name = "btnImportPlu";
            this.btnImportPlu.Size = new System.Drawing.Size(75, 26);
            this.btnImportPlu.TabIndex = 6;
            this.btnImportPlu.Text = "导入";
            this.btnImportPlu.UseVisualStyleBackColor = true;
            this.btnImportPlu.Click += new System.EventHandler(this.btnImportPlu_Click);
            // 
            // btnExportPlu
            // 
            this.btnExportPlu.AutoSize = true;
            this.btnExportPlu.Location = new System.Drawing.Point(896, 183);
            this.btnExportPlu.Name = "btnExportPlu";
            this.btnExportPlu.Size = new System.Drawing.Size(75, 26);
            this.btnExportPlu.TabIndex = 5;
            this.btnExportPlu.Text = "导出";
            this.btnExportPlu.UseVisualStyleBackColor = true;
            this.btnExportPlu.Click += new System.EventHandler(this.btnExportPlu_Click);
            // 
            // cboDataPluMode
            // 
            this.cboDataPluMode.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.cboDataPluMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDataPluMode.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cboDataPluMode.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cboDataPluMode.FormattingEnabled = true;
            this.cboDataPluMode.Location = new System.Drawing.Point(32, 41);
            this.cboDataPluMode.Name = "cboDataPluMode";
            this.cboDataPluMode.Size = new System.Drawing.Size(121, 22);
            this.cboDataPluMode.TabIndex = 4;
            this.cboDataPluMode.Visible = false;
            this.cboDataPluMode.SelectedIndexChanged += new System.EventHandler(this.cbbDataPluMode_SelectedIndexChanged);
            // 
            // btnPluRead
            // 
            this.btnPluRead.AutoSize = true;
            this.btnPluRead.Location = new System.Drawing.Point(896, 134);
            this.btnPluRead.Name = "btnPluRead";
            this.btnPluRead.Size = new System.Drawing.Size(82, 26);
            this.btnPluRead.TabIndex = 3;
            this.btnPluRead.Text = "从秤读取";
            this.btnPluRead.UseVisualStyleBackColor = true;
            this.btnPluRead.Click += new System.EventHandler(this.btnPluRead_Click);
            // 
            // btnPluDown
            // 
            this.btnPluDown.AutoSize = true;
            this.btnPluDown.Location = new System.Drawing.Point(896, 90);
            this.btnPluDown.Name = "btnPluDown";
            this.btnPluDown.Size = new System.Drawing.Size(82, 26);
            this.btnPluDown.TabIndex = 2;
            this.btnPluDown.Text = "写入秤内";
            this.btnPluDown.UseVisualStyleBackColor = true;
            this.btnPluDown.Click += new System.EventHandler(this.btnPluDown_Click);
            // 
            // btnMakePlu
            // 
            this.btnMakePlu.AutoSize = true;
            this.btnMakePlu.Location = new System.Drawing.Point(896, 41);
            this.btnMakePlu.Name = "btnMakePlu";
            this.btnMakePlu.Size = new System.Drawing.Size(75, 26);
            this.btnMakePlu.TabIndex = 1;
            this.btnMakePlu.Text = "生成";
            this.btnMakePlu.UseVisualStyleBackColor = true;
            this.btnMakePlu.Click += new System.EventHandler(this.btnMakePlu_Click);
            // 
            // dataGridPlu
            // 
            this.dataGridPlu.AllowUserToAddRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridPlu.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridPlu.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridPlu.Dock = System.Windows.Forms.DockStyle.Left;
            this.dataGridPlu.Location = new System.Drawing.Point(3, 3);
            this.dataGridPlu.Name = "dataGridPlu";
            this.dataGridPlu.RowTemplate.Height = 23;
            this.dataGridPlu.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridPlu.Size = new System.Drawing.Size(821, 659);
            this.dataGridPlu.TabIndex = 0;
            this.dataGridPlu.VirtualMode = true;
            this.dataGridPlu.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridPlu_CellFormatting);
            this.dataGridPlu.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridPlu_CellMouseClick);
            this.dataGridPlu.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridPlu_CellMouseDown);
            this.dataGridPlu.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridPlu_CellValidating);
            this.dataGridPlu.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridPlu_CellValueChanged);
            this.dataGridPlu.SelectionChanged += new System.EventHandler(this.dataGridPlu_SelectionChanged);
            // 
            // tabShortKey
            // 
            this.tabShortKey.Controls.Add(this.btnReadShortKey);
            this.tabShortKey.Controls.Add(this.btnDownShortKey);
            this.tabShortKey.Controls.Add(this.btnPrintShortKeyFace);
            this.tabShortKey.Controls.Add(this.grpShortKey);
            this.tabShortKey.Controls.Add(this.dataGridKey);
            this.tabShortKey.Location = new System.Drawing.Point(4, 34);
            this.tabShortKey.Name = "tabShortKey";
            this.tabShortKey.Size = new System.Drawing.Size(989, 665);
            this.tabShortKey.TabIndex = 3;
            this.tabShortKey.Text = "快捷键设置";
            this.tabShortKey.UseVisualStyleBackColor = true;
            this.tabShortKey.Click += new System.EventHandler(this.tabShortKey_Click);
            this.tabShortKey.Enter += new System.EventHandler(this.tabShortKey_Enter);
            // 
            // btnReadShortKey
            // 
            this.btnReadShortKey.AutoSize = true;
            this.btnReadShortKey.Location = new System.Drawing.Point(476, 311);
            this.btnReadShortKey.Name = "btnReadShortKey";
            this.btnReadShortKey.Size = new System.Drawing.Size(75, 26);
            this.btnReadShortKey.TabIndex = 4;
            this.btnReadShortKey.Text = "回收";
            this.btnReadShortKey.UseVisualStyleBackColor = true;
            this.btnReadShortKey.Click += new System.EventHandler(this.btnReadShortKey_Click);
            // 
            // btnDownShortKey
            // 
            this.btnDownShortKey.AutoSize = true;
            this.btnDownShortKey.Location = new System.Drawing.Point(476, 268);
            this.btnDownShortKey.Name = "btnDownShortKey";
            this.btnDownShortKey.Size = new System.Drawing.Size(75, 26);
            this.btnDownShortKey.TabIndex = 3;
            this.btnDownShortKey.Text = "下载";
            this.btnDownShortKey.UseVisualStyleBackColor = true;
            this.btnDownShortKey.Click += new System.EventHandler(this.btnDownShortKey_Click);
            // 
            // btnPrintShortKeyFace
            // 
            this.btnPrintShortKeyFace.AutoSize = true;
            this.btnPrintShortKeyFace.Location = new System.Drawing.Point(501, 136);
            this.btnPrintShortKeyFace.Name = "btnPrintShortKeyFace";
            this.btnPrintShortKeyFace.Size = new System.Drawing.Size(95, 29);
            this.btnPrintShortKeyFace.TabIndex = 6;
            this.btnPrintShortKeyFace.Text = "打印面贴";
            this.btnPrintShortKeyFace.UseVisualStyleBackColor = true;
            this.btnPrintShortKeyFace.Click += new System.EventHandler(this.btnPrintShortKeyFace_Click);
            // 
            // grpShortKey
            // 
            this.grpShortKey.Controls.Add(this.cboKeyBoardIndex);
            this.grpShortKey.Controls.Add(this.labKeyBoardSel);
            this.grpShortKey.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.grpShortKey.Location = new System.Drawing.Point(431, 3);
            this.grpShortKey.Name = "grpShortKey";
            this.grpShortKey.Size = new System.Drawing.Size(291, 86);
            this.grpShortKey.TabIndex = 1;
            this.grpShortKey.TabStop = false;
            this.grpShortKey.Text = "打印面贴";
            this.grpShortKey.Visible = false;
            // 
            // cboKeyBoardIndex
            // 
            this.cboKeyBoardIndex.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cboKeyBoardIndex.FormattingEnabled = true;
            this.cboKeyBoardIndex.Items.AddRange(new object[] {
            "键盘一",
            "键盘二"});
            this.cboKeyBoardIndex.Location = new System.Drawing.Point(121, 32);
            this.cboKeyBoardIndex.Name = "cboKeyBoardIndex";
            this.cboKeyBoardIndex.Size = new System.Drawing.Size(142, 27);
            this.cboKeyBoardIndex.TabIndex = 8;
            // 
            // labKeyBoardSel
            // 
            this.labKeyBoardSel.AutoSize = true;
            this.labKeyBoardSel.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labKeyBoardSel.Location = new System.Drawing.Point(3, 35);
            this.labKeyBoardSel.Name = "labKeyBoardSel";
            this.labKeyBoardSel.Size = new System.Drawing.Size(95, 19);
            this.labKeyBoardSel.TabIndex = 7;
            this.labKeyBoardSel.Text = "键盘选择:";
            // 
            // dataGridKey
            // 
            this.dataGridKey.AllowUserToAddRows = false;
            this.dataGridKey.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridKey.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.c_key_no,
            this.c_key_plu_no,
            this.c_key_plu_name});
            this.dataGridKey.Dock = System.Windows.Forms.DockStyle.Left;
            this.dataGridKey.Location = new System.Drawing.Point(0, 0);
            this.dataGridKey.Name = "dataGridKey";
            this.dataGridKey.RowTemplate.Height = 23;
            this.dataGridKey.Size = new System.Drawing.Size(425, 665);
            this.dataGridKey.TabIndex = 0;
            this.dataGridKey.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridKey_CellValidating);
            this.dataGridKey.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridKey_CellValueChanged);
            this.dataGridKey.SelectionChanged += new System.EventHandler(this.dataGridKey_SelectionChanged);
            // 
            // c_key_no
            // 
            this.c_key_no.HeaderText = "键盘编号";
            this.c_key_no.Name = "c_key_no";
            // 
            // c_key_plu_no
            // 
            this.c_key_plu_no.HeaderText = "PLU编号";
            this.c_key_plu_no.Name = "c_key_plu_no";
            // 
            // c_key_plu_name
            // 
            this.c_key_plu_name.HeaderText = "品名";
            this.c_key_plu_name.Name = "c_key_plu_name";
            // 
            // tabSaleRecord
            // 
            this.tabSaleRecord.Controls.Add(this.gridSaleRecord);
            this.tabSaleRecord.Controls.Add(this.btnPrintRecord);
            this.tabSaleRecord.Controls.Add(this.btnQueryRecord);
            this.tabSaleRecord.Controls.Add(this.btnClrRecord);
            this.tabSaleRecord.Controls.Add(this.btnReadSaleData);
            this.tabSaleRecord.Controls.Add(this.lblDispCurAddr);
            this.tabSaleRecord.Controls.Add(this.lblCurAddr);
            this.tabSaleRecord.Location = new System.Drawing.Point(4, 34);
            this.tabSaleRecord.Name = "tabSaleRecord";
            this.tabSaleRecord.Size = new System.Drawing.Size(989, 665);
            this.tabSaleRecord.TabIndex = 5;
            this.tabSaleRecord.Text = "销售记录";
            this.tabSaleRecord.UseVisualStyleBackColor = true;
            // 
            // gridSaleRecord
            // 
            this.gridSaleRecord.AccessibleRole = System.Windows.Forms.AccessibleRole.Document;
            this.gridSaleRecord.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridSaleRecord.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column4,
            this.Column5,
            this.Column6,
            this.Column7,
            this.Column8,
            this.Column9,
            this.Column10,
            this.Column11,
            this.Column12,
            this.Column13,
            this.Column14});
            this.gridSaleRecord.Dock = System.Windows.Forms.DockStyle.Left;
            this.gridSaleRecord.Location = new System.Drawing.Point(0, 0);
            this.gridSaleRecord.Name = "gridSaleRecord";
            this.gridSaleRecord.ReadOnly = true;
            this.gridSaleRecord.RowTemplate.Height = 23;
            this.gridSaleRecord.Size = new System.Drawing.Size(489, 665);
            this.gridSaleRecord.TabIndex = 15;
            this.gridSaleRecord.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridSaleRecord_CellFormatting);
            // 
            // Column4
            // 
            this.Column4.HeaderText = "Column4";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // Column5
            // 
            this.Column5.HeaderText = "Column5";
            this.Column5.Name = "Column5";
            this.Column5.ReadOnly = true;
            // 
            // Column6
            // 
            this.Column6.HeaderText = "Column6";
            this.Column6.Name = "Column6";
            this.Column6.ReadOnly = true;
            // 
            // Column7
            // 
            this.Column7.HeaderText = "Column7";
            this.Column7.Name = "Column7";
            this.Column7.ReadOnly = true;
            // 
            // Column8
            // 
            this.Column8.HeaderText = "Column8";
            this.Column8.Name = "Column8";
            this.Column8.ReadOnly = true;
            // 
            // Column9
            // 
            this.Column9.HeaderText = "Column9";
            this.Column9.Name = "Column9";
            this.Column9.ReadOnly = true;
            // 
            // Column10
            // 
            this.Column10.HeaderText = "Column10";
            this.Column10.Name = "Column10";
            this.Column10.ReadOnly = true;
            // 
            // Column11
            // 
            this.Column11.HeaderText = "Column11";
            this.Column11.Name = "Column11";
            this.Column11.ReadOnly = true;
            // 
            // Column12
            // 
            this.Column12.HeaderText = "Column12";
            this.Column12.Name = "Column12";
            this.Column12.ReadOnly = true;
            // 
            // Column13
            // 
            this.Column13.HeaderText = "Column13";
            this.Column13.Name = "Column13";
            this.Column13.ReadOnly = true;
            // 
            // Column14
            // 
            this.Column14.HeaderText = "Column14";
            this.Column14.Name = "Column14";
            this.Column14.ReadOnly = true;
            // 
            // btnPrintRecord
            // 
            this.btnPrintRecord.AutoSize = true;
            this.btnPrintRecord.Location = new System.Drawing.Point(811, 383);
            this.btnPrintRecord.Name = "btnPrintRecord";
            this.btnPrintRecord.Size = new System.Drawing.Size(75, 26);
            this.btnPrintRecord.TabIndex = 14;
            this.btnPrintRecord.Text = "打印";
            this.btnPrintRecord.UseVisualStyleBackColor = true;
            this.btnPrintRecord.Click += new System.EventHandler(this.btnPrintRecord_Click);
            // 
            // btnQueryRecord
            // 
            this.btnQueryRecord.AutoSize = true;
            this.btnQueryRecord.Location = new System.Drawing.Point(811, 427);
            this.btnQueryRecord.Name = "btnQueryRecord";
            this.btnQueryRecord.Size = new System.Drawing.Size(75, 26);
            this.btnQueryRecord.TabIndex = 13;
            this.btnQueryRecord.Text = "查询";
            this.btnQueryRecord.UseVisualStyleBackColor = true;
            this.btnQueryRecord.Click += new System.EventHandler(this.btnQueryRecord_Click);
            // 
            // btnClrRecord
            // 
            this.btnClrRecord.AutoSize = true;
            this.btnClrRecord.Location = new System.Drawing.Point(811, 468);
            this.btnClrRecord.Name = "btnClrRecord";
            this.btnClrRecord.Size = new System.Drawing.Size(75, 26);
            this.btnClrRecord.TabIndex = 12;
            this.btnClrRecord.Text = "清除";
            this.btnClrRecord.UseVisualStyleBackColor = true;
            this.btnClrRecord.Click += new System.EventHandler(this.btnClrRecord_Click);
            // 
            // btnReadSaleData
            // 
            this.btnReadSaleData.AutoSize = true;
            this.btnReadSaleData.Location = new System.Drawing.Point(811, 354);
            this.btnReadSaleData.Name = "btnReadSaleData";
            this.btnReadSaleData.Size = new System.Drawing.Size(82, 26);
            this.btnReadSaleData.TabIndex = 11;
            this.btnReadSaleData.Text = "回收数据";
            this.btnReadSaleData.UseVisualStyleBackColor = true;
            this.btnReadSaleData.Click += new System.EventHandler(this.btnReadSaleData_Click);
            // 
            // lblDispCurAddr
            // 
            this.lblDispCurAddr.AutoSize = true;
            this.lblDispCurAddr.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblDispCurAddr.Location = new System.Drawing.Point(892, 10);
            this.lblDispCurAddr.Name = "lblDispCurAddr";
            this.lblDispCurAddr.Size = new System.Drawing.Size(85, 19);
            this.lblDispCurAddr.TabIndex = 3;
            this.lblDispCurAddr.Text = "当前地址";
            // 
            // lblCurAddr
            // 
            this.lblCurAddr.AutoSize = true;
            this.lblCurAddr.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblCurAddr.Location = new System.Drawing.Point(791, 10);
            this.lblCurAddr.Name = "lblCurAddr";
            this.lblCurAddr.Size = new System.Drawing.Size(95, 19);
            this.lblCurAddr.TabIndex = 2;
            this.lblCurAddr.Text = "当前秤号:";
            // 
            // tabSaleReport
            // 
            this.tabSaleReport.Controls.Add(this.dataGridReport);
            this.tabSaleReport.Controls.Add(this.btnPrintReport);
            this.tabSaleReport.Controls.Add(this.btnQueryReport);
            this.tabSaleReport.Controls.Add(this.grpReportDate);
            this.tabSaleReport.Controls.Add(this.grpReportPlu);
            this.tabSaleReport.Controls.Add(this.cboReportAddr);
            this.tabSaleReport.Controls.Add(this.labReportAddr);
            this.tabSaleReport.Controls.Add(this.grpReportType);
            this.tabSaleReport.Location = new System.Drawing.Point(4, 34);
            this.tabSaleReport.Name = "tabSaleReport";
            this.tabSaleReport.Size = new System.Drawing.Size(989, 665);
            this.tabSaleReport.TabIndex = 6;
            this.tabSaleReport.Text = "销售报表";
            this.tabSaleReport.UseVisualStyleBackColor = true;
            // 
            // dataGridReport
            // 
            this.dataGridReport.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridReport.Dock = System.Windows.Forms.DockStyle.Left;
            this.dataGridReport.Location = new System.Drawing.Point(0, 0);
            this.dataGridReport.Name = "dataGridReport";
            this.dataGridReport.ReadOnly = true;
            this.dataGridReport.RowTemplate.Height = 23;
            this.dataGridReport.Size = new System.Drawing.Size(565, 665);
            this.dataGridReport.TabIndex = 17;
            // 
            // btnPrintReport
            // 
            this.btnPrintReport.AutoSize = true;
            this.btnPrintReport.Location = new System.Drawing.Point(819, 450);
            this.btnPrintReport.Name = "btnPrintReport";
            this.btnPrintReport.Size = new System.Drawing.Size(75, 26);
            this.btnPrintReport.TabIndex = 16;
            this.btnPrintReport.Text = "打印";
            this.btnPrintReport.UseVisualStyleBackColor = true;
            this.btnPrintReport.Click += new System.EventHandler(this.btnPrintReport_Click);
            // 
            // btnQueryReport
            // 
            this.btnQueryReport.AutoSize = true;
            this.btnQueryReport.Location = new System.Drawing.Point(819, 494);
            this.btnQueryReport.Name = "btnQueryReport";
            this.btnQueryReport.Size = new System.Drawing.Size(75, 26);
            this.btnQueryReport.TabIndex = 15;
            this.btnQueryReport.Text = "查询";
            this.btnQueryReport.UseVisualStyleBackColor = true;
            this.btnQueryReport.Click += new System.EventHandler(this.btnQueryReport_Click);
            // 
            // grpReportDate
            // 
            this.grpReportDate.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.grpReportDate.Controls.Add(this.dtpEndReport);
            this.grpReportDate.Controls.Add(this.dtpStartReport);
            this.grpReportDate.Controls.Add(this.label19);
            this.grpReportDate.Controls.Add(this.label20);
            this.grpReportDate.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.grpReportDate.Location = new System.Drawing.Point(739, 327);
            this.grpReportDate.Name = "grpReportDate";
            this.grpReportDate.Size = new System.Drawing.Size(232, 100);
            this.grpReportDate.TabIndex = 9;
            this.grpReportDate.TabStop = false;
            this.grpReportDate.Text = "时间段";
            // 
            // dtpEndReport
            // 
            this.dtpEndReport.CalendarFont = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dtpEndReport.CustomFormat = "yyyy-MM-dd";
            this.dtpEndReport.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dtpEndReport.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEndReport.Location = new System.Drawing.Point(80, 64);
            this.dtpEndReport.Name = "dtpEndReport";
            this.dtpEndReport.ShowUpDown = true;
            this.dtpEndReport.Size = new System.Drawing.Size(138, 29);
            this.dtpEndReport.TabIndex = 8;
            // 
            // dtpStartReport
            // 
            this.dtpStartReport.CalendarFont = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dtpStartReport.CustomFormat = "yyyy-MM-dd";
            this.dtpStartReport.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dtpStartReport.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStartReport.Location = new System.Drawing.Point(80, 23);
            this.dtpStartReport.Name = "dtpStartReport";
            this.dtpStartReport.ShowUpDown = true;
            this.dtpStartReport.Size = new System.Drawing.Size(138, 29);
            this.dtpStartReport.TabIndex = 7;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label19.Location = new System.Drawing.Point(6, 64);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(38, 19);
            this.label19.TabIndex = 6;
            this.label19.Text = "止:";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label20.Location = new System.Drawing.Point(6, 25);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(38, 19);
            this.label20.TabIndex = 5;
            this.label20.Text = "起:";
            // 
            // grpReportPlu
            // 
            this.grpReportPlu.Controls.Add(this.textEndReportPlu);
            this.grpReportPlu.Controls.Add(this.label23);
            this.grpReportPlu.Controls.Add(this.textStartReportPlu);
            this.grpReportPlu.Controls.Add(this.label24);
            this.grpReportPlu.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.grpReportPlu.Location = new System.Drawing.Point(760, 204);
            this.grpReportPlu.Name = "grpReportPlu";
            this.grpReportPlu.Size = new System.Drawing.Size(211, 100);
            this.grpReportPlu.TabIndex = 8;
            this.grpReportPlu.TabStop = false;
            this.grpReportPlu.Text = "PLU段";
            // 
            // textEndReportPlu
            // 
            this.textEndReportPlu.Location = new System.Drawing.Point(121, 61);
            this.textEndReportPlu.Name = "textEndReportPlu";
            this.textEndReportPlu.Size = new System.Drawing.Size(81, 29);
            this.textEndReportPlu.TabIndex = 29;
            this.textEndReportPlu.Text = "100";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label23.Location = new System.Drawing.Point(6, 64);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(38, 19);
            this.label23.TabIndex = 6;
            this.label23.Text = "止:";
            // 
            // textStartReportPlu
            // 
            this.textStartReportPlu.Location = new System.Drawing.Point(121, 22);
            this.textStartReportPlu.Name = "textStartReportPlu";
            this.textStartReportPlu.Size = new System.Drawing.Size(81, 29);
            this.textStartReportPlu.TabIndex = 28;
            this.textStartReportPlu.Text = "0";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label24.Location = new System.Drawing.Point(6, 25);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(38, 19);
            this.label24.TabIndex = 5;
            this.label24.Text = "起:";
            // 
            // cboReportAddr
            // 
            this.cboReportAddr.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cboReportAddr.FormattingEnabled = true;
            this.cboReportAddr.Items.AddRange(new object[] {
            "All",
            "1"});
            this.cboReportAddr.Location = new System.Drawing.Point(881, 145);
            this.cboReportAddr.Name = "cboReportAddr";
            this.cboReportAddr.Size = new System.Drawing.Size(75, 27);
            this.cboReportAddr.TabIndex = 7;
            this.cboReportAddr.Text = "All";
            // 
            // labReportAddr
            // 
            this.labReportAddr.AutoSize = true;
            this.labReportAddr.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labReportAddr.Location = new System.Drawing.Point(776, 149);
            this.labReportAddr.Name = "labReportAddr";
            this.labReportAddr.Size = new System.Drawing.Size(95, 19);
            this.labReportAddr.TabIndex = 6;
            this.labReportAddr.Text = "选择秤号:";
            // 
            // grpReportType
            // 
            this.grpReportType.Controls.Add(this.rbDevReport);
            this.grpReportType.Controls.Add(this.rbMonthReport);
            this.grpReportType.Controls.Add(this.rbDayReport);
            this.grpReportType.Location = new System.Drawing.Point(760, 15);
            this.grpReportType.Name = "grpReportType";
            this.grpReportType.Size = new System.Drawing.Size(200, 119);
            this.grpReportType.TabIndex = 2;
            this.grpReportType.TabStop = false;
            this.grpReportType.Text = "报表类型";
            // 
            // rbDevReport
            // 
            this.rbDevReport.AutoSize = true;
            this.rbDevReport.Location = new System.Drawing.Point(37, 81);
            this.rbDevReport.Name = "rbDevReport";
            this.rbDevReport.Size = new System.Drawing.Size(74, 20);
            this.rbDevReport.TabIndex = 2;
            this.rbDevReport.TabStop = true;
            this.rbDevReport.Text = "秤报表";
            this.rbDevReport.UseVisualStyleBackColor = true;
            this.rbDevReport.CheckedChanged += new System.EventHandler(this.rbDevReport_CheckedChanged);
            // 
            // rbMonthReport
            // 
            this.rbMonthReport.AutoSize = true;
            this.rbMonthReport.Location = new System.Drawing.Point(37, 55);
            this.rbMonthReport.Name = "rbMonthReport";
            this.rbMonthReport.Size = new System.Drawing.Size(90, 20);
            this.rbMonthReport.TabIndex = 1;
            this.rbMonthReport.TabStop = true;
            this.rbMonthReport.Text = "日期报表";
            this.rbMonthReport.UseVisualStyleBackColor = true;
            this.rbMonthReport.CheckedChanged += new System.EventHandler(this.rbMonthReport_CheckedChanged);
            // 
            // rbDayReport
            // 
            this.rbDayReport.AutoSize = true;
            this.rbDayReport.Location = new System.Drawing.Point(37, 25);
            this.rbDayReport.Name = "rbDayReport";
            this.rbDayReport.Size = new System.Drawing.Size(74, 20);
            this.rbDayReport.TabIndex = 0;
            this.rbDayReport.TabStop = true;
            this.rbDayReport.Text = "日报表";
            this.rbDayReport.UseVisualStyleBackColor = true;
            this.rbDayReport.CheckedChanged += new System.EventHandler(this.rbDayReport_CheckedChanged);
            // 
            // tabPaperSet
            // 
            this.tabPaperSet.BackColor = System.Drawing.Color.Gainsboro;
            this.tabPaperSet.Controls.Add(this.btnReadPaper);
            this.tabPaperSet.Controls.Add(this.cboPaperFont);
            this.tabPaperSet.Controls.Add(this.grpPaperView);
            this.tabPaperSet.Controls.Add(this.btnDownpaper);
            this.tabPaperSet.Controls.Add(this.dataGridPaper);
            this.tabPaperSet.Location = new System.Drawing.Point(4, 34);
            this.tabPaperSet.Name = "tabPaperSet";
            this.tabPaperSet.Size = new System.Drawing.Size(989, 665);
            this.tabPaperSet.TabIndex = 7;
            this.tabPaperSet.Text = "收银条设计";
            this.tabPaperSet.Enter += new System.EventHandler(this.tabPaperSet_Enter);
            // 
            // btnReadPaper
            // 
            this.btnReadPaper.AutoSize = true;
            this.btnReadPaper.Location = new System.Drawing.Point(457, 319);
            this.btnReadPaper.Name = "btnReadPaper";
            this.btnReadPaper.Size = new System.Drawing.Size(75, 26);
            this.btnReadPaper.TabIndex = 15;
            this.btnReadPaper.Text = "回收";
            this.btnReadPaper.UseVisualStyleBackColor = true;
            this.btnReadPaper.Click += new System.EventHandler(this.btnReadPaper_Click);
            // 
            // cboPaperFont
            // 
            this.cboPaperFont.BackColor = System.Drawing.SystemColors.InactiveBorder;
            this.cboPaperFont.FormattingEnabled = true;
            this.cboPaperFont.Location = new System.Drawing.Point(267, 41);
            this.cboPaperFont.Name = "cboPaperFont";
            this.cboPaperFont.Size = new System.Drawing.Size(121, 24);
            this.cboPaperFont.TabIndex = 14;
            this.cboPaperFont.SelectedIndexChanged += new System.EventHandler(this.cboPaperFont_SelectedIndexChanged_1);
            // 
            // grpPaperView
            // 
            this.grpPaperView.BackColor = System.Drawing.Color.White;
            this.grpPaperView.Controls.Add(this.panPaperView);
            this.grpPaperView.Dock = System.Windows.Forms.DockStyle.Left;
            this.grpPaperView.Location = new System.Drawing.Point(701, 0);
            this.grpPaperView.Name = "grpPaperView";
            this.grpPaperView.Size = new System.Drawing.Size(151, 665);
            this.grpPaperView.TabIndex = 13;
            this.grpPaperView.TabStop = false;
            // 
            // panPaperView
            // 
            this.panPaperView.AutoScroll = true;
            this.panPaperView.BackColor = System.Drawing.Color.Transparent;
            this.panPaperView.Location = new System.Drawing.Point(3, 22);
            this.panPaperView.Name = "panPaperView";
            this.panPaperView.Size = new System.Drawing.Size(145, 650);
            this.panPaperView.TabIndex = 0;
            this.panPaperView.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPaperView_Paint);
            // 
            // btnDownpaper
            // 
            this.btnDownpaper.AutoSize = true;
            this.btnDownpaper.Location = new System.Drawing.Point(834, 72);
            this.btnDownpaper.Name = "btnDownpaper";
            this.btnDownpaper.Size = new System.Drawing.Size(75, 26);
            this.btnDownpaper.TabIndex = 12;
            this.btnDownpaper.Text = "下载";
            this.btnDownpaper.UseVisualStyleBackColor = true;
            this.btnDownpaper.Click += new System.EventHandler(this.btnDownpaper_Click);
            // 
            // dataGridPaper
            // 
            this.dataGridPaper.AllowUserToAddRows = false;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridPaper.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridPaper.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridPaper.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column16,
            this.Column17});
            this.dataGridPaper.Dock = System.Windows.Forms.DockStyle.Left;
            this.dataGridPaper.Location = new System.Drawing.Point(0, 0);
            this.dataGridPaper.Name = "dataGridPaper";
            this.dataGridPaper.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dataGridPaper.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridPaper.RowTemplate.Height = 23;
            this.dataGridPaper.Size = new System.Drawing.Size(701, 665);
            this.dataGridPaper.TabIndex = 0;
            this.dataGridPaper.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridPaper_CellDoubleClick);
            this.dataGridPaper.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridPaper_CellFormatting);
            this.dataGridPaper.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridPaper_CellMouseClick);
            this.dataGridPaper.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridPaper_CellValueChanged);
            // 
            // Column16
            // 
            this.Column16.HeaderText = "放大选择";
            this.Column16.Name = "Column16";
            // 
            // Column17
            // 
            this.Column17.HeaderText = "内容";
            this.Column17.Name = "Column17";
            // 
            // tabSetPara
            // 
            this.tabSetPara.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabSetPara.Controls.Add(this.label17);
            this.tabSetPara.Controls.Add(this.cboDoubleKeyPrint);
            this.tabSetPara.Controls.Add(this.btnSynTime);
            this.tabSetPara.Controls.Add(this.btnDownSysPara);
            this.tabSetPara.Controls.Add(this.btnReadSysPara);
            this.tabSetPara.Controls.Add(this.grpSysPara);
            this.tabSetPara.Controls.Add(this.label10);
            this.tabSetPara.Controls.Add(this.cboSetLi);
            this.tabSetPara.Location = new System.Drawing.Point(4, 34);
            this.tabSetPara.Name = "tabSetPara";
            this.tabSetPara.Size = new System.Drawing.Size(989, 665);
            this.tabSetPara.TabIndex = 4;
            this.tabSetPara.Text = "基本设置";
            this.tabSetPara.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(569, 369);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(72, 16);
            this.label17.TabIndex = 39;
            this.label17.Text = "双键打印";
            this.label17.Visible = false;
            // 
            // cboDoubleKeyPrint
            // 
            this.cboDoubleKeyPrint.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboDoubleKeyPrint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDoubleKeyPrint.FormattingEnabled = true;
            this.cboDoubleKeyPrint.Items.AddRange(new object[] {
            "关闭",
            "开启"});
            this.cboDoubleKeyPrint.Location = new System.Drawing.Point(539, 329);
            this.cboDoubleKeyPrint.Name = "cboDoubleKeyPrint";
            this.cboDoubleKeyPrint.Size = new System.Drawing.Size(194, 24);
            this.cboDoubleKeyPrint.TabIndex = 40;
            this.cboDoubleKeyPrint.Visible = false;
            // 
            // btnSynTime
            // 
            this.btnSynTime.AutoSize = true;
            this.btnSynTime.Location = new System.Drawing.Point(476, 25);
            this.btnSynTime.Name = "btnSynTime";
            this.btnSynTime.Size = new System.Drawing.Size(95, 29);
            this.btnSynTime.TabIndex = 11;
            this.btnSynTime.Text = "同步时间";
            this.btnSynTime.UseVisualStyleBackColor = true;
            this.btnSynTime.Click += new System.EventHandler(this.btnSynTime_Click);
            // 
            // btnDownSysPara
            // 
            this.btnDownSysPara.AutoSize = true;
            this.btnDownSysPara.Location = new System.Drawing.Point(496, 135);
            this.btnDownSysPara.Name = "btnDownSysPara";
            this.btnDownSysPara.Size = new System.Drawing.Size(75, 26);
            this.btnDownSysPara.TabIndex = 11;
            this.btnDownSysPara.Text = "下载";
            this.btnDownSysPara.UseVisualStyleBackColor = true;
            this.btnDownSysPara.Click += new System.EventHandler(this.btnDownSysPara_Click);
            // 
            // btnReadSysPara
            // 
            this.btnReadSysPara.AutoSize = true;
            this.btnReadSysPara.Location = new System.Drawing.Point(496, 77);
            this.btnReadSysPara.Name = "btnReadSysPara";
            this.btnReadSysPara.Size = new System.Drawing.Size(75, 26);
            this.btnReadSysPara.TabIndex = 10;
            this.btnReadSysPara.Text = "回收";
            this.btnReadSysPara.UseVisualStyleBackColor = true;
            this.btnReadSysPara.Click += new System.EventHandler(this.btnReadSysPara_Click);
            // 
            // grpSysPara
            // 
            this.grpSysPara.BackColor = System.Drawing.Color.WhiteSmoke;
            this.grpSysPara.Controls.Add(this.cboMbDrive);
            this.grpSysPara.Controls.Add(this.label16);
            this.grpSysPara.Controls.Add(this.textWipeRange);
            this.grpSysPara.Controls.Add(this.label15);
            this.grpSysPara.Controls.Add(this.cboWipeZero);
            this.grpSysPara.Controls.Add(this.label14);
            this.grpSysPara.Controls.Add(this.cboPriceUnit);
            this.grpSysPara.Controls.Add(this.label13);
            this.grpSysPara.Controls.Add(this.cboWeightUnit);
            this.grpSysPara.Controls.Add(this.label12);
            this.grpSysPara.Controls.Add(this.cboPrintClr);
            this.grpSysPara.Controls.Add(this.label11);
            this.grpSysPara.Controls.Add(this.cboSetFen);
            this.grpSysPara.Controls.Add(this.label9);
            this.grpSysPara.Controls.Add(this.cboLockPrice);
            this.grpSysPara.Controls.Add(this.label8);
            this.grpSysPara.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.grpSysPara.Location = new System.Drawing.Point(3, 3);
            this.grpSysPara.Name = "grpSysPara";
            this.grpSysPara.Size = new System.Drawing.Size(447, 382);
            this.grpSysPara.TabIndex = 0;
            this.grpSysPara.TabStop = false;
            this.grpSysPara.Text = "系统参数";
            // 
            // cboMbDrive
            // 
            this.cboMbDrive.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboMbDrive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMbDrive.FormattingEnabled = true;
            this.cboMbDrive.Items.AddRange(new object[] {
            "打开",
            "关闭"});
            this.cboMbDrive.Location = new System.Drawing.Point(188, 326);
            this.cboMbDrive.Name = "cboMbDrive";
            this.cboMbDrive.Size = new System.Drawing.Size(194, 27);
            this.cboMbDrive.TabIndex = 38;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(6, 329);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(85, 19);
            this.label16.TabIndex = 37;
            this.label16.Text = "钱箱驱动";
            // 
            // textWipeRange
            // 
            this.textWipeRange.Location = new System.Drawing.Point(188, 280);
            this.textWipeRange.Name = "textWipeRange";
            this.textWipeRange.Size = new System.Drawing.Size(194, 29);
            this.textWipeRange.TabIndex = 36;
            this.textWipeRange.Text = "5.00";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(6, 283);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(85, 19);
            this.label15.TabIndex = 35;
            this.label15.Text = "抹零范围";
            // 
            // cboWipeZero
            // 
            this.cboWipeZero.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboWipeZero.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWipeZero.FormattingEnabled = true;
            this.cboWipeZero.Items.AddRange(new object[] {
            "不允许抹零",
            "允许抹零"});
            this.cboWipeZero.Location = new System.Drawing.Point(188, 239);
            this.cboWipeZero.Name = "cboWipeZero";
            this.cboWipeZero.Size = new System.Drawing.Size(194, 27);
            this.cboWipeZero.TabIndex = 34;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 242);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(85, 19);
            this.label14.TabIndex = 33;
            this.label14.Text = "抹零设置";
            // 
            // cboPriceUnit
            // 
            this.cboPriceUnit.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboPriceUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPriceUnit.FormattingEnabled = true;
            this.cboPriceUnit.Items.AddRange(new object[] {
            "/kg",
            "/500g",
            "/100g",
            "/50g",
            "/10g",
            "/g"});
            this.cboPriceUnit.Location = new System.Drawing.Point(188, 193);
            this.cboPriceUnit.Name = "cboPriceUnit";
            this.cboPriceUnit.Size = new System.Drawing.Size(194, 27);
            this.cboPriceUnit.TabIndex = 32;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 196);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(85, 19);
            this.label13.TabIndex = 31;
            this.label13.Text = "单价单位";
            // 
            // cboWeightUnit
            // 
            this.cboWeightUnit.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboWeightUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboWeightUnit.FormattingEnabled = true;
            this.cboWeightUnit.Items.AddRange(new object[] {
            "kg",
            "500g",
            "100g",
            "50g",
            "10g",
            "g"});
            this.cboWeightUnit.Location = new System.Drawing.Point(188, 154);
            this.cboWeightUnit.Name = "cboWeightUnit";
            this.cboWeightUnit.Size = new System.Drawing.Size(194, 27);
            this.cboWeightUnit.TabIndex = 30;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(6, 157);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(85, 19);
            this.label12.TabIndex = 29;
            this.label12.Text = "净重单位";
            // 
            // cboPrintClr
            // 
            this.cboPrintClr.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboPrintClr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboPrintClr.FormattingEnabled = true;
            this.cboPrintClr.Items.AddRange(new object[] {
            "打印不清零",
            "打印清零"});
            this.cboPrintClr.Location = new System.Drawing.Point(188, 114);
            this.cboPrintClr.Name = "cboPrintClr";
            this.cboPrintClr.Size = new System.Drawing.Size(194, 27);
            this.cboPrintClr.TabIndex = 28;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 117);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(85, 19);
            this.label11.TabIndex = 27;
            this.label11.Text = "打印清零";
            // 
            // cboSetFen
            // 
            this.cboSetFen.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboSetFen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSetFen.FormattingEnabled = true;
            this.cboSetFen.Items.AddRange(new object[] {
            "保留",
            "四舍五入",
            "四舍五入,条码截位",
            "舍弃"});
            this.cboSetFen.Location = new System.Drawing.Point(188, 72);
            this.cboSetFen.Name = "cboSetFen";
            this.cboSetFen.Size = new System.Drawing.Size(194, 27);
            this.cboSetFen.TabIndex = 24;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 75);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(85, 19);
            this.label9.TabIndex = 23;
            this.label9.Text = "分位设置";
            // 
            // cboLockPrice
            // 
            this.cboLockPrice.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboLockPrice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLockPrice.FormattingEnabled = true;
            this.cboLockPrice.Items.AddRange(new object[] {
            "单价不锁,总价锁定",
            "单价锁定,总价锁定",
            "单价锁定,总价不锁",
            "单价不锁,总价不锁"});
            this.cboLockPrice.Location = new System.Drawing.Point(188, 33);
            this.cboLockPrice.Name = "cboLockPrice";
            this.cboLockPrice.Size = new System.Drawing.Size(194, 27);
            this.cboLockPrice.TabIndex = 22;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 36);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(85, 19);
            this.label8.TabIndex = 21;
            this.label8.Text = "锁定价格";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(607, 240);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(72, 16);
            this.label10.TabIndex = 25;
            this.label10.Text = "厘位设置";
            this.label10.Visible = false;
            // 
            // cboSetLi
            // 
            this.cboSetLi.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboSetLi.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSetLi.FormattingEnabled = true;
            this.cboSetLi.Items.AddRange(new object[] {
            "舍弃",
            "四舍五入"});
            this.cboSetLi.Location = new System.Drawing.Point(507, 284);
            this.cboSetLi.Name = "cboSetLi";
            this.cboSetLi.Size = new System.Drawing.Size(194, 24);
            this.cboSetLi.TabIndex = 26;
            this.cboSetLi.Visible = false;
            // 
            // tabLabDesgn
            // 
            this.tabLabDesgn.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tabLabDesgn.Controls.Add(this.splitContainer1);
            this.tabLabDesgn.Location = new System.Drawing.Point(4, 34);
            this.tabLabDesgn.Name = "tabLabDesgn";
            this.tabLabDesgn.Padding = new System.Windows.Forms.Padding(3);
            this.tabLabDesgn.Size = new System.Drawing.Size(989, 665);
            this.tabLabDesgn.TabIndex = 2;
            this.tabLabDesgn.Text = "标签设计";
            this.tabLabDesgn.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.grpCodeSet);
            this.splitContainer1.Panel1.Controls.Add(this.panDispLabName);
            this.splitContainer1.Panel1.Controls.Add(this.cboCodeHeight);
            this.splitContainer1.Panel1.Controls.Add(this.label6);
            this.splitContainer1.Panel1.Controls.Add(this.panelLabDispSItem);
            this.splitContainer1.Panel1.Controls.Add(this.panelSetLabSize);
            this.splitContainer1.Panel1.Controls.Add(this.textLabItem);
            this.splitContainer1.Panel1.Controls.Add(this.label5);
            this.splitContainer1.Panel1.Controls.Add(this.cboLabFont);
            this.splitContainer1.Panel1.Controls.Add(this.label4);
            this.splitContainer1.Panel1.Controls.Add(this.numUD_y);
            this.splitContainer1.Panel1.Controls.Add(this.numUD_x);
            this.splitContainer1.Panel1.Controls.Add(this.label3);
            this.splitContainer1.Panel1.Controls.Add(this.label2);
            this.splitContainer1.Panel1.Controls.Add(this.cboLabAngel);
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer2);
            this.splitContainer1.Size = new System.Drawing.Size(983, 659);
            this.splitContainer1.SplitterDistance = 219;
            this.splitContainer1.TabIndex = 0;
            // 
            // grpCodeSet
            // 
            this.grpCodeSet.Controls.Add(this.cboCodeSet);
            this.grpCodeSet.Location = new System.Drawing.Point(4, 370);
            this.grpCodeSet.Name = "grpCodeSet";
            this.grpCodeSet.Size = new System.Drawing.Size(293, 55);
            this.grpCodeSet.TabIndex = 35;
            this.grpCodeSet.TabStop = false;
            this.grpCodeSet.Text = "条码设置";
            // 
            // cboCodeSet
            // 
            this.cboCodeSet.AutoCompleteCustomSource.AddRange(new string[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboCodeSet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboCodeSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCodeSet.FormattingEnabled = true;
            this.cboCodeSet.Items.AddRange(new object[] {
            "FWWWWWWC",
            "FWWWWWWEEEEEC",
            "FWWWWWWNNNNNC",
            "FFWWWWWEEEEEC",
            "FFWWWWWNNNNNC",
            "WWWWWWWWWWWWW"});
            this.cboCodeSet.Location = new System.Drawing.Point(3, 22);
            this.cboCodeSet.Name = "cboCodeSet";
            this.cboCodeSet.Size = new System.Drawing.Size(287, 24);
            this.cboCodeSet.TabIndex = 34;
            this.cboCodeSet.TextChanged += new System.EventHandler(this.cboCodeSet_TextChanged);
            this.cboCodeSet.SelectedIndexChanged += new System.EventHandler(this.cboCodeSet_TextChanged);//Mono: 选择列表项不引发 TextChanged
            // 
            // panDispLabName
            // 
            this.panDispLabName.AllowDrop = true;
            this.panDispLabName.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panDispLabName.Location = new System.Drawing.Point(0, 563);
            this.panDispLabName.Name = "panDispLabName";
            this.panDispLabName.Size = new System.Drawing.Size(217, 94);
            this.panDispLabName.TabIndex = 32;
            this.panDispLabName.Paint += new System.Windows.Forms.PaintEventHandler(this.panDispLabName_Paint);
            // 
            // cboCodeHeight
            // 
            this.cboCodeHeight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCodeHeight.FormattingEnabled = true;
            this.cboCodeHeight.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.cboCodeHeight.Location = new System.Drawing.Point(75, 329);
            this.cboCodeHeight.Name = "cboCodeHeight";
            this.cboCodeHeight.Size = new System.Drawing.Size(101, 24);
            this.cboCodeHeight.TabIndex = 31;
            this.cboCodeHeight.TextChanged += new System.EventHandler(this.cboCodeHeight_TextChanged);
            this.cboCodeHeight.SelectedIndexChanged += new System.EventHandler(this.cboCodeHeight_TextChanged);//Mono: 选择列表项不引发 TextChanged
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.Location = new System.Drawing.Point(12, 329);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 19);
            this.label6.TabIndex = 30;
            this.label6.Text = "高度";
            // 
            // panelLabDispSItem
            // 
            this.panelLabDispSItem.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelLabDispSItem.Location = new System.Drawing.Point(0, 63);
            this.panelLabDispSItem.Name = "panelLabDispSItem";
            this.panelLabDispSItem.Size = new System.Drawing.Size(217, 63);
            this.panelLabDispSItem.TabIndex = 29;
            this.panelLabDispSItem.Paint += new System.Windows.Forms.PaintEventHandler(this.panelLabDispSItem_Paint);
            // 
            // panelSetLabSize
            // 
            this.panelSetLabSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelSetLabSize.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSetLabSize.Location = new System.Drawing.Point(0, 0);
            this.panelSetLabSize.Name = "panelSetLabSize";
            this.panelSetLabSize.Size = new System.Drawing.Size(217, 63);
            this.panelSetLabSize.TabIndex = 28;
            this.panelSetLabSize.Paint += new System.Windows.Forms.PaintEventHandler(this.panelSetLabSize_Paint);
            this.panelSetLabSize.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.panelSetLabSize_MouseDoubleClick);
            // 
            // textLabItem
            // 
            this.textLabItem.Location = new System.Drawing.Point(75, 258);
            this.textLabItem.Name = "textLabItem";
            this.textLabItem.Size = new System.Drawing.Size(100, 26);
            this.textLabItem.TabIndex = 27;
            this.textLabItem.TextChanged += new System.EventHandler(this.textLabItem_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Cursor = System.Windows.Forms.Cursors.Default;
            this.label5.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(12, 258);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(47, 19);
            this.label5.TabIndex = 26;
            this.label5.Text = "文本";
            // 
            // cboLabFont
            // 
            this.cboLabFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLabFont.FormattingEnabled = true;
            this.cboLabFont.Items.AddRange(new object[] {
            "8*16",
            "8*32",
            "12*24",
            "12*48",
            "16*16",
            "16*32",
            "24*24",
            "24*48"});
            this.cboLabFont.Location = new System.Drawing.Point(75, 290);
            this.cboLabFont.Name = "cboLabFont";
            this.cboLabFont.Size = new System.Drawing.Size(101, 24);
            this.cboLabFont.TabIndex = 25;
            this.cboLabFont.TextChanged += new System.EventHandler(this.cboLabFont_TextChanged);
            this.cboLabFont.SelectedIndexChanged += new System.EventHandler(this.cboLabFont_TextChanged);//Mono: 选择列表项不引发 TextChanged
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(12, 291);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 19);
            this.label4.TabIndex = 24;
            this.label4.Text = "字体";
            // 
            // numUD_y
            // 
            this.numUD_y.Location = new System.Drawing.Point(75, 188);
            this.numUD_y.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numUD_y.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.numUD_y.Name = "numUD_y";
            this.numUD_y.Size = new System.Drawing.Size(101, 26);
            this.numUD_y.TabIndex = 23;
            this.numUD_y.ValueChanged += new System.EventHandler(this.numUD_y_ValueChanged);
            // 
            // numUD_x
            // 
            this.numUD_x.Location = new System.Drawing.Point(75, 146);
            this.numUD_x.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numUD_x.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.numUD_x.Name = "numUD_x";
            this.numUD_x.Size = new System.Drawing.Size(101, 26);
            this.numUD_x.TabIndex = 22;
            this.numUD_x.ValueChanged += new System.EventHandler(this.numUD_x_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(12, 188);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 19);
            this.label3.TabIndex = 21;
            this.label3.Text = "y坐标";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(12, 148);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 19);
            this.label2.TabIndex = 20;
            this.label2.Text = "x坐标";
            // 
            // cboLabAngel
            // 
            this.cboLabAngel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLabAngel.FormattingEnabled = true;
            this.cboLabAngel.Items.AddRange(new object[] {
            "0",
            "90",
            "180",
            "270"});
            this.cboLabAngel.Location = new System.Drawing.Point(75, 226);
            this.cboLabAngel.Name = "cboLabAngel";
            this.cboLabAngel.Size = new System.Drawing.Size(101, 24);
            this.cboLabAngel.TabIndex = 19;
            this.cboLabAngel.TextChanged += new System.EventHandler(this.cboLabAngel_TextChanged);
            this.cboLabAngel.SelectedIndexChanged += new System.EventHandler(this.cboLabAngel_TextChanged);//Mono: 选择列表项不引发 TextChanged
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(12, 227);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 19);
            this.label1.TabIndex = 18;
            this.label1.Text = "角 度";
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.panLabDisp);
            this.splitContainer2.Panel1.Cursor = System.Windows.Forms.Cursors.Default;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer2.Size = new System.Drawing.Size(760, 659);
            this.splitContainer2.SplitterDistance = 403;
            this.splitContainer2.TabIndex = 0;
            // 
            // panLabDisp
            // 
            this.panLabDisp.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.panLabDisp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLabDisp.Location = new System.Drawing.Point(0, 0);
            this.panLabDisp.Name = "panLabDisp";
            this.panLabDisp.Size = new System.Drawing.Size(401, 657);
            this.panLabDisp.TabIndex = 0;
            this.panLabDisp.Paint += new System.Windows.Forms.PaintEventHandler(this.panTabDisp_Paint);
            this.panLabDisp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panTabDisp_MouseDown);
            this.panLabDisp.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panTabDisp_MouseMove);
            this.panLabDisp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panTabDisp_MouseUp);
            // 
            // splitContainer3
            // 
            this.splitContainer3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.dataGridLab);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.btnDefLab);
            this.splitContainer3.Panel2.Controls.Add(this.btnUpLab);
            this.splitContainer3.Panel2.Controls.Add(this.btnDownLab);
            this.splitContainer3.Panel2.Controls.Add(this.btnSaveLab);
            this.splitContainer3.Panel2.Controls.Add(this.btnSaveAsLab);
            this.splitContainer3.Panel2.Controls.Add(this.btnOpenLab);
            this.splitContainer3.Panel2.Controls.Add(this.btnNewLab);
            this.splitContainer3.Size = new System.Drawing.Size(353, 659);
            this.splitContainer3.SplitterDistance = 211;
            this.splitContainer3.TabIndex = 0;
            // 
            // dataGridLab
            // 
            this.dataGridLab.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridLab.BackgroundColor = System.Drawing.SystemColors.ButtonHighlight;
            this.dataGridLab.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridLab.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3});
            this.dataGridLab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridLab.Location = new System.Drawing.Point(0, 0);
            this.dataGridLab.Name = "dataGridLab";
            this.dataGridLab.RowHeadersVisible = false;
            this.dataGridLab.RowTemplate.Height = 23;
            this.dataGridLab.Size = new System.Drawing.Size(209, 657);
            this.dataGridLab.TabIndex = 0;
            this.dataGridLab.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridLab_CellContentClick);
            this.dataGridLab.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridLab_CellValidating);
            this.dataGridLab.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridLab_CellValueChanged);
            // 
            // Column1
            // 
            this.Column1.FillWeight = 30.45685F;
            this.Column1.HeaderText = "";
            this.Column1.MinimumWidth = 20;
            this.Column1.Name = "Column1";
            this.Column1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // Column2
            // 
            this.Column2.FillWeight = 134.7716F;
            this.Column2.HeaderText = "组件名称";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.FillWeight = 134.7716F;
            this.Column3.HeaderText = "组件内容";
            this.Column3.Name = "Column3";
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // btnDefLab
            // 
            this.btnDefLab.AutoSize = true;
            this.btnDefLab.Location = new System.Drawing.Point(36, 264);
            this.btnDefLab.Name = "btnDefLab";
            this.btnDefLab.Size = new System.Drawing.Size(82, 26);
            this.btnDefLab.TabIndex = 10;
            this.btnDefLab.Text = "默认标签";
            this.btnDefLab.UseVisualStyleBackColor = true;
            this.btnDefLab.Click += new System.EventHandler(this.btnDeflab_Click);
            // 
            // btnUpLab
            // 
            this.btnUpLab.AutoSize = true;
            this.btnUpLab.Location = new System.Drawing.Point(34, 228);
            this.btnUpLab.Name = "btnUpLab";
            this.btnUpLab.Size = new System.Drawing.Size(75, 26);
            this.btnUpLab.TabIndex = 9;
            this.btnUpLab.Text = "回收";
            this.btnUpLab.UseVisualStyleBackColor = true;
            this.btnUpLab.Click += new System.EventHandler(this.btnUpLab_Click);
            // 
            // btnDownLab
            // 
            this.btnDownLab.AutoSize = true;
            this.btnDownLab.Location = new System.Drawing.Point(34, 189);
            this.btnDownLab.Name = "btnDownLab";
            this.btnDownLab.Size = new System.Drawing.Size(75, 26);
            this.btnDownLab.TabIndex = 8;
            this.btnDownLab.Text = "下载";
            this.btnDownLab.UseVisualStyleBackColor = true;
            this.btnDownLab.Click += new System.EventHandler(this.btnDownLab_Click);
            // 
            // btnSaveLab
            // 
            this.btnSaveLab.AutoSize = true;
            this.btnSaveLab.Location = new System.Drawing.Point(34, 143);
            this.btnSaveLab.Name = "btnSaveLab";
            this.btnSaveLab.Size = new System.Drawing.Size(75, 26);
            this.btnSaveLab.TabIndex = 7;
            this.btnSaveLab.Text = "保存";
            this.btnSaveLab.UseVisualStyleBackColor = true;
            this.btnSaveLab.Click += new System.EventHandler(this.btnSaveLab_Click);
            // 
            // btnSaveAsLab
            // 
            this.btnSaveAsLab.AutoSize = true;
            this.btnSaveAsLab.Location = new System.Drawing.Point(34, 103);
            this.btnSaveAsLab.Name = "btnSaveAsLab";
            this.btnSaveAsLab.Size = new System.Drawing.Size(75, 26);
            this.btnSaveAsLab.TabIndex = 6;
            this.btnSaveAsLab.Text = "另存为";
            this.btnSaveAsLab.UseVisualStyleBackColor = true;
            this.btnSaveAsLab.Click += new System.EventHandler(this.btnSaveAsLab_Click);
            // 
            // btnOpenLab
            // 
            this.btnOpenLab.AutoSize = true;
            this.btnOpenLab.Location = new System.Drawing.Point(34, 69);
            this.btnOpenLab.Name = "btnOpenLab";
            this.btnOpenLab.Size = new System.Drawing.Size(75, 26);
            this.btnOpenLab.TabIndex = 5;
            this.btnOpenLab.Text = "打开";
            this.btnOpenLab.UseVisualStyleBackColor = true;
            this.btnOpenLab.Click += new System.EventHandler(this.btnOpenLab_Click);
            // 
            // btnNewLab
            // 
            this.btnNewLab.AutoSize = true;
            this.btnNewLab.Location = new System.Drawing.Point(34, 40);
            this.btnNewLab.Name = "btnNewLab";
            this.btnNewLab.Size = new System.Drawing.Size(75, 26);
            this.btnNewLab.TabIndex = 4;
            this.btnNewLab.Text = "新建";
            this.btnNewLab.UseVisualStyleBackColor = true;
            this.btnNewLab.Click += new System.EventHandler(this.btnNewLab_Click);
            // 
            // tabSysUpdate
            // 
            this.tabSysUpdate.Controls.Add(this.btnUpdateFontBase);
            this.tabSysUpdate.Controls.Add(this.btnClrAllRecord);
            this.tabSysUpdate.Controls.Add(this.btnUpdatePrg);
            this.tabSysUpdate.Location = new System.Drawing.Point(4, 34);
            this.tabSysUpdate.Name = "tabSysUpdate";
            this.tabSysUpdate.Size = new System.Drawing.Size(989, 665);
            this.tabSysUpdate.TabIndex = 8;
            this.tabSysUpdate.Text = "系统维护";
            this.tabSysUpdate.UseVisualStyleBackColor = true;
            // 
            // btnUpdateFontBase
            // 
            this.btnUpdateFontBase.AutoSize = true;
            this.btnUpdateFontBase.Font = new System.Drawing.Font("宋体", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUpdateFontBase.Location = new System.Drawing.Point(76, 279);
            this.btnUpdateFontBase.Name = "btnUpdateFontBase";
            this.btnUpdateFontBase.Size = new System.Drawing.Size(306, 60);
            this.btnUpdateFontBase.TabIndex = 9;
            this.btnUpdateFontBase.Text = "升级字库";
            this.btnUpdateFontBase.UseVisualStyleBackColor = true;
            this.btnUpdateFontBase.Click += new System.EventHandler(this.btnUpdateFontBase_Click);
            // 
            // btnClrAllRecord
            // 
            this.btnClrAllRecord.AutoSize = true;
            this.btnClrAllRecord.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnClrAllRecord.Location = new System.Drawing.Point(76, 165);
            this.btnClrAllRecord.Name = "btnClrAllRecord";
            this.btnClrAllRecord.Size = new System.Drawing.Size(306, 60);
            this.btnClrAllRecord.TabIndex = 6;
            this.btnClrAllRecord.Text = "清空销售数据库";
            this.btnClrAllRecord.UseVisualStyleBackColor = true;
            this.btnClrAllRecord.Click += new System.EventHandler(this.btnClrAllRecord_Click);
            // 
            // btnUpdatePrg
            // 
            this.btnUpdatePrg.AutoSize = true;
            this.btnUpdatePrg.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnUpdatePrg.Location = new System.Drawing.Point(76, 58);
            this.btnUpdatePrg.Name = "btnUpdatePrg";
            this.btnUpdatePrg.Size = new System.Drawing.Size(306, 60);
            this.btnUpdatePrg.TabIndex = 5;
            this.btnUpdatePrg.Text = "收银秤程序升级";
            this.btnUpdatePrg.UseVisualStyleBackColor = true;
            this.btnUpdatePrg.Click += new System.EventHandler(this.btnUpdatePrg_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // eventLog1
            // 
            this.eventLog1.SynchronizingObject = this;
            // 
            // CMgridPluPop
            // 
            this.CMgridPluPop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMDownPLu});
            this.CMgridPluPop.Name = "CMgridPluPop";
            this.CMgridPluPop.Size = new System.Drawing.Size(137, 26);
            // 
            // CMDownPLu
            // 
            this.CMDownPLu.Name = "CMDownPLu";
            this.CMDownPLu.Size = new System.Drawing.Size(136, 22);
            this.CMDownPLu.Text = "下载选中行";
            this.CMDownPLu.Click += new System.EventHandler(this.CMDownPLu_Click);
            // 
            // usb
            // 
            this.usb.ProductId = 81;
            this.usb.VendorId = 1105;
            this.usb.OnSpecifiedDeviceArrived += new System.EventHandler(this.usb_OnSpecifiedDeviceArrived);
            this.usb.OnSpecifiedDeviceRemoved += new System.EventHandler(this.usb_OnSpecifiedDeviceRemoved);
            this.usb.OnDeviceArrived += new System.EventHandler(this.usb_OnDeviceArrived);
            this.usb.OnDeviceRemoved += new System.EventHandler(this.usb_OnDeviceRemoved);
            this.usb.OnDataRecieved += new UsbLibrary.DataRecievedEventHandler(this.usb_OnDataRecieved);
            this.usb.OnDataSend += new System.EventHandler(this.usb_OnDataSend);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(997, 750);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.mainMenu);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MainMenuStrip = this.mainMenu;
            this.Name = "FormMain";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "收银秤Ver:18042301";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Sniffer_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.tabWelcom.ResumeLayout(false);
            this.tabWelcom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabPlu.ResumeLayout(false);
            this.tabPlu.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPlu)).EndInit();
            this.tabShortKey.ResumeLayout(false);
            this.tabShortKey.PerformLayout();
            this.grpShortKey.ResumeLayout(false);
            this.grpShortKey.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridKey)).EndInit();
            this.tabSaleRecord.ResumeLayout(false);
            this.tabSaleRecord.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridSaleRecord)).EndInit();
            this.tabSaleReport.ResumeLayout(false);
            this.tabSaleReport.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridReport)).EndInit();
            this.grpReportDate.ResumeLayout(false);
            this.grpReportDate.PerformLayout();
            this.grpReportPlu.ResumeLayout(false);
            this.grpReportPlu.PerformLayout();
            this.grpReportType.ResumeLayout(false);
            this.grpReportType.PerformLayout();
            this.tabPaperSet.ResumeLayout(false);
            this.tabPaperSet.PerformLayout();
            this.grpPaperView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridPaper)).EndInit();
            this.tabSetPara.ResumeLayout(false);
            this.tabSetPara.PerformLayout();
            this.grpSysPara.ResumeLayout(false);
            this.grpSysPara.PerformLayout();
            this.tabLabDesgn.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.grpCodeSet.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numUD_y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUD_x)).EndInit();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.Panel2.PerformLayout();
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridLab)).EndInit();
            this.tabSysUpdate.ResumeLayout(false);
            this.tabSysUpdate.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
            this.CMgridPluPop.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
