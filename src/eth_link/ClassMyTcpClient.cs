/*
 * Drives one TCP conversation with a device on a fixed port. Connect opens the socket with a
 * timeout, and a worker thread (TcpClientThread) then runs a state machine that first queries the
 * device and then performs one requested operation: a program or font upgrade, or a PLU, label,
 * receipt, shortcut-key, parameter, time or sales transfer. For each step TcpCommSetUpData fills
 * the shared send buffer, SendTcpData writes it asynchronously, and the worker polls every 5 ms
 * for an acknowledgement, resending up to three times before reporting failure. Received bytes
 * arrive on an asynchronous read callback and are appended to the receive buffer; TcpDataProcess
 * matches each reply against comm_wait_cmd and cur_frame_no, hands the payload to a
 * Process...Frame parser that updates the main form, and raises comm_ack_ok_state for the worker.
 * The thread must be started only after Connect succeeds, and when its loop ends it sends one last
 * byte whose write callback closes the socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using System.Threading;

namespace UsbApp
{
    /// <summary>
    /// Each instance serves one device row. The constructor prepares the socket, buffers and thread
    /// but neither connects nor starts anything. Connect opens the socket. The caller then starts
    /// MyTcpClientThread, which runs the single operation chosen at construction and closes the
    /// socket when it finishes.
    /// </summary>
    class ClassMyTcpClient
    {
        /// <summary>
        /// Operation the state machine is executing; the wait state switches on it. Setting it to
        /// COMM_DATA_NULL makes the next pass through the null state end the thread. A finished
        /// sales read replaces it with COMM_DATA_WIPE_SALE_RECORD so that a wipe follows.
        /// </summary>
        private byte comm_data_operate_type;//命令类型
        /// <summary>
        /// Frame or record counter for the current operation, used both to build each request and
        /// to accept only the reply whose echoed number matches. TcpCommSetUpData writes 0xffff
        /// here as the marker of the final checksum frame in program and font upgrades.
        /// </summary>
        private int cur_frame_no;//当前帧号
        /// <summary>
        /// Shared request buffer. TcpCommSetUpData fills buf and len, and the first send and every
        /// resend transmit it exactly as built, so it is rebuilt only when the state machine passes
        /// through the setup state.
        /// </summary>
        private COMM_SEND_DATA tcp_send_buf;//通信发送缓冲
        /// <summary>
        /// Accumulates received bytes until TcpDataProcess recognises a frame. len is stored
        /// through byte casts, so ReadCallback never fills it past 255 and the parser drops it
        /// after 250 bytes without a terminator.
        /// </summary>
        private COMM_REC_DATA tcp_rec_buf;//通信接受缓冲
        private FormMain frm_main;//主窗口
        /// <summary>
        /// Running sum of every program byte sent in data frames 1 onward. It is reset when frame 0
        /// is built, and the 16 header bytes of frame 0 are not added. It goes out as four bytes,
        /// high byte first, in the final 0xffff frame.
        /// </summary>
        private int prg_file_check_sum_val;//程序文件校验和
        /// <summary>
        /// Running sum of the font bytes sent. It starts at 0 with the object and is written low
        /// byte first in the final font frame, the opposite order to the program checksum.
        /// </summary>
        private int font_file_check_sum_val;//字库文件校验和
        private TcpClient client;//客户端
        /// <summary>
        /// Receives every progress, success and failure text, keyed by tcp_client_index.
        /// </summary>
        private FormEthCommState class_eth_state;//记录tcp状态
        private NetworkStream networkStream;//网络流
        /// <summary>
        /// Set true after the device query succeeds and after a PLU download finishes.
        /// </summary>
        private bool read_dev_info_sucess_flag = false;
        /// <summary>
        /// Counts 5 ms polls since the last fresh send or the last timeout. The wait state compares
        /// it with 400, 600 or 800, so a step times out after at least about 2, 3 or 4 seconds.
        /// </summary>
        private int comm_delay = 0;//阻塞标志
        /// <summary>
        /// Becomes 1 once TcpDataProcess, running on the read-callback thread, has accepted the
        /// reply for the current step. The worker thread reads it and clears it before each fresh
        /// send, so it is written on both threads.
        /// </summary>
        private int comm_ack_ok_state = 0;
        /// <summary>
        /// Resends made for the current frame. It is reset on each fresh send and may reach 3, so a
        /// frame goes out at most four times before the operation is reported as failed.
        /// </summary>
        private int re_send_count = 0;
        /// <summary>
        /// Row index of this device, used for status text and for ClassSearchNet.myNetDevList
        /// lookups.
        /// </summary>
        private int tcp_client_index;
        /// <summary>
        /// Command byte the next reply must carry. TcpCommSetUpData sets it for single-step
        /// operations, and the wait state advances it for multi-stage ones. The null state resets
        /// it to 0, which is what makes those operations start at their first stage. TcpDataProcess
        /// also chooses its minimum frame length from it.
        /// </summary>
        private byte comm_wait_cmd;//通信命令类型
        /// <summary>
        /// Result stored by ProcessUpdatePrgFrame: -1 when the reply's byte 6 is '1', otherwise 0.
        /// The wait state uses it to stop after frame 0 and to choose the final status text.
        /// </summary>
        private int update_prg_finish_state;//下载程序是否完成
        private int serve_port;//通信端口
        private IPAddress serviceIp;//IP变量
        /// <summary>
        /// Set when a read returns 0 bytes, which means the peer closed. ReadCallback then stops
        /// re-arming reads.
        /// </summary>
        public bool isExit = false;//线程退出
        /// <summary>
        /// Reset by Connect and set in the finally block of CallBackMethod. Connect therefore wakes
        /// as soon as the attempt ends either way, or gives up after its timeout.
        /// </summary>
        ManualResetEvent TimeoutObject = new ManualResetEvent(false);//判断连接成功还是失败
        /// <summary>
        /// Keeps the exception thrown while completing the connection attempt; each Connect clears
        /// it first.
        /// </summary>
        private Exception socketexception;//TCP连接中的异常
        /// <summary>
        /// Written by CallBackMethod, SendBack and ReadCallback. The worker loop exits on its next
        /// poll whenever it is false.
        /// </summary>
        public bool IsConnectionSuccessful = false;//记录TCP连接的状态
        /// <summary>
        /// Built in the constructor around TcpClientThread but not started there; the owner starts
        /// it.
        /// </summary>
        public Thread MyTcpClientThread;//线程通信变量
        /// <summary>
        /// Public, so it can also be set from outside to stop the loop on its next poll. Once true,
        /// SendBack closes the socket after its write completes and ReadCallback ignores further
        /// data.
        /// </summary>
        public bool thread_exit_flag;//线程退出标志
        /// <summary>
        /// 初始化上位机与下位机TCP连接
        /// </summary>
        /// <param name="index">IP地址在DataGridView中的序号</param>
        /// <param name="str_ip">下位机的IP地址</param>
        /// <param name="class_state">上位机的TCP连接状态的类名实例</param>
        /// <param name="frm">主窗体</param>
        /// <param name="comm_data_type">通信的数据类型选择</param>
        public ClassMyTcpClient(int index, string str_ip, FormEthCommState class_state, FormMain frm, byte comm_data_type)
        {
            comm_data_operate_type = comm_data_type;
            frm_main = frm;
            class_eth_state = class_state;
            // Only IPv4 sockets are created, so str_ip is expected to be an IPv4 address;
            // IPAddress.Parse throws FormatException for malformed text.
            client = new TcpClient(AddressFamily.InterNetwork);
            serviceIp = IPAddress.Parse(str_ip);
            // Every device is reached on this one fixed port.
            serve_port = 4001;
            tcp_client_index = index;
            // The thread is only constructed here. Starting it before Connect succeeds would make
            // it exit at once, because IsConnectionSuccessful is still false.
            ThreadStart ts = new ThreadStart(TcpClientThread);
            MyTcpClientThread = new Thread(ts);
            tcp_send_buf = new COMM_SEND_DATA(0);
            tcp_rec_buf = new COMM_REC_DATA(0);
            thread_exit_flag = false;
            update_prg_finish_state = 0;
            // The program checksum starts at 0 and is reset again when frame 0 of a program
            // upgrade is built.
            prg_file_check_sum_val = 0;
        }
          /// <summary>
        /// TCP连接
        /// </summary>
        /// <param name="timeoutMSec">取消TCP连接时间（毫秒）</param>
        /// <returns>返回真表示连接成功，返回假表示连接失败</returns>
        public bool Connect(int timeoutMSec)
        {
            // Reset before each attempt so that a signal left over from an earlier attempt cannot
            // end this wait early.
            TimeoutObject.Reset();
            socketexception = null;
            // The callback runs on a pool thread and gets the client through AsyncState; it sets
            // TimeoutObject whether the connect succeeds or throws.
            client.BeginConnect(serviceIp, serve_port, new AsyncCallback(CallBackMethod), client);//判断是否连接工作
            // True when the callback signalled within timeoutMSec. The result then comes from
            // IsConnectionSuccessful, which the callback set before signalling.
            if (TimeoutObject.WaitOne(timeoutMSec, false))//判断是否超时
            {
                if (IsConnectionSuccessful)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // On timeout the socket is closed so the pending attempt is abandoned, and the
                // caller gets false.
                client.Close();//关闭TCP的连接
                return false;
            }
        }
        /// <summary>
        /// 关闭TCP连接
        /// </summary>
        public void CloseConnet()
        {
        }
        /// <summary>
        /// 线程通信线程函数
        /// </summary>
        private void TcpClientThread()
        {
            byte tcp_state;
            // Shared count of worker threads, incremented once each time this method starts.
            ClassGloalVar.tcp_comm_thread_count++;
            comm_wait_cmd = 0;
            // Cleared so that a sales read in this run ends only when ProcessAskSaleFrame sees the
            // device's end marker.
            ClassGloalVar.read_sale_finish_flag = false;
            tcp_state = MyCommState.COMM_NULL_STATE;
            // op_type keeps the requested operation while the device query runs first. The font
            // upgrade is the only operation that skips the query; it starts directly at frame 0.
            byte op_type = MyTag.COMM_DATA_UPGRADE_FONT;
            if (comm_data_operate_type == MyTag.COMM_DATA_UPGRADE_FONT)//下载字库
            {
                cur_frame_no = 0;
            }
            else
            {
                // Every other operation is deferred. COMM_DATA_FIND_DEV runs first with frame 1,
                // and its success handler restores op_type.
                op_type = comm_data_operate_type;
                comm_data_operate_type = MyTag.COMM_DATA_FIND_DEV;
                cur_frame_no = 1;
            }
            while (true)
            {
                // Each pass sleeps at least 5 ms; this is the tick that comm_delay counts toward
                // the timeouts.
                Thread.Sleep(5);//通信延迟
                // The three exit checks run before any state work. A lost connection, an outside
                // stop request or a switch to USB mode therefore ends the loop within one poll,
                // even in the middle of an operation.
                if (!IsConnectionSuccessful)//连接不成功
                {
                    break;
                }
                if (thread_exit_flag)//与设备无通信
                {
                    break;
                }
                if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
                {
                    break;
                }
                // Null state, where every operation starts and ends. It clears comm_wait_cmd so
                // multi-stage operations begin at stage 0. It then starts the operation held in
                // comm_data_operate_type or, when that is COMM_DATA_NULL, ends the thread.
                if (tcp_state == MyCommState.COMM_NULL_STATE)
                {
                    comm_wait_cmd = 0;
                    if (comm_data_operate_type != MyTag.COMM_DATA_NULL)
                    {
                        // Comm.PopAllByte is applied to the receive buffer before the first
                        // request of each operation.
                        Comm.PopAllByte(tcp_rec_buf.buf, tcp_rec_buf.len);
                        tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                    }
                    else
                    {
                        // Reaching the null state with no operation is the normal way the thread
                        // finishes. Every success and failure path sets COMM_DATA_NULL, except the
                        // sales read, which chains a wipe.
                        thread_exit_flag = true;
                        break;
                    }
                }
                else if (tcp_state == MyCommState.COMM_SETUP_DATA_STATE)
                {
                    // Builds the request for the current operation and frame. It also sets
                    // comm_wait_cmd and, for the final upgrade frame or a single PLU, may rewrite
                    // cur_frame_no.
                    TcpCommSetUpData(comm_data_operate_type, cur_frame_no);
                    tcp_state = MyCommState.COMM_SEND_STATE;
                }
                else if (tcp_state == MyCommState.COMM_SEND_STATE)
                {
                    comm_ack_ok_state = 0;//发送前清应答, 快速应答不被清掉
                    // On a fresh send the delay and retry counters restart here, not in the resend
                    // state, so the limit of three resends applies to each frame separately.
                    SendTcpData(tcp_send_buf.buf, tcp_send_buf.len);
                    tcp_state = MyCommState.COMM_WAIT_COMM_SUCESS_STATE;
                    comm_delay = 0;
                    re_send_count = 0;
                }
                else if (tcp_state == MyCommState.COMM_RESEND_STATE)
                {
                    // A resend transmits the buffer exactly as last built and leaves
                    // comm_ack_ok_state alone, so a late reply to the earlier copy still counts.
                    SendTcpData(tcp_send_buf.buf, tcp_send_buf.len);
                    tcp_state = MyCommState.COMM_WAIT_COMM_SUCESS_STATE;
                }
                else if (tcp_state == MyCommState.COMM_WAIT_COMM_SUCESS_STATE)
                {
                    if (comm_data_operate_type == MyTag.COMM_DATA_UPDATE_PRG)//程序更新与检测
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_ack_ok_state = 0;
                            // 0xffff means the acknowledged frame was the final checksum frame,
                            // which TcpCommSetUpData emits after the last data frame.
                            // update_prg_finish_state from that reply selects the success or the
                            // failure text.
                            if (cur_frame_no == 0xffff)
                            {
                                if (update_prg_finish_state == 0)
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][186]);
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][247]);
                                }
                                tcp_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            }
                            else
                            {
                                // Frame 0 is the 16-byte header frame. A reply that set
                                // update_prg_finish_state to -1 stops the upgrade here, with a
                                // message built from the device's factory and hardware ids from
                                // ClassSearchNet plus a file-name pattern.
                                if (cur_frame_no == 0)
                                {
                                    if (update_prg_finish_state == 0)
                                    {
                                        cur_frame_no = cur_frame_no + 1;
                                        tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                                    }
                                    else
                                    {
                                        string str = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][185] + ClassSearchNet.myNetDevList[tcp_client_index].str_factory_id
                                            + ClassSearchNet.myNetDevList[tcp_client_index].str_hard_id + "***.bin";
                                        class_eth_state.SetIpState(tcp_client_index, str);
                                        tcp_state = MyCommState.COMM_NULL_STATE;
                                        comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    }
                                }
                                else
                                {
                                    cur_frame_no = cur_frame_no + 1;
                                    tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                            }
                        }
                        else
                        {
                            // The program branch waits 600 polls, longer than most operations,
                            // before resending.
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 600)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][203]
                                        + re_send_count.ToString());
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][187]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_UPGRADE_FONT)//字库升级
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_ack_ok_state = 0;
                            if (cur_frame_no == 0xffff)
                            {
                                // The font branch shows fixed texts instead of entries from
                                // language_str_group.
                                class_eth_state.SetIpState(tcp_client_index, "升级字库完成");
                                tcp_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            }
                            else
                            {
                                // Font frames count from 0 with no separate header frame. Each
                                // acknowledgement moves to the next 1024-byte block until
                                // TcpCommSetUpData switches to 0xffff.
                                cur_frame_no = cur_frame_no + 1;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 600)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                    class_eth_state.SetIpState(tcp_client_index, "重传字库" + re_send_count.ToString());
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, "字库下载失败");
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_FIND_DEV)//寻找设备并读取基本信息
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            // Query succeeded, so the deferred operation is restored. Program
                            // upgrade and both shortcut-key operations restart from frame 0; the
                            // others keep frame 1, where their own counters begin. The null state
                            // then clears comm_wait_cmd and starts the operation.
                            class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][202]);
                            tcp_state = MyCommState.COMM_NULL_STATE;
                            comm_data_operate_type = op_type;
                            if (comm_data_operate_type == MyTag.COMM_DATA_UPDATE_PRG || comm_data_operate_type == MyTag.COMM_DATA_WRITE_SHORT_KEY || comm_data_operate_type == MyTag.COMM_DATA_READ_SHORT_KEY)
                            {
                                cur_frame_no = 0;
                            }
                            read_dev_info_sucess_flag = true;
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            // The device query and most later operations use a 400-poll timeout,
                            // and failed attempts update the status text with the resend number.
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][203]
                                        + re_send_count.ToString());
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][204]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if ((comm_data_operate_type == MyTag.COMM_DATA_DOWN_PLU) || (comm_data_operate_type == MyTag.COMM_DATA_DOWN_ONE_PLU))//下载商品
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            // A download continues while the current number is below both
                            // Comm.plu_num and the grid row count, and a single-PLU download
                            // always stops after one frame. Example: with plu_num 100 and 30 grid
                            // rows, frames 1 to 30 are sent, and after frame 30 the test 30 < 30
                            // fails.
                            if ((cur_frame_no < Comm.plu_num) && (cur_frame_no < frm_main.dataGridPlu.Rows.Count) && (comm_data_operate_type != MyTag.COMM_DATA_DOWN_ONE_PLU))
                            {
                                cur_frame_no = cur_frame_no + 1;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else
                            {
                                class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][188]);
                                tcp_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                read_dev_info_sucess_flag = true;
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                // PLU resends do not update the status text.
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][189]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_READ_PLU)//读取商品
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            // Reads numbers 1 through Comm.plu_num. A "noplu" reply is still
                            // acknowledged by TcpDataProcess, so empty numbers do not end the read
                            // early.
                            if (cur_frame_no < Comm.plu_num)
                            {
                                cur_frame_no = cur_frame_no + 1;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else
                            {
                                class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][190]);
                                tcp_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][191]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_WIPE_SALE_RECORD)//清销售记录
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][171]);
                            tcp_state = MyCommState.COMM_NULL_STATE;
                            comm_data_operate_type = MyTag.COMM_DATA_NULL;
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            // Wiping allows 800 polls, the longest wait in this loop.
                            if (comm_delay > 800)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][172]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_READ_SALE_DATA)//读取销售数据
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            // read_sale_finish_flag is set by ProcessAskSaleFrame when the device
                            // reports the end of its records. Until then, each acknowledged record
                            // asks for the next number.
                            if (ClassGloalVar.read_sale_finish_flag == false)
                            {
                                cur_frame_no = cur_frame_no + 1;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else
                            {
                                tcp_state = MyCommState.COMM_NULL_STATE;
                                // After the last record the operation becomes a wipe, so a
                                // completed sales read is always followed by a wipe request. No
                                // completion text is shown for the read itself.
                                comm_data_operate_type = MyTag.COMM_DATA_WIPE_SALE_RECORD;
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][174]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_READ_SHORT_KEY)//读取快捷键
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            // Shortcut pages run from frame 0 (set after the device query) to
                            // frame 6: seven pages of 36 keys each.
                            if (cur_frame_no < 6)
                            {
                                cur_frame_no = cur_frame_no + 1;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else
                            {
                                class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][165]);
                                tcp_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][166]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_WRITE_SHORT_KEY)//写入快捷键
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            // Writing uses the same seven pages, 0 to 6, as reading.
                            if (cur_frame_no < 6)
                            {
                                cur_frame_no = cur_frame_no + 1;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else
                            {
                                class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][168]);
                                tcp_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][169]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_WRITE_PAPER)//下载小票
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_delay = 0;
                            re_send_count = 0;
                            // Stage 1 (comm_wait_cmd 0, then CMD_WRITE_PAPER_PARA_TYPE) sends the
                            // per-row settings. Its acknowledgement moves to the text stage, which
                            // sends nine frames numbered 1 to 9 under CMD_WRITE_SPECIAL_TYPE.
                            if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_PAPER_PARA_TYPE)
                            {
                                cur_frame_no = 1;
                                comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)
                            {
                                cur_frame_no = 1;
                                comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE)
                            {
                                // Text frames 1 to 9 correspond to receipt grid rows 0 to 8.
                                if (cur_frame_no < 9)
                                {
                                    cur_frame_no = cur_frame_no + 1;
                                    tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    class_eth_state.SetIpState(tcp_client_index, "下载小票完成");
                                }
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, "下载小票失败");
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_READ_PAPER)//读取小票
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_delay = 0;
                            re_send_count = 0;
                            if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_PAPER_PARA_TYPE)
                            {
                                cur_frame_no = 1;
                                comm_wait_cmd = MyCommWaitCmd.CMD_READ_SPECIAL_TYPE;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SPECIAL_TYPE)
                            {
                                if (cur_frame_no < 9)
                                {
                                    cur_frame_no = cur_frame_no + 1;
                                    tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][252]);
                                }
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][193]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_WRITE_LAB)//下载机型信息
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_delay = 0;
                            re_send_count = 0;
                            // Writing labels runs four stages: two frames cut from
                            // ClassGloalVar.MakeSaveLabInfoData, then text frames under
                            // CMD_WRITE_TXT_TYPE, then one parameter frame. Only the text stage
                            // repeats.
                            if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_FUN_INFO)
                            {
                                comm_wait_cmd = MyCommWaitCmd.CMD_ACK_DOWN_LAB_TXT_INFO;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_TXT_INFO)
                            {
                                comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_TXT_TYPE;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)
                            {
                                // cur_frame_no still holds 1 from the device query, so the text
                                // stage sends frames 1 to 32 before moving to the parameter frame.
                                if (cur_frame_no < 32)
                                {
                                    cur_frame_no = cur_frame_no + 1;
                                    tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_LAB_PARA;
                                    tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                            }
                            else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_LAB_PARA)
                            {
                                tcp_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][194]);
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][195]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_READ_LAB)//读取机型信息
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_delay = 0;
                            re_send_count = 0;
                            // Reading labels follows the same four stages as writing, with
                            // request-only frames.
                            if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_FUN_INFO)
                            {
                                comm_wait_cmd = MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO)
                            {
                                comm_wait_cmd = MyCommWaitCmd.CMD_READ_TXT_TYPE;
                                tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                            }
                            else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_TXT_TYPE)
                            {
                                if (cur_frame_no < 32)
                                {
                                    cur_frame_no = cur_frame_no + 1;
                                    tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                                else
                                {
                                    comm_wait_cmd = MyCommWaitCmd.CMD_READ_LAB_PARA;
                                    tcp_state = MyCommState.COMM_SETUP_DATA_STATE;
                                }
                            }
                            else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_LAB_PARA)
                            {
                                tcp_state = MyCommState.COMM_NULL_STATE;
                                comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][196]);
                            }
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][197]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_SYN_TIME)//同步时间
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_delay = 0;
                            re_send_count = 0;
                            tcp_state = MyCommState.COMM_NULL_STATE;
                            comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][198]);
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][199]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_DOWN_DEV_NO)//修改设备编号
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_delay = 0;
                            re_send_count = 0;
                            tcp_state = MyCommState.COMM_NULL_STATE;
                            comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            // Unlike the other operations, this success leaves the loop directly
                            // instead of passing through the null state; the code after the loop
                            // still runs.
                            class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][84]);
                            break;
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][233]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_READ_PARA)//读取电子秤参数
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_delay = 0;
                            re_send_count = 0;
                            tcp_state = MyCommState.COMM_NULL_STATE;
                            comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][200]);
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][201]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                    else if (comm_data_operate_type == MyTag.COMM_DATA_WRITE_PARA)//写入电子秤参数
                    {
                        if (comm_ack_ok_state == 1)
                        {
                            comm_delay = 0;
                            re_send_count = 0;
                            tcp_state = MyCommState.COMM_NULL_STATE;
                            comm_data_operate_type = MyTag.COMM_DATA_NULL;
                            class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][162]);
                        }
                        else
                        {
                            comm_delay = comm_delay + 1;
                            if (comm_delay > 400)
                            {
                                comm_delay = 0;
                                if (re_send_count < 3)
                                {
                                    tcp_state = MyCommState.COMM_RESEND_STATE;
                                    re_send_count = re_send_count + 1;
                                }
                                else
                                {
                                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][163]);
                                    tcp_state = MyCommState.COMM_NULL_STATE;
                                    comm_data_operate_type = MyTag.COMM_DATA_NULL;
                                }
                            }
                        }
                    }
                }
            }
            thread_exit_flag = true;//发送回调据此关闭连接
            if (IsConnectionSuccessful || ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // The flag was set first so that the write callback, which may run at once, sees
                // it. The byte sent is the first byte of whatever request was built last.
                SendTcpData(tcp_send_buf.buf, 1);
            }
        }
        /// <summary>
        /// 设置TCP发送数据帧
        /// </summary>
        /// <param name="comm_data_type">数据类型</param>
        /// <param name="frame_no">帧编号</param>
        private void TcpCommSetUpData(byte comm_data_type, int frame_no)
        {
            string str_value;
            float float_data;

            // Scratch bytes. Several branches replace the array with the one returned by GetBytes;
            // its size matters only where ClassGloalVar.MakeSaveLabInfoData writes into it.
            byte[] str_group = new byte[512];
            // Receives Comm.HalfToFull output for names and text lines before they are written as
            // digit pairs.
            byte[] check_group = new byte[128];

            int i = 0;
            int j = 0;
            int k = 0;
            int val;
            int len = 0;
            int frame_data_len = 0;
            int data_send_len = 0;
            int real_data_len = 0;
            // Most requests share one shape: bytes 33 and 48, the command byte, a payload of ASCII
            // digits and markers, then CR, LF and usually ETX. The upgrade branches instead use a
            // binary header, a one-byte Comm.CheckSum over all preceding bytes, and 22 as the last
            // byte.
            if (comm_data_type == MyTag.COMM_DATA_FIND_DEV)//搜寻设备
            {
                class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][205]);
                comm_wait_cmd = MyCommWaitCmd.CMD_SEARCH_ADDR;
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_SEARCH_ADDR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_UPDATE_PRG)//程序更新
            {
                comm_wait_cmd = MyCommWaitCmd.CMD_UP_PRG;
                // Frame 0 is a fixed 16-byte header taken from the start of file_data. It is the
                // only frame that resets prg_file_check_sum_val, and its bytes are not added to
                // the sum.
                if (frame_no == 0)
                {
                    frame_data_len = 16;
                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][205]);
                    // Header layout: 33, 48, command, frame number low then high, payload length
                    // low then high, payload, checksum, 22. Frame 0 is 25 bytes in total.
                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = comm_wait_cmd;
                    tcp_send_buf.buf[data_send_len++] = (byte)frame_no;
                    tcp_send_buf.buf[data_send_len++] = (byte)(frame_no >> 8);
                    tcp_send_buf.buf[data_send_len++] = (byte)(frame_data_len);
                    tcp_send_buf.buf[data_send_len++] = (byte)(frame_data_len >> 8);
                    for (i = 0; i < frame_data_len; i++)
                    {
                        tcp_send_buf.buf[data_send_len++] = ClassGloalVar.file_data[i];
                    }
                    len = data_send_len;
                    // len is captured before the checksum byte is added, so Comm.CheckSum covers
                    // everything from the first byte through the payload.
                    tcp_send_buf.buf[data_send_len++] = Comm.CheckSum(tcp_send_buf.buf, (ushort)len);
                    tcp_send_buf.buf[data_send_len++] = 22;
                    tcp_send_buf.len = data_send_len;
                    prg_file_check_sum_val = 0;
                }
                else
                {
                    // Frame n (n of 1 or more) carries file bytes from (n-1)*1024. Data frames
                    // therefore restart at offset 0, and the 16 bytes from frame 0 are sent again
                    // at the start of frame 1.
                    frame_data_len = 1024;
                    // j becomes the number of data frames, rounded up, and then the percent shown.
                    // Example: file_data_len 5000 gives 4 with remainder 904, so 5 frames; frame 3
                    // shows 3*100/5 = 60%.
                    j = ClassGloalVar.file_data_len / frame_data_len;
                    if ((ClassGloalVar.file_data_len % frame_data_len) != 0)
                    {
                        j = j + 1;
                    }
                    j = (frame_no * 100) / j;

                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][177] + j.ToString() + "%";
                    class_eth_state.SetIpState(tcp_client_index, str_value);
                    // A full frame is sent when the whole block fits. With 5000 bytes, frames 1-4
                    // (up to 4096) are full. Frame 5 is partial with 904 bytes, since 5120 - 5000
                    // = 120 < 1024. Frame 6 (1144 ≥ 1024) becomes the final checksum frame. An
                    // exact multiple such as 4096 goes straight from full frame 4 to the final
                    // frame.
                    if ((frame_data_len * frame_no) <= ClassGloalVar.file_data_len)
                    {
                        real_data_len = frame_data_len;
                        tcp_send_buf.buf[data_send_len++] = 33;
                        tcp_send_buf.buf[data_send_len++] = 48;
                        tcp_send_buf.buf[data_send_len++] = comm_wait_cmd;
                        tcp_send_buf.buf[data_send_len++] = (byte)(frame_no);
                        tcp_send_buf.buf[data_send_len++] = (byte)(frame_no >> 8);
                        tcp_send_buf.buf[data_send_len++] = (byte)(frame_data_len);
                        tcp_send_buf.buf[data_send_len++] = (byte)(frame_data_len >> 8);
                        for (i = 0; i < frame_data_len; i++)
                        {
                            tcp_send_buf.buf[data_send_len++] = ClassGloalVar.file_data[((frame_no - 1) * frame_data_len) + i];
                            prg_file_check_sum_val = prg_file_check_sum_val + tcp_send_buf.buf[data_send_len - 1];
                        }
                        len = data_send_len;
                        tcp_send_buf.buf[data_send_len++] = Comm.CheckSum(tcp_send_buf.buf, (ushort)len);
                        tcp_send_buf.buf[data_send_len++] = 22;
                        tcp_send_buf.len = data_send_len;
                    }
                    else
                    {
                        if ((frame_data_len * frame_no - ClassGloalVar.file_data_len) < frame_data_len)
                        {
                            tcp_send_buf.buf[data_send_len++] = 33;
                            tcp_send_buf.buf[data_send_len++] = 48;
                            tcp_send_buf.buf[data_send_len++] = comm_wait_cmd;
                            tcp_send_buf.buf[data_send_len++] = (byte)(frame_no);
                            tcp_send_buf.buf[data_send_len++] = (byte)(frame_no >> 8);
                            tcp_send_buf.buf[data_send_len++] = (byte)(frame_data_len);
                            tcp_send_buf.buf[data_send_len++] = (byte)(frame_data_len >> 8);
                            // real_data_len counts the bytes actually copied. The loop breaks at
                            // the end of the file before the checksum line, so only real file
                            // bytes are summed.
                            real_data_len = 0;
                            for (i = 0; i < frame_data_len; i++)
                            {
                                if (((frame_no - 1) * frame_data_len + i) < ClassGloalVar.file_data_len)
                                {
                                    real_data_len = real_data_len + 1;
                                    tcp_send_buf.buf[data_send_len++] = ClassGloalVar.file_data[((frame_no - 1) * frame_data_len) + i];
                                }
                                else
                                {
                                    break;
                                }
                                prg_file_check_sum_val = prg_file_check_sum_val + tcp_send_buf.buf[data_send_len - 1];
                            }
                            // The length first written as 1024 is patched in place, at offsets 5
                            // and 6, to the real count.
                            tcp_send_buf.buf[5] = (byte)(real_data_len);
                            tcp_send_buf.buf[6] = (byte)(real_data_len >> 8);
                            len = data_send_len;
                            tcp_send_buf.buf[data_send_len++] = Comm.CheckSum(tcp_send_buf.buf, (ushort)len);
                            tcp_send_buf.buf[data_send_len++] = 22;
                            tcp_send_buf.len = data_send_len;
                        }
                        else
                        {
                            // Writing cur_frame_no itself, not just the frame bytes, tells the
                            // wait state that the next acknowledgement ends the upgrade; the
                            // frame-number bytes become 0xFF, 0xFF.
                            cur_frame_no = 0xffff;
                            tcp_send_buf.buf[data_send_len++] = 33;
                            tcp_send_buf.buf[data_send_len++] = 48;
                            tcp_send_buf.buf[data_send_len++] = comm_wait_cmd;
                            tcp_send_buf.buf[data_send_len++] = (byte)(cur_frame_no);
                            tcp_send_buf.buf[data_send_len++] = (byte)(cur_frame_no >> 8);

                            // Payload length 4, low byte first, followed by the 32-bit checksum
                            // high byte first.
                            tcp_send_buf.buf[data_send_len++] = 0X04;
                            tcp_send_buf.buf[data_send_len++] = 0X00;

                            tcp_send_buf.buf[data_send_len++] = (byte)(prg_file_check_sum_val >> 24);
                            tcp_send_buf.buf[data_send_len++] = (byte)(prg_file_check_sum_val >> 16);
                            tcp_send_buf.buf[data_send_len++] = (byte)(prg_file_check_sum_val >> 8);
                            tcp_send_buf.buf[data_send_len++] = (byte)(prg_file_check_sum_val);
                            len = data_send_len;
                            tcp_send_buf.buf[data_send_len++] = Comm.CheckSum(tcp_send_buf.buf, (ushort)len);
                            tcp_send_buf.buf[data_send_len++] = 22;
                            tcp_send_buf.len = data_send_len;
                        }
                    }
                }
            }
            else if (comm_data_type == MyTag.COMM_DATA_UPGRADE_FONT)//字库升级
            {
                // Font frames start at 0 with no header frame, so block n covers bytes n*1024
                // onward and the fit test uses n+1. Each frame opens with 104, frame low, frame
                // high, 104, length low, length high.
                frame_data_len = 1024;

                comm_wait_cmd = MyCommWaitCmd.CMD_UP_FONT_DATA_BASE;

                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][153] + frame_no.ToString() + "条字库信息";
                class_eth_state.SetIpState(tcp_client_index, str_value);

                // Example: 3000 bytes give full frames 0 and 1 (2048 ≤ 3000). Frame 2 is partial
                // with 952 bytes (3072 - 3000 = 72 < 1024). Frame 3 is the final frame (4096 -
                // 3000 = 1096).
                if ((frame_data_len * (frame_no + 1)) <= ClassGloalVar.file_data_len)
                {
                    real_data_len = 1024;
                    tcp_send_buf.buf[data_send_len++] = 104;
                    tcp_send_buf.buf[data_send_len++] = (byte)(frame_no);
                    tcp_send_buf.buf[data_send_len++] = (byte)(frame_no >> 8);
                    tcp_send_buf.buf[data_send_len++] = 104;
                    tcp_send_buf.buf[data_send_len++] = (byte)(real_data_len);
                    tcp_send_buf.buf[data_send_len++] = (byte)(real_data_len >> 8);
                    for (i = 0; i < frame_data_len; i++)
                    {
                        tcp_send_buf.buf[data_send_len++] = ClassGloalVar.file_data[(frame_no * frame_data_len) + i];
                        font_file_check_sum_val = font_file_check_sum_val + tcp_send_buf.buf[data_send_len - 1];
                    }
                    len = data_send_len;
                    tcp_send_buf.buf[data_send_len++] = Comm.CheckSum(tcp_send_buf.buf, (ushort)len);
                    tcp_send_buf.buf[data_send_len++] = 22;
                    tcp_send_buf.len = data_send_len;
                }
                else
                {
                    if ((frame_data_len * (frame_no + 1) - ClassGloalVar.file_data_len) < frame_data_len)
                    {
                        tcp_send_buf.buf[data_send_len++] = 104;
                        tcp_send_buf.buf[data_send_len++] = (byte)(frame_no);
                        tcp_send_buf.buf[data_send_len++] = (byte)(frame_no >> 8);
                        tcp_send_buf.buf[data_send_len++] = 104;
                        // The length bytes written here are placeholders; offsets 4 and 5 are
                        // overwritten with the copied count after the loop.
                        tcp_send_buf.buf[data_send_len++] = (byte)(real_data_len);
                        tcp_send_buf.buf[data_send_len++] = (byte)(real_data_len >> 8);
                        real_data_len = 0;
                        for (i = 0; i < frame_data_len; i++)
                        {
                            if ((frame_no * frame_data_len + i) < ClassGloalVar.file_data_len)
                            {
                                real_data_len = real_data_len + 1;
                                tcp_send_buf.buf[data_send_len++] = ClassGloalVar.file_data[(frame_no * frame_data_len) + i];
                            }
                            else
                            {
                                break;
                            }
                            font_file_check_sum_val = font_file_check_sum_val + tcp_send_buf.buf[data_send_len - 1];
                        }
                        tcp_send_buf.buf[4] = (byte)(real_data_len);
                        tcp_send_buf.buf[5] = (byte)(real_data_len >> 8);
                        len = data_send_len;
                        tcp_send_buf.buf[data_send_len++] = Comm.CheckSum(tcp_send_buf.buf, (ushort)len);
                        tcp_send_buf.buf[data_send_len++] = 22;
                        tcp_send_buf.len = data_send_len;
                    }
                    else
                    {
                        // The final font frame carries 0xFF in both frame bytes, length 4, and the
                        // font checksum low byte first.
                        cur_frame_no = 0xffff;
                        tcp_send_buf.buf[data_send_len++] = 104;
                        tcp_send_buf.buf[data_send_len++] = (byte)(cur_frame_no);
                        tcp_send_buf.buf[data_send_len++] = (byte)(cur_frame_no);
                        tcp_send_buf.buf[data_send_len++] = 104;

                        tcp_send_buf.buf[data_send_len++] = 0X04;
                        tcp_send_buf.buf[data_send_len++] = 0X00;

                        tcp_send_buf.buf[data_send_len++] = (byte)(font_file_check_sum_val);
                        tcp_send_buf.buf[data_send_len++] = (byte)(font_file_check_sum_val >> 8);
                        tcp_send_buf.buf[data_send_len++] = (byte)(font_file_check_sum_val >> 16);
                        tcp_send_buf.buf[data_send_len++] = (byte)(font_file_check_sum_val >> 24);

                        len = data_send_len;
                        tcp_send_buf.buf[data_send_len++] = Comm.CheckSum(tcp_send_buf.buf, (ushort)len);
                        tcp_send_buf.buf[data_send_len++] = 22;
                        tcp_send_buf.len = data_send_len;
                    }
                }
            }
            else if ((comm_data_type == MyTag.COMM_DATA_DOWN_PLU) || (comm_data_type == MyTag.COMM_DATA_DOWN_ONE_PLU))
            {
                // For a single PLU, the number comes from the selected grid row (0-based, hence
                // +1). It is copied into cur_frame_no so the echoed number in the reply matches.
                if (comm_data_type == MyTag.COMM_DATA_DOWN_ONE_PLU)
                {
                    frame_no = frm_main.select_down_plu_row + 1;
                    cur_frame_no = frame_no;
                }
                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][153] + frame_no.ToString() + ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][129];
                class_eth_state.SetIpState(tcp_client_index, str_value);

                comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_PLU_TYPE;

                // PLU record layout: 33, 48, command, a 4-digit number, 'A', fixed-width ASCII
                // fields from grid columns 2, 3, 4, 5, 8, 7 and 6 with '0' fillers, 'B', the name
                // as digit pairs, then 'C', CR, LF, ETX.
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_WRITE_PLU_TYPE;
                // Example: number 7 is sent as "0007". Only four characters are copied, so the
                // number field is always four bytes.
                str_value = frame_no.ToString().PadLeft(4, '0');
                str_group = Encoding.ASCII.GetBytes(str_value);//PLU下载的编号 4位
                tcp_send_buf.buf[data_send_len++] = str_group[0];
                tcp_send_buf.buf[data_send_len++] = str_group[1];
                tcp_send_buf.buf[data_send_len++] = str_group[2];
                tcp_send_buf.buf[data_send_len++] = str_group[3];
                tcp_send_buf.buf[data_send_len++] = (byte)'A';
                // Column 2 is left-padded with '0' to 7 characters; the copy loop takes only the
                // first 7 bytes of a longer value.
                str_value = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[2].Value;//条码 7位
                if (str_value.Length < 7)
                {
                    str_value = str_value.ToString().PadLeft(7, '0');
                }
                str_group = Encoding.ASCII.GetBytes(str_value);
                for (i = 0; i < 7; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = str_group[i];
                }
                str_value = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[3].Value;
                if (str_value.Length < 7)
                {
                    str_value = str_value.ToString().PadLeft(7, '0');
                }

                // The decimal point is dropped, so the field width depends on the text. "12.50"
                // pads to "0012.50" and is sent as six bytes, "001250", while "1250" pads to
                // "0001250" and is sent as seven.
                str_group = Encoding.ASCII.GetBytes(str_value);
                for (i = 0; i < 7; i++)
                {
                    if (str_group[i] != (byte)'.')
                    {
                        tcp_send_buf.buf[data_send_len++] = str_group[i];
                    }
                }
                str_value = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[4].Value;
                // Column 4 is looked up in plu_mode_group for the current language and sent as one
                // digit holding its index. Unknown text sends '0'.
                i = Comm.FindStrGroupIndex(ClassGloalVar.plu_mode_group[(int)ClassGloalVar.language_mode], str_value);
                if (i != -1)
                {
                    tcp_send_buf.buf[data_send_len++] = (byte)('0' + i);  //商品属性 1位
                }
                else
                {
                    tcp_send_buf.buf[data_send_len++] = (byte)('0');
                }
                for (i = 0; i < 6; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = (byte)('0');
                }
                // Column 5 is left-padded to 3 characters and column 8 to 2, and only those widths
                // are copied.
                str_value = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[5].Value;
                if (str_value.Length < 3)
                {
                    str_value = str_value.ToString().PadLeft(3, '0');
                }
                str_group = Encoding.ASCII.GetBytes(str_value);
                for (i = 0; i < 3; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = str_group[i];
                }
                str_value = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[8].Value;//快捷键
                if (str_value.Length < 2)
                {
                    str_value = str_value.ToString().PadLeft(2, '0');
                }
                str_group = Encoding.ASCII.GetBytes(str_value);
                for (i = 0; i < 2; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = str_group[i];
                }
                for (i = 0; i < 2; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = (byte)('0');
                }
                // Column 7 is a 13-character field padded with '0' on the left.
                str_value = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[7].Value;
                if (str_value.Length < 13)
                {
                    str_value = str_value.ToString().PadLeft(13, '0');
                }
                str_group = Encoding.ASCII.GetBytes(str_value);
                for (i = 0; i < 13; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = str_group[i];
                }
                // Column 6 is sent in thousandths as five digits: "1.5" becomes 1500 and then
                // "01500". Text that does not parse sends "00000", and the int cast truncates
                // rather than rounds.
                str_value = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[6].Value;
                try
                {
                    float_data = (float)Convert.ToDouble(str_value);
                    str_value = string.Format("{0:0.000}", float_data);
                    val = (int)(float_data * 1000);

                }
                catch (Exception)
                {
                    val = 0;
                }
                str_value = val.ToString();
                if (str_value.Length < 5)
                {
                    str_value = str_value.ToString().PadLeft(5, '0');
                }
                str_group = Encoding.ASCII.GetBytes(str_value);
                for (i = 0; i < 5; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = str_group[i];
                }
                // Twenty-eight '0' fillers follow, then 'B' opens the name field.
                for (i = 0; i < 28; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = (byte)'0';
                }
                tcp_send_buf.buf[data_send_len++] = (byte)'B';
                str_value = (string)frm_main.dataGridPlu.Rows[frame_no - 1].Cells[1].Value;//商品名
                // An empty name is replaced by a space so that the name field always holds at
                // least one byte.
                if (str_value == "")
                {
                    str_value = " ";
                }
                // The name is encoded with the system default code page and converted by
                // Comm.HalfToFull. Each resulting byte is written as '0'+b/10 and '0'+b%10: 45
                // gives "45", and a byte of 100 or more puts a character above '9' first. The
                // readers in this class decode pairs with (a-'0')*10+(b-'0').
                str_group = Encoding.Default.GetBytes(str_value);
                len = Comm.HalfToFull(str_group, check_group);

                for (i = 0; i < len; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = (byte)((check_group[i] / 0x0a) + '0');
                    tcp_send_buf.buf[data_send_len++] = (byte)((check_group[i] % 0x0a) + '0');
                }
                tcp_send_buf.buf[data_send_len++] = (byte)'C';
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;

            }
            else if (comm_data_type == MyTag.COMM_DATA_READ_PLU)//读取商品
            {
                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][154] + frame_no.ToString() + ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][129];
                class_eth_state.SetIpState(tcp_client_index, str_value);

                // The read request is just the 4-digit number followed by CR and LF, with no ETX.
                // TcpDataProcess waits for at least 15 reply bytes before examining them.
                comm_wait_cmd = MyCommWaitCmd.CMD_READ_PLU_TYPE;
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_READ_PLU_TYPE;
                str_value = frame_no.ToString().PadLeft(4, '0');
                str_group = Encoding.ASCII.GetBytes(str_value);
                tcp_send_buf.buf[data_send_len++] = str_group[0];
                tcp_send_buf.buf[data_send_len++] = str_group[1];
                tcp_send_buf.buf[data_send_len++] = str_group[2];
                tcp_send_buf.buf[data_send_len++] = str_group[3];
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.len = data_send_len;

            }
            else if (comm_data_type == MyTag.COMM_DATA_WRITE_LAB)//下载机型信息
            {
                // The stage is chosen by comm_wait_cmd, which the wait state advances after each
                // acknowledgement.
                data_send_len = 0;
                if (comm_wait_cmd == 0)
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][153] + "1" + ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][155];
                    class_eth_state.SetIpState(tcp_client_index, str_value);

                    comm_wait_cmd = MyCommWaitCmd.CMD_ACK_DOWN_LAB_FUN_INFO;

                    // Stage 1 sends the first 166 bytes of MakeSaveLabInfoData's output as they
                    // are, with no header added here. Stage 2 rebuilds the same data and sends the
                    // rest, from byte 166 up to the returned length.
                    len = ClassGloalVar.MakeSaveLabInfoData(str_group);
                    for (i = 0; i < 166; i++)
                    {
                        tcp_send_buf.buf[data_send_len++] = str_group[i];
                    }
                    tcp_send_buf.len = data_send_len;
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_TXT_INFO)
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][153] + "2" + ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][155];
                    class_eth_state.SetIpState(tcp_client_index, str_value);

                    len = ClassGloalVar.MakeSaveLabInfoData(str_group);
                    for (i = 166; i < len; i++)
                    {
                        tcp_send_buf.buf[data_send_len++] = str_group[i];
                    }
                    tcp_send_buf.len = data_send_len;
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][153] + frame_no.ToString() + ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][156];
                    class_eth_state.SetIpState(tcp_client_index, str_value);
                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_WRITE_TXT_TYPE;
                    // The frame number is written as two ASCII digits from cur_frame_no, for
                    // example 17 becomes '1','7'.
                    tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no / 0x0a) + '0');
                    tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no % 0x0a) + '0');
                    tcp_send_buf.buf[data_send_len++] = (byte)'A';
                    // Text frame n takes column 2 of label grid row 23+n, so frames 1-32 cover
                    // rows 24-55. Empty cells send language text 157 instead.
                    str_value = (string)frm_main.dataGridLab.Rows[24 + frame_no - 1].Cells[2].Value;
                    if (str_value == "")
                    {
                        str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][157];
                    }
                    len = str_value.Length;

                    // Text is cut to 30 characters before encoding, and at most 60 encoded bytes
                    // are written.
                    if (len > 30)
                    {
                        str_value = str_value.Substring(0, 30);
                    }
                    str_group = Encoding.Default.GetBytes(str_value);

                    // Frames 1-16 use the Comm.HalfToFull conversion with two digits per byte.
                    // Frames 17-32 send the raw default-code-page bytes as three decimal digits
                    // each, for example 65 becomes "065". ProcessReadLabTxtFrame splits at the
                    // same line number with the matching two decoders.
                    if (frame_no <= 16)
                    {
                        len = Comm.HalfToFull(str_group, check_group);
                        if (len > 60)
                        {
                            len = 60;
                        }
                        for (i = 0; i < len; i++)
                        {
                            tcp_send_buf.buf[data_send_len++] = (byte)((check_group[i] / 0x0a) + '0');
                            tcp_send_buf.buf[data_send_len++] = (byte)((check_group[i] % 0x0a) + '0');
                        }
                    }
                    else
                    {
                        len = str_group.Length;
                        if (len > 60)
                        {
                            len = 60;
                        }
                        for (i = 0; i < len; i++)
                        {
                            tcp_send_buf.buf[data_send_len++] = (byte)(((str_group[i] % 1000) / 100) + '0');
                            tcp_send_buf.buf[data_send_len++] = (byte)(((str_group[i] % 100) / 10) + '0');
                            tcp_send_buf.buf[data_send_len++] = (byte)((str_group[i] % 10) + '0');
                        }
                    }
                    // Four '0' fillers, 'B', CR and LF end a text frame; there is no ETX.
                    tcp_send_buf.buf[data_send_len++] = (byte)'0';
                    tcp_send_buf.buf[data_send_len++] = (byte)'0';
                    tcp_send_buf.buf[data_send_len++] = (byte)'0';
                    tcp_send_buf.buf[data_send_len++] = (byte)'0';
                    tcp_send_buf.buf[data_send_len++] = (byte)'B';
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                    tcp_send_buf.len = data_send_len;
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_LAB_PARA)
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][242];
                    class_eth_state.SetIpState(tcp_client_index, str_value);
                    comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_LAB_PARA;
                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = comm_wait_cmd;

                    // The code-set combo index is mapped with CodeIndexTurn(i, 0);
                    // ProcessReadLabParaFrame maps it back with CodeIndexTurn(val, 1).
                    i = frm_main.GetCboCodeSetIndex();
                    i = ClassGloalVar.CodeIndexTurn(i, 0);

                    tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                    tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));
                    tcp_send_buf.buf[data_send_len++] = (byte)'B';
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                    tcp_send_buf.len = data_send_len;
                }
            }
            else if (comm_data_type == MyTag.COMM_DATA_READ_LAB)//读取机型信息
            {
                // Each read stage sends a short request: two info requests with "00", then text
                // requests by number, then the parameter request.
                if (comm_wait_cmd == 0)
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][154] + "1" + ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][155];
                    class_eth_state.SetIpState(tcp_client_index, str_value);

                    comm_wait_cmd = MyCommWaitCmd.CMD_ACK_UP_LAB_FUN_INFO;

                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_ACK_UP_LAB_FUN_INFO;
                    tcp_send_buf.buf[data_send_len++] = (byte)('0');
                    tcp_send_buf.buf[data_send_len++] = (byte)('0');
                    tcp_send_buf.buf[data_send_len++] = (byte)'A';
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                    tcp_send_buf.len = data_send_len;
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO)
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][154] + "2" + ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][155];
                    class_eth_state.SetIpState(tcp_client_index, str_value);
                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO;
                    tcp_send_buf.buf[data_send_len++] = (byte)('0');
                    tcp_send_buf.buf[data_send_len++] = (byte)('0');
                    tcp_send_buf.buf[data_send_len++] = (byte)'A';
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                    tcp_send_buf.len = data_send_len;
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_TXT_TYPE)//读取文本
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][154] + frame_no.ToString() + ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][156];
                    class_eth_state.SetIpState(tcp_client_index, str_value);
                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_READ_TXT_TYPE;
                    // The requested line number comes from cur_frame_no, not from the frame_no
                    // argument; the wait state keeps the two equal.
                    tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no / 0x0a) + '0');
                    tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no % 0x0a) + '0');
                    tcp_send_buf.buf[data_send_len++] = (byte)'A';
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                    tcp_send_buf.len = data_send_len;
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_LAB_PARA)
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][243];
                    class_eth_state.SetIpState(tcp_client_index, str_value);

                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = comm_wait_cmd;
                    tcp_send_buf.buf[data_send_len++] = (byte)'0';
                    tcp_send_buf.buf[data_send_len++] = (byte)'0';
                    tcp_send_buf.buf[data_send_len++] = (byte)'A';
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                    tcp_send_buf.len = data_send_len;
                }
            }
            else if (comm_data_type == MyTag.COMM_DATA_DOWN_DEV_NO)//修改设备编号
            {
                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][84];
                class_eth_state.SetIpState(tcp_client_index, str_value);

                // The wait state treats an acknowledgement of this request as the end of the
                // thread.
                comm_wait_cmd = MyCommWaitCmd.CMD_MODIFY_ADDR;

                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_MODIFY_ADDR;

                val = 0;
                tcp_send_buf.buf[data_send_len++] = (byte)((val % 1000) / 100);
                tcp_send_buf.buf[data_send_len++] = (byte)((val % 100) / 10);
                tcp_send_buf.buf[data_send_len++] = (byte)((val % 10));
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_SYN_TIME)//同步时间
            {
                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][85];
                class_eth_state.SetIpState(tcp_client_index, str_value);

                comm_wait_cmd = MyCommWaitCmd.CMD_TIME_TYPE;
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_TIME_TYPE;
                // set_time_str must hold at least 12 characters; exactly its first 12 bytes are
                // sent.
                str_value = ClassGloalVar.set_time_str;
                str_group = Encoding.Default.GetBytes(str_value);
                for (i = 0; i < 12; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = str_group[i];
                }
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_READ_PAPER)//读取小票
            {
                // Stage 1 asks for the receipt settings, and the text stage asks for line
                // cur_frame_no as two digits. tcp_send_buf.len is set after either branch.
                if (comm_wait_cmd == 0)
                {
                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][250]);
                    comm_wait_cmd = MyCommWaitCmd.CMD_READ_PAPER_PARA_TYPE;
                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = comm_wait_cmd;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SPECIAL_TYPE)
                {
                    class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][154] + frame_no.ToString());
                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_READ_SPECIAL_TYPE;
                    tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no / 0x0a) + '0');
                    tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no % 0x0a) + '0');
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                }
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_READ_PARA)//读取电子秤参数
            {
                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][158];
                class_eth_state.SetIpState(tcp_client_index, str_value);

                comm_wait_cmd = MyCommWaitCmd.CMD_READ_SYS_PARA_TYPE;
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_READ_SYS_PARA_TYPE;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_WRITE_PARA)//写入电子秤参数
            {
                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][161];
                class_eth_state.SetIpState(tcp_client_index, str_value);

                comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_SYS_PARA_TYPE;
                // The fields are two-digit indices from the form's combo boxes in a fixed order,
                // with "00" slots between some of them. ProcessReadSysParaFrame reads the device's
                // reply using its own offsets.
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_WRITE_SYS_PARA_TYPE;

                tcp_send_buf.buf[data_send_len++] = (byte)'0';
                tcp_send_buf.buf[data_send_len++] = (byte)'0';

                i = frm_main.GetCboLockPriceIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                i = frm_main.GetCboWipeZeroIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                i = frm_main.GetCboCodeSetIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                tcp_send_buf.buf[data_send_len++] = (byte)'0';
                tcp_send_buf.buf[data_send_len++] = (byte)'0';

                i = frm_main.GetCboSetFenIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                tcp_send_buf.buf[data_send_len++] = (byte)'0';
                tcp_send_buf.buf[data_send_len++] = (byte)'0';

                i = frm_main.GetCboWeightUnitIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                i = frm_main.GetCboPriceUnitIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                i = frm_main.GetCboMbDriveIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                tcp_send_buf.buf[data_send_len++] = (byte)'0';
                tcp_send_buf.buf[data_send_len++] = (byte)'0';

                i = frm_main.GetCboPrintClrIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                tcp_send_buf.buf[data_send_len++] = (byte)'0';
                tcp_send_buf.buf[data_send_len++] = (byte)'0';

                i = frm_main.GetCboSetLiIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                float.TryParse(frm_main.GetTextWipeRange(), out float_data);//空或非数字按0发送
                // Positions 0-3 and 5-6 of the "0000.00" form are sent, and position 4, the
                // current culture's decimal separator, is skipped: 12.5 becomes "0012.50" and then
                // "001250". The fixed positions assume a non-negative value below 10000.
                str_value = string.Format("{0:0000.00}", float_data);
                str_group = Encoding.Default.GetBytes(str_value);
                tcp_send_buf.buf[data_send_len++] = str_group[0];
                tcp_send_buf.buf[data_send_len++] = str_group[1];
                tcp_send_buf.buf[data_send_len++] = str_group[2];
                tcp_send_buf.buf[data_send_len++] = str_group[3];
                tcp_send_buf.buf[data_send_len++] = str_group[5];
                tcp_send_buf.buf[data_send_len++] = str_group[6];

                // The double-key index is written twice, first as two digits and then as three:
                // index 1 gives "01" followed by "001".
                i = frm_main.GetCboDoubleKeyPrintIndex();
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i / 100));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + ((i % 100) / 10));
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + (i % 10));

                tcp_send_buf.buf[data_send_len++] = (byte)'B';
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_WRITE_SHORT_KEY)//写入快捷键
            {
                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][167] + frame_no.ToString();
                class_eth_state.SetIpState(tcp_client_index, str_value);

                comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_SHORT_KEY_TYPE;
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_WRITE_SHORT_KEY_TYPE;
                tcp_send_buf.buf[data_send_len++] = (byte)'0';
                // The page number is '0' followed by one digit, so the single-digit pages 0-6 used
                // by the wait state fit.
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + frame_no);
                tcp_send_buf.buf[data_send_len++] = (byte)'A';
                // Page frame_no covers rows 36*frame_no to 36*frame_no+35; for example, page 6
                // starts at row 216. Rows at or beyond ClassGloalVar.short_key_num send "0000",
                // and each value is padded to four characters, of which the first four are sent.
                k = 36 * frame_no;
                for (i = 0; i < 36; i++)
                {
                    if ((k + i) <= (ClassGloalVar.short_key_num - 1))
                    {
                        str_value = (string)frm_main.dataGridKey.Rows[k + i].Cells[1].Value;
                    }
                    else
                    {
                        str_value = "0";
                    }
                    str_value = str_value.ToString().PadLeft(4, '0');
                    str_group = Encoding.Default.GetBytes(str_value);
                    tcp_send_buf.buf[data_send_len++] = str_group[0];
                    tcp_send_buf.buf[data_send_len++] = str_group[1];
                    tcp_send_buf.buf[data_send_len++] = str_group[2];
                    tcp_send_buf.buf[data_send_len++] = str_group[3];
                }
                tcp_send_buf.buf[data_send_len++] = (byte)'B';
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_READ_SHORT_KEY)//读取快捷键
            {
                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][164] + frame_no.ToString();
                class_eth_state.SetIpState(tcp_client_index, str_value);

                // A read request carries only the page number and fixed markers; the 36 values
                // come back in the reply.
                comm_wait_cmd = MyCommWaitCmd.CMD_READ_SHORTKEY_TYPE;
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_READ_SHORTKEY_TYPE;
                tcp_send_buf.buf[data_send_len++] = (byte)'0';
                tcp_send_buf.buf[data_send_len++] = (byte)('0' + frame_no);
                tcp_send_buf.buf[data_send_len++] = (byte)'A';
                tcp_send_buf.buf[data_send_len++] = (byte)'A';
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_WIPE_SALE_RECORD)//清销售记录
            {
                str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][170];
                class_eth_state.SetIpState(tcp_client_index, str_value);

                // The wipe request has no payload; the wait state allows it 800 polls.
                comm_wait_cmd = MyCommWaitCmd.CMD_WIPE_SALE_RECORD;
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_WIPE_SALE_RECORD;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_READ_SALE_DATA)//读取销售数据
            {
                // Frame 1 shows the start text; later frames show how many records have already
                // been read (frame_no - 1).
                if (frame_no == 1)
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][173];
                }
                else
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][175] + (frame_no - 1).ToString();
                }
                class_eth_state.SetIpState(tcp_client_index, str_value);
                comm_wait_cmd = MyCommWaitCmd.CMD_ASK_SALE_SALE_DATA;
                tcp_send_buf.buf[data_send_len++] = 33;
                tcp_send_buf.buf[data_send_len++] = 48;
                // The command byte is the literal 93, not comm_wait_cmd. The record number follows
                // as five digits, for example 12 becomes "00012".
                tcp_send_buf.buf[data_send_len++] = 93;
                str_value = frame_no.ToString().PadLeft(5, '0');
                str_group = Encoding.Default.GetBytes(str_value);
                for (i = 0; i < 5; i++)
                {
                    tcp_send_buf.buf[data_send_len++] = str_group[i];
                }
                tcp_send_buf.buf[data_send_len++] = (byte)'A';
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                tcp_send_buf.len = data_send_len;
            }
            else if (comm_data_type == MyTag.COMM_DATA_WRITE_PAPER)//下载小票
            {
                // Stage 1 sends nine settings. Each is '0' followed by the index of the row's text
                // in paper_font_group, with unknown text giving 0. Rows 1 to 8 come first and row
                // 0 last.
                if (comm_wait_cmd == 0)
                {
                    str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][178];
                    class_eth_state.SetIpState(tcp_client_index, str_value);

                    comm_wait_cmd = MyCommWaitCmd.CMD_WRITE_PAPER_PARA_TYPE;
                    len = ClassGloalVar.MakeSaveLabInfoData(str_group);
                    data_send_len = 0;
                    tcp_send_buf.buf[data_send_len++] = 33;
                    tcp_send_buf.buf[data_send_len++] = 48;
                    tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_WRITE_PAPER_PARA_TYPE;
                    for (i = 1; i < 9; i++)
                    {
                        str_value = frm_main.dataGridPaper.Rows[i].Cells[0].Value.ToString();
                        val = Comm.FindStrGroupIndex(ClassGloalVar.paper_font_group[(int)ClassGloalVar.language_mode], str_value);
                        if (val == -1)
                        {
                            val = 0;
                        }
                        tcp_send_buf.buf[data_send_len++] = (byte)('0');
                        tcp_send_buf.buf[data_send_len++] = (byte)('0' + val);
                    }
                    str_value = frm_main.dataGridPaper.Rows[0].Cells[0].Value.ToString();
                    val = Comm.FindStrGroupIndex(ClassGloalVar.paper_font_group[(int)ClassGloalVar.language_mode], str_value);
                    if (val == -1)
                    {
                        val = 0;
                    }
                    tcp_send_buf.buf[data_send_len++] = (byte)('0');
                    tcp_send_buf.buf[data_send_len++] = (byte)('0' + val);
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                    tcp_send_buf.buf[data_send_len++] = MyTag.TAG_ETX;
                    tcp_send_buf.len = data_send_len;
                }
                else
                {
                    if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)
                    {
                        str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][179];
                        class_eth_state.SetIpState(tcp_client_index, str_value);

                        tcp_send_buf.buf[data_send_len++] = 33;
                        tcp_send_buf.buf[data_send_len++] = 48;
                        tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_WRITE_TXT_TYPE;
                        // Sends receipt row 0, column 1, with the same 30-character, 60-byte,
                        // two-digits-per-byte encoding used for label text.
                        tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no / 0x0a) + '0');
                        tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no % 0x0a) + '0');
                        tcp_send_buf.buf[data_send_len++] = (byte)'A';

                        str_value = (string)frm_main.dataGridPaper.Rows[0].Cells[1].Value;
                        if (str_value == "")
                        {
                            str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][157];
                        }
                        len = str_value.Length;

                        if (len > 30)
                        {
                            str_value = str_value.Substring(0, 30);
                        }
                        str_group = Encoding.Default.GetBytes(str_value);
                        len = Comm.HalfToFull(str_group, check_group);
                        if (len > 60)
                        {
                            len = 60;
                        }
                        for (i = 0; i < len; i++)
                        {
                            tcp_send_buf.buf[data_send_len++] = (byte)((check_group[i] / 0x0a) + '0');
                            tcp_send_buf.buf[data_send_len++] = (byte)((check_group[i] % 0x0a) + '0');
                        }

                        tcp_send_buf.buf[data_send_len++] = (byte)'0';
                        tcp_send_buf.buf[data_send_len++] = (byte)'0';
                        tcp_send_buf.buf[data_send_len++] = (byte)'0';
                        tcp_send_buf.buf[data_send_len++] = (byte)'0';
                        tcp_send_buf.buf[data_send_len++] = (byte)'B';
                        tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                        tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                        tcp_send_buf.len = data_send_len;

                    }
                    else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE)
                    {
                        // Text line cur_frame_no (1-9) takes column 1 of receipt grid row
                        // cur_frame_no - 1; empty cells send language text 157.
                        str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][153] + frame_no.ToString() + "条文本";
                        class_eth_state.SetIpState(tcp_client_index, str_value);

                        tcp_send_buf.buf[data_send_len++] = 33;
                        tcp_send_buf.buf[data_send_len++] = 48;
                        tcp_send_buf.buf[data_send_len++] = MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE;
                        tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no / 0x0a) + '0');
                        tcp_send_buf.buf[data_send_len++] = (byte)((cur_frame_no % 0x0a) + '0');
                        tcp_send_buf.buf[data_send_len++] = (byte)'A';
                        str_value = (string)frm_main.dataGridPaper.Rows[cur_frame_no - 1].Cells[1].Value;
                        if (str_value == "")
                        {
                            str_value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][157];
                        }
                        len = str_value.Length;
                        if (len > 30)
                        {
                            str_value = str_value.Substring(0, 30);
                        }
                        str_group = Encoding.Default.GetBytes(str_value);
                        len = Comm.HalfToFull(str_group, check_group);
                        if (len > 60)
                        {
                            len = 60;
                        }
                        for (i = 0; i < len; i++)
                        {
                            tcp_send_buf.buf[data_send_len++] = (byte)((check_group[i] / 0x0a) + '0');
                            tcp_send_buf.buf[data_send_len++] = (byte)((check_group[i] % 0x0a) + '0');
                        }

                        tcp_send_buf.buf[data_send_len++] = (byte)'0';
                        tcp_send_buf.buf[data_send_len++] = (byte)'0';
                        tcp_send_buf.buf[data_send_len++] = (byte)'0';
                        tcp_send_buf.buf[data_send_len++] = (byte)'0';
                        tcp_send_buf.buf[data_send_len++] = (byte)'B';
                        tcp_send_buf.buf[data_send_len++] = MyTag.TAG_CR;
                        tcp_send_buf.buf[data_send_len++] = MyTag.TAG_LF;
                        tcp_send_buf.len = data_send_len;
                    }
                }
            }
        }
        /// <summary>
        /// TCP传输驱动方法
        /// </summary>
        /// <param name="ar"></param>
        private void CallBackMethod(IAsyncResult ar)
        {
            try
            {
                // Cleared first so that a failing EndConnect leaves it false even if an earlier
                // attempt had set it.
                IsConnectionSuccessful = false;
                client = (TcpClient)ar.AsyncState;
                // EndConnect throws if the connection failed. The catch records the exception, and
                // the finally block still releases Connect.
                client.EndConnect(ar);//阻塞等待方法执行结束但由于异步执行
                class_eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][206]);
                // The flag is set before the stream exists; if GetStream or BeginRead throws, the
                // catch sets it back to false.
                IsConnectionSuccessful = true;
                networkStream = client.GetStream();
                // The first read is armed here. ReadCallback arms every later one with a fresh
                // ReadObject sized to client.ReceiveBufferSize.
                ReadObject readstate = new ReadObject(networkStream, client.ReceiveBufferSize);
                networkStream.BeginRead(readstate.bytes, 0, readstate.bytes.Length, new AsyncCallback(ReadCallback), readstate);
            }
            catch (Exception e)
            {
                IsConnectionSuccessful = false;
                socketexception = e;
            }
            finally
            {
                // Always signalled, so Connect takes its timeout path only when this callback has
                // not run in time.
                TimeoutObject.Set();
            }
        }
        /// <summary>
        /// 发送TCP数据
        /// </summary>
        /// <param name="byte_buf">数组地址</param>
        /// <param name="len">发送长度</param>
        private void SendTcpData(byte[] byte_buf, int len)
        {
            try
            {
                // The write is only started here. Completion, write errors and closing the socket
                // at shutdown are handled in SendBack.
                networkStream.BeginWrite(byte_buf, 0, len, new AsyncCallback(SendBack), networkStream);
                networkStream.Flush();
            }
            catch (Exception ex)
            {
                // A failure to start the write is shown in a message box on the calling thread.
                // The state machine then carries on into its wait and resend logic.
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// 发送后的回调函数
        /// </summary>
        /// <param name="ar"></param>
        private void SendBack(IAsyncResult ar)
        {
            try
            {
                // Completes the asynchronous write. If the worker has already set
                // thread_exit_flag, this was the final byte sent after the loop, and the socket is
                // closed now.
                networkStream.EndWrite(ar);
                if (thread_exit_flag == true)
                {
                    client.Close();
                }
            }
            catch (Exception ex)
            {
                // A failed write marks the connection lost, which makes the worker loop exit on
                // its next poll.
                IsConnectionSuccessful = false;
                MessageBox.Show(ex.Message.ToString());
            }
        }
        /// <summary>
        /// 处理销售帧的解析
        /// </summary>
        /// <param name="pFrame">第n条销售数据</param>
        private void ProcessAskSaleFrame(byte[] pFrame)
        {
            int i, temp1, temp2, temp3, k, val;
            float float_data;
            string str;

            string[] str_group = new string[11];
            k = 0;
            temp2 = 100;
            temp3 = 0;
            // Frame offsets: byte 0 is 48, byte 1 the command (sale or return), bytes 2-6 the
            // five-digit record number. 'a','c' at bytes 7-8 marks the end of the records.
            if ((pFrame[7] == 'a') && (pFrame[8] == 'c'))//销售数据读取结束
            {
                // For the end marker, the row values are just "0" to "10" and mode 2 is passed to
                // UpdateGridSaleRecord. The worker sees read_sale_finish_flag once this frame is
                // acknowledged.
                for (i = 0; i < 11; i++)
                {
                    str_group[i] = i.ToString();
                }
                ClassGloalVar.read_sale_finish_flag = true;
                frm_main.UpdateGridSaleRecord(str_group, 0, 0, 2);
            }
            else
            {
                // temp1 is the record number; record 1 is later passed with mode 1 and all others
                // with mode 0.
                temp1 = ((pFrame[2] - '0') * 10000) + ((pFrame[3] - '0') * 1000) +
                                                    ((pFrame[4] - '0') * 100) + ((pFrame[5] - '0') * 10) +
                                                    (pFrame[6] - '0');

                // Bytes 10-11 form one two-digit value that packs two fields: bits 4-7 give the
                // mode index i and bits 0-3 give the month. Example: "33" is 33 = 0x21, so i = 2
                // and the month is 1, shown as "01".
                temp3 = 10;
                val = ((pFrame[temp3++] - '0') * 10) + (pFrame[temp3++] - '0');
                i = (val >> 4) & 0x0f;
                val &= 0x0f;
                str = val.ToString().PadLeft(2, '0');

                // Date and time text: "20" plus bytes 8-9 for the year, the month from above, the
                // day from 12-13, then hour, minute and second from 14-19.
                str_group[0] = "20" + (pFrame[8] - '0').ToString() + (pFrame[9] - '0').ToString() + "-"
                                    + str + "-" + (pFrame[12] - '0').ToString() + (pFrame[13] - '0').ToString()
                                    + "  " + (pFrame[14] - '0').ToString() + (pFrame[15] - '0').ToString()
                                    + ":" + (pFrame[16] - '0').ToString() + (pFrame[17] - '0').ToString()
                                    + ":" + (pFrame[18] - '0').ToString() + (pFrame[19] - '0').ToString();//销售时间

                str_group[1] = (pFrame[22] - '0').ToString() + (pFrame[23] - '0').ToString()
                                + (pFrame[24] - '0').ToString() + (pFrame[25] - '0').ToString();//商品编号

                // Bytes 22-25 give the PLU number. 0 shows language text 181, 1 to RowCount shows
                // the name from that grid row, and a larger number leaves entry 2 null.
                k = Convert.ToInt32(str_group[1]);
                if (k <= frm_main.dataGridPlu.RowCount)
                {
                    if (k == 0)
                    {
                        str_group[2] = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][181];
                    }
                    else
                    {
                        str_group[2] = (string)frm_main.dataGridPlu.Rows[k - 1].Cells[1].Value;//商品名
                    }
                }
                try
                {
                    // Bytes 26-30 are in thousandths, so "01500" becomes 1.500; a parse failure
                    // shows 0.000.
                    str = (pFrame[26] - '0').ToString() + (pFrame[27] - '0').ToString()
                            + (pFrame[28] - '0').ToString() + (pFrame[29] - '0').ToString() + (pFrame[30] - '0').ToString();
                    float_data = (float)Convert.ToDouble(str);
                    float_data /= 1000;
                    str_group[3] = string.Format("{0:0.000}", float_data);
                }
                catch
                {
                    str_group[3] = "0.000";
                }

                // Mode indices above 2 fall back to 0, so only the first three plu_mode_group
                // entries are ever shown.
                if (i > 2)
                {
                    i = 0;
                }
                str_group[4] = ClassGloalVar.plu_mode_group[(int)ClassGloalVar.language_mode][i];

                // The frame's own command byte chooses the sale or return label, since
                // TcpDataProcess accepts both.
                if (pFrame[1] == MyCommWaitCmd.CMD_ASK_SALE_SALE_DATA)
                {
                    str_group[5] = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][182];
                }
                else
                {
                    str_group[5] = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][183];
                }
                try
                {
                    // Bytes 31-36 are in hundredths ("001250" becomes 12.50). Bytes 37-43 are a
                    // seven-digit integer, val, used below as a divisor. If either parse fails,
                    // val is 0.
                    str = (pFrame[31] - '0').ToString() + (pFrame[32] - '0').ToString()
                            + (pFrame[33] - '0').ToString() + (pFrame[34] - '0').ToString()
                            + (pFrame[35] - '0').ToString() + (pFrame[36] - '0').ToString();
                    float_data = (float)Convert.ToDouble(str);
                    float_data /= 100;
                    str = string.Format("{0:0.00}", float_data);
                    str_group[6] = str;

                    str = (pFrame[37] - '0').ToString() + (pFrame[38] - '0').ToString()
                            + (pFrame[39] - '0').ToString() + (pFrame[40] - '0').ToString()
                            + (pFrame[41] - '0').ToString() + (pFrame[42] - '0').ToString()
                            + (pFrame[43] - '0').ToString();
                    val = Convert.ToInt32(str);

                }
                catch
                {
                    val = 0;
                }

                temp3 = 44;

                try
                {
                    // Bytes 44-50 are an amount in hundredths, and temp2 becomes 100*amount/val.
                    // Example: amount 2500 with val 1250 gives 200. With val 0 and a nonzero
                    // amount the expression evaluates to 10000. A failure in this block leaves
                    // temp2 at 100.
                    str = (pFrame[temp3++] - '0').ToString() + (pFrame[temp3++] - '0').ToString()//金额
                            + (pFrame[temp3++] - '0').ToString() + (pFrame[temp3++] - '0').ToString()
                            + (pFrame[temp3++] - '0').ToString() + (pFrame[temp3++] - '0').ToString()
                            + (pFrame[temp3++] - '0').ToString();
                    k = Convert.ToInt32(str);

                    if (val == 0)
                    {
                        temp2 = (k * 100) / k * 100;
                    }
                    else
                    {
                        temp2 = (k * 100) / val;
                    }
                    float_data = (float)k / 100;
                    str = string.Format("{0:0.00}", float_data);
                }
                catch
                {
                    str = "0";
                }
                str_group[7] = str;

                temp3 = 51;

                try
                {
                    str = (pFrame[temp3++] - '0').ToString() + (pFrame[temp3++] - '0').ToString()
                            + (pFrame[temp3++] - '0').ToString() + (pFrame[temp3++] - '0').ToString()
                            + (pFrame[temp3++] - '0').ToString() + (pFrame[temp3++] - '0').ToString()
                            + (pFrame[temp3++] - '0').ToString();
                    // Bytes 51-57 are decoded using temp2. When it is 100 the value is (k - 200) /
                    // 512, otherwise (k - 2*temp2 - 1) / 512, both in integer division, and the
                    // result is shown in hundredths. Example: temp2 100 and k 51400 give 51200 /
                    // 512 = 100, shown as "1.00".
                    k = Convert.ToInt32(str);
                    if (temp2 == 100)
                    {
                        k -= 200;
                        k /= 512;
                        float_data = (float)k / 100;
                        str = string.Format("{0:0.00}", float_data);
                    }
                    else
                    {
                        k = k - 2 * temp2 - 1;
                        k /= 512;
                        float_data = (float)k / 100;
                        str = string.Format("{0:0.00}", float_data);
                    }
                }
                catch
                {
                    str = "0";
                }
                str_group[8] = str;
                temp3 = 58;
                // Bytes 58-60 are in hundredths: "125" becomes 1.25.
                str = (pFrame[temp3++] - '0').ToString() + (pFrame[temp3++] - '0').ToString()
                        + (pFrame[temp3++] - '0').ToString();
                try
                {
                    k = Convert.ToInt32(str);
                    float_data = (float)k / 100;
                    str = string.Format("{0:0.00}", float_data);
                }
                catch
                {
                    str = "0";
                }

                str_group[9] = str;

                // The device address last stored by ProcessReadAddrFrame or
                // ProcessReadSysParaFrame.
                str_group[10] = ClassGloalVar.cur_usb_dev_addr;


                if (temp1 == 1)
                {
                    frm_main.UpdateGridSaleRecord(str_group, 0, temp1, 1);
                }
                else
                {
                    frm_main.UpdateGridSaleRecord(str_group, 0, temp1, 0);
                }
            }
        }
        /// <summary>
        /// 处理读取快捷键帧的解析
        /// </summary>
        /// <param name="pFrame">读取的快捷键帧</param>
        private void ProcessReadShortKeyFrame(byte[] pFrame)
        {
            int page_no = 0;
            int byte_no = 0;
            int i;
            int[] plu_val = new int[36];
            // Bytes 2-3 give the page number. From byte 5, 36 keys follow as four digits each,
            // ending at byte 148. TcpDataProcess calls this only when the page equals
            // cur_frame_no.
            page_no = (10 * (pFrame[2] - '0')) + (pFrame[3] - '0');
            byte_no = 5;
            for (i = 0; i < 36; i++)
            {
                plu_val[i] = ((pFrame[byte_no++] - '0') * 1000) + ((pFrame[byte_no++] - '0') * 100) + ((pFrame[byte_no++] - '0') * 10) + ((pFrame[byte_no++] - '0'));
            }
            frm_main.UpdateDataGridKey(plu_val, page_no);
        }
        /// <summary>
        /// 处理读取机型信息帧的解析
        /// </summary>
        /// <param name="pFrame">读取机型信息帧</param>
        private void ProcessReadLabParaFrame(byte[] pFrame)
        {
            int val;
            int byte_no = 0;
            byte_no = 2;

            // The two-digit code-set value is mapped back with CodeIndexTurn(val, 1); results of
            // 10 or more leave the combo box unchanged.
            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            val = ClassGloalVar.CodeIndexTurn(val, 1);
            if (val < 10)
            {
                frm_main.UPdateCboCodeSetIndex(val);
            }
        }
        /// <summary>
        /// 处理读取小票文本帧的解析
        /// </summary>
        /// <param name="pFrame">小票文本帧</param>
        private void ProcessReadPaperStrFrame(byte[] pFrame)
        {
            int var_tmp = 0, index = 0, loc = 0;
            byte szlen;
            string temp;
            byte[] src_loc = new byte[0x100];
            byte[] dst_loc = new byte[0x100];

            // Bytes 2-3 give the line number. Only lines up to 16 are decoded; others are dropped
            // without updating the grid.
            var_tmp = (pFrame[2] - 0x30) * 10 + (pFrame[3] - 0x30);
            loc = 5;
            if (var_tmp <= 16)
            {
                // Digit pairs from byte 5 decode to one byte each, stopping at byte value 66 or
                // after 64 pairs (up to byte 132). The result is zero-terminated.
                for (; loc < 128 + 5; loc += 2)
                {
                    if (pFrame[loc] == 66) break;
                    src_loc[index++] = (byte)((pFrame[loc] - 0x30) * 10 + (pFrame[loc + 1] - 0x30));
                }
                temp = "";
                src_loc[index] = 0;
                // A line whose first two decoded bytes are both 0 is treated as empty and passed
                // on as "" without conversion.
                if (src_loc[0] != 0 || src_loc[1] != 0)
                {
                    // Comm.FullToHalf converts the decoded bytes, and its returned count limits
                    // the string taken from the default code page.
                    szlen = Comm.FullToHalf(src_loc, dst_loc);
                    temp = System.Text.Encoding.Default.GetString(dst_loc, 0, szlen);
                }
                frm_main.UpdateGridPaperStr(var_tmp, temp);
            }
        }
        /// <summary>
        /// 处理读取小票字体帧的解析
        /// </summary>
        /// <param name="pFrame">小票字体帧</param>
        private void ProcessReadPaperparaFrame(byte[] pFrame)
        {
            int var_tmp = 2;
            byte[] temp = new byte[9];
            // Nine two-digit values from bytes 2-19, the same count that the write stage sends.
            for (int x = 0; x < 9; x++)
            {
                temp[x] = (byte)((pFrame[var_tmp++] - 0x30) * 10 + (pFrame[var_tmp++] - 0x30));
            }
            frm_main.UPdateGridPaperPara(temp);
        }
        /// <summary>
        /// 处理读取系统参数读取的帧的解析
        /// </summary>
        /// <param name="pFrame">读取系统参数帧</param>
        private void ProcessReadSysParaFrame(byte[] pFrame)
        {
            int val;
            int byte_no = 0;
            byte_no = 2;

            // Bytes 2-3 are the device address, kept as text in cur_usb_dev_addr for later sale
            // rows.
            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');

            ClassGloalVar.cur_usb_dev_addr = val.ToString();
            frm_main.UPdateTextModifyAddr(ClassGloalVar.cur_usb_dev_addr);

            // Offsets from here: 6-7 lock price (<4), 8-9 wipe zero (<2), 10-11 read but not
            // passed to the form, 14-15 (<4), 18-19 and 20-21 units (<6), 22-23 (<2), 26-27 (<2),
            // 30-31 (<2), 36-41 wipe range, 42-43 double key (<2). Skipped pairs are filler, and
            // out-of-limit values leave the combo box unchanged.
            byte_no += 2;

            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            if (val < 4)
            {
                frm_main.UPdateCboLockPriceIndex(val);
            }

            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            if (val < 2)
            {
                frm_main.UPdateCboWipeZeroIndex(val);
            }
            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');

            byte_no += 2;

            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            if (val < 4)
            {
                frm_main.UPdateCboSetFenIndex(val);
            }

            byte_no += 2;

            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            if (val < 6)
            {
                frm_main.UPdateCboWeightUnitIndex(val);
            }

            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            if (val < 6)
            {
                frm_main.UPdateCboPriceUnitIndex(val);
            }
            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            if (val < 2)
            {
                frm_main.UPdateCboMbDriveIndex(val);
            }
            byte_no += 2;

            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            if (val < 2)
            {
                frm_main.UPdateCboPrintClrIndex(val);
            }

            byte_no += 2;

            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            if (val < 2)
            {
                frm_main.UPdateCboSetLiIndex(val);
            }

            byte_no += 4;

            // Six digits in hundredths: "001250" becomes 1250 and then "12.50".
            val = ((pFrame[byte_no++] - '0') * 100000) + ((pFrame[byte_no++] - '0') * 10000)
                                                        + ((pFrame[byte_no++] - '0') * 1000) + ((pFrame[byte_no++] - '0') * 100)
                                                            + ((pFrame[byte_no++] - '0') * 10) + ((pFrame[byte_no++] - '0'));
            float float_data = val;
            float_data /= 100;

            string str = string.Format("{0:0.00}", float_data);
            frm_main.UPdateTextWipeRange(str);

            val = ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0');
            if (val < 2)
            {
                frm_main.UPdateCboDoubleKeyPrintIndex(val);
            }
        }
        /// <summary>
        /// 处理读取机型信息帧的解析
        /// </summary>
        /// <param name="pFrame">读取机型信息数据帧</param>
        private void ProcessReadLabTxtFrame(byte[] pFrame)
        {
            int val_tmp = 0;
            int byte_no = 0;
            int i = 0;
            string str;
            byte[] arr = new byte[256];
            byte[] tmp_group = new byte[256];
            // Bytes 2-3 give the line number; the grid row passed to the form is the line number
            // plus 24.
            val_tmp = ((pFrame[2] - '0') * 10) + (pFrame[3] - '0');
            byte_no = 5;
            i = 0;
            // Lines up to 16 are digit pairs converted back with Comm.FullToHalf, and a line whose
            // first two decoded bytes are zero stays empty. Later lines are three-digit groups
            // decoded straight from the default code page. Both loops stop at byte value 66 or
            // before byte 133.
            if (val_tmp <= 16)
            {
                for (; byte_no < 133; )
                {
                    if (pFrame[byte_no] == 66)
                    {
                        break;
                    }
                    arr[i++] = (byte)(((pFrame[byte_no] - '0') * 10) + (pFrame[byte_no + 1] - '0'));
                    byte_no += 2;
                }
                str = "";
                arr[i] = 0;
                if (arr[0] != 0 || arr[1] != 0)//空行不转换
                {
                    byte n = Comm.FullToHalf(arr, tmp_group);
                    str = System.Text.Encoding.Default.GetString(tmp_group, 0, n);
                }
                frm_main.UPdateGridLab(str, val_tmp + 24);
            }
            else
            {
                for (; byte_no < 133; )
                {
                    if (pFrame[byte_no] == 66)
                    {
                        break;
                    }
                    arr[i++] = (byte)(((pFrame[byte_no] - '0') * 100) + ((pFrame[byte_no + 1] - '0') * 10) + (pFrame[byte_no + 2] - '0'));
                    byte_no += 3;
                }
                str = "";
                arr[i] = 0;
                str = System.Text.Encoding.Default.GetString(arr, 0, i);
                frm_main.UPdateGridLab(str, val_tmp + 24);
            }
        }
        /// <summary>
        /// 处理寻找设备帧的解析
        /// </summary>
        /// <param name="pFrame">返回的寻找设备数据</param>
        private void ProcessReadAddrFrame(byte[] pFrame)
        {
            int dev_addr;
            // Cleared each time a device answers the query.
            ClassGloalVar.auto_update_cancel_flag = false;
            // Bytes 2-4 hold the three-digit device address, which is shown on the form and stored
            // for later sale rows.
            dev_addr = ((pFrame[2] - '0') * 100) + ((pFrame[3] - '0') * 10) +
                        (pFrame[4] - '0');
            frm_main.UpdateLblDispAddr(dev_addr.ToString());
            ClassGloalVar.cur_usb_dev_addr = dev_addr.ToString();
            int byte_no = 5;
            int ver_val = 0;
            // Bytes 5-7 and 8-10 are three-digit ids cast to byte, so values above 255 wrap. Bytes
            // 11 and 12 are taken raw.
            ClassGloalVar.factory_id = (byte)(((pFrame[byte_no++] - '0') * 100) + ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0'));
            ClassGloalVar.hard_soft_id = (byte)(((pFrame[byte_no++] - '0') * 100) + ((pFrame[byte_no++] - '0') * 10) + (pFrame[byte_no++] - '0'));
            ClassGloalVar.small_ver_1 = pFrame[byte_no++];
            ClassGloalVar.small_ver_2 = pFrame[byte_no++];

            // The two raw bytes are combined high byte first; the single combined value 24880
            // resets both to 0.
            ver_val = ((ClassGloalVar.small_ver_1) << 8) + ClassGloalVar.small_ver_2;
            if (ver_val == 24880)
            {
                ClassGloalVar.small_ver_1 = 0;
                ClassGloalVar.small_ver_2 = 0;
            }
        }
        /// <summary>
        /// 接收数据帧处理函数
        /// </summary>
        private void TcpDataProcess()
        {
            bool have_data = false;
            byte tmp_len = 0;
            byte j;
            int val_tmp = 0;

            // The number of bytes needed before a parse attempt depends on the awaited command: 7
            // for the boot-version and font replies, 15 for a PLU read, 10 for a program frame,
            // and 5 otherwise.
            if ((comm_wait_cmd == MyCommWaitCmd.CMD_FIND_BOOT_VER) || (comm_wait_cmd == MyCommWaitCmd.CMD_UP_FONT_DATA_BASE))
            {
                tmp_len = 7;
            }
            else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_PLU_TYPE)
            {
                tmp_len = 15;
            }
            else if (comm_wait_cmd == MyCommWaitCmd.CMD_UP_PRG)
            {
                tmp_len = 10;
            }
            else
            {
                tmp_len = 5;
            }

            // Each pass consumes a whole reply, drops one leading byte to resynchronise, or breaks
            // to wait for more data, so the loop ends once fewer than tmp_len bytes remain.
            while (tcp_rec_buf.len >= tmp_len)
            {
                if (comm_wait_cmd == MyCommWaitCmd.CMD_FIND_BOOT_VER)
                {
                    // The boot-version reply has a fixed shape: 104, 0, 0xFF, 104, two id bytes,
                    // 22.
                    if ((tcp_rec_buf.buf[0] == 104) && (tcp_rec_buf.buf[1] == 0) && (tcp_rec_buf.buf[2] == 0XFF)
                                       && (tcp_rec_buf.buf[3] == 104) && (tcp_rec_buf.buf[6] == 22))
                    {
                        ClassGloalVar.factory_id = tcp_rec_buf.buf[4];
                        ClassGloalVar.hard_soft_id = tcp_rec_buf.buf[5];
                        tcp_rec_buf.len = 0;
                        comm_ack_ok_state = 1;
                    }
                    else
                    {
                        Comm.pop_one_byte(tcp_rec_buf.buf, tcp_rec_buf.len);
                        tcp_rec_buf.len = (byte)(tcp_rec_buf.len - 1);
                    }
                }
                else if (comm_wait_cmd == MyCommWaitCmd.CMD_UP_FONT_DATA_BASE)//字库升级应答
                {
                    // A font acknowledgement must echo the command at byte 4 and the current frame
                    // number, low byte first, at bytes 1-2 (0xFF, 0xFF for the final frame),
                    // framed by 104 at bytes 0 and 3 and 22 at byte 6.
                    if (comm_wait_cmd == tcp_rec_buf.buf[4])
                    {
                        val_tmp = (tcp_rec_buf.buf[2] << 8) + tcp_rec_buf.buf[1];
                        if (val_tmp == cur_frame_no)
                        {
                            if ((tcp_rec_buf.buf[0] == 104) && (tcp_rec_buf.buf[3] == 104) && (tcp_rec_buf.buf[6] == 22))
                            {
                                tcp_rec_buf.len = 0;
                                comm_ack_ok_state = 1;
                            }
                            else
                            {
                                Comm.pop_one_byte(tcp_rec_buf.buf, tcp_rec_buf.len);
                                tcp_rec_buf.len = (byte)(tcp_rec_buf.len - 1);
                            }
                        }
                        else
                        {
                            Comm.pop_one_byte(tcp_rec_buf.buf, tcp_rec_buf.len);
                            tcp_rec_buf.len = (byte)(tcp_rec_buf.len - 1);
                        }
                    }
                    else
                    {
                        Comm.pop_one_byte(tcp_rec_buf.buf, tcp_rec_buf.len);
                        tcp_rec_buf.len = (byte)(tcp_rec_buf.len - 1);
                    }
                }
                else
                {
                    // Text replies start with 48 and are complete once CR, LF and ETX appear in a
                    // row. The scan looks for CR from byte 2 onward, and the whole terminator must
                    // lie within len.
                    if (tcp_rec_buf.buf[0] == 48)
                    {
                        for (j = 0; (j + 4) < tcp_rec_buf.len; j++)
                        {
                            if ((tcp_rec_buf.buf[j + 2] == MyTag.TAG_CR) && (tcp_rec_buf.buf[j + 3] == MyTag.TAG_LF) && (tcp_rec_buf.buf[j + 4] == MyTag.TAG_ETX))
                            {
                                have_data = true;
                                break;
                            }
                        }
                        if (have_data == true)
                        {
                            // For sales reads, both sale and return frames are accepted, but only
                            // when their five-digit record number equals cur_frame_no. Any other
                            // frame is discarded, and the worker's timeout resends the request.
                            if ((comm_wait_cmd == MyCommWaitCmd.CMD_ASK_SALE_SALE_DATA) || (comm_wait_cmd == MyCommWaitCmd.CMD_ASK_RETURN_SALE_DATA))
                            {
                                if ((tcp_rec_buf.buf[1] == MyCommWaitCmd.CMD_ASK_SALE_SALE_DATA) || (tcp_rec_buf.buf[1] == MyCommWaitCmd.CMD_ASK_RETURN_SALE_DATA))//销售数据
                                {
                                    val_tmp = ((tcp_rec_buf.buf[2] - '0') * 10000) + ((tcp_rec_buf.buf[3] - '0') * 1000) +
                                                            ((tcp_rec_buf.buf[4] - '0') * 100) + ((tcp_rec_buf.buf[5] - '0') * 10) +
                                                            (tcp_rec_buf.buf[6] - '0');
                                    if (val_tmp == cur_frame_no)
                                    {
                                        ProcessAskSaleFrame(tcp_rec_buf.buf);
                                        comm_ack_ok_state = 1;
                                    }
                                }
                            }
                            else if (comm_wait_cmd == tcp_rec_buf.buf[1])
                            {
                                if (comm_wait_cmd == MyCommWaitCmd.CMD_UP_PRG)//下载程序
                                {
                                    // Program replies echo the frame number as four ASCII digits
                                    // at bytes 2-5; ProcessUpdatePrgFrame then reads byte 6.
                                    val_tmp = ((tcp_rec_buf.buf[2] - '0') * 1000) + ((tcp_rec_buf.buf[3] - '0') * 100)
                                                + ((tcp_rec_buf.buf[4] - '0') * 10) + (tcp_rec_buf.buf[5] - '0');
                                    if (val_tmp == cur_frame_no)//是不是通信成功的编号
                                    {
                                        ProcessUpdatePrgFrame(tcp_rec_buf.buf);
                                        comm_ack_ok_state = 1;
                                    }
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_PLU_TYPE)//下载商品
                                {
                                    val_tmp = ((tcp_rec_buf.buf[2] - 0x30) * 1000) + ((tcp_rec_buf.buf[3] - 0x30) * 100)
                                                + ((tcp_rec_buf.buf[4] - 0x30) * 10) + (tcp_rec_buf.buf[5] - 0x30);
                                    if (val_tmp == cur_frame_no)
                                    {
                                        comm_ack_ok_state = 1;
                                    }
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_PLU_TYPE)//读取商品信息
                                {
                                    val_tmp = ((tcp_rec_buf.buf[2] - 0x30) * 1000) + ((tcp_rec_buf.buf[3] - 0x30) * 100)
                                                + ((tcp_rec_buf.buf[4] - 0x30) * 10) + (tcp_rec_buf.buf[5] - 0x30);
                                    
                                    // A "noplu" reply at bytes 7-11 is still acknowledged, so
                                    // reading continues past empty numbers.
                                    if (val_tmp == cur_frame_no)
                                    {
                                        if ((tcp_rec_buf.buf[7] == 'n') && (tcp_rec_buf.buf[8] == 'o') && (tcp_rec_buf.buf[9] == 'p')
                                                && (tcp_rec_buf.buf[10] == 'l') && (tcp_rec_buf.buf[11] == 'u'))//无此商品
                                        {
                                            if (cur_frame_no == Comm.plu_num) frm_main.UPdateGridPlu(new string[] { "1" }, 0, 1, 2);//最后一条无商品:仍保存已读到的商品
                                            comm_ack_ok_state = 1;
                                        }
                                        else
                                        {
                                            ProcessReadPluFrame(tcp_rec_buf.buf);
                                            comm_ack_ok_state = 1;
                                        }
                                    }
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SHORTKEY_TYPE)//读取快捷键
                                {
                                    val_tmp = (tcp_rec_buf.buf[2] - '0') * 10 + (tcp_rec_buf.buf[3] - '0');
                                    if (val_tmp == cur_frame_no)
                                    {
                                        ProcessReadShortKeyFrame(tcp_rec_buf.buf);
                                        comm_ack_ok_state = 1;
                                    }
                                }
                                // A second chain of checks follows, independent of the first. The
                                // device query, wipe, parameter write and time-sync replies are
                                // acknowledged on the echoed command alone, without a frame
                                // number.
                                if (comm_wait_cmd == MyCommWaitCmd.CMD_SEARCH_ADDR)//搜寻设备编号
                                {
                                    ProcessReadAddrFrame(tcp_rec_buf.buf);
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_PAPER_PARA_TYPE)//下载小票
                                {
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WIPE_SALE_RECORD)//清销售记录
                                {
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SYS_PARA_TYPE)//写电子秤参数
                                {
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SYS_PARA_TYPE)//读电子称参数
                                {
                                    ProcessReadSysParaFrame(tcp_rec_buf.buf);
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_PAPER_PARA_TYPE)//读取小票字体
                                {
                                    ProcessReadPaperparaFrame(tcp_rec_buf.buf);
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_SPECIAL_TYPE)//读取小票文本
                                {
                                    val_tmp = (tcp_rec_buf.buf[2] - '0') * 10 + (tcp_rec_buf.buf[3] - '0');
                                    if (val_tmp == cur_frame_no)
                                    {
                                        ProcessReadPaperStrFrame(tcp_rec_buf.buf);
                                        comm_ack_ok_state = 1;
                                    }
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_LAB_PARA)//读取机型参数
                                {
                                    ProcessReadLabParaFrame(tcp_rec_buf.buf);
                                    comm_ack_ok_state = 1;
                                }
                                else if ((comm_wait_cmd == MyCommWaitCmd.CMD_TIME_TYPE) || (comm_wait_cmd == MyCommWaitCmd.CMD_MODIFY_ADDR)
                                            || (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_LAB_PARA))//同步时间和修改设备编号,写机型参数
                                {
                                    comm_ack_ok_state = 1;
                                }
                                // A third chain covers the label and receipt stages; the text
                                // stages also compare a two-digit echoed number with cur_frame_no.
                                if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_TXT_INFO)//下载机型文本
                                {
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_DOWN_LAB_FUN_INFO)//下载机型文本-1
                                {
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_TXT_TYPE)//写机型文本
                                {
                                    val_tmp = (tcp_rec_buf.buf[2] - '0') * 10 + (tcp_rec_buf.buf[3] - '0');
                                    if (val_tmp == cur_frame_no)
                                    {
                                        comm_ack_ok_state = 1;
                                    }
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SPECIAL_TYPE)//下载小票文本
                                {
                                    val_tmp = (tcp_rec_buf.buf[2] - '0') * 10 + (tcp_rec_buf.buf[3] - '0');
                                    if (val_tmp == cur_frame_no)
                                    {
                                        comm_ack_ok_state = 1;
                                    }
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_WRITE_SHORT_KEY_TYPE)//写入快捷键
                                {
                                    val_tmp = (tcp_rec_buf.buf[2] - '0') * 10 + (tcp_rec_buf.buf[3] - '0');
                                    if (val_tmp == cur_frame_no)
                                    {
                                        comm_ack_ok_state = 1;
                                    }
                                }

                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_FUN_INFO)//读取机型信息
                                {
                                    // Info replies are passed whole, with their length, to
                                    // ClassGloalVar helpers with argument 1.
                                    ClassGloalVar.ProcessDispLabInfoData(tcp_rec_buf.buf, tcp_rec_buf.len, 1);
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_ACK_UP_LAB_TXT_INFO)//读取机型文本
                                {
                                    ClassGloalVar.ProcessDispLabTxtData(tcp_rec_buf.buf, tcp_rec_buf.len, 1);
                                    comm_ack_ok_state = 1;
                                }
                                else if (comm_wait_cmd == MyCommWaitCmd.CMD_READ_TXT_TYPE)//读取读取机型打印文本
                                {
                                    val_tmp = (tcp_rec_buf.buf[2] - '0') * 10 + (tcp_rec_buf.buf[3] - '0');
                                    if (val_tmp == cur_frame_no)
                                    {
                                        ProcessReadLabTxtFrame(tcp_rec_buf.buf);
                                        comm_ack_ok_state = 1;
                                    }
                                }
                            }
                            // After any terminated frame, matched or not, the whole buffer is
                            // emptied, so bytes received after the terminator in the same read are
                            // discarded too.
                            Comm.PopAllByte(tcp_rec_buf.buf, tcp_rec_buf.len);
                            tcp_rec_buf.len = 0;
                        }
                        else
                        {
                            // No terminator yet, so the parser waits for more data. A buffer of
                            // more than 250 bytes is dropped so that the byte-sized length cannot
                            // fill up without making progress.
                            if (tcp_rec_buf.len > 250)
                            {
                                tcp_rec_buf.len = 0;
                            }
                            break;
                        }
                    }
                    else
                    {
                        // Leading bytes other than 48 are dropped one at a time until a possible
                        // frame start is found.
                        Comm.pop_one_byte(tcp_rec_buf.buf, tcp_rec_buf.len);
                        tcp_rec_buf.len = (byte)(tcp_rec_buf.len - 1);
                    }
                }
            }
        }
        /// <summary>
        /// 下载程序返回的帧处理函数
        /// </summary>
        /// <param name="pFrame">下载程序返回的帧</param>
        private void ProcessUpdatePrgFrame(byte[] pFrame)
        {
            // Byte 6 '1' marks failure (-1), and any other value sets 0, so each acknowledged
            // frame overwrites the previous result.
            if (pFrame[6] == '1')
            {
                update_prg_finish_state = -1;
            }
            else
            {
                update_prg_finish_state = 0;
            }
        }
        /// <summary>
        /// 读取商品读取的帧处理函数
        /// </summary>
        /// <param name="pFrame">读取商品返回的读取商品帧</param>
        private void ProcessReadPluFrame(byte[] pFrame)
        {
            float float_data;
            byte[] str_group = new byte[128];
            byte[] check_group = new byte[128];
            int i = 0;
            int j = 0;
            int k = 0;
            string str;
            string[] tmp_str_group = new string[9];
            str = "";
            j = 7;
            i = 0;
            for (i = 0; i < 5; i++)
            {
                str = str + (pFrame[j++]).ToString();
            }
            if (str == "noplu")
            {
                return;
            }
            i = 2;
            // Columns 2-7 first receive placeholder text. All except column 4 are always
            // overwritten below; column 4 keeps the placeholder when byte 20 is not '0', '1' or
            // '2'.
            for (i = 2; i < 8; i++)
            {
                tmp_str_group[i] = "test" + (cur_frame_no).ToString();
            }
            // Column 0 is the number that was requested, not a value read from the frame.
            tmp_str_group[0] = (cur_frame_no).ToString();

            // The name is read as digit pairs from byte 81, stopping at byte value 67 or after
            // byte 128, then converted with Comm.FullToHalf and decoded with the default code
            // page.
            k = 81;
            j = 0;
            for (; k <= 128; k += 2)
            {
                if (pFrame[k] == 67)
                {
                    break;
                }
                str_group[j++] = (byte)(((pFrame[k] - '0') * 10) + (pFrame[k + 1] - '0'));
            }
            str = "";
            str_group[j] = 0;
            byte n = Comm.FullToHalf(str_group, check_group);
            str = System.Text.Encoding.Default.GetString(check_group, 0, n);
            tmp_str_group[1] = str;

            str = "";
            // Column 2 comes from seven digits at bytes 7-13.
            j = 7;
            i = 0;
            for (i = 0; i < 7; i++)
            {
                str = str + (pFrame[j++] - '0').ToString();
            }
            tmp_str_group[2] = str;

            str = "";
            // Column 3 comes from six digits at bytes 14-19 in hundredths: "001250" becomes
            // "12.50".
            j = 14;
            for (i = 0; i < 6; i++)
            {
                str = str + (pFrame[j++] - '0').ToString();
            }
            float_data = (float)Convert.ToDouble(str);
            float_data /= 100;
            str = string.Format("{0:0.00}", float_data);
            tmp_str_group[3] = str;
            // Byte 20 selects the mode name for the current language.
            if (pFrame[20] == '0')
            {
                tmp_str_group[4] = ClassGloalVar.plu_mode_group[(int)ClassGloalVar.language_mode][0];
            }
            else if (pFrame[20] == '1')
            {
                tmp_str_group[4] = ClassGloalVar.plu_mode_group[(int)ClassGloalVar.language_mode][1];
            }
            else if (pFrame[20] == '2')
            {
                tmp_str_group[4] = ClassGloalVar.plu_mode_group[(int)ClassGloalVar.language_mode][2];
            }
            // Bytes 27-29 go to column 5 and bytes 30-31 to column 8 as plain integers, so leading
            // zeros are lost ("007" becomes "7").
            j = 27;
            k = ((pFrame[j++] - '0') * 100) + ((pFrame[j++] - '0') * 10) + (pFrame[j++] - '0');
            tmp_str_group[5] = k.ToString();
            k = ((pFrame[j++] - '0') * 10) + (pFrame[j++] - '0');
            tmp_str_group[8] = k.ToString();
            // Column 7 takes 13 digits at bytes 34-46, kept as text. Column 6 takes five digits at
            // bytes 47-51 in thousandths ("01500" becomes "1.500").
            j = 34;
            str = "";
            for (i = 0; i < 13; i++)
            {
                str = str + (pFrame[j++] - '0').ToString();
            }
            tmp_str_group[7] = str;
            str = "";
            for (i = 0; i < 5; i++)
            {
                str = str + (pFrame[j++] - '0').ToString();
            }
            float_data = (float)Convert.ToDouble(str);
            float_data /= 1000;
            str = string.Format("{0:0.000}", float_data);
            tmp_str_group[6] = str;
            // Mode 1 is passed for the first number, 2 for the last (Comm.plu_num) and 0
            // otherwise. TcpDataProcess passes mode 2 itself when the last number has no product.
            if (cur_frame_no == 1)
            {
                frm_main.UPdateGridPlu(tmp_str_group, 0, cur_frame_no, 1);
            }
            else if (cur_frame_no == Comm.plu_num)
            {
                frm_main.UPdateGridPlu(tmp_str_group, 0, cur_frame_no, 2);
            }
            else
            {
                frm_main.UPdateGridPlu(tmp_str_group, 0, cur_frame_no, 0);
            }
        }
        /// <summary>
        /// 接收数据回调函数
        /// </summary>
        /// <param name="ar"></param>
        private void ReadCallback(IAsyncResult ar)
        {
            try
            {
                // Once thread_exit_flag is set, a completing read is neither ended nor re-armed,
                // so reception stops.
                if (thread_exit_flag == false)//没有接收到退出标志
                {
                    int n;
                    ReadObject readstate = (ReadObject)ar.AsyncState;
                    int byteAvalible = readstate.netStream.EndRead(ar);
                    // Zero bytes means the peer closed. The socket is closed, the worker loop
                    // exits on IsConnectionSuccessful, and isExit stops reads from being re-armed.
                    if (byteAvalible == 0)
                    {
                        client.Close();
                        IsConnectionSuccessful = false;
                        isExit = true;
                    }
                    else
                    {
                        for (int done = 0; done < byteAvalible; done += n)//接在未处理完的数据之后, 多于缓存的分批解析
                        {
                            // Each chunk copies at most the free space below min(buffer length,
                            // 255), matching the byte-typed len, and is parsed before the next.
                            // Example: with len 200, 120 new bytes and a buffer of at least 255,
                            // 55 bytes are copied and TcpDataProcess runs; the remaining 65 then
                            // go into the space it freed.
                            int copy_len = Math.Min(byteAvalible - done, Math.Min(tcp_rec_buf.buf.Length, (int)byte.MaxValue) - tcp_rec_buf.len);
                            for (n = 0; n < copy_len; n++)
                            {
                                tcp_rec_buf.buf[tcp_rec_buf.len + n] = readstate.bytes[done + n];
                            }
                            tcp_rec_buf.len = (byte)(tcp_rec_buf.len + n);
                            TcpDataProcess();//数据帧解析
                        }
                        if (isExit == false)
                        {
                            readstate = new ReadObject(networkStream, client.ReceiveBufferSize);//初始化网络流的类名实例
                            networkStream.BeginRead(readstate.bytes, 0, readstate.bytes.Length, new AsyncCallback(ReadCallback), readstate);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception here, including one thrown by the parsers, is shown in a message
                // box, and no further read is armed. Reception stops while the worker runs into
                // its timeouts.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
