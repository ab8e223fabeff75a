/*
 * Event handlers behind the main form's label editor, weighed-product grid, shortcut-key grid and
 * label file commands. Label items live in the shared array ClassGloalVar.grpCalssLabContent,
 * indexed both by ClassLabContent.select_index and by dataGridLab row. Handlers that change an
 * item write into that array and then invalidate panLabDisp so its paint handler redraws from the
 * new values. Edits in dataGridPlu and dataGridKey are written straight to the PluTab and FastTab
 * tables through thisConnection, but only once the matching init-finish flag is set. Device
 * transfers and Excel import or export are handed to FormCommState or FormEthCommState dialogs,
 * and label files are plain byte buffers of at most 512 bytes built and parsed by ClassGloalVar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using UsbLibrary;

using System.Data.OleDb;


using System.Net.NetworkInformation;
using System.Net.Sockets;



namespace UsbApp
{
    public partial class FormMain : Form
    {
        #region 纯标签
        /// <summary>
        /// Runs only when an item is selected and that item's select_flag is set. It looks up the
        /// typed font name in ClassGloalVar.char_font_str and stores the position found as the
        /// item's Font_index.
        /// </summary>
        private void cboLabFont_TextChanged(object sender, EventArgs e)
        {
            if (ClassLabContent.select_index != -1 && ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].select_flag)
            {
                string strtemp;
                int index_temp;
                strtemp = cboLabFont.Text;
                index_temp = Comm.FindStrGroupIndex(ClassGloalVar.char_font_str, strtemp);
                // A name that is not in the list falls back to index 2. This is the same font
                // index dataGridLab_CellContentClick gives an item when it is first ticked.
                if (index_temp == -1)
                {
                    index_temp = 2;
                }
                ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].Font_index = index_temp;
                panLabDisp.Invalidate();
            }
        }

        /// <summary>
        /// The spinner value is multiplied by 8 before it is stored as X_pos, so 5 becomes 40.
        /// Nothing is written while mdFlag is true or while no item is selected.
        /// </summary>
        private void numUD_x_ValueChanged(object sender, EventArgs e)
        {
            if (ClassLabContent.select_index != -1 && ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].select_flag && mdFlag == false)
            {
                int x_temp = (int)numUD_x.Value;
                x_temp = x_temp * 8;
                ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].X_pos = x_temp;
                panLabDisp.Invalidate();
            }
        }

        /// <summary>
        /// Same rule as numUD_x_ValueChanged on the vertical axis: a spinner value of 3 stores
        /// Y_pos 24.
        /// </summary>
        private void numUD_y_ValueChanged(object sender, EventArgs e)
        {
            if (ClassLabContent.select_index != -1 && ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].select_flag && mdFlag == false)
            {
                int y_temp = (int)numUD_y.Value;
                y_temp = y_temp * 8;
                ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].Y_pos = y_temp;
                panLabDisp.Invalidate();
            }
        }

        /// <summary>
        /// Only clicks on the checkbox column 0 of a real row count; header clicks have RowIndex
        /// -1. The grid row number is used directly as the index into grpCalssLabContent, so grid
        /// rows and label items must stay in the same order.
        /// </summary>
        private void dataGridLab_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            bool True_False_Flag = false;
            if (e.ColumnIndex == 0 && e.RowIndex != -1)
            {
                // During a content click the tick has not been committed to Value yet, so the
                // edited formatted value is read to get the state the user just set.
                string temp = dataGridLab.Rows[e.RowIndex].Cells[0].EditedFormattedValue.ToString();
                // Any text other than "True", including an unexpected one, is treated as unticked.
                if (temp == "True")
                {
                    True_False_Flag = true;
                }
                else if (temp == "False")
                {
                    True_False_Flag = false;
                }
                else
                {
                    True_False_Flag = false;
                }

                if (True_False_Flag)
                {
                    // Ticking copies the text from column 2 into the item, shows it, clears its
                    // selection and resets its font to index 2. Unticking only hides the item and
                    // leaves its content as it was.
                    ClassGloalVar.grpCalssLabContent[e.RowIndex].str_content = (string)dataGridLab.Rows[e.RowIndex].Cells[2].Value;
                    ClassGloalVar.grpCalssLabContent[e.RowIndex].disp_flag = true;
                    ClassGloalVar.grpCalssLabContent[e.RowIndex].select_flag = false;
                    ClassGloalVar.grpCalssLabContent[e.RowIndex].Font_index = 2;
                }
                else
                {
                    ClassGloalVar.grpCalssLabContent[e.RowIndex].disp_flag = false;
                }
                panLabDisp.Invalidate();
            }
        }

        /// <summary>
        /// Draws the label size caption, centred in the panel. Drawing goes to an off-screen
        /// BufferedGraphics that is copied to the screen in one step. For a 200-pixel-wide panel
        /// and a 120-pixel-wide caption, the x position is (200 - 120) / 2 = 40.
        /// </summary>
        private void panelSetLabSize_Paint(object sender, PaintEventArgs e)
        {
            BufferedGraphicsContext bufferContext;
            BufferedGraphics bufferGraphics;


            bufferContext = BufferedGraphicsManager.Current;
            bufferGraphics = bufferContext.Allocate(e.Graphics, new Rectangle(0, 0, panelSetLabSize.Width, panelSetLabSize.Height));
            Graphics g = bufferGraphics.Graphics;
            g.Clear(this.BackColor);


            // With lab_wid 60 and lab_height 40 the caption reads "60×40mm".
            string str_temp = ClassLabContent.lab_wid + "×" + ClassLabContent.lab_height + "mm";
            FontFamily serif_family = new FontFamily(System.Drawing.Text.GenericFontFamilies.Serif);
            Font serif_font = new Font(serif_family, 24);
            SolidBrush black_brush = new SolidBrush(Color.Black);
            SizeF sizef_temp = g.MeasureString(str_temp, serif_font);
            float x_pos = (panelSetLabSize.Width - sizef_temp.Width) / 2;
            float y_pos = (panelSetLabSize.Height - sizef_temp.Height) / 2;

            g.DrawString(str_temp, serif_font, black_brush, x_pos, y_pos);
            // The buffer must be rendered onto e.Graphics before it is disposed; disposing first
            // would leave nothing to show.
            bufferGraphics.Render(e.Graphics);
            black_brush.Dispose();
            serif_font.Dispose();
            serif_family.Dispose();
            g.Dispose();
            bufferGraphics.Dispose();

        }

        /// <summary>
        /// Uses the same buffered, centred drawing as panelSetLabSize_Paint, but shows
        /// disp_select_item_str in red 16-point serif. btnNewLab_Click empties that string and
        /// invalidates this panel to blank it.
        /// </summary>
        private void panelLabDispSItem_Paint(object sender, PaintEventArgs e)
        {
            BufferedGraphicsContext bufferContext;
            BufferedGraphics bufferGraphics;


            bufferContext = BufferedGraphicsManager.Current;
            bufferGraphics = bufferContext.Allocate(e.Graphics, new Rectangle(0, 0, panelLabDispSItem.Width, panelLabDispSItem.Height));
            Graphics g = bufferGraphics.Graphics;
            g.Clear(this.BackColor);


            string str_temp = disp_select_item_str;
            Font serif_font = new Font(new FontFamily(System.Drawing.Text.GenericFontFamilies.Serif), 16);
            SizeF sizef_temp = g.MeasureString(str_temp, serif_font);
            float x_pos = (panelLabDispSItem.Width - sizef_temp.Width) / 2;
            float y_pos = (panelLabDispSItem.Height - sizef_temp.Height) / 2;

            g.DrawString(str_temp, serif_font, new SolidBrush(Color.Red), x_pos, y_pos);
            bufferGraphics.Render(e.Graphics);
            g.Dispose();
            bufferGraphics.Dispose();
        }

        /// <summary>
        /// Keeps the selected item's content and grid column 2 in step on every keystroke. It
        /// indexes with select_index directly, so a selection must exist whenever this text
        /// changes.
        /// </summary>
        private void textLabItem_TextChanged(object sender, EventArgs e)
        {
            string strtemp = textLabItem.Text;
            if (strtemp == "")
            {
                // Empty text is stored as the literal string "null" in both places, not as an
                // empty string.
                ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].str_content = "null";
                dataGridLab.Rows[ClassLabContent.select_index].Cells[2].Value = "null";
            }
            else
            {
                ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].str_content = strtemp;
                dataGridLab.Rows[ClassLabContent.select_index].Cells[2].Value = strtemp;
            }
            panLabDisp.Invalidate();
        }

        /// <summary>
        /// Opens FormLabSize modally. Only an OK result repaints the label area and the size
        /// caption so they redraw from the current ClassLabContent values. The dialog is closed on
        /// both paths.
        /// </summary>
        private void panelSetLabSize_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            FormLabSize fmsetLabSize = new FormLabSize();
            if (fmsetLabSize.ShowDialog() == DialogResult.OK)
            {
                panLabDisp.Invalidate();
                panelSetLabSize.Invalidate();
                fmsetLabSize.Close();
            }
            else
            {
                fmsetLabSize.Close();
            }
        }
        #endregion

        #region 秤重商品
        /// <summary>
        /// Saves one edited PLU cell to the database. The column index picks the PluTab column name
        /// from data (column 3 is PluPrice, column 8 is ShopN), and grid row r updates the record
        /// with ID r+1, so row order must match IDs 1 to n. Nothing is written while
        /// dg_plu_init_finish_flag is false, which keeps the initial grid fill from writing back.
        /// </summary>
        private void dataGridPlu_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            int col = 0, row = 0;
            float result = 0.0f;
            string str;
            string[] data = new string[9] { "ID", "PluName", "PluCode", "PluPrice", "PriceMode", "PluTerm", "OffsetW", "Code13", "ShopN" };
            DataGridView dataGridView = (DataGridView)sender;
            col = e.ColumnIndex;
            row = e.RowIndex;
            if (ClassGloalVar.dg_plu_init_finish_flag)
            {
                str = (string)dataGridView.Rows[row].Cells[col].Value;
                // Price is normalised to two decimals, so "12.5" is stored as "12.50". Column 6
                // below is normalised to three decimals, so "0.2" becomes "0.200".
                if (col == 3)
                {
                    try
                    {
                        result = (float)System.Convert.ToDouble(str);
                        str = String.Format("{0:0.00}", result);
                        // Assigning Value raises this handler again. On that second pass the text
                        // already matches the formatted form, so no further assignment happens and
                        // the recursion stops after one extra round.
                        if (str != (string)dataGridView.Rows[row].Cells[col].Value) dataGridView.Rows[row].Cells[col].Value = str;
                    }
                    catch (Exception er)
                    {
                        MessageBox.Show(er.ToString());
                    }
                }
                else if (col == 6)
                {
                    try
                    {
                        result = (float)System.Convert.ToDouble(str);
                        str = String.Format("{0:0.000}", result);
                        if (str != (string)dataGridView.Rows[row].Cells[col].Value) dataGridView.Rows[row].Cells[col].Value = str;
                    }
                    catch (Exception er)
                    {
                        MessageBox.Show(er.ToString());
                    }
                }

                // The connection is opened for this single update and closed straight after it.
                thisConnection.Open();
                string strTemp1 = "update PluTab set " +
                        data[col] +
                         "=? where ID=" +
                          (row + 1).ToString();
                OleDbCommand myCommand1 = new OleDbCommand(strTemp1, thisConnection);
                // The column name is joined into the SQL text, while the cell value goes in as a
                // parameter; a null cell is stored as an empty string.
                myCommand1.Parameters.AddWithValue("?", str ?? "");
                myCommand1.ExecuteNonQuery();
                thisConnection.Close();
            }

        }


        

        /// <summary>
        /// Checks typed text before the grid commits it. On a failed check the edit is rolled back
        /// with CancelEdit and e.Cancel keeps the cell from being left. Column 2 needs an integer
        /// of at most 7 characters, 3 any number, 5 an integer, 6 a number under 9.999, 7 a 64-bit
        /// integer of at most 13 characters, and 8 an integer from 0 to 99. Columns 0, 1 and 4 are
        /// not checked here.
        /// </summary>
        private void dataGridPlu_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            int col = 0, row = 0;
            float result;
            int iSS;
            string str;
            DataGridView dataGridView = (DataGridView)sender;
            col = e.ColumnIndex;
            row = e.RowIndex;
            if (ClassGloalVar.dg_plu_init_finish_flag)
            {
                if (col == 2)
                {
                    try
                    {
                        // Text that is not an Int32, or is out of its range, throws and lands in
                        // the catch branch. The length test that follows counts characters, so
                        // "-123456" with its sign counts as 7 and passes.
                        iSS = System.Convert.ToInt32(e.FormattedValue.ToString());

                        str = e.FormattedValue.ToString();
                        if (str.Length > 7)
                        {
                            MessageBox.Show("最长7位,重新输入");
                            dataGridView.CancelEdit();
                            e.Cancel = true;
                        }

                    }
                    catch
                    {
                        MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][244]);//"输入字串格式不对,重新输入"
                        dataGridView.CancelEdit();
                        e.Cancel = true;
                    }
                }
                else if (col == 3)
                {
                    try
                    {
                        // Only whether the text parses as a number matters here; the formatted
                        // string is not used, since dataGridPlu_CellValueChanged does the
                        // formatting.
                        result = (float)System.Convert.ToDouble(e.FormattedValue.ToString());
                        str = String.Format("{0:0.00}", result);
                    }
                    catch
                    {
                        MessageBox.Show("输入字串格式不对,重新输入");
                        dataGridView.CancelEdit();
                        e.Cancel = true;
                    }
                }
                else if (col == 5)
                {
                    try
                    {
                        iSS = System.Convert.ToInt32(e.FormattedValue.ToString());
                    }
                    catch
                    {
                        MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][244]);//"输入字串格式不对,重新输入"
                        dataGridView.CancelEdit();
                        e.Cancel = true;
                    }
                }
                else if (col == 6)
                {
                    try
                    {
                        result = (float)System.Convert.ToDouble(e.FormattedValue.ToString());
                        // The value is compared after conversion to float, so 5.5 passes and 12 is
                        // rejected with the maximum message.
                        if (result >= 9.999)
                        {
                            MessageBox.Show("最大9.999");
                            dataGridView.CancelEdit();
                            e.Cancel = true;
                        }
                        else
                        {
                            str = String.Format("{0:0.000}", result);
                        }
                    }
                    catch
                    {
                        MessageBox.Show("输入字串格式不对,重新输入");
                        dataGridView.CancelEdit();
                        e.Cancel = true;
                    }
                }
                else if (col == 7)
                {
                    try
                    {
                        // Int64 is used because 13 digits exceed the Int32 maximum of 2147483647.
                        // The same length rule as column 2 then applies, with a limit of 13.
                        Int64 temp = System.Convert.ToInt64(e.FormattedValue.ToString());

                        str = e.FormattedValue.ToString();
                        if (str.Length > 13)
                        {
                            MessageBox.Show("最长13位,重新输入");
                            dataGridView.CancelEdit();
                            e.Cancel = true;
                        }
                    }
                    catch
                    {
                        MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][244]);//"输入字串格式不对,重新输入"
                        dataGridView.CancelEdit();
                        e.Cancel = true;
                    }
                }
                else if (col == 8)
                {
                    try
                    {
                        iSS = System.Convert.ToInt32(e.FormattedValue.ToString());
                        
                        // Both ends are accepted: 0 and 99 pass, while -1 and 100 are refused.
                        if (iSS < 0 || iSS > 99)
                        {
                            MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][245] + "[0,99]");
                            dataGridView.CancelEdit();
                            e.Cancel = true;
                        }
                    }
                    catch
                    {
                        MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][244]);//"输入字串格式不对,重新输入"
                        dataGridView.CancelEdit();
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// In USB mode it returns silently unless device info was read and no transfer is in
        /// progress. In network mode those checks are skipped. After FormPluNum returns OK, USB
        /// mode runs the read in FormCommState, and network mode needs a discovered device and a
        /// chosen IP before FormEthCommState runs.
        /// </summary>
        private void btnPluRead_Click(object sender, EventArgs e)
        {
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)//commz
            {
                if (Comm.read_dev_info_sucess_flag == false)
                {
                    return;
                }
                if (Comm.this_use_flag == true)
                {
                    return;
                }
            }
            FormPluNum frrnum = new FormPluNum();
            if (frrnum.ShowDialog() == DialogResult.OK)
            {
                frrnum.Close();
                if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)//commz
                {
                    FormCommState fmcomstate = new FormCommState(this, MyTag.COMM_DATA_READ_PLU); //COMM_DATA_READ_PLU
                    fmcomstate.ShowDialog();
                }
                else
                {
                    // net_dev_count comes from a previous network search; zero or fewer devices
                    // shows message 237 and stops.
                    if (ClassSearchNet.net_dev_count <= 0)
                    {
                        MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                        return;
                    }
                    FormSelectIp fm_select_ip = new FormSelectIp();
                    fm_select_ip.ShowDialog();
                    // FormSelectIp reports its choice through the static select_ip; null means
                    // nothing was chosen, so no threads are started.
                    if (FormSelectIp.select_ip == null)
                    {
                        return;
                    }

                    FormEthCommState fm_eth_comm_state = new FormEthCommState(this, MyTag.COMM_DATA_READ_PLU);
                    // DispIpAddr returns how many target addresses the dialog holds. GetIpAddr(i)
                    // then gives each one, so with 3 targets the threads get indexes 0, 1 and 2.
                    int tcp_thread_cnt_temp = fm_eth_comm_state.DispIpAddr(FormSelectIp.select_ip, FormSelectIp.select_dev_id); ;
                    if (tcp_thread_cnt_temp > 0)
                    {
                        for (int i = 0; i < tcp_thread_cnt_temp; i++)
                        {
                            string target_station_ip_temp = fm_eth_comm_state.GetIpAddr(i);
                            StartTcpCommThread(i, target_station_ip_temp, fm_eth_comm_state, MyTag.COMM_DATA_READ_PLU);
                        }
                    }
                    // The threads are started before ShowDialog because ShowDialog blocks until
                    // the dialog closes.
                    fm_eth_comm_state.ShowDialog();
                }
            }
            else
            {
                frrnum.Close();
            }
        }
        #endregion

        #region 秤重商品
        /// <summary>
        /// The combo box is shown over a PLU grid cell. Its text is copied into the cell recorded
        /// in bk_plu_grid_row and bk_plu_grid_col, and a value of -1 in either field means no cell
        /// is recorded. Writing the cell raises dataGridPlu_CellValueChanged, which saves it to
        /// PluTab.
        /// </summary>
        private void cbbDataPluMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.ComboBox comboBox1 = (System.Windows.Forms.ComboBox)sender;
            if (bk_plu_grid_col != -1 && bk_plu_grid_row != -1 && comboBox1.Visible == true) //combo在列表中显示时Visible为ture
            {
                dataGridPlu.Rows[bk_plu_grid_row].Cells[bk_plu_grid_col].Value = comboBox1.Text;
            }
        }

        /// <summary>
        /// Checks only that no transfer is in progress, in either communication mode, and then
        /// always runs the COMM_DATA_MAKE_PLU job through FormCommState once FormPluNum returns OK.
        /// </summary>
        private void btnMakePlu_Click(object sender, EventArgs e)
        {
            if (Comm.this_use_flag == true)
            {
                return;
            }
            
            FormPluNum frrnum = new FormPluNum();
            if (frrnum.ShowDialog() == DialogResult.OK)
            {
                frrnum.Close();
                FormCommState fmcomstate = new FormCommState(this, MyTag.COMM_DATA_MAKE_PLU);
                fmcomstate.ShowDialog();
            }
            else
            {
                frrnum.Close();
            }
        }

        /// <summary>
        /// Export needs at least one grid row; otherwise message 215 is shown. An empty file name
        /// after the save dialog is treated as a cancel. Excel is started here only as a check, and
        /// the export itself is done by FormCommState with the grid and the chosen path.
        /// </summary>
        private void btnExportPlu_Click(object sender, EventArgs e)
        {
            if (Comm.this_use_flag == true)
            {
                return;
            }
            
            if (dataGridPlu.Rows.Count > 0)
            {
                string path = "";

                SaveFileDialog sld = new SaveFileDialog();
                // DefaultExt adds .xlsx when the user types a name without an extension.
                sld.DefaultExt = "xlsx";
                sld.Filter = "Excel文件|*.xlsx|Excel文件|*.xls";
                sld.FileName = "";
                sld.ShowDialog();
                path = sld.FileName;
                if (path == "") return; //被点了取消
                try
                {
                    Microsoft.Office.Interop.Excel.Application excel = null;
                    excel = new Microsoft.Office.Interop.Excel.ApplicationClass();

                    if (excel == null)
                    {
                        MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][214]);//"EXCEL无法启动"
                        return;
                    }
                    Microsoft.Office.Interop.Excel.Workbooks workbooks = excel.Workbooks;
                    Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
                    Microsoft.Office.Interop.Excel.Worksheet worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];
                    excel.Quit();//只用于检查EXCEL能否启动,导出时另开

                    FormCommState fmcomstate = new FormCommState(this, MyTag.COMM_DATA_EXPORT_PLU, dataGridPlu, path);
                    fmcomstate.ShowDialog();
                    
                }
                catch
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][214]);//"EXCEL无法启动"
                }
            }
            else
            {
                MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][215], "提示", MessageBoxButtons.OK);//"请先点击读取商品按钮,获取商品然后导出"
            }
        }

        /// <summary>
        /// Loads the sheet named "PLU$" from the chosen workbook through
        /// ClassDataRecord.GetExcelTableByOleDB. A null table is reported with message 216.
        /// Otherwise the table goes to FormCommState as an import job.
        /// </summary>
        private void btnImportPlu_Click(object sender, EventArgs e)
        {
            if (Comm.this_use_flag == true)
            {
                return;
            }
            
            string path;
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Excel文件|*.xls;*.xlsx";
            ofd.RestoreDirectory = true;
            ofd.FilterIndex = 1;
            DataTable temp_table;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                path = ofd.FileName;
                temp_table = ClassDataRecord.GetExcelTableByOleDB(path, "PLU$");
                if (temp_table == null)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][216]);//"非标准文件"
                    return;
                }
                    

                FormCommState fmcomstate = new FormCommState(this, MyTag.COMM_DATA_IMPORT_PLU, temp_table);//配置通讯项
                fmcomstate.ShowDialog();
            }
        }
        #endregion

        #region 快捷键
        /// <summary>
        /// The key grid is rebuilt through InitDataGridKey each time the tab is entered.
        /// </summary>
        private void tabShortKey_Enter(object sender, EventArgs e)
        {
            InitDataGridKey();
        }

        /// <summary>
        /// Column 1 holds the PLU number for key row r, which is saved as PluNo on the FastTab
        /// record with KeyNo r+1. Nothing happens until dg_key_init_finish_flag is set.
        /// </summary>
        private void dataGridKey_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            int col = e.ColumnIndex;
            int row = e.RowIndex;
            if (ClassGloalVar.dg_key_init_finish_flag)
            {
                if (col == 1)
                {
                    int k_key_code = 0;
                    string str;
                    str = (string)dataGridKey.Rows[row].Cells[col].Value;
                    k_key_code = System.Convert.ToInt32(str);

                    thisConnection.Open();
                    string strTemp1 = "update FastTab set " +
                            "PluNo=?" +
                             " where " +
                             " KeyNo=" +
                              (row + 1).ToString();

                    // For a number from 1 to the PLU row count, column 2 shows the name in column
                    // 1 of PLU grid row number - 1; entering 3 shows the third row's name. Other
                    // numbers leave column 2 as it was but are still saved.
                    if (k_key_code > 0 && k_key_code <= dataGridPlu.RowCount)//k_key_code == 0 也要显示00:不选
                    {
                        dataGridKey.Rows[row].Cells[col + 1].Value = dataGridPlu.Rows[System.Convert.ToInt32(str) - 1].Cells[1].Value;
                    }
                    OleDbCommand myCommand1 = new OleDbCommand(strTemp1, thisConnection);
                    // The original text is stored, not the parsed integer, so "03" is written as
                    // "03".
                    myCommand1.Parameters.AddWithValue("?", str ?? "");
                    myCommand1.ExecuteNonQuery();
                    thisConnection.Close();
                }
            }
        }

        /// <summary>
        /// Each selection change makes the grid editable again and then locks columns 0 and 2,
        /// leaving column 1 and any other column editable.
        /// </summary>
        private void dataGridKey_SelectionChanged(object sender, EventArgs e)
        {
            dataGridKey.ReadOnly = false;
            foreach (DataGridViewColumn c in dataGridKey.Columns) if (c.Index==0 || c.Index==2) c.ReadOnly = true;
        }

        private void tabShortKey_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region 打印快捷键
        /// <summary>
        /// print_mode starts at 0, so the branch always sets it to 1 and FormShortKeyFace gets mode
        /// 1 on every click.
        /// </summary>
        private void btnPrintShortKeyFace_Click(object sender, EventArgs e)
        {
            int print_mode = 0;
            if (print_mode ==0)
                {
                    print_mode = 1;
                }
            FormShortKeyFace fm_ByC_KFace = new FormShortKeyFace(dataGridPlu, print_mode);
            fm_ByC_KFace.ShowDialog();
            
        }
        #endregion

        #region 自定义标签-暂时无
        /// <summary>
        /// Applies only when the selected slot is ID.CodeBar_Font_index and that item is selected.
        /// The height is (SelectedIndex + 1) times code_height_unit, so index 2 with a unit of 8
        /// gives 24, and no selection (-1) gives 0.
        /// </summary>
        private void cboCodeHeight_TextChanged(object sender, EventArgs e)
        {
            if (ClassLabContent.select_index == (int)ID.CodeBar_Font_index && ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].select_flag)
            {
                ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].Height = (cboCodeHeight.SelectedIndex + 1) * ClassGloalVar.code_height_unit;
                panLabDisp.Invalidate();
            }
        }
        #endregion

        #region 文件
        /// <summary>
        /// Creates the chosen file empty, hides every label item, unticks every grid checkbox and
        /// clears the selected-item caption. The grid must have at least as many rows as
        /// grpCalssLabContent has entries.
        /// </summary>
        private void btnNewLab_Click(object sender, EventArgs e)
        {
            string path = "";

            SaveFileDialog sld = new SaveFileDialog();
            sld.DefaultExt = "lab";
            sld.Filter = "标签文件|*.lab|标签文件|*.labx";
            sld.FileName = "";
            sld.ShowDialog();
            path = sld.FileName;

            if (path == "")
                return;
            // FileMode.Create cuts an existing file down to zero length.
            FileStream fs = new FileStream(path, FileMode.Create);
            fs.Flush();
            fs.Close();
            for (int i = 0; i < ClassGloalVar.grpCalssLabContent.Length; i++)
            {
                ClassGloalVar.grpCalssLabContent[i].disp_flag = false;
                dataGridLab.Rows[i].Cells[0].Value = false;//勾选框随之清除
            }
            disp_select_item_str = "";
            panLabDisp.Invalidate();
            panelLabDispSItem.Invalidate();
        }

        /// <summary>
        /// Reads at most 512 bytes of the chosen file. A file under 360 bytes only hides every
        /// item, with no parsing and no change to the grid ticks. Otherwise the first 166 bytes go
        /// to ProcessDispLabInfoData, the remaining bytes go to ProcessDispLabTxtData, and the grid
        /// ticks are then set to match each item's disp_flag.
        /// </summary>
        private void btnOpenLab_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog;
            string path;
            int i;
            byte[] Rbyte = new byte[512];
            int data_max = 0;
            path = "";
            fileDialog = new OpenFileDialog();
            fileDialog.Filter = "标签文件|*.lab|标签文件|*.labx";
            fileDialog.FileName = "";
            try
            {
                // A cancelled dialog leaves path empty, which the check below turns into an early
                // return.
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    path = fileDialog.FileName;
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.ToString());
                return;
            }
            if (path == "")
            {
                return;
            }

            using (System.IO.FileStream fs = new FileStream(path, FileMode.Open))
            {
                System.IO.BinaryReader br = new BinaryReader(fs);
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    // data_max counts the bytes read and is the next write position; the loop
                    // stops at the end of the file or at 512 bytes.
                    Rbyte[data_max++] = br.ReadByte();
                    if (data_max >= 512) break;
                }
            }

            if (data_max < 360)
            {
                for (i = 0; i < ClassGloalVar.grpCalssLabContent.Length; i++)
                {
                    ClassGloalVar.grpCalssLabContent[i].disp_flag = false;
                }
            }
            else
            {

                byte[] save_byte = new byte[512];

                for (i = 0; i < 166; i++)
                {
                    save_byte[i] = Rbyte[i];
                }
                ClassGloalVar.ProcessDispLabInfoData(save_byte, 166, 0); //根据传来的原始文件中的指令数据,解析

                // The tail is shifted to the start of save_byte. When the loop ends i equals
                // data_max, so i - 166 is the tail length: a 512-byte file passes 346 bytes, a
                // 360-byte file passes 194.
                for (i = 166; i < data_max; i++)
                {
                    save_byte[i - 166] = Rbyte[i];
                }
                ClassGloalVar.ProcessDispLabTxtData(save_byte, i - 166, 0);

                for (i = 0; i < ClassGloalVar.grpCalssLabContent.Length; i++)
                {
                    if (ClassGloalVar.grpCalssLabContent[i].disp_flag == true)
                    {
                        dataGridLab.Rows[i].Cells[0].Value = true;
                    }
                    else
                    {
                        dataGridLab.Rows[i].Cells[0].Value = false;
                    }
                }
            }
            panLabDisp.Invalidate();
        }


        /// <summary>
        /// Asks for a path, lets ClassGloalVar.MakeSaveLabInfoData fill a 512-byte buffer and
        /// return how many bytes it used, and writes only that many bytes. The 512 size matches the
        /// read limit in btnOpenLab_Click.
        /// </summary>
        private void btnSaveAsLab_Click(object sender, EventArgs e)
        {
            string path = "";

            SaveFileDialog sld = new SaveFileDialog();
            sld.DefaultExt = "lab";
            sld.Filter = "标签文件|*.lab|标签文件|*.labx";
            sld.FileName = "";
            sld.ShowDialog();
            path = sld.FileName;

            if (path == "")
                return;
            FileStream save_lab_file = new FileStream(path, FileMode.Create);
            byte[] SsendBuffer = new byte[512];
            int result = ClassGloalVar.MakeSaveLabInfoData(SsendBuffer);
            save_lab_file.Write(SsendBuffer, 0, result);
            save_lab_file.Flush();
            save_lab_file.Close();
        }

        /// <summary>
        /// Splits text into rows with GetStringRows and scales the drawing by font_size_index: 2
        /// doubles the width, 3 doubles the height, 4 doubles both, and any other value leaves 1:1.
        /// The original transform is restored at the end.
        /// </summary>
        private void DrawStringWrap(Graphics graphic, Font font, string text, Rectangle recangle, int font_size_index)
        {
            List<string> listRow = GetStringRows(graphic, font, text, recangle.Width);

            System.Drawing.Drawing2D.Matrix matrix_original = graphic.Transform;
            // The Graphics.Transform getter returns a copy each time, so scaling matrix leaves
            // matrix_original unchanged for the restore.
            System.Drawing.Drawing2D.Matrix matrix = graphic.Transform;

            int scaleWidth = 1, scaleHeight = 1;
            if (font_size_index == 0 || font_size_index == 1)
            {
            }
            if (font_size_index == 2)
            {
                scaleWidth = 2;
                scaleHeight = 1;
            }
            else if (font_size_index == 3)
            {
                scaleWidth = 1;
                scaleHeight = 2;
            }
            else if (font_size_index == 4)
            {
                scaleWidth = 2;
                scaleHeight = 2;
            }
            matrix.Scale((float)scaleWidth, (float)scaleHeight);
            graphic.Transform = matrix;


            // The row height is measured from a sample string and rounded up. The row count is
            // capped by how many such rows fit, so a 100-pixel-high rectangle with a 22-pixel row
            // shows at most 4 rows.
            int fontHeight = (int)Math.Ceiling(graphic.MeasureString("测试", font).Height);
            int drawRow = recangle.Height / fontHeight;
            int count = drawRow < listRow.Count ? drawRow : listRow.Count;
            int top = recangle.Top;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = System.Drawing.StringAlignment.Center;
            int tempvar1 = 0;
            for (int i = 0; i < count; i++)
            {
                if (i != 0)
                {
                    // Positions are divided by scaleHeight because the transform multiplies them
                    // back. Rows after the first also get i * 6 extra units. With top 40, a row
                    // height of 20 and scaleHeight 2, row 1 lands at (40 + 20) / 2 + 6 = 36, drawn
                    // at 72.
                    tempvar1 = (top + fontHeight * i) / scaleHeight + i * 6;
                }
                else
                {
                    tempvar1 = (top + fontHeight * i) / scaleHeight;
                }


                // The left edge is divided by scaleWidth for the same reason, so it lands on the
                // unscaled left edge once drawn.
                Rectangle temp_re = new Rectangle(recangle.Left / scaleWidth, tempvar1, recangle.Width, fontHeight);
                graphic.DrawString(listRow[i], font, new SolidBrush(Color.Black), temp_re, format);
            }
            graphic.Transform = matrix_original;
        }
        //标签左侧区域显示标签名字
        public void DrawLabFileNameStringWrap(Graphics graphic, Font font, string text, Rectangle recangle, int font_size_index)
        {
            // Works like DrawStringWrap but centres the rows vertically and adds no extra gap
            // between them. With a height of 60, a row height of 20 and 2 rows, top is (0 + (60 -
            // 40) / 2) / 1 = 10. Top is divided by scaleHeight here and again in the loop; with
            // index 0, as panDispLabName_Paint passes, both divisors are 1.
            List<string> listRow = GetStringRows(graphic, font, text, recangle.Width);

            System.Drawing.Drawing2D.Matrix matrix_original = graphic.Transform;
            System.Drawing.Drawing2D.Matrix matrix = graphic.Transform;

            int scaleWidth = 1, scaleHeight = 1;
            if (font_size_index == 0 || font_size_index == 1)
            {
            }
            if (font_size_index == 2)
            {
                scaleWidth = 2;
                scaleHeight = 1;
            }
            else if (font_size_index == 3)
            {
                scaleWidth = 1;
                scaleHeight = 2;
            }
            else if (font_size_index == 4)
            {
                scaleWidth = 2;
                scaleHeight = 2;
            }
            matrix.Scale((float)scaleWidth, (float)scaleHeight);
            graphic.Transform = matrix;


            int fontHeight = (int)Math.Ceiling(graphic.MeasureString("测试", font).Height);
            int drawRow = recangle.Height / fontHeight;
            int count = drawRow < listRow.Count ? drawRow : listRow.Count;
            int top = (recangle.Top + (recangle.Height - fontHeight * count) / 2) / scaleHeight;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Near;
            format.LineAlignment = System.Drawing.StringAlignment.Center;

            for (int i = 0; i < count; i++)
            {
                Rectangle temp_re = new Rectangle(recangle.Left / scaleWidth, (top + fontHeight * i) / scaleHeight, recangle.Width, fontHeight);
                graphic.DrawString(listRow[i], font, new SolidBrush(Color.Black), temp_re, format);
            }
            graphic.Transform = matrix_original;
        }

        /// <summary>
        /// Walks the text one character at a time. A row ends at each "\r\n", where the pair is
        /// dropped and skipped, or when the text from the row start through the current character
        /// would be wider than width; the current character then starts the next row. The last
        /// character closes the final row, so "AB\r\nCD" gives "AB" and "CD", and empty text gives
        /// an empty list.
        /// </summary>
        private List<string> GetStringRows(Graphics graphic, Font font, string text, int width)
        {
            int subStringIndex = 0;
            int txtLen = text.Length;
            int subIndex = 0;
            List<string> listRow = new List<string>();
            for (int i = 0; i < txtLen; i++)
            {
                subIndex = i;
                if (i == txtLen - 1)
                {
                    listRow.Add(text.Substring(subStringIndex));
                }
                else if (subIndex + 1 < text.Length && (text.Substring(subIndex, 2) == "\r\n"))
                {
                    //获取到了换行...
                    listRow.Add(text.Substring(subStringIndex, subIndex - subStringIndex));

                    // 跳过换行符
                    i++;
                    // The next row starts right after the pair; i was already advanced once, and
                    // the loop's own increment moves past the '\n'.
                    subStringIndex = subIndex + 2;
                }
                else if (graphic.MeasureString(text.Substring(subStringIndex, subIndex - subStringIndex + 1), font).Width > width)
                {
                    listRow.Add(text.Substring(subStringIndex, subIndex - subStringIndex));
                    // The character that overflowed becomes the first character of the next row.
                    subStringIndex = subIndex;
                }
            }
            return listRow;
        }

        /// <summary>
        /// Draws ClassGloalVar.current_lab_file_str into the panel with buffered drawing, wrapped
        /// to the panel width and centred vertically through DrawLabFileNameStringWrap with no
        /// scaling.
        /// </summary>
        private void panDispLabName_Paint(object sender, PaintEventArgs e)
        {

            BufferedGraphicsContext bufferContext;
            BufferedGraphics bufferGraphics;

            bufferContext = BufferedGraphicsManager.Current;
            bufferGraphics = bufferContext.Allocate(e.Graphics, new Rectangle(0, 0, panDispLabName.Width, panDispLabName.Height));
            Graphics g = bufferGraphics.Graphics;
            g.Clear(this.BackColor);

            string s = ClassGloalVar.current_lab_file_str;
            Font font = new Font(new FontFamily(System.Drawing.Text.GenericFontFamilies.Serif), 16);
            SizeF sizef_temp = g.MeasureString(s, font);

            Rectangle recangle = new Rectangle(0, 0, panDispLabName.Width, panDispLabName.Height);
            DrawLabFileNameStringWrap(g, font, s, recangle, 0);

            bufferGraphics.Render(e.Graphics);
            g.Dispose();
            bufferGraphics.Dispose();

        }

        /// <summary>
        /// Writes straight to ClassGloalVar.current_lab_file_str with no dialog, replacing that
        /// file's contents with the buffer from MakeSaveLabInfoData, then shows message 217. That
        /// path must hold a usable file name before this runs.
        /// </summary>
        private void btnSaveLab_Click(object sender, EventArgs e)
        {
            FileStream save_lab_file = new FileStream(ClassGloalVar.current_lab_file_str, FileMode.Create);
            byte[] SsendBuffer = new byte[512];
            int result = ClassGloalVar.MakeSaveLabInfoData(SsendBuffer);
            save_lab_file.Write(SsendBuffer, 0, result);
            save_lab_file.Flush();
            save_lab_file.Close();
            MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][217]);
        }
        #endregion
    }
}
