/*
 * Makes sure the Delphi System unit's class constructor has run before this one.
 */
using System.Runtime.CompilerServices;
namespace ObneNix.Units
{
	public sealed class ObneNix
	{
		static ObneNix()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
		}
	}
}
