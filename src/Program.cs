/*
 * Starts the Windows Forms application on frmMain and sends unhandled UI-thread exceptions to one
 * handler. The handler rethrows exceptions of a fixed set of runtime failure types. It logs every
 * other exception to a file beside the executable: a timestamp, then the exception text passed
 * through SXutils.base64Encode. After writing, it shows a warning that names that file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;

namespace SXapp
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Subscribing before Application.Run means exceptions thrown on the UI thread during
            // the message loop reach this handler instead of the default error dialog.
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            Application.Run(new frmMain());
        }

        /// <summary>
        /// Uses `is`, so subclasses of the seven listed types also count as critical; everything
        /// else is treated as recoverable and logged.
        /// </summary>
        public static bool IsCritical(Exception ex)
        {
            if (ex is System.OutOfMemoryException) return true;
            if (ex is System.AppDomainUnloadedException) return true;
            if (ex is System.BadImageFormatException) return true;
            if (ex is System.CannotUnloadAppDomainException) return true;
            if (ex is System.ExecutionEngineException) return true;
            if (ex is System.InvalidProgramException) return true;
            if (ex is System.Threading.ThreadAbortException) return true;
            return false;
        }
        public static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Critical exceptions are rethrown so they leave the handler instead of being logged
            // and ignored.
            if (IsCritical(e.Exception)) { throw e.Exception; }
            // Log unhandled exceptions
            LogException(e.Exception.ToString());
        }
        public static void LogException(string sz_exc)
        {
            string szFileErr = Application.StartupPath + Path.DirectorySeparatorChar + "SXexceptions.txt";
            // Passing true appends to the file, or creates it if it is absent. If the file cannot
            // be opened, the exception propagates out of the handler.
            StreamWriter err = new StreamWriter(szFileErr, true);
            err.WriteLine(DateTime.Now.ToString());
            err.WriteLine(SXutils.base64Encode(sz_exc));
            err.Close();
            System.Windows.Forms.MessageBox.Show("Error occured and information stored at\n" +
                szFileErr 
                + "\nPlease send this file to support@vendor.example \n Thank you and sorry for inconvenience!", Application.ProductName,
                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
 
    }
}
