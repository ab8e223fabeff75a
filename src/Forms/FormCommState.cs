/*
 * Shows the progress of a USB transfer in a small dialog and closes it after a short delay once
 * the status text reports completion, success or failure. On load it starts a watcher thread, then
 * builds a Comm object and starts its USB thread; the Comm constructor is chosen by the data type:
 * a PLU table for import, a grid and file path for export, or neither. Status strings come in
 * through UpdateCommState, which hands them to DispState on the UI thread. The watcher and the
 * FormClosed handler share flags, so closing by hand stops the watcher and sets
 * Comm.thread_exit_flag.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using UsbLibrary;
using System.Threading;
using panelLib2;
using System.Drawing.Text;




namespace UsbApp
{
    public class FormCommState : Form
    {


        private FormMain frm_main;


        /// <summary>
        /// Compared with MyTag constants in Load to pick which Comm constructor runs.
        /// </summary>
        private byte comm_data_type;


        delegate void UpdateStateDelegate(string str);
        private UpdateStateDelegate UpdateState;


        /// <summary>
        /// Text drawn by the panel. Only the first constructor sets it to empty, so with the other
        /// two it stays null until DispState runs, and the paint handler then draws a single space.
        /// </summary>
        private string str_comm_state;


        private delegate void CloseThisDelegate();
        private CloseThisDelegate CloseThis;


        DataTable dt_plu;
        DataGridView dg_view_plu;
        string save_file_str;//保存的excel文件名，带路径
        Thread my_thread;
        /// <summary>
        /// Set on the UI thread by DispState and polled by MyThread every 20 ms.
        /// </summary>
        private bool close_this_flag = false;
        /// <summary>
        /// Keeps panDispCommState_Paint from drawing until Load has started the transfer.
        /// </summary>
        private bool load_frm_finish_flag = false;
        private bool frm_closed_flag = false;//窗口已关闭(完成前按关闭也算)

        private System.Windows.Forms.Label label1;
        private panelLib2.panelLib2 panDispCommState;
        private System.Windows.Forms.Button btnOk;
        private System.ComponentModel.IContainer components = null;

        public FormCommState(FormMain frm, byte data)
        {
            InitializeComponent();

            UpdateState = new UpdateStateDelegate(DispState);
            comm_data_type = data;
            frm_main = frm;
            str_comm_state = "";
            load_frm_finish_flag = false;


        }
        /// <summary>
        /// Runs until the form closes. Once a final status is seen it waits 1.5 seconds, leaving
        /// that status on screen. It then returns without closing if Comm.thread_exit_flag is
        /// already set, as happens when the form was closed by hand. Otherwise it closes the form
        /// through the UI thread.
        /// </summary>
        void MyThread()
        {

            while (!frm_closed_flag)
            {
                Thread.Sleep(20);

                if (close_this_flag)
                {
                    Thread.Sleep(1500);
                    if (Comm.thread_exit_flag)
                    {
                        return;
                    }
                    CloseThisFrm();
                    break;
                }
            }
        }
        /// <summary>
        /// 写plu数据到标签机
        /// </summary>
        public FormCommState(FormMain frm, byte data, DataTable dt)
        {
            InitializeComponent();

            UpdateState = new UpdateStateDelegate(DispState);
            comm_data_type = data;
            frm_main = frm;
            dt_plu = dt;

        }

        public FormCommState(FormMain frm, byte data, DataGridView dg_view, string str)
        {
            InitializeComponent();

            UpdateState = new UpdateStateDelegate(DispState);
            comm_data_type = data;
            frm_main = frm;
            dg_view_plu = dg_view;
            save_file_str = str;
        }

        private void CloseFrm()
        {
            this.Close();
        }

        /// <summary>
        /// Called from the watcher thread; Invoke runs CloseFrm on the UI thread and blocks the
        /// watcher until it returns.
        /// </summary>
        private void CloseThisFrm()
        {
            Invoke(CloseThis);
        }
        private void FormCommState_Load(object sender, EventArgs e)
        {
            btnOk.Text = ClassGloalVar.language_str_group[ClassGloalVar.language_mode][239];
            // CloseThis must exist before the watcher starts, because MyThread calls it through
            // CloseThisFrm.
            CloseThis = new CloseThisDelegate(CloseFrm);
            my_thread = new Thread(MyThread);
            my_thread.Start();


            UsbApp.Comm comm;
            if (comm_data_type == MyTag.COMM_DATA_IMPORT_PLU)
            {
                comm = new Comm(frm_main, this, comm_data_type, dt_plu);
            }
            else if (comm_data_type == MyTag.COMM_DATA_EXPORT_PLU)
            {
                comm = new Comm(frm_main, this, comm_data_type, dg_view_plu, save_file_str);
            }
            else
            {
                comm = new UsbApp.Comm(frm_main, this, comm_data_type);
            }

            comm.myUsbThread.Start();
            // Set only after the USB thread has started, so any paint before that point draws
            // nothing.
            load_frm_finish_flag = true;


        }


        /// <summary>
        /// Runs on the UI thread. A status containing "完成" (complete), "成功" (success) or "失败"
        /// (failure) counts as final and arms the watcher's delayed close; other strings only
        /// update the display.
        /// </summary>
        public void DispState(string str)
        {
            label1.Text = str;
            int find_ok = 0;
            str_comm_state = str;
            panDispCommState.Invalidate();
            if (str == ClassGloalVar.language_str_group[ClassGloalVar.language_mode][196])//读取标签完成, 英文界面也刷新
            {
                frm_main.panLabDisp.Invalidate();
            }
            find_ok = str.IndexOf("完成");
            if (find_ok == -1)
            {
                find_ok = str.IndexOf("成功");
            }
            if (find_ok == -1)
            {
                find_ok = str.IndexOf("失败");
            }

            if (find_ok != -1)
            {
                close_this_flag = true;
            }
        }


        /// <summary>
        /// Entry point for other threads: label1.Invoke runs DispState on the UI thread and waits
        /// for it to finish.
        /// </summary>
        public void UpdateCommState(string str)
        {
            label1.Invoke(UpdateState, new object[] { str });

        }

        private void FormCommState_FormClosed(object sender, FormClosedEventArgs e)
        {

            // Setting this flag signals the USB side to exit and stops MyThread from closing a
            // form that is already closed; frm_closed_flag ends its loop.
            Comm.thread_exit_flag = true;
            frm_closed_flag = true;
        }

        private void panDispCommState_Paint(object sender, PaintEventArgs e)
        {

            if (!load_frm_finish_flag)
            {
                return;
            }
            // Draws into an off-screen buffer the size of the panel and renders it in one step.
            BufferedGraphicsContext currentContext = BufferedGraphicsManager.Current;
            BufferedGraphics myBuffer = currentContext.Allocate(e.Graphics,
                                    new Rectangle(0, 0, panDispCommState.Width, panDispCommState.Height));
            Graphics gr = myBuffer.Graphics;
            gr.Clear(this.BackColor);
            string str;
            str = str_comm_state ?? " ";

            FontFamily myFamily = new FontFamily(GenericFontFamilies.Serif);
            Font myFont = new Font(myFamily, 16f);
            SizeF strSize = gr.MeasureString(str, myFont);
            int start_x = 0;
            // Centres text that fits. For a 390-pixel panel and a 200.4-pixel string, (int)189.6
            // gives 189, and integer division by 2 gives 94. Wider text starts at 0 and is left to
            // the wrapping routine.
            if (strSize.Width > panDispCommState.Width)
            {
                start_x = 0;
            }
            else
            {
                start_x = (int)(panDispCommState.Width - strSize.Width) / 2;
            }
            Rectangle r = new Rectangle(start_x, 0, panDispCommState.Width, panDispCommState.Height);

            frm_main.DrawLabFileNameStringWrap(gr, myFont, str, r, 0);



            myBuffer.Render(e.Graphics);//将所有操作输出在显示缓冲区上面

            // Frees every graphics object created in this handler.
            gr.Dispose();
            myBuffer.Dispose();
            myFont.Dispose();
            myFamily.Dispose();


        }

        private void button1_Click(object sender, EventArgs e)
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
            this.label1 = new System.Windows.Forms.Label();
            this.panDispCommState = new panelLib2.panelLib2();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(122, 63);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // panDispCommState
            // 
            this.panDispCommState.Dock = System.Windows.Forms.DockStyle.Top;
            this.panDispCommState.Location = new System.Drawing.Point(0, 0);
            this.panDispCommState.Name = "panDispCommState";
            this.panDispCommState.Size = new System.Drawing.Size(390, 118);
            this.panDispCommState.TabIndex = 1;
            this.panDispCommState.Paint += new System.Windows.Forms.PaintEventHandler(this.panDispCommState_Paint);
            // 
            // btnOk
            // 
            this.btnOk.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOk.Location = new System.Drawing.Point(143, 145);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(108, 33);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.button1_Click);
            // 
            // FormCommState
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 213);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.panDispCommState);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "FormCommState";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FormCommState_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormCommState_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
