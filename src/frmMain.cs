/*
 * Runs a tray-resident window that signs a user into a SOAP status-exchange service, shows their
 * statistics and shared status, and regularly fetches a new status from the service to write into
 * the running instant messenger. Sign-in goes through sxSvc asynchronously. On success, statistics
 * are fetched and _SetControls4Login(true) starts tmrOnline, which polls whether the messenger
 * runs and has a user logged in, and starts tmrInside when it does. tmrInside drives the _SXstates
 * cycle: it passes credentials to bkgStatusTaker through the shared taskComData, the worker logs
 * in again and asks for a new status, and completion writes that status to the messenger so later
 * ticks can check it is still set. Outcomes are reported through _SetStatus, which feeds both the
 * status strip and the Log tab list.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using SXapp.SXSOAP;
using Microsoft.Win32;
using System.Net;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Threading;
using System.Security.Cryptography;
using System.Text;

#endregion

namespace SXapp
{
    /// <summary>
    /// Main form
    /// </summary>
    public class frmMain : Form
    {

        #region Variables

        /// <summary>
        /// Used from the UI thread only; the background worker creates its own SXservice instead,
        /// so credentials set there never touch this instance.
        /// </summary>
        SXservice sxSvc;            // interface to actual web service
        /// <summary>
        /// Filled by a successful login and passed to every later stats, password and shared-status
        /// call, so those calls only make sense after sign-in.
        /// </summary>
        _SecInfo sxSvcInfo;         // lastest security object from web service

        /// <summary>
        /// Starts as Idle. tmrInside_Tick moves it to Request_for_Status_in_Progress,
        /// bkgStatusTaker_RunWorkerCompleted moves it to Verify_Status_Set, and verification drops
        /// it back to Idle.
        /// </summary>
        _SXstates sxState;          // state machine

        /// <summary>
        /// Counts consecutive ticks on which the messenger still showed the status that was set.
        /// Four in a row end the verify phase; any mismatch resets it to zero.
        /// </summary>
        byte ub_InsideCounter;  // dirty trick to be sure user gets right behavior

        /// <summary>
        /// Shared between threads. The UI writes email and pwd before RunWorkerAsync, the worker
        /// writes slnk and stxt, and RunWorkerCompleted reads them back on the UI thread.
        /// </summary>
        cTaskComData taskComData;

        /// <summary>
        /// VerifyStatus compares the messenger's current status against this exact string.
        /// </summary>
        string sz_imstatus;         // last status set in the messenger

        /// <summary>
        /// Sent as the last argument of _GetNewStatus. It is reset to true at sign-in and after
        /// four good verifications, and set to false when the messenger status no longer matches.
        /// </summary>
        bool b_RightBehavior;   // whether we should re-set status or only tell what user does

        /// <summary>
        /// Delegates bound to form methods, so the worker thread can marshal them onto the UI
        /// thread through Invoke.
        /// </summary>
        StatusLogger _setStatus;
        GetCVCfromServer _getCVC;

        /// <summary>
        /// Parallel arrays indexed by _Stats: lblStats holds the captions and txtStats holds the
        /// values. Both are built in frmMain_Load.
        /// </summary>
        Label[] lblStats;
        Label[] txtStats;

        /// <summary>
        /// Written only by _SetControls4Login; btnSignIn_Click reads it to choose between signing
        /// in and signing out.
        /// </summary>
        bool bLoggedIn;

        /// <summary>
        /// Created in frmMain_Load, before any timer that uses it can start.
        /// </summary>
        MIF_Base msgrIF;
        /// <summary>
        /// These two flags remember the last observed messenger state, so tmrOnline_Tick logs only
        /// the transitions rather than every poll.
        /// </summary>
        bool b_MsgrRunning;
        bool b_MsgrLoggedIn;

        #endregion

        #region Designer variables

        private IContainer components;
        private TabControl tabs;
        private TabPage tabPage1;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblStatus;
        private NotifyIcon notifyIcon;
        private Label lblEmail;
        private Label label1;
        private TextBox txt_email;
        private TextBox txt_pwd;
        private CheckBox chkShowPassword;
        private GroupBox grpSettings;
        private CheckBox chkRememberPassword;
        private CheckBox chkStartWithWindows;
        private CheckBox chkSignInAutomatically;
        private Button btnSignIn;
        private TabPage tabPage2;
        private TableLayoutPanel tblStats;
        private System.Windows.Forms.Timer tmrOnline;
        private GroupBox grpData;
        private Label lblSSlnk;
        private Label lblSStxt;
        private LinkLabel lnkChgStat;
        private LinkLabel lnkChgPwd;
        private TextBox txtSStxt;
        private TextBox txtSSlnk;
        private ToolStripProgressBar prgBar;
        private ToolTip tlTipPB;
        private TabPage tabPage3;
        private ListView lstLog;
        private ColumnHeader When;
        private ImageList imgsRYG;
        private ColumnHeader What;
        private Label lblBigStatus;
        private System.Windows.Forms.Timer tmrInside;
        private BackgroundWorker bkgStatusTaker;
        private ContextMenuStrip mnuLstLog;
        private ToolStripMenuItem clearLogToolStripMenuItem;

        #endregion

        #region Public interface

        /// <summary>
        /// Construct me
        /// </summary>
        public frmMain()
        {
            // Must run first, because the lines after it and every handler rely on the
            // designer-created controls and timers.
            InitializeComponent();
            // service created
            sxSvc = new SXservice();
            // Lets the SOAP client accept compressed HTTP responses from the service.
            sxSvc.EnableDecompression = true;
            // assign event handlers
            sxSvc._PerformLoginCompleted += new _PerformLoginCompletedEventHandler(sxSvc__PerformLoginCompleted);
            // The completion events of the event-based async calls are raised on the UI thread
            // that started them, so these handlers may touch controls directly.
            sxSvc._ChangeSharedStatusCompleted += new _ChangeSharedStatusCompletedEventHandler(sxSvc__ChangeSharedStatusCompleted);
            sxSvc._ChangePasswordCompleted += new _ChangePasswordCompletedEventHandler(sxSvc__ChangePasswordCompleted);
            sxSvc._GetStatsCompleted += new _GetStatsCompletedEventHandler(sxSvc__GetStatsCompleted);
            // 
            ub_InsideCounter = 0;
            // Idle falls into the default branch of tmrInside_Tick, so the first tick after the
            // timer starts requests a status.
            sxState = _SXstates.Idle;
            taskComData = new cTaskComData();
            _setStatus = new StatusLogger(_SetStatus);
            // When the worker invokes this delegate with a _SecInfo, it starts a stats refresh
            // whose result lands in sxSvc__GetStatsCompleted.
            _getCVC = new GetCVCfromServer(sxSvc._GetStatsAsync);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Initializes the form from the saved settings
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // Messenger adapter; from here on every messenger query in this form goes through
            // msgrIF.
            msgrIF = new MIF_Yahoo9();
            //
            notifyIcon.Icon = new Icon(this.GetType(), "SXapp-small.ico");
            // Both icons are loaded from resources embedded under this form's type namespace.
            Icon = new Icon(this.GetType(), @"SXapp.ico");
            chkShowPassword.Checked = Properties.Settings.Default.b_ShowPassword;
            chkRememberPassword.Checked = Properties.Settings.Default.b_RememberPassword;
            chkStartWithWindows.Checked = Properties.Settings.Default.b_StartWithWindows;
            chkSignInAutomatically.Checked = Properties.Settings.Default.b_SignInAutomatically;
            // Email and password are restored only when remembering was chosen; the stored
            // password is decrypted for the current Windows user.
            if (chkRememberPassword.Checked)
            {
                // Settings values that cannot be decoded or decrypted come back unchanged from
                // _UnprotectPassword.
                txt_pwd.Text = _UnprotectPassword(Properties.Settings.Default.usr_pwd);
                txt_email.Text = Properties.Settings.Default.usr_email;
            }
            // statistics items init
            lblStats = new Label[(int)_Stats.__max];
            txtStats = new Label[(int)_Stats.__max];
            // The loop below builds one caption/value label pair per _Stats member and puts them
            // in column 0 and column 1 of the matching row.
            Font fnt = new System.Drawing.Font(FontFamily.GenericSansSerif, 11.0F, FontStyle.Bold);
            for (int i = 0; i < (int)_Stats.__max; i++)
            {
                lblStats[i] = new Label();                
                txtStats[i] = new Label();
                lblStats[i].TextAlign = ContentAlignment.TopRight;
                txtStats[i].TextAlign = ContentAlignment.TopLeft;
                lblStats[i].Font = fnt;
                txtStats[i].Font = fnt;
                // Values show "0" and stay disabled until sign-in enables them.
                txtStats[i].Text = "0";
                lblStats[i].Top -= 3;
                txtStats[i].Enabled = false;
                tblStats.Controls.Add(lblStats[i], 0, i);
                tblStats.Controls.Add(txtStats[i], 1, i);
            }
            // Only these three captions are set; the value labels are filled by
            // sxSvc__GetStatsCompleted.
            lblStats[(int)_Stats.Credits].Text = "Credits:";
            lblStats[(int)_Stats.Views].Text = "Views:";
            lblStats[(int)_Stats.Clicks].Text = "Clicks:";
            // pb
            tlTipPB.SetToolTip(statusStrip, "Operation in progress");
            // other
            lblBigStatus.Visible = false;
            // Applies the saved masking choice to txt_pwd and saves the setting back.
            _HandleShowPwdCheckBox();
            // Puts the form in the signed-out state and stops both timers before an optional
            // automatic sign-in.
            _SetControls4Login(false);
            if (chkSignInAutomatically.Checked)
            {
                // Runs after the controls are set up, so the login uses the restored email and
                // password.
                _PerformLogin();
            }
        }

        /// <summary>
        /// Dispose notifyIcon
        /// </summary>
        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing the tray icon removes it from the notification area at once rather than
            // leaving it until the mouse passes over it.
            notifyIcon.Dispose();
        }

        /// <summary>
        /// Restore window when user double clicks notifyIcon
        /// </summary>
        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Reverses frmMain_Resize, which hid the window on minimize.
            Show();
            WindowState = FormWindowState.Normal;
            this.Activate();
        }

        /// <summary>
        /// Toggle passwordChar property
        /// </summary>
        private void chkShowPassword_CheckedChanged(object sender, EventArgs e)
        {
            _HandleShowPwdCheckBox();
        }

        /// <summary>
        /// Binary behavior: do the sign-in or do sign-out
        /// </summary>
        private void btnSignIn_Click(object sender, EventArgs e)
        {
            // Signing out only resets the UI and stops the timers; no service call is made.
            if (!bLoggedIn)
            {
                _PerformLogin();
            }
            else
            {
                _SetControls4Login(false);
            }
        }

        /// <summary>
        /// adds/removes the app from user's registry at 'Run at windows start'
        /// </summary>
        private void chkStartWithWindows_CheckedChanged(object sender, EventArgs e)
        {
            // This handler also fires during frmMain_Load when the restored value changes the
            // checkbox, so the Run entry is rewritten at startup.
            Properties.Settings.Default.b_StartWithWindows = chkStartWithWindows.Checked;
            Properties.Settings.Default.Save();
            // Opens the per-user Run key writable; a value there makes Windows start the
            // executable at logon.
            RegistryKey oKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            if (chkStartWithWindows.Checked)
            {
                oKey.SetValue("Status eXchange Application", Application.ExecutablePath, RegistryValueKind.String);
            }
            else
            {
                // Passing false means a missing value is ignored instead of throwing.
                oKey.DeleteValue("Status eXchange Application", false);
            }
            oKey.Close();
        }

        /// <summary>
        /// Sends form to notifyIcon if minimized
        /// </summary>
        private void frmMain_Resize(object sender, EventArgs e)
        {
            // Minimizing hides the window, leaving only the tray icon; notifyIcon_MouseDoubleClick
            // brings it back.
            if (WindowState == FormWindowState.Minimized)
            {
                Hide();
                notifyIcon.ShowBalloonTip(5000, Application.ProductName, "Double click this icon when you need me again", ToolTipIcon.Info);
            }
        }

        #region timerz and worker tasks

        /// <summary>
        /// Verifies the status set in the messenger is correct
        /// </summary>
        private void tmrInside_Tick(object sender, EventArgs e)
        {
            // Stopping first means the next interval counts from the end of this handler. It also
            // undoes the 100 ms first-tick interval set by tmrOnline_Tick.
            tmrInside.Stop();
            tmrInside.Interval = 12000;

            switch (sxState)
            {
                #region verify status set

                // Example: after a status is set, ticks 1 to 3 raise the counter to 3 and stay
                // here; tick 4 reaches 4 and goes Idle; tick 5 requests the next status. That is
                // about 48 seconds at 12000 ms.
                case _SXstates.Verify_Status_Set:
                    if (VerifyStatus())
                    {
                        ub_InsideCounter++;     // if user does only silly things, this ticks forever
                        if (ub_InsideCounter >= 4)
                        {
                            b_RightBehavior = true;
                            sxState = _SXstates.Idle;
                        }
                    }
                    else
                    {
                        // Going to Idle makes the next tick request a new status at once,
                        // reporting false to the server.
                        b_RightBehavior = false;    // this will tell server what has happened
                        ub_InsideCounter = 0;
                        sxState = _SXstates.Idle;
                    }
                    break;

                #endregion

                #region states do not disturb

                // Skipping while the worker runs keeps RunWorkerAsync from being called on a busy
                // BackgroundWorker, which throws InvalidOperationException.
                case _SXstates.Request_for_Status_in_Progress:
                    break;

                #endregion

                #region default the window is clickable

                default:
                    // Text box values are copied here because the worker thread must not read
                    // controls.
                    taskComData.email = txt_email.Text;
                    taskComData.pwd = txt_pwd.Text;
                    bkgStatusTaker.RunWorkerAsync(taskComData);
                    sxState = _SXstates.Request_for_Status_in_Progress;
                    break;

            #endregion
            }

            // tmrInside keeps itself running; only tmrOnline_Tick and _SetControls4Login stop it.
            tmrInside.Start();
        }

        /// <summary>
        /// Verifies user's messenger state to see whether service can be carried out
        /// </summary>
        private void tmrOnline_Tick(object sender, EventArgs e)
        {
            // Runs once a second while signed in (Interval 1000 in the designer). Each block
            // reacts only to a change from the remembered flag.
            tmrOnline.Stop();
            // check for running
            if (!b_MsgrRunning)
            {
                // Not running before and now running: record it and log it.
                if (msgrIF.CheckRunning())
                {
                    b_MsgrRunning = true;
                    _SetStatus("Yahoo Messenger 9 running", _LogStatusType.OK);
                }
            }
            if (b_MsgrRunning)
            {
                // The messenger went away: clear both flags and stop the status cycle until it
                // returns.
                if (!msgrIF.CheckRunning())
                {
                    b_MsgrRunning = false;
                    b_MsgrLoggedIn = false;
                    _SetStatus("Yahoo Messenger 9 not running", _LogStatusType.NOK);
                    tmrInside.Stop();
                }
            }
            // check for logged in
            if (b_MsgrRunning)
            {
                if (!b_MsgrLoggedIn)
                {
                    // A user has just logged in to the messenger: start tmrInside with a 100 ms
                    // interval, so the first status request comes almost at once. tmrInside_Tick
                    // then sets the interval back to 12000 ms.
                    if (msgrIF.IsUserLoggedIn())
                    {
                        b_MsgrLoggedIn = true;
                        _SetStatus(msgrIF.UserID + " is logged in YM9", _LogStatusType.OK);
                        tmrInside.Interval = 100;
                        tmrInside.Start();
                    }
                }
            }
            if (b_MsgrRunning && b_MsgrLoggedIn)
            {
                // The messenger user logged out while the messenger keeps running: stop the status
                // cycle but keep b_MsgrRunning.
                if (!msgrIF.IsUserLoggedIn())
                {
                    b_MsgrLoggedIn = false;
                    _SetStatus("No user logged in in YM9", _LogStatusType.NOK);
                    tmrInside.Stop();
                }
            }
            tmrOnline.Start();
        }

        /// <summary>
        /// Here's the real status taking work done
        /// </summary>
        private void bkgStatusTaker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Same object as the taskComData field, passed as the worker argument. Results written
            // here are what RunWorkerCompleted reads.
            cTaskComData taskComData = e.Argument as cTaskComData;
            SXservice oSXservice = new SXservice();
            try
            {
                // Logs in again with the copied credentials on every cycle, to get a fresh
                // _SecInfo for the request.
                _LoginResult lr = oSXservice._PerformLogin(taskComData.email, taskComData.pwd, Application.ProductVersion);
                oSXservice.PreAuthenticate = true;
                // Credentials are built from the login's rc and the low ten bits of time. Example:
                // rc 7 and time 5000 give 5000 & 1023 = 904, so the user name is Md5Hash("7904")
                // and the password is Md5Hash("9047").
                oSXservice.Credentials = new NetworkCredential(SXutils.Md5Hash(lr.si.rc.ToString() + (lr.si.time & 1023).ToString()), SXutils.Md5Hash((lr.si.time & 1023).ToString() + lr.si.rc.ToString()));
                // Sends the messenger's user ID, type and version, plus whether the previous
                // status stayed set.
                _GetNewStatusResult gnsr = oSXservice._GetNewStatus(lr.si, Application.ProductVersion, msgrIF.UserID, msgrIF.MsgrType + msgrIF.MsgrVersion, b_RightBehavior);
                if (gnsr.msg != null)
                {
                    if (gnsr.msg.Length > 0)
                    {
                        // Runs on the worker thread, so the message box and every status update
                        // are marshalled to the UI thread through Invoke; Invoke blocks until the
                        // UI has handled them.
                        Invoke((MethodInvoker)delegate { MessageBox.Show(gnsr.msg, Application.ProductName + " - server message"); });
                        Invoke(_setStatus, "Message displayed", _LogStatusType.OK);
                    }
                }
                Invoke(_setStatus, "New status got", _LogStatusType.OK);
                // Starts a stats refresh on the UI thread's sxSvc with the security info returned
                // by this request.
                Invoke(_getCVC, gnsr.si);
                taskComData.slnk = gnsr.slnk;
                taskComData.stxt = gnsr.stxt;
            }
            catch (Exception ex)
            {
                // Exceptions that Program.IsCritical flags are rethrown; all others are logged and
                // turned into a failed cycle.
                if (Program.IsCritical(ex))
                {
                    throw;
                }
                Program.LogException(ex.ToString());
                Invoke(_setStatus, "Error getting a status for you :(", _LogStatusType.NOK);
                // With both parts null, RunWorkerCompleted builds " ", which trims to an empty
                // status.
                taskComData.slnk = null;
                taskComData.stxt = null;
            }
            finally
            {
                // The per-cycle service instance is disposed on both success and failure.
                oSXservice.Dispose();
            }
        }

        /// <summary>
        /// Updates messenger status with the status taken
        /// </summary>
        private void bkgStatusTaker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork. Example: stxt "Hello" and slnk "abc" give "Hello
            // abc"; if one part is null or empty, Trim removes the leftover space.
            sz_imstatus = taskComData.stxt + " " + taskComData.slnk;
            sz_imstatus = sz_imstatus.Trim();
            // The exact string set here is kept in sz_imstatus for VerifyStatus to compare
            // against.
            msgrIF.SetStatus(sz_imstatus, false);
            sxState = _SXstates.Verify_Status_Set;
            // Restarts the count of good verifications for the status just set.
            ub_InsideCounter = 0;
        }

        /// <summary>
        /// Reads the messenger's current status and compares it with the last one set, as an exact,
        /// case-sensitive string comparison.
        /// </summary>
        private bool VerifyStatus()
        {
            string sz_CurrStat = "";
            msgrIF.GetStatus(ref sz_CurrStat);
            if (sz_CurrStat != sz_imstatus)
                return false;
            return true;
        }

        #endregion

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            // Wired to the Log list's context menu item; only the visible list is cleared.
            lstLog.Items.Clear();
        }

        private void statusStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the timers, tooltip, image list, context menu and tray icon created
            // with it in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Among the settings, tmrOnline ticks every 1000 ms, tmrInside defaults
        /// to 12000 ms, and bkgStatusTaker's DoWork and RunWorkerCompleted are wired to the
        /// handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabs = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnSignIn = new System.Windows.Forms.Button();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.chkSignInAutomatically = new System.Windows.Forms.CheckBox();
            this.chkRememberPassword = new System.Windows.Forms.CheckBox();
            this.chkStartWithWindows = new System.Windows.Forms.CheckBox();
            this.chkShowPassword = new System.Windows.Forms.CheckBox();
            this.txt_pwd = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txt_email = new System.Windows.Forms.TextBox();
            this.lblEmail = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.grpData = new System.Windows.Forms.GroupBox();
            this.txtSSlnk = new System.Windows.Forms.TextBox();
            this.txtSStxt = new System.Windows.Forms.TextBox();
            this.lnkChgPwd = new System.Windows.Forms.LinkLabel();
            this.lnkChgStat = new System.Windows.Forms.LinkLabel();
            this.lblSSlnk = new System.Windows.Forms.Label();
            this.lblSStxt = new System.Windows.Forms.Label();
            this.tblStats = new System.Windows.Forms.TableLayoutPanel();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.lstLog = new System.Windows.Forms.ListView();
            this.When = new System.Windows.Forms.ColumnHeader();
            this.What = new System.Windows.Forms.ColumnHeader();
            this.mnuLstLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.prgBar = new System.Windows.Forms.ToolStripProgressBar();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.tmrOnline = new System.Windows.Forms.Timer(this.components);
            this.tlTipPB = new System.Windows.Forms.ToolTip(this.components);
            this.imgsRYG = new System.Windows.Forms.ImageList(this.components);
            this.lblBigStatus = new System.Windows.Forms.Label();
            this.tmrInside = new System.Windows.Forms.Timer(this.components);
            this.bkgStatusTaker = new System.ComponentModel.BackgroundWorker();
            this.tabs.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpSettings.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.grpData.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.mnuLstLog.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabs
            // 
            this.tabs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabs.Controls.Add(this.tabPage1);
            this.tabs.Controls.Add(this.tabPage2);
            this.tabs.Controls.Add(this.tabPage3);
            this.tabs.Location = new System.Drawing.Point(2, 2);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(256, 204);
            this.tabs.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnSignIn);
            this.tabPage1.Controls.Add(this.grpSettings);
            this.tabPage1.Controls.Add(this.chkShowPassword);
            this.tabPage1.Controls.Add(this.txt_pwd);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.txt_email);
            this.tabPage1.Controls.Add(this.lblEmail);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(248, 178);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Login";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnSignIn
            // 
            this.btnSignIn.Location = new System.Drawing.Point(183, 62);
            this.btnSignIn.Name = "btnSignIn";
            this.btnSignIn.Size = new System.Drawing.Size(57, 21);
            this.btnSignIn.TabIndex = 6;
            this.btnSignIn.Text = "Sign &In";
            this.btnSignIn.UseVisualStyleBackColor = true;
            this.btnSignIn.Click += new System.EventHandler(this.btnSignIn_Click);
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.chkSignInAutomatically);
            this.grpSettings.Controls.Add(this.chkRememberPassword);
            this.grpSettings.Controls.Add(this.chkStartWithWindows);
            this.grpSettings.Location = new System.Drawing.Point(5, 90);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Size = new System.Drawing.Size(239, 79);
            this.grpSettings.TabIndex = 5;
            this.grpSettings.TabStop = false;
            // 
            // chkSignInAutomatically
            // 
            this.chkSignInAutomatically.AutoSize = true;
            this.chkSignInAutomatically.Location = new System.Drawing.Point(43, 54);
            this.chkSignInAutomatically.Name = "chkSignInAutomatically";
            this.chkSignInAutomatically.Size = new System.Drawing.Size(122, 17);
            this.chkSignInAutomatically.TabIndex = 10;
            this.chkSignInAutomatically.Text = "Sign in &automatically";
            this.chkSignInAutomatically.UseVisualStyleBackColor = true;
            // 
            // chkRememberPassword
            // 
            this.chkRememberPassword.AutoSize = true;
            this.chkRememberPassword.Location = new System.Drawing.Point(43, 31);
            this.chkRememberPassword.Name = "chkRememberPassword";
            this.chkRememberPassword.Size = new System.Drawing.Size(161, 17);
            this.chkRememberPassword.TabIndex = 9;
            this.chkRememberPassword.Text = "&Remember email && password";
            this.chkRememberPassword.UseVisualStyleBackColor = true;
            // 
            // chkStartWithWindows
            // 
            this.chkStartWithWindows.AutoSize = true;
            this.chkStartWithWindows.Location = new System.Drawing.Point(43, 8);
            this.chkStartWithWindows.Name = "chkStartWithWindows";
            this.chkStartWithWindows.Size = new System.Drawing.Size(117, 17);
            this.chkStartWithWindows.TabIndex = 8;
            this.chkStartWithWindows.Text = "Start with &Windows";
            this.chkStartWithWindows.UseVisualStyleBackColor = true;
            this.chkStartWithWindows.CheckedChanged += new System.EventHandler(this.chkStartWithWindows_CheckedChanged);
            // 
            // chkShowPassword
            // 
            this.chkShowPassword.AutoSize = true;
            this.chkShowPassword.Location = new System.Drawing.Point(76, 62);
            this.chkShowPassword.Name = "chkShowPassword";
            this.chkShowPassword.Size = new System.Drawing.Size(101, 17);
            this.chkShowPassword.TabIndex = 4;
            this.chkShowPassword.Text = "&Show password";
            this.chkShowPassword.UseVisualStyleBackColor = true;
            this.chkShowPassword.CheckedChanged += new System.EventHandler(this.chkShowPassword_CheckedChanged);
            // 
            // txt_pwd
            // 
            this.txt_pwd.Location = new System.Drawing.Point(76, 36);
            this.txt_pwd.Name = "txt_pwd";
            this.txt_pwd.Size = new System.Drawing.Size(164, 20);
            this.txt_pwd.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 28);
            this.label1.TabIndex = 2;
            this.label1.Text = "&password:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txt_email
            // 
            this.txt_email.Location = new System.Drawing.Point(76, 6);
            this.txt_email.Name = "txt_email";
            this.txt_email.Size = new System.Drawing.Size(164, 20);
            this.txt_email.TabIndex = 1;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(6, 3);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(64, 28);
            this.lblEmail.TabIndex = 0;
            this.lblEmail.Text = "&email:";
            this.lblEmail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.grpData);
            this.tabPage2.Controls.Add(this.tblStats);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(248, 178);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Status";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // grpData
            // 
            this.grpData.Controls.Add(this.txtSSlnk);
            this.grpData.Controls.Add(this.txtSStxt);
            this.grpData.Controls.Add(this.lnkChgPwd);
            this.grpData.Controls.Add(this.lnkChgStat);
            this.grpData.Controls.Add(this.lblSSlnk);
            this.grpData.Controls.Add(this.lblSStxt);
            this.grpData.Location = new System.Drawing.Point(3, 72);
            this.grpData.Name = "grpData";
            this.grpData.Size = new System.Drawing.Size(238, 98);
            this.grpData.TabIndex = 1;
            this.grpData.TabStop = false;
            this.grpData.Text = "Your data";
            // 
            // txtSSlnk
            // 
            this.txtSSlnk.Location = new System.Drawing.Point(43, 39);
            this.txtSSlnk.Name = "txtSSlnk";
            this.txtSSlnk.ReadOnly = true;
            this.txtSSlnk.Size = new System.Drawing.Size(189, 20);
            this.txtSSlnk.TabIndex = 5;
            // 
            // txtSStxt
            // 
            this.txtSStxt.Location = new System.Drawing.Point(43, 13);
            this.txtSStxt.Name = "txtSStxt";
            this.txtSStxt.ReadOnly = true;
            this.txtSStxt.Size = new System.Drawing.Size(189, 20);
            this.txtSStxt.TabIndex = 2;
            // 
            // lnkChgPwd
            // 
            this.lnkChgPwd.AutoSize = true;
            this.lnkChgPwd.Location = new System.Drawing.Point(141, 82);
            this.lnkChgPwd.Name = "lnkChgPwd";
            this.lnkChgPwd.Size = new System.Drawing.Size(91, 13);
            this.lnkChgPwd.TabIndex = 4;
            this.lnkChgPwd.TabStop = true;
            this.lnkChgPwd.Text = "change password";
            this.lnkChgPwd.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkChgPwd_LinkClicked);
            // 
            // lnkChgStat
            // 
            this.lnkChgStat.AutoSize = true;
            this.lnkChgStat.Location = new System.Drawing.Point(123, 69);
            this.lnkChgStat.Name = "lnkChgStat";
            this.lnkChgStat.Size = new System.Drawing.Size(109, 13);
            this.lnkChgStat.TabIndex = 3;
            this.lnkChgStat.TabStop = true;
            this.lnkChgStat.Text = "change shared status";
            this.lnkChgStat.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkChgStat_LinkClicked);
            // 
            // lblSSlnk
            // 
            this.lblSSlnk.AutoSize = true;
            this.lblSSlnk.Location = new System.Drawing.Point(7, 42);
            this.lblSSlnk.Name = "lblSSlnk";
            this.lblSSlnk.Size = new System.Drawing.Size(30, 13);
            this.lblSSlnk.TabIndex = 1;
            this.lblSSlnk.Text = "Link:";
            this.lblSSlnk.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSStxt
            // 
            this.lblSStxt.AutoSize = true;
            this.lblSStxt.Location = new System.Drawing.Point(6, 16);
            this.lblSStxt.Name = "lblSStxt";
            this.lblSStxt.Size = new System.Drawing.Size(31, 13);
            this.lblSStxt.TabIndex = 0;
            this.lblSStxt.Text = "Text:";
            this.lblSStxt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tblStats
            // 
            this.tblStats.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tblStats.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
            this.tblStats.ColumnCount = 2;
            this.tblStats.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40.50633F));
            this.tblStats.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 59.49367F));
            this.tblStats.Location = new System.Drawing.Point(3, 6);
            this.tblStats.Margin = new System.Windows.Forms.Padding(1);
            this.tblStats.Name = "tblStats";
            this.tblStats.RowCount = 3;
            this.tblStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblStats.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tblStats.Size = new System.Drawing.Size(238, 60);
            this.tblStats.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.lstLog);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Size = new System.Drawing.Size(248, 178);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Log";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // lstLog
            // 
            this.lstLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lstLog.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.When,
            this.What});
            this.lstLog.ContextMenuStrip = this.mnuLstLog;
            this.lstLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLog.Location = new System.Drawing.Point(0, 0);
            this.lstLog.Name = "lstLog";
            this.lstLog.Size = new System.Drawing.Size(248, 178);
            this.lstLog.TabIndex = 0;
            this.lstLog.UseCompatibleStateImageBehavior = false;
            this.lstLog.View = System.Windows.Forms.View.Details;
            // 
            // When
            // 
            this.When.Text = "When";
            // 
            // What
            // 
            this.What.Text = "What";
            this.What.Width = 180;
            // 
            // mnuLstLog
            // 
            this.mnuLstLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearLogToolStripMenuItem});
            this.mnuLstLog.Name = "mnuLstLog";
            this.mnuLstLog.Size = new System.Drawing.Size(120, 26);
            // 
            // clearLogToolStripMenuItem
            // 
            this.clearLogToolStripMenuItem.Name = "clearLogToolStripMenuItem";
            this.clearLogToolStripMenuItem.Size = new System.Drawing.Size(119, 22);
            this.clearLogToolStripMenuItem.Text = "&Clear Log";
            this.clearLogToolStripMenuItem.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.prgBar});
            this.statusStrip.Location = new System.Drawing.Point(0, 209);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(260, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip1";
            this.statusStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.statusStrip_ItemClicked);
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(37, 17);
            this.lblStatus.Text = "SXapp";
            // 
            // prgBar
            // 
            this.prgBar.AutoSize = false;
            this.prgBar.Name = "prgBar";
            this.prgBar.Size = new System.Drawing.Size(100, 16);
            this.prgBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.prgBar.Visible = false;
            // 
            // notifyIcon
            // 
            this.notifyIcon.Text = "Status eXchange Application";
            this.notifyIcon.Visible = true;
            this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
            // 
            // tmrOnline
            // 
            this.tmrOnline.Interval = 1000;
            this.tmrOnline.Tag = "User logged in SX system";
            this.tmrOnline.Tick += new System.EventHandler(this.tmrOnline_Tick);
            // 
            // tlTipPB
            // 
            this.tlTipPB.AutoPopDelay = 5000;
            this.tlTipPB.InitialDelay = 100;
            this.tlTipPB.ReshowDelay = 100;
            this.tlTipPB.ShowAlways = true;
            // 
            // imgsRYG
            // 
            this.imgsRYG.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgsRYG.ImageSize = new System.Drawing.Size(16, 16);
            this.imgsRYG.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lblBigStatus
            // 
            this.lblBigStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblBigStatus.AutoSize = true;
            this.lblBigStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 238);
            this.lblBigStatus.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lblBigStatus.Location = new System.Drawing.Point(64, 82);
            this.lblBigStatus.Name = "lblBigStatus";
            this.lblBigStatus.Size = new System.Drawing.Size(118, 24);
            this.lblBigStatus.TabIndex = 4;
            this.lblBigStatus.Text = "lblBigStatus";
            this.lblBigStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBigStatus.UseWaitCursor = true;
            // 
            // tmrInside
            // 
            this.tmrInside.Interval = 12000;
            this.tmrInside.Tag = "User logged in SX and in Messenger";
            this.tmrInside.Tick += new System.EventHandler(this.tmrInside_Tick);
            // 
            // bkgStatusTaker
            // 
            this.bkgStatusTaker.WorkerSupportsCancellation = true;
            this.bkgStatusTaker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkgStatusTaker_DoWork);
            this.bkgStatusTaker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkgStatusTaker_RunWorkerCompleted);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 231);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.tabs);
            this.Controls.Add(this.lblBigStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Status eXchanger";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Resize += new System.EventHandler(this.frmMain_Resize);
            this.tabs.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.grpData.ResumeLayout(false);
            this.grpData.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.mnuLstLog.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Non-auto methods

        /// <summary>
        /// Starts the login function
        /// </summary>
        private void _PerformLogin()
        {
            msgrIF.CheckRunning();

            // Progress status shows the centred big label and hides the tabs until an OK or NOK
            // status follows.
            _SetStatus("Signing in. Please wait...", _LogStatusType.Progress);
            prgBar.Visible = true;
            tabs.Visible = false;
            // The result arrives in sxSvc__PerformLoginCompleted; the form stays responsive
            // meanwhile.
            sxSvc._PerformLoginAsync(txt_email.Text, txt_pwd.Text, Application.ProductVersion);
        }

        /// <summary>
        /// Print a little note if things did not work
        /// </summary>
        private void sxSvc__PerformLoginCompleted(object sender, _PerformLoginCompletedEventArgs e)
        {
            // Error and cancel paths return early, leaving the form signed out.
            tabs.Visible = true;
            prgBar.Visible = false;
            if (e.Error != null)
            {
                string s = "ERROR while logging in:" + Environment.NewLine + e.Error.Message;
                _setStatus.Invoke(s, _LogStatusType.NOK);
                MessageBox.Show(s, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (e.Cancelled)
            {
                string s = "Logging in operation cancelled";
                _setStatus.Invoke(s, _LogStatusType.NOK);
                MessageBox.Show(s, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            _LoginResult lr = e.Result;
            // An empty string resets the status strip to the product name and version without
            // adding a log entry.
            _SetStatus("", _LogStatusType.OK);
            if (lr.msg.Length > 0)
            {
                MessageBox.Show(lr.msg, Application.ProductName + " message from server:");
            }
            // A positive id is the success condition; otherwise only a server message, if any, is
            // shown and the form stays signed out.
            if (lr.id > 0)
            {
                _SetStatus("We are online!", _LogStatusType.OK);

                sxSvcInfo = lr.si;
                // Settings are saved only after a successful login. The email and protected
                // password are stored only when remembering is checked; an earlier stored pair is
                // left as it was when it is not.
                Properties.Settings.Default.b_RememberPassword = chkRememberPassword.Checked;
                if (chkRememberPassword.Checked)
                {
                    Properties.Settings.Default.usr_email = txt_email.Text;
                    Properties.Settings.Default.usr_pwd = _ProtectPassword(txt_pwd.Text);
                }
                Properties.Settings.Default.b_SignInAutomatically = chkSignInAutomatically.Checked;
                Properties.Settings.Default.Save();
                // Starts tmrOnline, which begins the messenger polling and, from there, the status
                // cycle.
                _SetControls4Login(true);
                _SetStatus("Getting your current status...", _LogStatusType.Progress);
                prgBar.Visible = true;
                tabs.Visible = false;
                // The statistics result is handled in sxSvc__GetStatsCompleted.
                sxSvc._GetStatsAsync(sxSvcInfo);
            }
        }

        /// <summary>
        /// Changes password
        /// </summary>
        private void lnkChgPwd_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Only left clicks open the dialog.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            frmChgPwd cp = new frmChgPwd();
            DialogResult dr = cp.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                prgBar.Visible = true;
                _SetStatus("Changing password...", _LogStatusType.Progress);
                // Sends the dialog's current, new and confirmation passwords together with the
                // security info from login.
                sxSvc._ChangePasswordAsync(txt_email.Text, cp._PwdCur, cp.NewPassword, cp.ConfirmPassword, sxSvcInfo);
            }
            // The dialog is disposed whether or not it was confirmed.
            cp.Dispose();
        }

        /// <summary>
        /// Re-set password to settings on OK
        /// </summary>
        private void sxSvc__ChangePasswordCompleted(object sender, _ChangePasswordCompletedEventArgs e)
        {
            prgBar.Visible = false;
            if (e.Error != null)
            {
                MessageBox.Show("ERROR while changing password:" + Environment.NewLine + e.Error.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _SetStatus("ERROR while changing password:" + Environment.NewLine + e.Error.Message, _LogStatusType.NOK);
                return;
            }
            if (e.Cancelled)
            {
                _SetStatus("Changing password operation cancelled", _LogStatusType.NOK);
                return;
            }
            // so far so good...
            _ChangePasswordResult cp = e.Result;
            // On success, the new password replaces the text box value and, when remembering is
            // on, the stored encrypted copy.
            if (cp.success)
            {
                _SetStatus("Password changed OK", _LogStatusType.OK);
                txt_pwd.Text = cp.newpwd;
                if (Properties.Settings.Default.b_RememberPassword)
                {
                    Properties.Settings.Default.usr_pwd = _ProtectPassword(cp.newpwd);
                    Properties.Settings.Default.Save();
                }
            }
            // A server message is shown as a warning even when the change succeeded.
            if (cp.msg.Length > 0)
            {
                _SetStatus(cp.msg, _LogStatusType.NOK);
                MessageBox.Show(cp.msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Changes shared status
        /// </summary>
        private void lnkChgStat_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            frmChgSS cs = new frmChgSS();
            // The dialog opens prefilled with the current shared status text and link.
            cs._SStxt = txtSStxt.Text;
            cs._SSlnk = txtSSlnk.Text;
            DialogResult dr = cs.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                prgBar.Visible = true;
                _SetStatus("Changing status...", _LogStatusType.Progress);
                // The email and password from the text boxes go along with the security info from
                // login.
                sxSvc._ChangeSharedStatusAsync(txt_email.Text, txt_pwd.Text, cs._SStxt, cs._SSlnk, sxSvcInfo);
            }
            cs.Dispose();
        }

        /// <summary>
        /// changes shared status
        /// </summary>
        private void sxSvc__ChangeSharedStatusCompleted(object sender, _ChangeSharedStatusCompletedEventArgs e)
        {
            prgBar.Visible = false;
            if (e.Error != null)
            {
                MessageBox.Show("ERROR while changing shared status:" + Environment.NewLine + e.Error.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _SetStatus("ERROR while changing shared status:" + Environment.NewLine + e.Error.Message, _LogStatusType.NOK);
                return;
            }
            if (e.Cancelled)
            {
                _SetStatus("Changing shared status operation cancelled", _LogStatusType.NOK);
                return;
            }
            // so far, so good...
            _ChangeSharedStatusResult ss = e.Result;
            // The text boxes change only on success, to the values the server returned.
            if (ss.success)
            {
                _SetStatus("Shared status changed OK", _LogStatusType.OK);
                txtSStxt.Text = ss.newtxt;
                txtSSlnk.Text = ss.newlnk;
            }
            if (ss.msg.Length > 0)
            {
                _SetStatus(ss.msg, _LogStatusType.NOK);
                MessageBox.Show(ss.msg, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Get the administrative contents on screen
        /// </summary>
        private void sxSvc__GetStatsCompleted(object sender, _GetStatsCompletedEventArgs e)
        {
            // Also reached through the worker's _getCVC invoke, so the stats shown are refreshed
            // after each new status as well as after login.
            tabs.Visible = true;
            prgBar.Visible = false;
            if (e.Error != null)
            {
                _SetStatus("ERROR while getting your statistics" + Environment.NewLine + e.Error.Message, _LogStatusType.NOK);
                return;
            }
            if (e.Cancelled)
            {
                _SetStatus("Getting statistics was cancelled", _LogStatusType.NOK);
                return;
            }
            // all right, go
            _StatInfo stats = e.Result;
            _SetStatus("Statistics got from server", _LogStatusType.OK);
            txtSStxt.Text = stats.stxt;
            txtSSlnk.Text = stats.slnk;
            // The _Stats members index the same labels that frmMain_Load captioned.
            txtStats[(int)_Stats.Credits].Text = stats.credits.ToString();
            txtStats[(int)_Stats.Views].Text = stats.views.ToString();
            txtStats[(int)_Stats.Clicks].Text = stats.clicks.ToString();
        }

        /// <summary>
        /// Sets user interface controls for login / logout
        /// </summary>
        private void _SetControls4Login(bool LoggedIn)
        {
            // The single place that flips bLoggedIn.
            bLoggedIn = LoggedIn;
            if (LoggedIn)
            {
                btnSignIn.Text = "Sign &Out";
                txt_email.Enabled = false;
                txt_pwd.Enabled = false;
                chkShowPassword.Enabled = false;
                grpSettings.Enabled = false;
                for (int i = 0; i < (int)_Stats.__max; i++)
                {
                    txtStats[i].Enabled = true;
                }
                txtSStxt.Enabled = true;
                txtSSlnk.Enabled = true;
                lnkChgPwd.Enabled = true;
                lnkChgStat.Enabled = true;
                // Selects the Status tab by the page's control name.
                tabs.SelectTab("tabPage2");
                tmrOnline.Start();
                // A fresh session starts by reporting good behavior.
                b_RightBehavior = true;
            }
            else
            {
                btnSignIn.Text = "Sign &In";
                txt_email.Enabled = true;
                txt_pwd.Enabled = true;
                chkShowPassword.Enabled = true;
                grpSettings.Enabled = true;
                // Stopping both timers ends messenger polling and the status cycle.
                tmrOnline.Stop();
                tmrInside.Stop();
                for (int i = 0; i < (int)_Stats.__max; i++)
                {
                    txtStats[i].Enabled = false;
                }
                txtSStxt.Enabled = false;
                txtSSlnk.Enabled = false;
                lnkChgPwd.Enabled = false;
                lnkChgStat.Enabled = false;
                _SetStatus("We are offline", _LogStatusType.NOK);
                b_MsgrRunning = true;
                b_MsgrLoggedIn = false;
            }
        }

        /// <summary>
        /// Toggles the password masking according to ShowPassword setting
        /// </summary>
        private void _HandleShowPwdCheckBox()
        {
            if (chkShowPassword.Checked)
            {
                // '\0' turns masking off; otherwise the dot character hides each typed character.
                txt_pwd.PasswordChar = '\0';
                Properties.Settings.Default.b_ShowPassword = true;
            }
            else
            {
                txt_pwd.PasswordChar = '●';
                Properties.Settings.Default.b_ShowPassword = false;
            }
            // Saved on every toggle, and also once at load.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Appends a line to status log
        /// </summary>
        public void _SetStatus(string s, _LogStatusType t)
        {
            // Non-empty text is logged. Example: "ERROR while logging in:" + NewLine + "Timeout"
            // shows only "ERROR while logging in:" in the strip, while the tooltip and log entry
            // keep the full text.
            if (s.Length > 0)
            {
                // The test is > 0, so a string that starts with a newline is shown whole.
                if (s.IndexOf(Environment.NewLine) > 0)
                {
                    lblStatus.Text = s.Substring(0, s.IndexOf(Environment.NewLine));
                }
                else
                {
                    lblStatus.Text = s;
                }
                tlTipPB.SetToolTip(statusStrip, s);
                ListViewItem lvi = new ListViewItem(DateTime.Now.ToString("HH:mm:ss"));
                lvi.SubItems.Add(s);
                // The type sets the log colours and decides whether the big centred label covers
                // the tabs (Progress) or the tabs show again (OK and NOK).
                if (t == _LogStatusType.Progress)
                {
                    lvi.BackColor = Color.LightYellow;
                    lvi.ForeColor = Color.Black;
                    lblBigStatus.Text = s;
                    // Centres the label in the client area using its current size after the new
                    // text.
                    lblBigStatus.Top = (this.ClientRectangle.Height - lblBigStatus.Height) / 2;
                    lblBigStatus.Left = (this.ClientRectangle.Width - lblBigStatus.Width) / 2;
                    lblBigStatus.Visible = true;
                    tabs.Visible = false;
                }
                else if (t == _LogStatusType.OK)
                {
                    lvi.BackColor = Color.LightGreen;
                    lvi.ForeColor = Color.Black;
                    lblBigStatus.Visible = false;
                    tabs.Visible = true;
                }
                else
                {
                    lvi.BackColor = Color.DarkRed;
                    lvi.ForeColor = Color.White;
                    lblBigStatus.Visible = false;
                    tabs.Visible = true;
                }
                lvi.Checked = true;
                lvi.Focused = true;
                lvi.ToolTipText = s;
                lvi.Tag = s;
                lvi.UseItemStyleForSubItems = true;
                lstLog.Items.Add(lvi);
                // Widens the message column to fit the longest entry, then scrolls to the newest
                // one.
                lstLog.AutoResizeColumn(1, ColumnHeaderAutoResizeStyle.ColumnContent);
                lstLog.Items[lstLog.Items.Count - 1].EnsureVisible();
            }
            else
            {
                // An empty string resets the strip to the product name and version and adds no log
                // entry.
                lblStatus.Text = Application.ProductName + " " + Application.ProductVersion;
                tlTipPB.SetToolTip(statusStrip, lblStatus.Text);
            }
        }

        /// <summary>
        /// Deletes the last entries from the log
        /// </summary>
        public void _ClearStatus(int HowMany)
        {
            // Removes entries from the end. HowMany must not exceed the number of entries, because
            // RemoveAt(-1) throws once the list is empty.
            for (int i = 0; i < HowMany; i++)
            {
                lstLog.Items.RemoveAt(lstLog.Items.Count - 1);
            }
        }

        /// <summary>
        /// Encrypts the password for the current Windows user before it goes to settings
        /// </summary>
        private static string _ProtectPassword(string pwd)
        {
            // Null and empty values pass through unchanged.
            if (string.IsNullOrEmpty(pwd))
            {
                return pwd;
            }
            // Encrypts with the Windows data protection API in CurrentUser scope, so only the same
            // Windows user can decrypt it. The bytes are stored as Base64 text.
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(pwd), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Decrypts the password read from settings; older plain values are returned as they are
        /// </summary>
        private static string _UnprotectPassword(string stored)
        {
            // Reverses _ProtectPassword: Base64 decode, then decrypt for the current user, then
            // UTF-8 decode.
            if (string.IsNullOrEmpty(stored))
            {
                return stored;
            }
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                // Text that is not Base64 is returned as stored.
                return stored;
            }
            catch (CryptographicException)
            {
                // Data that cannot be decrypted for this user is also returned as stored.
                return stored;
            }
        }

        /// <summary>
        /// Sets the form's sxSvc to send pre-authenticated credentials derived from sxSvcInfo, the
        /// same way bkgStatusTaker_DoWork builds them. It requires a prior successful login.
        /// </summary>
        private void TriggerGetNewStatus()
        {            
            sxSvc.PreAuthenticate = true;
            sxSvc.Credentials = new NetworkCredential(SXutils.Md5Hash(sxSvcInfo.rc.ToString() + (sxSvcInfo.time & 1023).ToString()), SXutils.Md5Hash((sxSvcInfo.time & 1023).ToString() + sxSvcInfo.rc.ToString()));
        }

        #endregion

    }
}
