/*
 * Lists network devices in a grid and starts a TCP transfer to each row the user ticks, showing
 * progress in each row's state column. In the usual mode, Load fills one checkable row per device
 * in ClassSearchNet.myNetDevList and shows the OK and select-all buttons. Calling the two-argument
 * DispIpAddr before the form loads instead shows one fixed row and hides those buttons. Row
 * updates come back through SetIpState on the UI thread. Closing the form flags connected clients
 * in the static list to exit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Collections;



namespace UsbApp
{
    public class FormEthCommState : Form
    {
        delegate void UpdateTcpStateDelegate(int index, string str);
        UpdateTcpStateDelegate UpdateTcpState;

       /// <summary>
       /// Static list read as ClassMyTcpClient entries on close; each constructor replaces it with
       /// a new empty list.
       /// </summary>
       public static ArrayList TcpClientMangerList;
       private FormMain frm_main;
       /// <summary>
       /// True from construction until FormClosed clears it.
       /// </summary>
       public static bool this_frm_disp_flag;
       private int comm_data_type;
       /// <summary>
       /// Row count from the parameterless DispIpAddr. It stays 0 in single-device mode, so the OK
       /// and select-all loops do nothing there.
       /// </summary>
       private int ip_addr_num;
       /// <summary>
       /// True from the constructor on; only the two-argument DispIpAddr clears it, and it must run
       /// before Load for the buttons to be hidden.
       /// </summary>
       bool disp_btn_flag = false;//显示按钮标志

       /// <summary>
       /// Columns by index: 0 tick box, 1 row number, 2 IP address, 3 device id, 4 new device
       /// number, 5 state text.
       /// </summary>
       private System.Windows.Forms.DataGridView dgViewTcpState;
       private System.Windows.Forms.Button btnCancel;
       private System.Windows.Forms.Button btnOk;
       private System.Windows.Forms.DataGridViewCheckBoxColumn Column2;
       private System.Windows.Forms.DataGridViewTextBoxColumn C1No;
       private System.Windows.Forms.DataGridViewTextBoxColumn C2Addr;
       private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
       private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
       private System.Windows.Forms.DataGridViewTextBoxColumn C3State;
       private System.Windows.Forms.Button btnAllSel;
       private System.ComponentModel.IContainer components = null;

       public FormEthCommState(FormMain frm,int comm_type)
        {
            this.InitializeComponent();
            UpdateTcpState = new UpdateTcpStateDelegate(this.SetIpStateCallback);
            TcpClientMangerList = new ArrayList();
            frm_main = frm;
            this_frm_disp_flag=true;
            disp_btn_flag = true;
            comm_data_type = comm_type;
            ip_addr_num = 0;


        }

        /// <summary>
        /// Reads column 2 of the row; the same row index is given to StartTcpCommThread in
        /// btnOk_Click.
        /// </summary>
        public string GetIpAddr(int index)
        {
            string str = dgViewTcpState.Rows[index].Cells[2].Value.ToString();

            return (str);


        }


        /// <summary>
        /// Runs on the UI thread and writes the status into column 5. Status text 196 also repaints
        /// the main form's label panel.
        /// </summary>
        private void SetIpStateCallback(int index, string str)
        {
            dgViewTcpState.Rows[index].Cells[5].Value = str;
            if (str == ClassGloalVar.language_str_group[ClassGloalVar.language_mode][196])
            {
                frm_main.panLabDisp.Invalidate();
            }

        }
   
        /// <summary>
        /// For callers on other threads: Invoke runs SetIpStateCallback on the grid's thread and
        /// waits; index is a grid row.
        /// </summary>
        public void SetIpState(int index, string str)
        {
            dgViewTcpState.Invoke(UpdateTcpState, new object[] { index, str });
        }

        /// <summary>
        /// Single-device mode: clears the grid and adds one row numbered 1 with state "连接中"
        /// (connecting), leaving the tick box unset. Always returns 1.
        /// </summary>
        public int DispIpAddr(string str_ip, string dev_id)
        {
            int index_int;
            DataGridViewRow dr;

            dgViewTcpState.Rows.Clear();
            index_int = dgViewTcpState.Rows.Add();
            dr = dgViewTcpState.Rows[index_int];
            dr.Cells[1].Value = 1;
            dr.Cells[2].Value = str_ip;
            dr.Cells[3].Value = dev_id;
            dr.Cells[5].Value = "连接中";
            disp_btn_flag = false;


            return 1;
        }
        /// <summary>
        /// 在窗体中显示DataGridview
        /// </summary>
        /// <returns></returns>
        public int DispIpAddr()
        {
            int index_int;
            int j;
            DataGridViewRow dr;

            dgViewTcpState.Rows.Clear();
            // One row per discovered device in list order, so row j matches myNetDevList[j]. Load
            // and btnAllSel rely on this when they read str_eth_update_prg_flag by row index. Tick
            // boxes start as the string "False" and states as text 232.
            for (j = 0; j < ClassSearchNet.myNetDevList.Count; j++)
            {

                index_int = dgViewTcpState.Rows.Add();
                dr = dgViewTcpState.Rows[index_int];
                dr.Cells[0].Value = "False";
                dr.Cells[1].Value = j + 1;
                dr.Cells[2].Value = ClassSearchNet.myNetDevList[j].str_ip;
                dr.Cells[3].Value = ClassSearchNet.myNetDevList[j].str_dev_id;
                dr.Cells[5].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][232];
            }
            return j;
        }

        private void FormEthCommState_FormClosed(object sender, FormClosedEventArgs e)
        {
            ClassMyTcpClient tempIpInfo;

            for (int i = 0; i < TcpClientMangerList.Count; i++)
            {
                tempIpInfo = (ClassMyTcpClient)TcpClientMangerList[i];
                // Only clients that report a successful connection get the exit flag; the others
                // are left as they are.
                if (tempIpInfo.IsConnectionSuccessful)
                {
                    tempIpInfo.thread_exit_flag = true;
                }

            }
            this_frm_disp_flag = false;

        }

        private void FormEthCommState_Load(object sender, EventArgs e)
        {
            dgViewTcpState.RowHeadersVisible = false;
            dgViewTcpState.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            dgViewTcpState.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

            dgViewTcpState.Columns[1].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][115];
            dgViewTcpState.Columns[2].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][116];
            dgViewTcpState.Columns[3].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][51];
            dgViewTcpState.Columns[5].HeaderCell.Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][117];



            // OK is hidden below in this mode, so Cancel takes its place.
            if (disp_btn_flag == false)
            {
                btnCancel.Left = btnOk.Left;

            }
            btnAllSel.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][238];
            btnOk.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][240];
            btnCancel.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][239];
            // The new-device-number column is shown only when downloading device numbers.
            if (comm_data_type != MyTag.COMM_DATA_DOWN_DEV_NO)
            {
                dgViewTcpState.Columns[4].Visible = false;
            }
            if (!disp_btn_flag)
            {
                btnOk.Visible = false;
                btnAllSel.Visible = false;
                dgViewTcpState.Columns[0].Visible = false;

            }
            else
            {
                btnCancel.Visible = true;
                ip_addr_num = DispIpAddr();
            }
            // For program updates, rows whose device flag is not "1" get a read-only tick box and
            // state text 248, and btnAllSel skips them too.
            if (comm_data_type == MyTag.COMM_DATA_UPDATE_PRG)
            {

                if (ip_addr_num > 0)
                {
                    for (int i = 0; i < ip_addr_num; i++)
                    {
                        if (ClassSearchNet.myNetDevList[i].str_eth_update_prg_flag != "1")
                        {
                            dgViewTcpState[0, i].ReadOnly = true;
                            dgViewTcpState[5, i].Value = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][248];
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Each ticked row is passed to frm_main.StartTcpCommThread with its row index, address and
        /// this form. If rows exist but none is ticked, message 234 is shown.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            bool send_flag=false;
            if (ip_addr_num > 0)
            {

                for (int i = 0; i < ip_addr_num; i++)
                {
                    string str;

                    str = dgViewTcpState.Rows[i].Cells[0].Value.ToString();
                    // A ticked cell prints as "True" whether it holds the string set by btnAllSel
                    // or a boolean from the user's click.
                    if (str == "True")//选中
                    {
                        send_flag = true;
                        string str_ip = GetIpAddr(i);
                        frm_main.StartTcpCommThread(i, str_ip,this,(byte)comm_data_type);
                    }


                }
                if (send_flag == false)
                {
                    MessageBox.Show(ClassGloalVar.language_str_group[ClassGloalVar.language_mode][234]);
                    return;

                }


            }


        }



        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only ticks rows, never unticks them. For program updates it skips devices whose update
        /// flag is not "1", matching the rows Load made read-only.
        /// </summary>
        private void btnAllSel_Click(object sender, EventArgs e)
        {

            for (int i = 0; i < ip_addr_num; i++)
            {
                if (comm_data_type == MyTag.COMM_DATA_UPDATE_PRG)//升级程序时
                {
                    if (ClassSearchNet.myNetDevList[i].str_eth_update_prg_flag == "1")
                    {
                        dgViewTcpState.Rows[i].Cells[0].Value = "True";
                    }

                }
                else
                {
                    dgViewTcpState.Rows[i].Cells[0].Value = "True";
                }


            }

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
            this.dgViewTcpState = new System.Windows.Forms.DataGridView();
            this.Column2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.C1No = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.C2Addr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.C3State = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnAllSel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgViewTcpState)).BeginInit();
            this.SuspendLayout();
            // 
            // dgViewTcpState
            // 
            this.dgViewTcpState.AllowUserToAddRows = false;
            this.dgViewTcpState.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgViewTcpState.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column2,
            this.C1No,
            this.C2Addr,
            this.Column1,
            this.Column3,
            this.C3State});
            this.dgViewTcpState.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgViewTcpState.Location = new System.Drawing.Point(0, 0);
            this.dgViewTcpState.Name = "dgViewTcpState";
            this.dgViewTcpState.RowTemplate.Height = 23;
            this.dgViewTcpState.Size = new System.Drawing.Size(493, 209);
            this.dgViewTcpState.TabIndex = 0;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "";
            this.Column2.Name = "Column2";
            this.Column2.Width = 50;
            // 
            // C1No
            // 
            this.C1No.HeaderText = "序号";
            this.C1No.Name = "C1No";
            // 
            // C2Addr
            // 
            this.C2Addr.HeaderText = "地址";
            this.C2Addr.Name = "C2Addr";
            // 
            // Column1
            // 
            this.Column1.HeaderText = "设备号";
            this.Column1.Name = "Column1";
            // 
            // Column3
            // 
            this.Column3.HeaderText = "修改设备号";
            this.Column3.Name = "Column3";
            // 
            // C3State
            // 
            this.C3State.HeaderText = "状态";
            this.C3State.Name = "C3State";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(313, 227);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "关闭";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(190, 227);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "确认";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnAllSel
            // 
            this.btnAllSel.Location = new System.Drawing.Point(69, 227);
            this.btnAllSel.Name = "btnAllSel";
            this.btnAllSel.Size = new System.Drawing.Size(75, 23);
            this.btnAllSel.TabIndex = 3;
            this.btnAllSel.Text = "全选";
            this.btnAllSel.UseVisualStyleBackColor = true;
            this.btnAllSel.Click += new System.EventHandler(this.btnAllSel_Click);
            // 
            // FormEthCommState
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(493, 262);
            this.Controls.Add(this.btnAllSel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dgViewTcpState);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormEthCommState";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FormEthCommState_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormEthCommState_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dgViewTcpState)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
