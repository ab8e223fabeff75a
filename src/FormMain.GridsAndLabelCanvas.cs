/*
 * Sets up the form's data grids and runs the on-screen label editor. The paper, shortcut-key and
 * label grids are filled from database tables read through ClassDataRecord.GetTabel. Captions and
 * cell texts come from ClassGloalVar.language_str_group, picked by ClassGloalVar.language_mode.
 * The editor on panLabDisp paints rulers, a red outline of the label size and the 56 entries of
 * ClassGloalVar.grpCalssLabContent. Mouse handlers pick an entry, drag it, and keep the X/Y boxes
 * in step at 8 pixels per unit. The handlers share ClassLabContent.select_index, mdFlag and
 * startP; the init methods raise the dg_*_init_finish_flag fields when they finish.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.IO.Ports;


using System.Drawing.Printing;




using System.Drawing.Drawing2D;

using Microsoft.Win32;


using System.Drawing.Text;
using System.Security.Cryptography;

using System.Windows.Forms.VisualStyles;



namespace UsbApp
{
    public partial class FormMain : Form
    {
        
        
        /// <summary>
        /// Sets the captions of the label tab's labels, buttons and the two grid column headers
        /// from the string table row for the current language. The indices are fixed positions in
        /// that row: most come from the run 86–98, but the download and upload buttons take entries
        /// 37 and 38. Calling it again after language_mode changes relocalizes the tab.
        /// </summary>
        void InitLabTabLanguage()
        {
  
             label2.Text        = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][86];
             label3.Text        = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][87];
             label1.Text        = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][88];
             label5.Text        = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][89];
             label4.Text        = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][90];
             label6.Text     = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][91];

            
            dataGridLab.Columns[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][92];
            dataGridLab.Columns[2].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][93];

            btnNewLab.Text     =  ClassGloalVar.language_str_group[ClassGloalVar.language_mode][94];
            btnOpenLab.Text    =  ClassGloalVar.language_str_group[ClassGloalVar.language_mode][95];
            btnSaveAsLab.Text  =  ClassGloalVar.language_str_group[ClassGloalVar.language_mode][96];
            btnSaveLab.Text    =  ClassGloalVar.language_str_group[ClassGloalVar.language_mode][97];

            btnDownLab.Text    =  ClassGloalVar.language_str_group[ClassGloalVar.language_mode][37];
            btnUpLab.Text      =  ClassGloalVar.language_str_group[ClassGloalVar.language_mode][38];
            btnDefLab.Text     =  ClassGloalVar.language_str_group[ClassGloalVar.language_mode][98];
                    
            return;
                       
        }

        /// <summary>
        /// Fills the paper grid with up to nine rows from PaperTab, ordered by PNo. Database
        /// columns 1 and 2 go into grid cells 0 and 1, then the headers are localized and
        /// dg_paper_init_finish_flag is raised.
        /// </summary>
        void InitDataGridPaper()
        {
            int m = 0;

          
            dataGridPaper.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;


            dataGridPaper.AllowUserToResizeColumns = false;
            dataGridPaper.AllowUserToResizeRows = false;

            dataGridPaper.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridPaper.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Nine empty rows are appended on every call, so a second call would leave eighteen
            // rows in the grid.
            for (m = 0; m < 9; m++)
            {
                dataGridPaper.Rows.Add();
            }

            dataGridPaper.Columns[0].Width = 120;
            dataGridPaper.Columns[1].Width = 400;



            for (m = 0; m < dataGridPaper.Columns.Count; m++)
            {
                dataGridPaper.Columns[m].SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Columns are read by position (1 and 2) from "select *", so the grid contents depend
            // on the column order of PaperTab.
            DataTable dt_getPaperCol = ClassDataRecord.GetTabel("select * from db.PaperTab Order by PNo", "PaperTab");

            int dt_getPaperCol_row_count = dt_getPaperCol.Rows.Count;
            // The count is capped to the nine grid rows so Rows[m] stays in range. For example, 12
            // table rows show as 9, and 5 table rows leave grid rows 5–8 empty.
            if (dt_getPaperCol_row_count > 9)
            {
                dt_getPaperCol_row_count = 9;
            }

            for (m = 0; m < dt_getPaperCol_row_count; m++)
            {
                dataGridPaper.Rows[m].Cells[0].Value = dt_getPaperCol.Rows[m][1].ToString();
                dataGridPaper.Rows[m].Cells[1].Value = dt_getPaperCol.Rows[m][2].ToString();
            }

            // The finish flag is raised only after the rows are filled and the headers localized.
            InitGridPaperLanguage();
            ClassGloalVar.dg_paper_init_finish_flag = true;
            return;
        }

        /// <summary>
        /// Reads the stored communication mode from column 1 of the first CommModeTab row and
        /// applies it to the menu check marks, ClassGloalVar.comm_mode and the status display
        /// index. Only the USB value selects USB, with display index 0; every other number falls
        /// through to Ethernet with index 2. An empty table makes Rows[0] throw, and a non-numeric
        /// value makes Convert.ToInt32 throw FormatException.
        /// </summary>
        void InitMniCommMode()
        {
            DataTable dt_getCommMode = ClassDataRecord.GetTabel("select * from db.CommModeTab Order by No", "CommModeTab");
            string comm_mode_string = dt_getCommMode.Rows[0][1].ToString();
            int comm_mode_value = Convert.ToInt32(comm_mode_string);

            if (comm_mode_value == (int)Comm_In.USB_MODE)
            {
                mniUsbComm.Checked = true;
                mniEthComm.Checked = false;
                ClassGloalVar.comm_mode = (byte)Comm_In.USB_MODE;
                ClassGloalVar.tssDevSate_disp_index = 0;
            }
            else
            {
                mniUsbComm.Checked = false;
                mniEthComm.Checked = true;
                ClassGloalVar.comm_mode = (byte)Comm_In.ETH_MODE;
                ClassGloalVar.tssDevSate_disp_index = 2;
            }
        }
        /// <summary>
        /// Builds one row per shortcut key, short_key_num rows in all. Cell 0 holds the 1-based key
        /// number and cell 1 the PLU number from FastTab column 1; where the table has no row, the
        /// key number itself is used. Cell 2 gets the PLU name copied from dataGridPlu, so that
        /// grid must already hold its rows for names to appear. Rows are only appended while the
        /// grid is short, so a repeat call overwrites the existing rows instead of growing the
        /// grid.
        /// </summary>
        void InitDataGridKey()
        {
            // Resets the keyboard selector to its first entry before the key table is loaded.
            cboKeyBoardIndex.SelectedIndex = 0;

             int m=0;
            int n=0;

         
            DataTable dt_getkeycol = ClassDataRecord.GetTabel("select * from db.FastTab Order by KeyNo", "FastTab");

            int dt_getkeycol_row_count = dt_getkeycol.Rows.Count;
            // Extra FastTab rows beyond short_key_num are ignored; missing ones fall back to the
            // default numbering in the loop below.
            if (dt_getkeycol_row_count > ClassGloalVar.short_key_num)
            {

                dt_getkeycol_row_count = ClassGloalVar.short_key_num;
            }

            // The flag stays lowered for the whole rebuild and is raised again only after every
            // row and the sort modes are set.
            ClassGloalVar.dg_key_init_finish_flag = false;

            for (m = 0; m < ClassGloalVar.short_key_num; m++)
            {
                if (dataGridKey.RowCount < (m + 1))
                {
                    dataGridKey.Rows.Add();
                }

                dataGridKey.Rows[m].Cells[0].Value = (m + 1).ToString();

                if (m < dt_getkeycol_row_count)
                {
                    dataGridKey.Rows[m].Cells[1].Value = dt_getkeycol.Rows[m][1];
                }
                else
                {
                    dataGridKey.Rows[m].Cells[1].Value = (m + 1).ToString();
                }


                // Cell 1 must hold an integer string here; Convert.ToInt32 throws FormatException
                // on anything else.
                string my_string = dataGridKey.Rows[m].Cells[1].Value.ToString();

                
                
                n = Convert.ToInt32(my_string);
                n = n - 1;

                // Worked example: a key whose PLU number is "12" gives n = 11, so cell 2 copies
                // dataGridPlu.Rows[11].Cells[1]. A number larger than the PLU row count also
                // leaves cell 2 unchanged.
                if (n >= 0 && n < dataGridPlu.RowCount)//PLU号0为不选
                {
                    dataGridKey.Rows[m].Cells[2].Value = dataGridPlu.Rows[Convert.ToInt32(my_string) - 1].Cells[1].Value;

                }
            }

            for (m = 0; m < dataGridKey.Columns.Count; m++)
            {
                dataGridKey.Columns[m].SortMode = DataGridViewColumnSortMode.NotSortable;
            }


            ClassGloalVar.dg_key_init_finish_flag = true;

            return;
        }

        /// <summary>
        /// Fixes the layout of the sale record grid: centered text, no user resizing, set widths
        /// for columns 0–6, and no column sorting. The grid must have at least seven columns or the
        /// width lines throw.
        /// </summary>
        void InitGridSaleRecord()
        {
            gridSaleRecord.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;


            gridSaleRecord.AllowUserToResizeColumns = false;
            gridSaleRecord.AllowUserToResizeRows = false;

            gridSaleRecord.RowsDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridSaleRecord.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;


            gridSaleRecord.Columns[0].Width = 180;
            gridSaleRecord.Columns[1].Width = 90;
            gridSaleRecord.Columns[2].Width = 120;
            gridSaleRecord.Columns[3].Width = 80;
            gridSaleRecord.Columns[4].Width = 80;
            gridSaleRecord.Columns[5].Width = 80;
            gridSaleRecord.Columns[6].Width = 80;
            for (int m = 0; m < gridSaleRecord.Columns.Count; m++)
            {
                gridSaleRecord.Columns[m].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            return;
        }

        /// <summary>
        /// Writes the localized field name (cell 1) and a sample value (cell 2) for label rows
        /// 0–23. It then names the 32 free-text rows 24–55 and copies every row's cell 2 into the
        /// matching grpCalssLabContent entry's str_content. Rows 0–55 must already exist, which
        /// InitDataGridLab ensures by adding 56 rows before calling this.
        /// </summary>
        void InitLabLanguage()
        {
            int n = 0;


            dataGridLab.Rows[0].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][28];
            dataGridLab.Rows[0].Cells[2].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][28];

            dataGridLab.Rows[1].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];
            dataGridLab.Rows[1].Cells[2].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];

            dataGridLab.Rows[2].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];
            dataGridLab.Rows[2].Cells[2].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];


            dataGridLab.Rows[3].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][29];
            dataGridLab.Rows[3].Cells[2].Value = "1234567";


            dataGridLab.Rows[4].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][139];
            dataGridLab.Rows[4].Cells[2].Value = "10.123";


            dataGridLab.Rows[5].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][140];
            dataGridLab.Rows[5].Cells[2].Value = "1.123";


            dataGridLab.Rows[6].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][141];
            dataGridLab.Rows[6].Cells[2].Value = "11.246";


            dataGridLab.Rows[7].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][142];
            dataGridLab.Rows[7].Cells[2].Value = "10.26";


            dataGridLab.Rows[8].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][143];
            dataGridLab.Rows[8].Cells[2].Value = "10.26";


            dataGridLab.Rows[9].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][144];
            dataGridLab.Rows[9].Cells[2].Value = "1.256";

            dataGridLab.Rows[10].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][145];
            dataGridLab.Rows[10].Cells[2].Value = "10.26";

            dataGridLab.Rows[11].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][146];
            dataGridLab.Rows[11].Cells[2].Value = "10.12";


            dataGridLab.Rows[12].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][48];
            dataGridLab.Rows[12].Cells[2].Value = "10.12";

            dataGridLab.Rows[13].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][134];
            dataGridLab.Rows[13].Cells[2].Value = "2008/08/08";


            dataGridLab.Rows[14].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][44];
            dataGridLab.Rows[14].Cells[2].Value = "08:59:59";


            dataGridLab.Rows[15].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][32];
            dataGridLab.Rows[15].Cells[2].Value = "10";


            dataGridLab.Rows[16].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][147];
            dataGridLab.Rows[16].Cells[2].Value = "17";


            dataGridLab.Rows[17].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][148];
            dataGridLab.Rows[17].Cells[2].Value = "18";




            dataGridLab.Rows[18].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];
            dataGridLab.Rows[18].Cells[2].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];



            dataGridLab.Rows[19].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];
            dataGridLab.Rows[19].Cells[2].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];




            dataGridLab.Rows[20].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];
            dataGridLab.Rows[20].Cells[2].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][138];

            dataGridLab.Rows[21].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][34];
            dataGridLab.Rows[21].Cells[2].Value = "1234567890123";


            dataGridLab.Rows[22].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][149];
            dataGridLab.Rows[22].Cells[2].Value = "0001";


            dataGridLab.Rows[23].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][150];
            dataGridLab.Rows[23].Cells[2].Value = "---";


            // Rows 24–55 are labelled with string 89 plus a 1-based number, e.g. n = 0 gives
            // suffix "1". In language mode 0 the first 16 also get "(汉字)" and the other 16 "(字符)";
            // other languages get no tag.
            for (n = 0; n < 32; n++)
            {
                if (ClassGloalVar.language_mode == 0)
                {
                    if (n < 16)
                    {
                        dataGridLab.Rows[24 + n].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][89] + "(汉字)" + (n + 1).ToString();
                    }
                    else
                    {
                        dataGridLab.Rows[24 + n].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][89] + "(字符)" + (n + 1).ToString();
                    }
                }
                else
                {
                    dataGridLab.Rows[24 + n].Cells[1].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][89] + (n + 1).ToString();
                }
            }



            //字符串建立
            for(n=0;n<56;n++)
            {
                 // Cell 2 of rows 24–55 was set by InitDataGridLab from PaperTab. A row with no
                 // PaperTab entry still holds null there, so its str_content becomes null. A
                 // non-string cell value would make the cast throw.
                 ClassGloalVar.grpCalssLabContent[n].str_content = (string)dataGridLab.Rows[n].Cells[2].Value;
            }

        }

        /// <summary>
        /// Creates the 56 label rows, with 24 fixed fields followed by 32 free-text fields. It
        /// fills the free-text values from column 3 of PaperTab (up to 32 rows, ordered by PNo),
        /// then localizes the rows, runs InitLabItem and raises dg_lab_init_finish_flag.
        /// </summary>
        void InitDataGridLab()
        {

            ClassGloalVar.dg_lab_init_finish_flag = false;

            int m = 0;
            int n = 0;

            int paper_row_count = 0;

        

            for (m = 0; m < 56; m++)
            {
                dataGridLab.Rows.Add();
            }

            DataTable dt_getLabKeyCol = ClassDataRecord.GetTabel("select * from db.PaperTab Order by PNo", "PaperTab");
            paper_row_count = dt_getLabKeyCol.Rows.Count;

            // Caps the count at the 32 free-text rows, so row 24 + n stays within the 56 rows
            // added above.
            if (paper_row_count > 32)
            {
                paper_row_count = 32;
            }

            for (n = 0; n < paper_row_count; n++)
            {
                string my_string = dt_getLabKeyCol.Rows[n][3].ToString();


                // An empty or single-space value is stored as the text "null", so these cells
                // never hold a blank string.
                if ((my_string == "") || (my_string == " "))
                {
                    my_string = "null";
                }


                dataGridLab.Rows[24 + n].Cells[2].Value = my_string;
            }

            // InitLabLanguage reads the cell-2 values just written into str_content, so it has to
            // run after the loop above.
            InitLabLanguage();
            InitLabItem();
            ClassGloalVar.dg_lab_init_finish_flag = true;


            return;
        }
        /// <summary>
        /// Relocalizes columns 4 and 5 of each sale record row. The current text is looked up first
        /// in the language-0 table and then in the language-1 table. Its index is kept and replaced
        /// with the same index's entry for the current language, so a text matching
        /// plu_mode_group[1][2] becomes plu_mode_group[0][2] when language_mode is 0. Only the
        /// tables for languages 0 and 1 are searched.
        /// </summary>
        void InitGridRecordLanguage()
        {
            int m = 0;
               int index = 0;
               string my_string = "";

            for (m = 0; m < gridSaleRecord.Rows.Count; m++)
            {

                
                // A null cell makes ToString throw; the catch then returns from the whole method,
                // so rows after it keep their old texts.
                try
                {
                    my_string = gridSaleRecord.Rows[m].Cells[4].Value.ToString();
                }
                catch
                {
                    return;
                }


                index = Comm.FindStrGroupIndex(ClassGloalVar.plu_mode_group[0], my_string);
                if (index == -1)
                {
                    index = Comm.FindStrGroupIndex(ClassGloalVar.plu_mode_group[1], my_string);
                }


                // A -1 result is treated as not found, and an unrecognized text is replaced by
                // entry 0 of the current language.
                if (index == -1)
                {
                    index = 0;
                }
                gridSaleRecord.Rows[m].Cells[4].Value = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][index];

                try
                {
                    my_string = gridSaleRecord.Rows[m].Cells[5].Value.ToString();
                }
                catch
                {
                    return;
                }


                // Column 5 goes through the same two-table lookup, this time against sale_type.
                index = Comm.FindStrGroupIndex(ClassGloalVar.sale_type[0], my_string);
                if (index == -1)
                {
                    index = Comm.FindStrGroupIndex(ClassGloalVar.sale_type[1], my_string);
                }

                
                if (index == -1)
                {
                    index = 0;
                }

                gridSaleRecord.Rows[m].Cells[5].Value = ClassGloalVar.sale_type[ClassGloalVar.language_mode][index];
          



              
            }
            return;
        }


        /// <summary>
        /// Sets the nine PLU column headers from strings 27–35 and retranslates each row's column 4
        /// through plu_mode_group, using the same lookup and entry-0 fallback as the sale record
        /// grid. dg_plu_init_finish_flag is lowered during the work and raised at the end.
        /// </summary>
        void InitGridPluColHeadLanguage()
        {
            ClassGloalVar.dg_plu_init_finish_flag = false;

            dataGridPlu.Columns[0].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][27];
            dataGridPlu.Columns[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][28];
            dataGridPlu.Columns[2].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][29];
            dataGridPlu.Columns[3].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][30];
            dataGridPlu.Columns[4].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][31];
            dataGridPlu.Columns[5].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][32];
            dataGridPlu.Columns[6].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][33];
            dataGridPlu.Columns[7].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][34];
            dataGridPlu.Columns[8].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][35];



            int index = -1;
            string my_string = "";
            int m = 0;

            for (m = 0; m < dataGridPlu.Rows.Count; m++)
            {
                my_string = (string)dataGridPlu.Rows[m].Cells[4].Value;

                index = Comm.FindStrGroupIndex(ClassGloalVar.plu_mode_group[0], my_string);
                if (index == -1)
                {
                    index = Comm.FindStrGroupIndex(ClassGloalVar.plu_mode_group[1], my_string);
                }


                if (index == -1)
                {
                    index = 0;
                }
                dataGridPlu.Rows[m].Cells[4].Value = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][index];
            }






            ClassGloalVar.dg_plu_init_finish_flag = true;

            return;
        }

        /// <summary>
        /// Applies headers, widths, header height mode, column 3 auto-sizing and no sorting to the
        /// PLU grid. The tab_plu_firse_enter_flag guard means only the first call does this work;
        /// tabPlu_Enter clears the flag to force it to run again.
        /// </summary>
        void InitGridPlu()
        {



            if (tab_plu_firse_enter_flag == false)
            {
                tab_plu_firse_enter_flag = true;

                InitGridPluColHeadLanguage();



                dataGridPlu.Columns[0].Width = 80;
                dataGridPlu.Columns[1].Width = 200;
                dataGridPlu.Columns[4].Width = 100;
                dataGridPlu.Columns[4].Width = 150;
                dataGridPlu.Columns[7].Width = 150;
                dataGridPlu.Columns[8].Width = 80;
                dataGridPlu.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

                dataGridPlu.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;


                int m = 0;
                for (m = 0; m < dataGridPlu.Columns.Count; m++)
                {
                    dataGridPlu.Columns[m].SortMode = DataGridViewColumnSortMode.NotSortable;
                }


                ClassGloalVar.dg_plu_init_finish_flag = true;
            }
            return;
        }





        /// <summary>
        /// BeginInvoke delays the check until the Enter event has been handled. If the header of
        /// column 0 no longer matches string 27 for the current language, the guard flag is cleared
        /// so InitGridPlu rebuilds the whole column setup.
        /// </summary>
        void tabPlu_Enter(object sender, System.EventArgs e)
        {
            BeginInvoke(new MethodInvoker(() =>
            {
                if (dataGridPlu.Columns[0].HeaderText != ClassGloalVar.language_str_group[ClassGloalVar.language_mode][27])//Mono 首次显示时重建了列
                {
                    tab_plu_firse_enter_flag = false;
                    InitGridPlu();
                }
            }));
        }







  


        /// <summary>
        /// Builds a ClassTcpCommThread from the index, text, state form and data type, plus this
        /// form. It starts that object's MyTcpCommThread and returns at once without keeping a
        /// reference.
        /// </summary>
        public void StartTcpCommThread(int index, string str, FormEthCommState eth_state, byte comm_data_type)
        {
            ClassTcpCommThread EthCommThread = new ClassTcpCommThread(index, str, eth_state, this, comm_data_type);
            EthCommThread.MyTcpCommThread.Start();

        }


        /// <summary>
        /// Starts a PLU download after the user confirms the FormPluNum dialog. In USB mode the
        /// click is silently ignored until device information has been read, and while
        /// Comm.this_use_flag is set. In Ethernet mode those checks are skipped; FormEthCommState
        /// opens only when ClassSearchNet.net_dev_count is positive, otherwise message string 237
        /// is shown.
        /// </summary>
        private void btnPluDown_Click(object sender, EventArgs e)
        {
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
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


          


            FormPluNum frmNum = new FormPluNum();
            if (frmNum.ShowDialog() == DialogResult.OK)
            {
                frmNum.Close();

                // The comm mode is checked again here because each mode opens a different modal
                // state form with the same COMM_DATA_DOWN_PLU tag.
                if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
                {
                    FormCommState frm = new FormCommState(this, MyTag.COMM_DATA_DOWN_PLU);
                    frm.ShowDialog();
                }
                else
                {
                    if (ClassSearchNet.net_dev_count <= 0)
                    {
                        MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][237]);
                    }
                    else
                    {
                        FormEthCommState frm = new FormEthCommState(this, MyTag.COMM_DATA_DOWN_PLU);
                        frm.ShowDialog();
                    }
                }
            }
            else
            {
                frmNum.Close();
            }
        }


        /// <summary>
        /// Draws the label boundary as four red 2-pixel lines from (x_pos_offset, y_pos_offset).
        /// lab_wid and lab_height are multiplied by 8 to get pixels, the same 8 pixels per unit the
        /// ruler uses. For example, lab_wid 40 gives a 320-pixel-wide outline.
        /// </summary>
        void DrawLabSize(Graphics G)
        {
            panelSetLabSize.Invalidate();//尺寸可能由打开/默认标签/从秤读取改变
            Brush myBrush = new SolidBrush(Color.Red);
            Pen myPen = new Pen(myBrush, 2);



            G.DrawLine(myPen, ClassLabContent.x_pos_offset, ClassLabContent.y_pos_offset, ClassLabContent.x_pos_offset + ClassLabContent.lab_wid * 8, ClassLabContent.y_pos_offset);
            G.DrawLine(myPen, ClassLabContent.x_pos_offset + ClassLabContent.lab_wid * 8, ClassLabContent.y_pos_offset, ClassLabContent.x_pos_offset + ClassLabContent.lab_wid * 8, ClassLabContent.y_pos_offset + ClassLabContent.lab_height * 8);
            G.DrawLine(myPen, ClassLabContent.x_pos_offset + ClassLabContent.lab_wid * 8, ClassLabContent.y_pos_offset + ClassLabContent.lab_height * 8, ClassLabContent.x_pos_offset, ClassLabContent.y_pos_offset + ClassLabContent.lab_height * 8);
            G.DrawLine(myPen, ClassLabContent.x_pos_offset, ClassLabContent.y_pos_offset + ClassLabContent.lab_height * 8, ClassLabContent.x_pos_offset, ClassLabContent.y_pos_offset);
            myPen.Dispose();
            myBrush.Dispose();

            return;
        }

        /// <summary>
        /// Paints 24-pixel ruler bands along the top and left edges, 10000 pixels long. Pixel m
        /// from the origin (24, 24) gets a 4-pixel tick when m is a multiple of 8, an 8-pixel tick
        /// at multiples of 40, and a 12-pixel tick with the number m / 8 at multiples of 80. So m =
        /// 80 is labelled "10" at x = 98. The left ruler skips m = 0 so only the top ruler shows
        /// "0" at the corner.
        /// </summary>
        void DrawRuler(Graphics G)
        {

            Rectangle rect_hor_gap = new Rectangle(24, 0, 10000, 24);
            Rectangle rect_hor_disp = new Rectangle(0, 0, 10000, 24);

            Rectangle rect_ver_gap = new Rectangle(0, 24, 24, 10000);
            Rectangle rect_ver_disp = new Rectangle(0, 24, 24, 10000);
            Pen pink_pen = new Pen(Color.Pink);
            SolidBrush yellow_brush = new SolidBrush(Color.LightYellow);
            Pen blue_pen = new Pen(Color.Blue);
            SolidBrush green_brush = new SolidBrush(Color.Green);
            FontFamily serif_family = new FontFamily(GenericFontFamilies.Serif);
            Font ruler_font = new Font(serif_family, 8);



            G.DrawRectangle(pink_pen, rect_hor_gap);
            G.FillRectangle(yellow_brush, rect_hor_disp);

            G.DrawRectangle(pink_pen, rect_ver_gap);
            G.FillRectangle(yellow_brush, rect_ver_disp);




            int orign_x = 24;
            int orign_y = 24;


            int m = 0;
            // Each paint runs this loop and the vertical one for all 10000 positions, whatever the
            // panel size.
            for (m = 0; m < 10000; m++)
            {
                if (m == 0)
                    G.DrawString((m / 8).ToString(), ruler_font, green_brush, orign_x + m - 6, 0);
                else if ((m % 80) == 0)
                {
                    G.DrawLine(blue_pen, orign_x + m, orign_y - 12, orign_x + m, orign_y);
                    G.DrawString((m / 8).ToString(), ruler_font, green_brush, orign_x + m - 6, 0);
                }
                else if ((m % 40) == 0)
                    G.DrawLine(blue_pen, orign_x + m, orign_y - 8, orign_x + m, orign_y);

                else if ((m % 8) == 0)
                    G.DrawLine(blue_pen, orign_x + m, orign_y - 4, orign_x + m, orign_y);
            }



            for (m = 0; m < 10000; m++)
            {
                if (m == 0)
                { }
                else if ((m % 80) == 0)
                {
                    G.DrawLine(blue_pen, orign_x - 12, orign_y + m, orign_x, orign_y + m);
                    G.DrawString((m / 8).ToString(), ruler_font, green_brush, 0, orign_y + m - 6);
                }
                else if ((m % 40) == 0)
                    G.DrawLine(blue_pen, orign_x - 8, orign_y + m, orign_x, orign_y + m);

                else if ((m % 8) == 0)
                    G.DrawLine(blue_pen, orign_x - 4, orign_y + m, orign_x, orign_y + m);
            }

            pink_pen.Dispose();
            yellow_brush.Dispose();
            blue_pen.Dispose();
            green_brush.Dispose();
            ruler_font.Dispose();
            serif_family.Dispose();
        }



        /// <summary>
        /// Paints the label editor into an off-screen buffer the size of panLabDisp and copies it
        /// to the screen in one step. The order is background, rulers, label outline, then the 56
        /// content entries, so later entries are drawn over earlier ones. The buffer and its
        /// Graphics are disposed at the end of every paint.
        /// </summary>
        private void panTabDisp_Paint(object sender, PaintEventArgs e)
        {


            BufferedGraphicsContext currentContext = BufferedGraphicsManager.Current;
            // Create a buffered graphics context for a given graphics object and area. 
            BufferedGraphics bufferedGraphs = currentContext.Allocate(e.Graphics, new Rectangle(0, 0, panLabDisp.Width, panLabDisp.Height));



            Graphics g = bufferedGraphs.Graphics;

            g.Clear(this.BackColor);




            DrawRuler(g);

            DrawLabSize(g);

            int k = 0;
            // Sets select_flag on the entry whose index equals select_index and clears it on all
            // the others, or on all of them when select_index is -1. select_flag is only updated
            // here.
            for (k = 0; k < ClassGloalVar.grpCalssLabContent.Length; k++)
            {
                if (k == ClassLabContent.select_index)
                {
                    ClassGloalVar.grpCalssLabContent[k].select_flag = true;
                }
                else
                {
                    ClassGloalVar.grpCalssLabContent[k].select_flag = false;
                }
            }

            // Exactly 56 entries are drawn, so grpCalssLabContent must hold at least 56 items.
            for (k = 0; k < 56; k++)
            {
                ClassGloalVar.grpCalssLabContent[k].DrawLabContent(g);
            }



            bufferedGraphs.Render(e.Graphics);

            g.Dispose();
            bufferedGraphs.Dispose();




        }

        /// <summary>
        /// On a left click, hit-tests the entries in index order; the first one whose
        /// CheckSelectLabIndex accepts the point becomes selected and starts a drag. The editing
        /// controls are then filled from that entry: angle, font or barcode height, X/Y, and the
        /// field name and text. Clicking empty space clears the selection, disables the text box
        /// and ends any drag.
        /// </summary>
        private void panTabDisp_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {


                startP = panLabDisp.PointToClient(System.Windows.Forms.Control.MousePosition);

                endP = startP;


                int k = 0;

                for (k = 0; k < ClassGloalVar.grpCalssLabContent.Length; k++)
                {

                    if (true == ClassGloalVar.grpCalssLabContent[k].CheckSelectLabIndex(startP))
                    {
                        ClassLabContent.select_index = k;
                        break;
                    }
                    // select_index is set to -1 on every miss and overwritten on a hit, so after
                    // the loop it is -1 unless a break occurred.
                    ClassLabContent.select_index = -1;

                }

                if (ClassLabContent.select_index != -1)
                {
                    mdFlag = true;


                    int temp_angel = ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].angle;
                    // FindString returns -1 when no item starts with the angle text, which clears
                    // the combo's selection.
                    int my_index = cboLabAngel.FindString(temp_angel.ToString());


                    cboLabAngel.SelectedIndex = my_index;

                    //////区分条码字符
                    if (false == ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].type_flag)
                    {
                        cboCodeHeight.SelectedIndex = -1;

                        cboLabFont.Items.Clear();
                        int temp_font_index = ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].Font_index;
                        string font_select_str = ClassGloalVar.char_font_str[temp_font_index];
                        // Entries 3–22 use the character font list and all others the hz font
                        // list, but the current font name is always taken from char_font_str.
                        if ((ClassLabContent.select_index >= 3) && (ClassLabContent.select_index <= 22))
                        {

                            cboLabFont.Items.AddRange(ClassGloalVar.char_font_str);
                        }
                        else
                        {
                            cboLabFont.Items.AddRange(ClassGloalVar.hz_font_str);
                        }





                        cboLabFont.Text = font_select_str;
                    }
                    else
                    {
                        // Barcode heights map to combo positions in steps of code_height_unit,
                        // counting from 1. For example, Height = 3 × code_height_unit selects
                        // index 2.
                        cboCodeHeight.SelectedIndex = ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].Height / ClassGloalVar.code_height_unit - 1;
                        cboLabFont.SelectedIndex = -1;
                    }

                    disp_select_item_str = (string)dataGridLab.Rows[ClassLabContent.select_index].Cells[1].Value;

                    // Integer division truncates here, while MouseMove rounds, so the boxes can
                    // differ by one for the same position. Setting a value outside the
                    // NumericUpDown range throws ArgumentOutOfRangeException.
                    numUD_x.Value = (int)(ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].X_pos / 8);
                    numUD_y.Value = (int)(ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].Y_pos / 8);




                    // Rows 0–23 are fixed fields whose text is not edited here; only the free-text
                    // rows 24–55 enable the text box and load it from grid cell 2.
                    if (ClassLabContent.select_index < 24)
                    {
                        textLabItem.Enabled = false;
                    }
                    else
                    {
                        textLabItem.Enabled = true;
                        textLabItem.Text = (string)dataGridLab.Rows[ClassLabContent.select_index].Cells[2].Value;
                    }


                    panLabDisp.Invalidate();
                    panelLabDispSItem.Invalidate();
                }
                else
                {
                    textLabItem.Enabled = false;
                    disp_select_item_str = "";

                    panelLabDispSItem.Invalidate();

                    mdFlag = false;

                    panLabDisp.Invalidate();
                }



            }




        }

        /// <summary>
        /// While a drag is active, moves the selected entry by the pointer's change since the last
        /// accepted point, then advances startP to the current point. Example: X_pos 100 with
        /// startP.X 200 and curP.X 215 gives X_pos 115 and an X box value of 14. Without a drag but
        /// with the left button held, it repeats MouseDown's hit test and can start a drag without
        /// refreshing the editing controls.
        /// </summary>
        private void panTabDisp_MouseMove(object sender, MouseEventArgs e)
        {
            if (mdFlag == true)
            {
                curP = panLabDisp.PointToClient(System.Windows.Forms.Control.MousePosition);

                // Points within 24 pixels of any panel edge are ignored without updating startP.
                // When the pointer comes back inside, the whole offset since the last accepted
                // point is applied at once.
                if ((curP.X > 24) && (curP.X < (panLabDisp.Width - 24)) && (curP.Y > 24) && (curP.Y < (panLabDisp.Height - 24)))
                {
                    float temp_pos_x = ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].X_pos;
                    float temp_pos_y = ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].Y_pos;
                    temp_pos_x = temp_pos_x + curP.X - startP.X;
                    temp_pos_y = temp_pos_y + curP.Y - startP.Y;

                    startP.X = curP.X;
                    startP.Y = curP.Y;


                    // Positions are clamped at 0 on the low side only; there is no upper bound
                    // against the label size.
                    if (temp_pos_x < 0)
                    {
                        temp_pos_x = 0;
                    }

                    if (temp_pos_y < 0)
                    {
                        temp_pos_y = 0;
                    }



                    ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].X_pos = temp_pos_x;
                    ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].Y_pos = temp_pos_y;



                    // Math.Round on decimal rounds halves to even, so X_pos 20 (2.5) shows 2 and
                    // X_pos 28 (3.5) shows 4.
                    numUD_x.Value = (int)Math.Round(((decimal)ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].X_pos / 8));
                    numUD_y.Value = (int)Math.Round(((decimal)ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].Y_pos / 8));

                    panLabDisp.Invalidate();
                }
            }
            else
            {
                if (e.Button == MouseButtons.Left)
                {




                    startP = panLabDisp.PointToClient(System.Windows.Forms.Control.MousePosition);

                    endP = startP;


                    int k = 0;

                    for (k = 0; k < ClassGloalVar.grpCalssLabContent.Length; k++)
                    {

                        if (true == ClassGloalVar.grpCalssLabContent[k].CheckSelectLabIndex(startP))
                        {
                            ClassLabContent.select_index = k;
                            break;
                        }
                        ClassLabContent.select_index = -1;

                    }

                    if (ClassLabContent.select_index != -1)
                    {
                        mdFlag = true;
                        panLabDisp.Invalidate();
                    }
                    else
                    {
                        mdFlag = false;
                        panLabDisp.Invalidate();
                    }



                }
            }
        }

        /// <summary>
        /// Any button release ends the drag; the selection itself is kept.
        /// </summary>
        private void panTabDisp_MouseUp(object sender, MouseEventArgs e)
        {
            mdFlag = false;
        }



     


        /// <summary>
        /// Writes a new angle to the selected entry and repaints. Because select_flag is only
        /// refreshed in the paint handler, the combo change made in MouseDown for a newly picked
        /// entry finds its flag still false and writes nothing back. Convert.ToInt32 throws
        /// FormatException when the text is not an integer, such as an empty text.
        /// </summary>
        private void cboLabAngel_TextChanged(object sender, EventArgs e)
        {
            if ((ClassLabContent.select_index != -1) && (ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].select_flag == true))
            {
                ClassGloalVar.grpCalssLabContent[ClassLabContent.select_index].angle = Convert.ToInt32(cboLabAngel.Text);

                panLabDisp.Invalidate();

            }
        }

    }










}
