/*
 * Asks for a PLU count, pre-filled with the current Comm.plu_num, or 100 when that is not
 * positive. OK parses the trimmed text and rejects non-numbers and values outside 1 to 9999 with a
 * message, keeping the dialog open. Only a valid value is stored in Comm.plu_num, after which the
 * dialog closes with OK. Cancel closes without changing the count.
 */
using System;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 输入商品个数(生成/写入秤内/从秤读取 共用), 确认后写入 Comm.plu_num
    /// </summary>
    public class FormPluNum : Form
    {
        private System.Windows.Forms.Label lblPluNum;
        private System.Windows.Forms.TextBox txtPluNum;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        // 控件用默认字体: 本窗体弹出过 MessageBox 时, Mono 在回收时会用到控件的字体, 自建的字体那时可能已释放
        public FormPluNum()
        {
            InitializeComponent();
        }

        private void FormPluNum_Load(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[123];
            lblPluNum.Text = str[123];
            btnOk.Text = str[4];
            btnCancel.Text = str[5];
            txtPluNum.Text = (Comm.plu_num > 0 ? Comm.plu_num : 100).ToString();
            // Selecting all lets a typed value replace the default directly.
            txtPluNum.SelectAll();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            int num;
            // TryParse rejects empty input and text such as "12a". MaxLength 4 keeps typed values
            // at or below 9999, but "0" or "-1" still reach the range check.
            if (!int.TryParse(txtPluNum.Text.Trim(), out num))
            {
                MessageBox.Show(str[244]);
                return;
            }
            if (num < 1 || num > 9999)//PLU编号为4位数字
            {
                MessageBox.Show(str[245] + " (1-9999)");
                return;
            }
            Comm.plu_num = num;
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
            this.lblPluNum = new System.Windows.Forms.Label();
            this.txtPluNum = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPluNum
            // 
            this.lblPluNum.AutoSize = true;
            this.lblPluNum.Location = new System.Drawing.Point(20, 28);
            this.lblPluNum.Name = "lblPluNum";
            this.lblPluNum.TabIndex = 0;
            // 
            // txtPluNum
            // 
            this.txtPluNum.Location = new System.Drawing.Point(170, 24);
            this.txtPluNum.MaxLength = 4;
            this.txtPluNum.Name = "txtPluNum";
            this.txtPluNum.Size = new System.Drawing.Size(100, 26);
            this.txtPluNum.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(50, 75);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 2;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(160, 75);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormPluNum
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 125);
            this.Controls.Add(this.lblPluNum);
            this.Controls.Add(this.txtPluNum);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormPluNum";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormPluNum_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
