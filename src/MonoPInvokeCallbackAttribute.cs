/*
 * Declares an empty attribute that takes a type in its constructor but stores nothing, so applying
 * it only marks a method.
 */
using System;

/// <summary>
/// This attribute is used to annotate methods called by IL2CPP.
/// This annotation is used in IL2CPP scripting backend only (and ignored by other backends).
/// This attribute is not stripped and should be kept in the code even if no usage exists.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute (System.Type type) {
    }
}
