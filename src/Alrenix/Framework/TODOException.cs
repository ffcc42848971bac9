/*
 * An exception type whose optional message and inner exception pass unchanged to the base
 * Exception constructors.
 */
using System;

namespace Alrenix.Framework
{
    [Serializable]
    public class TODOException : Exception
    {
        public TODOException() { }
        public TODOException(string message) : base(message) { }
        public TODOException(string message, Exception inner) : base(message, inner) { }
    }
}
