/*
 * Exception for network failures; message and inner exception are both optional.
 */
using System;

namespace Common
{
    public class CustomNetworkException : Exception
    {
        public CustomNetworkException(string message = "", Exception innerException = null) : base(message, innerException)
        {
        }
    }
}
