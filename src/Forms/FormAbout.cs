/*
 * Shows the program name and version in the current language, taking the version from ver_str with
 * its "Ver:" prefix removed. Once information has been read from a scale (factory_id is nonzero),
 * it adds the scale's IDs and, if they are printable, its two version characters. OK, Enter and
 * Esc all close the form.
 */
using System;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 关于: 程序名称和版本, 连接过秤时附上秤的厂家/硬件/软件版本
    /// </summary>
    public class FormAbout : Form
    {
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblVer;
        private System.Windows.Forms.Button btnOk;
        private System.ComponentModel.IContainer components = null;

        public FormAbout()
        {
            InitializeComponent();
        }

        private void FormAbout_Load(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[MyTag.ToolbarS_ABOUT];
            lblName.Text = str[8];
            string ver = str[246] + ": " + ClassGloalVar.ver_str.Replace("Ver:", "");
            if (ClassGloalVar.factory_id != 0)//读到过秤的信息
            {
                //厂家ID+硬件ID(即程序文件名的前缀), 其后是秤发来的两个版本字符
                ver += "\r\n" + str[231] + ": " + ClassGloalVar.factory_id.ToString("D3") + ClassGloalVar.hard_soft_id.ToString("D3");
                // Only characters 33..126 are appended, so a zero or control byte from the scale
                // adds nothing.
                if (ClassGloalVar.small_ver_1 > 32 && ClassGloalVar.small_ver_1 < 127 && ClassGloalVar.small_ver_2 > 32 && ClassGloalVar.small_ver_2 < 127)
                {
                    ver += " " + (char)ClassGloalVar.small_ver_1 + (char)ClassGloalVar.small_ver_2;
                }
            }
            lblVer.Text = ver;
            btnOk.Text = str[4];
        }

        private void btnOk_Click(object sender, EventArgs e)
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
            this.lblName = new System.Windows.Forms.Label();
            this.lblVer = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblName.Location = new System.Drawing.Point(10, 20);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(340, 30);
            this.lblName.TabIndex = 0;
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblVer
            // 
            this.lblVer.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblVer.Location = new System.Drawing.Point(10, 60);
            this.lblVer.Name = "lblVer";
            this.lblVer.Size = new System.Drawing.Size(340, 40);
            this.lblVer.TabIndex = 1;
            this.lblVer.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(135, 110);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 2;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FormAbout
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 155);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblVer);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormAbout_Load);
            this.ResumeLayout(false);
        }
    }
}
