using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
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
            Properties.Settings.Default.usr_pwd = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes("alice1"), null, DataProtectionScope.CurrentUser));
            Open();
            Assert.True(Get<CheckBox>("chkShowPassword").Checked);
            Assert.True(Get<CheckBox>("chkRememberPassword").Checked);
            Assert.False(Get<CheckBox>("chkSignInAutomatically").Checked);
            Assert.Equal("alice@example.com", Get<TextBox>("txt_email").Text);
            Assert.Equal("alice1", Get<TextBox>("txt_pwd").Text);
            Assert.Equal("We are offline", Log().Last());
        }
    }
}
