/*
 * A SOAP 1.1 client for the SX web service, built on SoapHttpClientProtocol. Each synchronous
 * method passes its operation name and arguments to Invoke and casts element 0 of the returned
 * array to the result class. Each Async method calls InvokeAsync with a callback that wraps the
 * InvokeCompletedEventArgs in a typed SXCompletedEventArgs subclass and raises the matching
 * Completed event. The result classes are plain public fields, mapped to XML elements in the
 * tempuri.org namespace that the binding also uses. _GetNewStatus has only the blocking form.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace SXapp.SXSOAP
{
    /// <summary>
    /// Client of the SX web service (SOAP 1.1, document/literal); its address is the setting SXapp_SXSOAP_SXservice
    /// </summary>
    [WebServiceBinding(Name = "SXserviceSoap", Namespace = "http://tempuri.org/")]
    public class SXservice : SoapHttpClientProtocol
    {
        /// <summary>
        /// The address is read from settings only here, so a later change of the setting affects
        /// only instances created after it; an existing instance can be redirected by assigning
        /// Url.
        /// </summary>
        public SXservice()
        {
            this.Url = global::SXapp.Properties.Settings.Default.SXapp_SXSOAP_SXservice;
        }

        /// <summary>
        /// Each event is raised only from the callback of its matching Async call, and with no
        /// handler attached that call's result is dropped. InvokeAsync posts completion through the
        /// synchronization context captured when the call starts, so a call started on a forms
        /// thread gets its handler run on that thread.
        /// </summary>
        public event _PerformLoginCompletedEventHandler _PerformLoginCompleted;
        public event _GetStatsCompletedEventHandler _GetStatsCompleted;
        public event _ChangePasswordCompletedEventHandler _ChangePasswordCompleted;
        public event _ChangeSharedStatusCompletedEventHandler _ChangeSharedStatusCompleted;

        /// <summary>
        /// The attribute gives the SOAPAction header. Invoke serialises the arguments by this
        /// method's parameter names and order, and a SOAP fault or a transport failure comes back
        /// as an exception instead of a result.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/_PerformLogin")]
        public _LoginResult _PerformLogin(string email, string pwd, string version)
        {
            return (_LoginResult)this.Invoke("_PerformLogin", new object[] { email, pwd, version })[0];
        }

        /// <summary>
        /// Returns at once; the answer or the failure arrives only through _PerformLoginCompleted,
        /// which must be subscribed before the call.
        /// </summary>
        public void _PerformLoginAsync(string email, string pwd, string version)
        {
            this.InvokeAsync("_PerformLogin", new object[] { email, pwd, version }, delegate(object arg)
            {
                if (_PerformLoginCompleted != null)
                {
                    // The callback is a SendOrPostCallback, so its argument arrives as object and
                    // must be cast back to InvokeCompletedEventArgs before it is wrapped.
                    _PerformLoginCompleted(this, new _PerformLoginCompletedEventArgs((InvokeCompletedEventArgs)arg));
                }
            });
        }

        /// <summary>
        /// The same pattern as _PerformLogin: element 0 of the results array is the whole answer.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/_GetStats")]
        public _StatInfo _GetStats(_SecInfo si)
        {
            return (_StatInfo)this.Invoke("_GetStats", new object[] { si })[0];
        }

        public void _GetStatsAsync(_SecInfo si)
        {
            this.InvokeAsync("_GetStats", new object[] { si }, delegate(object arg)
            {
                if (_GetStatsCompleted != null)
                {
                    _GetStatsCompleted(this, new _GetStatsCompletedEventArgs((InvokeCompletedEventArgs)arg));
                }
            });
        }

        /// <summary>
        /// Both new-password fields are sent as given; nothing on this side compares them.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/_ChangePassword")]
        public _ChangePasswordResult _ChangePassword(string email, string pwdCur, string pwdNew, string pwdNew2, _SecInfo si)
        {
            return (_ChangePasswordResult)this.Invoke("_ChangePassword", new object[] { email, pwdCur, pwdNew, pwdNew2, si })[0];
        }

        public void _ChangePasswordAsync(string email, string pwdCur, string pwdNew, string pwdNew2, _SecInfo si)
        {
            this.InvokeAsync("_ChangePassword", new object[] { email, pwdCur, pwdNew, pwdNew2, si }, delegate(object arg)
            {
                if (_ChangePasswordCompleted != null)
                {
                    _ChangePasswordCompleted(this, new _ChangePasswordCompletedEventArgs((InvokeCompletedEventArgs)arg));
                }
            });
        }

        [SoapDocumentMethod("http://tempuri.org/_ChangeSharedStatus")]
        public _ChangeSharedStatusResult _ChangeSharedStatus(string email, string pwd, string stxt, string slnk, _SecInfo si)
        {
            return (_ChangeSharedStatusResult)this.Invoke("_ChangeSharedStatus", new object[] { email, pwd, stxt, slnk, si })[0];
        }

        public void _ChangeSharedStatusAsync(string email, string pwd, string stxt, string slnk, _SecInfo si)
        {
            this.InvokeAsync("_ChangeSharedStatus", new object[] { email, pwd, stxt, slnk, si }, delegate(object arg)
            {
                if (_ChangeSharedStatusCompleted != null)
                {
                    _ChangeSharedStatusCompleted(this, new _ChangeSharedStatusCompletedEventArgs((InvokeCompletedEventArgs)arg));
                }
            });
        }

        /// <summary>
        /// No Async variant or Completed event exists for this operation, so a caller blocks for
        /// the full round trip.
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/_GetNewStatus")]
        public _GetNewStatusResult _GetNewStatus(_SecInfo si, string version, string imid, string imtype, bool rightBehavior)
        {
            return (_GetNewStatusResult)this.Invoke("_GetNewStatus", new object[] { si, version, imid, imtype, rightBehavior })[0];
        }
    }

    /// <summary>
    /// Session handed out by the service at sign-in
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class _SecInfo
    {
        public int rc;
        public int time;
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class _LoginResult
    {
        public int id;
        public string msg;
        public _SecInfo si;
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class _StatInfo
    {
        public string stxt;
        public string slnk;
        public int credits;
        public int views;
        public int clicks;
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class _ChangePasswordResult
    {
        public bool success;
        public string newpwd;
        public string msg;
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class _ChangeSharedStatusResult
    {
        public bool success;
        public string newtxt;
        public string newlnk;
        public string msg;
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class _GetNewStatusResult
    {
        public string msg;
        public _SecInfo si;
        public string stxt;
        public string slnk;
    }

    /// <summary>
    /// The signatures used by the four Completed events; sender is the SXservice instance that
    /// started the call.
    /// </summary>
    public delegate void _PerformLoginCompletedEventHandler(object sender, _PerformLoginCompletedEventArgs e);
    public delegate void _GetStatsCompletedEventHandler(object sender, _GetStatsCompletedEventArgs e);
    public delegate void _ChangePasswordCompletedEventHandler(object sender, _ChangePasswordCompletedEventArgs e);
    public delegate void _ChangeSharedStatusCompletedEventHandler(object sender, _ChangeSharedStatusCompletedEventArgs e);

    /// <summary>
    /// End of an asynchronous call: Error, Cancelled and its typed Result
    /// </summary>
    public class SXCompletedEventArgs<T> : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Holds e.Results with the return value at index 0; it is private, so it is read only
        /// through Result.
        /// </summary>
        private object[] results;

        /// <summary>
        /// Error, Cancelled and UserState go to the base class, which is what its properties and
        /// RaiseExceptionIfNecessary read.
        /// </summary>
        internal SXCompletedEventArgs(InvokeCompletedEventArgs e) : base(e.Error, e.Cancelled, e.UserState)
        {
            this.results = e.Results;
        }

        /// <summary>
        /// Reading Result after a failed or cancelled call throws. RaiseExceptionIfNecessary wraps
        /// Error in a TargetInvocationException and throws InvalidOperationException when
        /// Cancelled, so handlers check e.Error and e.Cancelled first.
        /// </summary>
        public T Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return (T)this.results[0];
            }
        }
    }

    /// <summary>
    /// Each subclass only fixes T for one operation, so a handler gets a typed Result without a
    /// cast.
    /// </summary>
    public class _PerformLoginCompletedEventArgs : SXCompletedEventArgs<_LoginResult>
    {
        internal _PerformLoginCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { }
    }

    public class _GetStatsCompletedEventArgs : SXCompletedEventArgs<_StatInfo>
    {
        internal _GetStatsCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { }
    }

    public class _ChangePasswordCompletedEventArgs : SXCompletedEventArgs<_ChangePasswordResult>
    {
        internal _ChangePasswordCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { }
    }

    public class _ChangeSharedStatusCompletedEventArgs : SXCompletedEventArgs<_ChangeSharedStatusResult>
    {
        internal _ChangeSharedStatusCompletedEventArgs(InvokeCompletedEventArgs e) : base(e) { }
    }
}
