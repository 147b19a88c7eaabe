using System.Collections.Generic;

namespace Utility.Comunication
{
    /// <summary>
    /// The answer of every local-data call: Result holds the value, or its default when the call
    /// failed; Exceptions lists what went wrong and is empty, never null, on success.
    /// </summary>
    public class MessageResponse<T>
    {
        public T Result { get; set; }

        public List<MessageResponseException> Exceptions { get; set; } = new List<MessageResponseException>();
    }
}
