/*
 * Fills the report grid from the sale record table, and handles the paper grid editor, the paper
 * download button and the program upgrade button. The query handler loads every row of
 * SaleRecordTab and keeps only rows whose sale date, PLU number and device pass the on-screen
 * filters. It then collapses consecutive kept rows that share a key (PLU number, calendar day or
 * device number) into one grid row holding count, weight, sale, wipe and net totals, and adds a
 * totals row after them. The paper grid handlers share bk_paper_grid_col and bk_paper_grid_row: a
 * click in column 0 records the cell and lays cboPaperFont over it, and a later selection in the
 * combo writes its text back into that cell. The download and upgrade buttons branch on
 * ClassGloalVar.comm_mode, and the upgrade path loads the chosen .bin file into
 * ClassGloalVar.file_data with a running byte sum before it opens a modal communication dialog
 * carrying a command tag.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using Excel = Microsoft.Office.Interop.Excel;

namespace UsbApp
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Builds one of three report layouts in dataGridReport, chosen by the radio buttons. Every
        /// layout follows the same control-break pattern over a sorted table: the first matching
        /// row opens a group, a row with a different key writes the finished group to the grid and
        /// opens a new one, and a row with the same key adds to the open group. After the loop the
        /// last open group is written, and a totals row is placed directly below the group rows.
        /// </summary>
        private void btnQueryReport_Click(object sender, EventArgs e)
        {
            int i, l, m, k, pluno, reccord, startpluno, endpluno, nowpluno, devno;
            int plucount;
            int cur_devno;
            float pluwgt;
            float plusaleprice;
            float pluwipeprice;
            float plupureprice;
            float pluno_wgt, pluno_saleprice, pluno_wipeprice, pluno_pureprice;
            string qtyStr,pluname,pluname_group,strCompare,str1;
            DateTime dt,t1,t2,t3,t4;
            bool first_grab_flag = false;

            // The -1 values in pluno and cur_devno mean "no group open yet". Sale numbers and PLU
            // numbers are not expected to be negative, so -1 cannot collide with a real key.
            cur_devno = -1;
            pluno = -1;
            plucount = 0;
            k = 0;
            pluwgt = 0;
            pluno_wgt = 0;
            plusaleprice = 0;
            // Holds the day of the open group in the date layout. The value set here is only a
            // placeholder, because first_grab_flag replaces it with the first matching row's day
            // before it is ever compared.
            t4 = Convert.ToDateTime("1000-01-01  08:00:00");
            pluno_saleprice = 0;
            pluwipeprice = 0;
            pluno_wipeprice = 0;
            plupureprice = 0;
            pluno_pureprice = 0;
            pluname_group = "";
            pluname = "";

            l = 0;
            // Rows.Clear below removes whatever rows this loop leaves behind, so each query starts
            // from an empty grid, and the index writes that follow begin at row 0.
            while (l < dataGridReport.RowCount - 1)
            {
                dataGridReport.Rows.RemoveAt(l);
                l++;
            }
            dataGridReport.Rows.Clear();

            // Formatting to yyyy-MM-dd and parsing back drops the time of day, so t1 and t2 are
            // midnight of the picked days. Sale times are truncated the same way, which lets the
            // later comparisons work on whole days.
            dt = dtpStartReport.Value;
            strCompare = dt.ToString("yyyy-MM-dd");
            t1 = Convert.ToDateTime(strCompare);

            dt = dtpEndReport.Value;
            strCompare = dt.ToString("yyyy-MM-dd");
            t2 = Convert.ToDateTime(strCompare);

            // A PLU bound that does not parse as an integer stops the query before any table is
            // read. The grid has already been cleared at this point, so it stays empty.
            if (!int.TryParse(textStartReportPlu.Text.Trim(), out startpluno))
            {
                textStartReportPlu.Focus();
                MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][244]);
                return;
            }
            if (!int.TryParse(textEndReportPlu.Text.Trim(), out endpluno))
            {
                textEndReportPlu.Focus();
                MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][244]);
                return;
            }

            // In the PLU layout, columns 0 to 7 are PLU number, name, PluMode, count, weight,
            // sale, wipe and net. The totals row puts the number of PLU groups in column 1.
            if (rbDayReport.Checked == true)
            {
                DataTable dataTableSearch;

                // Sorting by PluNo makes every sale of one PLU contiguous, which the grouping
                // needs. If the sort changed, the same PLU could appear in several grid rows.
                dataTableSearch = ClassDataRecord.GetTabel("select * from db.SaleRecordTab Order by PluNo", "SaleRecordTab");

                nowpluno = 1;
                for (i = 0; i < dataTableSearch.Rows.Count; i++)
                {
                    // Truncates the sale time to its day. For example, a sale at 14:30 becomes
                    // midnight of the same day, so it compares equal to t1.
                    strCompare = dataTableSearch.Rows[i]["SaleTime"].ToString();
                    t3 = Convert.ToDateTime(strCompare);
                    strCompare = t3.ToString("yyyy-MM-dd");
                    t3 = Convert.ToDateTime(strCompare);

                    // This layout keeps only sales whose day equals the start date exactly. The
                    // end date picker is not read in this branch.
                    m = DateTime.Compare(t3, t1);
                    if (m == 0)
                    {
                        strCompare = dataTableSearch.Rows[i]["PluNo"].ToString();
                        reccord = Convert.ToInt32(strCompare);
                        // Both PLU bounds are inclusive. With start 1 and end 10, PLU 1 and PLU 10
                        // are both kept.
                        if (reccord >= startpluno && reccord <= endpluno)
                        {
                            strCompare = cboReportAddr.Text;
                            str1 = dataTableSearch.Rows[i]["DevNo"].ToString();
                            // Compares the raw DevNo text with the combo text. The literal "All"
                            // skips device filtering, and any other text must match DevNo
                            // character for character.
                            if (str1 == strCompare || strCompare == "All")
                            {
                                // The first kept row opens the first group, taking the PLU number,
                                // name and mode from that row.
                                if (pluno == -1)
                                {
                                    pluno = reccord;
                                    pluname = dataTableSearch.Rows[i]["PluName"].ToString();
                                    pluname_group = dataTableSearch.Rows[i]["PluMode"].ToString();
                                    plucount++;
                                    pluwgt = pluwgt + (float)Convert.ToDouble(dataTableSearch.Rows[i]["PluWeight"].ToString());
                                    plusaleprice = plusaleprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["TotalPrice"].ToString());
                                    pluwipeprice = pluwipeprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["WipeZero"].ToString());
                                    // The net value is recomputed as sale minus wipe after every
                                    // addition, so it never needs its own running sum.
                                    plupureprice = plusaleprice - pluwipeprice;
                                }
                                else if (pluno != reccord)
                                {
                                    // A new PLU number closes the open group. This check grows the
                                    // grid by one row when needed, so the row at index nowpluno -
                                    // 1 can be written.
                                    if (nowpluno + 1 > dataGridReport.Rows.Count)
                                        dataGridReport.Rows.Add();

                                    dataGridReport.Rows[nowpluno - 1].Cells[0].Value = pluno.ToString();
                                    dataGridReport.Rows[nowpluno - 1].Cells[1].Value = pluname;
                                    dataGridReport.Rows[nowpluno - 1].Cells[2].Value = pluname_group;
                                    dataGridReport.Rows[nowpluno - 1].Cells[3].Value = plucount.ToString();

                                    // Weight is written with three decimals and money with two.
                                    // These are strings, so the totals step later parses them
                                    // back.
                                    qtyStr = string.Format("{0:0.000}", pluwgt);
                                    dataGridReport.Rows[nowpluno - 1].Cells[4].Value = qtyStr;
                                    qtyStr = string.Format("{0:0.00}", plusaleprice);
                                    dataGridReport.Rows[nowpluno - 1].Cells[5].Value = qtyStr;
                                    qtyStr = string.Format("{0:0.00}", pluwipeprice);
                                    dataGridReport.Rows[nowpluno - 1].Cells[6].Value = qtyStr;
                                    qtyStr = string.Format("{0:0.00}", plupureprice);
                                    dataGridReport.Rows[nowpluno - 1].Cells[7].Value = qtyStr;

                                    // The count restarts at 1, not 0, because the current row is
                                    // the first sale of the new group. Its values are added right
                                    // after the sums are zeroed.
                                    plucount = 1;
                                    pluwgt = 0;
                                    plusaleprice = 0;
                                    pluwipeprice = 0;
                                    plupureprice = 0;
                                    pluwgt = pluwgt + (float)Convert.ToDouble(dataTableSearch.Rows[i]["PluWeight"].ToString());
                                    plusaleprice = plusaleprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["TotalPrice"].ToString());
                                    pluwipeprice = pluwipeprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["WipeZero"].ToString());
                                    plupureprice = plusaleprice - pluwipeprice;

                                    pluname = dataTableSearch.Rows[i]["PluName"].ToString();
                                    pluname_group = dataTableSearch.Rows[i]["PluMode"].ToString();
                                    pluno = reccord;

                                    // nowpluno is 1-based, so the next group goes to grid row
                                    // nowpluno - 1.
                                    nowpluno++;
                                }
                                else
                                {
                                    // Same PLU as the open group: the row is added to it. Nothing
                                    // is written to the grid until the key changes.
                                    plucount++;
                                    pluwgt = pluwgt + (float)Convert.ToDouble(dataTableSearch.Rows[i]["PluWeight"].ToString());
                                    plusaleprice = plusaleprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["TotalPrice"].ToString());
                                    pluwipeprice = pluwipeprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["WipeZero"].ToString());
                                    plupureprice = plusaleprice - pluwipeprice;
                                }
                            }   // "All" Dev
                        }
                    }
                }
                // The loop only writes a group when a different key arrives, so the last group is
                // written here. For example, with kept rows PLU 3 (weight 1.5, sale 10, wipe 0.2),
                // PLU 3 (0.5, 4, 0) and PLU 5, the loop writes "3", count 2, "2.000", "14.00",
                // "0.20", "13.80" into row 0 and leaves PLU 5 open. This block then writes PLU 5
                // into row 1.
                if (pluno != -1)
                {
                    if (nowpluno + 1 > dataGridReport.Rows.Count)
                        dataGridReport.Rows.Add();

                    dataGridReport.Rows[nowpluno - 1].Cells[0].Value = pluno.ToString();
                    dataGridReport.Rows[nowpluno - 1].Cells[1].Value = pluname;
                    dataGridReport.Rows[nowpluno - 1].Cells[2].Value = pluname_group;
                    dataGridReport.Rows[nowpluno - 1].Cells[3].Value = plucount.ToString();

                    qtyStr = string.Format("{0:0.000}", pluwgt);
                    dataGridReport.Rows[nowpluno - 1].Cells[4].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", plusaleprice);
                    dataGridReport.Rows[nowpluno - 1].Cells[5].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluwipeprice);
                    dataGridReport.Rows[nowpluno - 1].Cells[6].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", plupureprice);
                    dataGridReport.Rows[nowpluno - 1].Cells[7].Value = qtyStr;
                }

                // Makes sure a row exists at index nowpluno, directly below the last group row, to
                // hold the totals.
                if (nowpluno + 1 > dataGridReport.Rows.Count)
                    dataGridReport.Rows.Add();

                k = 0;
                pluno_wgt = 0;
                pluno_saleprice = 0;
                pluno_wipeprice = 0;
                pluno_pureprice = 0;
                // plucount stays 0 only when no row passed the filters. In that case the totals
                // row is left blank.
                if (plucount != 0)
                {
                    dataGridReport.Rows[nowpluno].Cells[0].Value = "累计";
                    // Column 1 of the totals row holds nowpluno, which at this point equals the
                    // number of group rows written.
                    dataGridReport.Rows[nowpluno].Cells[1].Value = nowpluno.ToString();
                    for (l = 0; l < nowpluno; l++)
                    {
                        // The totals are summed from the formatted grid strings, not from the raw
                        // records. They therefore add values already rounded to three or two
                        // decimals, so they always match the visible rows.
                        k += Convert.ToInt32(dataGridReport.Rows[l].Cells[3].Value);
                        pluno_wgt += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[4].Value);
                        pluno_saleprice += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[5].Value);
                        pluno_wipeprice += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[6].Value);
                        pluno_pureprice += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[7].Value);
                    }
                    dataGridReport.Rows[nowpluno].Cells[3].Value = k.ToString();

                    qtyStr = string.Format("{0:0.000}", pluno_wgt);
                    dataGridReport.Rows[nowpluno].Cells[4].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluno_saleprice);
                    dataGridReport.Rows[nowpluno].Cells[5].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluno_wipeprice);
                    dataGridReport.Rows[nowpluno].Cells[6].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluno_pureprice);
                    dataGridReport.Rows[nowpluno].Cells[7].Value = qtyStr;
                }
            }
            else if (rbMonthReport.Checked == true)
            {
                DataTable dataTableSearch;

                // Sorting by SaleTime makes each calendar day contiguous, so one grid row is
                // produced per day.
                dataTableSearch = ClassDataRecord.GetTabel("select * from db.SaleRecordTab Order by SaleTime", "SaleRecordTab");

                nowpluno = 1;
                for (i = 0; i < dataTableSearch.Rows.Count; i++)
                {
                    strCompare = dataTableSearch.Rows[i]["SaleTime"].ToString();
                    t3 = Convert.ToDateTime(strCompare);
                    strCompare = t3.ToString("yyyy-MM-dd");
                    t3 = Convert.ToDateTime(strCompare);

                    m = DateTime.Compare(t3, t1);
                    // Keeps sales from t1 through t2, with both ends inclusive, because both
                    // comparisons accept equality.
                    if (m >= 0)
                    {
                        m = DateTime.Compare(t2, t3);
                        if (m >= 0)
                        {
                            strCompare = dataTableSearch.Rows[i]["PluNo"].ToString();
                            reccord = Convert.ToInt32(strCompare);
                            if (reccord >= startpluno && reccord <= endpluno)
                            {
                                strCompare = cboReportAddr.Text;
                                str1 = dataTableSearch.Rows[i]["DevNo"].ToString();
                                if (str1 == strCompare || strCompare == "All")
                                {
                                    // first_grab_flag plays the role that pluno == -1 plays in the
                                    // PLU layout: it opens the first group and sets t4 to its day.
                                    if (first_grab_flag == false)
                                    {
                                        first_grab_flag = true;
                                        t4 = t3;
                                        plucount++;
                                        pluwgt = pluwgt + (float)Convert.ToDouble(dataTableSearch.Rows[i]["PluWeight"].ToString());
                                        plusaleprice = plusaleprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["TotalPrice"].ToString());
                                        pluwipeprice = pluwipeprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["WipeZero"].ToString());
                                        plupureprice = plusaleprice - pluwipeprice;
                                    }
                                    else if (t4 != t3)
                                    {
                                        // A different day closes the group for t4. In this layout,
                                        // columns 0 to 5 are day, count, weight, sale, wipe and
                                        // net.
                                        if (nowpluno + 1 > dataGridReport.Rows.Count)
                                            dataGridReport.Rows.Add();

                                        dataGridReport.Rows[nowpluno - 1].Cells[0].Value = t4.ToString("yyyy-MM-dd");
                                        dataGridReport.Rows[nowpluno - 1].Cells[1].Value = plucount.ToString();

                                        qtyStr = string.Format("{0:0.000}", pluwgt);
                                        dataGridReport.Rows[nowpluno - 1].Cells[2].Value = qtyStr;
                                        qtyStr = string.Format("{0:0.00}", plusaleprice);
                                        dataGridReport.Rows[nowpluno - 1].Cells[3].Value = qtyStr;
                                        qtyStr = string.Format("{0:0.00}", pluwipeprice);
                                        dataGridReport.Rows[nowpluno - 1].Cells[4].Value = qtyStr;
                                        qtyStr = string.Format("{0:0.00}", plupureprice);
                                        dataGridReport.Rows[nowpluno - 1].Cells[5].Value = qtyStr;

                                        t4 = t3;
                                        // Zeroing and then incrementing leaves count at 1 for the
                                        // row that opens the new day.
                                        plucount = 0;
                                        pluwgt = 0;
                                        plusaleprice = 0;
                                        pluwipeprice = 0;
                                        plupureprice = 0;
                                        plucount++;
                                        pluwgt = pluwgt + (float)Convert.ToDouble(dataTableSearch.Rows[i]["PluWeight"].ToString());
                                        plusaleprice = plusaleprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["TotalPrice"].ToString());
                                        pluwipeprice = pluwipeprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["WipeZero"].ToString());
                                        plupureprice = plusaleprice - pluwipeprice;

                                        pluname = dataTableSearch.Rows[i]["PluName"].ToString();
                                        nowpluno++;
                                    }
                                    else
                                    {
                                        plucount++;
                                        pluwgt = pluwgt + (float)Convert.ToDouble(dataTableSearch.Rows[i]["PluWeight"].ToString());
                                        plusaleprice = plusaleprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["TotalPrice"].ToString());
                                        pluwipeprice = pluwipeprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["WipeZero"].ToString());
                                        plupureprice = plusaleprice - pluwipeprice;
                                    }
                                }   // "All" Dev
                            }
                        }
                    }
                }
                // Writes the last open day. It is skipped when no row matched, and that case
                // leaves t4 at its placeholder.
                if (first_grab_flag)
                {
                    if (nowpluno + 1 > dataGridReport.Rows.Count)
                        dataGridReport.Rows.Add();

                    dataGridReport.Rows[nowpluno - 1].Cells[0].Value = t4.ToString("yyyy-MM-dd");
                    dataGridReport.Rows[nowpluno - 1].Cells[1].Value = plucount.ToString();

                    qtyStr = string.Format("{0:0.000}", pluwgt);
                    dataGridReport.Rows[nowpluno - 1].Cells[2].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", plusaleprice);
                    dataGridReport.Rows[nowpluno - 1].Cells[3].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluwipeprice);
                    dataGridReport.Rows[nowpluno - 1].Cells[4].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", plupureprice);
                    dataGridReport.Rows[nowpluno - 1].Cells[5].Value = qtyStr;
                }

                // The totals row goes directly below the last day row, using the same column
                // layout as the day rows.
                if (nowpluno + 1 > dataGridReport.Rows.Count)
                    dataGridReport.Rows.Add();

                k = 0;
                pluno_wgt = 0;
                pluno_saleprice = 0;
                pluno_wipeprice = 0;
                pluno_pureprice = 0;
                if (plucount > 0)
                {
                    dataGridReport.Rows[nowpluno].Cells[0].Value = "累计";
                    for (l = 0; l < nowpluno; l++)
                    {
                        k += Convert.ToInt32(dataGridReport.Rows[l].Cells[1].Value);
                        pluno_wgt += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[2].Value);
                        pluno_saleprice += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[3].Value);
                        pluno_wipeprice += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[4].Value);
                        pluno_pureprice += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[5].Value);
                    }
                    dataGridReport.Rows[nowpluno].Cells[1].Value = k.ToString();

                    qtyStr = string.Format("{0:0.000}", pluno_wgt);
                    dataGridReport.Rows[nowpluno].Cells[2].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluno_saleprice);
                    dataGridReport.Rows[nowpluno].Cells[3].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluno_wipeprice);
                    dataGridReport.Rows[nowpluno].Cells[4].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluno_pureprice);
                    dataGridReport.Rows[nowpluno].Cells[5].Value = qtyStr;
                }
            }
            else if (rbDevReport.Checked == true)
            {
                DataTable dataTableSearch;

                // Sorting by DevNo makes each device contiguous, so one grid row is produced per
                // device within the date and PLU filters.
                dataTableSearch = ClassDataRecord.GetTabel("select * from db.SaleRecordTab Order by DevNo", "SaleRecordTab");

                nowpluno = 1;
                for (i = 0; i < dataTableSearch.Rows.Count; i++)
                {
                    // DevNo is converted to an integer for every row before any filter runs, so
                    // every record must hold a numeric DevNo.
                    devno = Convert.ToInt32(dataTableSearch.Rows[i]["DevNo"].ToString());

                    strCompare = dataTableSearch.Rows[i]["SaleTime"].ToString();
                    t3 = Convert.ToDateTime(strCompare);
                    strCompare = t3.ToString("yyyy-MM-dd");
                    t3 = Convert.ToDateTime(strCompare);

                    m = DateTime.Compare(t3, t1);
                    if (m >= 0)
                    {
                        m = DateTime.Compare(t2, t3);
                        if (m >= 0)
                        {
                            strCompare = dataTableSearch.Rows[i]["PluNo"].ToString();
                            reccord = Convert.ToInt32(strCompare);
                            if (reccord >= startpluno && reccord <= endpluno)
                            {
                                strCompare = cboReportAddr.Text;
                                str1 = dataTableSearch.Rows[i]["DevNo"].ToString();
                                if (str1 == strCompare || strCompare == "All")
                                {
                                    // cur_devno == -1 means no device group is open yet. The first
                                    // kept row opens one.
                                    if (cur_devno == -1)
                                    {
                                        cur_devno = devno;
                                        plucount++;
                                        pluwgt = pluwgt + (float)Convert.ToDouble(dataTableSearch.Rows[i]["PluWeight"].ToString());
                                        plusaleprice = plusaleprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["TotalPrice"].ToString());
                                        pluwipeprice = pluwipeprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["WipeZero"].ToString());
                                        plupureprice = plusaleprice - pluwipeprice;
                                    }
                                    else if (cur_devno != devno)
                                    {
                                        if (nowpluno + 1 > dataGridReport.Rows.Count)
                                            dataGridReport.Rows.Add();

                                        // The device number is stored as an int cell value, not as
                                        // a string. The totals loop only reads columns 1 to 5, so
                                        // this column is never parsed back.
                                        dataGridReport.Rows[nowpluno - 1].Cells[0].Value = cur_devno;
                                        dataGridReport.Rows[nowpluno - 1].Cells[1].Value = plucount.ToString();

                                        qtyStr = string.Format("{0:0.000}", pluwgt);
                                        dataGridReport.Rows[nowpluno - 1].Cells[2].Value = qtyStr;
                                        qtyStr = string.Format("{0:0.00}", plusaleprice);
                                        dataGridReport.Rows[nowpluno - 1].Cells[3].Value = qtyStr;
                                        qtyStr = string.Format("{0:0.00}", pluwipeprice);
                                        dataGridReport.Rows[nowpluno - 1].Cells[4].Value = qtyStr;
                                        qtyStr = string.Format("{0:0.00}", plupureprice);
                                        dataGridReport.Rows[nowpluno - 1].Cells[5].Value = qtyStr;

                                        // Switches the open group to the new device and restarts
                                        // its sums with the current row.
                                        cur_devno = devno;
                                        plucount = 0;
                                        pluwgt = 0;
                                        plusaleprice = 0;
                                        pluwipeprice = 0;
                                        plupureprice = 0;
                                        plucount++;
                                        pluwgt = pluwgt + (float)Convert.ToDouble(dataTableSearch.Rows[i]["PluWeight"].ToString());
                                        plusaleprice = plusaleprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["TotalPrice"].ToString());
                                        pluwipeprice = pluwipeprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["WipeZero"].ToString());
                                        plupureprice = plusaleprice - pluwipeprice;

                                        pluname = dataTableSearch.Rows[i]["PluName"].ToString();
                                        nowpluno++;
                                    }
                                    else
                                    {
                                        plucount++;
                                        pluwgt = pluwgt + (float)Convert.ToDouble(dataTableSearch.Rows[i]["PluWeight"].ToString());
                                        plusaleprice = plusaleprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["TotalPrice"].ToString());
                                        pluwipeprice = pluwipeprice + (float)Convert.ToDouble(dataTableSearch.Rows[i]["WipeZero"].ToString());
                                        plupureprice = plusaleprice - pluwipeprice;
                                    }
                                }   // "All" Dev
                            }
                        }
                    }
                }
                // Writes the last device group, which the loop leaves open.
                if (cur_devno != -1)
                {
                    if (nowpluno + 1 > dataGridReport.Rows.Count)
                        dataGridReport.Rows.Add();

                    dataGridReport.Rows[nowpluno - 1].Cells[0].Value = cur_devno;
                    dataGridReport.Rows[nowpluno - 1].Cells[1].Value = plucount.ToString();

                    qtyStr = string.Format("{0:0.000}", pluwgt);
                    dataGridReport.Rows[nowpluno - 1].Cells[2].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", plusaleprice);
                    dataGridReport.Rows[nowpluno - 1].Cells[3].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluwipeprice);
                    dataGridReport.Rows[nowpluno - 1].Cells[4].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", plupureprice);
                    dataGridReport.Rows[nowpluno - 1].Cells[5].Value = qtyStr;
                }

                if (nowpluno + 1 > dataGridReport.Rows.Count)
                    dataGridReport.Rows.Add();

                k = 0;
                pluno_wgt = 0;
                pluno_saleprice = 0;
                pluno_wipeprice = 0;
                pluno_pureprice = 0;
                if (plucount > 0)
                {
                    // The totals label comes from the language table at entry 207, whereas the
                    // other two layouts write fixed text.
                    dataGridReport.Rows[nowpluno].Cells[0].Value = ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][207];
                    for (l = 0; l < nowpluno; l++)
                    {
                        k += Convert.ToInt32(dataGridReport.Rows[l].Cells[1].Value);
                        pluno_wgt += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[2].Value);
                        pluno_saleprice += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[3].Value);
                        pluno_wipeprice += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[4].Value);
                        pluno_pureprice += (float)Convert.ToDouble(dataGridReport.Rows[l].Cells[5].Value);
                    }
                    dataGridReport.Rows[nowpluno].Cells[1].Value = k.ToString();

                    qtyStr = string.Format("{0:0.000}", pluno_wgt);
                    dataGridReport.Rows[nowpluno].Cells[2].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluno_saleprice);
                    dataGridReport.Rows[nowpluno].Cells[3].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluno_wipeprice);
                    dataGridReport.Rows[nowpluno].Cells[4].Value = qtyStr;
                    qtyStr = string.Format("{0:0.00}", pluno_pureprice);
                    dataGridReport.Rows[nowpluno].Cells[5].Value = qtyStr;
                }
            }

        }

        private void dataGridPaper_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Writes the combo's text into the cell recorded by the last column-0 click. Both -1
        /// checks keep it from writing before any cell has been recorded.
        /// </summary>
        private void cboPaperFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            // The Visible check matters because the click handler sets SelectedIndex while the
            // combo may still be hidden. When hidden, that programmatic change writes nothing.
            // When already visible, it writes the selected entry back into the cell.
            if (bk_paper_grid_col != -1 && bk_paper_grid_row != -1 && cb.Visible == true)
                dataGridPaper.Rows[bk_paper_grid_row].Cells[bk_paper_grid_col].Value = cb.Text;
        }

        /// <summary>
        /// Only column 0 uses the font combo. A click on any other column hides it, so a stale
        /// selection cannot be written to a cell the user has left.
        /// </summary>
        private void dataGridPaper_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            int col = e.ColumnIndex;
            int row = e.RowIndex;

            if (col == 0)
            {
                // The cell is recorded before the null check, so the shared fields point at this
                // cell even when the combo is not shown.
                bk_paper_grid_col = col;
                bk_paper_grid_row = row;

                // The rectangle is taken from the grid's current cell, in grid client coordinates,
                // and is used below to place the combo over that cell.
                Rectangle rectangle = this.dataGridPaper.GetCellDisplayRectangle(this.dataGridPaper.CurrentCell.ColumnIndex, this.dataGridPaper.CurrentCell.RowIndex, false);
                // An empty cell leaves the combo in its previous state and position.
                if (dataGridPaper.CurrentCell.Value == null) return;

                string str = dataGridPaper.CurrentCell.Value.ToString();
                // Looks up the cell text in the font name list for the current language. The -1
                // result is replaced with 0, so an unknown name selects the first entry.
                int gindex = Comm.FindStrGroupIndex(ClassGloalVar.paper_font_group[(int)ClassGloalVar.language_mode], str);
                if (gindex == -1) gindex = 0;

                cboPaperFont.SelectedIndex = gindex;

                int x = this.dataGridPaper.GetCellDisplayRectangle(col, row, false).X;
                int y = this.dataGridPaper.GetCellDisplayRectangle(col, row, false).Y;
                Point p = new Point(x, y);
                Point pp = this.dataGridPaper.PointToClient(p);

                // Sizes and places the combo exactly over the clicked cell, so it looks like an
                // in-cell editor.
                cboPaperFont.Size = rectangle.Size;
                cboPaperFont.Left = rectangle.Left;
                cboPaperFont.Top = rectangle.Top;
                cboPaperFont.Width = rectangle.Width;
                cboPaperFont.Height = rectangle.Height;
                cboPaperFont.Visible = true;
            }
            else
            {
                cboPaperFont.Visible = false;
            }
        }

        private Font paper_cell_font = new Font("宋体", 12F, FontStyle.Regular);//格式化各格时共用, 不每次新建字体

        /// <summary>
        /// Applies the shared paper_cell_font to each cell as it is formatted.
        /// </summary>
        private void dataGridPaper_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            int rIndex = 0;
            // Header cells report RowIndex -1, which would be an invalid index into Rows. That
            // case is redirected to row 0, so row 0's cell in the same column gets the font.
            if (e.RowIndex < 0)
            {
                rIndex = 0;
            }
            else
            {
                rIndex = e.RowIndex;
            }


            //自定义配置某行的格式      
            dataGridPaper.Rows[rIndex].Cells[e.ColumnIndex].Style.Font = paper_cell_font;


        }

        /// <summary>
        /// Sends the paper grid contents to the device through a modal dialog. The command tag
        /// tells the dialog which transfer to run.
        /// </summary>
        private void btnDownpaper_Click(object sender, System.EventArgs e)
        {

            // In USB mode the button does nothing, without any message, until device info has been
            // read, and it also does nothing while Comm.this_use_flag is set.
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false) return;
                if (Comm.this_use_flag == true) return;
            }

            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {

                FormCommState TestDlg = new FormCommState(this, MyTag.COMM_DATA_WRITE_PAPER);
                TestDlg.ShowDialog();
            }
            else
            {
                // In network mode at least one device must have been found by ClassSearchNet.
                // Otherwise a message from language entry 237 is shown.
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                    return;
                }

                FormEthCommState TestDlg = new FormEthCommState(this, MyTag.COMM_DATA_WRITE_PAPER);
                TestDlg.ShowDialog();
            }

        }

        /// <summary>
        /// Starts a new instance of this executable from a separate thread. The path is passed as
        /// the thread's object argument, because ParameterizedThreadStart accepts only an object.
        /// </summary>
        private void Restart()
        {
            Thread t = new Thread(new ParameterizedThreadStart(run));

            object file_path = Application.ExecutablePath;

            t.Start(file_path);
        }

        /// <summary>
        /// Receives the executable path as an object and starts that file as a new process. This
        /// method does not wait for the process or inspect it.
        /// </summary>
        private void run(object obj)
        {
            Process p = new Process();
            p.StartInfo.FileName = obj.ToString();
            p.Start();
        }

        /// <summary>
        /// Loads a .bin program image chosen by the user and opens the upgrade dialog. In USB mode
        /// the file header is checked against the connected board first. In network mode the whole
        /// file is loaded into file_data with no header check.
        /// </summary>
        private void btnUpdatePrg_Click(object sender, System.EventArgs e)
        {
            byte[] combuf;
            int i;
            byte qt_flag = 0;

            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false) return;
                if (Comm.this_use_flag == true) return;
            }

            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // Language entry 210 asks for confirmation. Answering No leaves every global
                // untouched.
                DialogResult dr = MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][210], "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.No)
                    return;

                // combuf holds the first 16 bytes of the file, and its first two bytes are
                // compared with the board's IDs.
                combuf = new byte[32];
                i = 0;
                ClassGloalVar.update_prg_file_name = "";

                // update_prg_file_name is cleared before the dialog opens, so an empty name after
                // the dialog means the user cancelled.
                OpenFileDialog openFil1 = new OpenFileDialog();
                openFil1.Filter = "binFile|*.bin";
                openFil1.FileName = "";
                try
                {
                    if (openFil1.ShowDialog() == DialogResult.OK)    //如果单击了对话框中的"打开"按钮
                    {
                        ClassGloalVar.update_prg_file_name = openFil1.FileName;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    return;
                }
                if (ClassGloalVar.update_prg_file_name == "") return;

                string prgFileName;
                if (Comm.read_dev_info_sucess_flag == true)
                {
                    // Disposing the BinaryReader also closes the FileStream it wraps, so the file
                    // is released before it is reopened below.
                    FileStream fileStream = new FileStream(ClassGloalVar.update_prg_file_name, FileMode.Open, FileAccess.Read);
                    using (BinaryReader binReader = new BinaryReader(fileStream))
                    {
                        while (binReader.BaseStream.Position < binReader.BaseStream.Length)
                        {
                            combuf[i++] = binReader.ReadByte();
                            // Stops after 16 bytes even if the file is longer. A file shorter than
                            // 16 bytes leaves the remaining buffer bytes at zero.
                            if (i >= 16)
                                break;
                        }
                    }

                    // When both header bytes match factory_id and hard_soft_id, no file data is
                    // loaded here. Only update_prg_file_name is set, and the plain
                    // COMM_DATA_UPDATE_PRG command is used.
                    if (combuf[0] == ClassGloalVar.factory_id && combuf[1] == ClassGloalVar.hard_soft_id)
                    {

                    }
                    else if (ClassGloalVar.board_fac_id == ClassGloalVar.factory_id && combuf[1] == 1)
                    {
                        // This branch is reached only when board_fac_id equals factory_id and the
                        // second header byte is 1. Only the specific first byte tested here goes
                        // on to the version check. Any other first byte ends with the
                        // expected-name message.
                        if (combuf[0] == 98 && combuf[1] == 1)
                        {
                            // ver stays -1 until the file name parses, and a failure returns
                            // before ver is used.
                            int ver = -1;
                            string fn = Path.GetFileNameWithoutExtension(ClassGloalVar.update_prg_file_name);

                            string[] str_array;
                            // The version is the third dot-separated field of the file name
                            // without its extension. For example, "X.Y.7.bin" becomes "X.Y.7",
                            // which splits into three parts and gives ver 7. A name with fewer
                            // than three parts, or a non-numeric third part, throws and is
                            // reported.
                            str_array = fn.Split(new char[] { '.' });

                            try
                            {
                                ver = Convert.ToInt32(str_array[2]);
                            }
                            catch
                            {
                                MessageBox.Show("程序文件不对,请检查");
                                return;
                            }

                            // box_ver 0 means the running version has not been detected, so there
                            // is nothing to compare against and the upgrade stops.
                            if (ClassGloalVar.box_ver == 0)
                            {
                                MessageBox.Show("没有检测到对应版本的运行程序,请重启一下本软件");
                                return;
                            }

                            // Proceeds only when the file's version is strictly greater. An equal
                            // version is refused as well as an older one.
                            if (ver <= ClassGloalVar.box_ver)
                            {
                                MessageBox.Show("运行程序的版本更新,不需要升级");
                                return;
                            }

                            // qt_flag selects COMM_DATA_UPDATE_QX_BOX_PRG below. The length and
                            // sum are reset here because the loop that follows accumulates into
                            // them.
                            qt_flag = 1;
                            ClassGloalVar.file_data_len = 0;
                            ClassGloalVar.file_check_sum_val = 0;

                            fileStream = new FileStream(ClassGloalVar.update_prg_file_name, FileMode.Open, FileAccess.Read);
                            using (BinaryReader binReader = new BinaryReader(fileStream))
                            {
                                while (binReader.BaseStream.Position < binReader.BaseStream.Length)
                                {
                                    // Copies the whole file into file_data and adds each byte's
                                    // value to file_check_sum_val. For example, bytes 1, 2 and 250
                                    // give a length of 3 and a sum of 253.
                                    ClassGloalVar.file_data[ClassGloalVar.file_data_len++] = binReader.ReadByte();
                                    ClassGloalVar.file_check_sum_val += ClassGloalVar.file_data[ClassGloalVar.file_data_len - 1];
                                }
                            }
                        }
                        else
                        {
                            // The hint is built as the decimal factory_id followed by the decimal
                            // hard_soft_id and "***.bin". For example, IDs 12 and 3 give
                            // "123***.bin".
                            prgFileName = ClassGloalVar.factory_id.ToString() + ClassGloalVar.hard_soft_id.ToString() + "***.bin";
                            MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][185] + prgFileName);
                            return;
                        }
                    }
                    else
                    {
                        prgFileName = ClassGloalVar.factory_id.ToString() + ClassGloalVar.hard_soft_id.ToString() + "***.bin";
                        MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][185] + prgFileName);
                        return;
                    }
                }

                // The command tag passed to the dialog decides which upgrade sequence it runs. It
                // stays COMM_DATA_UPDATE_PRG unless the version-checked branch set qt_flag.
                byte cmd_txt = MyTag.COMM_DATA_UPDATE_PRG;

                if (qt_flag == 1)
                    cmd_txt = MyTag.COMM_DATA_UPDATE_QX_BOX_PRG;

                FormCommState TestDlg = new FormCommState(this, cmd_txt);

                TestDlg.ShowDialog();
            }
            else
            {
                // The network path asks with OK/Cancel, using language entry 249, instead of
                // Yes/No.
                DialogResult dr = MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][249], "提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (dr == DialogResult.Cancel)
                    return;

                combuf = new byte[32];
                ClassGloalVar.update_font_file_name = "";

                OpenFileDialog openFilel = new OpenFileDialog();
                openFilel.Filter = "程序文件|*.bin";
                openFilel.FileName = "";
                try
                {
                    if (openFilel.ShowDialog() == DialogResult.OK)    //如果单击了对话框中的"打开"按钮
                    {
                        ClassGloalVar.update_font_file_name = openFilel.FileName;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    return;
                }
                // An empty name means the dialog was cancelled or threw, and no file is read.
                if (ClassGloalVar.update_font_file_name == "") return;

                // In network mode the file name is kept in update_font_file_name, and the whole
                // file is loaded the same way as in the version-checked USB branch.
                FileStream fileStream = new FileStream(ClassGloalVar.update_font_file_name, FileMode.Open, FileAccess.Read);
                using (BinaryReader binReader = new BinaryReader(fileStream))
                {
                    // The sum and length are reset before reading, so a previous upgrade's data
                    // does not carry over into this one.
                    ClassGloalVar.file_check_sum_val = 0;
                    ClassGloalVar.file_data_len = 0;
                    while (binReader.BaseStream.Position < binReader.BaseStream.Length)
                    {
                        ClassGloalVar.file_data[ClassGloalVar.file_data_len++] = binReader.ReadByte();
                        ClassGloalVar.file_check_sum_val += ClassGloalVar.file_data[ClassGloalVar.file_data_len - 1];
                    }
                }

                // The network dialog gets COMM_DATA_UPDATE_PRG and works from file_data,
                // file_data_len and file_check_sum_val, which were filled above.
                FormEthCommState TestDlg = new FormEthCommState(this, MyTag.COMM_DATA_UPDATE_PRG);
                TestDlg.ShowDialog();
            }

        }

    }
}
