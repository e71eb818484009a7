/*
 * Runs the exchange end to end: the tests start the service and a messenger process, open the
 * program, sign in, and then poll with Until for registry status, log lines and service output
 * instead of waiting fixed times. The exception tests call Program's handlers directly and check
 * the file and message box they produce, or that a critical exception escapes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SXapp.SXSOAP;
using Xunit;

namespace SXapp.Tests
{
    /// <summary>
    /// Jobs 9 and 12: the status exchange with the messenger, and the exception log
    /// </summary>
    public class ExchangeTests : UiTest
    {
        /// <summary>
        /// IsUserLoggedIn must run first because GetStatus builds its key from UserID, which only
        /// that call sets. Its result is ignored, so with nobody logged in the status is read under
        /// an empty user id.
        /// </summary>
        static string Status(MIF_Base msgr)
        {
            string text = "";
            msgr.IsUserLoggedIn();
            msgr.GetStatus(ref text);
            return text;
        }

        bool Printed(string line)
        {
            lock (svcOutput)
            {
                return svcOutput.Contains(line);
            }
        }

        [Fact]
        public void Exchange_SetsStatusAndReportsUserChange()
        {
            StartService();
            Process ym = StartStub("YahooMessenger", "YahooMessenger", "sxtest", new List<string>());
            MIF_Yahoo9 msgr = new MIF_Yahoo9();
            ym.StandardInput.WriteLine("away");
            Until(() => Status(msgr) == "away");
            Open();
            SignIn("alice@example.com", "alice1");
            // The expected text is a shared status handed out by the service, which the program
            // has written into the messenger's status value.
            Until(() => Status(msgr) == "Reading a good book http://example.com/bob");
            Assert.Contains("sxtest is logged in YM9", Log());
            Assert.True(Printed("_GetNewStatus from alice@example.com as sxtest in YM9, rightBehavior True"));
            // the user puts a status of their own: the next request says so
            ym.StandardInput.WriteLine("my own status");
            // A status typed by the user turns rightBehavior to False, but only on a later
            // request, hence the longer wait.
            Until(() => Printed("_GetNewStatus from alice@example.com as sxtest in YM9, rightBehavior False"), 40);
            Until(() => !Get<BackgroundWorker>("bkgStatusTaker").IsBusy);
            // the messenger ends without logging out, then runs again: the exchange resumes
            ym.Kill();
            Until(() => Log().Contains("Yahoo Messenger 9 not running"));
            ym = StartStub("YahooMessenger", "YahooMessenger", "sxtest", new List<string>());
            // Two such lines mean the login was seen again after the restart, not only the first
            // time.
            Until(() => Log().FindAll(l => l == "sxtest is logged in YM9").Count == 2);
            ym.StandardInput.WriteLine("quit");
            ym.WaitForExit();
        }

        [Fact]
        public void Exchange_ShowsServerMessageOnTheFormsThread()
        {
            StartService();
            SXservice svc = new SXservice();
            // Bob's shared status is cleared straight through the service, so that alice's request
            // gets a server message to display.
            svc._ChangeSharedStatus("bob@example.com", "bob1", "", "", svc._PerformLogin("bob@example.com", "bob1", "1.0.0").si);
            Process ym = StartStub("YahooMessenger", "YahooMessenger", "sxtest", new List<string>());
            Open();
            List<bool> offThread = new List<bool>();
            // The handler records whether the box needed Invoke; the expected single false means
            // exactly one box, shown on the forms thread.
            Answer("MessageBoxForm", f => { offThread.Add(f.InvokeRequired); f.Close(); });
            SignIn("alice@example.com", "alice1");
            Until(() => Log().Contains("Message displayed"));
            Assert.Equal(new[] { false }, offThread);
            ym.StandardInput.WriteLine("quit");
            ym.WaitForExit();
        }

        [Fact]
        public void ThreadException_AppendsTimestampAndBase64()
        {
            string file = Path.Combine(Application.StartupPath, "SXexceptions.txt");
            int before = File.Exists(file) ? File.ReadAllLines(file).Length : 0;
            Exception ex = new InvalidOperationException("boom");
            List<string> box = AnswerMessageBox();
            Program.Application_ThreadException(this, new ThreadExceptionEventArgs(ex));
            Assert.Single(box);
            string[] lines = File.ReadAllLines(file);
            Assert.Equal(before + 2, lines.Length);
            // DateTime.Parse throws on a line that is not a date, so this call is the check on the
            // timestamp line.
            DateTime.Parse(lines[before]);
            // This matches SXutils.base64Encode: Base64 of the UTF-8 bytes of ex.ToString().
            Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes(ex.ToString())), lines[before + 1]);
        }

        [Fact]
        public void IsCritical_ThrowsCriticalOnAndLogsOthers()
        {
            // The last two are made with GetUninitializedObject, which runs no constructor;
            // ThreadAbortException has no public one.
            Exception[] critical = { new OutOfMemoryException(), new AppDomainUnloadedException(), new BadImageFormatException(),
                new CannotUnloadAppDomainException(), new InvalidProgramException(),
                (Exception)FormatterServices.GetUninitializedObject(typeof(ExecutionEngineException)),
                (Exception)FormatterServices.GetUninitializedObject(typeof(ThreadAbortException)) };
            foreach (Exception ex in critical)
            {
                Assert.True(Program.IsCritical(ex), ex.GetType().Name);
            }
            Assert.False(Program.IsCritical(new IOException()));
            // A critical exception passed to the handler escapes it instead of being logged and
            // shown.
            Assert.Throws<OutOfMemoryException>(() => Program.Application_ThreadException(this, new ThreadExceptionEventArgs(new OutOfMemoryException())));
        }
    }
}
