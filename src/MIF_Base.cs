namespace SXapp
{
    /// <summary>
    /// What the status exchange needs of an instant messenger
    /// </summary>
    public abstract class MIF_Base
    {
        /// <summary>
        /// Id of the user logged in the messenger, as IsUserLoggedIn found it
        /// </summary>
        public string UserID { get; protected set; }

        /// <summary>
        /// Messenger kind, such as "YM"
        /// </summary>
        public abstract string MsgrType { get; }

        /// <summary>
        /// Messenger version, such as "9"
        /// </summary>
        public abstract string MsgrVersion { get; }

        /// <summary>
        /// True while the messenger program runs
        /// </summary>
        public abstract bool CheckRunning();

        /// <summary>
        /// True while a user is logged in the messenger; sets UserID
        /// </summary>
        public abstract bool IsUserLoggedIn();

        /// <summary>
        /// Sets the user's status message in the messenger
        /// </summary>
        public abstract void SetStatus(string text, bool busy);

        /// <summary>
        /// Reads the user's status message from the messenger
        /// </summary>
        public abstract void GetStatus(ref string text);
    }
}
