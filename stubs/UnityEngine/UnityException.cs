// Stand-in for UnityEngine's UnityException: the exception engine calls throw on misuse.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message)
            : base(message)
        {
        }
    }
}
