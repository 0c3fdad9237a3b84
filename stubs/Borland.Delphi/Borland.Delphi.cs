// Stand-in for the Delphi for .NET runtime library (Borland.Delphi.dll), which no registry serves.
// It holds only the members that the project's code calls, written from what those callers need.
using System;

namespace Borland.Delphi
{
    /// <summary>
    /// Names the Delphi unit a type was declared in.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class TUnitNameAttribute : Attribute
    {
        public readonly string UnitName;

        public TUnitNameAttribute(string unitName)
        {
            UnitName = unitName;
        }
    }

    /// <summary>
    /// Marks a double that was Delphi's 80-bit Extended type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Field)]
    public class ExtendedAttribute : Attribute
    {
    }

    /// <summary>
    /// Delphi's AnsiString: the string as single-byte characters.
    /// </summary>
    public struct AnsiString
    {
        public byte[] Data;
    }

    /// <summary>
    /// TObject's methods for objects that are not Delphi classes.
    /// </summary>
    public static class TObjectHelper
    {
        public static void Free(object obj)
        {
            IDisposable disposable = obj as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        public static Type ClassType(object obj)
        {
            return obj.GetType();
        }

        public static string ClassName(Type type)
        {
            return type.Name;
        }
    }
}

namespace Borland.Delphi.Units
{
    /// <summary>
    /// Delphi's System unit. A null string counts as the empty string, as in Delphi.
    /// </summary>
    public sealed class System
    {
        /// <summary>
        /// 1-based index of sub in s, 0 when absent.
        /// </summary>
        public static int Pos(string sub, string s)
        {
            return (s ?? "").IndexOf(sub ?? "", global::System.StringComparison.Ordinal) + 1;
        }

        /// <summary>
        /// Ordinal compare: below 0, 0 or above 0.
        /// </summary>
        public static int __n5c13c701d68c16d38d30a747(string a, string b)
        {
            return string.CompareOrdinal(a ?? "", b ?? "");
        }

        /// <summary>
        /// Delphi's Copy: count characters from the 1-based index, clipped to the string.
        /// </summary>
        public static string __n96faef23f3f411bd0cf79c45(string s, int index, int count)
        {
            s = s ?? "";
            if (index < 1)
            {
                index = 1;
            }
            if (index > s.Length || count <= 0)
            {
                return "";
            }
            return s.Substring(index - 1, Math.Min(count, s.Length - index + 1));
        }

        /// <summary>
        /// The string as ANSI bytes: each character is one byte, and one that does not fit is '?'.
        /// </summary>
        public static byte[] __nb13b4484d67b9c3774c37499(string s)
        {
            s = s ?? "";
            byte[] result = new byte[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                result[i] = s[i] < 256 ? (byte)s[i] : (byte)'?';
            }
            return result;
        }

        /// <summary>
        /// Delphi's Str(X:Width:Decimals): fixed-point text right-aligned to Width.
        /// </summary>
        public static string __nf0f20fe0b6cb6c372b863f83(double x, int width, int decimals)
        {
            return x.ToString("F" + Math.Max(decimals, 0), global::System.Globalization.CultureInfo.InvariantCulture).PadLeft(width);
        }
    }
}
