using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace SXapp
{
    /// <summary>
    /// Yahoo Messenger 9, seen through its process and its keys under HKCU\Software\Yahoo\pager.
    /// Each call opens and closes its key, so changes made by the messenger are seen.
    /// </summary>
    public class MIF_Yahoo9 : MIF_Base
    {
        const string sz_PagerKey = "Software\\Yahoo\\pager";

        public override string MsgrType
        {
            get { return "YM"; }
        }

        public override string MsgrVersion
        {
            get { return "9"; }
        }

        public override bool CheckRunning()
        {
            return Process.GetProcessesByName("YahooMessenger").Length > 0;
        }

        public override bool IsUserLoggedIn()
        {
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(sz_PagerKey))
            {
                UserID = oKey == null ? "" : Convert.ToString(oKey.GetValue("Yahoo! User ID", ""));
            }
            return UserID.Length > 0;
        }

        public override void SetStatus(string text, bool busy)
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(_CustomMsgsKey()))
            {
                oKey.SetValue("1", text, RegistryValueKind.String);
                oKey.SetValue("1_busy", busy ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        public override void GetStatus(ref string text)
        {
            using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(_CustomMsgsKey()))
            {
                text = oKey == null ? "" : Convert.ToString(oKey.GetValue("1", ""));
            }
        }

        /// <summary>
        /// Key of the logged in user's status messages
        /// </summary>
        private string _CustomMsgsKey()
        {
            return sz_PagerKey + "\\profiles\\" + UserID + "\\Custom Msgs";
        }
    }
}
