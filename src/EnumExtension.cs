/*
 * Flag helpers that unbox enums to their integer value to set, clear or test bits.
 */
using System;

/// <summary>
/// Enum extension, adds helper metods to Enums.
/// </summary>
public static class EnumExtension
{
    public static T Append<T>(this Enum variable, T value) where T : struct
    {
        // Unboxing through object to int works only for int-backed enums. Example: 0b01 with 0b10
        // gives 0b11.
        return (T)(object)((int)(object)variable | (int)(object)value);
    }

    public static T Remove<T>(this Enum variable, T value) where T : struct
    {
        // ANDs with the complement, clearing the value's bits: 0b11 minus 0b10 gives 0b01.
        return (T)(object)((int)(object)variable & ~(int)(object)value);
    }

    public static bool Has(this Enum variable, Enum value)
    {
        UInt64 value1 = Convert.ToUInt64(value);
        // True only if all of value's bits are set, so a zero value always passes.
        return (Convert.ToUInt64(variable) & value1) == value1;
    }
}
