/*
 * Lists the users stored in UserTab and lets the operator add or delete one. On load it labels the
 * controls from the current language table, then LoadUser fills the grid. Each add or delete
 * writes through the main form's ExecuteAccessNonQuery and then calls LoadUser again, so the grid
 * is reloaded after every change. The database connection is borrowed from the FormMain passed to
 * the constructor.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 用户管理: 用户名和密码保存在 db.mdb 的 UserTab 表
    /// </summary>
    public class FormUser : Form
    {
        /// <summary>
        /// Holds the shared connection and ExecuteAccessNonQuery. It is set in the constructor and
        /// dereferenced by LoadUser, so it must not be null when Load runs.
        /// </summary>
        private FormMain frm_main;

        private System.Windows.Forms.DataGridView dgvUser;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColPass;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblPass;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtPass;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnDel;
        private System.Windows.Forms.Button btnClose;
        private System.ComponentModel.IContainer components = null;

        public FormUser(FormMain frm)
        {
            InitializeComponent();
            frm_main = frm;
        }

        private void FormUser_Load(object sender, EventArgs e)
        {
            // Picks the string table for the current language. The column headers and the input
            // labels use the same entries (6 and 7), so they read alike.
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[MyTag.ToolbarS_USER_MT];
            ColName.HeaderText = str[6];
            ColPass.HeaderText = str[7];
            lblName.Text = str[6];
            lblPass.Text = str[7];
            btnAdd.Text = str[41];
            btnDel.Text = str[127];
            btnClose.Text = str[239];
            LoadUser();
        }

        /// <summary>
        /// 从 UserTab 读出全部用户显示在表格中, 行的 Tag 为 Id
        /// </summary>
        private void LoadUser()
        {
            // Reads every row ordered by Id, then closes the shared connection. The grid is
            // cleared before refilling, so a reload never doubles the rows.
            DataTable dt = new DataTable();
            OleDbDataAdapter adapter = new OleDbDataAdapter("select * from UserTab Order by Id", frm_main.thisConnection);
            adapter.Fill(dt);
            frm_main.thisConnection.Close();
            dgvUser.Rows.Clear();
            foreach (DataRow row in dt.Rows)
            {
                int i = dgvUser.Rows.Add(row["UserName"].ToString(), row["PassWord"].ToString());
                // The Id is kept as text in the row's Tag, and btnDel_Click converts it back to an
                // int to delete that row.
                dgvUser.Rows[i].Tag = row["Id"].ToString();
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Only the name is trimmed; the password is stored exactly as typed.
            string name = txtName.Text.Trim();
            if (name.Length == 0)
            {
                txtName.Focus();
                return;
            }
            // The duplicate check runs against the rows in the grid, compared exactly and
            // case-sensitively, so "Admin" and "admin" are both accepted. A match selects the
            // existing row and adds nothing.
            foreach (DataGridViewRow row in dgvUser.Rows)
            {
                if (name == Convert.ToString(row.Cells[0].Value))//已有此用户
                {
                    row.Selected = true;
                    txtName.Focus();
                    return;
                }
            }
            // OLE DB binds parameters by position to the ? marks, so the order here (name, then
            // password) must match the column list. The names are not used for binding.
            OleDbParameter[] parameters = new OleDbParameter[2];
            parameters[0] = new OleDbParameter("@p0", name);
            parameters[1] = new OleDbParameter("@p1", txtPass.Text);
            frm_main.ExecuteAccessNonQuery("insert into UserTab (UserName,PassWord) values (?,?)", parameters);
            txtName.Text = "";
            txtPass.Text = "";
            LoadUser();
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = dgvUser.CurrentRow;
            // Nothing happens when no row is current or the row carries no Id. Otherwise the row
            // is deleted by Id and the grid is reloaded.
            if (row == null || row.Tag == null)
            {
                return;
            }
            frm_main.ExecuteAccessNonQuery("Delete * from UserTab where Id=" + Convert.ToInt32(row.Tag).ToString());
            LoadUser();
        }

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

        private void InitializeComponent()
        {
            this.dgvUser = new System.Windows.Forms.DataGridView();
            this.ColName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColPass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblName = new System.Windows.Forms.Label();
            this.lblPass = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtPass = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvUser)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvUser
            // 
            this.dgvUser.AllowUserToAddRows = false;
            this.dgvUser.AllowUserToDeleteRows = false;
            this.dgvUser.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvUser.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColName,
            this.ColPass});
            this.dgvUser.Location = new System.Drawing.Point(12, 12);
            this.dgvUser.MultiSelect = false;
            this.dgvUser.Name = "dgvUser";
            this.dgvUser.ReadOnly = true;
            this.dgvUser.RowHeadersVisible = false;
            this.dgvUser.RowTemplate.Height = 23;
            this.dgvUser.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvUser.Size = new System.Drawing.Size(336, 180);
            this.dgvUser.TabIndex = 0;
            // 
            // ColName
            // 
            this.ColName.Name = "ColName";
            this.ColName.Width = 160;
            // 
            // ColPass
            // 
            this.ColPass.Name = "ColPass";
            this.ColPass.Width = 160;
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(12, 208);
            this.lblName.Name = "lblName";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(90, 204);
            this.txtName.MaxLength = 20;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(150, 21);
            this.txtName.TabIndex = 1;
            // 
            // lblPass
            // 
            this.lblPass.AutoSize = true;
            this.lblPass.Location = new System.Drawing.Point(12, 238);
            this.lblPass.Name = "lblPass";
            // 
            // txtPass
            // 
            this.txtPass.Location = new System.Drawing.Point(90, 234);
            this.txtPass.MaxLength = 20;
            this.txtPass.Name = "txtPass";
            this.txtPass.PasswordChar = '*';
            this.txtPass.Size = new System.Drawing.Size(150, 21);
            this.txtPass.TabIndex = 2;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(258, 202);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(90, 25);
            this.btnAdd.TabIndex = 3;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDel
            // 
            this.btnDel.Location = new System.Drawing.Point(258, 232);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(90, 25);
            this.btnDel.TabIndex = 4;
            this.btnDel.UseVisualStyleBackColor = true;
            this.btnDel.Click += new System.EventHandler(this.btnDel_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(258, 268);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 25);
            this.btnClose.TabIndex = 5;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormUser
            // 
            this.AcceptButton = this.btnAdd;
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 305);
            this.Controls.Add(this.dgvUser);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblPass);
            this.Controls.Add(this.txtPass);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnDel);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormUser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormUser_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvUser)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
