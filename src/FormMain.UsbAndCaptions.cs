/*
 * Connects the main form to a USB HID device and a background polling loop, and applies localized
 * captions. Worker threads reach the controls through UPdate* wrappers that Invoke stored
 * delegates. The window handle is registered with the usb component, and each window message is
 * passed to it, which drives the arrival, removal and data events. Received report bytes go into
 * the shared Comm.comm_rec_buf ring buffer, while outgoing data is cut into 65-byte reports by
 * UsbSendDataProcess and UsbSend. MainThread polls ClassGloalVar flags every 10 ms to refresh the
 * status bar, age network devices and start a Comm session once a HID device is plugged in.
 * Closing the form stops that loop, saves label settings and the PLU file, then ends the process.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Data.OleDb;
using System.Threading;
using UsbLibrary;

namespace UsbApp
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// These UPdate* wrappers let worker threads change controls. Control.Invoke runs the
        /// stored delegate on the thread that owns the control and blocks the caller until it
        /// returns. The control's handle must already exist when they are called.
        /// </summary>
        public void UPdateCboPrintClrIndex(int index)
        {
            cboPrintClr.Invoke(this.UpdateCboPrintClrIndexDelegate, new Object[] { index });
        }
        public void UPdateCboWeightUnitIndex(int index)
        {
            cboWeightUnit.Invoke(this.UpdateCboWeightUnitIndexDelegate, new Object[] { index });
        }
        public void UPdateCboPriceUnitIndex(int index)
        {
            cboPriceUnit.Invoke(this.UpdateCboPriceUnitIndexDelegate, new Object[] { index });
        }
        public void UPdateCboWipeZeroIndex(int index)
        {
            cboWipeZero.Invoke(this.UpdateCboWipeZeroIndexDelegate, new Object[] { index });
        }
        public void UPdateCboMbDriveIndex(int index)
        {
            cboMbDrive.Invoke(this.UpdateCboMbDriveIndexDelegate, new Object[] { index });
        }
        public void UPdateCboDoubleKeyPrintIndex(int index)
        {
            cboDoubleKeyPrint.Invoke(this.UpdateCboDoubleKeyPrintIndexDelegate, new Object[] { index });
        }
        public void UPdateTextWipeRange(string str)
        {
            textWipeRange.Invoke(this.UpdateTextWipeRangeDelegate, new Object[] { str });
        }

        public void UPdateTextModifyAddr(string str)
        {
        }
        /// <summary>
        /// Passes both the text and the target row to the delegate, so the UI-thread callback
        /// decides which grid row gets the string.
        /// </summary>
        public void UPdateGridLab(string str, int row)
        {
            dataGridLab.Invoke(this.UpdateGridLabDelegate, new Object[] { str, row });
        }
        /// <summary>
        /// Forwards the PLU strings, column, row and o_type unchanged. The stored delegate does all
        /// of the interpretation on the UI thread.
        /// </summary>
        public void UPdateGridPlu(string[] str, int col, int row, int o_type)
        {
            dataGridPlu.Invoke(this.UpdateGridPluDelegate, new Object[] { str, col, row, o_type });
        }

        /// <summary>
        /// Hands the raw paper-parameter bytes to the UI-thread callback, which fills dataGridPaper
        /// from them.
        /// </summary>
        public void UPdateGridPaperPara(byte[] data)
        {
            dataGridPaper.Invoke(this.UpdateGridPaperParaDelegate, new Object[] { data });
        }


        /// <summary>
        /// Only logs the event. The state flags are changed by the removal handlers and the
        /// specified-device handlers.
        /// </summary>
        private void usb_OnDeviceArrived(object sender, EventArgs e)
        {
            lb_message.Items.Add("Found a Device");
        }


        private void usb_OnDeviceRemoved(object sender, EventArgs e)
        {
            // If this runs on a non-UI thread, the handler re-enters itself on the UI thread
            // through Invoke, so only that second pass touches lb_message.
            if (this.InvokeRequired)
            {
                EventHandler DoFormClosed = new EventHandler(this.usb_OnDeviceRemoved);
                this.Invoke(DoFormClosed, new Object[] { sender, e });
            }
            else
            {
                lb_message.Items.Add("Device was removed");
            }
            // The flag resets run in both passes. They run once on the calling thread after Invoke
            // returns and once inside the UI-thread call. Clearing read_dev_info_sucess_flag lets
            // MainThread start a new device query after a replug.
            Comm.read_dev_info_sucess_flag = false;

            // In Ethernet mode the device-state label is owned by MainThread, which forces index
            // 2, so a USB removal must not overwrite it.
            if (ClassGloalVar.comm_mode != (int)Comm_In.ETH_MODE)
            {
                ClassGloalVar.tssDevSate_disp_index = 0;
            }
            // The new indexes are only recorded here. MainThread compares them with its bk_ copies
            // and updates the status labels on its next 10 ms pass.
            ClassGloalVar.tssSateInfo_disp_index = 1;

        }
        private void usb_OnSpecifiedDeviceArrived(object sender, EventArgs e)
        {
            lb_message.Items.Add("My device was found");
            if (ClassGloalVar.comm_mode != (int)Comm_In.ETH_MODE)
            {
                ClassGloalVar.tssDevSate_disp_index = 1;
            }
            // Command bytes offered to the user as a ready-made test report. They are only shown
            // in tb_send, not sent.
            byte[] data = {
                                   0x41, 0x21, 0x30, (byte)MyTag.DEV_WR_COMMON_SETTING_CMD, MyTag.TAG_CR, MyTag.TAG_LF, MyTag.TAG_ETX, 0x00,0x00
                           };

            String str1 = "";
            // Pads the hex text with "00 " up to the device's output report length. With a 65-byte
            // report, the 9 command bytes are followed by 56 zero entries, so btn_send_Click sends
            // a full-size report.
            for (int i = 0; i < usb.SpecifiedDevice.OutputReportLength; i++)
            {
                if (i < data.Length)
                {
                    str1 += data[i].ToString("x2") + " ";
                }
                else
                {
                    str1 += "00 ";
                }

            }
            tb_send.Text = str1;
            // MainThread reads this flag to decide whether to start a Comm session with
            // StatUsbComm.
            ClassGloalVar.hid_plug_in_flag = true;
        }



        /// <summary>
        /// Registering the window handle lets the usb component receive device-change notifications
        /// for this form. If the handle is recreated, this runs again.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        //Override method OnHandleCreated to register:  
        {
            base.OnHandleCreated(e);
            usb.RegisterHandle(Handle);
         }

        /// <summary>
        /// The usb component looks at each message before normal processing. This is where the
        /// arrival and removal events come from.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            usb.ParseMessages(ref m);
            base.WndProc(ref m);
        }




        private void btn_send_Click(object sender, EventArgs e)
        {
            try
            {
                // Parses space-separated hex tokens. Text such as "0a ff" becomes the bytes {10,
                // 255}. A bad token throws FormatException and a value above ff throws
                // OverflowException; both end in the catch block, so nothing is sent.
                string str = tb_send.Text + " ";
                str = str.Trim();
                string[] str1 = str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                byte[] dataStream = new byte[str1.Length];

                for (int i = 0; i < str1.Length; i++)
                {
                    if (str1[i] != "")
                    {
                        byte b = Convert.ToByte(str1[i], 16);
                        dataStream[i] = b;
                    }
                }
                // Unlike UsbSend, this path sends the parsed bytes at whatever length was typed
                // and does not pad them to 65.
                if (usb.SpecifiedDevice != null)
                {
                    usb.SpecifiedDevice.SendData(dataStream);
                }
                else
                {
                    MessageBox.Show("Sorry but your device is not present. Plug it in!! ");
                }
            }catch(Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }



        private void usb_OnSpecifiedDeviceRemoved(object sender, EventArgs e)
        {
            // Same re-entry pattern as usb_OnDeviceRemoved, but here the flag is cleared only in
            // the UI-thread pass.
            if (this.InvokeRequired)
            {
                EventHandler DoFormClosed = new EventHandler(this.usb_OnSpecifiedDeviceRemoved);
                this.Invoke(DoFormClosed, new Object[] { sender, e });
            }
            else
            {
                lb_message.Items.Add("My device was removed");
                // With this flag false, MainThread no longer starts new Comm sessions.
                ClassGloalVar.hid_plug_in_flag = false;
            }

        }

        private void usb_OnDataRecieved(object sender, DataRecievedEventArgs args)
        {
            string str = "";
            if (InvokeRequired)
            {
                // Invoke can throw if the form is being closed or disposed while a report arrives.
                // The error is only written to the console, and that report is neither stored nor
                // shown.
                try
                {
                    DataRecievedEventHandler DoFormClosed = new DataRecievedEventHandler(this.usb_OnDataRecieved);
                    this.Invoke(DoFormClosed, new Object[] { sender, args });
                }
                catch (Exception eee)
                {
                    Console.WriteLine(eee.ToString());
                }
            }
            else
            {
                str = "Data: ";

                {
                    int i;

                    // Starts at index 1, so the leading report byte is skipped. UsbSendDataProcess
                    // also leaves byte 0 of each outgoing report as zero. Bytes are appended at
                    // data_head, and copying stops as soon as the next head position, masked to
                    // 0–255, would meet data_tail. The rest of that report is then left out of the
                    // buffer.
                    for (i = 1; i < args.data.Length; i++)
                    {
                        Comm.comm_rec_buf.data_buf[Comm.comm_rec_buf.data_head++] = args.data[i];
                        if (((Comm.comm_rec_buf.data_head + 1) & 0x00ff) == Comm.comm_rec_buf.data_tail)
                        {
                            break;
                        }
                    }
                }
                // The display includes all bytes, the leading one too, each as two hex digits. For
                // example, 0x0A is shown as "0a".
                foreach (byte Data in args.data)
                {
                    if (Data.ToString("x").Length == 1)
                    {
                        str = str + "0";
                    }
                    str = str + Data.ToString("x") + " ";//与发送框一样按十六进制显示
                }


                // Inserting at 0 keeps the newest report at the top of lb_read.
                lb_read.Items.Insert(0, str);
            }
        }
        private void usb_OnDataSend(object sender, EventArgs e)
        {
            lb_message.Items.Add("Some data was send");
        }




        private void MainThread()
        {

            // dev_count, this_lang_mode and this_comm_mode start at -1, so the first pass always
            // counts as a change and fills the labels.
            int dev_count = -1;
            int this_lang_mode = -1;
            int this_comm_mode = -1;
            string str = "";
            UPdateNetState("");

            while (true)
            {
                // The 10 ms sleep sets the polling rate. Every counter below counts passes of this
                // loop, not real time.
                Thread.Sleep(10);

                if (ClassGloalVar.dev_id_conflict_flag)
                {
                    ClassGloalVar.dev_id_conflict_flag = false;
                    MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.DEV_ID_CONFLICT_STR]);
                }

                // After a language change, setting the bk_ indexes and dev_count to -1 makes the
                // status labels and the network-count text be rebuilt in the new language during
                // this same pass.
                if (this_lang_mode != ClassGloalVar.language_mode)
                {
                    this_lang_mode = ClassGloalVar.language_mode;
                    ClassGloalVar.bk_tssDevSate_disp_index = -1;
                    ClassGloalVar.bk_tssSateInfo_disp_index = -1;
                    dev_count = -1;
                }

                // Status labels are updated only when an index changes. Each index must be a valid
                // position in the per-language string arrays.
                if (ClassGloalVar.bk_tssDevSate_disp_index != ClassGloalVar.tssDevSate_disp_index)
                {
                    ClassGloalVar.bk_tssDevSate_disp_index = ClassGloalVar.tssDevSate_disp_index;
                    UPdateStatusText(tssDevState, ClassGloalVar.tssDevStateStr[ClassGloalVar.language_mode][ClassGloalVar.tssDevSate_disp_index]);
                }
                if (ClassGloalVar.bk_tssSateInfo_disp_index != ClassGloalVar.tssSateInfo_disp_index)
                {
                    ClassGloalVar.bk_tssSateInfo_disp_index = ClassGloalVar.tssSateInfo_disp_index;
                    UPdateStatusText(tssStateInfo, ClassGloalVar.tssStateInfoStr[ClassGloalVar.language_mode][ClassGloalVar.tssSateInfo_disp_index]);
                }

                int i = 0;

                // Ethernet mode ages the devices found by the network search. Their no_data_count
                // counters are presumably reset elsewhere when data arrives.
                if (ClassGloalVar.comm_mode == (int)Comm_In.ETH_MODE)
                {
                    if (this_comm_mode != ClassGloalVar.comm_mode)
                    {
                        this_comm_mode = ClassGloalVar.comm_mode;
                        dev_count = -1;
                    }

                    if (ClassSearchNet.net_dev_count > 0)
                    {
                        int new_devcount = ClassSearchNet.net_dev_count;

                        for (i = 0; i < ClassSearchNet.net_dev_count; i++)
                        {

                            // A device is dropped after more than 300 passes without a reset,
                            // which is at least about 3 s at 10 ms per pass. The loop stops after
                            // one removal, so at most one device is removed per pass, and the
                            // remaining counters skip one increment that pass.
                            ClassSearchNet.myNetDevList[i].no_data_count++;
                            if (ClassSearchNet.myNetDevList[i].no_data_count > 300)
                            {
                                ClassSearchNet.myNetDevList.RemoveAt(i);
                                if (new_devcount > 0)
                                {
                                    new_devcount--;
                                }
                                ClassSearchNet.net_dev_count = new_devcount;
                                break;
                            }
                        }

                    }

                    // The count text is rebuilt only when the count changes. When devices are
                    // present it adds a right-click hint.
                    if (ClassSearchNet.net_dev_count != dev_count)
                    {
                        dev_count = ClassSearchNet.net_dev_count;

                        str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.NET_DEV_COUNT_NOTE] + dev_count.ToString();

                        if (dev_count > 0)
                        {
                            str = str + "(" + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.RIGHT_CLICK_NOTE] + ")";
                        }

                        UPdateNetState(str);
                    }
                    // Written on every Ethernet pass, so the device-state label stays on entry 2
                    // even after USB events change it.
                    ClassGloalVar.tssDevSate_disp_index = 2;
                }
                else
                {
                    // On switching out of Ethernet mode, the network-count label is cleared once.
                    if (this_comm_mode != ClassGloalVar.comm_mode)
                    {
                        this_comm_mode = ClassGloalVar.comm_mode;
                        UPdateNetState("");
                    }
                    if (Comm.read_dev_info_sucess_flag == false)
                    {
                        // A device query starts only when the device info has not been read yet, a
                        // HID device is present, no Comm session is running and the mode is USB.
                        // The flags checked here are what keep this from starting a new thread on
                        // every pass.
                        if (ClassGloalVar.hid_plug_in_flag == true && Comm.this_use_flag != true && ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
                        {
                            StatUsbComm();
                        }
                    }
                    // Each pass acknowledges the busy flag by clearing it. This lets other code
                    // see that the loop is still running.
                    if (Comm.main_thread_busy_flag == true)
                    {
                        Comm.main_thread_busy_flag = false;
                    }
                }


                
            }
        }

        //更新界面委托
        public void UPdateNetState(String str)
        {
            // Unlike UPdateStatusText, this waits for the UI thread. The call at the start of
            // MainThread therefore blocks until the form can process messages.
            this.Invoke(this.UpdateNetStateDelegate, new Object[] { str });
        }
        //更新界面回调
        private void UpdateNetStateCallBack(String str)
        {
            tssNetDevCount.Text = str;
        }
        //状态栏文字在界面线程中更新(Mono的界面不能在其它线程中改)
        private void UPdateStatusText(ToolStripStatusLabel tss, String str)
        {
            // BeginInvoke queues the change and returns at once, so the 10 ms loop never waits on
            // the UI. tss and str are captured by the anonymous delegate.
            this.BeginInvoke((MethodInvoker)delegate { tss.Text = str; });
        }



        private void StatUsbComm()
        {
            // Each call creates a new Comm for the find-device command and starts its thread.
            // MainThread's flag checks are what limit this to one session at a time.
            Comm myComm = new Comm(this, MyTag.COMM_DATA_FIND_DEV);
            myComm.myUsbThread.Start();
        }
        public void UsbSendDataProcess(byte[] p_data, int len)
        {
            int p_data_index = 0;
            int num_len = 0;
            int i = 0;
            int old_len = 0;
            // tmpbuf is reused for every report. Byte 0 is never written and stays zero, and each
            // chunk overwrites bytes 1–64.
            byte[] tmpbuf = new byte[65];
            // Reports always carry 64 data bytes after a zero byte 0. Short data still reads 64
            // bytes of p_data, so the caller's array must be at least 64 long even when len is
            // smaller.
            if (len < 64)
            {

                for (i = 1; i < 65; i++)
                {
                    tmpbuf[i] = p_data[i - 1];
                }
                UsbSend(tmpbuf, 65);

            }
            else
            {
                num_len = len;
                old_len = num_len;
                // Sends full 64-byte chunks and pads only when fewer than 40 bytes remain. With
                // len 100, the first report carries bytes 0–63 and the second carries 64–99 plus
                // zero padding. With len 64, there is exactly one report. If 40–63 bytes remain, a
                // full 64 bytes are copied, so p_data must reach the next 64-byte boundary.
                while (num_len > 0)
                {
                    if (num_len < 40)
                    {
                        for (i = 1; i < 65; i++)
                        {
                            if (p_data_index + i - 1 < old_len)
                            {
                                tmpbuf[i] = p_data[p_data_index + i - 1];
                            }
                            else
                            {
                                tmpbuf[i] = 0;
                            }

                        }
                        UsbSend(tmpbuf, 65);
                        break;
                    }
                    else
                    {
                        for (i = 1; i < 65; i++)
                        {
                            tmpbuf[i] = p_data[p_data_index + i - 1];
                        }
                        UsbSend(tmpbuf, 65);
                        p_data_index += 64;
                        num_len -= 64;
                        if (num_len <= 0)
                        {
                            break;
                        }
                    }
                }
            }
        }

        private void UsbSend(byte[] p_data, int len)
        {
            try
            {
                // The len argument is ignored and 65 bytes are always copied, so p_data must hold
                // at least 65 bytes.
                len = 65;
                byte[] data = new byte[len];

                for (int i = 0; i < len; i++)
                {
                    data[i] = p_data[i];
                }

                // If no device is attached, the report is dropped without any message. Only
                // exceptions are reported.
                if (usb.SpecifiedDevice != null)
                {
                    usb.SpecifiedDevice.SendData(data);
                }
            }
            catch (Exception er)
            {
                MessageBox.Show(er.ToString());
            }
        }

        private void Sniffer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The polling loop is aborted first, so it stops calling Invoke on a form that is
            // closing.
            myMainThread.Abort();

            int num = 0;
            int i = 0;
            byte[] lab_buff = new byte[512];
            // MakeSaveLabInfoData fills lab_buff and returns how many bytes are used. Each byte
            // becomes one LabTab row.
            num = ClassGloalVar.MakeSaveLabInfoData(lab_buff);
            thisConnection.Open();
            //删除原有的设定
            {
                // An explicit delete is needed because dt_lab.Rows.Clear removes rows without
                // marking them Deleted. adapter_lab.Update then only inserts the new rows and
                // never removes the old ones.
                OleDbCommand cmdb = new OleDbCommand("Delete * from LabTab", this.thisConnection);
                cmdb.ExecuteNonQuery();
            }
            thisConnection.Close();
            dt_lab.Rows.Clear();
            for (i = 0; i < num; i++)
            {
                if (i >= dt_lab.Rows.Count)
                {
                    dt_lab.Rows.Add();
                }
                // Rows are numbered from 1 in column 0, and column 1 holds the byte value. For
                // example, the third byte is stored as row (3, lab_buff[2]).
                dt_lab.Rows[i][0] = i + 1;
                dt_lab.Rows[i][1] = lab_buff[i];
            }

            adapter_lab.Update(dt_lab);

            //自动保存文件
            SaveDefPluFile();
            // Environment.Exit ends the whole process, including Comm threads still running, right
            // after the files are saved.
            Environment.Exit(0);
        }

        private void mniSearchNetDev_Click(object sender, EventArgs e)
        {
            // The path is built from the current working directory, which can differ from the
            // program's folder. WaitForExit blocks the UI thread until the search tool closes.
            string execPath = Directory.GetCurrentDirectory() + "\\";
            execPath = execPath + "SearchDev.exe";
            Process p = Process.Start(execPath);
            p.WaitForExit();
        }


        private void InitDispLanguage()
        {
            // Every caption is looked up as language_str_group[language_mode][index], so each
            // language table must have an entry at every index used here.
            this.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][8];

            //菜单
            mniLanguage.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][221];
            mniCh.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][222];
            mniEn.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][223];
            mniSearchNetDev.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.ToolbarS_SEARCH_NET_DEV];
            mniCommMode.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.ToolbarS_COMM_MODE];
            mniUsbComm.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.ToolbarS_COMM_USB];
            mniEthComm.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.ToolbarS_COMM_ETH];
            mniCommSet.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.ToolbarS_SETTING];
            mniUserManger.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.ToolbarS_USER_MT];
            mniHelp.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.ToolbarS_HELP];
            mniQrCode.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.ToolbarS_QRCODE];
            mniAbout.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][MyTag.ToolbarS_ABOUT];


            tabWelcom.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][12];
            tabPlu.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][13];
            tabShortKey.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][14];
            tabSaleRecord.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][15];

            tabSaleReport.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][16];
            tabPaperSet.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][17];
            tabSetPara.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][18];
            tabLabDesgn.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][19];
            tabSysUpdate.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][20];

            // Invalidating the tab control makes the tab headers repaint with their new text.
            this.tabControl.Invalidate();

            //PLU控件
            btnMakePlu.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][36];
            btnPluDown.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][37];
            btnPluRead.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][38];
            btnExportPlu.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][39];
            btnImportPlu.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][40];
            btnAddPlu.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][41];
            btnOpenPluFile.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][95];
            btnSavePluFile.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][97];
            btnSaveAsPlu.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][96];

            // The flag is false while the dataGridKey headers change, so code that checks it can
            // tell these edits are in progress.
            ClassGloalVar.dg_key_init_finish_flag = false;
            dataGridKey.Columns[0].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][42];
            dataGridKey.Columns[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][27];
            dataGridKey.Columns[2].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][28];
            ClassGloalVar.dg_key_init_finish_flag = true;

            //键盘控件

            grpShortKey.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][43];
            labKeyBoardSel.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][132];
            btnPrintShortKeyFace.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][43];
            btnDownShortKey.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][37];
            btnReadShortKey.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][38];

            //下拉列表

            cboDataPluMode.Items.Clear();
            cboDataPluMode.Items.AddRange(ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode]);

            cboPaperFont.Items.Clear();
            cboPaperFont.Items.AddRange(ClassGloalVar.paper_font_group[ClassGloalVar.language_mode]);

            cboCodeSet.Items.Clear();
            cboCodeSet.Items.AddRange(ClassGloalVar.code_type_str[ClassGloalVar.language_mode]);

            cboKeyBoardIndex.Items.Clear();
            cboKeyBoardIndex.Items.AddRange(ClassGloalVar.key_board_str[ClassGloalVar.language_mode]);

            //销售记录控件
            gridSaleRecord.Columns[0].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][44];
            gridSaleRecord.Columns[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][27];
            gridSaleRecord.Columns[2].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][28];
            gridSaleRecord.Columns[3].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][45];
            gridSaleRecord.Columns[4].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][31];
            gridSaleRecord.Columns[5].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][46];
            gridSaleRecord.Columns[6].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][47];
            gridSaleRecord.Columns[7].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][48];
            gridSaleRecord.Columns[8].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][49];
            gridSaleRecord.Columns[9].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][50];
            gridSaleRecord.Columns[10].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][51];

            lblCurAddr.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][57];
            btnReadSaleData.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][38];
            btnPrintRecord.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][65];
            btnQueryRecord.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][63];
            btnClrRecord.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][64];


            grpReportType.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][66];
            rbDayReport.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][67];
            rbMonthReport.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][68];
            rbDevReport.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][69];

            labReportAddr.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][58];

            grpReportPlu.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][59];
            label24.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][60];
            label23.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][61];

            grpReportDate.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][62];
            label19.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][61];
            label20.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][60];

            btnPrintReport.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][65];
            btnQueryReport.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][63];

            //基本设置
            InitBaseSetLanguage();

            //系统更新
            InitSysTabLanguage();
            //标签
            InitLabTabLanguage();
        }
        private void InitSysTabLanguage()
        {
            btnUpdatePrg.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][99];
            btnClrAllRecord.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][100];
        }

        /// <summary>
        /// Matches any file in the current working directory whose name contains file_name as a
        /// case-sensitive substring. For example, "plu" matches "myplu.dat". Subfolders are not
        /// searched, and the method returns false when nothing matches.
        /// </summary>
        private bool SearchFile(string file_name)
        {
            bool ret = false;
            String appStartPath = "";
            //获取程序当前路径
            appStartPath = Directory.GetCurrentDirectory();//获取应用程序的当前工作目录
            //找寻所有文件
            DirectoryInfo dirInfo = new DirectoryInfo(appStartPath);
            FileInfo[] files = dirInfo.GetFiles();
            for (int i = 0; i < files.Length; i++)
            {
                if (files[i].Name.Contains(file_name) == true)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }
    }
}
