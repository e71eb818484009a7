/*
 * Tests sign-in, sign-out, password change and shared status change as seen through frmMain. A
 * handler for a message box or dialog is always set up before the action that opens it, because
 * that action blocks in a modal loop until the box closes, and the Answer timer runs inside that
 * loop. Results are read from the form's log, button text and fields, and waits go through Until
 * so that the replies of the SXservice process can be handled on the form's thread.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace SXapp.Tests
{
    /// <summary>
    /// Jobs 2, 3, 7 and 8: the web service through frmMain
    /// </summary>
    public class SignInTests : UiTest
    {
        [Fact]
        public void SignIn_ShowsStatsOrRefuses()
        {
            Open();
            // service down
            var box = AnswerMessageBox();
            // No service is running yet, so sign-in fails, logs an error and shows a message box.
            SignIn("alice@example.com", "alice1");
            Until(() => box.Count == 1);
            Assert.StartsWith("ERROR while logging in", Log()[Log().Count - 1]);
            StartService();
            // wrong password
            box = AnswerMessageBox();
            SignIn("alice@example.com", "wrong");
            Until(() => box.Count == 1);
            // A refused sign-in shows the service's reply in a box with this caption and leaves
            // the button ready for another try.
            Assert.Equal("SXapp message from server:", box[0]);
            Assert.Equal("Sign &In", Get<Button>("btnSignIn").Text);
            SignIn("alice@example.com", "alice1");
            Until(() => Log().Contains("Statistics got from server"));
            Assert.Contains("We are online!", Log());
            Assert.Equal("Listening to jazz", Get<TextBox>("txtSStxt").Text);
            Assert.Equal("http://example.com/alice", Get<TextBox>("txtSSlnk").Text);
            // txtStats is an array of labels indexed by _Stats, and here the Credits entry is
            // expected to read 0.
            Assert.Equal("0", Get<Label[]>("txtStats")[(int)_Stats.Credits].Text);
            Assert.Equal("Sign &Out", Get<Button>("btnSignIn").Text);
            Assert.True(Get<TextBox>("txtSStxt").Visible);
        }

        [Fact]
        public void SignOut_BringsLoginBack()
        {
            StartService();
            Open();
            SignIn("bob@example.com", "bob1");
            Until(() => Log().Contains("Statistics got from server"));
            Get<TabControl>("tabs").SelectedIndex = 0;
            Get<Button>("btnSignIn").PerformClick();
            // Sign-out is handled at once without waiting on the service, so the offline line is
            // checked right after the click.
            Assert.Equal("We are offline", Log()[Log().Count - 1]);
            Assert.True(Get<TextBox>("txt_email").Enabled);
            // Signed out, the login fields are enabled again and the change password link is
            // disabled.
            Assert.False(Get<LinkLabel>("lnkChgPwd").Enabled);
            Get<Button>("btnSignIn").PerformClick();
            // The email and password stay in the fields, so a second click signs in again.
            Until(() => Get<Button>("btnSignIn").Text == "Sign &Out");
        }

        [Fact]
        public void ChangePassword_RefusesShortThenChanges()
        {
            StartService();
            Open();
            SignIn("alice@example.com", "alice1");
            Until(() => Log().Contains("Statistics got from server"));
            List<string> box = null;
            bool stayedOpen = false;
            // This runs on a timer tick inside frmChgPwd's modal loop, and Until here pumps that
            // same loop.
            Answer("frmChgPwd", f =>
            {
                Get<TextBox>(f, "txtPwdCurrent").Text = "alice1";
                // A two-character new password is refused with a message box while the dialog
                // stays open; three characters are accepted below.
                Get<TextBox>(f, "txtPwdNew").Text = "ab";
                Get<TextBox>(f, "txtPwdConfirm").Text = "ab";
                box = AnswerMessageBox();
                Get<Button>(f, "btnOK").PerformClick();
                Until(() => box.Count == 1);
                stayedOpen = f.Visible;
                Get<TextBox>(f, "txtPwdNew").Text = "abc";
                Get<TextBox>(f, "txtPwdConfirm").Text = "abc";
                Get<Button>(f, "btnOK").PerformClick();
            });
            // ClickLink returns only after the dialog closes, so stayedOpen has been set by then.
            ClickLink(Get<LinkLabel>("lnkChgPwd"));
            Assert.True(stayedOpen);
            Until(() => Log().Contains("Password changed OK"));
            // After a change the form puts the new password in its own password field.
            Assert.Equal("abc", Get<TextBox>("txt_pwd").Text);
            // a wrong current password brings the service's message
            Answer("frmChgPwd", f =>
            {
                // The password is now "abc", so "alice1" is a wrong current password and the
                // service refuses it.
                Get<TextBox>(f, "txtPwdCurrent").Text = "alice1";
                Get<TextBox>(f, "txtPwdNew").Text = "xyz";
                Get<TextBox>(f, "txtPwdConfirm").Text = "xyz";
                Get<Button>(f, "btnOK").PerformClick();
            });
            // Set up after the dialog handler but before the click, since the box opens while the
            // dialog code is still running.
            box = AnswerMessageBox();
            ClickLink(Get<LinkLabel>("lnkChgPwd"));
            Until(() => box.Count == 1);
            Assert.Equal("Wrong current password", Log()[Log().Count - 1]);
        }

        [Fact]
        public void ChangeSharedStatus_ShowsTheNewOne()
        {
            StartService();
            Open();
            SignIn("alice@example.com", "alice1");
            Until(() => Log().Contains("Statistics got from server"));
            string shown = null;
            Answer("frmChgSS", f =>
            {
                // Record what the dialog shows when it opens, to check that it starts with the
                // current shared status.
                shown = Get<TextBox>(f, "txtSStxt").Text;
                Get<TextBox>(f, "txtSStxt").Text = "Out for lunch";
                Get<TextBox>(f, "txtSSlnk").Text = "http://example.com/lunch";
                Get<Button>(f, "btnOK").PerformClick();
            });
            ClickLink(Get<LinkLabel>("lnkChgStat"));
            Assert.Equal("Listening to jazz", shown);
            Until(() => Log().Contains("Shared status changed OK"));
            Assert.Equal("Out for lunch", Get<TextBox>("txtSStxt").Text);
            Assert.Equal("http://example.com/lunch", Get<TextBox>("txtSSlnk").Text);
        }
    }
}
