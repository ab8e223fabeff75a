/*
 * Event handlers on the main form that move label data, system parameters, short keys, time and
 * sale records between this program and devices, and that query, print and clear records and
 * reports. Each transfer handler in USB mode returns silently unless Comm reports that device info
 * was read and no operation is running. It then hands a MyTag command to a modal FormCommState. In
 * network mode a handler first requires ClassSearchNet.net_dev_count above zero and uses
 * FormEthCommState instead. Read handlers in network mode also ask for an address through
 * FormSelectIp and start one TCP thread per listed address before showing the dialog.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Net.Sockets;
using System.Data.SqlTypes;

namespace UsbApp
{ 
    public partial class FormMain : Form
    {    
        #region 单菜键
        // 从数据库读取默认单菜键数据
        private void btnDeflab_Click(object sender, EventArgs e)
        {
            // Asks for confirmation first; answering No returns before the database or the shared
            // label state is touched.
            DialogResult result = MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][218]
                , ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][219], MessageBoxButtons.YesNo,MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                return;
            }
            
            int k;
            // One 256-byte buffer is reused for both segments: the first 166 table rows are info
            // bytes and every later row is a text byte, written again from index 0.
            byte[] loc_data = new byte[256];
            // The table must hold at least 166 rows, or the first loop throws when it indexes
            // Rows[k].
            DataTable temp2_dt = ClassDataRecord.GetTabel("select * from db.DefLabTab Order by Id", "DefLabTab");            
            for (k = 0; k < 166; k++)
            {
                // Column 1 is parsed as a 16-bit integer and then cast to byte. In the default
                // unchecked context only the low 8 bits are kept, so 300 becomes 44.
                loc_data[k] = (byte)(Convert.ToInt16(temp2_dt.Rows[k][1].ToString()));
            }
            // Passes the first 166 bytes, starting at offset 0, to the shared label state before
            // the buffer is overwritten by the text segment.
            ClassGloalVar.ProcessDispLabInfoData(loc_data, 166, 0);

            // When this loop ends, k equals Rows.Count, so k - 166 is the number of text bytes;
            // 200 rows give 34.
            for (k = 166; k < temp2_dt.Rows.Count; k++)
            {
                loc_data[k - 166] = (byte)(Convert.ToInt16(temp2_dt.Rows[k][1].ToString()));        
            }
            ClassGloalVar.ProcessDispLabTxtData(loc_data, k - 166, 0);
     
            // Mirrors each label's disp_flag into the check box in column 0. The grid must have at
            // least as many rows as grpCalssLabContent has entries.
            for (k = 0; k < ClassGloalVar.grpCalssLabContent.Length; k++)
            {
                if (ClassGloalVar.grpCalssLabContent[k].disp_flag == true)
                {
                    dataGridLab.Rows[k].Cells[0].Value = true;
                }
                else
                {
                    dataGridLab.Rows[k].Cells[0].Value = false;
                }
            }            

            //说明：界面菜键按下顺序修改。这里要修正菜单名称
            ClassGloalVar.grpCalssLabContent[25].str_content = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][212];
            ClassGloalVar.grpCalssLabContent[28].str_content = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][227];
            ClassGloalVar.grpCalssLabContent[35].str_content = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][134];
            ClassGloalVar.grpCalssLabContent[29].str_content = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][228];
            ClassGloalVar.grpCalssLabContent[37].str_content = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][32];
            ClassGloalVar.grpCalssLabContent[27].str_content = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][241];
            ClassGloalVar.grpCalssLabContent[34].str_content = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][229];

            // Copies the names just reassigned above into column 2 of the same rows, so the grid
            // matches grpCalssLabContent. This must run after those assignments.
            dataGridLab.Rows[25].Cells[2].Value = ClassGloalVar.grpCalssLabContent[25].str_content;
            dataGridLab.Rows[28].Cells[2].Value = ClassGloalVar.grpCalssLabContent[28].str_content;
            dataGridLab.Rows[35].Cells[2].Value = ClassGloalVar.grpCalssLabContent[35].str_content;
            dataGridLab.Rows[29].Cells[2].Value = ClassGloalVar.grpCalssLabContent[29].str_content;
            dataGridLab.Rows[37].Cells[2].Value = ClassGloalVar.grpCalssLabContent[37].str_content;
            dataGridLab.Rows[27].Cells[2].Value = ClassGloalVar.grpCalssLabContent[27].str_content;
            dataGridLab.Rows[34].Cells[2].Value = ClassGloalVar.grpCalssLabContent[34].str_content;

            //更新label
            panLabDisp.Invalidate();

            // After defaults load, the code set combo is forced to index 1.
            cboCodeSet.SelectedIndex = 1;
        }

        // 下位机装载单菜键
        private void btnDownLab_Click(object sender, EventArgs e)
        {
            // USB模式下
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // Both guards apply only in USB mode; the network branch below skips them and
                // checks the discovered device count instead.
                if (Comm.read_dev_info_sucess_flag == false)  // 如果没有读到USB设备
                {
                    return;
                }
                if (Comm.this_use_flag == true)      // 如果目前已经在操作设备
                {
                    return;
                }
            }
            // 说明：按下上位机 “装载单菜键” 按钮，显示界面。
            // USB 下载
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // The modal dialog carries out the label write for this command and blocks this
                // handler until it closes.
                FormCommState commState = new FormCommState(this, MyTag.COMM_DATA_WRITE_LAB);
                commState.ShowDialog();
            }
            // netphone
            else
            {
                // With no discovered network device, message 237 is shown and nothing is sent.
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                    return;
                }
                // Unlike the read handlers, writes open the network dialog directly, with no
                // address selection and no threads started here.
                FormEthCommState formEthComState = new FormEthCommState(this, MyTag.COMM_DATA_WRITE_LAB);
                formEthComState.ShowDialog();
            }         
        }

        // 上位机读取单菜键
        private void btnUpLab_Click(object sender, EventArgs e)
        {
            // USB模式下
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false)  // 如果没有读到USB设备
                {
                    return;
                }
                if (Comm.this_use_flag == true)      // 如果目前已经在操作设备
                {
                    return;
                }
            }

            // USB 下载
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                FormCommState commState = new FormCommState(this, MyTag.COMM_DATA_READ_LAB);
                commState.ShowDialog();
            }
            // netphone
            else
            {
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                    return;
                }
                // FormSelectIp reports its choice through static fields; a null select_ip means no
                // address was chosen, so the read is abandoned.
                FormSelectIp formSelect = new FormSelectIp();
                formSelect.ShowDialog();
                if (FormSelectIp.select_ip == null)
                {
                    return;                
                }
                FormEthCommState formEthComState = new FormEthCommState(this, MyTag.COMM_DATA_READ_LAB);
                // DispIpAddr returns how many addresses the dialog lists for the chosen IP and
                // device id. Each listed address is then read on its own thread, tagged with its
                // index k.
                int loc_count = formEthComState.DispIpAddr(FormSelectIp.select_ip, FormSelectIp.select_dev_id);
                if (loc_count > 0)
                {
                    for (int k = 0; k < loc_count; k++)
                    {
                        String loc_ip = formEthComState.GetIpAddr(k);
                        // Threads are started before ShowDialog because ShowDialog blocks.
                        // Starting them afterwards would only happen once the user closed the
                        // dialog.
                        StartTcpCommThread(k, loc_ip, formEthComState, MyTag.COMM_DATA_READ_LAB);
                    }
                }
                // Shown modally while the per-address threads run, so the user sees progress for
                // every address started above.
                formEthComState.ShowDialog();
            }
        }
        #endregion

        #region 系统参数
        // 上位机时间同步
        private void btnSynTime_Click(object sender, EventArgs e)
        {
            // USB模式下
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false)  // 如果没有读到USB设备
                {
                    return;
                }
                if (Comm.this_use_flag == true)      // 如果目前已经在操作设备
                {
                    return;
                }
            }

            // The device guard runs before the time dialog, so an unready USB device never reaches
            // time selection.
            FormSynTime formSynTime = new FormSynTime();
            DialogResult result = formSynTime.ShowDialog();
            // 如果选择时间后的点击确定
            if (result == DialogResult.OK)            
            {
                // USB 下载
                if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
                {
                    // Sends the time chosen in FormSynTime to the USB device through the shared
                    // command dialog.
                    FormCommState commState = new FormCommState(this, MyTag.COMM_DATA_SYN_TIME);
                    commState.ShowDialog();
                }
                // netphone
                else
                {
                    if (ClassSearchNet.net_dev_count <= 0)
                    {
                        MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                        return;
                    }
                    // In network mode the time sync goes straight to the dialog, with no
                    // per-address threads started here.
                    FormEthCommState formEthComState = new FormEthCommState(this, MyTag.COMM_DATA_SYN_TIME);
                    formEthComState.ShowDialog();
                }
            }
        }

        // 读取系统参数
        private void btnReadSysPara_Click(object sender, EventArgs e)
        {
            // USB模式下
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false)  // 如果没有读到USB设备
                {
                    return;
                }
                if (Comm.this_use_flag == true)      // 如果目前已经在操作设备
                {
                    return;
                }
            }

            // USB 下载
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // Reads system parameters from the USB device; the dialog handles the exchange for
                // this command.
                FormCommState commState = new FormCommState(this, MyTag.COMM_DATA_READ_PARA);
                commState.ShowDialog();
            }
            // netphone
            else
            {
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                    return;
                }
                // Same address selection and per-address thread pattern as the label read, with
                // the parameter-read command.
                FormSelectIp formSelect = new FormSelectIp();
                formSelect.ShowDialog();
                if (FormSelectIp.select_ip == null)
                {
                    return;                
                }
                FormEthCommState formEthComState = new FormEthCommState(this, MyTag.COMM_DATA_READ_PARA);
                int loc_count = formEthComState.DispIpAddr(FormSelectIp.select_ip, FormSelectIp.select_dev_id);
                if (loc_count > 0)
                {
                    for (int k = 0; k < loc_count; k++)
                    {
                        String loc_ip = formEthComState.GetIpAddr(k);
                        // One thread per listed address, each given its index so the dialog can
                        // tell the results apart.
                        StartTcpCommThread(k, loc_ip, formEthComState, MyTag.COMM_DATA_READ_PARA);
                    }
                }
                formEthComState.ShowDialog();
            }
        }

        // 下载系统参数
        private void btnDownSysPara_Click(object sender, EventArgs e)
        {
            // USB模式下
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false)  // 如果没有读到USB设备
                {
                    return;
                }
                if (Comm.this_use_flag == true)      // 如果目前已经在操作设备
                {
                    return;
                }
            }

            // USB 下载
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // Writes system parameters to the USB device through the modal command dialog.
                FormCommState commState = new FormCommState(this, MyTag.COMM_DATA_WRITE_PARA);
                commState.ShowDialog();
            }
            // netphone
            else
            {
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                    return;
                }
                // Network write of parameters opens the dialog directly, without choosing an
                // address first.
                FormEthCommState formEthComState = new FormEthCommState(this, MyTag.COMM_DATA_WRITE_PARA);
                formEthComState.ShowDialog();
            }
        }
        #endregion

        #region 短按键


        // 下载短按键
        private void btnDownShortKey_Click(object sender, EventArgs e)
        {
            // USB模式下
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false)  // 如果没有读到USB设备
                {
                    return;
                }
                if (Comm.this_use_flag == true)      // 如果目前已经在操作设备
                {
                    return;
                }
            }
            // USB 下载
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // Writes short keys over USB; the guards above have already checked device
                // readiness.
                FormCommState commState = new FormCommState(this, MyTag.COMM_DATA_WRITE_SHORT_KEY);
                commState.ShowDialog();
            }
            // netphone
            else
            {
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                    return;
                }
                // Network short-key write opens the dialog without address selection or threads.
                FormEthCommState formEthComState = new FormEthCommState(this, MyTag.COMM_DATA_WRITE_SHORT_KEY);
                formEthComState.ShowDialog();
            }
        }

        // 上位机读取短按键
        private void btnReadShortKey_Click(object sender, EventArgs e)
        {
            // USB模式下
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false)  // 如果没有读到USB设备
                {
                    return;
                }
                if (Comm.this_use_flag == true)      // 如果目前已经在操作设备
                {
                    return;
                }
            }
            // USB 下载
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // Reads short keys from the USB device through the modal command dialog.
                FormCommState commState = new FormCommState(this, MyTag.COMM_DATA_READ_SHORT_KEY);
                commState.ShowDialog();
            }
            // netphone
            else
            {
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                    return;
                }
                // A null select_ip after this dialog closes ends the read before any thread
                // starts.
                FormSelectIp formSelect = new FormSelectIp();
                formSelect.ShowDialog();
                if (FormSelectIp.select_ip == null)
                {
                    return;                
                }
                FormEthCommState formEthComState = new FormEthCommState(this, MyTag.COMM_DATA_READ_SHORT_KEY);
                int loc_count = formEthComState.DispIpAddr(FormSelectIp.select_ip, FormSelectIp.select_dev_id);
                if (loc_count > 0)
                {
                    for (int k = 0; k < loc_count; k++)
                    {
                        String loc_ip = formEthComState.GetIpAddr(k);
                        // Starts a TCP reader for each address, tagged with the short-key read
                        // command, before the dialog is shown.
                        StartTcpCommThread(k, loc_ip, formEthComState, MyTag.COMM_DATA_READ_SHORT_KEY);
                    }
                }
                formEthComState.ShowDialog();
            }
        }
        #endregion

        #region 销售记录
        // 读取销售记录数据
        private void btnReadSaleData_Click(object sender, EventArgs e)
        {
            // USB模式下
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false)  // 如果没有读到USB设备
                {
                    return;
                }
                if (Comm.this_use_flag == true)      // 如果目前已经在操作设备
                {
                    return;
                }
            }

            // USB 下载
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // The grid is cleared before the read so it holds only records from this read.
                gridSaleRecord.Rows.Clear();//只保存本次读到的记录
                FormCommState commState = new FormCommState(this, MyTag.COMM_DATA_READ_SALE_DATA);
                commState.ShowDialog();
            }
            // netphone
            else
            {
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                    return;
                }
                // Here the clear happens only after an address is chosen, so cancelling the
                // selection keeps the rows already shown.
                FormSelectIp formSelect = new FormSelectIp();
                formSelect.ShowDialog();
                if (FormSelectIp.select_ip == null)
                {
                    return;                
                }
                gridSaleRecord.Rows.Clear();//只保存本次读到的记录
                FormEthCommState formEthComState = new FormEthCommState(this, MyTag.COMM_DATA_READ_SALE_DATA);
                int loc_count = formEthComState.DispIpAddr(FormSelectIp.select_ip ,FormSelectIp.select_dev_id);
                if (loc_count > 0)
                {
                    for (int k = 0; k < loc_count; k++)
                    {
                        String loc_ip = formEthComState.GetIpAddr(k);
                        // Each address gets its own sale-data reader thread, identified by its
                        // index.
                        StartTcpCommThread(k, loc_ip, formEthComState, MyTag.COMM_DATA_READ_SALE_DATA);
                    }
                }
                formEthComState.ShowDialog();
            }
        }

        // 打印记录
        private void btnPrintRecord_Click(object sender, EventArgs e)
        {          
            // Prints whatever rows gridSaleRecord holds at this moment, whether they came from a
            // device read or a query.
            FormMyPrint  formPrint = new FormMyPrint(gridSaleRecord);
            formPrint.ShowDialog();
            // Calls Show on the main form once the print dialog closes.
            this.Show();
        }

        // 查询记录
        private  void btnQueryRecord_Click(object sender, EventArgs e)
        {            
            int col_i, row_j, k;
            String str_temp;
            DateTime  start_date,end_date;
            DateTime  cmp_date;

            int start_plu, end_plu, cmp_plu;
            String select_addr;
            // FormQueryRecord fills this object's date range, PLU range and device selection; the
            // values are read only after an OK result.
            ClassSelectQuery newCal = new ClassSelectQuery();

            FormQueryRecord formQueryRe = new FormQueryRecord(this, newCal);
            if (formQueryRe.ShowDialog() == DialogResult.OK)
            {
                gridSaleRecord.Rows.Clear();
                start_date = newCal.start_query_date;
                end_date = newCal.end_query_date;
                start_plu = newCal.start_query_plu;
                end_plu = newCal.end_query_plu;
                select_addr = newCal.cur_select_addr;

                // Loads the whole table ordered by ID and filters it in memory, so the matching
                // rows keep ascending ID order.
                DataTable dt = ClassDataRecord.GetTabel("select * from db.SaleRecordTab Order by ID", "SaleRecordTab");
                // k is the 1-based count of matches so far; match k goes into grid row k - 1.
                k = 1;
                for (row_j = 0; row_j < dt.Rows.Count; row_j++)
                {
                    //销售时间转换成日期型
                    str_temp = dt.Rows[row_j]["SaleTime"].ToString();
                    // A SaleTime value that Convert.ToDateTime cannot parse throws here and stops
                    // the query part-way, with the grid already cleared.
                    cmp_date = Convert.ToDateTime(str_temp);
                    int cmp_result;
                    // Both date bounds are inclusive and compare the time of day as well. With
                    // start 1 Jan 00:00 and end 31 Jan 00:00, a record at 31 Jan 10:00 is
                    // excluded.
                    cmp_result = DateTime.Compare(cmp_date, start_date);
                    if (cmp_result >= 0)
                    {
                        cmp_result = DateTime.Compare(end_date, cmp_date); // 用 End时间 与 cmp_date时间比较，end时间不早于记录时间才符合
                        if (cmp_result >= 0)
                        {
                            //商品编码
                            str_temp = dt.Rows[row_j]["PluNo"].ToString();
                            cmp_plu = Convert.ToInt32(str_temp);
                            // The PLU range is inclusive at both ends: 10 to 20 keeps PLU 10 and
                            // PLU 20.
                            if (cmp_plu >= start_plu)
                            {
                                if (end_plu >= cmp_plu)
                                {
                                    //设备号，要筛出一定的设备显示出来
                                    str_temp = dt.Rows[row_j]["DevNo"].ToString();
                                    // The literal "All" accepts every device; any other value must
                                    // equal the record's DevNo text exactly.
                                    if ((select_addr == str_temp) || (select_addr == "All"))
                                    {
                                        // Adds grid rows until row k - 1 exists, so the grid grows
                                        // by one row per match.
                                        while (gridSaleRecord.RowCount < (k + 1))
                                        {
                                            gridSaleRecord.Rows.Add();
                                        }
                                        // Table column 0 is skipped: table columns 1 to 11 go into
                                        // grid cells 0 to 10, so the table needs at least 12
                                        // columns.
                                        for (col_i = 0; col_i < 11; col_i++)
                                        {
                                            gridSaleRecord.Rows[k - 1].Cells[col_i].Value = dt.Rows[row_j][col_i + 1].ToString();
                                        }
                                        k++;
                                    }
                                }
                            }
                        }
                    }
                }
                // Runs after the rows are filled, reapplying the current language to the record
                // grid.
                InitGridRecordLanguage();
            }
        }

        // 清空记录
        private void btnClrRecord_Click(object sender, EventArgs e)
        {
            // The clear-records dialog gets this form, so any clearing happens there and not in
            // this handler.
            FormClrRecord clear_win = new FormClrRecord(this);
            clear_win.ShowDialog();
        }
        #endregion

        #region 用户设置
        #endregion

        #region 通信参数
        #endregion

        #region 设置 --以太网参数
        #endregion

        #region 设置 --多彩灯
        #endregion


#region 格式化
        private void dataGridPlu_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Centres every cell of the PLU grid each time it is formatted.
            e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        private void dataGridSaleRecord_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Centres every cell of the sale record grid each time it is formatted.
            e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }
#endregion


        #region 报表
        // 格式化日期框
        private void rbDayReport_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            // CheckedChanged fires on the button losing its check as well as the one gaining it,
            // so only the newly checked button resets the report.
            if (rb.Checked == true)
            {
                // A day report uses a single date, so the end-date picker is disabled.
                dtpEndReport.Enabled = false;
                InitDataGridReport();
                // 清空表格
                int i = 0;
                for (i = 0; i < dataGridReport.RowCount - 1; i++)
                {
                    dataGridReport.Rows.RemoveAt(i);
                }
                // After InitDataGridReport resets the grid, Clear removes every row left, so the
                // new report type starts from an empty grid.
                dataGridReport.Rows.Clear();
            }
        }

        // 格式化日期框
        private void rbMonthReport_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb.Checked == true)
            {
                // A month report uses a date range, so the end-date picker is enabled.
                dtpEndReport.Enabled = true;
                InitDataGridReport();
                // 清空表格
                int i = 0;
                for (i = 0; i < dataGridReport.RowCount - 1; i++)
                {
                    dataGridReport.Rows.RemoveAt(i);
                }
                dataGridReport.Rows.Clear();
            }
        }

        // 格式化日期框
        private void rbDevReport_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb.Checked == true)
            {
                // The device report also uses a range, so it enables the end-date picker like the
                // month report.
                dtpEndReport.Enabled = true;
                InitDataGridReport();
                // 清空表格
                int i = 0;
                for (i = 0; i < dataGridReport.RowCount - 1; i++)
                {
                    dataGridReport.Rows.RemoveAt(i);
                }
                dataGridReport.Rows.Clear();
            }
        }

        // 打印报表
        private void btnPrintReport_Click(object sender, EventArgs e)
        {                       
            // Prints the current contents of dataGridReport, whichever report type produced them.
            FormMyPrint formPrint = new FormMyPrint(dataGridReport);
            formPrint.ShowDialog();
        }
        #endregion 
    }
}
