using System;

namespace CsvHelper
{
    /// <summary>
    /// Field reads for configuration rows that never throw. A missing column, an unparsable value,
    /// a reader with no current row or no header all return false instead of raising, so one bad
    /// cell cannot stop a whole table.
    /// The out form leaves the default value on failure; the ref form keeps the value the variable
    /// already had, so a field initializer serves as the fallback.
    /// Enums are read by name, ignoring case, or by the number of a defined member.
    /// </summary>
    public static class CsvHelpers
    {
        /// <summary>
        /// Reads the column <paramref name="name"/> of the current row. On failure
        /// <paramref name="field"/> is default(T) and the result is false.
        /// </summary>
        public static bool SafeTryGetField<T>(this IReaderRow reader, string name, out T field)
        {
            return SafeTryGetField(reader, name, 0, out field);
        }

        /// <summary>
        /// Reads the <paramref name="index"/>-th column (0 = first) that is named
        /// <paramref name="name"/>, for headers that repeat a name. On failure
        /// <paramref name="field"/> is default(T) and the result is false.
        /// </summary>
        public static bool SafeTryGetField<T>(this IReaderRow reader, string name, int index, out T field)
        {
            field = default(T);
            if (reader == null || name == null || index < 0)
            {
                return false;
            }
            try
            {
                Type enumType = typeof(T).IsEnum ? typeof(T) : null;
                if (enumType != null)
                {
                    // Enums go through the same checked parse as SafeTryGetEnum, so a number that
                    // names no member is rejected rather than stored.
                    string text;
                    object parsed;
                    if (reader.TryGetField(name, index, out text) && TryParseEnum(enumType, text, out parsed))
                    {
                        field = (T)parsed;
                        return true;
                    }
                    return false;
                }

                T value;
                if (reader.TryGetField(name, index, out value))
                {
                    field = value;
                    return true;
                }
            }
            catch (Exception)
            {
                // TryGetField still throws when there is no header or no row has been read yet.
            }
            field = default(T);
            return false;
        }

        /// <summary>
        /// Reads the column <paramref name="name"/> of the current row into
        /// <paramref name="field"/>. On failure <paramref name="field"/> keeps the value it had and
        /// the result is false. <paramref name="index"/> picks among columns with the same name
        /// (0 = first); it also keeps this overload apart from the out form.
        /// </summary>
        public static bool SafeTryGetField<T>(this IReaderRow reader, string name, ref T field, int index = 0)
        {
            T value;
            if (SafeTryGetField(reader, name, index, out value))
            {
                field = value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads an enum column by member name (any case, surrounding spaces ignored) or by the
        /// number of a defined member. A missing, empty or unknown value gives default(TEnum) and
        /// false.
        /// </summary>
        public static bool SafeTryGetEnum<TEnum>(this IReaderRow reader, string name, out TEnum value)
            where TEnum : struct, Enum
        {
            return SafeTryGetField(reader, name, 0, out value);
        }

        /// <summary>
        /// Like <see cref="SafeTryGetEnum{TEnum}(IReaderRow, string, out TEnum)"/>, but on failure
        /// <paramref name="value"/> keeps the value it had.
        /// </summary>
        public static bool SafeTryGetEnum<TEnum>(this IReaderRow reader, string name, ref TEnum value, int index = 0)
            where TEnum : struct, Enum
        {
            return SafeTryGetField(reader, name, ref value, index);
        }

        /// <summary>
        /// Parses <paramref name="text"/> as a member of <typeparamref name="TEnum"/>, by name
        /// (any case) or by the number of a defined member.
        /// </summary>
        public static bool TryParseEnum<TEnum>(string text, out TEnum value)
            where TEnum : struct, Enum
        {
            object parsed;
            if (TryParseEnum(typeof(TEnum), text, out parsed))
            {
                value = (TEnum)parsed;
                return true;
            }
            value = default(TEnum);
            return false;
        }

        private static bool TryParseEnum(Type enumType, string text, out object value)
        {
            value = null;
            if (text == null)
            {
                return false;
            }
            text = text.Trim();
            if (text.Length == 0)
            {
                return false;
            }
            bool isFlags = enumType.IsDefined(typeof(FlagsAttribute), false);
            // Enum.TryParse also takes "A, B" and ORs the members; that only makes sense for flags.
            if (!isFlags && text.IndexOf(',') >= 0)
            {
                return false;
            }
            object parsed;
            if (!Enum.TryParse(enumType, text, true, out parsed))
            {
                return false;
            }
            // Enum.TryParse accepts any number; a plain enum only takes numbers of its members.
            if (!isFlags && !Enum.IsDefined(enumType, parsed))
            {
                return false;
            }
            value = parsed;
            return true;
        }
    }
}
