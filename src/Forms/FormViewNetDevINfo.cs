/*
 * Shows a read-only table of the scales in the network device list. Each row holds a 1-based
 * serial, the IP, the device id, and the factory and hardware ids joined together. The table is
 * filled once on load and does not refresh while the form stays open.
 */
using System;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 查看以太网上找到的秤: 地址, 秤号, 厂家/硬件编号
    /// </summary>
    public class FormViewNetDevINfo : Form
    {
        private System.Windows.Forms.DataGridView dgViewDev;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColIp;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDevId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColVer;
        private System.Windows.Forms.Button btnClose;
        private System.ComponentModel.IContainer components = null;

        public FormViewNetDevINfo()
        {
            InitializeComponent();
        }

        private void FormViewNetDevINfo_Load(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[231];
            ColNo.HeaderText = str[115];
            ColIp.HeaderText = str[116];
            ColDevId.HeaderText = str[125];
            ColVer.HeaderText = str[246];
            btnClose.Text = str[239];

            //列表由后台线程维护, 这里只取一份快照
            dgViewDev.Rows.Clear();
            // Count is captured once and rechecked on each pass, so the loop stops early if the
            // list shrinks during the copy.
            int count = ClassSearchNet.myNetDevList.Count;
            for (int j = 0; j < count && j < ClassSearchNet.myNetDevList.Count; j++)
            {
                var dev = ClassSearchNet.myNetDevList[j];
                // The two ids are joined with no separator; for example, factory "AB" and hardware
                // "12" show as "AB12".
                dgViewDev.Rows.Add(j + 1, dev.str_ip, dev.str_dev_id, dev.str_factory_id + dev.str_hard_id);
            }
        }

        /// <summary>
        /// Only closes the form; nothing is passed back to the caller.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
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
        /// The grid is read-only with no row adding or deleting, and Esc triggers btnClose through
        /// CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgViewDev = new System.Windows.Forms.DataGridView();
            this.ColNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColIp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDevId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColVer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgViewDev)).BeginInit();
            this.SuspendLayout();
            // 
            // dgViewDev
            // 
            this.dgViewDev.AllowUserToAddRows = false;
            this.dgViewDev.AllowUserToDeleteRows = false;
            this.dgViewDev.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgViewDev.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColNo,
            this.ColIp,
            this.ColDevId,
            this.ColVer});
            this.dgViewDev.Location = new System.Drawing.Point(12, 12);
            this.dgViewDev.Name = "dgViewDev";
            this.dgViewDev.ReadOnly = true;
            this.dgViewDev.RowHeadersVisible = false;
            this.dgViewDev.RowTemplate.Height = 23;
            this.dgViewDev.Size = new System.Drawing.Size(416, 200);
            this.dgViewDev.TabIndex = 0;
            // 
            // ColNo
            // 
            this.ColNo.Name = "ColNo";
            this.ColNo.Width = 60;
            // 
            // ColIp
            // 
            this.ColIp.Name = "ColIp";
            this.ColIp.Width = 150;
            // 
            // ColDevId
            // 
            this.ColDevId.Name = "ColDevId";
            this.ColDevId.Width = 90;
            // 
            // ColVer
            // 
            this.ColVer.Name = "ColVer";
            this.ColVer.Width = 100;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(175, 225);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 30);
            this.btnClose.TabIndex = 1;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormViewNetDevINfo
            // 
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 270);
            this.Controls.Add(this.dgViewDev);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormViewNetDevINfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormViewNetDevINfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgViewDev)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
