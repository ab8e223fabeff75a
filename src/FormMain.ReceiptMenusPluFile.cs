/*
 * Renders a preview of the printed receipt ("paper") and handles the main form's menus, grids and
 * file actions. The preview paint handler reads the nine rows of dataGridPaper: column 0 picks
 * each row's size index and column 1 its text. Row 0 is drawn as a centred title, rows 1–4 above a
 * fixed sample body and rows 5–8 below it, with PaperStrProcess breaking long text into lines.
 * Grid edits, comm-mode choice, language choice and new PLU rows are written through
 * thisConnection, which each handler opens and closes around its statement. State shared with
 * other forms lives in ClassGloalVar statics such as language_mode, comm_mode, the font-file
 * buffer and the PLU file paths. ProcessReadPluFrame turns a fixed-layout device frame into the
 * nine PLU column strings that btnAdd_Click also uses.
 */
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;
using System.Reflection.Emit;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Net.Sockets;

namespace UsbApp
{
    public partial class FormMain : Form
    {

        /// <summary>
        /// 说明书区域重绘
        /// </summary>
        private void panelPaperView_Paint(object sender, PaintEventArgs e)
        {
            // Everything is drawn into an off-screen buffer allocated at the panel's size and
            // copied to the screen once by Render at the end, so the preview appears in one step
            // rather than line by line.
            BufferedGraphicsContext bt_main1 = BufferedGraphicsManager.Current;


            BufferedGraphics mybufferG1 = bt_main1.Allocate(e.Graphics, new Rectangle(0, 0, panPaperView.Width, panPaperView.Height));
            Graphics g = mybufferG1.Graphics;


            g.Clear(Color.White);


            int y_offset = 0;
            int string_len = 0;

            string edit_str;

            int[] paper_line_str_index=new int[9];

            edit_str = ClassGloalVar.current_lab_file_str;


            Font drawFont;
            string tmp_str;

        

            int j;

            int cut_sever_k;
            int tmp_font_index=0;


            // The font is built in two steps. A 12 mm 新宋体 font is converted to a LOGFONT, lfHeight
            // is overwritten with 20, and a new font is made in pixels. Only the family, style and
            // charset carry over, so every preview line uses a 20-pixel font whatever size the
            // first constructor asked for.
            drawFont = new Font("新宋体", 12, FontStyle.Regular, GraphicsUnit.Millimeter, (byte)(120));
            LOGFONT lf = new LOGFONT();
            drawFont.ToLogFont(lf);
            lf.lfHeight = 20;
            Font log_font = drawFont;
            drawFont = new Font(drawFont.FontFamily, lf.lfHeight, drawFont.Style, GraphicsUnit.Pixel, drawFont.GdiCharSet);
            log_font.Dispose();

            // 画标题
            SizeF master_size = g.MeasureString("初始化尺寸", drawFont);

            Rectangle printRect;


            // cut_sever_k is passed by ref to PaperStrProcess, which overwrites it with a byte
            // count. Each branch then turns that count into a number of printed lines.
            cut_sever_k = 0;


            // Column 0 of each row holds a size name, looked up in the current language's
            // paper_font_group. A name that is not found (-1) is stored as 0, and index 0 means
            // the row is not drawn at all.
            for (j = 0; j < 9; j++)
            {
                tmp_str = dataGridPaper.Rows[j].Cells[0].Value.ToString();
                tmp_font_index = Comm.FindStrGroupIndex(ClassGloalVar.paper_font_group[ClassGloalVar.language_mode], tmp_str);
                if (tmp_font_index == -1)
                {

                    paper_line_str_index[j] = 0;

                }
                else
                {
                    paper_line_str_index[j] = tmp_font_index;
                }
            }


            int text_num_lines = 0;

            float begin_x;


            // Title row. Sizes 2 and 4 centre the text as if it were twice its measured width.
            // Example: with a 300-pixel panel and text 100 pixels wide, size 3 starts at x = 100
            // and size 2 starts at x = 50.
            if (paper_line_str_index[0] != 0)
            {


                // A cell with no value makes ToString throw. The catch turns that into an empty
                // string, so the row is skipped.
                try
                {
                    edit_str = dataGridPaper.Rows[0].Cells[1].Value.ToString();
                }
                catch
                {
                    edit_str = "";
                }

                if (edit_str != "")
                {



                    master_size = g.MeasureString(edit_str, drawFont);



                    // This is the length in Encoding.Default bytes, so under a double-byte code
                    // page each Chinese character counts as 2. For size 2, fewer than 16 bytes
                    // gets a one-line box, otherwise a two-line box.
                    string_len = System.Text.Encoding.Default.GetBytes(edit_str).Length;


                    if (paper_line_str_index[0] == 2)
                    {
                        if (string_len < 16)
                        {
                            text_num_lines = (int)master_size.Height + 10;
                        }
                        else
                        {
                            text_num_lines = (int)master_size.Height * 2 + 10;
                        }

                        begin_x = (panPaperView.Width - master_size.Width * 2) / 2;
                        printRect = new Rectangle((int)begin_x, 0, panPaperView.Width, text_num_lines);
                        DrawStringWrap(g, drawFont, edit_str, printRect, 2);
                        // For size 2 the next row starts only one text height down, even though
                        // the box drawn may be two lines tall.
                        y_offset = (int)master_size.Height;
                    }
                    else if (paper_line_str_index[0] == 3)
                    {
                        begin_x = (panPaperView.Width - master_size.Width) / 2;
                        printRect = new Rectangle((int)begin_x, 0, panPaperView.Width, (int)master_size.Height * 2);
                        DrawStringWrap(g, drawFont, edit_str, printRect, 3);
                        y_offset = (int)master_size.Height + 20;
                    }
                    else if (paper_line_str_index[0] == 4)
                    {
                        begin_x = (panPaperView.Width - master_size.Width * 2) / 2;
                        printRect = new Rectangle((int)begin_x, 0, panPaperView.Width, (int)master_size.Height * 2);
                        DrawStringWrap(g, drawFont, edit_str, printRect, 4);
                        y_offset = (int)master_size.Height + 20;
                    }
                    else
                    {
                        // This is the only title branch that can use a non-zero y_offset, and it
                        // leaves a 10-pixel gap after the title.
                        begin_x = (panPaperView.Width - master_size.Width) / 2;
                        master_size = g.MeasureString(edit_str, drawFont);
                        printRect = new Rectangle((int)begin_x, y_offset, panPaperView.Width, (int)master_size.Height * 2 + 10);
                        DrawStringWrap(g, drawFont, edit_str, printRect, 0);
                        y_offset = y_offset + (int)master_size.Height + 10;
                    }
                }
            }



            // Header rows 1–4 are stacked under the title, and y_offset grows by each block's
            // height. Sizes 2 and 4 wrap at 16 bytes per line and the others at 32. The byte count
            // is turned into lines by ceiling division; size 2 is capped at 4 lines and sizes 3
            // and 0 at 2 lines. Each line is one text height plus 4 pixels (sizes 2 and 0) or 13
            // pixels (sizes 3 and 4).
            for (j = 1; j < 5; j++)
            {
                if (paper_line_str_index[j] != 0)
                {

                    try
                    {
                        edit_str = dataGridPaper.Rows[j].Cells[1].Value.ToString();
                    }
                    catch
                    {
                        edit_str = "";
                    }

                    if (edit_str != "")
                    {

                        string_len = System.Text.Encoding.Default.GetBytes(edit_str).Length;


                        if (paper_line_str_index[j] == 2)
                        {
                            tmp_str = PaperStrProcess(edit_str, 16, ref cut_sever_k);
                            // Ceiling division. For example, 40 bytes at 16 per line gives 40 % 16
                            // = 8, so 40 / 16 + 1 = 3 lines. With a 23-pixel text height the box
                            // is 23 * 3 + 4 * 3 = 81 pixels tall.
                            if (cut_sever_k % 16 != 0)
                                cut_sever_k = cut_sever_k / 16 + 1;
                            else
                                cut_sever_k = cut_sever_k / 16;
                            // PaperStrProcess keeps at most 62 bytes, so 16-byte lines never
                            // exceed 4 and this cap only restates that limit.
                            if (cut_sever_k >= 4)
                                cut_sever_k = 4;

                            text_num_lines = (int)master_size.Height * cut_sever_k + 4 * cut_sever_k;
                            printRect = new Rectangle(0, y_offset, panPaperView.Width, text_num_lines);
                            DrawStringWrap(g, drawFont, tmp_str, printRect, 2);

                            y_offset = y_offset + text_num_lines;
                        }
                        else if (paper_line_str_index[j] == 3)
                        {
                            tmp_str = PaperStrProcess(edit_str, 32, ref cut_sever_k);
                            if (cut_sever_k % 32 != 0)
                                cut_sever_k = cut_sever_k / 32 + 1;
                            else
                                cut_sever_k = cut_sever_k / 32;
                            if (cut_sever_k >= 2)
                                cut_sever_k = 2;


                            text_num_lines = (int)(master_size.Height * cut_sever_k) + 13 * cut_sever_k;
                            printRect = new Rectangle(0, y_offset, panPaperView.Width, text_num_lines);
                            DrawStringWrap(g, drawFont, tmp_str, printRect, 3);

                            y_offset = y_offset + text_num_lines;

                        }
                        else if (paper_line_str_index[j] == 4)
                        {
                            tmp_str = PaperStrProcess(edit_str, 16, ref cut_sever_k);
                            if (cut_sever_k % 16 != 0)
                                cut_sever_k = cut_sever_k / 16 + 1;
                            else
                                cut_sever_k = cut_sever_k / 16;
                            // Size 4 has no line cap. The 62-byte limit still bounds it to at most
                            // 4 lines of 16 bytes.
                            text_num_lines = (int)(master_size.Height * cut_sever_k) + cut_sever_k * 13;
                            printRect = new Rectangle(0, y_offset, panPaperView.Width, text_num_lines);
                            DrawStringWrap(g, drawFont, tmp_str, printRect, 4);

                            y_offset = y_offset + text_num_lines;

                        }
                        else
                        {
                            tmp_str = PaperStrProcess(edit_str, 32, ref cut_sever_k);
                            if (cut_sever_k % 32 != 0)
                                cut_sever_k = cut_sever_k / 32 + 1;
                            else
                                cut_sever_k = cut_sever_k / 32;
                            if (cut_sever_k >= 2)
                                cut_sever_k = 2;

                            text_num_lines = (int)(master_size.Height * cut_sever_k) + 4 * cut_sever_k;
                            printRect = new Rectangle(0, y_offset, panPaperView.Width, text_num_lines);
                            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);

                            // Default-size header rows leave an extra 10 pixels below them. The
                            // same branch in the footer loop does not.
                            y_offset = y_offset + text_num_lines + 10;
                        }


                    }
                }
            }



