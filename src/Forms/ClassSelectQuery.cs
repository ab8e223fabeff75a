using System;

namespace UsbApp
{
    /// <summary>
    /// 销售记录查询条件, 由 FormQueryRecord 填写
    /// </summary>
    public class ClassSelectQuery
    {
        public DateTime start_query_date;
        public DateTime end_query_date;//含当天的全部记录
        public int start_query_plu;
        /// <summary>
        /// PLU range of the query, set together with the dates.
        /// </summary>
        public int end_query_plu;
        public string cur_select_addr;//秤号, "All" 为全部
    }
}
