using System;
using System.Linq;

public static class EnumUtils
{
    /// <summary>
    /// https://stackoverflow.com/questions/16100/convert-a-string-to-an-enum-in-c-sharp
    /// Tries to convert input into Enum value, if fail returns null.
    /// eg. T? temp = Parse<T>(input);
    /// </summary>
    public static T? Parse<T>(string input) where T : struct
    {
        if (!typeof(T).IsEnum)
        {
            throw new ArgumentException("Generic Type 'T' must be an Enum");
        }
        // Matching names first makes numeric or comma-joined input return null instead of parsing.
        // It also keeps Enum.Parse from throwing on unknown names.
        if (!string.IsNullOrEmpty(input) && Enum.GetNames(typeof(T)).Any(e => e.Trim().ToUpperInvariant() == input.Trim().ToUpperInvariant()))
        {
            return (T)Enum.Parse(typeof(T), input, true);
        }
        return null;
    }
}
