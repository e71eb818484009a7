// Stand-in for the SX web service, a server that can't be had: a small SOAP 1.1 server
// (document/literal, namespace http://tempuri.org/) on 127.0.0.1 that keeps its accounts in
// memory, read at start from accounts.txt beside it (email, password, shared text, shared link,
// tab-separated). Start: mono SXservice.exe <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace SXservice
{
    class Account
    {
        public int id, credits, views, clicks, next;
        public string email, pwd, stxt, slnk;
    }

    static class Program
    {
        static readonly XNamespace tns = "http://tempuri.org/";
        static readonly List<Account> accounts = new List<Account>();
        static readonly Dictionary<int, Account> sessions = new Dictionary<int, Account>();
        static readonly Random rnd = new Random();

        static void Main(string[] args)
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts.txt")))
            {
                string[] f = line.Split('\t');
                if (f.Length == 4)
                {
                    accounts.Add(new Account { id = accounts.Count + 1, email = f[0], pwd = f[1], stxt = f[2], slnk = f[3] });
                }
            }
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("SX service stand-in on http://127.0.0.1:" + args[0] + "/ with " + accounts.Count + " accounts");
            while (true)
            {
                Handle(listener.GetContext());
            }
        }

        /// <summary>
        /// Answers one SOAP request; an error becomes a SOAP fault
        /// </summary>
        static void Handle(HttpListenerContext ctx)
        {
            string body;
            try
            {
                XElement op = XDocument.Load(ctx.Request.InputStream).Descendants().First(x => x.Name.Namespace == tns);
                string name = op.Name.LocalName;
                body = "<" + name + "Response xmlns=\"http://tempuri.org/\"><" + name + "Result>" + Answer(op) + "</" + name + "Result></" + name + "Response>";
            }
            catch (Exception ex)
            {
                ctx.Response.StatusCode = 500;
                body = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>";
            }
            byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
            ctx.Response.ContentType = "text/xml; charset=utf-8";
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        static string Answer(XElement op)
        {
            Func<string, string> arg = n => (string)op.Element(tns + n) ?? "";
            if (op.Name.LocalName == "_PerformLogin")
            {
                Account user = accounts.FirstOrDefault(a => a.email == arg("email") && a.pwd == arg("pwd"));
                if (user == null)
                {
                    return F("id", 0) + F("msg", "Wrong email or password");
                }
                int rc;
                do
                {
                    rc = rnd.Next(1, int.MaxValue);
                }
                while (sessions.ContainsKey(rc));
                sessions[rc] = user;
                return F("id", user.id) + F("msg", "") + Si(rc, (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            }
            XElement si = op.Element(tns + "si");
            Account me;
            if (si == null || !sessions.TryGetValue((int)si.Element(tns + "rc"), out me))
            {
                throw new Exception("Unknown session");
            }
            switch (op.Name.LocalName)
            {
                case "_GetStats":
                    return F("stxt", me.stxt) + F("slnk", me.slnk) + F("credits", me.credits) + F("views", me.views) + F("clicks", me.clicks);
                case "_ChangePassword":
                    string why = arg("pwdCur") != me.pwd ? "Wrong current password"
                        : arg("pwdNew").Length < 3 ? "Password must have 3 chars or more"
                        : arg("pwdNew") != arg("pwdNew2") ? "New password and confirmation does not match" : "";
                    if (why.Length == 0)
                    {
                        me.pwd = arg("pwdNew");
                    }
                    return F("success", why.Length == 0) + F("newpwd", why.Length == 0 ? me.pwd : "") + F("msg", why);
                case "_ChangeSharedStatus":
                    if (arg("email") != me.email || arg("pwd") != me.pwd)
                    {
                        return F("success", false) + F("newtxt", "") + F("newlnk", "") + F("msg", "Wrong email or password");
                    }
                    me.stxt = arg("stxt");
                    me.slnk = arg("slnk");
                    return F("success", true) + F("newtxt", me.stxt) + F("newlnk", me.slnk) + F("msg", "");
                case "_GetNewStatus":
                    bool rightBehavior = arg("rightBehavior") == "true";
                    Console.WriteLine("_GetNewStatus from " + me.email + " as " + arg("imid") + " in " + arg("imtype") + ", rightBehavior " + rightBehavior);
                    if (rightBehavior)
                    {
                        me.credits++;
                    }
                    List<Account> others = accounts.Where(a => a != me && (a.stxt + a.slnk).Trim().Length > 0).ToList();
                    string sinfo = Si((int)si.Element(tns + "rc"), (int)si.Element(tns + "time"));
                    if (others.Count == 0)
                    {
                        return F("msg", "No shared status to hand out now, try later") + sinfo + F("stxt", "") + F("slnk", "");
                    }
                    Account owner = others[me.next++ % others.Count];
                    owner.views++;
                    return F("msg", "") + sinfo + F("stxt", owner.stxt) + F("slnk", owner.slnk);
            }
            throw new Exception("Unknown operation " + op.Name.LocalName);
        }

        static string Si(int rc, int time)
        {
            return "<si>" + F("rc", rc) + F("time", time) + "</si>";
        }

        /// <summary>
        /// One element of a result; strings are escaped, bools written as XML writes them
        /// </summary>
        static string F(string name, object value)
        {
            string s = value is bool ? ((bool)value ? "true" : "false") : value.ToString();
            return "<" + name + ">" + SecurityElement.Escape(s) + "</" + name + ">";
        }
    }
}
