using SXapp.SXSOAP;

namespace SXapp
{
    /// <summary>
    /// States of the status exchange machine
    /// </summary>
    public enum _SXstates
    {
        Idle,
        Request_for_Status_in_Progress,
        Verify_Status_Set
    }

    /// <summary>
    /// Kind of a status log line: it gives the line its colour
    /// </summary>
    public enum _LogStatusType
    {
        OK,
        NOK,
        Progress
    }

    /// <summary>
    /// Rows of the statistics table
    /// </summary>
    public enum _Stats
    {
        Credits,
        Views,
        Clicks,
        __max
    }

    /// <summary>
    /// Appends a line to the status log from any thread
    /// </summary>
    public delegate void StatusLogger(string s, _LogStatusType t);

    /// <summary>
    /// Asks the server for credits, views and clicks
    /// </summary>
    public delegate void GetCVCfromServer(_SecInfo si);

    /// <summary>
    /// The sign-in handed from the form to the worker task, and the status handed back
    /// </summary>
    public class cTaskComData
    {
        public string email;
        public string pwd;
        public string stxt;
        public string slnk;
    }
}
