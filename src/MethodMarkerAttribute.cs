/*
 * Flags a method with an attribute that carries no data, once per method.
 */
using System;

[AttributeUsage(AttributeTargets.Method, Inherited = true, AllowMultiple = false)]
public class MethodMarkerAttribute : Attribute {
    public MethodMarkerAttribute() {
    }
}
