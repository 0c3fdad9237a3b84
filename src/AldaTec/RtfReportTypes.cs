using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Resources;
using System.Windows.Forms;
using Borland.Delphi;

namespace AldaTec
{
	[TUnitName("AldaTec")]
	public class EkFontStringList : ArrayList
	{
	}

	[TUnitName("AldaTec")]
	public class EkColorStringList : ArrayList
	{
	}

	[TUnitName("AldaTec")]
	public class EkImageFormat
	{
	}

	/// <summary>
	/// ToolboxItem(false) keeps this list view out of the designer toolbox, so it is not offered
	/// for placing on a form.
	/// </summary>
	[ToolboxItem(false)]
	[TUnitName("AldaTec")]
	public class EkCharsetListBox : ListView
	{
	}

	[TUnitName("AldaTec")]
	public class CharsetEditor : UITypeEditor
	{
	}

	[TUnitName("AldaTec")]
	public class LangEditor : UITypeEditor
	{
	}

	/// <summary>
	/// Also hidden from the toolbox; CyleTec derives from it and is the type marked for the toolbox.
	/// </summary>
	[ToolboxItem(false)]
	[TUnitName("AldaTec")]
	public class EkBaseRTFReport : EkBaseReport
	{
	}
}
