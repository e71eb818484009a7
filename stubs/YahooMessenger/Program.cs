// Stand-in for Yahoo Messenger 9, a host program that isn't rebuilt here: it keeps the registry
// values that the messenger keeps under HKCU\Software\Yahoo\pager for a logged in user.
// Start: mono YahooMessenger.exe <yahoo id>; a typed line is the user's own new status,
// "quit" or the end of input logs the user out and exits.
using System;
using System.Threading;
using Microsoft.Win32;

namespace YahooMessenger
{
    static class Program
    {
        const string sz_PagerKey = "Software\\Yahoo\\pager";

        static void Main(string[] args)
        {
            string sz_MsgsKey = sz_PagerKey + "\\profiles\\" + args[0] + "\\Custom Msgs";
            SetValue(sz_PagerKey, "Yahoo! User ID", args[0]);
            Console.WriteLine(args[0] + " is logged in; type a new status, or quit");
            Thread watcher = new Thread(delegate()
            {
                string sz_shown = null;
                while (true)
                {
                    // opened anew each time: a key held open does not see another program's change
                    using (RegistryKey oKey = Registry.CurrentUser.OpenSubKey(sz_MsgsKey))
                    {
                        string sz_now = oKey == null ? "" : Convert.ToString(oKey.GetValue("1", ""));
                        if (sz_now != sz_shown)
                        {
                            sz_shown = sz_now;
                            Console.WriteLine("Status: " + sz_now);
                        }
                    }
                    Thread.Sleep(1000);
                }
            });
            watcher.IsBackground = true;
            watcher.Start();
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                SetValue(sz_MsgsKey, "1", line);
            }
            SetValue(sz_PagerKey, "Yahoo! User ID", "");
        }

        static void SetValue(string sz_key, string sz_name, string sz_value)
        {
            using (RegistryKey oKey = Registry.CurrentUser.CreateSubKey(sz_key))
            {
                oKey.SetValue(sz_name, sz_value);
            }
        }
    }
}
