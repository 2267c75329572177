/*
 * Lets a field carry one text label, read back through the public Label field.
 */
using System;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class FieldLabelAttribute : Attribute {
    public readonly string Label;

    public FieldLabelAttribute(string label) {
        this.Label = label;
    }
}
