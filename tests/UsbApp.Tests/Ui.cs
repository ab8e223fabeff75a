using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using UsbApp;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace UsbApp.Tests
{
    // Runs the program's one main window on its own UI thread, as Program.Main does, and lets a test
    // act on it the way a user does: click handlers, fill grids, answer the dialogs they open.
    public static class Ui
    {
        /// <summary>
        /// Created on first use of Ui. All tests share this UI thread and one main window, so the
        /// assembly turns off parallel test runs.
        /// </summary>
        static readonly Form host = StartUiThread();
        static FormMain main;

        // Exceptions the program would have shown in an error box.
        public static readonly System.Collections.Generic.List<Exception> Errors = new System.Collections.Generic.List<Exception>();

        static Form StartUiThread()
        {
            // Files the program opens by relative path are looked up beside the test assembly.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(Ui).Assembly.Location));
            ManualResetEvent ready = new ManualResetEvent(false);
            Form form = null;
            Thread ui = new Thread(() =>
            {
                // Unhandled exceptions on the UI thread are collected here instead of ending the
                // run.
                Application.ThreadException += (s, e) => { Errors.Add(e.Exception); Console.WriteLine(e.Exception); };
                form = new Form();
                // Reading Handle creates the window, so Invoke on it works from other threads.
                IntPtr h = form.Handle;
                ready.Set();
                // A message loop tied to no form; it runs until the process ends.
                Application.Run();
            });
            // WinForms and its file dialogs need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the test process alive.
            ui.IsBackground = true;
            ui.Start();
            ready.WaitOne();
            return form;
        }

        // The main window, started once and shown (FormMain_Load runs), as at program start.
        public static FormMain Main
        {
            get
            {
                if (main == null)
                {
                    Run(() => { main = new FormMain(); main.Show(); });
                    // the program ends its main thread when the window closes; the test run ends without closing it
                    Field<Thread>(main, "myMainThread").IsBackground = true;
                    // A fixed pause lets FormMain_Load finish before the first test acts.
                    Thread.Sleep(500);
                }
                return main;
            }
        }

        /// <summary>
        /// Invoke waits until the call ends. A handler that opens a modal dialog would block here,
        /// so Click and Post are used for those.
        /// </summary>
        public static T Run<T>(Func<T> f) { return (T)host.Invoke(f); }
        public static void Run(Action a) { host.Invoke(a); }

        // Starts an action that may open a modal dialog, without waiting for it to end.
        public static void Post(Action a) { host.BeginInvoke(a); }

        // Calls a private member (a handler) of the object on the UI thread.
        public static object Call(object o, string name, params object[] args)
        {
            MethodInfo m = o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return Run(() => m.Invoke(o, args));
        }

        // Clicks a handler as the user does: posted, so that a modal dialog it opens can be answered.
        public static void Click(object o, string name)
        {
            MethodInfo m = o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // The object itself is passed as sender, with empty EventArgs.
            Post(() => m.Invoke(o, new object[] { o, EventArgs.Empty }));
        }

        // A control of a dialog, by name.
        public static T C<T>(Form d, string name) where T : Control { return (T)d.Controls.Find(name, true)[0]; }

        public static T Field<T>(object o, string name)
        {
            // Static flag included, so static fields are found as well.
            FieldInfo f = o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return Run(() => (T)f.GetValue(o));
        }

        /// <summary>
        /// Checks the condition on the UI thread every 50 ms and returns false once the timeout
        /// passes.
        /// </summary>
        public static bool WaitFor(Func<bool> cond, int timeout_ms = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout_ms);
            while (DateTime.Now < end)
            {
                if (Run(cond))
                {
                    return true;
                }
                Thread.Sleep(50);
            }
            return false;
        }

        // Waits for an open form of type T (a dialog the program opened) and returns it.
        public static T WaitForm<T>(int timeout_ms = 15000, Form except = null) where T : Form
        {
            T found = null;
            WaitFor(() =>
            {
                foreach (Form f in Application.OpenForms)
                {
                    // The hidden host form is never returned. With several matches, the last one
                    // listed wins.
                    if (f is T && f.Visible && f != except && f != host)
                    {
                        found = (T)f;
                    }
                }
                return found != null;
            }, timeout_ms);
            return found;
        }

        // Waits until no form of type T is open any more.
        public static bool WaitClosed<T>(int timeout_ms = 30000) where T : Form
        {
            return WaitFor(() =>
            {
                // Hidden forms count too, so a form that is only hidden still counts as open.
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T)
                    {
                        return false;
                    }
                }
                return true;
            }, timeout_ms);
        }
    }
}
