/*
 * Converts the input text on every change, writing one group of digits per character to the
 * read-only output box. Each character is encoded with the default encoding and passed to
 * Comm.HalfToFull. The count that call returns says how many bytes of the four-byte result to
 * print.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 区位码转换: 输入文字, 输出每个字的GB2312区位码(区、位各两位数字, 与发给秤的编码相同)
    /// </summary>
    public class FormCharTool : Form
    {
        private System.Windows.Forms.Label lblInput;
        private System.Windows.Forms.Label lblOutput;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.TextBox txtOutput;
        private System.ComponentModel.IContainer components = null;

        public FormCharTool()
        {
            InitializeComponent();
        }

        private void FormCharTool_Load(object sender, EventArgs e)
        {
            // The caption and labels come from the active language table, which must hold indexes
            // 110 to 112.
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[110];
            lblInput.Text = str[111];
            lblOutput.Text = str[112];
        }

        private void txtInput_TextChanged(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in txtInput.Text)
            {
                // Control characters such as line breaks are skipped and leave no group in the
                // output.
                if (char.IsControl(c))
                {
                    continue;
                }
                // Encoding.Default depends on the platform, so the bytes handed to HalfToFull can
                // vary between machines.
                byte[] half = Encoding.Default.GetBytes(c.ToString());
                byte[] full = new byte[4];
                int len = Comm.HalfToFull(half, full);
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }
                for (int i = 0; i < len; i++)
                {
                    // D2 pads to at least two digits, so 5 prints as 05, while a byte of 100 or
                    // more prints three digits.
                    sb.Append(full[i].ToString("D2"));
                }
            }
            txtOutput.Text = sb.ToString();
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
            this.lblInput = new System.Windows.Forms.Label();
            this.lblOutput = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.txtOutput = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblInput
            // 
            this.lblInput.AutoSize = true;
            this.lblInput.Location = new System.Drawing.Point(12, 18);
            this.lblInput.Name = "lblInput";
            // 
            // txtInput
            // 
            this.txtInput.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtInput.Location = new System.Drawing.Point(70, 12);
            this.txtInput.MaxLength = 60;
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(400, 26);
            this.txtInput.TabIndex = 0;
            this.txtInput.TextChanged += new System.EventHandler(this.txtInput_TextChanged);
            // 
            // lblOutput
            // 
            this.lblOutput.AutoSize = true;
            this.lblOutput.Location = new System.Drawing.Point(12, 54);
            this.lblOutput.Name = "lblOutput";
            // 
            // txtOutput
            // 
            this.txtOutput.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtOutput.Location = new System.Drawing.Point(70, 50);
            this.txtOutput.Multiline = true;
            this.txtOutput.Name = "txtOutput";
            this.txtOutput.ReadOnly = true;
            this.txtOutput.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtOutput.Size = new System.Drawing.Size(400, 120);
            this.txtOutput.TabIndex = 1;
            // 
            // FormCharTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(485, 185);
            this.Controls.Add(this.lblInput);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.lblOutput);
            this.Controls.Add(this.txtOutput);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormCharTool";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormCharTool_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
