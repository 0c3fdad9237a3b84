using System;
using System.ComponentModel;
using Borland.Delphi;
using AldaTec;

namespace LanteVel
{
	[TUnitName("LanteVel")]
	public class EkScanInfo : IDisposable
	{
	}

	/// <summary>
	/// ToolboxItem(true) makes the designer toolbox offer this component for placing on a form.
	/// </summary>
	[ToolboxItem(true)]
	[TUnitName("LanteVel")]
	public class CyleTec : EkBaseRTFReport
	{
	}

	[TUnitName("LanteVel")]
	public class EkImageFormatArgs
	{
	}

	[TUnitName("LanteVel")]
	public class EkScans : IDisposable
	{
	}
}
