/*
 * Lets the user pick exactly one scale from the network device list and returns the choice through
 * the static fields select_ip and select_dev_id. The constructor clears both fields, and the load
 * handler fills a checkbox grid from the current list. OK accepts only when exactly one row is
 * ticked. Cancel clears the fields again, so a caller can test select_ip for null.
 */
using System;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 以太网模式下选择一台秤(从秤读取数据时使用), 结果放在 select_ip / select_dev_id, 取消时 select_ip 为 null
    /// </summary>
    public class FormSelectIp : Form
    {
        /// <summary>
        /// Static, so the caller can read the result after the form is gone; each new instance
        /// resets them.
        /// </summary>
        public static string select_ip;
        public static string select_dev_id;

        private System.Windows.Forms.DataGridView dgViewDev;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColSel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColIp;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDevId;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        public FormSelectIp()
        {
            InitializeComponent();
            // Cleared at construction so a result from an earlier dialog cannot carry into this
            // one.
            select_ip = null;
            select_dev_id = null;
        }

        private void FormSelectIp_Load(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[124];
            ColNo.HeaderText = str[115];
            ColIp.HeaderText = str[116];
            ColDevId.HeaderText = str[125];
            btnOk.Text = str[4];
            btnCancel.Text = str[5];

            //列表由后台线程维护, 这里只取一份快照
            dgViewDev.Rows.Clear();
            // Count is captured once and rechecked on each pass, so the loop stops early if the
            // list shrinks while rows are added.
            int count = ClassSearchNet.myNetDevList.Count;
            for (int j = 0; j < count && j < ClassSearchNet.myNetDevList.Count; j++)
            {
                var dev = ClassSearchNet.myNetDevList[j];
                // Cells are: unticked box, 1-based serial, IP, device id. btnOk_Click reads cells
                // 0, 2 and 3 by these positions.
                dgViewDev.Rows.Add(false, j + 1, dev.str_ip, dev.str_dev_id);
            }
            // When only one scale is found it is ticked in advance, so OK can be pressed at once.
            if (dgViewDev.Rows.Count == 1)
            {
                dgViewDev.Rows[0].Cells[0].Value = true;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            // Commits a checkbox still in edit so its value is counted below.
            dgViewDev.EndEdit();
            int sel_row = -1;
            int sel_count = 0;
            for (int i = 0; i < dgViewDev.Rows.Count; i++)
            {
                // Convert.ToBoolean reads a null cell as false. The scan counts ticks and keeps
                // the last ticked row; zero or several ticks show a message and keep the dialog
                // open.
                if (Convert.ToBoolean(dgViewDev.Rows[i].Cells[0].Value))
                {
                    sel_row = i;
                    sel_count++;
                }
            }
            if (sel_count == 0)
            {
                MessageBox.Show(str[236]);
                return;
            }
            if (sel_count > 1)
            {
                MessageBox.Show(str[235]);
                return;
            }
            select_ip = dgViewDev.Rows[sel_row].Cells[2].Value.ToString();
            // Convert.ToString tolerates a null device-id cell, unlike the ToString used for the
            // IP.
            select_dev_id = Convert.ToString(dgViewDev.Rows[sel_row].Cells[3].Value);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Without this commit, a clicked checkbox stays in edit mode and its Value lags until
        /// focus leaves the cell.
        /// </summary>
        private void dgViewDev_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            //勾选立即生效
            if (dgViewDev.IsCurrentCellDirty)
            {
                dgViewDev.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Clears both results so a cancelled pick reads as select_ip == null; Esc also arrives
        /// here through CancelButton.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            select_ip = null;
            select_dev_id = null;
            this.Close();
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
        /// Users cannot add or delete rows, only the checkbox column is editable, and the form
        /// stays on top.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgViewDev = new System.Windows.Forms.DataGridView();
            this.ColSel = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColIp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDevId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgViewDev)).BeginInit();
            this.SuspendLayout();
            // 
            // dgViewDev
            // 
            this.dgViewDev.AllowUserToAddRows = false;
            this.dgViewDev.AllowUserToDeleteRows = false;
            this.dgViewDev.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgViewDev.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColSel,
            this.ColNo,
            this.ColIp,
            this.ColDevId});
            this.dgViewDev.Location = new System.Drawing.Point(12, 12);
            this.dgViewDev.MultiSelect = false;
            this.dgViewDev.Name = "dgViewDev";
            this.dgViewDev.RowHeadersVisible = false;
            this.dgViewDev.RowTemplate.Height = 23;
            this.dgViewDev.Size = new System.Drawing.Size(376, 200);
            this.dgViewDev.TabIndex = 0;
            this.dgViewDev.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgViewDev_CurrentCellDirtyStateChanged);
            // 
            // ColSel
            // 
            this.ColSel.HeaderText = "";
            this.ColSel.Name = "ColSel";
            this.ColSel.Width = 40;
            // 
            // ColNo
            // 
            this.ColNo.Name = "ColNo";
            this.ColNo.ReadOnly = true;
            this.ColNo.Width = 60;
            // 
            // ColIp
            // 
            this.ColIp.Name = "ColIp";
            this.ColIp.ReadOnly = true;
            this.ColIp.Width = 160;
            // 
            // ColDevId
            // 
            this.ColDevId.Name = "ColDevId";
            this.ColDevId.ReadOnly = true;
            this.ColDevId.Width = 90;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(90, 225);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 1;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(220, 225);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormSelectIp
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 270);
            this.Controls.Add(this.dgViewDev);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormSelectIp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormSelectIp_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgViewDev)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
