/*
 * Runs frmMain in-process the way a user would and starts helper processes the tests talk to. The
 * constructor resets the saved settings and points the service URL at port 18642, the same port
 * StartService passes to the SXservice process. Tests call StartService, then Open, then work
 * controls found by reflection on private fields. Until, Answer and AnswerMessageBox pump the
 * WinForms message loop so that replies and modal dialogs can be handled on the UI thread. Dispose
 * closes the form and ends every process started. Parallel runs are turned off because settings,
 * the registry, the port and Application.OpenForms are shared by all tests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SXapp.Tests
{
    /// <summary>
    /// Drives frmMain as a user does, against the stand-ins that each test starts
    /// </summary>
    public abstract class UiTest : IDisposable
    {
        protected frmMain frm;
        protected readonly List<string> svcOutput = new List<string>();
        /// <summary>
        /// Every process started by StartStub, so that Dispose can end them.
        /// </summary>
        readonly List<Process> stubs = new List<Process>();

        protected UiTest()
        {
            Properties.Settings.Default.Reset();
            Properties.Settings.Default["SXapp_SXSOAP_SXservice"] = "http://127.0.0.1:18642/SXservice.asmx";
        }

        public void Dispose()
        {
            if (frm != null)
            {
                frm.Close();
            }
            foreach (Process p in stubs)
            {
                if (!p.HasExited)
                {
                    p.Kill();
                }
                p.WaitForExit();
            }
        }

        /// <summary>
        /// Starts a stand-in from stubs/ and collects what it prints
        /// </summary>
        protected Process StartStub(string name, string file, string args, List<string> output)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            // The name of the folder above the output folder is taken as the build configuration,
            // for example bin/Debug/net48 gives Debug.
            string config = new DirectoryInfo(dir).Parent.Name;
            // From tests/SXapp.Tests/bin/Debug/net48 the five ".." steps reach the folder that
            // holds tests, and the path goes on into stubs/SXservice/bin/Debug/net48.
            string path = Path.GetFullPath(Path.Combine(dir, "..", "..", "..", "..", "..", "stubs", name, "bin", config, "net48", file));
            // A file ending in .exe is started through mono with its path placed before the
            // arguments; any other file is started directly.
            bool mono = file.EndsWith(".exe");
            ProcessStartInfo psi = new ProcessStartInfo(mono ? "mono" : path, mono ? path + " " + args : args);
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            Process p = Process.Start(psi);
            // Output lines arrive on another thread, so every access to the list is locked; the
            // null line sent when the stream ends is added too.
            p.OutputDataReceived += (s, e) => { lock (output) { output.Add(e.Data); } };
            p.BeginOutputReadLine();
            stubs.Add(p);
            // The first printed line is taken as a sign that the process is ready.
            Until(() => { lock (output) { return output.Count > 0; } });
            return p;
        }

        protected void StartService()
        {
            StartStub("SXservice", "SXservice.exe", "18642", svcOutput);
        }

        protected void Open()
        {
            frm = new frmMain();
            frm.Show();
            Application.DoEvents();
        }

        /// <summary>
        /// A private control or field of a form
        /// </summary>
        protected static T Get<T>(object form, string name)
        {
            // GetField looks only on the form's own runtime type; if the name is not found it
            // returns null and GetValue throws.
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        protected T Get<T>(string name)
        {
            return Get<T>(frm, name);
        }

        protected List<string> Log()
        {
            // The second column of each row holds the message text.
            return Get<ListView>("lstLog").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList();
        }

        /// <summary>
        /// Keeps the form's message loop running until the condition holds
        /// </summary>
        protected static void Until(Func<bool> cond, int seconds = 15)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!cond() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked once more after the loop, so one that becomes true right at
            // the deadline still passes.
            Assert.True(cond(), "timed out");
        }

        /// <summary>
        /// Once a modal form of the given type opens, hands it to the answer (also inside ShowDialog's loop)
        /// </summary>
        protected static void Answer(string typeName, Action<Form> answer)
        {
            // A WinForms timer ticks on the UI thread inside any message loop that is running,
            // including a modal ShowDialog loop, so it can reach a dialog opened by a call that
            // has not yet returned.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 100;
            t.Tick += delegate
            {
                // Takes the most recently opened visible form whose type name matches, polling
                // every 100 milliseconds.
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.GetType().Name == typeName && x.Visible);
                if (f != null)
                {
                    // The timer is stopped before the answer runs, so each handler fires once even
                    // if the answer pumps messages itself.
                    t.Stop();
                    answer(f);
                }
            };
            t.Start();
        }

        /// <summary>
        /// Closes the next message box and keeps its caption
        /// </summary>
        protected static List<string> AnswerMessageBox()
        {
            List<string> captions = new List<string>();
            Answer("MessageBoxForm", f => { captions.Add(f.Text); f.Close(); });
            return captions;
        }

        protected void SignIn(string email, string pwd)
        {
            Get<TextBox>("txt_email").Text = email;
            Get<TextBox>("txt_pwd").Text = pwd;
            // This does not wait for the reply; callers wait with Until.
            Get<Button>("btnSignIn").PerformClick();
        }

        protected static void ClickLink(LinkLabel lnk)
        {
            // Calls the protected OnLinkClicked with the first link and the left button, so the
            // LinkClicked handler runs as if clicked; the call returns only after that handler
            // returns.
            typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(lnk, new object[] { new LinkLabelLinkClickedEventArgs(lnk.Links[0], MouseButtons.Left) });
        }
    }
}
