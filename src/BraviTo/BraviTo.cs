using System;
namespace BraviTo
{
	using System.Collections;
	/// <summary>
	/// ekdtUnknown is the default value, 0.
	/// </summary>
	public enum EkDataType : byte
	{
		ekdtUnknown,ekdtString,ekdtNumber,ekdtBoolean,ekdtDateTime
	}

	public enum EkFloatFormat : byte
	{
		ffGeneral,ffExponent,ffFixed,ffNumber,ffCurrency
	}

	/// <summary>
	/// Only the two bounds are named, so values 1 to 5 have no name but are still valid byte
	/// values.
	/// </summary>
	public enum EkImageBorderType : byte
	{
		MinValue=0,MaxValue=6
	}

	/// <summary>
	/// Holds one result kind. EkUDFResultTypes holds a set of kinds as bit flags.
	/// </summary>
	public enum EkUDFResultType : byte
	{
		udfrNil,udfrEkReportVariable,udfrImage,udfrMemoryStream
	}

	/// <summary>
	/// The values are distinct powers of two, so several kinds can be OR-ed into one byte. Zero
	/// means no kind.
	/// </summary>
	[Serializable]
	[Flags]
	public enum EkUDFResultTypes : byte
	{
		udfrNil=1,
		udfrEkReportVariable=2,
		udfrImage=4,
		udfrMemoryStream=8
	}

	/// <summary>
	/// Each exception type below has the three usual constructors, which pass message and inner
	/// exception to Exception.
	/// </summary>
	public class EBadRtfFormat : Exception
	{
		public EBadRtfFormat()
		{
		}

		public EBadRtfFormat(string message) : base(message)
		{
		}

		public EBadRtfFormat(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public class EIOError : Exception
	{
		public EIOError()
		{
		}

		public EIOError(string message) : base(message)
		{
		}

		public EIOError(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public class EIllegalScanUse : Exception
	{
		public EIllegalScanUse()
		{
		}

		public EIllegalScanUse(string message) : base(message)
		{
		}

		public EIllegalScanUse(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public class EIllegalFunctionUse : Exception
	{
		public EIllegalFunctionUse()
		{
		}

		public EIllegalFunctionUse(string message) : base(message)
		{
		}

		public EIllegalFunctionUse(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public class EIllegalIFUse : Exception
	{
		public EIllegalIFUse()
		{
		}

		public EIllegalIFUse(string message) : base(message)
		{
		}

		public EIllegalIFUse(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
namespace ObneNix
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Collections;
	using System.Drawing;

	public class FunctionsForm : System.Windows.Forms.Form
	{
	}
}
namespace BriroZo
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using BraviTo;

	[Serializable]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class EkUDF : System.ComponentModel.Component
	{
	}

	[Serializable]
	public class EkUDFCollection : System.Collections.CollectionBase
	{
	}

	public class EkUDFListDesigner : System.ComponentModel.Design.ComponentDesigner
	{
	}

	[ToolboxBitmap(typeof(EkUDFList))]
	[ToolboxItem(true)]
	[Designer(typeof(EkUDFListDesigner))]
	public class EkUDFList : System.ComponentModel.Component, IDisposable
	{
	}

	public class EkUDFEventArgs : EventArgs
	{
	}

	public delegate void EkUDFOnCalculate(Object Sender,EkUDFEventArgs e);
}
namespace LanteVel
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Runtime.InteropServices;
	using Borland.Delphi;
	using AldaTec;
	using BraviTo;
	using BriroZo;
	using RalraFen;
	public delegate void EkOnScanBefore(EkScanInfo ScanInfo);

	public delegate void EkOnScanRecord(EkScanInfo ScanInfo);

	public delegate void EkOnScanEof(EkScanInfo ScanInfo);
	/// <summary>
	/// One value per field of the template being parsed. LayoutKind.Auto lets the runtime order the
	/// members.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct FieldState
	{
		public string DefLang;
		public string fldname;
		public string MPar;
		public string fldoutstr;
		public int MCmpos;
		public ushort Mn;
		public bool MElseFlag;
	}

	public delegate void EkOnImageFormat(EkImageFormatArgs e);
	[StructLayout(LayoutKind.Auto)]
	internal struct ExpressionState
	{
		public ushort MyCount;
		public object[] MyCreated;
		public int SkipCount;
		public int[] SkipIifNumbers;
		public EkRowContent RCont;
		public int ArgStackPos;
		public int ArgStackCount;
		public object[] ArgStack;
		public object[] ArgStackNested;
		public EkRowContent RContExpr;
	}
	[StructLayout(LayoutKind.Auto)]
	internal struct ArgList
	{
		public object[] Args;
	}
	[StructLayout(LayoutKind.Auto)]
	internal struct CreatedList
	{
		public ushort MyCount;
		public object[] MyCreated;
	}

	/// <summary>
	/// Bit flags passed to GdipEmfToWmfBits. They can be OR-ed, and 0 selects the default
	/// conversion.
	/// </summary>
	internal enum EmfToWmfBitsFlags:byte
	{
		EmfToWmfBitsFlagsDefault=0,
		EmfToWmfBitsFlagsEmbedEmf=1,
		EmfToWmfBitsFlagsIncludePlaceable=2,
		EmfToWmfBitsFlagsNoXORClip=4
	}
}
