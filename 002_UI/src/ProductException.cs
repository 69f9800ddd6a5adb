/*
 * Exception for a failed product action; its message is the name of the Type value given, and it
 * can wrap an inner exception.
 */
using System;

public class ProductException : Exception
{
    public enum Type
    {
        Failed,
        Cancelled,
        CantAfford,
        InventoryFull,
        Unavailable
    }

    internal ProductException()
    {
    }
    internal ProductException(ProductException.Type type)
        : base(type.ToString())
    {
    }
    internal ProductException(ProductException.Type type, Exception inner)
        : base(type.ToString(), inner)
    {
    }
}
