/*
 * Makes sure the Delphi System unit's class constructor has run before this one.
 */
using System.Runtime.CompilerServices;
namespace BriroZo.Units
{
	public sealed class BriroZo
	{
		static BriroZo()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
		}
	}
}
