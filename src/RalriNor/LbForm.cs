/*
 * Declares a Windows Forms form that adds nothing to Form.
 */
using Borland.Delphi;

namespace RalriNor
{
	[TUnitName("RalriNor")]
	public class LbForm : System.Windows.Forms.Form
	{
	}
}
