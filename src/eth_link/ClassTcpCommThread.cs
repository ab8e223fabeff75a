/*
 * Connects one TCP client from a background thread. The constructor creates the client and adds it
 * to the shared TcpClientMangerList, and the caller must start MyTcpCommThread. The thread polls
 * every 10 ms until the state window has a handle, and stops if the window is disposed first. It
 * then calls Connect(3000) and either starts the client's own thread or shows the failure text in
 * that client's row.
 */
using System.Threading;

namespace UsbApp
{
    //以太网通信线程:建立客户端,登记到状态窗口,连接成功后启动通信线程,失败时在该行显示连接失败
    class ClassTcpCommThread
    {
        private ClassMyTcpClient tcp_client;
        private FormEthCommState eth_state;
        private int tcp_client_index;
        public Thread MyTcpCommThread;

        public ClassTcpCommThread(int index, string str_ip, FormEthCommState class_state, FormMain frm, byte comm_data_type)
        {
            tcp_client_index = index;
            eth_state = class_state;
            tcp_client = new ClassMyTcpClient(index, str_ip, class_state, frm, comm_data_type);
            FormEthCommState.TcpClientMangerList.Add(tcp_client);
            MyTcpCommThread = new Thread(TcpCommThread);
            // A background thread lets the process exit while a connect is still pending.
            MyTcpCommThread.IsBackground = true;
        }

        private void TcpCommThread()
        {
            while (!eth_state.IsHandleCreated)//状态窗口显示后再连接
            {
                if (eth_state.IsDisposed)
                {
                    return;
                }
                Thread.Sleep(10);
            }
            if (tcp_client.Connect(3000))
            {
                tcp_client.MyTcpClientThread.Start();
            }
            else
            {
                eth_state.SetIpState(tcp_client_index, ClassGloalVar.language_str_group[ClassGloalVar.language_mode][224]);
            }
        }
    }
}
