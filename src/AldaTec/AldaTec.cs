/*
 * Holds the abstract report component base along with shared enums, empty Dispose stubs and a
 * variable wrapper. The base constructor creates the data source collection and the variable list,
 * then points the list back at this report, so both exist and are linked before any subclass code
 * runs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.InteropServices;
using Borland.Delphi;
using BraviTo;
namespace AldaTec
{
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
		internal EkReportDataCollection FReportData;
		internal EkVarList FVarList;

		public EkBaseReport() : base()
		{
			FReportData = new EkReportDataCollection();
			FVarList = new EkVarList();
			// Set right after creation, so the list never exists here without its owning report.
			FVarList.OwnerBaseReport = this;
		}

		/// <summary>
		/// The data sources, in the order their letters a, b, c ... name them.
		/// </summary>
		[Browsable(false)]
		public EkReportDataCollection ReportData
		{
			get
			{
				return FReportData;
			}
		}

		/// <summary>
		/// The report variables, each an EkReportVariable under its name.
		/// </summary>
		[Browsable(false)]
		public EkVarList VarList
		{
			get
			{
				return FVarList;
			}
		}
	}

	public partial class EkExpression : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public partial class EkOperationStack : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public class EkReportVariable
	{
		internal Object FValue;

		public Object Value
		{
			get
			{
				return FValue;
			}
			set
			{
				FValue = value;
			}
		}

		/// <summary>
		/// Hands the object to TObjectHelper.Free instead of disposing anything itself.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free(this);
		}
	}

	public class EkDataField
	{
	}

	public class EkColor
	{
	}
}
