/*
 * Plain record of one device found on the network: its address, ID strings and a counter.
 */
namespace UsbApp
{
    //网络上搜索到的一台秤
    public class NetDevInfo
    {
        public string str_ip;
        public string str_dev_id;
        public string str_factory_id;
        public string str_hard_id;
        public string str_eth_update_prg_flag;
        public int no_data_count;
    }
}
