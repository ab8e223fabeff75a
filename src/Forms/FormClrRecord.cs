/*
 * Confirms erasing the sales records on the scale, then sends the erase command over the current
 * connection. In USB mode it first checks that a device was read and is not busy, then runs
 * FormCommState modally. In Ethernet mode it needs at least one found device. The user then picks
 * a scale in FormSelectIp, and one TCP thread per listed address is started against a shared
 * FormEthCommState before that dialog is shown. Cancel closes the form with nothing sent.
 */
using System;
using System.Windows.Forms;

namespace UsbApp
{
    /// <summary>
    /// 清除秤上的销售记录: 确认后 USB 模式经 FormCommState, 以太网模式选秤后经 FormEthCommState 发送擦除命令
    /// </summary>
    public class FormClrRecord : Form
    {
        private FormMain frm_main;

        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.ComponentModel.IContainer components = null;

        // 控件用默认字体: 本窗体弹出过 MessageBox 时, Mono 在回收时会用到控件的字体, 自建的字体那时可能已释放
        public FormClrRecord(FormMain frm)
        {
            InitializeComponent();
            frm_main = frm;
        }

        private void FormClrRecord_Load(object sender, EventArgs e)
        {
            string[] str = ClassGloalVar.language_str_group[ClassGloalVar.language_mode];
            this.Text = str[133];
            lblNote.Text = str[249];
            btnOk.Text = str[4];
            btnCancel.Text = str[5];
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // USB模式下
            if (ClassGloalVar.comm_mode == (int)Comm_In.USB_MODE)
            {
                // 没有读到USB设备, 或目前已经在操作设备
                if (Comm.read_dev_info_sucess_flag == false || Comm.this_use_flag == true)
                {
                    // Returning here leaves this form open so the user can retry or cancel.
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][172]);
                    return;
                }
                FormCommState commState = new FormCommState(frm_main, MyTag.COMM_DATA_WIPE_SALE_RECORD);
                commState.ShowDialog();
            }
            else
            {
                // A count of zero means no scale was found on the network.
                if (ClassSearchNet.net_dev_count <= 0)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[(int)ClassGloalVar.language_mode][237]);
                    return;
                }
                FormSelectIp formSelect = new FormSelectIp();
                formSelect.ShowDialog();
                // A null address means nothing was chosen in FormSelectIp, so nothing is sent.
                if (FormSelectIp.select_ip == null)
                {
                    return;
                }
                FormEthCommState formEthComState = new FormEthCommState(frm_main, MyTag.COMM_DATA_WIPE_SALE_RECORD);
                // DispIpAddr returns how many addresses it listed, and each index k is paired with
                // its address from GetIpAddr(k).
                int loc_count = formEthComState.DispIpAddr(FormSelectIp.select_ip, FormSelectIp.select_dev_id);
                for (int k = 0; k < loc_count; k++)
                {
                    String loc_ip = formEthComState.GetIpAddr(k);
                    // Threads are started before ShowDialog so the modal state form can report
                    // their progress as they run.
                    frm_main.StartTcpCommThread(k, loc_ip, formEthComState, MyTag.COMM_DATA_WIPE_SALE_RECORD);
                }
                formEthComState.ShowDialog();
            }
            // Set only after a send dialog has closed, which ends this form when it is shown as a
            // dialog.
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
            this.lblNote = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblNote
            // 
            this.lblNote.ForeColor = System.Drawing.Color.Red;
            this.lblNote.Location = new System.Drawing.Point(20, 20);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(360, 80);
            this.lblNote.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(90, 115);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 1;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(220, 115);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // FormClrRecord
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 160);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormClrRecord";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormClrRecord_Load);
            this.ResumeLayout(false);
        }
    }
}
