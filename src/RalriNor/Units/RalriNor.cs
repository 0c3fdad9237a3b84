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
		/// The runtime unit is initialized first, then Initialize runs.
		/// </summary>
		static RalriNor()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			Initialize();
		}

		public static void Initialize()
		{
		}
	}
}
