/*
 * Attribute that takes a Type; its constructor keeps nothing from the argument.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
