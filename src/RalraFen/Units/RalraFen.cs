/*
 * The static constructor runs the Borland.Delphi.Units.System class constructor before this class
 * is first used.
 */
using System.Runtime.CompilerServices;
namespace RalraFen.Units
{
	public sealed class RalraFen
	{
		static RalraFen()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
		}
	}
}
