/*
 * Collects the criteria for a sales-record query: a date range, a PLU number range and a scale
 * address. It writes them into the ClassSelectQuery object passed to the constructor. On load it
 * labels the controls from the current language table and copies the start and end days from the
 * main form's report pickers. It also fills the address combo with "All", then each distinct
 * address from SaleRecordTab, the current USB address and the network device list. Only
 * btnOk_Click writes the query object, so the caller should read it only after an OK result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 销售记录查询条件: 时间段, PLU段, 秤号
    /// </summary>
    public class FormQueryRecord : Form
    {
        /// <summary>
        /// Main form whose report date pickers set the starting date range on load.
        /// </summary>
        private FormMain frm_main;
        /// <summary>
        /// Query object owned by the caller; a cancelled dialog leaves its earlier values in place.
        /// </summary>
        private ClassSelectQuery select_query;

        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Label lblPlu;
        private System.Windows.Forms.Label lblDev;
        private System.Windows.Forms.Label lblTo1;
        private System.Windows.Forms.Label lblTo2;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.TextBox txtStartPlu;
        private System.Windows.Forms.TextBox txtEndPlu;
        private System.Windows.Forms.ComboBox cboDev;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        public FormQueryRecord(FormMain frm, ClassSelectQuery query)
        {
            InitializeComponent();
            frm_main = frm;
            select_query = query;
        }

        private void FormQueryRecord_Load(object sender, EventArgs e)
        {
            // Localised text table for the current language; each caption is taken by a fixed
            // index, and both "to" labels share one entry.
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[63];
            lblTime.Text = str[62];
            lblPlu.Text = str[59];
            lblDev.Text = str[58];
            lblTo1.Text = str[61];
            lblTo2.Text = str[61];
            btnOk.Text = str[4];
            btnCancel.Text = str[5];

            // .Date drops the time of day, so both pickers start at midnight of the main form's
            // chosen days.
            dtpStart.Value = frm_main.dtpStartReport.Value.Date;
            dtpEnd.Value = frm_main.dtpEndReport.Value.Date;

            //秤号: 全部 + 记录里出现过的秤号 + 当前连接的秤
            List<string> addrs = new List<string>();
            // Record addresses come first, in the order the query sorts DevNo; a null table skips
            // this source.
            DataTable dt = ClassDataRecord.GetTabel("select * from db.SaleRecordTab Order by DevNo", "SaleRecordTab");
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    AddAddr(addrs, row["DevNo"].ToString());
                }
            }
            int n;
            // The USB address is added only when it parses as an integer, so an empty or
            // non-numeric value is left out; n itself is not used.
            if (int.TryParse(ClassGloalVar.cur_usb_dev_addr, out n))
            {
                AddAddr(addrs, ClassGloalVar.cur_usb_dev_addr);
            }
            // Network addresses come last. For example, records 1,1,2 plus USB address 2 plus
            // network scale 3 give the items All,1,2,3.
            for (int i = 0; i < ClassSearchNet.myNetDevList.Count; i++)
            {
                AddAddr(addrs, ClassSearchNet.myNetDevList[i].str_dev_id);
            }
            cboDev.Items.Clear();
            // "All" is always item 0 and is preselected, so the default query covers every scale.
            cboDev.Items.Add("All");
            foreach (string s in addrs)
            {
                cboDev.Items.Add(s);
            }
            cboDev.SelectedIndex = 0;
        }

        /// <summary>
        /// Appends addr unless it is null, empty or already present, keeping the order in which
        /// addresses were first seen.
        /// </summary>
        private static void AddAddr(List<string> addrs, string addr)
        {
            if (!string.IsNullOrEmpty(addr) && !addrs.Contains(addr))
            {
                addrs.Add(addr);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            int start_plu, end_plu;
            // Each PLU box must hold an integer after trimming. On failure focus moves to that
            // box, a message is shown and select_query is left unchanged.
            if (!int.TryParse(txtStartPlu.Text.Trim(), out start_plu))
            {
                txtStartPlu.Focus();
                MessageBox.Show(str[244]);
                return;
            }
            if (!int.TryParse(txtEndPlu.Text.Trim(), out end_plu))
            {
                txtEndPlu.Focus();
                MessageBox.Show(str[244]);
                return;
            }
            // The combo keeps its default editable style, so a typed address is accepted as is;
            // blank text falls back to "All".
            string addr = cboDev.Text.Trim();
            select_query.start_query_date = dtpStart.Value.Date;
            // An end day D becomes D 23:59:59.9999999, one tick before the next midnight, so
            // records at any time that day fall inside the range.
            select_query.end_query_date = dtpEnd.Value.Date.AddDays(1).AddTicks(-1);//截止日期当天全天
            select_query.start_query_plu = start_plu;
            select_query.end_query_plu = end_plu;
            select_query.cur_select_addr = addr.Length == 0 ? "All" : addr;
            // Setting DialogResult closes the modal dialog and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The PLU boxes default to 0 and 9999 and take at most 4 characters. Enter and Esc map to
        /// OK and Cancel, and Cancel returns DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTime = new System.Windows.Forms.Label();
            this.lblPlu = new System.Windows.Forms.Label();
            this.lblDev = new System.Windows.Forms.Label();
            this.lblTo1 = new System.Windows.Forms.Label();
            this.lblTo2 = new System.Windows.Forms.Label();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.txtStartPlu = new System.Windows.Forms.TextBox();
            this.txtEndPlu = new System.Windows.Forms.TextBox();
            this.cboDev = new System.Windows.Forms.ComboBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new System.Drawing.Point(15, 24);
            this.lblTime.Name = "lblTime";
            // 
            // dtpStart
            // 
            this.dtpStart.CustomFormat = "yyyy-MM-dd";
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.Location = new System.Drawing.Point(100, 20);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.Size = new System.Drawing.Size(120, 21);
            this.dtpStart.TabIndex = 0;
            // 
            // lblTo1
            // 
            this.lblTo1.AutoSize = true;
            this.lblTo1.Location = new System.Drawing.Point(228, 24);
            this.lblTo1.Name = "lblTo1";
            // 
            // dtpEnd
            // 
            this.dtpEnd.CustomFormat = "yyyy-MM-dd";
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Location = new System.Drawing.Point(260, 20);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(120, 21);
            this.dtpEnd.TabIndex = 1;
            // 
            // lblPlu
            // 
            this.lblPlu.AutoSize = true;
            this.lblPlu.Location = new System.Drawing.Point(15, 64);
            this.lblPlu.Name = "lblPlu";
            // 
            // txtStartPlu
            // 
            this.txtStartPlu.Location = new System.Drawing.Point(100, 60);
            this.txtStartPlu.MaxLength = 4;
            this.txtStartPlu.Name = "txtStartPlu";
            this.txtStartPlu.Size = new System.Drawing.Size(120, 21);
            this.txtStartPlu.TabIndex = 2;
            this.txtStartPlu.Text = "0";
            // 
            // lblTo2
            // 
            this.lblTo2.AutoSize = true;
            this.lblTo2.Location = new System.Drawing.Point(228, 64);
            this.lblTo2.Name = "lblTo2";
            // 
            // txtEndPlu
            // 
            this.txtEndPlu.Location = new System.Drawing.Point(260, 60);
            this.txtEndPlu.MaxLength = 4;
            this.txtEndPlu.Name = "txtEndPlu";
            this.txtEndPlu.Size = new System.Drawing.Size(120, 21);
            this.txtEndPlu.TabIndex = 3;
            this.txtEndPlu.Text = "9999";
            // 
            // lblDev
            // 
            this.lblDev.AutoSize = true;
            this.lblDev.Location = new System.Drawing.Point(15, 104);
            this.lblDev.Name = "lblDev";
            // 
            // cboDev
            // 
            this.cboDev.Location = new System.Drawing.Point(100, 100);
            this.cboDev.Name = "cboDev";
            this.cboDev.Size = new System.Drawing.Size(120, 20);
            this.cboDev.TabIndex = 4;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(95, 145);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 5;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(215, 145);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormQueryRecord
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 190);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.dtpStart);
            this.Controls.Add(this.lblTo1);
            this.Controls.Add(this.dtpEnd);
            this.Controls.Add(this.lblPlu);
            this.Controls.Add(this.txtStartPlu);
            this.Controls.Add(this.lblTo2);
            this.Controls.Add(this.txtEndPlu);
            this.Controls.Add(this.lblDev);
            this.Controls.Add(this.cboDev);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormQueryRecord";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormQueryRecord_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
