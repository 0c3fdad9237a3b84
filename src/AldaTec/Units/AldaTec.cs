using System;
using System.Runtime.CompilerServices;
namespace AldaTec.Units
{
	public sealed class AldaTec
	{
		static AldaTec()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
		}

		/// <summary>
		/// The value a column of the given type shows when there is no row: "" for text, the type's
		/// zero for a value type, and null for any other type or none.
		/// </summary>
		public static object EmptyValue(Type ColumnType)
		{
			if (ColumnType == typeof(string))
			{
				return "";
			}
			if (ColumnType != null && ColumnType.IsValueType)
			{
				return Activator.CreateInstance(ColumnType);
			}
			return null;
		}
	}
}
