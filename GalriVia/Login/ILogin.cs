/*
 * Defines an anonymous login contract; the result is delivered through the OnLoginResp event,
 * whose signature is LoginHandler.
 */
using System;

namespace GalriVia.Login
{
    public delegate void LoginHandler(Object obj, LoginEventArgs info);

    public interface ILogin
    {
        string Guid { set; get; }
        string URL { get; }
        string CachePath { set; get; }
        event LoginHandler OnLoginResp;
        void LoginAnonymous();
        void LoginAnonymousAsync();
    }
}
