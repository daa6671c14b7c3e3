using System;

namespace GalriVia.Excep
{
    public class LoginException : ApplicationException
    {
        public LoginException()
        {
        }
        public LoginException(string message) : base(message)
        {
        }
    }
}
