/*
 * Exception that faults an asset's load task; its constructors are internal, so only code in this
 * assembly creates it.
 */
using System;

namespace Assets
{
    public class AssetException : Exception
    {
        internal AssetException()
        {
        }

        internal AssetException(string message) : base(message)
        {
        }

        internal AssetException(string message, Exception inner) : base(message, inner)
        {
        }

        internal AssetException(Exception inner) : base(null, inner)
        {
        }
    }
}
