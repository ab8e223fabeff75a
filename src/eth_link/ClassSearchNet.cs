/*
 * Discovers scales on the local network in a background loop that runs only while the
 * communication mode is Ethernet. The loop broadcasts a search, waits for replies, and records
 * each replying address in the static myNetDevList, which is shared with the rest of the program.
 * GetAdapterInfo has to run before SeachThread is started, because the loop uses the socket and
 * broadcaster it creates. The constructor only creates the thread; it does not start it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace UsbApp
{
    //以太网模式下约每秒广播一次"search"(UDP 6000),秤应答"设备号,厂家号,硬件号,网口升级标志",按来源地址登记
    class ClassSearchNet
    {
        /// <summary>
        /// Set equal to myNetDevList.Count after each add, and AddNetDev loops up to this count.
        /// </summary>
        public static int net_dev_count = 0;
        public static List<NetDevInfo> myNetDevList = new List<NetDevInfo>();
        public Thread SeachThread;
        private UdpClient search_udp_client;
        private ClassBoardCast board_cast;

        public ClassSearchNet(FormMain frm)
        {
            SeachThread = new Thread(SearchNetDevThread);
            SeachThread.IsBackground = true;
        }

        public void GetAdapterInfo()
        {
            string local_ip = "";
            // Uses the first IPv4 address of this host; if there is none, an empty string is
            // passed to ClassBoardCast.
            foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    local_ip = ip.ToString();
                    break;
                }
            }
            // Port 0 lets the system pick a free local port, and replies arrive on it. The 200 ms
            // receive timeout makes Receive throw instead of blocking, so the loop gets back to
            // the broadcast check several times a second.
            search_udp_client = new UdpClient(0);
            search_udp_client.EnableBroadcast = true;
            search_udp_client.Client.ReceiveTimeout = 200;
            board_cast = new ClassBoardCast(local_ip, search_udp_client);
        }

        private void SearchNetDevThread()
        {
            // MinValue makes the first pass broadcast at once. After that, a broadcast goes out
            // whenever at least 1000 ms have passed, checked between receives.
            DateTime last_search_time = DateTime.MinValue;
            IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                if (ClassGloalVar.comm_mode != (int)Comm_In.ETH_MODE)
                {
                    Thread.Sleep(100);
                    continue;
                }
                if ((DateTime.Now - last_search_time).TotalMilliseconds >= 1000)
                {
                    last_search_time = DateTime.Now;
                    board_cast.BoardCast();
                }
                byte[] data;
                try
                {
                    data = search_udp_client.Receive(ref remote);
                }
                catch (SocketException)
                {
                    // A timeout or other socket error simply starts the next pass.
                    continue;
                }
                string[] str = System.Text.Encoding.Default.GetString(data).Split(',');
                // Replies with fewer than four comma-separated fields are ignored, and any fields
                // past the fourth are not used.
                if (str.Length < 4)
                {
                    continue;
                }
                AddNetDev(remote.Address.ToString(), str);
            }
        }

        private void AddNetDev(string str_ip, string[] str)
        {
            // A known address only gets its device id refreshed and its no_data_count reset to 0;
            // its other fields keep their first values.
            for (int i = 0; i < net_dev_count; i++)
            {
                if (myNetDevList[i].str_ip == str_ip)
                {
                    myNetDevList[i].str_dev_id = str[0];
                    myNetDevList[i].no_data_count = 0;
                    return;
                }
            }
            // A new address reporting a device id already in the list sets the global conflict
            // flag, but the device is still added.
            for (int i = 0; i < net_dev_count; i++)
            {
                if (myNetDevList[i].str_dev_id == str[0])//秤号冲突
                {
                    ClassGloalVar.dev_id_conflict_flag = true;
                }
            }
            NetDevInfo dev = new NetDevInfo();
            dev.str_ip = str_ip;
            dev.str_dev_id = str[0];
            dev.str_factory_id = str[1];
            dev.str_hard_id = str[2];
            // Trim removes surrounding whitespace, such as a line end after the last field.
            dev.str_eth_update_prg_flag = str[3].Trim();
            myNetDevList.Add(dev);
            net_dev_count = myNetDevList.Count;
        }
    }
}
