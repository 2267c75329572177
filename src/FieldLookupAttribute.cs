/*
 * Tags a field with a key, a group and a description, kept exactly as passed with no checks, at
 * most one per field.
 */
using System;

[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
public class FieldLookupAttribute : Attribute {
    public readonly string Key;
    public readonly string Group;
    public readonly string Description;

    public FieldLookupAttribute(string key, string group, string description) {
        this.Key = key;
        this.Group = group;
        this.Description = description;
    }
}
