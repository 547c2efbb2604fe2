using System;

namespace JalvoTix.Ws
{
    /// <summary>
    /// Exception levee par WSQuery quand la reponse du webservice n'est pas exploitable.
    /// </summary>
    public class WSException : Exception
    {
        /// <summary>
        /// WSQuery callers catch this and report it as ERROR_UNKNOWN, with the message prefixed.
        /// </summary>
        public WSException(string message)
            : base(message)
        {
        }
    }
}
