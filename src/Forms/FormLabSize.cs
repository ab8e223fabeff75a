/*
 * Edits the label width and height in mm, bounded 0..99 by the two spin boxes. It loads the shared
 * values from ClassLabContent, and writes them back only when OK is pressed; Cancel or Esc leaves
 * them unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>标签尺寸: 宽和高 (mm, 0..99)</summary>
    public class FormLabSize : Form
    {
        private System.Windows.Forms.Label lblWid;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.NumericUpDown numWid;
        private System.Windows.Forms.NumericUpDown numHeight;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        public FormLabSize()
        {
            InitializeComponent();
        }

        private void FormLabSize_Load(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[120];
            lblWid.Text = str[118] + "(mm)";
            lblHeight.Text = str[119] + "(mm)";
            btnOk.Text = str[4];
            btnCancel.Text = str[5];
            // Clamped first, because setting NumericUpDown.Value outside its 0..99 range throws.
            numWid.Value = Math.Max(0, Math.Min(99, ClassLabContent.lab_wid));
            numHeight.Value = Math.Max(0, Math.Min(99, ClassLabContent.lab_height));
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // These statics are shared by every label item, so the new size applies at once to all
            // of them.
            ClassLabContent.lab_wid = (int)numWid.Value;
            ClassLabContent.lab_height = (int)numHeight.Value;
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
            this.lblWid = new System.Windows.Forms.Label();
            this.lblHeight = new System.Windows.Forms.Label();
            this.numWid = new System.Windows.Forms.NumericUpDown();
            this.numHeight = new System.Windows.Forms.NumericUpDown();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numWid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // lblWid
            // 
            this.lblWid.AutoSize = true;
            this.lblWid.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblWid.Location = new System.Drawing.Point(30, 30);
            this.lblWid.Name = "lblWid";
            this.lblWid.Size = new System.Drawing.Size(88, 16);
            this.lblWid.TabIndex = 0;
            this.lblWid.Text = "lblWid";
            // 
            // numWid
            // 
            this.numWid.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numWid.Location = new System.Drawing.Point(140, 26);
            this.numWid.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.numWid.Name = "numWid";
            this.numWid.Size = new System.Drawing.Size(100, 26);
            this.numWid.TabIndex = 1;
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblHeight.Location = new System.Drawing.Point(30, 72);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(88, 16);
            this.lblHeight.TabIndex = 2;
            this.lblHeight.Text = "lblHeight";
            // 
            // numHeight
            // 
            this.numHeight.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.numHeight.Location = new System.Drawing.Point(140, 68);
            this.numHeight.Maximum = new decimal(new int[] { 99, 0, 0, 0 });
            this.numHeight.Name = "numHeight";
            this.numHeight.Size = new System.Drawing.Size(100, 26);
            this.numHeight.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOk.Location = new System.Drawing.Point(40, 116);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new System.Drawing.Point(150, 116);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormLabSize
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 170);
            this.Controls.Add(this.lblWid);
            this.Controls.Add(this.numWid);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.numHeight);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormLabSize";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormLabSize_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numWid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
