using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using Borland.Delphi;
using BraviTo;
namespace AldaTec
{
	/// <summary>
	/// Order of the day, month and year parts in a date.
	/// </summary>
	public enum EkDateOrder : byte
	{
		doMDY,doDMY,doYMD
	}

	public enum EkRcTypes : byte
	{
		rcdata,rcsimple,rcnottext
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct CharHolder
	{
		public char ch;
	}

	[ToolboxItem(false)]
	public abstract class EkBaseReport : System.ComponentModel.Component, IDisposable
	{
	}

	/// <summary>
	/// Hashtable keyed and valued by object.
	/// </summary>
	public class EkVarList : System.Collections.Hashtable
	{
	}

	/// <summary>
	/// CollectionBase gives indexed access over a list that grows as needed.
	/// </summary>
	public class EkReportDataCollection : System.Collections.CollectionBase
	{
	}

	public class EkReportDataItem
	{
	}

	public class EkCmArrayList
	{
	}

	public partial class EkExpression : IDisposable
	{
	}

	public partial class EkOperationStack : IDisposable
	{
	}

	public class EkReportVariable
	{
	}

	public class EkDataField
	{
	}

	public class EkColor
	{
	}
}
