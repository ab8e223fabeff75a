/*
 * Startup and localisation code for the main form. On load it points an OLE DB connection at
 * db.mdb in the current directory and makes sure the lab and plu folders each hold a default file.
 * It then fills the PLU and label data sets through adapters that carry command builders, sizes
 * and places the controls in proportion to the primary screen, sets parameter defaults and grid
 * text, and starts MainThread and class_search_net's SeachThread. The other methods decode stored
 * label rows into ClassGloalVar state and apply short-key data in chunks of 36, writing all keys
 * to FastTab after the last chunk. They also rebuild report columns, parameter texts and paper
 * font names for the current language_mode. language_mode must be loaded before any of these
 * language lookups run, because it indexes every string table they use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Microsoft.Win32;

namespace UsbApp
{
    public partial class FormMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Order matters here: language_mode is read from LanguageTab before InitDataGridReport and
        /// InitDispLanguage use it as an index. The combo defaults are set before the language
        /// calls, and main_frm_load_finish_flag is set true only after both worker threads have
        /// started.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            /*
             软件功能
             1、打印LABEL
             2、生产PLU
             3、登记销售记录 
             4、生产SHORT KEY
             程序上电时首先连接数据库,实现了所有的数据操作
             
             过程:设置,打印
            */
            string db_file_path;
            // The path comes from the current directory, not Application.StartupPath as used for
            // home.jpg below. If the process starts from another folder, db.mdb, lab and plu are
            // all looked up there.
            db_file_path = System.IO.Directory.GetCurrentDirectory() + "\\db.mdb";
            // The Jet 4.0 OLE DB provider exists only for 32-bit processes, so this connection can
            // open only when the program runs as x86.
            m_ConStr = "provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + db_file_path; ;
            // The connection is only created here, not opened. Each adapter Fill below opens and
            // closes it as needed.
            thisConnection = new OleDbConnection(m_ConStr);
            string thisCommandString;
            thisCommandString = "select * from PluTab";
            //初始化PLU TABLE 数据库

            string working_dir = Directory.GetCurrentDirectory() + "\\lab";

            // One FileStream variable is reused for all four default-file creations. Each stream
            // is closed right away, so only an empty file is left behind.
            FileStream fs;
            // Creating the folder also creates an empty default.lab. When the folder already
            // exists, the file is created only if absent, because FileMode.Create would empty an
            // existing label file. In both branches current_lab_file_str ends up on the default
            // file.
            if (!Directory.Exists(working_dir))//目录不存在
            {
                Directory.CreateDirectory(working_dir);
                ClassGloalVar.current_lab_file_str = working_dir + "\\defalut.lab";
                fs = new FileStream(ClassGloalVar.current_lab_file_str, System.IO.FileMode.Create);
                fs.Flush();
                fs.Close();
            }
            else//目录存在
            {
                ClassGloalVar.current_lab_file_str = working_dir + "\\defalut.lab";
                if (!File.Exists(ClassGloalVar.current_lab_file_str))//文件不存在
                {
                    fs= new FileStream(ClassGloalVar.current_lab_file_str, System.IO.FileMode.Create);
                    fs.Flush();
                    fs.Close();
                }

            }
            // The PLU folder follows the same pattern as the lab folder: a missing folder gets an
            // empty default.plu, and an existing folder gets the file only if it is absent.
            working_dir = Directory.GetCurrentDirectory() + "\\plu";
            if (!Directory.Exists(working_dir))//目录不存在
            {
                Directory.CreateDirectory(working_dir);
                ClassGloalVar.current_plu_file_str = working_dir + "\\defalut.plu";
                fs = new FileStream(ClassGloalVar.current_plu_file_str, System.IO.FileMode.Create);
                fs.Flush();
                fs.Close();
            }
            else//目录存在
            {
                ClassGloalVar.current_plu_file_str = working_dir + "\\defalut.plu";
                if (!File.Exists(ClassGloalVar.current_plu_file_str))//文件不存在
                {
                    fs = new FileStream(ClassGloalVar.current_plu_file_str, System.IO.FileMode.Create);
                    fs.Flush();
                    fs.Close();
                }

            }
            // Copies the default PLU path into its own field before anything later can point
            // current_plu_file_str elsewhere.
            ClassGloalVar.defalut_plu_file_str = ClassGloalVar.current_plu_file_str;
            // The font update button is shown only when SearchFile reports font_cmd.txt as found.
            // Otherwise it is hidden.
            if (SearchFile("font_cmd.txt"))
            {
                btnUpdateFontBase.Visible = true;
            }
            else
            {
                btnUpdateFontBase.Visible = false;
            }

            InitMniCommMode();
            // Only the first row of LanguageTab counts. An empty table makes Rows[0] throw, which
            // ends Load here. The Flag value must fit in a byte and becomes the outer index into
            // language_str_group and the other per-language arrays.
            ClassGloalVar.language_mode = Convert.ToByte(ClassDataRecord.GetTabel("select * from db.LanguageTab", "LanguageTab").Rows[0]["Flag"]);
            lblDispCurAddr.Text = ClassGloalVar.cur_usb_dev_addr;
            adapter_plu = new OleDbDataAdapter(thisCommandString, thisConnection);
            // The connection is not open at this point, so Close does nothing. Fill then opens and
            // closes the connection itself because it finds it closed.
            thisConnection.Close();

            // The builder attaches to the adapter and generates the INSERT, UPDATE and DELETE
            // commands that an Update call on this adapter needs. Generating UPDATE and DELETE
            // requires PluTab's SELECT to return a primary key or unique column.
            OleDbCommandBuilder pluCommandBuilder = new OleDbCommandBuilder(adapter_plu);//必须有这句
            DataSet_plu = new DataSet();
            // Rows go into a table named "table". Binding the grid to that DataTable makes grid
            // edits change the rows that adapter_plu can write back.
            adapter_plu.Fill(DataSet_plu, "table");
            DataTable dataTablePlu = DataSet_plu.Tables["table"];
            dataGridPlu.DataSource = dataTablePlu;

            // This Open is undone by the Close three lines later, before any query runs. The Fill
            // below therefore opens and closes the connection on its own.
            thisConnection.Open();
            thisCommandString = "select * from LabTab";
            adapter_lab = new OleDbDataAdapter(thisCommandString, thisConnection);
            thisConnection.Close();

            // LabTab gets its own builder for the same reason as PluTab, so that adapter_lab can
            // write back changes made in dt_lab.
            OleDbCommandBuilder labCommandBuilder = new OleDbCommandBuilder(adapter_lab);//必须有这句
            DataSet_lab = new DataSet();
            adapter_lab.Fill(DataSet_lab, "table");
            dt_lab = DataSet_lab.Tables["table"];
            //格式化各控件位置	
            int scr_width = Screen.PrimaryScreen.Bounds.Width;
            int scr_height = Screen.PrimaryScreen.Bounds.Height;
            // The PLU grid takes five sixths of the screen width, and the buttons are centred in
            // the strip left over. On a 1920x1080 screen the grid is 320*5 = 1600 wide and each
            // button is (1920-1600)/2 = 160 wide. A button's Left is the grid's Left + 1600 + 80,
            // so with the grid at Left 0 it sits in the middle of the 320-pixel strip. Button
            // height is 1080/22 = 49.
            dataGridPlu.Width = (scr_width / 6) * 5;
            dataGridPlu.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridPlu.AllowUserToResizeColumns = false;
            dataGridPlu.AllowUserToResizeRows = false;
            btnMakePlu.Width = ((scr_width - dataGridPlu.Width) / 2);
            btnMakePlu.Top = dataGridPlu.Top + 10;
            btnMakePlu.Left = dataGridPlu.Left + dataGridPlu.Width + btnMakePlu.Width / 2;
            btnMakePlu.Height = scr_height / 22;

            // Each button below copies btnMakePlu's size and Left, and its Top is the previous
            // button's Top plus Height plus 10. Moving or resizing btnMakePlu therefore shifts the
            // whole column.
            btnPluDown.Width = btnMakePlu.Width;
            btnPluDown.Top = btnMakePlu.Top + btnMakePlu.Height + 10;
            btnPluDown.Left = btnMakePlu.Left;
            btnPluDown.Height = btnMakePlu.Height;

            btnPluRead.Width = btnPluDown.Width;
            btnPluRead.Top = btnPluDown.Top + btnPluDown.Height + 10;
            btnPluRead.Left = btnMakePlu.Left;
            btnPluRead.Height = btnMakePlu.Height;

            btnExportPlu.Width = btnPluDown.Width;
            btnExportPlu.Top = btnPluRead.Top + btnPluRead.Height + 10;
            btnExportPlu.Left = btnMakePlu.Left;
            btnExportPlu.Height = btnMakePlu.Height;

            btnImportPlu.Width = btnExportPlu.Width;
            btnImportPlu.Top = btnExportPlu.Top + btnExportPlu.Height + 10;
            btnImportPlu.Left = btnMakePlu.Left;
            btnImportPlu.Height = btnMakePlu.Height;

            btnAddPlu.Width = btnImportPlu.Width;
            btnAddPlu.Top = btnImportPlu.Top + btnImportPlu.Height + 10;
            btnAddPlu.Left = btnImportPlu.Left;
            btnAddPlu.Height = btnImportPlu.Height;

            btnOpenPluFile.Width = btnAddPlu.Width;
            btnOpenPluFile.Top = btnAddPlu.Top + btnAddPlu.Height + 10;
            btnOpenPluFile.Left = btnImportPlu.Left;
            btnOpenPluFile.Height = btnImportPlu.Height;

            btnSavePluFile.Width = btnOpenPluFile.Width;
            btnSavePluFile.Top = btnOpenPluFile.Top + btnOpenPluFile.Height + 10;
            btnSavePluFile.Left = btnImportPlu.Left;
            btnSavePluFile.Height = btnImportPlu.Height;

            btnSaveAsPlu.Width = btnSavePluFile.Width;
            btnSaveAsPlu.Top = btnSavePluFile.Top + btnSavePluFile.Height + 10;
            btnSaveAsPlu.Left = btnSavePluFile.Left;
            btnSaveAsPlu.Height = btnSavePluFile.Height;

            /////////销售记录总表/////
            gridSaleRecord.Left = dataGridPlu.Left;
            // The sale record grid takes exactly the PLU grid's bounds.
            gridSaleRecord.Top = dataGridPlu.Top;
            gridSaleRecord.Width = dataGridPlu.Width;
            gridSaleRecord.Height = dataGridPlu.Height;
            lblCurAddr.Top = btnMakePlu.Top;
            // Left comes from the grid's width alone, ignoring its Left. With the 1920 example the
            // label sits at 1605 and is 160-20 = 140 wide, which puts lblDispCurAddr at
            // 1605+140+10 = 1755.
            lblCurAddr.Left = dataGridPlu.Width + 5;
            lblCurAddr.Width = ((scr_width - dataGridPlu.Width) / 2) - 20;


            lblDispCurAddr.Top = lblCurAddr.Top;
            lblDispCurAddr.Left = lblCurAddr.Left + lblCurAddr.Width + 10;
            lblDispCurAddr.Width = lblCurAddr.Width;

            // The sale record buttons start under the address label instead of at btnMakePlu's
            // Top, leaving the label row free.
            btnReadSaleData.Top = lblCurAddr.Top + lblCurAddr.Height + 10;
            btnReadSaleData.Width = btnMakePlu.Width;
            btnReadSaleData.Left = btnMakePlu.Left;
            btnReadSaleData.Height = btnMakePlu.Height;

            btnPrintRecord.Top = btnReadSaleData.Top + btnReadSaleData.Height + 10;
            btnPrintRecord.Width = btnReadSaleData.Width;
            btnPrintRecord.Left = btnReadSaleData.Left;
            btnPrintRecord.Height = btnReadSaleData.Height;

            btnQueryRecord.Top = btnPrintRecord.Top + btnPrintRecord.Height + 10;
            btnQueryRecord.Width = btnReadSaleData.Width;
            btnQueryRecord.Left = btnReadSaleData.Left;
            btnQueryRecord.Height = btnReadSaleData.Height;

            btnClrRecord.Top = btnQueryRecord.Top + btnQueryRecord.Height + 10;
            btnClrRecord.Width = btnReadSaleData.Width;
            btnClrRecord.Left = btnReadSaleData.Left;
            btnClrRecord.Height = btnReadSaleData.Height;

            dataGridKey.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridKey.AllowUserToResizeColumns = false;
            dataGridKey.AllowUserToResizeRows = false;
            dataGridKey.Left = dataGridPlu.Left;
            dataGridKey.Top = dataGridPlu.Top;
            dataGridKey.Width = dataGridPlu.Width;
            dataGridKey.Height = dataGridPlu.Height;
            dataGridKey.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridKey.AllowUserToResizeColumns = false;
            dataGridKey.AllowUserToResizeRows = false;
            dataGridKey.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Columns 0 and 2 keep the same colours when selected, so those cells do not change
            // look on selection. Both indexes must already exist in dataGridKey's columns, or
            // these lines throw.
            dataGridKey.Columns[0].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            dataGridKey.Columns[0].DefaultCellStyle.SelectionBackColor = Color.WhiteSmoke;
            dataGridKey.Columns[0].DefaultCellStyle.SelectionForeColor = Color.Black;
            dataGridKey.Columns[2].Width = 200;
            dataGridKey.Columns[2].DefaultCellStyle.BackColor = Color.WhiteSmoke;
            dataGridKey.Columns[2].DefaultCellStyle.SelectionBackColor = Color.WhiteSmoke;
            dataGridKey.Columns[2].DefaultCellStyle.SelectionForeColor = Color.Black;


            // The short-key group fills the width to the right of the key grid, less 10 pixels:
            // 1920-1600-10 = 310 in the example.
            grpShortKey.Top = dataGridKey.Top;
            grpShortKey.Left = dataGridKey.Width + 1;
            grpShortKey.Width = scr_width - dataGridKey.Width - 10;

            // The short-key buttons reuse btnMakePlu's position and size for their first button
            // and stack downward with 10-pixel gaps.
            btnDownShortKey.Width = btnMakePlu.Width;
            btnDownShortKey.Top = btnMakePlu.Top;
            btnDownShortKey.Left = btnMakePlu.Left;
            btnDownShortKey.Height = btnMakePlu.Height;

            btnReadShortKey.Top = btnDownShortKey.Top + btnDownShortKey.Height + 10;
            btnReadShortKey.Width = btnDownShortKey.Width;
            btnReadShortKey.Left = btnDownShortKey.Left;
            btnReadShortKey.Height = btnDownShortKey.Height;

            btnPrintShortKeyFace.Top = btnReadShortKey.Top + btnReadShortKey.Height + 10;
            btnPrintShortKeyFace.Width = btnReadShortKey.Width;
            btnPrintShortKeyFace.Left = btnReadShortKey.Left;
            btnPrintShortKeyFace.Height = btnReadShortKey.Height;


            // The report grid is pinned to x = 0 and uses the PLU grid's top, width and height.
            dataGridReport.Left = 0;
            dataGridReport.Top = dataGridPlu.Top;
            dataGridReport.Width = dataGridPlu.Width;
            dataGridReport.Height = dataGridPlu.Height;
            //设置报表的类型
            grpReportType.Top = lblCurAddr.Top;
            grpReportType.Left = dataGridPlu.Width + 1;
            grpReportType.Width = scr_width - dataGridPlu.Width - 10;
            // The day report is selected before InitDataGridReport runs, so the grid starts with
            // the 8-column day layout. The end date picker starts disabled.
            dtpEndReport.Enabled = false;
            rbDayReport.Checked = true;
            InitDataGridReport();
            //设置当前秤地址
            labReportAddr.Top = grpReportType.Top + grpReportType.Height + 10;
            labReportAddr.Left = lblCurAddr.Left;
            // The address combo sits 5 pixels above the label's top and in the same column as
            // lblDispCurAddr.
            cboReportAddr.Top = labReportAddr.Top - 5;
            cboReportAddr.Left = lblDispCurAddr.Left;

            grpReportPlu.Top = cboReportAddr.Top + cboReportAddr.Height + 10;
            grpReportPlu.Left = dataGridPlu.Width + 1;
            grpReportPlu.Width = scr_width - dataGridPlu.Width - 10;

            // The date group copies the PLU group's left, width and height and goes 10 pixels
            // below it. The report buttons then stack under the date group.
            grpReportDate.Top = grpReportPlu.Top + grpReportPlu.Height + 10;
            grpReportDate.Left = grpReportPlu.Left;
            grpReportDate.Width = grpReportPlu.Width;
            grpReportDate.Height = grpReportPlu.Height;

            btnPrintReport.Top = grpReportDate.Top + grpReportDate.Height + 10;
            btnPrintReport.Width = btnMakePlu.Width;
            btnPrintReport.Left = btnMakePlu.Left;
            btnPrintReport.Height = btnMakePlu.Height;

            btnQueryReport.Top = btnPrintReport.Top + btnPrintReport.Height + 10;
            btnQueryReport.Width = btnPrintReport.Width;
            btnQueryReport.Left = btnPrintReport.Left;
            btnQueryReport.Height = btnPrintReport.Height;

            //////////////////////////////////////////////////////////////////

            dataGridPaper.Left = dataGridKey.Left;
            // The paper preview uses fixed sizes: the group is 380 wide, and its panel starts at x
            // 20 and is 370 wide.
            grpPaperView.Width = 380;
            panPaperView.Left = 20;
            panPaperView.Width = grpPaperView.Width - 10;
            panPaperView.Top = grpPaperView.Top + 30;
            panPaperView.Height = grpPaperView.Height;

            // These buttons are placed just right of grpSysPara, 5 pixels past its right edge,
            // rather than in the screen-width strip the other button columns use.
            btnSynTime.Top = grpSysPara.Top + 20;
            btnSynTime.Left = grpSysPara.Left + grpSysPara.Width + 5;
            btnSynTime.Width = btnMakePlu.Width;
            btnSynTime.Height = btnMakePlu.Height;

            btnReadSysPara.Top = btnSynTime.Top + btnSynTime.Height + 10;
            btnReadSysPara.Left = grpSysPara.Left + grpSysPara.Width + 5;
            btnReadSysPara.Width = btnMakePlu.Width;
            btnReadSysPara.Height = btnMakePlu.Height;

            btnDownSysPara.Top = btnReadSysPara.Top + btnReadSysPara.Height + 10;
            btnDownSysPara.Left = btnReadSysPara.Left;
            btnDownSysPara.Width = btnMakePlu.Width;
            btnDownSysPara.Height = btnMakePlu.Height;

            btnDownpaper.Top = btnMakePlu.Top;
            btnDownpaper.Left = btnMakePlu.Left;
            btnDownpaper.Width = btnMakePlu.Width;
            btnDownpaper.Height = btnMakePlu.Height;
            btnReadPaper.Top = btnDownpaper.Top + btnDownpaper.Height + 10;
            btnReadPaper.Width = btnDownpaper.Width;
            btnReadPaper.Left = btnDownpaper.Left;
            btnReadPaper.Height = btnDownpaper.Height;

            // btnNewLab's Left is not set here. The label buttons below copy it in turn, so the
            // whole column follows btnNewLab's existing Left.
            btnNewLab.Top = btnMakePlu.Top;
            btnNewLab.Width = btnMakePlu.Width;
            btnNewLab.Height = btnReadShortKey.Height;

            btnOpenLab.Width = btnNewLab.Width;
            btnOpenLab.Top = btnNewLab.Top + btnNewLab.Height + 10;
            btnOpenLab.Left = btnNewLab.Left;
            btnOpenLab.Height = btnNewLab.Height;

            btnSaveAsLab.Width = btnOpenLab.Width;

            btnSaveAsLab.Top = btnOpenLab.Top + btnOpenLab.Height + 10;
            btnSaveAsLab.Left = btnOpenLab.Left;
            btnSaveAsLab.Height = btnOpenLab.Height;

            btnSaveLab.Width = btnSaveAsLab.Width;

            btnSaveLab.Top = btnSaveAsLab.Top + btnSaveAsLab.Height + 10;
            btnSaveLab.Left = btnSaveAsLab.Left;
            btnSaveLab.Height = btnSaveAsLab.Height;

            btnDownLab.Width = btnSaveLab.Width;
            btnDownLab.Top = btnSaveLab.Top + btnSaveAsLab.Height + 10;
            btnDownLab.Left = btnSaveLab.Left;
            btnDownLab.Height = btnSaveLab.Height;

            btnUpLab.Width = btnDownLab.Width;
            btnUpLab.Top = btnDownLab.Top + btnDownLab.Height + 10;
            btnUpLab.Left = btnDownLab.Left;
            btnUpLab.Height = btnDownLab.Height;

            btnDefLab.Width = btnUpLab.Width;
            btnDefLab.Top = btnUpLab.Top + btnUpLab.Height + 10;
            btnDefLab.Left = btnUpLab.Left;
            btnDefLab.Height = btnUpLab.Height;

            //初始化系统参数
            cboLockPrice.SelectedIndex = 3;
            // Each combo must already hold more items than the index set here, or the setter
            // throws. For example, cboLockPrice needs at least four items for index 3.
            // InitBaseSetLanguage saves and restores these indexes when it swaps item lists, so
            // these act as the starting choices.
            cboSetFen.SelectedIndex = 0;
            cboSetLi.SelectedIndex = 0;
            cboPrintClr.SelectedIndex = 1;
            cboWeightUnit.SelectedIndex = 0;
            cboPriceUnit.SelectedIndex = 0;
            cboWipeZero.SelectedIndex = 0;
            cboMbDrive.SelectedIndex = 0;

            //组合比重打印
            cboDoubleKeyPrint.SelectedIndex = 0;
            cboLabAngel.SelectedIndex = 0;


            // Both split containers are set to half the screen width, 960 on a 1920-wide screen.
            splitContainer1.Width = scr_width / 2;
            splitContainer3.Width = scr_width / 2;

            //LAB 编码格式
            DataTable code_set_TAB = ClassDataRecord.GetTabel("select * from db.SysParaTab Order by PNo", "SysParaTab");
            string code_set;
            // Only the first SysParaTab row by PNo counts. An empty table, a missing CodeSet
            // column or non-numeric text all fall back to index 0.
            try
            {
                code_set = code_set_TAB.Rows[0]["CodeSet"].ToString();
                ClassGloalVar.lab_code_type_index = Convert.ToInt32(code_set);
            }
            catch
            {
                ClassGloalVar.lab_code_type_index = 0;//0代表内码
            }

            dataGridLab.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridLab.AllowUserToResizeColumns = false;
            dataGridLab.AllowUserToResizeRows = false;



            // These run after language_mode, the report layout and the combo defaults are in
            // place. AllowUserToAddRows is turned off before InitDataGridLab, so the label grid is
            // built without an extra new row.
            InitGridSaleRecord();

            InitDispLanguage();
            dataGridLab.AllowUserToAddRows = false;
            InitDataGridLab();
            InitGridPlu();
            InitDataGridKey();
            InitDataGridPaper();




            // Ethernet mode selects display index 2 for the device state. In any other mode the
            // index stays whatever it was.
            if (ClassGloalVar.comm_mode == (int)Comm_In.ETH_MODE)
            {
                ClassGloalVar.tssDevSate_disp_index = 2;
            }
            // lab_code_type_index becomes the combo's selection directly, so a stored CodeSet
            // outside cboCodeSet's item range makes this line throw.
            cboCodeSet.SelectedIndex = ClassGloalVar.lab_code_type_index;
            //===========多线程处理USB消息===start
            ThreadStart start = new ThreadStart(MainThread);
            myMainThread = new Thread(start);
            myMainThread.Start();
            //===========多线程处理USB消息===end
            dataGridPlu.RowHeadersVisible = false;
            dataGridKey.RowHeadersVisible = false;
            dataGridLab.RowHeadersVisible = false;
            gridSaleRecord.RowHeadersVisible = false;
            dataGridReport.RowHeadersVisible = false;
            dataGridReport.AllowUserToAddRows = false;//只读表格无新行(Mono中只读表格仍留新行,累计行会写进新行而丢失)

            // Adapter information is gathered before SeachThread starts.
            class_search_net.GetAdapterInfo();
            class_search_net.SeachThread.Start();
            // The flag turns true only after both threads have been started and all grids
            // initialised.
            ClassGloalVar.main_frm_load_finish_flag = true;
            btnPrintShortKeyFace.Visible = ClassGloalVar.disp_pring_key_flag;
            // The image comes from the executable's folder. Image.FromFile throws if the file is
            // missing, and it keeps home.jpg locked for as long as the image is in use.
            string file_str = Application.StartupPath + "/home.jpg";
            pictureBox1.Image = Image.FromFile(file_str);

        }
        /// <summary>
        /// Label rows are read in Id order and split by position. Rows 0 to 165 carry label layout
        /// bytes, and rows from 166 on carry label text bytes. Each row's second column holds a
        /// number that becomes one byte.
        /// </summary>
        private void InitLabItem()
        {
            int i;
            // 256 bytes is enough for the 166 layout bytes, and the text part fits only while
            // LabTab has at most 166+256 = 422 rows.
            byte[] temp_buf = new byte[256];
            DataTable lab_item_TAB = ClassDataRecord.GetTabel("select * from db.LabTab Order by Id", "LabTab");
            // Fewer than 330 rows means nothing is decoded and the label grid and code set combo
            // are left unchanged.
            if (lab_item_TAB.Rows.Count < 330)
            {
            }
            else
            {
                //process lab
                for (i = 0; i < 166; i++)
                {
                    // The value is read as Int16 and cast to byte, which keeps only the low 8 bits
                    // in the default unchecked context. For example, 300 becomes 44.
                    temp_buf[i] = (byte)(Convert.ToInt16(lab_item_TAB.Rows[i][1].ToString()));//Lab Tab从0开始

                }
                ClassGloalVar.ProcessDispLabInfoData(temp_buf, 166, 0);
                //process lab txt
                for (i = 166; i < lab_item_TAB.Rows.Count; i++)
                {
                    // Text bytes are stored from offset 0 again, overwriting the layout bytes
                    // already handed off above.
                    temp_buf[i - 166] = (byte)(Convert.ToInt16(lab_item_TAB.Rows[i][1].ToString()));//Lab Tab从0开始

                }
                // When the loop ends, i equals the row count, so i-166 is the number of text
                // bytes. With 330 rows that is 164, and the byte cast holds as long as it stays
                // below 256.
                ClassGloalVar.ProcessDispLabTxtData(temp_buf, (byte)(i - 166), 0);
                //dispaly 
                for (i = 0; i < ClassGloalVar.grpCalssLabContent.Length; i++)
                {
                    if (ClassGloalVar.grpCalssLabContent[i].disp_flag)
                    {
                        dataGridLab.Rows[i].Cells[0].Value = true;

                    }
                    else
                    {
                        dataGridLab.Rows[i].Cells[0].Value = false;
                    }
                }
                cboCodeSet.SelectedIndex = ClassGloalVar.lab_code_type_index;
            }
        }
        public void UpdateDataGridKey(int[] data_buf,int index_no)
        {
            // Invoke runs UpdateGridKeyDelegate on the thread that owns dataGridKey and blocks the
            // caller until it finishes. This lets a worker thread hand in key data without
            // touching the grid directly.
            this.dataGridKey.Invoke(new UPdateGridKeyDelegate(UpdateGridKeyDelegate), data_buf, index_no);
            
        }
        /// <summary>
        /// Chunk number no covers key rows no*36 to no*36+35; for example, no=2 and i=5 update row
        /// 77. Keys past short_key_num and entries of zero or below are skipped, leaving those
        /// cells as they were.
        /// </summary>
        private void UpdateDataGridKeyCallBack(int[] data_buf,int no)
        {
            int i = 0;
            string plu_no;
            string sql_str;
            int dgv_plu_num = 0;
            for (i = 0; i < 36; i++)
            {
                if((i+no*36)>(ClassGloalVar.short_key_num-1))
                {continue;}
                if (data_buf[i] <= 0)
                {continue;}
                dataGridKey.Rows[i + no * 36].Cells[1].Value = data_buf[i].ToString();
                plu_no = data_buf[i].ToString();
                if ((i + no * 36) >= dataGridKey.RowCount)
                {
                    continue;
                }
                dgv_plu_num = dataGridPlu.Rows.Count;
                // Column 1 gets the PLU number as text. Column 2 gets the name from PLU grid row
                // (number-1), column 1, when the number is no larger than the PLU grid's row
                // count. Otherwise column 2 is blanked; for example, PLU 12 reads row 11.
                if((data_buf[i]> dgv_plu_num))
                {
                    dataGridKey.Rows[i + no * 36].Cells[2].Value = "";
                }
                else
                {
                    dataGridKey.Rows[i + no * 36].Cells[2].Value = dataGridPlu.Rows[Convert.ToInt32(plu_no) - 1].Cells[1].Value;

                }
            }
            // Chunk 6 is treated as the last one, since 7 chunks of 36 cover 252 keys. Only then
            // is every key's PLU number, including those not in this chunk, written to FastTab.
            if (no == 6)
            {
                thisConnection.Open();
                try
                {
                    for (i = 0; i < ClassGloalVar.short_key_num; i++)
                    {
                        // The cast needs each cell to hold a string or null. Null is stored as an
                        // empty string by the parameter below.
                        plu_no = (string)dataGridKey.Rows[i].Cells[1].Value;
                        // KeyNo is 1-based and built into the SQL text from the loop counter.
                        // PluNo goes in through the OLE DB positional placeholder, which is
                        // matched by order, not by name.
                        sql_str = "update FastTab set PluNo=? where KeyNo=" + (i + 1).ToString();
                        OleDbCommand Command = new OleDbCommand(sql_str, thisConnection);
                        Command.Parameters.AddWithValue("?", plu_no ?? "");
                        Command.ExecuteNonQuery();
                    }
                }
                finally
                {
                    // The connection is closed even when an update throws, so the adapters' Fill
                    // calls keep finding it closed.
                    thisConnection.Close();
                }
            }
        }

        //显示报表
        private void InitDataGridReport()
        {
            // Setting ColumnCount on this unbound grid adds or removes columns to match the
            // selected report type: 8 for day reports and 6 for month and device reports. Header
            // texts come from fixed indexes in the current language's string table. If no report
            // type is checked, the grid is left as it is.
            if (rbDayReport.Checked)
            {
                this.dataGridReport.ColumnCount = 8;
                this.dataGridReport.Columns[6].Width = 120;
                this.dataGridReport.Columns[7].Width = 100;
                this.dataGridReport.Columns[0].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][27];
                this.dataGridReport.Columns[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][28]; ;
                this.dataGridReport.Columns[2].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][31]; ;
                this.dataGridReport.Columns[3].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][52]; ;
                this.dataGridReport.Columns[4].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][53]; ;
                this.dataGridReport.Columns[5].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][54]; ;
                this.dataGridReport.Columns[6].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][55]; ;
                this.dataGridReport.Columns[7].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][56]; ;
            }
            else if (rbMonthReport.Checked)
            {
                this.dataGridReport.ColumnCount = 6;
                this.dataGridReport.Columns[4].Width = 120;
                this.dataGridReport.Columns[5].Width = 100;
                this.dataGridReport.Columns[0].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][134];
                this.dataGridReport.Columns[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][52];
                this.dataGridReport.Columns[2].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][53];
                this.dataGridReport.Columns[3].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][54];
                this.dataGridReport.Columns[4].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][55];
                this.dataGridReport.Columns[5].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][56]; ;
            }
            else if (rbDevReport.Checked)
            {
                this.dataGridReport.ColumnCount = 6;
                this.dataGridReport.Columns[4].Width = 120;
                this.dataGridReport.Columns[5].Width = 100;
                this.dataGridReport.Columns[0].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][51];
                this.dataGridReport.Columns[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][52];
                this.dataGridReport.Columns[2].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][53];
                this.dataGridReport.Columns[3].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][54];
                this.dataGridReport.Columns[4].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][55];
                this.dataGridReport.Columns[5].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][56];
            }
        }
        /// <summary>
        /// Labels and buttons get fixed indexes from the current language's string table.
        /// </summary>
        private void InitBaseSetLanguage()
        {
            this.grpSysPara.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][73];
            this.grpCodeSet.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][74];
            this.label8.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][75];
            this.label9.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][76];
            this.label10.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][77];
            this.label11.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][78];
            this.label12.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][79];
            this.label13.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][80];
            this.label14.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][81];
            this.label15.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][82];
            this.label16.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][83];
            this.label17.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][135];
            this.btnSynTime.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][85];
            int index=0;

            // Each combo swaps to the current language's items while keeping its choice. The index
            // is saved, the items are cleared (which drops the selection to -1), the localised
            // items are added, and the index is restored. A saved index of -1 restores cleanly,
            // but the new list must hold at least as many items as before.
            index = cboLockPrice.SelectedIndex;
            cboLockPrice.Items.Clear();
            cboLockPrice.Items.AddRange(ClassGloalVar.lock_price_str[ClassGloalVar.language_mode]);
            cboLockPrice.SelectedIndex = index;

            index = cboSetFen.SelectedIndex;
            cboSetFen.Items.Clear();
            cboSetFen.Items.AddRange(ClassGloalVar.fen_str[ClassGloalVar.language_mode]);
            cboSetFen.SelectedIndex = index;

            index = cboSetLi.SelectedIndex;
            cboSetLi.Items.Clear();
            cboSetLi.Items.AddRange(ClassGloalVar.li_str[ClassGloalVar.language_mode]);
            cboSetLi.SelectedIndex = index;

            index = cboPrintClr.SelectedIndex;
            cboPrintClr.Items.Clear();
            cboPrintClr.Items.AddRange(ClassGloalVar.print_clr_str[ClassGloalVar.language_mode]);
            cboPrintClr.SelectedIndex = index;

            index = cboWipeZero.SelectedIndex;
            cboWipeZero.Items.Clear();
            cboWipeZero.Items.AddRange(ClassGloalVar.wipe_zero_str[ClassGloalVar.language_mode]);
            cboWipeZero.SelectedIndex = index;

            index = cboMbDrive.SelectedIndex;
            cboMbDrive.Items.Clear();
            cboMbDrive.Items.AddRange(ClassGloalVar.box_drive_str[ClassGloalVar.language_mode]);
            cboMbDrive.SelectedIndex = index;

            index = cboDoubleKeyPrint.SelectedIndex;
            cboDoubleKeyPrint.Items.Clear();
            cboDoubleKeyPrint.Items.AddRange(ClassGloalVar.double_print_str[ClassGloalVar.language_mode]);
            cboDoubleKeyPrint.SelectedIndex = index;

            this.btnReadSysPara.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][38];
            this.btnDownSysPara.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][37];
        }
        private void InitGridPaperLanguage()
        {
            // The flag is false while the paper grid's cells are being rewritten and is set true
            // only at the end.
            ClassGloalVar.dg_paper_init_finish_flag = false;
            // dataGridPaper must already have at least nine rows and two columns for these header
            // assignments.
            dataGridPaper.Rows[0].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][101];
             dataGridPaper.Rows[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][102];
             dataGridPaper.Rows[2].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][103];
             dataGridPaper.Rows[3].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][104];
             dataGridPaper.Rows[4].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][105];
             dataGridPaper.Rows[5].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][106];
             dataGridPaper.Rows[6].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][107];
             dataGridPaper.Rows[7].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][108];
             dataGridPaper.Rows[8].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][109];

             dataGridPaper.Columns[0].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][70];
             dataGridPaper.Columns[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][71];
             grpPaperView.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][72];

            btnDownpaper.Text= ClassGloalVar.language_str_group[ClassGloalVar.language_mode][37];
            btnReadPaper.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][38] ;
            int search_index=-1;
            string temp_str;
            int i = 0;
            // Each font cell is translated by position. Its text is looked up in language 0's font
            // list, then language 1's, and index 0 is used when neither list contains it. The
            // entry at that index in the current language's list is then written back. For
            // example, a cell holding the second entry of language 1's list becomes the second
            // entry of the current language's list.
            for (i = 0; i < dataGridPaper.Rows.Count; i++)
            {
                temp_str=(string)dataGridPaper.Rows[i].Cells[0].Value;
                search_index = Comm.FindStrGroupIndex(ClassGloalVar.paper_font_group[0],temp_str);
                if(search_index==-1)
                {
                    search_index = Comm.FindStrGroupIndex(ClassGloalVar.paper_font_group[1], temp_str);
                }
                if(search_index==-1)
                {
                    search_index = 0;//0为智能测纸
                }
                dataGridPaper.Rows[i].Cells[0].Value = ClassGloalVar.paper_font_group[ClassGloalVar.language_mode][search_index];
            }

            ClassGloalVar.dg_paper_init_finish_flag = true;
        }


        

    }
}
