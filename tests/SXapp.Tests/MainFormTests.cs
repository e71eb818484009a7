/*
 * Tests that frmMain reads its saved settings at start, writes them back as its check boxes
 * change, adds or removes its Windows Run entry, and clears its log. Each test sets
 * Properties.Settings.Default, opens a fresh form with Open, then drives controls and checks
 * either the form or the settings again. The saved password is kept as base64 of DPAPI
 * current-user protected UTF-8 bytes, and each test expects the form to turn it back into plain
 * text. Only the remember and sign-in test starts the service, so the other tests run offline.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SXapp.Tests
{
    /// <summary>
    /// Jobs 1, 4, 5, 6 and 10: frmMain and its saved settings
    /// </summary>
    public class MainFormTests : UiTest
    {
        [Fact]
        public void Start_AppliesSavedSettings()
        {
            Properties.Settings.Default.b_ShowPassword = true;
            Properties.Settings.Default.b_RememberPassword = true;
            Properties.Settings.Default.usr_email = "alice@example.com";
            // Store the password the way the form expects to find it, protected for the current
            // user and base64-encoded, so that the form must unprotect it to show "alice1".
            Properties.Settings.Default.usr_pwd = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes("alice1"), null, DataProtectionScope.CurrentUser));
            Open();
            Assert.True(Get<CheckBox>("chkShowPassword").Checked);
            Assert.True(Get<CheckBox>("chkRememberPassword").Checked);
            Assert.False(Get<CheckBox>("chkSignInAutomatically").Checked);
            Assert.Equal("alice@example.com", Get<TextBox>("txt_email").Text);
            Assert.Equal("alice1", Get<TextBox>("txt_pwd").Text);
            // Automatic sign-in is left off, so no request is made and the log is expected to end
            // with the offline line.
            Assert.Equal("We are offline", Log().Last());
        }

        [Fact]
        public void ShowPassword_UnmasksAndIsSaved()
        {
            Open();
            Assert.Equal('●', Get<TextBox>("txt_pwd").PasswordChar);
            Get<CheckBox>("chkShowPassword").Checked = true;
            Assert.Equal('\0', Get<TextBox>("txt_pwd").PasswordChar);
            // The setting is written as soon as the box changes, not only when the form closes.
            Assert.True(Properties.Settings.Default.b_ShowPassword);
            Get<CheckBox>("chkShowPassword").Checked = false;
            Assert.Equal('●', Get<TextBox>("txt_pwd").PasswordChar);
            Assert.False(Properties.Settings.Default.b_ShowPassword);
        }

        [Fact]
        public void RememberAndSignInAutomatically_TakeEffectAtNextStart()
        {
            StartService();
            Open();
            Get<CheckBox>("chkRememberPassword").Checked = true;
            Get<CheckBox>("chkSignInAutomatically").Checked = true;
            SignIn("bob@example.com", "bob1");
            Until(() => Log().Contains("Statistics got from server"));
            // With remember on, the stored value must not be the plain password.
            Assert.NotEqual("bob1", Properties.Settings.Default.usr_pwd);
            frm.Close();
            // A new form reads the saved settings: it refills the fields and, since automatic
            // sign-in is on, signs in without a click.
            Open();
            Assert.Equal("bob@example.com", Get<TextBox>("txt_email").Text);
            Assert.Equal("bob1", Get<TextBox>("txt_pwd").Text);
            Until(() => Log().Contains("Statistics got from server"));
            // unchecked again, the next start neither fills nor signs in
            Get<TabControl>("tabs").SelectedIndex = 0;
            // The button reads Sign &Out here, so this click signs out and the next one signs in
            // again with the same fields.
            Get<Button>("btnSignIn").PerformClick();
            Get<CheckBox>("chkRememberPassword").Checked = false;
            Get<CheckBox>("chkSignInAutomatically").Checked = false;
            Get<Button>("btnSignIn").PerformClick();
            // The count reaches 2 because this form's log already holds the line from its
            // automatic sign-in.
            Until(() => Log().FindAll(l => l == "Statistics got from server").Count == 2);
            frm.Close();
            Open();
            Assert.Equal("", Get<TextBox>("txt_pwd").Text);
            Assert.Equal("We are offline", Log().Last());
        }

        [Fact]
        public void StartWithWindows_WritesAndRemovesRunValue()
        {
            const string sz_RunKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
            // Make sure the Run key exists so that OpenSubKey below does not return null.
            Registry.CurrentUser.CreateSubKey(sz_RunKey).Close();
            Open();
            Get<CheckBox>("chkStartWithWindows").Checked = true;
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(sz_RunKey))
            {
                Assert.Equal(Application.ExecutablePath, oKey.GetValue("Status eXchange Application"));
            }
            Assert.True(Properties.Settings.Default.b_StartWithWindows);
            Get<CheckBox>("chkStartWithWindows").Checked = false;
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(sz_RunKey))
            {
                // Unchecking deletes the value rather than leaving it empty.
                Assert.Null(oKey.GetValue("Status eXchange Application"));
            }
        }

        [Fact]
        public void ClearLog_EmptiesTheColouredLog()
        {
            Open();
            ListView lstLog = Get<ListView>("lstLog");
            // The form writes to its log during start, and the test expects that first row to be
            // dark red.
            Assert.Equal(Color.DarkRed, lstLog.Items[0].BackColor);
            // The first item of the log's context menu clears every row.
            lstLog.ContextMenuStrip.Items[0].PerformClick();
            Assert.Empty(lstLog.Items);
        }
    }
}
