/*
 * Exception that faults bundle load tasks and marks BundleManager errors; its constructors are
 * internal, so only code in this assembly creates it.
 */
using System;

namespace Bundles
{
    public class BundleException : Exception
    {
        internal BundleException()
        {
        }

        internal BundleException(string message) : base(message)
        {
        }

        internal BundleException(string message, Exception inner) : base(message, inner)
        {
        }

        internal BundleException(Exception inner) : base(null, inner)
        {
        }
    }
}
