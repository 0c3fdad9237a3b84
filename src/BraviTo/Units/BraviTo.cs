using System.Runtime.CompilerServices;
namespace BraviTo.Units
{
	public sealed class BraviTo
	{
		static BraviTo()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
		}

		/// <summary>
		/// Which command may close or follow the open block: indexed by the block's EkLngId (0 scan,
		/// 4 if, 5 else, 7 elsif) and the command (1 scanentry, 2 scanfooter, 3 endscan, 5 else,
		/// 6 endif, 7 elsif).
		/// </summary>
		public static readonly bool[,] EkBaseLangControl = new bool[8, 8]
		{
			{ false, true, true, true, false, false, false, false },
			{ false, false, false, false, false, false, false, false },
			{ false, false, false, false, false, false, false, false },
			{ false, false, false, false, false, false, false, false },
			{ false, false, false, false, false, true, true, true },
			{ false, false, false, false, false, false, true, false },
			{ false, false, false, false, false, false, false, false },
			{ false, false, false, false, false, true, true, true }
		};

		/// <summary>
		/// The built-in functions: those of the scan commands, and the ones that the if, elsif and
		/// scan while commands compile their condition with. A user-defined function's id is its
		/// index in the report's UDF list, so built-in ids are negative.
		/// </summary>
		public static readonly EKBaseFunctionIDs[] EkBaseFunctions = new EKBaseFunctionIDs[]
		{
			BaseFunction(-1, "SUM", 2, 3),
			BaseFunction(-2, "CTN", 2, 3),
			BaseFunction(-3, "CTS", 2, 3),
			BaseFunction(-4, "VAR", 1, int.MaxValue),
			BaseFunction(-5, "IF", 1, 1),
			BaseFunction(-6, "ELSIF", 1, 1),
			BaseFunction(-7, "WHILE", 1, 1)
		};

		private static EKBaseFunctionIDs BaseFunction(int id, string name, int argmin, int argmax)
		{
			EKBaseFunctionIDs result = new EKBaseFunctionIDs();
			result.id = id;
			result.name = name;
			result.argmin = argmin;
			result.argmax = argmax;
			result.ResultType = EkUDFResultType.udfrEkReportVariable;
			return result;
		}
	}
}
