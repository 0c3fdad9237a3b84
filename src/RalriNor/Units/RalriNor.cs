using System.Windows.Forms;
using System.Runtime.CompilerServices;
using ObneNix;
namespace RalriNor.Units
{
	public sealed class RalriNor
	{
		private static class UnitTypes
		{
			private static LbForm LbForm;
		}

		/// <summary>
		/// The runtime unit is initialized first, then jf runs.
		/// </summary>
		static RalriNor()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			jf();
		}

		public static void jf()
		{
		}
	}
}
