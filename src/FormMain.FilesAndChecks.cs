/*
 * Event handlers of the main form that load and save .plu files, write label-grid and code-set
 * edits to the OleDb database, check grid input, owner-draw the tab headers, and start a paper
 * read over USB or Ethernet. Opening a file reads all its bytes into one buffer, splits them into
 * frames that end in 0x0D 0x0A 0x03, and passes each frame to ProcessReadPluFrame, flagging the
 * last one. Saving fills a buffer through ClassGloalVar.MakeSavePluInfoData. Both store the chosen
 * path in ClassGloalVar.current_plu_file_str and repaint panPluFileName. The database handlers
 * open thisConnection, run one update and close it, so the connection must be closed when they
 * start.
 */
using System;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace UsbApp
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Lets the user pick a .plu file, reads it whole into file_data, then hands it frame by
        /// frame to ProcessReadPluFrame.
        /// </summary>
        private void btnOpenLabFile_Click(object sender, EventArgs _Event)
        {
            OpenFileDialog openFileDlg;
            string strPath = "";
            // Holds the whole file; file_data_len counts the bytes stored so far.
            byte[] file_data = new byte[1024000];
            int file_data_len = 0;
            int i = 0;

            strPath = "";
            openFileDlg = new OpenFileDialog();
            openFileDlg.Filter = "plu文件|*.plu";
            openFileDlg.FileName = "";

            try
            {
                if (openFileDlg.ShowDialog() == DialogResult.OK)
                {
                    strPath = openFileDlg.FileName;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                return;
            }

            // A cancelled dialog leaves strPath empty, so nothing is read and the recorded file
            // name stays as it was.
            if (strPath == "")
                return;

            BinaryReader br;

            using (System.IO.FileStream fs = System.IO.File.Open(strPath, System.IO.FileMode.Open))
            {
                br = new System.IO.BinaryReader(fs);
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    file_data[file_data_len++] = br.ReadByte();
                }
            }

            int file_data_offset = 0;
            //read frame
            while (file_data_offset < file_data_len)
            {
                // A fresh zeroed buffer for each frame, so bytes past a short frame are zero and
                // not left over from the frame before.
                byte[] read_buf = new byte[256];
                // Copies at most 256 bytes and stops early right after the byte that completes
                // 0x0D 0x0A 0x03; for example, a terminator ending at index 9 gives a 10-byte
                // frame.
                for (i = 0; i < 256; i++)
                {
                    read_buf[i] = file_data[file_data_offset++];
                    // Only from index 2 on do the two earlier bytes exist to compare.
                    if (i >= 2)
                    {
                        if (read_buf[i - 2] == 0x0d && read_buf[i - 1] == 0x0a && read_buf[i] == 0x03)
                            break;
                    }
                }

                // The second argument is 1 when this frame used up the last byte of the file and 0
                // otherwise, so the receiver can tell which frame is the final one.
                if(file_data_offset < file_data_len)
                  ProcessReadPluFrame(read_buf, 0);
                else
                  ProcessReadPluFrame(read_buf, 1);
            }
            // The path is recorded only after every frame has been processed.
            ClassGloalVar.current_plu_file_str = strPath;
            panPluFileName.Invalidate();
        }


        /// <summary>
        /// Writes the current PLU data to a file the user names.
        /// </summary>
        private void btnSaveAsPlu_Click(object sender, EventArgs e)
        {
            string filePath = "";
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.DefaultExt = "plu";
            saveFileDlg.Filter = "plu File|*.plu";
            saveFileDlg.FileName = "";
            saveFileDlg.ShowDialog();
            filePath = saveFileDlg.FileName;
            // A cancelled dialog leaves FileName empty, which ends the handler before any file is
            // created.
            if (filePath == "")
                return;

            // FileMode.Create truncates an existing file of that name.
            FileStream fs = new FileStream(filePath, FileMode.Create);

            byte[] savePluByte = new byte[1024000];
            // The helper fills the buffer and returns how many bytes it used; only that many are
            // written.
            int save_plu_data_len = ClassGloalVar.MakeSavePluInfoData(savePluByte, this);

            fs.Write(savePluByte, 0, save_plu_data_len);
            fs.Flush();
            fs.Close();
            ClassGloalVar.current_plu_file_str = filePath;
            panPluFileName.Invalidate();
        }

        /// <summary>
        /// Saves edits made in column 2 of label-grid rows 24 and up into PaperTab.
        /// </summary>
        private void dataGridLab_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skipped while the grid is still being filled, so loading the grid does not write to
            // the database.
            if (!ClassGloalVar.dg_lab_init_finish_flag)
                return;

            int col = e.ColumnIndex;
            int row = e.RowIndex;
            if (row < 24)
                return;

            if (col == 2)
            {
                string value_str = (string)dataGridLab.Rows[row].Cells[col].Value;
                thisConnection.Open();
                // Grid row 24 maps to PNo 1, row 25 to PNo 2, and so on.
                string str = "update PaperTab set [T_info]=? where PNo=" + (row - 24 + 1).ToString();
                OleDbCommand cmdUpdatePaper = new OleDbCommand(str, thisConnection);
                // An empty cell (null value) is stored as an empty string.
                cmdUpdatePaper.Parameters.AddWithValue("@T_info", value_str ?? "");
                cmdUpdatePaper.ExecuteNonQuery();
                thisConnection.Close();
            }
        }

        #region 一级菜单
        /// <summary>
        /// Owner-draws the tab headers: the selected tab gets a Cornsilk fill and 14-point text,
        /// the others 12-point text on the default background.
        /// </summary>
        private void tabControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            SolidBrush sb = new SolidBrush(Color.Cornsilk);
            SolidBrush sb4 = new SolidBrush(Color.Green);
            SolidBrush sb2 = new SolidBrush(Color.Black);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            Font sel_font = new Font("宋体", 14);
            Font tab_font = new Font("宋体", 12);
            int i;
            i = 0;
            for (i = 0; i < this.tabControl.TabPages.Count; i++)
            {
                Rectangle r = tabControl.GetTabRect(i);
                Rectangle r1 = r;
                // Only the text rectangle moves down 7 pixels; the fill uses the unshifted copy
                // r1.
                r.Y = r.Y + 7;
                if (tabControl.SelectedIndex == i)
                {
                    e.Graphics.FillRectangle(sb, r1);
                    e.Graphics.DrawString(tabControl.TabPages[i].Text,
                     sel_font, sb2, r, sf);
                }
                else
                {
                    e.Graphics.DrawString(tabControl.TabPages[i].Text,
                        tab_font, sb2, r, sf);
                } 
            }
            // The brushes, format and fonts are created on every paint, so they are disposed here
            // each time.
            sb.Dispose();
            sb4.Dispose();
            sb2.Dispose();
            sf.Dispose();
            sel_font.Dispose();
            tab_font.Dispose();
        }
        #endregion

        #region dataGridPlu

        /// <summary>
        /// A click in column 4 lays cboDataPluMode over the cell with the entry matching the cell
        /// text selected; a click in any other column hides it.
        /// </summary>
        private void dataGridPlu_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            int col = e.ColumnIndex;
            int row = e.RowIndex;
            if(col == 4)
            {
                bk_plu_grid_col = col;
                bk_plu_grid_row = row;

                #region 格式设置
                Rectangle rec = dataGridPlu.GetCellDisplayRectangle(dataGridPlu.CurrentCell.ColumnIndex, dataGridPlu.CurrentCell.RowIndex, false);
                // An empty cell returns before the combo box is placed, leaving its visibility as
                // it was.
                if (dataGridPlu.CurrentCell.Value == null)
                {
                    return;
                }
                string str = dataGridPlu.CurrentCell.Value.ToString();
                // The cell text is looked up among the mode names for the current language; text
                // not found falls back to the first entry.
                int index = Comm.FindStrGroupIndex(ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode], str);
                if (index == -1) index = 0;
                cboDataPluMode.SelectedIndex = index;

                int left = dataGridPlu.GetCellDisplayRectangle(col, row, false).X;//当前列坐标
                int top = dataGridPlu.GetCellDisplayRectangle(col, row, false).Y;//当前行坐标

                Point p = new Point(left, top);
                Point p2 = dataGridPlu.PointToClient(p);

                cboDataPluMode.Size = rec.Size;
                // Placed 3 pixels right of and below the cell's top-left corner.
                cboDataPluMode.Left = rec.Left + 3;
                cboDataPluMode.Top = rec.Top + 3;
                cboDataPluMode.Width = rec.Width;
                cboDataPluMode.Height = rec.Height;

                cboDataPluMode.Visible = true;
                #endregion
            }
            else
            {
                cboDataPluMode.Visible = false;
            }
        }

        #endregion

        #region cboCodeSet
        /// <summary>
        /// Stores the chosen code set as the barcode font index, keeps code_18_flag in step with
        /// it, and saves the index to SysParaTab.
        /// </summary>
        private void cboCodeSet_TextChanged(object sender, EventArgs e)
        {
            ClassGloalVar.grpCalssLabContent[(int)ID.CodeBar_Font_index].Font_index = cboCodeSet.SelectedIndex;
           

            // Index 5 and above sets the flag and index 4 and below clears it; the label panel is
            // repainted only when the flag actually changes.
            if (cboCodeSet.SelectedIndex > 4)
            {
                if (!ClassGloalVar.grpCalssLabContent[(int)ID.CodeBar_Font_index].code_18_flag)
                {
                    ClassGloalVar.grpCalssLabContent[(int)ID.CodeBar_Font_index].code_18_flag = true;
                    panLabDisp.Invalidate();
                }
            }
            else
            {
                if (ClassGloalVar.grpCalssLabContent[(int)ID.CodeBar_Font_index].code_18_flag)
                {
                    ClassGloalVar.grpCalssLabContent[(int)ID.CodeBar_Font_index].code_18_flag = false;
                    panLabDisp.Invalidate();
                }
            }
 

            thisConnection.Open();
            string str = "update SysParaTab set [CodeSet]='" + cboCodeSet.SelectedIndex.ToString() + "' where PNo=1";
            OleDbCommand cmdUpdateCodeSet = new OleDbCommand(str, thisConnection);
            cmdUpdateCodeSet.ExecuteNonQuery();
            thisConnection.Close();
        }
        #endregion

        #region dataGridKey - 设置按键菜单
        /// <summary>
        /// Column 1 of the key grid must hold an Int32: anything else shows message 244, undoes the
        /// edit and keeps the cell in edit mode.
        /// </summary>
        private void dataGridKey_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            int col = e.ColumnIndex;
            int row = e.RowIndex;
            DataGridView dgv = (DataGridView)sender;

            if (col == 1)
            {
                try
                {
                    // Text that is not a number, is empty or is out of Int32 range makes
                    // Convert.ToInt32 throw, which goes to the catch below.
                    int value = Convert.ToInt32(e.FormattedValue.ToString());
                    if (value > 4000)
                    {

                    }
                }
                catch
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][244]);
                    dgv.CancelEdit();
                    e.Cancel = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns true if any character has a code of 128 or above, so only pure ASCII text
        /// returns false; an empty string returns false.
        /// </summary>
        private bool IsChina(string CString)
        {
            Console.WriteLine("{0}", CString.Length);
            bool m = false;
            for (int i = 0; i < CString.Length; i++)
            {
                if ((int)Convert.ToChar(CString.Substring(i, 1)) < 128)
                {
                }
                else
                {
                    m = true;
                }
            }
            return m;
        }

        /// <summary>
        /// In column 2, rows 40 and up accept only ASCII text; other input shows a message and the
        /// edit is undone.
        /// </summary>
        private void dataGridLab_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            int col = 0;
            int row = 0;
            DataGridView dgv = (DataGridView)sender;
            col = e.ColumnIndex;
            row = e.RowIndex;
            if (ClassGloalVar.dg_lab_init_finish_flag)
            {
                if (col == 2)
                {
                    if (row > 39)
                    {
                        try
                        {
                            string value_str = e.FormattedValue.ToString();
                            if (IsChina(value_str))
                            {
                                MessageBox.Show("只能输入字符");
                                dgv.CancelEdit();
                                e.Cancel = true;
                            }
                        }
                        catch
                        {
                            dgv.CancelEdit();
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts reading paper data in a modal window for the active link.
        /// </summary>
        private void btnReadPaper_Click(object sender, EventArgs e)
        {

            #region usb--
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // Over USB the read goes ahead only when device info has been read and
                // this_use_flag is false; in every other case the handler returns.
                if (!Comm.read_dev_info_sucess_flag)
                {
                    return;
                }
                else if (!Comm.this_use_flag)
                {
                }
                else
                {
                    return;
                }
            }
            #endregion

            #region usb comm
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                FormCommState formCommState = new FormCommState(this, MyTag.COMM_DATA_READ_PAPER);
                formCommState.ShowDialog();
            }
            #endregion

            #region eth comm
            else
            {
                // Over Ethernet at least one device must have been found by the network search,
                // otherwise message 237 is shown.
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][237]);
                }
                else
                {
                    FormEthCommState formEthCommState = new FormEthCommState(this, MyTag.COMM_DATA_READ_PAPER);
                    formEthCommState.ShowDialog();
                }
            }
            #endregion

        }

        /// <summary>
        /// Designer container parts are disposed only on an explicit dispose, not from the
        /// finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