            // From here a fixed sample receipt body is drawn: a number/date/time line, a line of
            // four labels from language_str_group, a units line, a sample item, sample figures, a
            // dotted separator and two label-plus-value lines. None of these lines depend on the
            // grid.
            tmp_str = "No:0001   2010/02/15    09:06:03";


            master_size = g.MeasureString(tmp_str, drawFont);
            printRect = new Rectangle(0, y_offset, panPaperView.Width, (int)master_size.Height + 10);


            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);
            y_offset = y_offset + (int)master_size.Height + 0;

            // The gaps between the four labels differ for language_mode 0 and for every other
            // mode.
            if (ClassGloalVar.language_mode == 0)
            {
                tmp_str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][28] + "      " + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][212]
                                 + "      " + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][47] + "    " + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][213];
            }
            else
            {
                tmp_str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][28] + "     " + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][212]
                                 + "    " + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][47] + "   " + ClassGloalVar.language_str_group[ClassGloalVar.language_mode][213];

            }
            master_size = g.MeasureString(tmp_str, drawFont);
            printRect = new Rectangle(0, y_offset, panPaperView.Width, (int)master_size.Height + 10);


            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);
            y_offset = y_offset + (int)master_size.Height + 0;

            if (ClassGloalVar.language_mode == 0)
            {
                tmp_str = "          (kg)    (元/kg)  (元)";
            }
            else
            {
                tmp_str = "        (kg)   ($/kg)     ($)";
            }


            master_size = g.MeasureString(tmp_str, drawFont);
            printRect = new Rectangle(0, y_offset, panPaperView.Width, (int)master_size.Height + 10);


            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);
            y_offset = y_offset + (int)master_size.Height + 0;





            // Entry 180 followed by a number is the same pattern btnAdd_Click uses for new PLU
            // names, so the sample item looks like the first default PLU.
            tmp_str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][180] + "1                                       ";


            master_size = g.MeasureString(tmp_str, drawFont);
            printRect = new Rectangle(0, y_offset, panPaperView.Width, (int)master_size.Height + 10);


            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);
            y_offset = y_offset + (int)master_size.Height + 0;

            if (ClassGloalVar.language_mode == 0)
            {
                tmp_str = "         0.135     60.00    8.10";
            }
            else
            {
                tmp_str = "        0.135    60.00    8.10";
            }

            master_size = g.MeasureString(tmp_str, drawFont);
            printRect = new Rectangle(0, y_offset, panPaperView.Width, (int)master_size.Height + 10);


            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);
            // This line advances only half a text height, which pulls the dotted separator up
            // close to the figures above it.
            y_offset = y_offset + (int)master_size.Height / 2;





            tmp_str = ".................................";
            master_size = g.MeasureString(tmp_str, drawFont);
            printRect = new Rectangle(0, y_offset, panPaperView.Width, (int)master_size.Height + 10);


            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);
            y_offset = y_offset + (int)master_size.Height + 0;


            if (ClassGloalVar.language_mode == 0)
            {
                tmp_str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][208] + "                      1";
            }
            else
            {
                tmp_str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][208] + "                  1";
            }
            master_size = g.MeasureString(tmp_str, drawFont);
            printRect = new Rectangle(0, y_offset, panPaperView.Width, (int)master_size.Height + 10);


            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);
            y_offset = y_offset + (int)master_size.Height + 10;


            if (ClassGloalVar.language_mode == 0)
            {
                tmp_str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][209] + "                   20.30";
            }
            else
            {
                // The else branch reads table 1 directly instead of indexing by language_mode, so
                // any non-zero mode shows table 1's entry here.
                tmp_str = ClassGloalVar.language_str_group[1][209] + "         20.30";

            }



            master_size = g.MeasureString(tmp_str, drawFont);
            printRect = new Rectangle(0, y_offset, panPaperView.Width, (int)master_size.Height + 10);


            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);
            y_offset = y_offset + (int)master_size.Height + 5;



            // Footer rows 5–8 follow the sample body with the same wrapping and height rules as
            // rows 1–4. The one difference is that default-size rows add no extra 10-pixel gap.
            for (j = 5; j < 9; j++)
            {
                if (paper_line_str_index[j] != 0)
                {

                    try
                    {
                        edit_str = dataGridPaper.Rows[j].Cells[1].Value.ToString();
                    }
                    catch
                    {
                        edit_str = "";
                    }

                    if (edit_str != "")
                    {

                        string_len = System.Text.Encoding.Default.GetBytes(edit_str).Length;


                        if (paper_line_str_index[j] == 2)
                        {
                            tmp_str = PaperStrProcess(edit_str, 16, ref cut_sever_k);
                            if (cut_sever_k % 16 != 0)
                                cut_sever_k = cut_sever_k / 16 + 1;
                            else
                                cut_sever_k = cut_sever_k / 16;
                            if (cut_sever_k >= 4)
                                cut_sever_k = 4;

                            text_num_lines = (int)master_size.Height * cut_sever_k + 4 * cut_sever_k;
                            printRect = new Rectangle(0, y_offset, panPaperView.Width, text_num_lines);
                            DrawStringWrap(g, drawFont, tmp_str, printRect, 2);

                            y_offset = y_offset + text_num_lines;
                        }
                        else if (paper_line_str_index[j] == 3)
                        {
                            tmp_str = PaperStrProcess(edit_str, 32, ref cut_sever_k);
                            if (cut_sever_k % 32 != 0)
                                cut_sever_k = cut_sever_k / 32 + 1;
                            else
                                cut_sever_k = cut_sever_k / 32;
                            if (cut_sever_k >= 2)
                                cut_sever_k = 2;


                            text_num_lines = (int)(master_size.Height * cut_sever_k) + 13 * cut_sever_k;
                            printRect = new Rectangle(0, y_offset, panPaperView.Width, text_num_lines);
                            DrawStringWrap(g, drawFont, tmp_str, printRect, 3);

                            y_offset = y_offset + text_num_lines;

                        }
                        else if (paper_line_str_index[j] == 4)
                        {
                            tmp_str = PaperStrProcess(edit_str, 16, ref cut_sever_k);
                            if (cut_sever_k % 16 != 0)
                                cut_sever_k = cut_sever_k / 16 + 1;
                            else
                                cut_sever_k = cut_sever_k / 16;
                            text_num_lines = (int)(master_size.Height * cut_sever_k) + cut_sever_k * 13;
                            printRect = new Rectangle(0, y_offset, panPaperView.Width, text_num_lines);
                            DrawStringWrap(g, drawFont, tmp_str, printRect, 4);

                            y_offset = y_offset + text_num_lines;

                        }
                        else
                        {
                            tmp_str = PaperStrProcess(edit_str, 32, ref cut_sever_k);
                            if (cut_sever_k % 32 != 0)
                                cut_sever_k = cut_sever_k / 32 + 1;
                            else
                                cut_sever_k = cut_sever_k / 32;
                            if (cut_sever_k >= 2)
                                cut_sever_k = 2;

                            text_num_lines = (int)(master_size.Height * cut_sever_k) + 4 * cut_sever_k;
                            printRect = new Rectangle(0, y_offset, panPaperView.Width, text_num_lines);
                            DrawStringWrap(g, drawFont, tmp_str, printRect, 0);

                            y_offset = y_offset + text_num_lines;
                        }


                    }
                }
            }



            // The finished buffer is copied onto the panel's own Graphics before the font and
            // buffer objects are disposed.
            mybufferG1.Render(e.Graphics);


            drawFont.Dispose();
            g.Dispose();
            mybufferG1.Dispose();





        }


        /// <summary>
        /// Encodes the text in Encoding.Default, keeps at most the first 62 bytes, and inserts CR
        /// LF so no line holds more than line_num bytes. ref_len receives the kept byte count,
        /// measured before any CR LF is added. The caller converts that count to a line count.
        /// </summary>
        private string PaperStrProcess(string tmp_str, int line_num, ref int ref_len)
        {
            int i;
            byte[] tmp_r = new byte[256];
            byte[] tmp_buffer1 = new byte[256];
            int tmp_len;



            // Truncation can cut a double-byte character in half. The lone lead byte left at the
            // end is then dropped by the check in the loop below, while ref_len still reports 62.
            if (System.Text.Encoding.Default.GetBytes(tmp_str).Length > 62)
            {
                byte[] arrByte = System.Text.Encoding.Default.GetBytes(tmp_str);
                for (i = 0; i < 62; i++)
                {
                    tmp_buffer1[i] = arrByte[i];
                }
                tmp_len = 62;
            }
            else
            {
                tmp_buffer1 = System.Text.Encoding.Default.GetBytes(tmp_str);
                tmp_len = tmp_buffer1.Length;
            }

            ref_len = tmp_len;



            string tmp_str1 = "";

            int tmp_k, tmp_line_num;

            tmp_k = 0;
            tmp_line_num = 0;
            // tmp_line_num counts bytes on the current output line. A byte below 128 is copied as
            // one unit; a byte of 128 or more is copied together with the byte after it as one
            // two-byte character.
            for (i = 0; i < tmp_len; i++)
            {
                if (tmp_buffer1[i] < 128)
                {
                    // A single-byte character wraps only when the line already holds line_num
                    // bytes. Example with line_num 16: 20 ASCII characters give 16 bytes, CR LF,
                    // then 4 bytes, and the counter ends at 4.
                    if (tmp_line_num < line_num)
                        tmp_r[tmp_k++] = tmp_buffer1[i];
                    else
                    {

                        tmp_line_num = 0;
                        tmp_r[tmp_k++] = 0x0d;
                        tmp_r[tmp_k++] = 0x0a;
                        tmp_r[tmp_k++] = tmp_buffer1[i];

                    }
                    tmp_line_num++;
                }
                else
                {
                    if (i + 1 >= tmp_len)//截断处只剩半个汉字,不显示
                        break;
                    // A two-byte character needs two free slots, so it wraps once the line holds
                    // line_num - 1 bytes. Example: after 15 ASCII bytes with line_num 16, a
                    // Chinese character starts a new line rather than straddling the break.
                    if (tmp_line_num < (line_num - 1))
                    {
                        tmp_r[tmp_k++] = tmp_buffer1[i++];
                        tmp_r[tmp_k++] = tmp_buffer1[i];
                    }
                    else
                    {
                        // After a break the counter is reset and then increased by 2 below,
                        // because the character that opened the new line is two bytes long.
                        tmp_line_num = 0;

                        tmp_r[tmp_k++] = 0x0d;
                        tmp_r[tmp_k++] = 0x0a;

                        tmp_r[tmp_k++] = tmp_buffer1[i++];
                        tmp_r[tmp_k++] = tmp_buffer1[i];

                    }

                    tmp_line_num += 2;
                }
            }




            // Only the tmp_k bytes actually written are decoded. tmp_r has room for 256 bytes,
            // well above the 62 kept bytes plus their inserted CR LF pairs.
            tmp_str1 = System.Text.Encoding.Default.GetString(tmp_r, 0, tmp_k);



            return tmp_str1;



        }


        #region  设置表格数据修改响应

        /// <summary>
        /// Saves edits to dataGridPaper into PaperTab. Column 0 goes to [Size] and column 1 to
        /// [Memo], in the record whose PNo is the grid row index plus 1 (row 0 is PNo 1). A null
        /// cell is stored as an empty string. Writes happen only when dg_paper_init_finish_flag is
        /// true, but the preview is invalidated for every change.
        /// </summary>
        private void dataGridPaper_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {

            int current_click_col, current_click_row;

            current_click_col = e.ColumnIndex;
            current_click_row = e.RowIndex;
            if (ClassGloalVar.dg_paper_init_finish_flag == true)
            {
                if (current_click_col == 0)
                {
                    string tmp_new_str;
                    tmp_new_str = (string)dataGridPaper.Rows[current_click_row].Cells[current_click_col].Value;

                    thisConnection.Open();
                    string strSQLModify = "update PaperTab set [Size]=? where PNo=" + (current_click_row + 1).ToString();
                    System.Data.OleDb.OleDbCommand myCMD = new System.Data.OleDb.OleDbCommand(strSQLModify, thisConnection);
                    // OLE DB binds ? placeholders by position, so the parameter name here is only
                    // a label.
                    myCMD.Parameters.AddWithValue("@Size", tmp_new_str ?? "");
                    myCMD.ExecuteNonQuery();
                    thisConnection.Close();
                }
                else if (current_click_col == 1)
                {
                    string tmp_new_str;
                    tmp_new_str = (string)dataGridPaper.Rows[current_click_row].Cells[current_click_col].Value;
                    thisConnection.Open();
                    string strSQLModify = "update PaperTab set [Memo]=? where PNo=" + (current_click_row + 1).ToString();

                    System.Data.OleDb.OleDbCommand myCMD = new System.Data.OleDb.OleDbCommand(strSQLModify, thisConnection);
                    myCMD.Parameters.AddWithValue("@Memo", tmp_new_str ?? "");

                    myCMD.ExecuteNonQuery();
                    thisConnection.Close();


                }
            }
            panPaperView.Invalidate();
        }

        #endregion

        #region  说明书字体响应的单击事件
        private void tabPaperSet_Enter(object sender, EventArgs e)
        {
            if (ActiveControl != cboPaperFont && !cboPaperFont.Contains(ActiveControl))//Mono在页内焦点移到字体框时也触发Enter
                cboPaperFont.Visible = false;
        }

        /// <summary>
        /// Copies the chosen text into the paper grid cell recorded in bk_paper_grid_row and
        /// bk_paper_grid_col. This happens only when both are set (not -1) and the combo box is
        /// visible. Setting the cell's Value raises dataGridPaper_CellValueChanged, which saves the
        /// value to PaperTab and repaints the preview.
        /// </summary>
        private void cboPaperFont_SelectedIndexChanged_1(object sender, EventArgs e)
        {
            ComboBox currentCbo = (ComboBox)sender;
            if (bk_paper_grid_col != -1 && bk_paper_grid_row != -1 && (currentCbo.Visible == true))
            {
                dataGridPaper.Rows[bk_paper_grid_row].Cells[bk_paper_grid_col].Value = currentCbo.Text;
            }
        }


        #endregion









        #region 窗体里面的菜单的处理----------------------------------

        /// <summary>
        /// Selects USB: updates the menu checks, stores "0" in CommModeTab record No 0, and sets
        /// the shared comm_mode and status index. It also clears read_dev_info_sucess_flag, so
        /// CMDownPLu_Click returns without action until device info has been read again.
        /// </summary>
        private void mniUsbComm_Click(object sender, EventArgs e)
        {
            mniEthComm.Checked = false;
            mniUsbComm.Checked = true;

            string com_mode;
            int tmp_id;
            com_mode = "0";
            tmp_id = 0;

            thisConnection.Open();
            string strSQLUpdate = "update CommModeTab set CommMode='" + com_mode + "'where No=" + tmp_id.ToString();
            System.Data.OleDb.OleDbCommand myCMD = new System.Data.OleDb.OleDbCommand(strSQLUpdate, thisConnection);

            myCMD.ExecuteNonQuery();
            myCMD.Dispose();
            thisConnection.Close();

            ClassGloalVar.comm_mode = (byte)Comm_In.USB_MODE;
            ClassGloalVar.tssDevSate_disp_index = 0;

            Comm.read_dev_info_sucess_flag = false;



        }


        /// <summary>
        /// Selects Ethernet and stores "1" in the same CommModeTab record.
        /// read_dev_info_sucess_flag is left as it is; Ethernet downloads check the discovered
        /// device count instead.
        /// </summary>
        private void mniEthComm_Click(object sender, EventArgs e)
        {
            mniEthComm.Checked = true;
            mniUsbComm.Checked = false;

            string com_mode;
            int tmp_id;
            com_mode = "1";
            tmp_id = 0;

            thisConnection.Open();
            string strSQLUpdate = "update CommModeTab set [CommMode]='" + com_mode + "' where No=" + tmp_id.ToString();
            System.Data.OleDb.OleDbCommand myCMD = new System.Data.OleDb.OleDbCommand(strSQLUpdate, thisConnection);


            myCMD.ExecuteNonQuery();
            thisConnection.Close();

            ClassGloalVar.comm_mode = (byte)Comm_In.ETH_MODE;
            ClassGloalVar.tssDevSate_disp_index = 2;
            ClassGloalVar.tssSateInfo_disp_index = 1;


        }


        #endregion

        #region 操作员管理

        private void mniUserManger_Click(object sender, EventArgs e)
        {
            FormUser FormUser = new FormUser(this);
            FormUser.ShowDialog();

         

        }

        #endregion


        #region  添加单品数据库
        /// <summary>
        /// Appends a default PLU row to the DataTable behind dataGridPlu and inserts the same row
        /// into PluTab. tmp_name_list gives the nine column names in the same order as the row's
        /// column indexes, and the insert binds them positionally in that order.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {

            int current_data_ID;

            string current_data_price;

            Single tmp_single_val;

            string[] tmp_name_list = { "ID", "PluName", "PluCode", "PluPrice", "PriceMode", "PluTerm", "OffsetW", "Code13",  "ShopN" };

            int current_last_row;



            System.Data.DataTable dataTable_view;
            System.Data.DataRow dataRow_view;

            dataTable_view = dataGridPlu.DataSource as System.Data.DataTable;
            dataRow_view = dataTable_view.NewRow();

            current_last_row = dataTable_view.Rows.Count;
            // The new ID is the last row's column 0 plus 1 (by row order, not the largest ID), or
            // 1 for an empty table. Example: last ID 57 gives ID 58, name entry 180 + "58",
            // PluCode "0000058", price "58.00", Code13 "0000000000058", PluTerm "10", OffsetW "0"
            // and ShopN "1".
            current_data_ID = (current_last_row == 0) ? 1 : System.Convert.ToInt32(dataTable_view.Rows[current_last_row - 1][0].ToString()) + 1;//表格为空时从1开始
            dataRow_view[0] = current_data_ID.ToString();

            dataRow_view[1] = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][180] + current_data_ID.ToString();
            dataRow_view[2] = current_data_ID.ToString().PadLeft(7, '0');

            tmp_single_val = current_data_ID;
            current_data_price = String.Format("{0:0.00}", tmp_single_val);

            dataRow_view[3] = current_data_price;

            dataRow_view[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][0];
            dataRow_view[5] = "10";
            dataRow_view[6] = "0";
            dataRow_view[7] = current_data_ID.ToString().PadLeft(13, '0');
            dataRow_view[8] = "1";


            // The row is added to the grid before the insert runs. If the insert throws, the catch
            // removes the row again and rethrows, and finally closes the connection.
            dataTable_view.Rows.Add(dataRow_view);



            thisConnection.Open();
            string strSQLInsert = "insert into PluTab ([ID],[PluName],[PluCode],[PluPrice],[PriceMode]\r\n                     ,[PluTerm],[OffsetW],[Code13],[ShopN]) values \r\n                      (?,?,?,?,?,?,?,?,?)";

            System.Data.OleDb.OleDbCommand myCMD = new System.Data.OleDb.OleDbCommand(strSQLInsert, thisConnection);
            for (int param_index = 0; param_index < tmp_name_list.Length; param_index++)
            {
                myCMD.Parameters.AddWithValue("@" + tmp_name_list[param_index], dataRow_view[param_index].ToString());
            }
            try
            {
                myCMD.ExecuteNonQuery();
            }
            catch
            {
                dataTable_view.Rows.Remove(dataRow_view);//未存入数据库,表格中也不留
                throw;
            }
            finally
            {
                thisConnection.Close();
            }

        }
        #endregion


        #region 清空表格数据
        /// <summary>
        /// Each selection change makes the PLU grid editable again while keeping column 0, the ID
        /// that btnAdd_Click generates, read-only.
        /// </summary>
        private void dataGridPlu_SelectionChanged(object sender, EventArgs e)
        {
            dataGridPlu.ReadOnly = false;
            foreach (DataGridViewColumn col in dataGridPlu.Columns)
            {
                if (col.Index == 0)
                    col.ReadOnly = true;//不能修改编号
            }
        }

        #endregion
      


        #region 数据管理页面-------------------------
      



        private void btnClrAllRecord_Click(object sender, EventArgs e)
        {
            FormClrAllRecord FormClrAllRecord = new FormClrAllRecord(this);
            FormClrAllRecord.ShowDialog();
        }
      




        #endregion



        #region 测试数字

        private void mniQrCode_Click(object sender, EventArgs e)
        {
            FormCharTool FormCharTool = new FormCharTool();
            FormCharTool.ShowDialog();

        }
        #endregion
       


        #region 模块菜单基本菜单栏
        private void mniAbout_Click(object sender, EventArgs e)
        {
            FormAbout FormAbout = new FormAbout();
            FormAbout.ShowDialog();

        }
        #endregion

        #region 开机LOGO功能注释



        private void button1_Click(object sender, EventArgs e)
        {

        }

        
        private void button2_Click(object sender, EventArgs e)
        {


        }
        #endregion


        #region 公共一些函数

        /// <summary>
        /// Any click on the tab control hides both in-grid combo boxes.
        /// </summary>
        private void tabControl_MouseClick(object sender, MouseEventArgs e)
        {
            cboPaperFont.Visible = false;
            cboDataPluMode.Visible = false;
 
        }
        #endregion





        #region 更新字库

        /// <summary>
        /// Loads a font file chosen by the user into the shared ClassGloalVar.file_data buffer.
        /// file_data_len counts the bytes and file_check_sum_val adds up every byte. Then a USB or
        /// Ethernet progress dialog is opened with the COMM_DATA_UPGRADE_FONT tag.
        /// </summary>
        private void btnUpdateFontBase_Click(object sender, EventArgs e)
        {
            OpenFileDialog file_dialog;



            // The file name is cleared first, so cancelling the dialog leaves it empty and the
            // method returns before reading anything.
            ClassGloalVar.update_font_file_name = "";
            file_dialog = new OpenFileDialog();
            file_dialog.Filter = "字库文件|*.bin;*.DZK";
            file_dialog.FileName = "";



            try
            {
                if (file_dialog.ShowDialog() == DialogResult.OK)
                {
                    ClassGloalVar.update_font_file_name = file_dialog.FileName;
                }
            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.ToString());
                return;
            }
            if (ClassGloalVar.update_font_file_name == "")
            {
                return;
            }


            // The buffer, length and checksum are all filled before the dialog is shown.
            using (FileStream infile = new FileStream(ClassGloalVar.update_font_file_name, FileMode.Open))
            {
                BinaryReader binread = new BinaryReader(infile);
                ClassGloalVar.file_check_sum_val = 0;
                ClassGloalVar.file_data_len = 0;
                while (binread.BaseStream.Position < binread.BaseStream.Length)
                {
                    ClassGloalVar.file_data[ClassGloalVar.file_data_len++] = binread.ReadByte();
                    ClassGloalVar.file_check_sum_val += ClassGloalVar.file_data[ClassGloalVar.file_data_len - 1];
                }
            }
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                FormCommState frmproc = new FormCommState(this, MyTag.COMM_DATA_UPGRADE_FONT);
                frmproc.ShowDialog();
            }
            else
            {
                FormEthCommState FormEthCommState = new FormEthCommState(this, MyTag.COMM_DATA_UPGRADE_FONT);
                FormEthCommState.ShowDialog();
            }



        }

        #endregion



        #region  中英文切换
        /// <summary>
        /// Switches to language 0 and stores it in LanguageTab record Id 1. cboCodeSet's
        /// SelectedIndex is captured before InitDispLanguage and put back after it, so the
        /// selection survives the switch. The PLU, report, paper and label texts are then
        /// refreshed.
        /// </summary>
        private void mniCh_Click(object sender, EventArgs e)
        {


            ClassGloalVar.language_mode = 0;//标签内容中文

            thisConnection.Open();
            string strSQLUpdate = "update LanguageTab set [Flag]='" + ClassGloalVar.language_mode.ToString()
                            + "' where Id=" + 1.ToString();
            System.Data.OleDb.OleDbCommand myCMD = new System.Data.OleDb.OleDbCommand(strSQLUpdate, thisConnection);
            myCMD.ExecuteNonQuery();
            thisConnection.Close();

            int tmp_cb;
            tmp_cb = cboCodeSet.SelectedIndex;
            InitDispLanguage();
            //用中文
            cboCodeSet.SelectedIndex = tmp_cb;

            InitGridPluColHeadLanguage();

            InitDataGridReport();
            InitGridPaperLanguage();
            InitLabLanguage();
        }

        /// <summary>
        /// Same as mniCh_Click but for language 1, and it also invalidates panLabDisp so the label
        /// preview is repainted.
        /// </summary>
        private void mniEn_Click(object sender, EventArgs e)
        {
            ClassGloalVar.language_mode = 1;

            thisConnection.Open();
            string strSQLUpdate = "update LanguageTab set [Flag]='" + ClassGloalVar.language_mode.ToString()
                            + "' where Id=" + 1.ToString();
            System.Data.OleDb.OleDbCommand myCMD = new System.Data.OleDb.OleDbCommand(strSQLUpdate, thisConnection);
            myCMD.ExecuteNonQuery();
            thisConnection.Close();

            int tmp_cb;
            tmp_cb = cboCodeSet.SelectedIndex;
            InitDispLanguage();
            //用英文
            cboCodeSet.SelectedIndex = tmp_cb;

            InitGridPluColHeadLanguage();

            InitDataGridReport();
            InitGridPaperLanguage();


            InitLabLanguage();
            panLabDisp.Invalidate();
        }

        #endregion



        #region 设备连接情况
        private void tssNetDevCount_Click(object sender, EventArgs e)
        {
            FormViewNetDevINfo FormViewNetDevINfo = new FormViewNetDevINfo();
            FormViewNetDevINfo.ShowDialog();
        }

        #endregion
        /// <summary>
        /// Right-click on a PLU row. Header clicks (RowIndex &lt; 0) are ignored. An unselected row
        /// replaces the current selection, while right-clicking a row that is already selected
        /// keeps a multi-row selection. The current cell moves only when exactly one row is
        /// selected and the click was on a cell rather than the row header (ColumnIndex -1).
        /// </summary>
        private void dataGridPlu_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {

                if (e.RowIndex < 0) return;
                if (dataGridPlu.Rows[e.RowIndex].Selected == false)
                {
                    dataGridPlu.ClearSelection();
                    dataGridPlu.Rows[e.RowIndex].Selected = true;
                }
                if (dataGridPlu.SelectedRows.Count == 1 && e.ColumnIndex >= 0)
                {
                    dataGridPlu.CurrentCell = dataGridPlu.Rows[e.RowIndex].Cells[e.ColumnIndex];
                }


                // The clicked row index is stored for the context-menu handlers, such as
                // CMDownPLu_Click.
                select_down_plu_row = e.RowIndex;
                //选中行背景变色，显示选中行

                CMgridPluPop.Show(Control.MousePosition.X, Control.MousePosition.Y);
                //弹出右键菜单
            }

        }



        /// <summary>
        /// Sends one PLU to the device. In USB mode it returns without action unless device info
        /// has been read and the link is not in use (Comm.this_use_flag false). In Ethernet mode it
        /// needs at least one discovered device, otherwise it shows message 237.
        /// </summary>
        private void CMDownPLu_Click(object sender, EventArgs e)
        {

            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                if (Comm.read_dev_info_sucess_flag == false) return;
                if (Comm.this_use_flag == true) return;
            }

         

            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {

                FormCommState frmproc = new FormCommState(this, MyTag.COMM_DATA_DOWN_ONE_PLU);
                frmproc.ShowDialog();
            }
            else
            {
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][237]);
                    return;
                }
                else
                {
                    FormEthCommState FormEthCommState = new FormEthCommState(this, MyTag.COMM_DATA_DOWN_ONE_PLU);
                    FormEthCommState.ShowDialog();

                }

            }
        }

       

        #region 配方-主页面设置-------------------






        /// <summary>
        /// Draws the current PLU file path across panPluFileName through an off-screen buffer, on
        /// the form's background colour, using a 16-point serif font.
        /// </summary>
        private void panPluFileName_Paint(object sender, PaintEventArgs e)
        {
            BufferedGraphicsContext btPluSet = BufferedGraphicsManager.Current;


            BufferedGraphics mybufferPluSet = btPluSet.Allocate(e.Graphics, new Rectangle(0, 0, panPluFileName.Width, panPluFileName.Height));
            Graphics g = mybufferPluSet.Graphics;


            g.Clear(this.BackColor);
           


            string tmp_file_name;
            Font drawFont;
            SizeF master_size;

            tmp_file_name = ClassGloalVar.current_plu_file_str;

            drawFont = new Font(new FontFamily(GenericFontFamilies.Serif), 16);
            master_size = g.MeasureString(tmp_file_name, drawFont);


            Rectangle printRect = new Rectangle(0, 0, panPluFileName.Width, panPluFileName.Height);



            DrawLabFileNameStringWrap(g, drawFont, tmp_file_name, printRect, 0);



            mybufferPluSet.Render(e.Graphics);



            g.Dispose();
            mybufferPluSet.Dispose();



        }



        /// <summary>
        /// MakeSavePluInfoData fills the 1,024,000-byte buffer and returns the number of bytes
        /// used, and only those bytes are written. FileMode.Create replaces any existing file at
        /// current_plu_file_str.
        /// </summary>
        private void btnSavePluFile_Click(object sender, EventArgs e)
        {
            FileStream outfile = new FileStream(ClassGloalVar.current_plu_file_str, FileMode.Create);

            byte[] tmp_buffer = new byte[1024*1000];

            int data_len = 0;

            
            data_len = ClassGloalVar.MakeSavePluInfoData(tmp_buffer,this);

         
          

            outfile.Write(tmp_buffer, 0, data_len);
            outfile.Flush();
            outfile.Close();

      


            MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][217]);
        }

        /// <summary>
        /// Same serialisation as btnSavePluFile_Click, but written to defalut_plu_file_str and
        /// without the confirmation message.
        /// </summary>
        private void SaveDefPluFile()
        {
            FileStream outfile = new FileStream(ClassGloalVar.defalut_plu_file_str, FileMode.Create);

            byte[] tmp_buffer = new byte[1024*1000];

            int data_len = 0;

            
            data_len = ClassGloalVar.MakeSavePluInfoData(tmp_buffer,this);

         
          

            outfile.Write(tmp_buffer, 0, data_len);
            outfile.Flush();
            outfile.Close();

        }
        #endregion




       


        #region 小票






        #region 标签控件的绘制

        /// <summary>
        /// Parses a fixed-layout PLU frame into the nine column strings that UPdateGridPlu takes,
        /// in the same slot order as the PluTab columns. Numeric fields are ASCII digits, each
        /// converted as byte - 48 and joined into a string. Layout: PLU number at 3–6, code at
        /// 8–14, price at 15–20, mode byte at 21, six skipped bytes, PluTerm at 28–30, ShopN at
        /// 31–32, two skipped bytes, 13-digit code at 35–47 and tare at 48–52.
        /// </summary>
        private void ProcessReadPluFrame(byte[] pFrame,byte finish_flag)
        {

            int tmp_data_code = 0;
           
            byte[] mes_temp_byte = new byte[128];
            int tmp_i, tmp_j;

            int i;
         

            string strTemp;
            int tmp_val;
            Single tmp_single;
            string[] tmp_name_list = new string[9];
           
            strTemp = "";
            tmp_i = 3;
            for (tmp_j = 0; tmp_j < 4; tmp_j++)
                strTemp += (pFrame[tmp_i++] - 48).ToString();
            // Example: digits "0012" join to "0012", and Convert.ToInt32 gives PLU number 12.
            tmp_data_code = System.Convert.ToInt32(strTemp);
            // Slots 2–7 are prefilled with "test". All of them are overwritten later except slot
            // 4, which keeps "test" when the mode byte is not '0', '1' or '2'.
            for (tmp_j = 2; tmp_j < 8; tmp_j++)
            {
                tmp_name_list[tmp_j] = "test";
            }
            tmp_name_list[0] = tmp_data_code.ToString();//PLU编号



            strTemp = "";
            // Example: if pFrame[81] is 'B', the name length is read from pFrame[82] and the name
            // starts at 83.
            tmp_i = (pFrame[81] == (byte)'B') ? 83 : 84;//名字长度紧跟'B'之后('B'在81;皮重为"0"时写6位,'B'在82)
            tmp_val = pFrame[tmp_i - 1];
            // The length byte is clamped to the 128-byte scratch buffer and to the bytes left in
            // the frame. A length of 200 therefore reads at most 128 bytes.
            if (tmp_val > mes_temp_byte.Length)
                tmp_val = mes_temp_byte.Length;
            if (tmp_val > pFrame.Length - tmp_i)
                tmp_val = pFrame.Length - tmp_i;
            for (i = 0; i < tmp_val; i++)
            {
                mes_temp_byte[i] = pFrame[tmp_i++];
            }

            strTemp = System.Text.Encoding.Default.GetString(mes_temp_byte, 0, tmp_val);
            tmp_name_list[1] = strTemp;//货品名字





            strTemp = "";
            tmp_i = 8;
            for (tmp_j = 0; tmp_j < 7; tmp_j++)
                strTemp += (pFrame[tmp_i++] - 48).ToString();
            tmp_name_list[2] = strTemp;//助记码

            strTemp = "";
            for (tmp_j = 0; tmp_j < 6; tmp_j++)
                strTemp += (pFrame[tmp_i++] - 48).ToString();
            // The price has two implied decimals. Example: "001250" becomes 1250 / 100, formatted
            // as "12.50".
            tmp_single = (Single)System.Convert.ToDouble(strTemp);
            tmp_single = tmp_single / 100;
            strTemp = String.Format("{0:0.00}", tmp_single);
            tmp_name_list[3] = strTemp;



            // The mode byte '0', '1' or '2' selects the matching entry of plu_mode_group for the
            // current language.
            tmp_val = pFrame[tmp_i++];
            if (tmp_val == 0x30)
            {
                tmp_name_list[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][0];
            }
            else if (tmp_val == 0x31)
            {
                tmp_name_list[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][1];
            }
            else if (tmp_val == 0x32)
            {
                tmp_name_list[4] = ClassGloalVar.plu_mode_group[ClassGloalVar.language_mode][2];
            }


            for (tmp_j = 0; tmp_j < 6; tmp_j++)
            {
                tmp_i++;//ignore 原价字段

            }


            // Three digits become PluTerm. Example: bytes "010" give 0 * 100 + 1 * 10 + 0 = 10.
            tmp_val = (pFrame[tmp_i++] - 48) * 100 + (pFrame[tmp_i++] - 48) * 10 + (pFrame[tmp_i++] - 48);

            tmp_name_list[5] = tmp_val.ToString();



            tmp_val = (pFrame[tmp_i++] - 48) * 10 + (pFrame[tmp_i++] - 48);

            tmp_name_list[8] = tmp_val.ToString();



            for (tmp_j = 0; tmp_j < 2; tmp_j++)
                tmp_i++;//ignore备用字段


            strTemp = "";
            for (tmp_j = 0; tmp_j < 13; tmp_j++)
                strTemp += (pFrame[tmp_i++] - 48).ToString();
            tmp_name_list[7] = strTemp;//条码字段




            strTemp = "";
            for (tmp_j = 0; tmp_j < 5; tmp_j++)
                strTemp += (pFrame[tmp_i++] - 48).ToString();
            // The tare has three implied decimals. Example: "00135" becomes 135 / 1000, formatted
            // as "0.135".
            tmp_single = (Single)System.Convert.ToDouble(strTemp);
            tmp_single = tmp_single / 1000;
            strTemp = String.Format("{0:0.000}", tmp_single);
            tmp_name_list[6] = strTemp;//称皮重

            // The last argument to UPdateGridPlu is chosen as 1 for PLU number 1. Otherwise it is
            // 2 when finish_flag is 1, and 0 for any other finish_flag.
            if (tmp_data_code == 1)
            {
                UPdateGridPlu(tmp_name_list, 0, tmp_data_code, 1);
            }
            else
            {
                if (finish_flag == 1)
                {
                    UPdateGridPlu(tmp_name_list, 0, tmp_data_code, 2);
                }
                else
                {
                    UPdateGridPlu(tmp_name_list, 0, tmp_data_code, 0);
                }

            }


        }



        #endregion




    }










    #endregion
}
