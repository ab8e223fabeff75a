/*
 * Guards a destructive delete behind a typed code. OK compares the trimmed, masked input with a
 * fixed value. Only on a match does it ask the main form to run the delete, show a completion
 * message and close with DialogResult.OK. A wrong code shows a message, clears the box and keeps
 * the dialog open, and Cancel closes without touching any data.
 */
using System;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 清空销售数据库: 输入1234确认后删除本机 SaleRecordTab 的全部记录
    /// </summary>
    public class FormClrAllRecord : Form
    {
        /// <summary>
        /// The owning main form, used here only to run the delete statement.
        /// </summary>
        private FormMain frm_main;

        private System.Windows.Forms.Label lblWarn;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        // 控件用默认字体: 本窗体弹出过 MessageBox 时, Mono 在回收时会用到控件的字体, 自建的字体那时可能已释放
        public FormClrAllRecord(FormMain frm)
        {
            InitializeComponent();
            frm_main = frm;
        }

        private void FormClrAllRecord_Load(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[100];
            lblWarn.Text = str[113];
            lblNote.Text = str[114];
            btnOk.Text = str[4];
            btnCancel.Text = str[5];
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            // Trim lets surrounding spaces pass, so " 1234 " is accepted too.
            if (txtCode.Text.Trim() != "1234")
            {
                MessageBox.Show(str[137]);
                txtCode.Text = "";
                txtCode.Focus();
                return;
            }
            // Access SQL syntax; the statement has no WHERE clause.
            frm_main.ExecuteAccessNonQuery("Delete * from SaleRecordTab");
            MessageBox.Show(str[136]);
            // Setting DialogResult on a modal form closes it.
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

        private void InitializeComponent()
        {
            this.lblWarn = new System.Windows.Forms.Label();
            this.lblNote = new System.Windows.Forms.Label();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblWarn
            // 
            this.lblWarn.ForeColor = System.Drawing.Color.Red;
            this.lblWarn.Location = new System.Drawing.Point(20, 15);
            this.lblWarn.Name = "lblWarn";
            this.lblWarn.Size = new System.Drawing.Size(400, 45);
            this.lblWarn.TabIndex = 0;
            // 
            // lblNote
            // 
            this.lblNote.Location = new System.Drawing.Point(20, 65);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(400, 40);
            this.lblNote.TabIndex = 1;
            // 
            // txtCode
            // 
            this.txtCode.Location = new System.Drawing.Point(150, 110);
            this.txtCode.MaxLength = 8;
            this.txtCode.Name = "txtCode";
            this.txtCode.PasswordChar = '*';
            this.txtCode.Size = new System.Drawing.Size(140, 26);
            this.txtCode.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(100, 150);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 3;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(250, 150);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormClrAllRecord
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 195);
            this.Controls.Add(this.lblWarn);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.txtCode);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormClrAllRecord";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormClrAllRecord_Load);
            this.ResumeLayout(false);
        }
    }
}
