/*
 * Runs one device job per instance on a background worker thread, where a job is a PLU, label,
 * paper, parameter, short-key, sale-record, time or address transfer, a program or font upload, or
 * a local PLU table build, import or export. A constructor stores the forms and data, and InitData
 * creates the thread without starting it. UsbCommThread then loops a state machine every 5 ms:
 * UsbCommSetUpData builds the next frame in comm_send_data from comm_data_operate_type,
 * comm_wait_cmd and cur_frame_no, frm_main sends it, and the loop waits for comm_ack_ok_state.
 * RecUsbData copies bytes from the static comm_rec_buf ring into comm_rec_data, and UsbDataProcess
 * parses them, sets the ack and pushes decoded values into frm_main. Multi-step jobs advance
 * comm_wait_cmd and cur_frame_no on each ack and resend after a tick-count timeout. Program and
 * font uploads share the file bytes, length and running checksum held in ClassGloalVar.
 */
using System;
using System.IO.Ports;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.Threading;
using System.IO;

namespace UsbApp
{
    /// <summary>
    /// Each instance carries one job from its constructor to the end of UsbCommThread; the static
    /// flags are shared by every instance.
    /// </summary>
    class Comm
    {
        /// <summary>
        /// Item or frame number of the current step. The thread starts it at 0 or 1 and increments
        /// it after each accepted reply. Reply parsers compare the echoed number with it, and the
        /// upload branches set it to 0xFFFF or 0xFF when they build their closing frame, which is
        /// how the thread recognises the end of an upload.
        /// </summary>
        private int cur_frame_no = 0;
        /// <summary>
        /// Supplies grid and combo-box data for outgoing frames, receives decoded reply data, and
        /// performs the actual send through UsbSendDataProcess.
        /// </summary>
        private FormMain frm_main;
        /// <summary>
        /// Status window that receives the progress strings. The first constructor leaves it null;
        /// the COMM_DATA_FIND_DEV setup and wait branches never call it, so only that job can run
        /// without a display form.
        /// </summary>
        private FormCommState frm_disp_state;
        /// <summary>
        /// Created by InitData but not started here, so the caller must call Start on it after
        /// construction.
        /// </summary>
        public Thread myUsbThread;
        /// <summary>
        /// Number of PLU rows used by the make, read and download loops and by the mode flag passed
        /// to UPdateGridPlu; it is assigned outside this class.
        /// </summary>
        public static int plu_num = 0;
        /// <summary>
        /// Selects which job the thread runs. It is set to COMM_DATA_NULL when a job ends or fails,
        /// which makes the thread's null state leave the loop. A finished sale read rewrites it to
        /// COMM_DATA_WIPE_SALE_RECORD.
        /// </summary>
        public byte comm_data_operate_type;
        public static bool main_thread_busy_flag = false;
        /// <summary>
        /// Command code the next reply must carry at byte 1. Multi-step jobs also use it as their
        /// sub-step. The thread's null state resets it to 0, and 0 is what the setup branches treat
        /// as the first step.
        /// </summary>
        public byte comm_wait_cmd = 0;
        /// <summary>
        /// Set true by InitData and back to false when UsbCommThread leaves its loop, so it shows
        /// whether a job thread is active.
        /// </summary>
        public static bool this_use_flag = false;
        /// <summary>
        /// Set true after a device search or a PLU read completes; nothing in this class clears it.
        /// </summary>
        public static bool read_dev_info_sucess_flag = false;
        /// <summary>
        /// Outgoing frame. Each setup call writes from index 0 and records the frame size in len,
        /// and a resend transmits the same bytes again.
        /// </summary>
        private COMM_SEND_DATA comm_send_data = new COMM_SEND_DATA(0);
        /// <summary>
        /// Linear receive buffer that UsbDataProcess parses from index 0. len counts the valid
        /// bytes, and RecUsbData appends only while the total stays below 512.
        /// </summary>
        private COMM_REC_DATA comm_rec_data = new COMM_REC_DATA(0);
        /// <summary>
        /// Static receive ring shared with the code that fills it; RecUsbData drains it by
        /// advancing data_tail toward data_head.
        /// </summary>
        public static COMM_REC_BUF comm_rec_buf = new COMM_REC_BUF(0, 0);
        /// <summary>
        /// Table whose rows are copied into the PLU grid by the import job.
        /// </summary>
        private DataTable dt_plu;
        /// <summary>
        /// Grid written to a worksheet by the export job.
        /// </summary>
        private DataGridView data_grid_plu;
        /// <summary>
        /// Becomes 1 when UsbDataProcess accepts a reply that matches comm_wait_cmd and, where
        /// checked, cur_frame_no. The send state clears it before each new frame, and some wait
        /// branches clear it as soon as they read it.
        /// </summary>
        private byte comm_ack_ok_state = 0;
        /// <summary>
        /// Static, so setting it stops whichever job thread checks it next; InitData clears it for
        /// each new job.
        /// </summary>
        public static bool thread_exit_flag = false;
        /// <summary>
        /// Export target path; an empty string skips saving, but the export still counts as
        /// complete.
        /// </summary>
        private string save_file_str;
        /// <summary>
        /// Number of box-program bytes sent so far, padding included; the closing box-program frame
        /// carries it.
        /// </summary>
        private int unit_prg_file_len = 0;
        /// <summary>
        /// Result of the import or export, reported by the wait state with the success or failure
        /// string.
        /// </summary>
        private bool plu_export_import_sucess_flag = false;
        /// <summary>
        /// For jobs that need no status window; frm_disp_state stays null, so only the device
        /// search can run through this constructor.
        /// </summary>
        public Comm(FormMain form, byte comm_data_type)
        {
            frm_main = form;
            frm_disp_state = null;
            InitData(comm_data_type);
        }
        /// <summary>
        /// For device jobs that report progress on disp_frm but need no table or grid.
        /// </summary>
        public Comm(FormMain form, FormCommState disp_frm, byte comm_data_type)
        {
            frm_main = form;
            frm_disp_state = disp_frm;
            InitData(comm_data_type);
        }
        /// <summary>
        /// Import form: dt supplies the rows copied into the PLU grid.
        /// </summary>
        public Comm(FormMain form, FormCommState disp_frm, byte comm_data_type, DataTable dt)
        {
            plu_export_import_sucess_flag = false;
            frm_main = form;
            frm_disp_state = disp_frm;
            dt_plu = dt;
            InitData(comm_data_type);
        }
        /// <summary>
        /// Export form: the grid's headers and cells are written to a worksheet and saved to str
        /// unless str is empty.
        /// </summary>
        public Comm(FormMain form, FormCommState disp_frm, byte comm_data_type, DataGridView dt_view, string str)
        {
            plu_export_import_sucess_flag = false;
            frm_main = form;
            frm_disp_state = disp_frm;
            data_grid_plu = dt_view;
            save_file_str = str;
            InitData(comm_data_type);
        }
        /// <summary>
        /// Linear search that returns the index of the first element equal to str by ordinal string
        /// equality, or -1 when no element matches or the array is empty. Callers turn a displayed
        /// option text back into the index the device expects.
        /// </summary>
        public static int FindStrGroupIndex(string[] str_g, string str)
        {
            for (int i = 0; i < str_g.Length; i++)
            {
                if (str == str_g[i])
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Common constructor tail. It records the job type, clears the sub-step, resets the shared
        /// exit flag and marks a job as active, then creates the worker thread without starting it.
        /// </summary>
        private void InitData(byte comm_data_type)
        {
            comm_data_operate_type = comm_data_type;
            comm_wait_cmd = 0;
            // The box-program upload resets the shared checksum itself when it sends its first
            // frame, so only other job types clear it here. The font and program uploads rely on
            // this reset, because they add to the checksum without clearing it.
            if (comm_data_operate_type != MyTag.COMM_DATA_UPDATE_QX_BOX_PRG)
            {
                ClassGloalVar.file_check_sum_val = 0;
            }
            thread_exit_flag = false;
            this_use_flag = true;
            // The thread runs UsbCommThread on this instance, so the fields above are shared
            // between the constructor's thread and the worker.
            ThreadStart start_thread = new ThreadStart(UsbCommThread);
            myUsbThread = new Thread(start_thread);
        }
        /// <summary>
        /// Decodes the two-byte code pairs used in device text frames into single-byte text and
        /// returns the number of bytes written. A pair 1,1 becomes a space, a pair 3,n with n from
        /// 1 to 94 becomes byte 32+n, and any other pair becomes two bytes each raised by 160.
        /// Decoding stops at the end of full or when the next pair starts with 0. Example:
        /// {3,33,1,1,0} gives 'A' (65) then a space, and returns 2. Both counters are bytes, so the
        /// input must stay under 256 bytes.
        /// </summary>
        public static byte FullToHalf(byte[] full, byte[] half)
        {
            byte i = 0, j = 0;
            while (true)
            {
                // Reads both bytes of a pair before testing, so full must hold an even number of
                // meaningful bytes, or a zero terminator, after each pair.
                byte byt1 = full[i++], byt2 = full[i++];
                if (byt1 == 1 && byt2 == 1)
                {
                    half[j++] = 32;//space
                }
                else if (byt1 == 3 && byt2 >= 1 && byt2 <= 94)
                {
                    // Example: the pair 3,17 gives 32+17=49, the digit '1'.
                    half[j++] = (byte)(32 + byt2);
                }
                else
                {
                    // Any other pair is taken as one double-byte character whose two bytes were
                    // each lowered by 160 by HalfToFull, so adding 160 restores them.
                    half[j++] = (byte)(byt1 + 160);
                    half[j++] = (byte)(byt2 + 160);
                }
                // The zero test happens only at a pair boundary; callers write a 0 after the last
                // pair so decoding stops there.
                if ((i >= full.Length) || (full[i] == 0)) break;
            }
            // The returned count lets callers pass exactly the decoded bytes to
            // Encoding.Default.GetString.
            return j;
        }
        /// <summary>
        /// Inverse of FullToHalf: encodes single-byte text into code pairs and returns the count of
        /// bytes written to full. A space becomes 1,1, printable ASCII 33..126 becomes 3,(b-32),
        /// and any other byte starts a double-byte character whose two bytes are each lowered by
        /// 160. Example: "A " becomes {3,33,1,1}, returning 4. The input must hold at least one
        /// byte, since the first byte is read before any length test.
        /// </summary>
        public static byte HalfToFull(byte[] half, byte[] full)
        {
            byte i = 0, j = 0;
            while (true)
            {
                byte byt1 = half[j++];
                // A space gets its own pair, 1,1, because the ASCII rule below starts at 33.
                if (byt1 == 32)
                {
                    full[i++] = 1;
                    full[i++] = 1;
                }
                else if ((byt1 >= 33) && (byt1 <= 126))
                {
                    // Example: 'Z' (90) becomes 3,58.
                    full[i++] = 3;
                    full[i++] = (byte)(byt1 - 32);
                }
                else
                {
                    // The lead byte and the next byte are consumed together, so a double-byte
                    // character counts as two input bytes and two output bytes.
                    full[i++] = (byte)(byt1 - 160);
                    byt1 = half[j++];
                    full[i++] = (byte)(byt1 - 160);
                }
                // Stops only when every input byte is consumed; full needs twice the input length
                // in the worst case, which is why callers cap text at 30 characters into a
                // 128-byte buffer.
                if (j >= half.Length) break;
            }
            return i;
        }
        /// <summary>
        /// Builds the next outgoing frame in comm_send_data for the given job, using comm_wait_cmd
        /// as the sub-step and frame_no (the thread passes cur_frame_no) as the item number. Text
        /// frames start with 0x21 0x30 and the command code and end with CR LF, usually followed by
        /// ETX. Binary upload frames start 104, two frame-number bytes, 104, and end with an
        /// additive checksum byte and 22. The make, import and export jobs do all their work here
        /// and build no frame.
        /// </summary>
        private void UsbCommSetUpData(byte comm_data_type, int frame_no)
        {
            int index = 0, x = 0, y = 0, z = 0, check_sum_index, len = 0;
            // Scratch buffer that many branches replace with the array returned by GetBytes. The
            // 0x200 size matters only for MakeSaveLabInfoData, which fills it directly.
            byte[] tempBuf = new byte[0x200];
            // Holds the code pairs from HalfToFull for one text field; the 30-character caps keep
            // the pairs within 128 bytes.
            byte[] src_dst = new byte[128];
            float f_val;
            string str_tip, str;
            // The device search alternates between a text address query and a 9-byte binary query.
            // UsbCommThread toggles comm_wait_cmd on each timeout to choose which one is built
            // here.
            if (comm_data_type == MyTag.COMM_DATA_FIND_DEV)
            {
                // The first call of a search arrives with comm_wait_cmd 0 (cleared by the null
                // state), so the search starts with the text address query.
                if (comm_wait_cmd == 0)
                {
                    comm_wait_cmd = MyCommWaitCmd.CMD_SEARCH_ADDR;
                }
                if (comm_wait_cmd == MyCommWaitCmd.CMD_SEARCH_ADDR)
                {
                    // Six bytes: header, search command, CR, LF, ETX. The reply is parsed by
                    // ProcessReadAddrFrame in UsbDataProcess.
                    comm_send_data.buf[index++] = 0x21;
                    comm_send_data.buf[index++] = 0x30;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_SEARCH_ADDR;
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else
                {
                    // Same 9-byte binary query as the boot-version step of the program upload.
                    // UsbDataProcess accepts the 7-byte reply 104,0,255,104,id,id,22 only while
                    // comm_wait_cmd is CMD_FIND_BOOT_VER.
                    comm_send_data.buf[index++] = 104;
                    comm_send_data.buf[index++] = 0;
                    comm_send_data.buf[index++] = 255;
                    comm_send_data.buf[index++] = 104;
                    comm_send_data.buf[index++] = 0;
                    comm_send_data.buf[index++] = 0;
                    comm_send_data.buf[index++] = 0;
                    comm_send_data.buf[index++] = 0;
                    comm_send_data.buf[index++] = 22;
                    comm_send_data.len = index;
                }
            }
            else
            {
                // Fills the PLU grid locally with plu_num generated rows, reporting progress for
                // each row.
                if (comm_data_type == MyTag.COMM_DATA_MAKE_PLU)
                {
                    // The global finish flag is raised just before the last row is generated; with
                    // plu_num 0 no row is made and the flag stays false.
                    ClassGloalVar.dg_plu_init_finish_flag = false;
                    for (x = 0; x < plu_num; x++)
                    {
                        if (x == plu_num - 1)
                        {
                            ClassGloalVar.dg_plu_init_finish_flag = true;
                        }
                        // Progress text is string 128, then the 1-based row number, then string
                        // 129.
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][128] + (x + 1).ToString() + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][129];
                        frm_disp_state.UpdateCommState(str_tip);
                        // SetupMakePlu takes the 1-based row number, which also selects the first,
                        // middle or last grid update mode.
                        SetupMakePlu(x + 1);
                    }
                }
                else if (comm_data_type == MyTag.COMM_DATA_IMPORT_PLU)
                {
                    // Copies each table row into the grid. The finish flag is raised before the
                    // last row, and the success flag ends true only when at least one row was
                    // copied; an empty table leaves it false.
                    ClassGloalVar.dg_plu_init_finish_flag = false;
                    for (y = 0; y < dt_plu.Rows.Count; y++)
                    {
                        if (y == dt_plu.Rows.Count - 1)
                        {
                            ClassGloalVar.dg_plu_init_finish_flag = true;
                        }
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][130] + (y + 1).ToString() + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][129];
                        frm_disp_state.UpdateCommState(str_tip);
                        // SetupImportPlu returns true for every row, so the loop runs to the end
                        // unless a conversion inside it throws.
                        if (SetupImportPlu(y + 1, dt_plu.Rows[y]) == false)
                        {
                            plu_export_import_sucess_flag = false;
                            break;
                        }
                        plu_export_import_sucess_flag = true;
                    }
                }
                else if (comm_data_type == MyTag.COMM_DATA_EXPORT_PLU)
                {
                    // Exports the PLU grid to a new single-sheet workbook named PLU: row 1 holds
                    // the column headers, and grid row y goes to sheet row y+2.
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][131];
                    frm_disp_state.UpdateCommState(str_tip);
                    // Starts a separate spreadsheet process through COM interop; excelApp.Quit
                    // below is the only place it is closed.
                    Excel.Application excelApp = new Excel.Application();
                    Excel.Workbooks excelWorkbooks = excelApp.Workbooks;
                    Excel.Workbook currWorkbook = excelWorkbooks.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                    Excel.Worksheet excelWorksheet = (Excel.Worksheet)currWorkbook.Worksheets[1];
                    excelWorksheet.Name = "PLU";
                    for (x = 0; x < data_grid_plu.ColumnCount; x++)
                    {
                        // Worksheet cells are 1-based, so grid column x goes to sheet column x+1.
                        excelWorksheet.Cells[1, x + 1] = data_grid_plu.Columns[x].HeaderText;
                    }
                    for (y = 0; y < data_grid_plu.Rows.Count; y++)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][151] + (y + 1).ToString() + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][129];
                        frm_disp_state.UpdateCommState(str_tip);
                        for (x = 0; x < data_grid_plu.ColumnCount; x++)
                        {
                            // Each cell value is converted with ToString, so every exported cell
                            // is text.
                            str = data_grid_plu.Rows[y].Cells[x].Value.ToString();
                            // A leading apostrophe makes the spreadsheet keep the barcode as text,
                            // so a 13-digit code is not converted to a number or shown in exponent
                            // form.
                            if (x == 7)//条码单元
                            {
                                str = "'" + str;
                            }
                            excelWorksheet.Cells[y + 2, x + 1] = str;
                        }
                        Application.DoEvents();
                    }
                    excelWorksheet.Columns.EntireColumn.AutoFit();
                    // With an empty path nothing is saved. The loop counter still equals the row
                    // count, so the job is reported as successful.
                    if (save_file_str != "")
                    {
                        try
                        {
                            // Marking the workbook saved before SaveCopyAs keeps Quit from raising
                            // an unsaved-changes prompt; SaveCopyAs writes the file without
                            // changing the workbook's own name.
                            currWorkbook.Saved = true;
                            currWorkbook.SaveCopyAs(save_file_str);
                        }
                        catch (Exception Err)
                        {
                            // Forcing y to -1 makes the comparison below fail, so a failed save is
                            // reported as a failed export.
                            y = -1;//文件没有保存, 不报导出成功
                            MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][152] + Err.Message);
                        }
                    }
                    // Quit is reached on the success path and after a caught save error;
                    // GC.Collect then lets the runtime release the interop wrappers still held by
                    // the locals.
                    excelApp.Quit();
                    GC.Collect();
                    // Success requires that the row loop finished and the save did not fail.
                    if (y == data_grid_plu.Rows.Count)
                    {
                        plu_export_import_sucess_flag = true;
                    }
                }
                else if (comm_data_type == MyTag.COMM_DATA_DOWN_PLU || comm_data_type == MyTag.COMM_DATA_DOWN_ONE_PLU)
                {
                    // Builds one PLU download frame from grid row frame_no-1. The field order is
                    // fixed: PLU number, 'A', sale price, unit price, mode, six zeros, shelf life,
                    // type, two zeros, barcode, custom value, 28 zeros, then 0x42, the name and
                    // 0x43.
                    if (comm_data_type == MyTag.COMM_DATA_DOWN_ONE_PLU)
                    {
                        // In single-PLU mode the row comes from the grid selection, and
                        // cur_frame_no is set to the same number so that the echoed number in the
                        // reply matches.
                        frame_no = frm_main.select_down_plu_row + 1;
                        cur_frame_no = frame_no;
                    }
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][153] + frame_no.ToString() + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][129];
                    frm_disp_state.UpdateCommState(str_tip);
                    // The reply must echo this command and the same four digits for UsbDataProcess
                    // to accept it.
                    comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_PLU_TYPE;
                    comm_send_data.buf[index++] = 0x21;
                    comm_send_data.buf[index++] = 0x30;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_WRITE_PLU_TYPE;
                    // Four ASCII digits: frame 7 becomes "0007". Only the first four characters
                    // are copied, so numbers above 9999 would lose their last digit.
                    str_tip = frame_no.ToString().PadLeft(4, '0');
                    tempBuf = System.Text.Encoding.ASCII.GetBytes(str_tip);
                    comm_send_data.buf[index++] = tempBuf[0];//数组特征码
                    comm_send_data.buf[index++] = tempBuf[1];
                    comm_send_data.buf[index++] = tempBuf[2];
                    comm_send_data.buf[index++] = tempBuf[3];
                    comm_send_data.buf[index++] = 0x41;//'A'

                    //售价
                    str_tip = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[2].Value;
                    // The sale price cell must hold a string. Shorter text is left-padded with '0'
                    // to 7 characters, and longer text is cut to its first 7 by the copy loop.
                    if (str_tip.Length < 7)
                    {
                        str_tip = str_tip.ToString().PadLeft(7, '0');
                    }
                    tempBuf = System.Text.Encoding.ASCII.GetBytes(str_tip);
                    for (x = 0; x < 7; x++)//售价7位数组
                    {
                        comm_send_data.buf[index++] = tempBuf[x];
                    }

                    //单价
                    str_tip = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[3].Value;
                    // Unit price: padded to 7 characters like the sale price, but the loop below
                    // drops any '.' (46).
                    if (str_tip.Length < 7)
                    {
                        str_tip = str_tip.ToString().PadLeft(7, '0');
                    }
                    tempBuf = System.Text.Encoding.ASCII.GetBytes(str_tip);
                    for (x = 0; x < 7; x++)//7单价位数组
                    {
                        // Skipping the dot shortens the field: "12.50" is padded to "0012.50" and
                        // sent as the six bytes 001250, which ProcessReadPluFrame divides by 100.
                        // A value without a dot is sent as 7 bytes.
                        if(tempBuf[x]==46)
                        {
                            continue;
                        }
                        comm_send_data.buf[index++] = tempBuf[x];
                    }


                    //计价方式
                    str_tip = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[4].Value;
                    // The mode text is matched against the option texts of the current language,
                    // and its index is sent as one ASCII digit; unknown text is sent as '0'.
                    x = FindStrGroupIndex(ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode], str_tip);
                    if (x != -1)
                    {
                        comm_send_data.buf[index++] = (byte)(0x30 + x);
                    }
                    else
                    {
                        comm_send_data.buf[index++] = 0x30; //计价方式
                    }
                    //item no.
                    for (y = 0; y < 6; y++)
                    {
                        comm_send_data.buf[index++] = 0x30;
                    }

                    //保质期

                    str_tip = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[5].Value;
                    // Shelf life: three characters, left-padded with '0' and cut to three.
                    if (str_tip.Length < 3)
                    {
                        str_tip = str_tip.ToString().PadLeft(3, '0');
                    }
                    tempBuf = System.Text.Encoding.ASCII.GetBytes(str_tip);
                    for (x = 0; x < 3; x++)
                    {
                        comm_send_data.buf[index++] = tempBuf[x];
                    }

                    //type
                    str_tip = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[8].Value;
                    // Grid column 8 is sent as two characters; ProcessReadPluFrame reads the
                    // matching two digits back into column 8.
                    if (str_tip.Length < 2)
                    {
                        str_tip = str_tip.ToString().PadLeft(2, '0');
                    }
                    tempBuf = System.Text.Encoding.ASCII.GetBytes(str_tip);
                    for (x = 0; x < 2; x++)
                    {
                        comm_send_data.buf[index++] = tempBuf[x];
                    }

                    //Use by ,Scheme
                    for (x = 0; x < 2; x++)
                    {
                        comm_send_data.buf[index++] = 0x30;
                    }

                    //User bar code
                    str_tip = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[7].Value;
                    // Barcode: 13 characters, left-padded with '0'; longer codes are cut to their
                    // first 13 characters.
                    if (str_tip.Length < 13)
                    {
                        str_tip = str_tip.ToString().PadLeft(13, '0');
                    }
                    tempBuf = System.Text.Encoding.ASCII.GetBytes(str_tip);
                    for (x = 0; x < 13; x++)
                    {
                        comm_send_data.buf[index++] = tempBuf[x];
                    }

                    //自定义码
                    str_tip = string.Format("{0:0.000}", Convert.ToDouble(frm_main.dataGridPlu.Rows[frame_no - 1].Cells[6].Value));
                    if (str_tip.Length < 6)
                    {
                        str_tip = str_tip.ToString().PadLeft(6, '0');
                    }
                    tempBuf = System.Text.Encoding.ASCII.GetBytes(str_tip);
                    for (x = 0; x < 6; x++)
                    {
                        if(tempBuf[x]==46)
                        {
                            continue;
                        }

                        comm_send_data.buf[index++] = tempBuf[x];
                    }

                    //Tare custom,Image set,Tare unit 28byte No use
                    for (x = 0; x < 28; x++)
                    {
                        comm_send_data.buf[index++] = 0x30;
                    }

                    //品名
                    comm_send_data.buf[index++] = 0x42;
                    // The name goes between the 0x42 byte written above and the 0x43 byte written
                    // after it.
                    str_tip = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[1].Value;
                    // An empty name is replaced by one space, because HalfToFull reads at least
                    // one byte.
                    if (str_tip == "")
                    {
                        str_tip = " ";
                    }
                    len = str_tip.Length;
                    // Thirty characters at most, so the code pairs fit in src_dst and the frame
                    // stays inside its buffer.
                    if (len > 30)
                    {
                        str_tip = str_tip.Substring(0, 30);
                    }
                    // The system default code page supplies the bytes, so non-ASCII characters
                    // arrive as the two-byte sequences HalfToFull expects.
                    tempBuf = System.Text.Encoding.Default.GetBytes(str_tip);

                    len = HalfToFull(tempBuf, src_dst);
                    for (x = 0; x < len; x++)
                    {
                        // Each code byte is sent as two ASCII digits, tens then units: the code 33
                        // becomes '3','3'. This gives two digits for codes below 100, which the
                        // 1..94 ASCII codes and the lowered double-byte values stay within.
                        comm_send_data.buf[index++] = (byte)(src_dst[x] / 10 + 0x30);
                        comm_send_data.buf[index++] = (byte)(src_dst[x] % 10 + 0x30);
                    }
                    // The 0x43 byte closes the name; ProcessReadPluFrame stops its name scan at
                    // the same byte (67).
                    comm_send_data.buf[index++] = 0x43;
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else if (comm_data_type == MyTag.COMM_DATA_READ_PLU)
                {
                    // Requests one PLU by four-digit number; the reply is parsed by
                    // ProcessReadPluFrame or recognised as an empty slot.
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][154] + frame_no.ToString() + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][129];
                    frm_disp_state.UpdateCommState(str_tip);
                    // UsbDataProcess waits for 15 bytes instead of 5 while this command is
                    // pending.
                    comm_wait_cmd = MyCommWaitCmd.CMD_READ_PLU_TYPE;
                    comm_send_data.buf[index++] = 33;
                    comm_send_data.buf[index++] = 48;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_READ_PLU_TYPE;
                    str_tip = frame_no.ToString().PadLeft(4, '0');
                    tempBuf = Encoding.ASCII.GetBytes(str_tip);
                    comm_send_data.buf[index++] = tempBuf[0];//数组特征码
                    comm_send_data.buf[index++] = tempBuf[1];
                    comm_send_data.buf[index++] = tempBuf[2];
                    comm_send_data.buf[index++] = tempBuf[3];
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                }
                else if (comm_data_type == MyTag.COMM_DATA_WRITE_LAB)
                {
                    // Label download, in four sub-steps: the first 166 bytes of the label
                    // settings, the remaining settings bytes, text rows 1 to 32, then the code-set
                    // parameter.
                    index = 0;
                    // Sub-step 0 occurs only on the first call; the thread then moves
                    // comm_wait_cmd forward after each ack.
                    if (comm_wait_cmd == 0)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][153] + "1" + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][155];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_wait_cmd = MyCommWaitCmd.CMD_ACK_DOWN_LAB_FUN_INFO;
                        // MakeSaveLabInfoData fills tempBuf and returns its length. This step
                        // sends exactly the first 166 bytes, and the next step rebuilds the same
                        // data and sends the rest, so both steps split at byte 166.
                        len = ClassGloalVar.MakeSaveLabInfoData(tempBuf);
                        for (x = 0; x < 166; x++)
                        {
                            comm_send_data.buf[index++] = tempBuf[x];
                        }
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_TXT_INFO)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][153] + "2" + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][155];
                        frm_disp_state.UpdateCommState(str_tip);
                        len = ClassGloalVar.MakeSaveLabInfoData(tempBuf);
                        // Sends bytes 166 up to the returned length, so the builder must return
                        // more than 166 bytes for this frame to carry anything.
                        for (x = 166; x < len; x++)
                        {
                            comm_send_data.buf[index++] = tempBuf[x];
                        }
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)
                    {
                        // Text row frame: the header, a two-digit row number, 'A', the encoded
                        // text, four '0' bytes, then 0x42 CR LF.
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][153] + frame_no.ToString() + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][156];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = MyCommWaitCmd.CMD_WRITE_TXT_TYPE;
                        // The row number is sent as two ASCII digits: row 7 becomes '0','7' and
                        // row 32 becomes '3','2'.
                        comm_send_data.buf[index++] = (byte)(cur_frame_no / 10 + 0x30);
                        comm_send_data.buf[index++] = (byte)(cur_frame_no % 10 + 0x30);
                        comm_send_data.buf[index++] = 0x41;//'A'
                        // Label text rows sit at grid rows 24 and above, so row 1 is grid row 24.
                        str_tip = (string)frm_main.dataGridLab.Rows[24 + frame_no - 1].Cells[2].Value;
                        // An empty row is replaced by string 157 of the current language.
                        if (str_tip == "")
                        {
                            str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][157];
                        }
                        len = str_tip.Length;
                        if (len > 30)
                        {
                            str_tip = str_tip.Substring(0, 30);
                        }

                        tempBuf = System.Text.Encoding.Default.GetBytes(str_tip);

                        // Rows 1 to 16 are sent as code pairs with two digits per code. Higher
                        // rows send the raw code-page bytes as three decimal digits each, so 200
                        // becomes '2','0','0'. ProcessReadLabTxtFrame decodes the two ranges the
                        // same way.
                        if (frame_no <= 16)
                        {
                            len = HalfToFull(tempBuf, src_dst);
                            // At most 60 codes (120 digit bytes) are sent.
                            if (len > 60) len = 60;
                            for (x = 0; x < len; x++)
                            {
                                comm_send_data.buf[index++] = (byte)(src_dst[x] / 10 + 0x30);
                                comm_send_data.buf[index++] = (byte)(src_dst[x] % 10 + 0x30);
                            }
                        }
                        else
                        {
                            // At most 60 raw bytes (180 digit bytes) are sent for rows above 16.
                            len = tempBuf.Length;
                            if (len > 60) len = 60;
                            for (x = 0; x < len; x++)
                            {
                                comm_send_data.buf[index++] = (byte)((tempBuf[x] % 1000) / 100 + 0x30);
                                comm_send_data.buf[index++] = (byte)((tempBuf[x] % 100) / 10 + 0x30);
                                comm_send_data.buf[index++] = (byte)(tempBuf[x] % 10 + 0x30);
                            }
                        }

                        // Four '0' bytes pad the text before the closing 0x42; this frame ends
                        // with CR LF only, without ETX.
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x42;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_LAB_PARA)
                    {
                        // Last label step: sends the selected code set as two digits after
                        // converting the combo index with CodeIndexTurn direction 0.
                        // ProcessReadLabParaFrame applies direction 1 to the value read back.
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][242];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_LAB_PARA;
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = comm_wait_cmd;
                        x = frm_main.GetCboCodeSetIndex();
                        x = ClassGloalVar.CodeIndexTurn(x, 0);
                        // Two ASCII digits: an index of 12 becomes '1','2'.
                        comm_send_data.buf[index++] = (byte)(0x30 + x / 10);
                        comm_send_data.buf[index++] = (byte)(0x30 + x % 10);
                        comm_send_data.buf[index++] = 0x42;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.buf[index++] = MyTag.TAG_ETX;
                        comm_send_data.len = index;
                    }
                }
                else if (comm_data_type == MyTag.COMM_DATA_READ_LAB)
                {
                    // Label upload mirrors the download: request the settings block, then the text
                    // block, then rows 1 to 32, then the code-set parameter. Each reply is handed
                    // to ClassGloalVar or to the parsers below.
                    if (comm_wait_cmd == 0)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][154] + "1" + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][155];
                        frm_disp_state.UpdateCommState(str_tip);
                        // The first request fixes comm_wait_cmd, so UsbDataProcess passes the
                        // reply to ProcessDispLabInfoData.
                        comm_wait_cmd = MyCommWaitCmd.CMD_ACK_UP_LAB_FUN_INFO;
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = MyCommWaitCmd.CMD_ACK_UP_LAB_FUN_INFO; //S
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x41;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO)
                    {
                        // Sent when the thread has moved comm_wait_cmd to the text-block command
                        // after the settings reply.
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][154] + "2" + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][155];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO; //Q
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x41;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_TXT_TYPE)
                    {
                        // Per-row request: the reply carries the same two-digit row number, which
                        // must equal cur_frame_no.
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][154] + frame_no.ToString() + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][156];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = MyCommWaitCmd.CMD_READ_TXT_TYPE; //Y
                        comm_send_data.buf[index++] = (byte)(cur_frame_no / 10 + 0x30);
                        comm_send_data.buf[index++] = (byte)(cur_frame_no % 10 + 0x30);
                        comm_send_data.buf[index++] = 0x41;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_LAB_PARA)
                    {
                        // The request reuses comm_wait_cmd as its command byte.
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][243];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = comm_wait_cmd;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x41;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.len = index;
                    }
                }
                else if (comm_data_type == MyTag.COMM_DATA_DOWN_DEV_NO)
                {
                    // Sends the address-change command with three address bytes.
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][84];
                    frm_disp_state.UpdateCommState(str_tip);
                    comm_wait_cmd = MyCommWaitCmd.CMD_MODIFY_ADDR;
                    comm_send_data.buf[index++] = 0x21;
                    comm_send_data.buf[index++] = 0x30;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_MODIFY_ADDR;
                    // x is fixed at 0, so the three address bytes are raw zero bytes, not ASCII
                    // digits.
                    x = 0;
                    comm_send_data.buf[index++] = (byte)(x % 1000 / 100);
                    comm_send_data.buf[index++] = (byte)(x % 100 / 10);
                    comm_send_data.buf[index++] = (byte)(x % 10);
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else if (comm_data_type == MyTag.COMM_DATA_SYN_TIME)
                {
                    // Sends the first 12 bytes of ClassGloalVar.set_time_str, which must therefore
                    // encode to at least 12 bytes.
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][85];
                    frm_disp_state.UpdateCommState(str_tip);
                    comm_wait_cmd = MyCommWaitCmd.CMD_TIME_TYPE;
                    comm_send_data.buf[index++] = 33;
                    comm_send_data.buf[index++] = 48;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_TIME_TYPE;
                    str = ClassGloalVar.set_time_str;
                    tempBuf = System.Text.Encoding.Default.GetBytes(str);
                    for (x = 0; x < 12; x++)
                    {
                        comm_send_data.buf[index++] = tempBuf[x];
                    }
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else if (comm_data_type == MyTag.COMM_DATA_READ_PARA)
                {
                    // Requests the system parameters; ProcessReadSysParaFrame decodes the reply
                    // into the form's controls.
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][158];
                    frm_disp_state.UpdateCommState(str_tip);
                    comm_wait_cmd = MyCommWaitCmd.CMD_READ_SYS_PARA_TYPE;
                    comm_send_data.buf[index++] = 33;
                    comm_send_data.buf[index++] = 48;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_READ_SYS_PARA_TYPE;
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else if (comm_data_type == MyTag.COMM_DATA_WRITE_PARA)
                {
                    // Writes the system parameters. Each field is two ASCII digits of a combo-box
                    // index, and some fields are sent as fixed zeros.
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][161];
                    frm_disp_state.UpdateCommState(str_tip);
                    comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_SYS_PARA_TYPE;
                    comm_send_data.buf[index++] = 33;
                    comm_send_data.buf[index++] = 48;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_WRITE_SYS_PARA_TYPE;

                    //CLOSE
                    comm_send_data.buf[index++] = 48;
                    // Every two-digit field uses the same scheme: index 7 becomes '0','7' and
                    // index 12 becomes '1','2'.
                    comm_send_data.buf[index++] = 48;
                    //LOCK
                    x = frm_main.GetCboLockPriceIndex();
                    comm_send_data.buf[index++] = (byte)(48 + x / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    //ZERO
                    x = frm_main.GetCboWipeZeroIndex();
                    comm_send_data.buf[index++] = (byte)(48 + x / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    //CODE
                    x = frm_main.GetCboCodeSetIndex();
                    comm_send_data.buf[index++] = (byte)(48 + (x + 1) / 10);
                    comm_send_data.buf[index++] = (byte)(48 + (x + 1) % 10);
                    //PLU
                    comm_send_data.buf[index++] = 0x30;
                    comm_send_data.buf[index++] = 0x30;
                    //PAY
                    x = frm_main.GetCboSetFenIndex();
                    comm_send_data.buf[index++] = (byte)(48 + x / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    comm_send_data.buf[index++] = 0x30;
                    comm_send_data.buf[index++] = 0x30;
                    //WEIGHT
                    x = frm_main.GetCboWeightUnitIndex();
                    comm_send_data.buf[index++] = (byte)(48 + x / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    //UNIT     
                    x = frm_main.GetCboPriceUnitIndex();
                    comm_send_data.buf[index++] = (byte)(48 + x / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    //502 DRIVE
                    x = frm_main.GetCboMbDriveIndex();
                    comm_send_data.buf[index++] = (byte)(48 + x / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    //TARE WEIGHT
                    comm_send_data.buf[index++] = 48;
                    comm_send_data.buf[index++] = 48;
                    //PRINT CLEAR
                    x = frm_main.GetCboPrintClrIndex();
                    comm_send_data.buf[index++] = (byte)(48 + x / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    //BARCODE LENGTH
                    comm_send_data.buf[index++] = 48;
                    comm_send_data.buf[index++] = 48;
                    //SET LI
                    x = frm_main.GetCboSetLiIndex();
                    comm_send_data.buf[index++] = (byte)(48 + x / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    //WIPE RANGE
                    float.TryParse(frm_main.GetTextWipeRange(), out f_val);//空或非数字按0发送
                    // The wipe range is formatted with four integer and two decimal places, and
                    // the dot at position 4 is skipped: 1.5 becomes "0001.50" and is sent as
                    // 000150. Empty or non-numeric text leaves f_val at 0, giving 000000.
                    str = string.Format("{0:0000.00}", f_val);
                    tempBuf = System.Text.Encoding.Default.GetBytes(str);
                    comm_send_data.buf[index++] = tempBuf[0];
                    comm_send_data.buf[index++] = tempBuf[1];
                    comm_send_data.buf[index++] = tempBuf[2];
                    comm_send_data.buf[index++] = tempBuf[3];
                    comm_send_data.buf[index++] = tempBuf[5];
                    comm_send_data.buf[index++] = tempBuf[6];
                    //KEY PRINT
                    x = frm_main.GetCboDoubleKeyPrintIndex();
                    comm_send_data.buf[index++] = (byte)(48 + x / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    //TIME
                    x = 0;//97块主板不支持此选项
                    // Three-digit field sent as zeros, since x is fixed at 0.
                    comm_send_data.buf[index++] = (byte)(48 + x / 100);
                    comm_send_data.buf[index++] = (byte)(48 + (x % 100) / 10);
                    comm_send_data.buf[index++] = (byte)(48 + x % 10);
                    comm_send_data.buf[index++] = 0x42;
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else if (comm_data_type == MyTag.COMM_DATA_WRITE_SHORT_KEY)
                {
                    // Writes one group of 36 short keys. The thread sends groups 0 to 6, so 252
                    // key slots are covered.
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][167] + frame_no.ToString();
                    frm_disp_state.UpdateCommState(str_tip);
                    comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_SHORT_KEY_TYPE;
                    comm_send_data.buf[index++] = (byte)0x21;
                    comm_send_data.buf[index++] = (byte)0x30;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_WRITE_SHORT_KEY_TYPE;
                    comm_send_data.buf[index++] = (byte)0x30;
                    // The group number is sent as one ASCII digit after '0', which fits because
                    // groups run from 0 to 6.
                    comm_send_data.buf[index++] = (byte)(0x30 + frame_no);
                    comm_send_data.buf[index++] = (byte)0x41;
                    // Group g takes key rows 36*g to 36*g+35: group 2 uses rows 72..107.
                    z = 36 * frame_no;
                    for (x = 0; x < 36; x++)
                    {
                        // Key slots beyond the grid's last row are sent as "0000".
                        if ((z + x) <= (frm_main.dataGridKey.Rows.Count - 1))
                        {
                            str_tip = (string)frm_main.dataGridKey.Rows[z + x].Cells[1].Value;
                        }
                        else
                        {
                            str_tip = "0";
                        }
                        // Each key is four characters, left-padded with '0'; a longer value is cut
                        // to its first four.
                        str_tip = str_tip.ToString().PadLeft(4, '0');
                        tempBuf = System.Text.Encoding.Default.GetBytes(str_tip);
                        comm_send_data.buf[index++] = tempBuf[0];//商品编号4个字节
                        comm_send_data.buf[index++] = tempBuf[1];
                        comm_send_data.buf[index++] = tempBuf[2];
                        comm_send_data.buf[index++] = tempBuf[3];
                    }
                    comm_send_data.buf[index++] = 0x42;
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else if (comm_data_type == MyTag.COMM_DATA_READ_SHORT_KEY)
                {
                    // Requests one group of 36 keys; ProcessReadShortKeyFrame decodes the reply
                    // when its group digits equal cur_frame_no.
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][164] + frame_no.ToString();
                    frm_disp_state.UpdateCommState(str_tip);
                    comm_wait_cmd = MyCommWaitCmd.CMD_READ_SHORTKEY_TYPE;
                    comm_send_data.buf[index++] = (byte)0x21;
                    comm_send_data.buf[index++] = (byte)0x30;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_READ_SHORTKEY_TYPE;
                    comm_send_data.buf[index++] = (byte)0x30;
                    comm_send_data.buf[index++] = (byte)(0x30 + frame_no);
                    comm_send_data.buf[index++] = (byte)0x41;
                    comm_send_data.buf[index++] = (byte)0x41;
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else if (comm_data_type == MyTag.COMM_DATA_WIPE_SALE_RECORD)
                {
                    // Sent on its own, or automatically after a complete sale read; the thread
                    // waits longer for this reply (800 ticks).
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][170];
                    frm_disp_state.UpdateCommState(str_tip);
                    comm_wait_cmd = MyCommWaitCmd.CMD_WIPE_SALE_RECORD;
                    comm_send_data.buf[index++] = 0x21;
                    comm_send_data.buf[index++] = 0x30;
                    comm_send_data.buf[index++] = MyCommWaitCmd.CMD_WIPE_SALE_RECORD;
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else if (comm_data_type == MyTag.COMM_DATA_READ_SALE_DATA)
                {
                    // Record 1 shows a start message; later records show their count so far as
                    // frame_no-1.
                    if (frame_no == 1)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][173];
                    }
                    else
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][175] + (frame_no - 1).ToString();
                    }
                    frm_disp_state.UpdateCommState(str_tip);
                    comm_wait_cmd = MyCommWaitCmd.CMD_ASK_SALE_SALE_DATA;
                    comm_send_data.buf[index++] = 0x21;
                    comm_send_data.buf[index++] = 0x30;
                    // The command byte is written as the literal 0x5D, while UsbDataProcess
                    // matches the reply against the sale and return command codes.
                    comm_send_data.buf[index++] = 0x5D;
                    // Five ASCII digits: record 12 becomes "00012", and the reply must echo the
                    // same number.
                    str_tip = frame_no.ToString().PadLeft(5, '0');
                    tempBuf = System.Text.Encoding.Default.GetBytes(str_tip);
                    for (x = 0; x < 5; x++)
                    {
                        comm_send_data.buf[index++] = tempBuf[x];
                    }
                    comm_send_data.buf[index++] = 0x41;
                    comm_send_data.buf[index++] = MyTag.TAG_CR;
                    comm_send_data.buf[index++] = MyTag.TAG_LF;
                    comm_send_data.buf[index++] = MyTag.TAG_ETX;
                    comm_send_data.len = index;
                }
                else if (comm_data_type == MyTag.COMM_DATA_UPDATE_QX_BOX_PRG)
                {
                    // Box program upload, first step: sends a short command, then resets the
                    // running checksum and byte count that the data frames add to.
                    if (comm_wait_cmd == 0)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][176];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_wait_cmd = MyCommWaitCmd.CMD_JUMP_UP_BOX_PRG;
                        comm_send_data.buf[index++] = 33;
                        comm_send_data.buf[index++] = 48;
                        comm_send_data.buf[index++] = MyCommWaitCmd.CMD_JUMP_UP_BOX_PRG;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.buf[index++] = MyTag.TAG_ETX;
                        comm_send_data.len = index;
                        // The reset happens here rather than in InitData, so the totals cover only
                        // the data frames of this upload.
                        ClassGloalVar.file_check_sum_val = 0;
                        unit_prg_file_len = 0;
                    }
                    else
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][153] + frame_no.ToString();
                        frm_disp_state.UpdateCommState(str_tip);
                        // Data frame n carries file bytes 16+1024n to 16+1024n+1023; the first 16
                        // file bytes are never sent. This full-frame test holds while the whole
                        // 1024-byte slice lies inside the file.
                        if ((1024 * (frame_no + 1)) <= (ClassGloalVar.file_data_len - 16))
                        {
                            // Binary header: 104, frame number low and high bytes, 104, then 0 and
                            // 4, the low and high bytes of the 1024-byte payload length (as in the
                            // font branch).
                            comm_send_data.buf[index++] = 104;
                            comm_send_data.buf[index++] = (byte)frame_no;
                            comm_send_data.buf[index++] = (byte)(frame_no >> 8);
                            comm_send_data.buf[index++] = 104;
                            comm_send_data.buf[index++] = 0;
                            comm_send_data.buf[index++] = 4;
                            for (x = 0; x < 1024; x++)
                            {
                                // Each payload byte is also added to the 32-bit file checksum and
                                // counted in unit_prg_file_len.
                                comm_send_data.buf[index++] = ClassGloalVar.file_data[16 + frame_no * 1024 + x];
                                ClassGloalVar.file_check_sum_val += ClassGloalVar.file_data[16 + frame_no * 1024 + x];
                                unit_prg_file_len++;
                            }
                            check_sum_index = index;
                            // The frame checksum is the 8-bit sum of every byte written so far,
                            // header included, placed before the closing 22.
                            comm_send_data.buf[index++] = Comm.CheckSum(comm_send_data.buf, (ushort)check_sum_index);
                            comm_send_data.buf[index++] = 22;
                            comm_send_data.len = index;
                        }
                        else
                        {
                            // Partial last frame: the slice starts inside the file but runs past
                            // its end. Example: with 2500 payload bytes, frame 2 needs 3072,
                            // overshoots by 572 (<1024), and carries 452 file bytes then 572
                            // padding bytes.
                            if (((1024 * (frame_no + 1)) - (ClassGloalVar.file_data_len - 16)) < 1024)
                            {
                                comm_send_data.buf[index++] = 104;
                                comm_send_data.buf[index++] = (byte)frame_no;
                                comm_send_data.buf[index++] = (byte)(frame_no >> 8);
                                comm_send_data.buf[index++] = 104;
                                comm_send_data.buf[index++] = 0;
                                comm_send_data.buf[index++] = 4;
                                for (x = 0; x < 1024; x++)
                                {
                                    // Bytes past the end of the file are filled with 0x1A, so
                                    // every data frame still carries 1024 bytes.
                                    if ((frame_no * 1024 + x) < ClassGloalVar.file_data_len - 16)
                                    {
                                        comm_send_data.buf[index++] = ClassGloalVar.file_data[16 + frame_no * 1024 + x];
                                    }
                                    else
                                    {
                                        comm_send_data.buf[index++] = 0x1A;
                                    }
                                    unit_prg_file_len++;
                                    // Padding bytes also go into the checksum and the byte count,
                                    // so the totals describe exactly what was sent (3072 bytes in
                                    // the example above).
                                    ClassGloalVar.file_check_sum_val += comm_send_data.buf[index - 1];
                                }
                                check_sum_index = index;
                                comm_send_data.buf[index++] = Comm.CheckSum(comm_send_data.buf, (ushort)check_sum_index);
                                comm_send_data.buf[index++] = 22;
                                comm_send_data.len = index;
                            }
                            else
                            {
                                // Closing frame, reached when the slice lies wholly past the file
                                // (frame 3 in the example). cur_frame_no becomes 0xFFFF, which the
                                // thread treats as the end of the upload once this frame is
                                // acknowledged.
                                cur_frame_no = 0xFFFF;
                                comm_send_data.buf[index++] = 104;
                                comm_send_data.buf[index++] = (byte)cur_frame_no;
                                comm_send_data.buf[index++] = (byte)(cur_frame_no >> 8);
                                comm_send_data.buf[index++] = 104;
                                // Length field 8, 0: this frame carries eight bytes, the checksum
                                // and the byte count.
                                comm_send_data.buf[index++] = 8;
                                comm_send_data.buf[index++] = 0;
                                // Both totals are sent little-endian, lowest byte first.
                                comm_send_data.buf[index++] = (byte)(ClassGloalVar.file_check_sum_val & 0xFF);
                                comm_send_data.buf[index++] = (byte)((ClassGloalVar.file_check_sum_val >> 8) & 0xFF);
                                comm_send_data.buf[index++] = (byte)((ClassGloalVar.file_check_sum_val >> 16) & 0xFF);
                                comm_send_data.buf[index++] = (byte)((ClassGloalVar.file_check_sum_val >> 24) & 0xFF);
                                comm_send_data.buf[index++] = (byte)((unit_prg_file_len) & 0xFF);
                                comm_send_data.buf[index++] = (byte)((unit_prg_file_len >> 8) & 0xFF);
                                comm_send_data.buf[index++] = (byte)((unit_prg_file_len >> 16) & 0xFF);
                                comm_send_data.buf[index++] = (byte)((unit_prg_file_len >> 24) & 0xFF);
                                check_sum_index = index;
                                // The frame checksum covers the header and the eight total bytes.
                                comm_send_data.buf[index++] = Comm.CheckSum(comm_send_data.buf, (ushort)check_sum_index);
                                comm_send_data.buf[index++] = 22;
                                comm_send_data.len = index;
                            }
                        }
                    }
                }
                else if (comm_data_type == MyTag.COMM_DATA_UPGRADE_FONT)
                {
                    // Font upload: same framing as the box program, but file bytes start at offset
                    // 0 and the last frame is sent short rather than padded.
                    int frame_length = 1024;
                    comm_wait_cmd = MyCommWaitCmd.CMD_UP_FONT_DATA_BASE;
                    str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][153] + frame_no.ToString() + "条字库信息";
                    frm_disp_state.UpdateCommState(str_tip);
                    // Full frame: frame n carries file bytes 1024n to 1024n+1023 while they all
                    // exist.
                    if ((frame_length * (frame_no + 1)) <= ClassGloalVar.file_data_len)
                    {
                        len = 1024;
                        comm_send_data.buf[index++] = 104;
                        comm_send_data.buf[index++] = (byte)frame_no;
                        comm_send_data.buf[index++] = (byte)(frame_no >> 8);
                        comm_send_data.buf[index++] = 104;
                        // The payload length 1024 goes out little-endian as 0, 4.
                        comm_send_data.buf[index++] = (byte)len;
                        comm_send_data.buf[index++] = (byte)(len >> 8);
                        for (x = 0; x < frame_length; x++)
                        {
                            // Every byte sent is added to the shared checksum, which InitData
                            // cleared for this job.
                            comm_send_data.buf[index++] = ClassGloalVar.file_data[frame_no * frame_length + x];
                            ClassGloalVar.file_check_sum_val += comm_send_data.buf[index - 1];
                        }
                        check_sum_index = index;
                        comm_send_data.buf[index++] = Comm.CheckSum(comm_send_data.buf, (ushort)check_sum_index);
                        comm_send_data.buf[index++] = 22;
                        comm_send_data.len = index;
                    }
                    else
                    {
                        // Short last frame. Example: with 2500 bytes, frame 2 overshoots by 572
                        // and carries the remaining 452 bytes.
                        if (((frame_length * (frame_no + 1)) - ClassGloalVar.file_data_len) < frame_length)
                        {
                            comm_send_data.buf[index++] = 104;
                            comm_send_data.buf[index++] = (byte)frame_no;
                            comm_send_data.buf[index++] = (byte)(frame_no >> 8);
                            comm_send_data.buf[index++] = 104;
                            // Placeholder length bytes; they are overwritten below once the real
                            // count is known.
                            comm_send_data.buf[index++] = (byte)len;
                            comm_send_data.buf[index++] = (byte)(len >> 8);
                            len = 0;
                            for (x = 0; x < frame_length; x++)
                            {
                                // The loop stops at the end of the file instead of padding.
                                if ((frame_no * frame_length + x) < ClassGloalVar.file_data_len)
                                {
                                    len++;
                                    comm_send_data.buf[index++] = ClassGloalVar.file_data[frame_no * frame_length + x];
                                }
                                else
                                {
                                    break;
                                }
                                ClassGloalVar.file_check_sum_val += comm_send_data.buf[index - 1];
                            }
                            // Patches the length field with the real count: 452 becomes 0xC4,
                            // 0x01.
                            comm_send_data.buf[4] = (byte)len;
                            comm_send_data.buf[5] = (byte)(len >> 8);
                            check_sum_index = index;
                            comm_send_data.buf[index++] = Comm.CheckSum(comm_send_data.buf, (ushort)check_sum_index);
                            comm_send_data.buf[index++] = 22;
                            comm_send_data.len = index;
                        }
                        else
                        {
                            // Closing frame once every byte has been sent. cur_frame_no becomes
                            // 0xFFFF, which the thread uses to finish once this frame is
                            // acknowledged.
                            cur_frame_no = 0xFFFF;
                            comm_send_data.buf[index++] = 104;
                            // Both frame-number bytes are 255. UsbDataProcess rebuilds
                            // buf[2]<<8|buf[1] from the reply, so a reply carrying 255,255 yields
                            // 0xFFFF and matches.
                            comm_send_data.buf[index++] = (byte)cur_frame_no;
                            comm_send_data.buf[index++] = (byte)(cur_frame_no);
                            comm_send_data.buf[index++] = 104;
                            // Length field 4, 0: the frame carries the four checksum bytes, sent
                            // little-endian below.
                            comm_send_data.buf[index++] = 0x04;
                            comm_send_data.buf[index++] = 0;
                            comm_send_data.buf[index++] = (byte)(ClassGloalVar.file_check_sum_val & 0xFF);
                            comm_send_data.buf[index++] = (byte)((ClassGloalVar.file_check_sum_val >> 8) & 0xFF);
                            comm_send_data.buf[index++] = (byte)((ClassGloalVar.file_check_sum_val >> 16) & 0xFF);
                            comm_send_data.buf[index++] = (byte)((ClassGloalVar.file_check_sum_val >> 24) & 0xFF);
                            check_sum_index = index;
                            comm_send_data.buf[index++] = Comm.CheckSum(comm_send_data.buf, (ushort)check_sum_index);
                            comm_send_data.buf[index++] = 22;
                            comm_send_data.len = index;
                        }
                    }
                }
                else if (comm_data_type == MyTag.COMM_DATA_UPDATE_PRG)
                {
                    // Main program upload. Sub-step 0 sends a short text command,
                    // CMD_FIND_BOOT_VER sends the binary query, and CMD_UP_PRG sends a header
                    // frame (frame 0) followed by 1024-byte data frames.
                    if (comm_wait_cmd == 0)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][176] + "1";
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_send_data.buf[index++] = 33;
                        comm_send_data.buf[index++] = 48;
                        // The command byte is written as the literal 0x5E; the thread does not
                        // wait for a reply to this frame but moves on to the query after loading
                        // the file.
                        comm_send_data.buf[index++] = 0x5E;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.buf[index++] = MyTag.TAG_ETX;
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_FIND_BOOT_VER)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][176] + "2";
                        frm_disp_state.UpdateCommState(str_tip);
                        // Same binary query as the device search. The factory and hardware ids in
                        // the reply are checked against the first two file bytes before any data
                        // is sent.
                        comm_send_data.buf[index++] = 104;
                        comm_send_data.buf[index++] = 0;
                        comm_send_data.buf[index++] = 255;
                        comm_send_data.buf[index++] = 104;
                        comm_send_data.buf[index++] = 0;
                        comm_send_data.buf[index++] = 0;
                        comm_send_data.buf[index++] = 0;
                        comm_send_data.buf[index++] = 0;
                        comm_send_data.buf[index++] = 22;
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_UP_PRG)
                    {
                        // Frame count rounded up: 2500 bytes gives 2 full frames plus 1, so 3.
                        len = ClassGloalVar.file_data_len / 1024;
                        if ((ClassGloalVar.file_data_len % 1024) != 0)
                        {
                            len += 1;
                        }
                        // Progress percent: frame 1 of 3 gives 33.
                        len = (frame_no * 100) / len;
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][177] + len.ToString() + "%";
                        frm_disp_state.UpdateCommState(str_tip);
                        // Frame 0 is a header frame: 104,0,0,104, the file name bytes, a 0 byte,
                        // the decimal file length, then zeros up to byte 132, the checksum and 22.
                        if (frame_no == 0)
                        {
                            comm_send_data.buf[index++] = 104;
                            comm_send_data.buf[index++] = 0;
                            comm_send_data.buf[index++] = 0;
                            comm_send_data.buf[index++] = 104;
                            // Only the file name without its directory is sent, encoded with the
                            // system default code page.
                            str_tip = Path.GetFileName(ClassGloalVar.update_prg_file_name); //文件名
                            tempBuf = System.Text.Encoding.Default.GetBytes(str_tip);
                            len = tempBuf.Length;//按字节数, 汉字文件名不截断
                            for (x = 0; x < len; x++)
                            {
                                comm_send_data.buf[index++] = tempBuf[x];
                            }
                            // A 0 byte separates the name from the length digits.
                            comm_send_data.buf[index++] = 0;
                            // The length is sent as decimal text: 2500 becomes the bytes
                            // '2','5','0','0'.
                            str_tip = ClassGloalVar.file_data_len.ToString(); //数据个数
                            tempBuf = System.Text.Encoding.Default.GetBytes(str_tip);
                            for (x = 0; x < tempBuf.Length; x++)
                            {
                                comm_send_data.buf[index++] = tempBuf[x];
                            }
                            // Pads the header so its fields end at byte 132, four header bytes
                            // plus 128; a longer name and length are not cut.
                            while (index < 128 + 4)
                            {
                                comm_send_data.buf[index++] = 0;
                            }
                            check_sum_index = index;
                            // The checksum covers the whole padded header.
                            comm_send_data.buf[index++] = Comm.CheckSum(comm_send_data.buf, (ushort)check_sum_index);
                            comm_send_data.buf[index++] = 22;
                            comm_send_data.len = index;
                        }
                        else
                        {
                            // Data frame n≥1 carries file bytes 16+1024(n-1) onward, so data frame
                            // 1 starts at file offset 16, as in the box upload.
                            if ((1024 * (frame_no)) <= (ClassGloalVar.file_data_len - 16))
                            {
                                comm_send_data.buf[index++] = 104;
                                // The frame number fills both bytes as one byte value, and
                                // UsbDataProcess accepts only replies whose bytes 1 and 2 are
                                // equal and match cur_frame_no.
                                comm_send_data.buf[index++] = (byte)frame_no;
                                comm_send_data.buf[index++] = (byte)frame_no;
                                comm_send_data.buf[index++] = 104;
                                for (x = 0; x < 1024; x++)
                                {
                                    // Every byte sent is added to the shared checksum, which
                                    // InitData cleared for this job.
                                    comm_send_data.buf[index++] = ClassGloalVar.file_data[16 + (frame_no - 1) * 1024 + x];
                                    ClassGloalVar.file_check_sum_val += comm_send_data.buf[index - 1];
                                }
                                check_sum_index = index;
                                comm_send_data.buf[index++] = Comm.CheckSum(comm_send_data.buf, (ushort)check_sum_index);
                                comm_send_data.buf[index++] = 22;
                                comm_send_data.len = index;
                            }
                            else
                            {
                                // Partial last data frame: file bytes up to the end, then 0x1A
                                // padding to 1024 bytes. With 2500 payload bytes this is frame 3,
                                // carrying 452 file bytes.
                                if (((1024 * (frame_no)) - (ClassGloalVar.file_data_len - 16)) < 1024)
                                {
                                    comm_send_data.buf[index++] = 104;
                                    comm_send_data.buf[index++] = (byte)frame_no;
                                    comm_send_data.buf[index++] = (byte)frame_no;
                                    comm_send_data.buf[index++] = 104;
                                    for (x = 0; x < 1024; x++)
                                    {
                                        if (((frame_no - 1) * 1024 + x) < ClassGloalVar.file_data_len - 16)
                                        {
                                            comm_send_data.buf[index++] = ClassGloalVar.file_data[16 + (frame_no - 1) * 1024 + x];
                                        }
                                        else
                                        {
                                            comm_send_data.buf[index++] = 0x1A;
                                        }
                                        ClassGloalVar.file_check_sum_val += comm_send_data.buf[index - 1];
                                    }
                                    check_sum_index = index;
                                    comm_send_data.buf[index++] = Comm.CheckSum(comm_send_data.buf, (ushort)check_sum_index);
                                    comm_send_data.buf[index++] = 22;
                                    comm_send_data.len = index;
                                }
                                else
                                {
                                    // Closing frame once the slice lies wholly past the file;
                                    // cur_frame_no becomes 0xFF, which the thread uses to finish
                                    // once this frame is acknowledged.
                                    cur_frame_no = 0xFF;
                                    comm_send_data.buf[index++] = 104;
                                    comm_send_data.buf[index++] = (byte)cur_frame_no;
                                    comm_send_data.buf[index++] = (byte)(cur_frame_no);
                                    comm_send_data.buf[index++] = 104;
                                    // The 32-bit checksum goes out little-endian; this frame has
                                    // no checksum byte before the closing 22.
                                    comm_send_data.buf[index++] = (byte)(ClassGloalVar.file_check_sum_val & 0xFF);
                                    comm_send_data.buf[index++] = (byte)((ClassGloalVar.file_check_sum_val >> 8) & 0xFF);
                                    comm_send_data.buf[index++] = (byte)((ClassGloalVar.file_check_sum_val >> 16) & 0xFF);
                                    comm_send_data.buf[index++] = (byte)((ClassGloalVar.file_check_sum_val >> 24) & 0xFF);
                                    comm_send_data.buf[index++] = 22;
                                    comm_send_data.len = index;
                                }
                            }
                        }
                    }
                }
                else if (comm_data_type == MyTag.COMM_DATA_WRITE_PAPER)
                {
                    // Paper setup download, first step: nine font indexes, each sent as '0'
                    // followed by one digit. Grid rows 1 to 8 are sent first and row 0 last.
                    if (comm_wait_cmd == 0)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][178];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_PAPER_PARA_TYPE;
                        len = ClassGloalVar.MakeSaveLabInfoData(tempBuf);
                        index = 0;
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = MyCommWaitCmd.CMD_WRITE_PAPER_PARA_TYPE;
                        // Each row's displayed font text is matched against the option texts of
                        // the current language; unknown text is sent as index 0.
                        for (x = 1; x < 9; x++)
                        {
                            str_tip = frm_main.dataGridPaper.Rows[x].Cells[0].Value.ToString();
                            y = FindStrGroupIndex(ClassGloalVar.paper_font_group[ClassGloalVar.language_mode], str_tip);
                            if (y == -1)
                            {
                                y = 0;
                            }
                            comm_send_data.buf[index++] = 0x30;
                            comm_send_data.buf[index++] = (byte)(48 + y);
                        }
                        // Row 0 is deliberately sent after rows 1 to 8.
                        str_tip = frm_main.dataGridPaper.Rows[0].Cells[0].Value.ToString();
                        y = FindStrGroupIndex(ClassGloalVar.paper_font_group[ClassGloalVar.language_mode], str_tip);
                        if (y == -1)
                        {
                            y = 0;
                        }
                        // One digit per font, so indexes must stay below 10 to remain ASCII
                        // digits.
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = (byte)(48 + y);
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.buf[index++] = MyTag.TAG_ETX;
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][179];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = MyCommWaitCmd.CMD_WRITE_TXT_TYPE;
                        comm_send_data.buf[index++] = (byte)(cur_frame_no / 10 + 0x30);
                        comm_send_data.buf[index++] = (byte)(cur_frame_no % 10 + 0x30);
                        comm_send_data.buf[index++] = 0x41;//'A'
                        // Text from grid row 0, column 1, encoded like a label row: up to 30
                        // characters turned into code pairs, two digits per code.
                        str_tip = (string)frm_main.dataGridPaper.Rows[0].Cells[1].Value;
                        if (str_tip == "")
                        {
                            str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][157];
                        }
                        len = str_tip.Length;
                        if (len > 30)
                        {
                            str_tip = str_tip.Substring(0, 30);
                        }

                        tempBuf = System.Text.Encoding.Default.GetBytes(str_tip);

                        len = HalfToFull(tempBuf, src_dst);
                        if (len > 60) len = 60;
                        for (x = 0; x < len; x++)
                        {
                            comm_send_data.buf[index++] = (byte)(src_dst[x] / 10 + 0x30);
                            comm_send_data.buf[index++] = (byte)(src_dst[x] % 10 + 0x30);
                        }

                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x42;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE)
                    {
                        // Paper text frames 1 to 9: frame n sends grid row n-1, column 1, as code
                        // pairs.
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][153] + frame_no.ToString() + "条文本";
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE;
                        comm_send_data.buf[index++] = (byte)(cur_frame_no / 10 + 0x30);
                        comm_send_data.buf[index++] = (byte)(cur_frame_no % 10 + 0x30);
                        comm_send_data.buf[index++] = 0x41;//'A'
                        // cur_frame_no starts at 1 for this step, so frame 1 reads grid row 0.
                        str_tip = (string)frm_main.dataGridPaper.Rows[cur_frame_no - 1].Cells[1].Value;
                        if (str_tip == "")
                        {
                            str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][157];
                        }
                        len = str_tip.Length;
                        if (len > 30)
                        {
                            str_tip = str_tip.Substring(0, 30);
                        }

                        tempBuf = System.Text.Encoding.Default.GetBytes(str_tip);

                        len = HalfToFull(tempBuf, src_dst);
                        if (len > 60) len = 60;
                        for (x = 0; x < len; x++)
                        {
                            comm_send_data.buf[index++] = (byte)(src_dst[x] / 10 + 0x30);
                            comm_send_data.buf[index++] = (byte)(src_dst[x] % 10 + 0x30);
                        }

                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = 0x42;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.len = index;
                    }
                }
                else if (comm_data_type == MyTag.COMM_DATA_READ_PAPER)
                {
                    // Paper setup upload: first the font parameters, then text frames 1 to 9
                    // parsed by ProcessReadPaperStrFrame.
                    if (comm_wait_cmd == 0)
                    {
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][250];
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_wait_cmd = MyCommWaitCmd.CMD_READ_PAPER_PARA_TYPE;
                        index = 0;
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        // The request reuses comm_wait_cmd as its command byte;
                        // ProcessReadPaperparaFrame decodes the reply.
                        comm_send_data.buf[index++] = comm_wait_cmd;
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.buf[index++] = MyTag.TAG_ETX;
                        comm_send_data.len = index;
                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SPECIAL_TYPE)
                    {
                        // Requests paper text n; the reply's two-digit number must equal
                        // cur_frame_no.
                        str_tip = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][154] + frame_no.ToString() + "条信息";
                        frm_disp_state.UpdateCommState(str_tip);
                        comm_send_data.buf[index++] = 0x21;
                        comm_send_data.buf[index++] = 0x30;
                        comm_send_data.buf[index++] = MyCommWaitCmd.CMD_READ_SPECIAL_TYPE;
                        comm_send_data.buf[index++] = (byte)(cur_frame_no / 10 + 0x30);
                        comm_send_data.buf[index++] = (byte)(cur_frame_no % 10 + 0x30);
                        comm_send_data.buf[index++] = MyTag.TAG_CR;
                        comm_send_data.buf[index++] = MyTag.TAG_LF;
                        comm_send_data.len = index;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the bytes waiting in the shared ring into comm_rec_data, appending after the bytes
        /// already held.
        /// </summary>
        private void RecUsbData()
        {
            byte rec_len;

            // The index difference is cast to byte, so it is taken modulo 256.
            rec_len = (byte)(comm_rec_buf.data_head - comm_rec_buf.data_tail);
            if (rec_len > 0)
            {
                // Copies only if the new bytes fit with room to spare in the 512-byte buffer;
                // otherwise they stay in the ring until UsbDataProcess frees space.
                if ((512 - comm_rec_data.len) > rec_len)
                {
                    rec_len = procure_usb_data(comm_rec_data.buf, comm_rec_data.len, rec_len);//接收到外部数据指针到缓存
                    comm_rec_data.len += rec_len;
                }
            }
        }
        /// <summary>
        /// Copies len bytes from the ring starting at data_tail, advancing data_tail past each
        /// byte, and returns the number copied.
        /// </summary>
        private byte procure_usb_data(byte[] data_buf, int data_buf_index, byte len)//由USB接收队列读取数据
        {
            byte i;

            for (i = 0; i < len; i++)
            {
                // The copy starts at data_buf_index, so existing bytes in the linear buffer are
                // kept.
                data_buf[data_buf_index + i] = comm_rec_buf.data_buf[comm_rec_buf.data_tail++];
            }
            return i;
        }
        /// <summary>
        /// 8-bit additive checksum of the first len bytes, wrapping modulo 256. Example:
        /// {104,1,0,104} sums to 209; {200,100} gives 300-256=44.
        /// </summary>
        public static byte CheckSum(byte[] source, ushort len)
        {
            byte sum;
            ushort i;

            sum = 0;
            for (i = 0; i < len; i++)
            {
                sum += source[i];//sum
            }
            return sum;
        }
        /// <summary>
        /// Zeroes the first length bytes; the length counter is left to the caller.
        /// </summary>
        public static void PopAllByte(byte[] data_buf, int length)
        {
            for (int i = 0; i < length; i++)
            {
                data_buf[i] = 0;
            }
        }
        /// <summary>
        /// Shifts the buffer left by one byte, discarding byte 0. The last byte is not cleared, and
        /// the caller decrements its own length.
        /// </summary>
        public static void pop_one_byte(byte[] data_buf, int length)
        {
            for (int i = 0; i < length - 1; i++)
            {
                data_buf[i] = data_buf[i + 1];
            }
        }
        /// <summary>
        /// Shifts the buffer left by pop_len bytes; the counters are bytes, so length must stay
        /// below 256.
        /// </summary>
        private void PopNByte(byte[] data_buf, byte length, byte pop_len)
        {
            for (byte i = 0; i < length - pop_len; i++)
            {
                data_buf[i] = data_buf[i + pop_len];
            }
        }
        /// <summary>
        /// Parses exponent-form numbers. Only strings containing a lowercase 'e' are parsed; any
        /// other string yields 0. The result is truncated toward zero to an integer.
        /// </summary>
        private decimal ChangeDataToD(string strData)
        {
            try
            {
                double dbAmt = 0;
                if (strData.Contains("e"))
                {
                    dbAmt = Convert.ToDouble(double.Parse(strData.ToString(), System.Globalization.NumberStyles.Any));
                }

                // The double is cast to int before widening to decimal, so 1.9e1 gives 19.
                return (int)dbAmt;
            }
            catch (Exception Err)
            {
                MessageBox.Show(Err.ToString());
                return (decimal)0;
            }
        }
        /// <summary>
        /// Converts one imported table row into the nine strings the PLU grid expects, with row
        /// number index. Column 3 is reformatted with two decimals, and the other columns are
        /// copied as text.
        /// </summary>
        private bool SetupImportPlu(int index, DataRow dt_row_val)
        {
            float temp;
            string[] sz = new string[9];
            sz[0] = index.ToString();
            sz[1] = dt_row_val[1].ToString();
            sz[2] = dt_row_val[2].ToString();
            // Column 3 must be numeric text; "12.5" is stored as "12.50".
            temp = (float)Convert.ToDouble(dt_row_val[3].ToString());
            string tempStr = string.Format("{0:0.00}", temp);
            sz[3] = tempStr;
            sz[4] = dt_row_val[4].ToString();
            sz[5] = dt_row_val[5].ToString();
            sz[6] = dt_row_val[6].ToString();
            sz[7] = dt_row_val[7].ToString();
            sz[8] = dt_row_val[8].ToString();

            // The last argument tells the grid where the row falls: 1 for the first row, 2 for the
            // last, 0 otherwise. A single-row table counts as first only.
            if (index == 1)
            {
                frm_main.UPdateGridPlu(sz, 0, index, 1);
            }
            else if (index == dt_plu.Rows.Count)
            {
                frm_main.UPdateGridPlu(sz, 0, index, 2);
            }
            else
            {
                frm_main.UPdateGridPlu(sz, 0, index, 0);
            }
            return true;
        }
        /// <summary>
        /// Builds a generated PLU row for the given number: name string 180 plus the number, shelf
        /// life 10, custom value 0, a fixed barcode, type 1, and the first pricing mode.
        /// </summary>
        private void SetupMakePlu(int index)
        {
            float temp;
            string tempStr;
            string[] sz = new string[9];
            sz[0] = index.ToString();
            sz[1] = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][180] + index.ToString();
            // The sale field is the number padded to 7 digits: 7 becomes "0000007".
            sz[2] = index.ToString().PadLeft(7, '0');
            temp = index;
            tempStr = string.Format("{0:0.00}", temp);
            sz[3] = tempStr;
            sz[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][0];
            sz[5] = 10.ToString();
            sz[6] = 0.ToString();
            sz[7] = "1234567890005";
            sz[8] = "1";
            // Same first, last and middle flag scheme as the import, with plu_num as the last row.
            if (index == 1)
            {
                frm_main.UPdateGridPlu(sz, 0, index, 1);
            }
            else if (index == plu_num)
            {
                frm_main.UPdateGridPlu(sz, 0, index, 2);
            }
            else
            {
                frm_main.UPdateGridPlu(sz, 0, index, 0);
            }
        }
        /// <summary>
        /// Decodes the code-set parameter reply: two ASCII digits at bytes 2 and 3.
        /// </summary>
        private void ProcessReadLabParaFrame(byte[] pFrame)
        {
            int var_tmp = 0, index = 0;
            index = 2;
            // Example: bytes '0','4' give 4.
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            // Direction 1 reverses the conversion applied when the value was written.
            var_tmp = ClassGloalVar.CodeIndexTurn(var_tmp, 1);
            // Values 10 and above are ignored, so the combo box is not set to a nonexistent
            // option.
            if (var_tmp < 10)
            {
                frm_main.UPdateCboCodeSetIndex(var_tmp);
            }
        }
        /// <summary>
        /// Decodes a paper text reply. The row number is at bytes 2 and 3, and the text follows
        /// from byte 5 as two-digit codes that end at a 'B' byte (66). FullToHalf then turns the
        /// codes into text.
        /// </summary>
        private void ProcessReadPaperStrFrame(byte[] pFrame)
        {
            int var_tmp = 0, index = 0, loc = 0;
            byte szlen;
            string temp;
            byte[] src_loc = new byte[0x100];
            byte[] dst_loc = new byte[0x100];

            // Row numbers above 16 are ignored by this parser.
            var_tmp = (pFrame[2] - 0x30) * 10 + (pFrame[3] - 0x30);
            loc = 5;
            index = 0;
            if (var_tmp <= 16)
            {
                // The scan stops at the 'B' byte or at byte 133, so at most 64 codes are read.
                for (; loc < 128 + 5; loc += 2)
                {
                    if (pFrame[loc] == 66) break;
                    // Example: digits '3','3' give the code 33, which FullToHalf pairs with the
                    // code before it.
                    src_loc[index++] = (byte)((pFrame[loc] - 0x30) * 10 + (pFrame[loc + 1] - 0x30));
                }
                temp = "";
                // The 0 terminator is what stops FullToHalf after the last pair.
                src_loc[index] = 0;
                // When the first two codes are 0 the row is treated as empty, and an empty string
                // is stored.
                if (src_loc[0] != 0 || src_loc[1] != 0)
                {
                    szlen = Comm.FullToHalf(src_loc, dst_loc);
                    temp = System.Text.Encoding.Default.GetString(dst_loc, 0, szlen);
                }
                // The grid is updated even for an empty row, so the device's empty text replaces
                // what was shown.
                frm_main.UpdateGridPaperStr(var_tmp, temp);
            }
        }
        /// <summary>
        /// Decodes the nine two-digit font indexes from byte 2 onward and passes them to the paper
        /// grid in the order received.
        /// </summary>
        private void ProcessReadPaperparaFrame(byte[] pFrame)
        {
            int var_tmp = 0;
            byte[] temp = new byte[9];
            var_tmp = 2;
            for (int x = 0; x < 9; x++)
            {
                // Each value is tens*10+units: '0','3' gives 3.
                temp[x] = (byte)((pFrame[var_tmp++] - 0x30) * 10 + (pFrame[var_tmp++] - 0x30));
            }
            frm_main.UPdateGridPaperPara(temp);
        }
        /// <summary>
        /// Decodes the system parameter reply at fixed offsets. Each field is two ASCII digits,
        /// some pairs are skipped, and a value is applied only when it is a valid index for its
        /// combo box.
        /// </summary>
        private void ProcessReadSysParaFrame(byte[] pFrame)
        {
            int var_tmp, index;
            index = 2;
            // Bytes 2 and 3 hold the device address, stored globally and shown in the address text
            // box.
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            ClassGloalVar.cur_usb_dev_addr = var_tmp.ToString();
            frm_main.UPdateTextModifyAddr(ClassGloalVar.cur_usb_dev_addr);
            // Skips two bytes before the lock field at bytes 6 and 7.
            index += 2;
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            if (var_tmp < 4)//4
            {
                frm_main.UPdateCboLockPriceIndex(var_tmp);
            }
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            if (var_tmp < 2) //2
            {
                frm_main.UPdateCboWipeZeroIndex(var_tmp);
            }
            // The code-set field at bytes 10 and 11 is read only to advance the index; its value
            // is not applied here.
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            index += 2;
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            if (var_tmp < 5)//5
            {
                frm_main.UPdateCboSetFenIndex(var_tmp);
            }
            index += 2;
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            if (var_tmp < 6)//6
            {
                frm_main.UPdateCboWeightUnitIndex(var_tmp);
            }
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            if (var_tmp < 6)//6
            {
                frm_main.UPdateCboPriceUnitIndex(var_tmp);
            }
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            if (var_tmp < 2)//2
            {
                frm_main.UPdateCboMbDriveIndex(var_tmp);
            }
            index += 2;
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            if (var_tmp < 2)//2
            {
                frm_main.UPdateCboPrintClrIndex(var_tmp);
            }
            index += 2;
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            if (var_tmp < 2)//2
            {
                frm_main.UPdateCboSetLiIndex(var_tmp);
            }
            index += 4;
            // Six digits at bytes 36 to 41 form the wipe range in hundredths: "000150" gives 150,
            // then 1.50.
            var_tmp = (pFrame[index++] - 0x30) * 100000 + (pFrame[index++] - 0x30) * 10000 + (pFrame[index++] - 0x30) * 1000 + (pFrame[index++] - 0x30) * 100 + (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            float f_temp = var_tmp;
            f_temp /= 100.0f;
            string str = string.Format("{0:0.00}", f_temp);
            frm_main.UPdateTextWipeRange(str);
            /////备份单价
            var_tmp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            if (var_tmp < 2)//2
            {
                frm_main.UPdateCboDoubleKeyPrintIndex(var_tmp);
            }
        }
        /// <summary>
        /// Decodes a label text reply into grid row number+24. Rows up to 16 hold two-digit codes
        /// decoded by FullToHalf; higher rows hold raw bytes as three digits each. Both scans start
        /// at byte 5 and end at 'B' (0x42).
        /// </summary>
        private void ProcessReadLabTxtFrame(byte[] pFrame)
        {
            int tmp = 0, src_index = 0, dst_index = 0;
            byte src_dst_len;
            String str;
            byte[] src_dst = new byte[256];
            byte[] dst = new byte[256];
            tmp = (pFrame[2] - 0x30) * 10 + (pFrame[3] - 0x30);
            src_index = 5;
            dst_index = 0;
            // Matches the split used when the rows are written: code pairs for rows 1 to 16, raw
            // bytes above.
            if (tmp <= 16)//////////正文内容
            {
                for (; src_index < 128 + 5; src_index += 2)
                {
                    // The scan also stops at byte 133, so at most 64 codes are read.
                    if (pFrame[src_index] == (byte)0x42) break;
                    src_dst[dst_index++] = (byte)((pFrame[src_index] - 0x30) * 10 + (pFrame[src_index + 1] - 0x30));
                }
                str = "";
                src_dst[dst_index] = (byte)'\0';
                // When the first two codes are 0 the row is treated as empty and FullToHalf is not
                // called.
                if (src_dst[0] != 0 || src_dst[1] != 0)//空行不转换
                {
                    src_dst_len = Comm.FullToHalf(src_dst, dst);
                    str = System.Text.Encoding.Default.GetString(dst, 0, src_dst_len);
                }
                // Row number+24 is the same grid row the download reads from.
                frm_main.UPdateGridLab(str, tmp + 24);
            }
            else
            {
                // Three digits per byte: '1','9','6' give 196. At most 43 bytes fit before byte
                // 133.
                for (; src_index < 128 + 5; src_index += 3)
                {
                    if (pFrame[src_index] == 0x42) break;
                    src_dst[dst_index++] = (byte)((pFrame[src_index] - 0x30) * 100 + (pFrame[src_index + 1] - 0x30) * 10 + (pFrame[src_index + 2] - 0x30));
                }
                str = "";
                src_dst[dst_index] = (byte)'\0';
                // The raw bytes are decoded with the system default code page, matching how they
                // were encoded.
                str = System.Text.Encoding.Default.GetString(src_dst, 0, dst_index);
                frm_main.UPdateGridLab(str, tmp + 24);
            }
        }
        /// <summary>
        /// Decodes the address-search reply: a three-digit address, then the three-digit factory
        /// and hardware ids, two version bytes and a four-byte box version.
        /// </summary>
        private void ProcessReadAddrFrame(byte[] pFrame)
        {
            int tmp = 0;

            // Clears the global auto-update cancel flag whenever a device answers the search.
            ClassGloalVar.auto_update_cancel_flag = false;
            // Example: '0','1','2' give address 12.
            tmp = (pFrame[2] - 0x30) * 100 + (pFrame[3] - 0x30) * 10 + (pFrame[4] - 0x30);
            frm_main.UpdateLblDispAddr(tmp.ToString());
            ClassGloalVar.cur_usb_dev_addr = tmp.ToString();

            int index = 5;
            int temp;
            // Three digits each; the byte cast keeps only values up to 255.
            ClassGloalVar.factory_id = (byte)((pFrame[index++] - 0x30) * 100 + (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30));
            ClassGloalVar.hard_soft_id = (byte)((pFrame[index++] - 0x30) * 100 + (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30));
            // The two version bytes are stored raw, without digit decoding.
            ClassGloalVar.small_ver_1 = pFrame[index++];
            ClassGloalVar.small_ver_2 = pFrame[index++];
            temp = ClassGloalVar.small_ver_1 << 8 | ClassGloalVar.small_ver_2;
            // The pair 'a','0' is stored as two zero bytes instead.
            if (temp == ('a' << 8 | '0'))
            {
                ClassGloalVar.small_ver_1 = 0x00;
                ClassGloalVar.small_ver_2 = 0x00;
            }
            // The four bytes are combined most significant first.
            ClassGloalVar.box_ver = (pFrame[index++] << 24) | (pFrame[index++] << 16) | (pFrame[index++] << 8) | pFrame[index++];
        }
        /// <summary>
        /// Decodes one short-key group: the group number at bytes 2 and 3, then 36 four-digit PLU
        /// numbers from byte 5, passed to the key grid with the group number.
        /// </summary>
        private void ProcessReadShortKeyFrame(byte[] pFrame)
        {
            int tmp = 0, index = 0, var_tmp = 0;
            int[] read_shortkey_buf = new int[36];
            tmp = (pFrame[2] - 0x30) * 10 + (pFrame[3] - 0x30);
            index = 5;
            for (var_tmp = 0; var_tmp < 36; var_tmp++)
            {
                // Example: '0','1','2','3' give 123.
                read_shortkey_buf[var_tmp] = (pFrame[index++] - 0x30) * 1000 + (pFrame[index++] - 0x30) * 100 + (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            }
            frm_main.UpdateDataGridKey(read_shortkey_buf, tmp);
        }
        /// <summary>
        /// Decodes a PLU reply into the nine grid strings and updates row cur_frame_no. Fields are
        /// read at fixed byte offsets: the name as two-digit codes from byte 81, the prices, mode,
        /// shelf life, type, barcode and custom value from bytes 7 to 51.
        /// </summary>
        private void ProcessReadPluFrame(byte[] pFrame)
        {
            float temp;
            byte[] src_loc = new byte[0x80];
            byte[] dst_loc = new byte[0x80];
            int var = 0, index = 0, loc = 0, szlen = 0, var_temp;
            string str;
            string[] sz = new string[9];
            str = "";
            index = 7;
            for (var = 0; var < 5; var++)
            {
                str = str + pFrame[index++];
            }
            if (str == "noplu")
            {
                return;
            }
            // Columns 2 to 7 get placeholder text first; the fields below overwrite all of them
            // except column 4, which keeps it when byte 20 is not '0', '1' or '2'.
            for (var = 2; var < 8; var++)
            {
                sz[var] = "test" + cur_frame_no.ToString();
            }
            sz[0] = cur_frame_no.ToString();
            // The name scan runs from byte 81 to the 'C' byte (67) written after the name, or to
            // byte 128.
            loc = 81;
            index = 0;
            for (; loc <= 128; loc += 2)
            {
                if (pFrame[loc] == 67) break;
                src_loc[index++] = (byte)((pFrame[loc] - 0x30) * 10 + (pFrame[loc + 1] - 0x30));
            }
            str = "";
            src_loc[index] = 0;
            // src_loc was zero-terminated above, so FullToHalf stops after the last pair.
            szlen = Comm.FullToHalf(src_loc, dst_loc);
            str = Encoding.Default.GetString(dst_loc, 0, szlen);
            sz[1] = str;
            str = "";
            // Sale price: each of bytes 7 to 13 contributes its digit value, giving seven digits
            // such as "0000150".
            index = 7;
            for (var = 0; var < 7; var++)
            {
                str = str + (pFrame[index++] - 0x30).ToString();
            }
            sz[2] = str;
            str = "";
            // Unit price: six digits at bytes 14 to 19 in hundredths: "001250" gives 12.50.
            index = 14;
            for (var = 0; var < 6; var++)
            {
                str = str + (pFrame[index++] - 0x30).ToString();
            }
            temp = (float)Convert.ToDouble(str);
            temp /= 100.0f;
            str = string.Format("{0:0.00}", temp);
            sz[3] = str;
            // Byte 20 selects the pricing mode text '0', '1' or '2', in the same order used when
            // downloading.
            if (pFrame[20] == 48)
            {
                sz[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][0];
            }
            else if (pFrame[20] == 49)
            {
                sz[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][1];
            }
            else if (pFrame[20] == 50)
            {
                sz[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][2];
            }
            // Shelf life: three digits at bytes 27 to 29.
            index = 27;
            var_temp = (pFrame[index++] - 0x30) * 100 + (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            sz[5] = var_temp.ToString();
            // Type: two digits at bytes 30 and 31, stored in column 8.
            var_temp = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
            sz[8] = var_temp.ToString();
            // Barcode: 13 digits at bytes 34 to 46; the custom value follows as 5 digits at bytes
            // 47 to 51 in thousandths, so "01500" gives 1.500.
            index = 34;
            str = "";
            for (var = 0; var < 13; var++)
            {
                str = str + (pFrame[index++] - 0x30).ToString();
            }
            sz[7] = str;
            str = "";
            for (var = 0; var < 5; var++)
            {
                str = str + (pFrame[index++] - 0x30).ToString();
            }
            temp = (float)Convert.ToDouble(str);
            temp /= 1000.0f;
            str = string.Format("{0:0.000}", temp);
            sz[6] = str;

            // Same grid mode flags as the import: 1 for the first PLU, 2 when cur_frame_no reaches
            // plu_num, 0 otherwise.
            if (cur_frame_no == 1)
            {
                frm_main.UPdateGridPlu(sz, 0, cur_frame_no, 1);
            }
            else if (cur_frame_no == plu_num)
            {
                frm_main.UPdateGridPlu(sz, 0, cur_frame_no, 2);
            }
            else
            {
                frm_main.UPdateGridPlu(sz, 0, cur_frame_no, 0);
            }
        }
        /// <summary>
        /// Decodes one sale record reply into 11 grid strings, or recognises the end-of-records
        /// marker. Fields sit at fixed offsets as ASCII digits: the record number, date and time,
        /// PLU number, weight, amount, several scaled values and the device address.
        /// </summary>
        private void ProcessAskSaleFrame(byte[] pFrame)
        {
            byte index = 0;
            int tmp = 0, temp_ff = 0, maxno = 1, rr = 100, pluno = 0, plu_type = 0, var_tmp;
            float fe;
            string str;
            string[] sz = new string[11];
            // When bytes 7 and 8 are 'a','c', no more records follow: the finish flag is raised
            // and a dummy row is sent with mode 2.
            if (pFrame[7] == 0x61 && pFrame[8] == 0x63)
            {
                for (var_tmp = 0; var_tmp < 11; var_tmp++)
                {
                    sz[var_tmp] = var_tmp.ToString();
                }
                // UsbCommThread checks this flag after the ack and switches the job to wiping the
                // sale records.
                ClassGloalVar.read_sale_finish_flag = true;//发送读取完成标志
                frm_main.UpdateGridSaleRecord(sz, 0, 0, 2);
            }
            else
            {
                // Record number: five digits at bytes 2 to 6.
                tmp = (pFrame[2] - 0x30) * 10000 + (pFrame[3] - 0x30) * 1000 + (pFrame[4] - 0x30) * 100 + (pFrame[5] - 0x30) * 10 + (pFrame[6] - 0x30);
                index = 10;
                // Bytes 10 and 11 are read as a decimal number that packs two values: the high
                // nibble is the PLU type and the low nibble the month. Example: "18" gives
                // 18=0x12, so type 1 and month 2.
                temp_ff = (pFrame[index++] - 0x30) * 10 + (pFrame[index++] - 0x30);
                plu_type = (temp_ff >> 4) & 0x0f;
                temp_ff &= 0x0f;
                str = temp_ff.ToString().PadLeft(2, '0');
                // Builds "20YY-MM-DD  hh:mm:ss" from bytes 8 and 9, the month above, bytes 12 and
                // 13, then bytes 14 to 19.
                sz[0] = "20" + (pFrame[8] - 0x30).ToString() + (pFrame[9] - 0x30).ToString() + "-" + str + "-" + (pFrame[12] - 0x30).ToString() + (pFrame[13] - 0x30).ToString() + "  " +
                    (pFrame[14] - 0x30).ToString() + (pFrame[15] - 0x30).ToString() + ":" + (pFrame[16] - 0x30).ToString() + (pFrame[17] - 0x30).ToString() + ":" +
                    (pFrame[18] - 0x30).ToString() + (pFrame[19] - 0x30).ToString();
                str = (pFrame[22] - 0x30).ToString() + (pFrame[23] - 0x30).ToString() + (pFrame[24] - 0x30).ToString() + (pFrame[25] - 0x30).ToString();
                sz[1] = str;
                // PLU number: four digits at bytes 22 to 25, used to look up the name in the PLU
                // grid.
                pluno = Convert.ToInt32(str);

                // Number 0 gets string 181. A number beyond the grid's rows leaves the name null.
                if (pluno <= frm_main.dataGridPlu.RowCount)
                {
                    if (pluno == 0)
                    {
                        sz[2] = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][181];
                    }
                    else
                    {
                        sz[2] = (string)frm_main.dataGridPlu.Rows[pluno - 1].Cells[1].Value;
                    }
                }
                // Weight: five digits at bytes 26 to 30 in thousandths ("01500" gives 1.500); a
                // conversion failure gives "0.000".
                try
                {
                    str = (pFrame[26] - 0x30).ToString()
                        + (pFrame[27] - 0x30).ToString()
                        + (pFrame[28] - 0x30).ToString()
                        + (pFrame[29] - 0x30).ToString()
                        + (pFrame[30] - 0x30).ToString();
                    fe = (float)Convert.ToDouble(str);
                    fe /= 1000.0f;
                    str = string.Format("{0:0.000}", fe);
                }
                catch
                {
                    str = "0.000";
                }
                sz[3] = str;
                // Types above 2 fall back to 0 so they index the three pricing mode texts.
                if (plu_type > 2) plu_type = 0;
                if (ClassGloalVar.language_mode == 0)
                {
                    sz[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][plu_type];
                }
                else
                {
                    sz[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][plu_type];
                }

                // The reply's command byte selects the sale text or the return text.
                if (pFrame[1] == MyCommWaitCmd.CMD_ASK_SALE_SALE_DATA)
                {
                    sz[5] = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][182];
                }
                else
                {
                    sz[5] = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][183];
                }
                // Amount: six digits at bytes 31 to 36 in hundredths. The seven digits at bytes 37
                // to 43 go into maxno, which is 0 if parsing fails.
                try
                {
                    str = (pFrame[31] - 0x30).ToString()
                        + (pFrame[32] - 0x30).ToString()
                        + (pFrame[33] - 0x30).ToString()
                        + (pFrame[34] - 0x30).ToString()
                        + (pFrame[35] - 0x30).ToString()
                        + (pFrame[36] - 0x30).ToString();
                    fe = (float)Convert.ToDouble(str);
                    fe /= 100.0f;
                    str = string.Format("{0:0.00}", fe);
                    sz[6] = str;
                    str = (pFrame[37] - 0x30).ToString()
                        + (pFrame[38] - 0x30).ToString()
                        + (pFrame[39] - 0x30).ToString()
                        + (pFrame[40] - 0x30).ToString()
                        + (pFrame[41] - 0x30).ToString()
                        + (pFrame[42] - 0x30).ToString()
                        + (pFrame[43] - 0x30).ToString();
                    maxno = Convert.ToInt32(str);
                }
                catch
                {
                    maxno = 0;
                }
                // Seven digits at bytes 44 to 50 are shown in hundredths in column 7 and also
                // scaled against maxno to give rr, which selects the formula used for the next
                // field.
                index = 44;
                try//该部分数据错误不影响程序
                {
                    str = (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString();
                    pluno = Convert.ToInt32(str);//计算出精度值4位24
                    // With maxno 0 the expression evaluates left to right: 250*100/250*100 gives
                    // 10000. A value of 0 throws inside the try, leaving rr at 100 and the column
                    // at "0".
                    if (maxno == 0)
                    {
                        rr = pluno * 100 / pluno * 100;
                    }
                    else
                    {
                        // Example: 50*100/200 gives rr = 25.
                        rr = pluno * 100 / maxno;
                    }
                    fe = (float)pluno / 100.0f;//润
                    str = string.Format("{0:0.00}", fe);
                }
                catch
                {
                    str = "0";
                }
                sz[7] = str;
                // Seven digits at bytes 51 to 57 are adjusted using rr, then divided by 512 and
                // shown in hundredths.
                index = 51;
                try
                {
                    str = (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString()
                       + (pFrame[index++] - 0x30).ToString();
                    pluno = Convert.ToInt32(str);
                    // Example with rr 100: 51400-200 = 51200, /512 = 100, shown as 1.00. Integer
                    // division truncates any remainder.
                    if (rr == 100)
                    {
                        pluno -= 200;
                        pluno /= 512;
                        fe = (float)pluno / 100.0f;//皮
                        str = string.Format("{0:0.00}", fe);
                    }
                    else
                    {
                        // Example with rr 25: 51251-50-1 = 51200, /512 = 100, shown as 1.00.
                        pluno = pluno - 2 * rr - 1;
                        pluno /= 512;
                        fe = (float)pluno / 100.0f;
                        str = string.Format("{0:0.00}", fe);
                    }
                }
                catch
                {
                    str = "0";
                }
                sz[8] = str;
                // 备开始
                index = 58;
                // Three digits at bytes 58 to 60, shown in hundredths in column 9; the device
                // address goes into column 10.
                str = (pFrame[index++] - 0x30).ToString()
                    + (pFrame[index++] - 0x30).ToString()
                    + (pFrame[index++] - 0x30).ToString();
                try
                {
                    pluno = Convert.ToInt32(str);
                    fe = (float)pluno / 100.0f;//备
                    str = string.Format("{0:0.00}", fe);
                }
                catch
                {
                    str = "0";
                }
                sz[9] = str;
                // 备结束
                sz[10] = ClassGloalVar.cur_usb_dev_addr;

                // Record 1 is sent with mode 1 and later records with mode 0; the end marker above
                // sends mode 2.
                if (tmp == 1)
                {
                    frm_main.UpdateGridSaleRecord(sz, 0, tmp, 1);
                }
                else
                {
                    frm_main.UpdateGridSaleRecord(sz, 0, tmp, 0);
                }
            }
        }
        /// <summary>
        /// Scans comm_rec_data for a complete reply to the pending command, sets comm_ack_ok_state
        /// when one matches, and passes matching data to the frame parsers. Bytes that cannot start
        /// a valid reply are dropped one at a time, so the parser resynchronises after noise.
        /// </summary>
        private void UsbDataProcess()
        {
            bool ack_cmd_fit = false;
            int index;
            byte temp_len = 0;
            int frame;
            // Minimum reply sizes: 7 bytes for binary boot and font acks, 15 for a PLU read, 5
            // otherwise. Parsing waits until that many bytes are present.
            if (comm_wait_cmd == MyCommWaitCmd.CMD_FIND_BOOT_VER || comm_wait_cmd == MyCommWaitCmd.CMD_UP_FONT_DATA_BASE)
            {
                temp_len = 7;
            }
            else if(comm_wait_cmd == MyCommWaitCmd.CMD_READ_PLU_TYPE)
            {
                temp_len = 15;
            }
            else if(comm_wait_cmd == MyCommWaitCmd.CMD_UP_PRG)
            {
                temp_len = 5;
            }
            else
            {
                temp_len = 5;
            }
            // Each pass either accepts a frame and clears the buffer, drops one byte, or returns
            // to wait for more data, so the loop always ends.
            while (comm_rec_data.len >= temp_len)
            {
                if (comm_wait_cmd == MyCommWaitCmd.CMD_FIND_BOOT_VER)
                {
                    // The boot reply has a fixed 7-byte shape; bytes 4 and 5 carry the factory and
                    // hardware ids.
                    if ((comm_rec_data.buf[0] == 104) && (comm_rec_data.buf[1] == 0) && (comm_rec_data.buf[2] == 255) && (comm_rec_data.buf[3] == 104) && (comm_rec_data.buf[6] == 22))
                    {
                        ClassGloalVar.factory_id = comm_rec_data.buf[4];
                        ClassGloalVar.hard_soft_id = comm_rec_data.buf[5];
                        comm_rec_data.len = 0;
                        // The ids are stored even on a mismatch, but only a matching factory id
                        // counts as an ack.
                        if (ClassGloalVar.factory_id == ClassGloalVar.board_fac_id)
                        {
                            comm_ack_ok_state = 1;
                        }
                    }
                    else
                    {
                        // Shifting one byte lets the pattern be tested again at the next offset.
                        pop_one_byte(comm_rec_data.buf, comm_rec_data.len);
                        comm_rec_data.len--;
                    }
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_UP_PRG)
                {
                    // Program data ack: 104,n,n,104,22.
                    if ((comm_rec_data.buf[0] == 104) && (comm_rec_data.buf[1] == comm_rec_data.buf[2]) && (comm_rec_data.buf[3] == 104) && (comm_rec_data.buf[4] == 22))
                    {
                        // Only an echo of the current frame number counts; a stale ack is
                        // discarded without setting the state.
                        if (comm_rec_data.buf[1] == cur_frame_no)
                        {
                            comm_ack_ok_state = 1;
                        }
                        comm_rec_data.len = 0;
                    }
                    else
                    {
                        pop_one_byte(comm_rec_data.buf, comm_rec_data.len);
                        comm_rec_data.len--;
                    }
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_UP_FONT_DATA_BASE)
                {
                    // Font and box-program acks carry the pending command at byte 4 and a 16-bit
                    // frame number at bytes 1 (low) and 2 (high).
                    if (comm_wait_cmd == comm_rec_data.buf[4])
                    {
                        // Example: bytes 1=3 and 2=0 give frame 3; 255 and 255 give 0xFFFF, the
                        // closing frame.
                        frame = comm_rec_data.buf[2] << 8 | comm_rec_data.buf[1];
                        if (frame == cur_frame_no)
                        {
                            if ((comm_rec_data.buf[0] == 104) && comm_rec_data.buf[3] == 104 && comm_rec_data.buf[6] == 22)
                            {
                                comm_rec_data.len = 0;
                                comm_ack_ok_state = 1;
                            }
                            else
                            {
                                pop_one_byte(comm_rec_data.buf, comm_rec_data.len);
                                comm_rec_data.len--;
                            }
                        }
                        else
                        {
                            pop_one_byte(comm_rec_data.buf, comm_rec_data.len);
                            comm_rec_data.len--;
                        }
                    }
                    else
                    {
                        pop_one_byte(comm_rec_data.buf, comm_rec_data.len);
                        comm_rec_data.len--;
                    }
                }
                else
                {
                    // Text replies start with 0x30; the command byte follows at index 1.
                    if (comm_rec_data.buf[0] == 0x30)
                    {
                        // Looks for CR LF ETX starting at byte 2 or later; ETX must lie within the
                        // received length.
                        for (index = 0; (index + 4) < comm_rec_data.len; index++)
                        {
                            if (comm_rec_data.buf[index + 2] == MyTag.TAG_CR && comm_rec_data.buf[index + 3] == MyTag.TAG_LF && comm_rec_data.buf[index + 4] == MyTag.TAG_ETX)
                            {
                                ack_cmd_fit = true;
                                break;
                            }
                        }
                        // Once a terminator is found, the buffer is cleared after dispatch whether
                        // or not the reply matched, so a stale or mismatched reply is dropped as a
                        // whole.
                        if (ack_cmd_fit == true)
                        {
                            // Sale reads accept either the sale or the return command code at byte
                            // 1.
                            if (comm_wait_cmd == MyCommWaitCmd.CMD_ASK_SALE_SALE_DATA || comm_wait_cmd == MyCommWaitCmd.CMD_ASK_RETURN_SALE_DATA)
                            {
                                if (comm_rec_data.buf[1] == MyCommWaitCmd.CMD_ASK_SALE_SALE_DATA || comm_rec_data.buf[1] == MyCommWaitCmd.CMD_ASK_RETURN_SALE_DATA)
                                {
                                    // Five-digit record number at bytes 2 to 6, compared with
                                    // cur_frame_no.
                                    frame = (comm_rec_data.buf[2] - 0x30) * 10000 + (comm_rec_data.buf[3] - 0x30) * 1000 + (comm_rec_data.buf[4] - 0x30) * 100 + (comm_rec_data.buf[5] - 0x30) * 10 + (comm_rec_data.buf[6] - 0x30);
                                    if (frame == cur_frame_no)
                                    {
                                        ProcessAskSaleFrame(comm_rec_data.buf);
                                        comm_ack_ok_state = 1;
                                    }
                                }
                            }
                            else
                            {
                                // Every other command must be echoed exactly at byte 1. The three
                                // if-chains below each test comm_wait_cmd, so each command is
                                // handled by at most one branch.
                                if (comm_wait_cmd == comm_rec_data.buf[1])
                                {
                                    if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_PLU_TYPE)
                                    {
                                        // Four-digit echo of the PLU number, as sent by the
                                        // download frame.
                                        frame = (comm_rec_data.buf[2] - 0x30) * 1000 + (comm_rec_data.buf[3] - 0x30) * 100 + (comm_rec_data.buf[4] - 0x30) * 10 + (comm_rec_data.buf[5] - 0x30);
                                        if (frame == cur_frame_no)
                                        {
                                            comm_ack_ok_state = 1;
                                        }
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_JUMP_UP_BOX_PRG)
                                    {
                                        // The jump command is accepted on its echo alone; the
                                        // thread then switches to the binary data frames.
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_PLU_TYPE)
                                    {
                                        frame = (comm_rec_data.buf[2] - 0x30) * 1000 + (comm_rec_data.buf[3] - 0x30) * 100 + (comm_rec_data.buf[4] - 0x30) * 10 + (comm_rec_data.buf[5] - 0x30);
                                        if (frame == cur_frame_no)
                                        {
                                            // Bytes 7 to 11 are the ASCII letters of "noplu",
                                            // which marks an empty slot; the read still advances.
                                            if (comm_rec_data.buf[7] == 0x6E && comm_rec_data.buf[8] == 0x6F && comm_rec_data.buf[9] == 0x70 && comm_rec_data.buf[10] == 0x6C && comm_rec_data.buf[11] == 0x75)
                                            {
                                                comm_ack_ok_state = 1;
                                                // Only the last slot calls the grid with mode 2;
                                                // earlier empty slots leave the grid unchanged.
                                                if (cur_frame_no == plu_num) frm_main.UPdateGridPlu(new string[] { "1" }, 0, 1, 2);//最后一条无商品:仍保存已读到的商品
                                            }
                                            else
                                            {
                                                ProcessReadPluFrame(comm_rec_data.buf);
                                                comm_ack_ok_state = 1;
                                            }
                                        }
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SHORTKEY_TYPE)
                                    {
                                        frame = (comm_rec_data.buf[2] - 0x30) * 10 + (comm_rec_data.buf[3] - 0x30);
                                        if (frame == cur_frame_no)
                                        {
                                            ProcessReadShortKeyFrame(comm_rec_data.buf);
                                            comm_ack_ok_state = 1;
                                        }
                                    }

                                    // The address reply is accepted only when the decoded factory
                                    // id matches the expected board id.
                                    if (comm_wait_cmd == MyCommWaitCmd.CMD_SEARCH_ADDR)
                                    {
                                        ProcessReadAddrFrame(comm_rec_data.buf);
                                        if (ClassGloalVar.factory_id == ClassGloalVar.board_fac_id)
                                        {
                                            comm_ack_ok_state = 1;
                                        }
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_PAPER_PARA_TYPE)
                                    {
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WIPE_SALE_RECORD)
                                    {
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SYS_PARA_TYPE)
                                    {
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SYS_PARA_TYPE)
                                    {
                                        ProcessReadSysParaFrame(comm_rec_data.buf);
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_PAPER_PARA_TYPE)
                                    {
                                        ProcessReadPaperparaFrame(comm_rec_data.buf);
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_LAB_PARA)
                                    {
                                        ProcessReadLabParaFrame(comm_rec_data.buf);
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_TIME_TYPE || comm_wait_cmd == MyCommWaitCmd.CMD_MODIFY_ADDR|| comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_LAB_PARA)
                                    {
                                        comm_ack_ok_state = 1;
                                    }
                                    // Two-digit echoes at bytes 2 and 3 are compared with
                                    // cur_frame_no for the per-row label, paper and short-key
                                    // writes and reads.
                                    if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_TXT_INFO)
                                    {
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_FUN_INFO)
                                    {

                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)
                                    {
                                        frame = (comm_rec_data.buf[2] - 0x30) * 10 + (comm_rec_data.buf[3] - 0x30);
                                        if (frame == cur_frame_no)
                                        {
                                            comm_ack_ok_state = 1;
                                        }
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE)
                                    {
                                        frame = (comm_rec_data.buf[2] - 0x30) * 10 + (comm_rec_data.buf[3] - 0x30);
                                        if (frame == cur_frame_no)
                                        {
                                            comm_ack_ok_state = 1;
                                        }
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SHORT_KEY_TYPE)
                                    {
                                        frame = (comm_rec_data.buf[2] - 0x30) * 10 + (comm_rec_data.buf[3] - 0x30);
                                        if (frame == cur_frame_no)
                                        {
                                            comm_ack_ok_state = 1;
                                        }
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_FUN_INFO)
                                    {
                                        // The label settings and text blocks are handed to
                                        // ClassGloalVar with the full received length.
                                        ClassGloalVar.ProcessDispLabInfoData(comm_rec_data.buf, comm_rec_data.len, 1);
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO)
                                    {
                                        ClassGloalVar.ProcessDispLabTxtData(comm_rec_data.buf, comm_rec_data.len, 1);
                                        comm_ack_ok_state = 1;
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SPECIAL_TYPE)
                                    {
                                        frame = (comm_rec_data.buf[2] - 0x30) * 10 + (comm_rec_data.buf[3] - 0x30);
                                        if (frame == cur_frame_no)
                                        {
                                            ProcessReadPaperStrFrame(comm_rec_data.buf);
                                            comm_ack_ok_state = 1;
                                        }
                                    }
                                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_TXT_TYPE)
                                    {
                                        frame = (comm_rec_data.buf[2] - 0x30) * 10 + (comm_rec_data.buf[3] - 0x30);
                                        if (frame == cur_frame_no)
                                        {
                                            ProcessReadLabTxtFrame(comm_rec_data.buf);
                                            comm_ack_ok_state = 1;
                                        }
                                    }
                                }
                            }
                            // Zeroing and resetting the buffer keeps old bytes from being taken as
                            // part of the next reply.
                            PopAllByte(comm_rec_data.buf, comm_rec_data.len);
                            comm_rec_data.len = 0;
                        }
                        else
                        {
                            // Without a terminator the function waits for more data, but a buffer
                            // grown past 250 bytes is discarded so it cannot fill up.
                            if (comm_rec_data.len > 250)
                            {
                                comm_rec_data.len = 0;
                            }
                            return;
                        }
                    }
                    else
                    {
                        pop_one_byte(comm_rec_data.buf, comm_rec_data.len);
                        comm_rec_data.len--;
                    }
                }
            }
        }
        /// <summary>
        /// Worker loop for one job. Every 5 ms it pulls and parses received bytes, then advances a
        /// state machine: null, setup, send, wait, and resend. The wait state's per-job branch
        /// decides whether to build the next frame, finish, resend, or give up.
        /// </summary>
        private void UsbCommThread()
        {
            byte comm_state = MyCommState.COMM_NULL_STATE;
            byte retry_count = 0;
            uint retry_delay_count = 0;
            bool finish_sign_flag = false;
            int temp_len = 0;
            // These jobs number their frames from 0; all others start at 1.
            if (comm_data_operate_type == MyTag.COMM_DATA_WRITE_SHORT_KEY || comm_data_operate_type == MyTag.COMM_DATA_READ_SHORT_KEY ||
                comm_data_operate_type == MyTag.COMM_DATA_UPGRADE_FONT || comm_data_operate_type == MyTag.COMM_DATA_UPDATE_QX_BOX_PRG)
            {
                cur_frame_no = 0;
            }
            else
            {
                cur_frame_no = 1;
            }
            // Cleared for every job so that a finished earlier sale read does not stop this one.
            ClassGloalVar.read_sale_finish_flag = false;
            while (true)
            {
                // One tick is at least 5 ms, so the timeouts below are counts of ticks: 300 ticks
                // is at least about 1.5 s, 400 about 2 s, 800 about 4 s, 2000 about 10 s.
                Thread.Sleep(5);
                if (thread_exit_flag)
                {
                    break;
                }
                if (finish_sign_flag)
                {
                    break;
                }
                // In network mode only the local make, import and export jobs run; any device job
                // leaves at once.
                if (ClassGloalVar.comm_mode == (int)Comm_In.ETH_MODE)
                {
                    if (comm_data_operate_type != MyTag.COMM_DATA_MAKE_PLU && comm_data_operate_type != MyTag.COMM_DATA_IMPORT_PLU && comm_data_operate_type != MyTag.COMM_DATA_EXPORT_PLU)
                    {
                        break;
                    }
                }
                // Device jobs progress only while the HID device is present; otherwise the loop
                // just sleeps, still checking the exit flag.
                if (ClassGloalVar.hid_plug_in_flag == true || comm_data_operate_type == MyTag.COMM_DATA_MAKE_PLU || comm_data_operate_type == MyTag.COMM_DATA_IMPORT_PLU || comm_data_operate_type == MyTag.COMM_DATA_EXPORT_PLU)
                {
                    RecUsbData();
                    UsbDataProcess();
                    // The null state starts or ends a job. It clears the sub-step and received
                    // bytes and goes to setup; when the job type is already COMM_DATA_NULL, the
                    // loop ends.
                    if (comm_state == MyCommState.COMM_NULL_STATE)
                    {
                        comm_wait_cmd = 0;
                        // Finished and failed jobs set the type to COMM_DATA_NULL and return here,
                        // which is how they leave the loop on the next tick.
                        if (comm_data_operate_type != MyTag.COMM_DATA_NULL)
                        {
                            PopAllByte(comm_rec_data.buf, comm_rec_data.len);
                            comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                        }
                        else
                        {
                            // Leaving through this path also clears this_use_flag below.
                            break;
                        }
                    }
                    else if (comm_state == MyCommState.COMM_SETUP_DATA_STATE)
                    {
                        // The local jobs do all their work inside this call and reach the wait
                        // state with nothing to wait for.
                        UsbCommSetUpData(comm_data_operate_type, cur_frame_no);
                        comm_state = MyCommState.COMM_SEND_STATE;
                    }
                    else if (comm_state == MyCommState.COMM_SEND_STATE)//发送状态
                    {
                        // A new frame gets a fresh retry budget and a cleared ack.
                        frm_main.UsbSendDataProcess(comm_send_data.buf, comm_send_data.len);
                        comm_state = MyCommState.COMM_WAIT_COMM_SUCESS_STATE;
                        retry_delay_count = 0;
                        comm_ack_ok_state = 0;
                        retry_count = 0;
                    }
                    else if (comm_state == MyCommState.COMM_RESEND_STATE)
                    {
                        // A resend transmits the unchanged buffer and keeps the retry counters.
                        frm_main.UsbSendDataProcess(comm_send_data.buf, comm_send_data.len); //重新
                        comm_state = MyCommState.COMM_WAIT_COMM_SUCESS_STATE;
                    }
                    else if (comm_state == MyCommState.COMM_WAIT_COMM_SUCESS_STATE)
                    {
                        // The local jobs complete on the first wait tick: report, set the type to
                        // null and raise the finish flag.
                        if (comm_data_operate_type == MyTag.COMM_DATA_MAKE_PLU)
                        {
                            frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][184]);
                            comm_state = MyCommState.COMM_NULL_STATE;
                            comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            finish_sign_flag = true;
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_IMPORT_PLU)
                        {
                            // Chooses between strings 0 and 1 by the import result.
                            if (plu_export_import_sucess_flag==true)
                            {
                                frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][0]);
                            }
                            else
                            {
                                frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][1]);
                            }
                            comm_state = MyCommState.COMM_NULL_STATE;
                            comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            finish_sign_flag = true;
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_EXPORT_PLU)
                        {
                            if (plu_export_import_sucess_flag == true)
                            {
                                frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][2]);
                            }
                            else
                            {
                                frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][3]);
                            }
                            comm_state = MyCommState.COMM_NULL_STATE;
                            comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            finish_sign_flag = true;
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_UPDATE_PRG)
                        {
                            // Program upload. Without an ack at sub-step 0 the file is loaded and
                            // the boot query sent. A boot ack is checked against the file's first
                            // two bytes. Data acks advance the frame until the 0xFF closing frame
                            // is acknowledged.
                            if (comm_ack_ok_state == 1)
                            {
                                if (comm_wait_cmd == MyCommWaitCmd.CMD_FIND_BOOT_VER)
                                {
                                    // The file's first two bytes must equal the device's factory
                                    // and hardware ids; otherwise no data is sent.
                                    if (ClassGloalVar.file_data[0] == ClassGloalVar.factory_id && ClassGloalVar.file_data[1] == ClassGloalVar.hard_soft_id)
                                    {
                                        cur_frame_no = 0;
                                        comm_wait_cmd = MyCommWaitCmd.CMD_UP_PRG;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                    else
                                    {
                                        // The error message names the expected file using the two
                                        // reported ids.
                                        String str_tmp = ClassGloalVar.factory_id.ToString() + ClassGloalVar.hard_soft_id.ToString() + "***.bin";
                                        MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][185] + str_tmp);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_UP_PRG)
                                {
                                    // cur_frame_no 0xFF is set only when the closing frame was
                                    // built, so its ack ends the upload.
                                    if (cur_frame_no == 0xFF)
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][186]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                    else
                                    {
                                        cur_frame_no++;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                }
                            }
                            else
                            {
                                // Sub-step 0 never receives an ack, so the first wait tick loads
                                // the file: the command sent first is not waited for.
                                if (comm_wait_cmd == 0)
                                {
                                    if (ClassGloalVar.update_prg_file_name != "")
                                    {
                                        ClassGloalVar.file_data_len = 0;
                                        // The whole file is read byte by byte into
                                        // ClassGloalVar.file_data, and file_data_len counts the
                                        // bytes; the reader is disposed with the stream.
                                        using (FileStream fs = new FileStream(ClassGloalVar.update_prg_file_name, FileMode.Open))
                                        {
                                            BinaryReader br = new BinaryReader(fs);
                                            while (br.BaseStream.Position < br.BaseStream.Length)
                                            {
                                                ClassGloalVar.file_data[ClassGloalVar.file_data_len++] = br.ReadByte();
                                            }
                                        }
                                        // The one-second pause comes before the boot query is
                                        // built and sent.
                                        Thread.Sleep(1000);
                                        comm_wait_cmd = MyCommWaitCmd.CMD_FIND_BOOT_VER;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                    else
                                    {
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                                else
                                {
                                    // For the query and data frames: after 400 ticks without an
                                    // ack the frame is resent, up to 3 times, before string 187 is
                                    // shown and the job ends.
                                    retry_delay_count++;
                                    if (retry_delay_count > 400)
                                    {
                                        retry_delay_count = 0;
                                        if (retry_count < 3)
                                        {
                                            comm_state = MyCommState.COMM_RESEND_STATE;
                                            retry_count++;
                                        }
                                        else
                                        {
                                            frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][187]);
                                            comm_state = MyCommState.COMM_NULL_STATE;
                                            comm_data_operate_type = MyTag.COMM_DATA_NULL;

                                        }
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_UPDATE_QX_BOX_PRG)
                        {
                            // Box program upload: a jump ack switches to binary data frames from
                            // frame 0, data acks advance the frame, and an ack while cur_frame_no
                            // is 0xFFFF ends the upload.
                            if (comm_ack_ok_state == 1)
                            {
                                // Cleared at once, so a single ack advances only one step.
                                comm_ack_ok_state = 0;
                                if (comm_wait_cmd == MyCommWaitCmd.CMD_JUMP_UP_BOX_PRG)
                                {
                                    comm_wait_cmd = MyCommWaitCmd.CMD_UP_FONT_DATA_BASE;
                                    cur_frame_no = 0;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    if (cur_frame_no == 0xFFFF)
                                    {
                                        frm_disp_state.UpdateCommState("升级程序完成完成");
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                    else
                                    {
                                        cur_frame_no++;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                temp_len = 0;
                                // Frame 0 (the jump command and the first data frame) gets 2000
                                // ticks; later frames get 300.
                                if (cur_frame_no == 0)
                                {
                                    temp_len = 2000;
                                }
                                else
                                {
                                    temp_len = 300;
                                }
                                if (retry_delay_count > temp_len)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                        // Each resend shows its count on the status window.
                                        frm_disp_state.UpdateCommState("重传" + retry_count.ToString());
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState("程序下载失败");
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;

                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_UPGRADE_FONT)
                        {
                            if (comm_ack_ok_state == 1)
                            {
                                comm_ack_ok_state = 0;
                                if (cur_frame_no == 0xFFFF)
                                {
                                    frm_disp_state.UpdateCommState("升级字库完成");
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                                else
                                {
                                    cur_frame_no++;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                temp_len = 0;
                                if (cur_frame_no == 0)
                                {
                                    temp_len = 2000;
                                }
                                else
                                {
                                    temp_len = 300;
                                }
                                if (retry_delay_count > temp_len)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                        frm_disp_state.UpdateCommState("重传字" + "库" + retry_count.ToString());
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState("字库下载失败");
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_FIND_DEV)
                        {
                            // Device search: an accepted reply records success, sets the
                            // status-bar display indexes and ends the thread directly.
                            if (comm_ack_ok_state == 1)
                            {
                                ClassGloalVar.tssSateInfo_disp_index = 0;
                                ClassGloalVar.tssDevSate_disp_index = 1;//显示两个数据块
                                comm_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                read_dev_info_sucess_flag = true;
                                break;
                            }

                            // After 300 ticks without an ack the search switches to the other
                            // query form and rebuilds the frame. Because the send state then
                            // resets retry_count, the alternation continues until a device answers
                            // or the exit flag is set.
                            retry_delay_count++;
                            if (retry_delay_count > 300)
                            {
                                retry_delay_count = 0;
                                if (retry_count < 4)
                                {
                                    if (comm_wait_cmd == MyCommWaitCmd.CMD_FIND_BOOT_VER)
                                    {
                                        comm_wait_cmd = MyCommWaitCmd.CMD_SEARCH_ADDR;
                                    }
                                    else
                                    {
                                        comm_wait_cmd = MyCommWaitCmd.CMD_FIND_BOOT_VER;
                                    }
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    retry_count++;
                                }
                                else
                                {
                                    // Returning to the null state keeps the job type, so the next
                                    // tick restarts the search with the text query.
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_DOWN_PLU || comm_data_operate_type == MyTag.COMM_DATA_DOWN_ONE_PLU)
                        {
                            // Download: each ack moves to the next row while rows remain in both
                            // plu_num and the grid; single-PLU mode finishes after one ack.
                            if (comm_ack_ok_state == 1)
                            {
                                temp_len = frm_main.dataGridPlu.Rows.Count;
                                if ((cur_frame_no < plu_num) && cur_frame_no < temp_len && comm_data_operate_type != MyTag.COMM_DATA_DOWN_ONE_PLU)
                                {
                                    cur_frame_no++;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][188]);
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    break;
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 400)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][189]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_READ_PLU)
                        {
                            // PLU read: advances up to plu_num, then reports completion and sets
                            // the shared success flag.
                            if (comm_ack_ok_state == 1)
                            {
                                if (cur_frame_no < plu_num)
                                {
                                    cur_frame_no++;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][190]);
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    read_dev_info_sucess_flag = true;
                                    break;
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 400)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][191]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_WIPE_SALE_RECORD)
                        {
                            // Wipe: one frame, with an 800-tick timeout per attempt.
                            if (comm_ack_ok_state == 1)
                            {
                                frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][171]);
                                comm_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 800)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][172]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_READ_SALE_DATA)
                        {
                            // Sale read: each ack requests the next record until
                            // ProcessAskSaleFrame sees the end marker.
                            if (comm_ack_ok_state == 1)
                            {
                                if (!ClassGloalVar.read_sale_finish_flag)
                                {
                                    cur_frame_no++;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    // After the last record the same thread switches to wiping the
                                    // sale records, so a complete read always clears the device's
                                    // records.
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_WIPE_SALE_RECORD;
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 400)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][174]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_READ_SHORT_KEY)
                        {
                            // Short-key read and write both cover groups 0 to 6 and finish after
                            // the ack for group 6.
                            if (comm_ack_ok_state == 1)
                            {
                                if (cur_frame_no < 6)
                                {
                                    cur_frame_no++;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][165]);
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    break;
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 400)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][166]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_WRITE_SHORT_KEY)
                        {
                            // Groups 0 to 6 are written one per ack; group 6 ends the job.
                            if (comm_ack_ok_state == 1)
                            {
                                if (cur_frame_no < 6)
                                {
                                    cur_frame_no++;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][168]);
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    break;
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 400)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][169]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_WRITE_PAPER)
                        {
                            // Paper download: the parameter ack starts text frames 1 to 9, and the
                            // ack for frame 9 ends the job.
                            if (comm_ack_ok_state == 1)
                            {
                                retry_delay_count = 0;
                                retry_count = 0;
                                if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_PAPER_PARA_TYPE)
                                {
                                    cur_frame_no = 1;
                                    comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)
                                {
                                    cur_frame_no = 1;
                                    comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE)
                                {
                                    // Nine text frames map to grid rows 0 to 8.
                                    if (cur_frame_no < 9)
                                    {
                                        cur_frame_no++;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                    else
                                    {
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][192]);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 400)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][193]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_READ_PAPER)
                        {
                            // Paper upload: the parameter ack starts text reads 1 to 9, and the
                            // ack for read 9 ends the job.
                            if (comm_ack_ok_state == 1)
                            {
                                retry_delay_count = 0;
                                retry_count = 0;
                                if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_PAPER_PARA_TYPE)
                                {
                                    cur_frame_no = 1;
                                    comm_wait_cmd = MyCommWaitCmd.CMD_READ_SPECIAL_TYPE;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SPECIAL_TYPE)
                                {
                                    if (cur_frame_no < 9)
                                    {
                                        cur_frame_no++;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                    else
                                    {
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][252]);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 400)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][193]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_WRITE_LAB)
                        {
                            // Label download: settings block, text block, text rows 1 to 32,
                            // code-set parameter, then completion.
                            if (comm_ack_ok_state == 1)
                            {
                                retry_delay_count = 0;
                                retry_count = 0;
                                if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_FUN_INFO)
                                {
                                    comm_wait_cmd = MyCommWaitCmd.CMD_ACK_DOWN_LAB_TXT_INFO;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_TXT_INFO)
                                {
                                    comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_TXT_TYPE;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)
                                {
                                    // After row 32 the code-set parameter frame is sent before the
                                    // job finishes.
                                    if (cur_frame_no < 32)
                                    {
                                        cur_frame_no++;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                    else
                                    {
                                        comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_LAB_PARA;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_LAB_PARA)
                                {
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][194]);
                                    break;
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 400)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][195]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_READ_LAB)
                        {
                            // Label upload follows the same four steps as the download, with rows
                            // 1 to 32.
                            if (comm_ack_ok_state == 1)
                            {
                                retry_delay_count = 0;
                                retry_count = 0;
                                if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_FUN_INFO)
                                {
                                    comm_wait_cmd = MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO)
                                {
                                    comm_wait_cmd = MyCommWaitCmd.CMD_READ_TXT_TYPE;
                                    comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_TXT_TYPE)
                                {
                                    if (cur_frame_no < 32)
                                    {
                                        cur_frame_no++;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                    else
                                    {
                                        comm_wait_cmd = MyCommWaitCmd.CMD_READ_LAB_PARA;
                                        comm_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_LAB_PARA)
                                {
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][196]);
                                    break;
                                }
                            }
                            else
                            {
                                retry_delay_count++;
                                if (retry_delay_count > 400)
                                {
                                    retry_delay_count = 0;
                                    if (retry_count < 3)
                                    {
                                        comm_state = MyCommState.COMM_RESEND_STATE;
                                        retry_count++;
                                    }
                                    else
                                    {
                                        frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][197]);
                                        comm_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_SYN_TIME)
                        {
                            // Single-frame jobs: an ack ends the loop at once. Without an ack, the
                            // resend counter runs with a 400-tick timeout and 3 resends.
                            if (comm_ack_ok_state == 1)
                            {
                                retry_delay_count = 0;
                                retry_count = 0;
                                comm_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][198]);
                                break;
                            }
                            // No else is needed, because the ack path has already left the loop.
                            retry_delay_count++;
                            if (retry_delay_count > 400)
                            {
                                retry_delay_count = 0;
                                if (retry_count < 3)
                                {
                                    comm_state = MyCommState.COMM_RESEND_STATE;
                                    retry_count++;
                                }
                                else
                                {
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][199]);
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_DOWN_DEV_NO)
                        {
                            // Address change: one frame; success and failure show strings 84 and
                            // 233.
                            if (comm_ack_ok_state == 1)
                            {
                                retry_delay_count = 0;
                                retry_count = 0;
                                comm_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][84]);
                                break;
                            }
                            retry_delay_count++;
                            if (retry_delay_count > 400)
                            {
                                retry_delay_count = 0;
                                if (retry_count < 3)
                                {
                                    comm_state = MyCommState.COMM_RESEND_STATE;
                                    retry_count++;
                                }
                                else
                                {
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][233]);
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_READ_PARA)
                        {
                            // Parameter read: the values were already applied by
                            // ProcessReadSysParaFrame when the ack was set.
                            if (comm_ack_ok_state == 1)
                            {
                                retry_delay_count = 0;
                                retry_count = 0;
                                comm_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][200]);
                                break;
                            }
                            retry_delay_count++;
                            if (retry_delay_count > 400)
                            {
                                retry_delay_count = 0;
                                if (retry_count < 3)
                                {
                                    comm_state = MyCommState.COMM_RESEND_STATE;
                                    retry_count++;
                                }
                                else
                                {
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][201]);
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                        else if (comm_data_operate_type == MyTag.COMM_DATA_WRITE_PARA)
                        {
                            // Parameter write: one frame; success and failure show strings 162 and
                            // 163.
                            if (comm_ack_ok_state == 1)
                            {
                                retry_delay_count = 0;
                                retry_count = 0;
                                comm_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][162]);
                                break;
                            }
                            retry_delay_count++;
                            if (retry_delay_count > 400)
                            {
                                retry_delay_count = 0;
                                if (retry_count < 3)
                                {
                                    comm_state = MyCommState.COMM_RESEND_STATE;
                                    retry_count++;
                                }
                                else
                                {
                                    frm_disp_state.UpdateCommState(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][163]);
                                    comm_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                }
            }
            // Every exit from the loop reaches this line, so the shared in-use flag drops when any
            // job thread ends.
            this_use_flag = false;
        }
    }
}
