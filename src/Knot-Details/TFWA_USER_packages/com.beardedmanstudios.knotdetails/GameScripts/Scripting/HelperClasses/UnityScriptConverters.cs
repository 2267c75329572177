/*
 * Registers global MoonSharp converters so Vector2, Vector3 and Color move between Unity structs
 * and Lua array tables. Reading turns entries 1, 2 and 3 of a table into floats. Writing builds a
 * new table with the components in the same order, so a script sees {x, y, z} or {r, g, b}.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using MoonSharp.Interpreter;

public static class UnityScriptConverters
{
    /// <summary>
    /// The converters live on the static GlobalOptions, so one call covers every Script. It has to
    /// run before any script passes or receives these types.
    /// </summary>
    public static void RegisterConverters()
    {
        // Vector2DynValToVec2
        Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.Table, typeof(Vector2), delegate (DynValue value)
        {
            Table table = value.Table;
            // Lua arrays start at 1, and numbers come out as double, hence the double-then-float
            // cast. An absent or non-number entry fails this cast. For example, {1.5, 2} gives
            // Vector2(1.5, 2).
            float x = (float)(double)table[1];
            float y = (float)(double)table[2];
            return new Vector2(x, y);
        });

        // Vec2ToVector2DynVal
        Script.GlobalOptions.CustomConverters.SetClrToScriptCustomConversion(delegate (Script script, Vector2 vector)
        {
            DynValue x = DynValue.NewNumber(vector.x);
            DynValue y = DynValue.NewNumber(vector.y);
            // Builds an array table with keys 1 and 2, matching the reader above. Widening float
            // to double keeps each value exact.
            DynValue obj = DynValue.NewTable(script, x, y);
            return obj;
        });

        // Vector3DynValToVec3
        Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.Table, typeof(Vector3), delegate (DynValue value)
        {
            Table table = value.Table;
            // Entries after the third are ignored.
            float x = (float)(double)table[1];
            float y = (float)(double)table[2];
            float z = (float)(double)table[3];
            return new Vector3(x, y, z);
        });

        // Vec3ToVector3DynVal
        Script.GlobalOptions.CustomConverters.SetClrToScriptCustomConversion(delegate (Script script, Vector3 vector)
        {
            DynValue x = DynValue.NewNumber(vector.x);
            DynValue y = DynValue.NewNumber(vector.y);
            DynValue z = DynValue.NewNumber(vector.z);
            DynValue obj = DynValue.NewTable(script, x, y, z);
            return obj;
        });

        // ColorDynValToVec4
        Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.Table, typeof(Color), delegate (DynValue value)
        {
            Table table = value.Table;
            float r = (float)(double)table[1];
            float g = (float)(double)table[2];
            float b = (float)(double)table[3];
            // The three-argument Color constructor sets alpha to 1, so {1, 0, 0} becomes opaque
            // red.
            return new Color(r, g, b);
        });

        // Vec4ToColorDynVal
        Script.GlobalOptions.CustomConverters.SetClrToScriptCustomConversion(delegate (Script script, Color color)
        {
            DynValue r = DynValue.NewNumber(color.r);
            DynValue g = DynValue.NewNumber(color.g);
            DynValue b = DynValue.NewNumber(color.b);
            // Alpha is not written. A colour that goes to a script and comes back returns with
            // alpha 1.
            DynValue obj = DynValue.NewTable(script, r, g, b);
            return obj;
        });
    }
}
