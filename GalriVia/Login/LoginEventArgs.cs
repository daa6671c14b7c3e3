using System;

namespace GalriVia.Login
{
    public class LoginEventArgs : EventArgs
    {
    }
}
