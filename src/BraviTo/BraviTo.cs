/*
 * Declares shared byte-sized enums for data types, float formats, image borders and user-defined
 * function results, plus the design-time and runtime pieces of a component that holds user-defined
 * functions. The designer fetches host services when it is initialized and offers one verb that
 * opens an editor form, linking the form to the component and the component to the form. At run
 * time the list finds a function by name, and the event args carry argument values in and a result
 * out of a handler. Scan callback delegates and internal state structs for fields and expressions
 * follow.
 */
using System;
namespace BraviTo
{
	using System.Collections;
	public enum EkDataType : byte
	{
		ekdtUnknown,ekdtString,ekdtNumber,ekdtBoolean,ekdtDateTime
	}

	public enum EkFloatFormat : byte
	{
		ffGeneral,ffExponent,ffFixed,ffNumber,ffCurrency
	}

	public enum EkImageBorderType : byte
	{
		/// <summary>
		/// Only the bounds 0 and 6 are named; values 1 to 5 are valid casts without names.
		/// </summary>
		MinValue=0,MaxValue=6
	}

	public enum EkUDFResultType : byte
	{
		udfrNil,udfrEkReportVariable,udfrImage,udfrMemoryStream
	}

	[Serializable]
	[Flags]
	public enum EkUDFResultTypes : byte
	{
		/// <summary>
		/// Powers of two so a set combines by bitwise OR, e.g. udfrNil|udfrImage = 1|4 = 5; unlike
		/// EkUDFResultType, udfrNil here is 1, so 0 names no member.
		/// </summary>
		udfrNil=1,
		udfrEkReportVariable=2,
		udfrImage=4,
		udfrMemoryStream=8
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

	public class EkUDFListDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		internal IDesignerHost host;
		internal ISelectionService selectionService;
		internal IEventBindingService eventBindingService;

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// Looked up after base.Initialize has attached the component; GetService returns null
			// for a service the host lacks, and the cast keeps that null.
			host = (IDesignerHost)GetService(typeof(IDesignerHost));
			selectionService = (ISelectionService)GetService(typeof(ISelectionService));
			eventBindingService = (IEventBindingService)GetService(typeof(IEventBindingService));
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				// Built anew on each read, with one verb wired to EditFunctions.
				return new DesignerVerbCollection(new DesignerVerb[] { new DesignerVerb("Edit functions...", new EventHandler(EditFunctions)) });
			}
		}

		/// <summary>
		/// Opens the editor form on the list.
		/// </summary>
		internal void EditFunctions(object sender, EventArgs e)
		{
			// Each call creates a fresh form, links it to the component and this designer, and
			// stores it on the list, replacing any earlier reference, before showing it
			// modelessly.
			ObneNix.FunctionsForm form = new ObneNix.FunctionsForm();
			form.Owner = Component;
			form.OwnerDesigner = this;
			((EkUDFList)Component).DesignerForm = form;
			form.Show();
		}
	}

	[ToolboxBitmap(typeof(EkUDFList))]
	[ToolboxItem(true)]
	[Designer(typeof(EkUDFListDesigner))]
	public class EkUDFList : System.ComponentModel.Component, IDisposable
	{
		internal EkUDFCollection FFunctions;
		internal ObneNix.FunctionsForm FDesignerForm;

		public EkUDFList() : base()
		{
			FFunctions = new EkUDFCollection(this);
		}

		public EkUDFCollection Functions
		{
			get
			{
				return FFunctions;
			}
		}

		/// <summary>
		/// The editor form open on this list at design time, or null.
		/// </summary>
		[Browsable(false)]
		public ObneNix.FunctionsForm DesignerForm
		{
			get
			{
				return FDesignerForm;
			}
			set
			{
				FDesignerForm = value;
			}
		}

		/// <summary>
		/// Index of the function with this name, in any case, or -1.
		/// </summary>
		public int FindFunction(string Name)
		{
			// Linear scan in index order, so with names differing only by case the lowest index
			// wins; a null Name matches only a null FunctionName.
			for (int i = 0; i < FFunctions.Count; i++)
			{
				if (String.Compare(FFunctions[i].FunctionName, Name, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return i;
				}
			}
			return -1;
		}
	}

	/// <summary>
	/// Args holds the argument values in order; the handler puts the function's value in Result.
	/// </summary>
	public class EkUDFEventArgs : EventArgs
	{
		public object[] Args;
		public object Result;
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
	[StructLayout(LayoutKind.Auto)]
	internal struct FieldState
	{
		public string DefLang;
		public string fldname;
		public string MPar;
		public string fldoutstr;
		public int MCmpos;
		public ushort MScanNum;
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
	/// Values are single bits combined for GdipEmfToWmfBits, e.g. EmbedEmf and IncludePlaceable
	/// together give 3.
	/// </summary>
	internal enum EmfToWmfBitsFlags:byte
	{
		EmfToWmfBitsFlagsDefault=0,
		EmfToWmfBitsFlagsEmbedEmf=1,
		EmfToWmfBitsFlagsIncludePlaceable=2,
		EmfToWmfBitsFlagsNoXORClip=4
	}
}
