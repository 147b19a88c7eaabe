using System;

namespace Utility.Comunication
{
    /// <summary>
    /// One failure reported in MessageResponse.Exceptions; the caller reads its text from Message.
    /// </summary>
    public class MessageResponseException : Exception
    {
        public MessageResponseException(string message)
            : base(message)
        {
        }
    }
}
