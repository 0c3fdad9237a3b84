using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using Borland.Delphi;
using AldaTec;
using BraviTo;
using BriroZo;

namespace LanteVel
{
	/// <summary>
	/// One scan or if / elsif / else block of the template, numbered in the order the blocks open.
	/// </summary>
	[TUnitName("LanteVel")]
	public class EkScanInfo : IDisposable
	{
		public UInt16 Number;
		/// <summary>
		/// 0 scan, 4 if, 5 else, 7 elsif.
		/// </summary>
		public Int32 EkLngId;
		public EkReportDataItem DataItem;
		public Boolean NewPage;
		public Boolean NoEof;
		public Boolean IsWhile;
		public String WhileString;
		public Boolean IsEntry;
		public Boolean IsFooter;
		/// <summary>
		/// Compiled stream positions of the opening item, the scanentry item and the closing item of
		/// an if block; template position of the opening field.
		/// </summary>
		public Int32 CmPosition;
		public Int32 EntryCmPosition;
		public Int32 EndCmPosition;
		public Int32 ScanPnt;
		/// <summary>
		/// The braces that the block leaves open or closed when it is skipped; Balance tells that
		/// EmptyBalance has been worked out.
		/// </summary>
		public String EmptyBalance;
		public Int32 FullBalance;
		public Boolean Balance;
		/// <summary>
		/// How many times the scan has started in this run, and where each of its records starts in
		/// the compiled stream.
		/// </summary>
		public Int32 RunCount;
		public Int32 LoopCmPosition;
		/// <summary>
		/// The if block that began the if / elsif / else chain this block is part of; on it, how many
		/// nested blocks the chain's elsif commands have opened.
		/// </summary>
		internal EkScanInfo ElsIfHead;
		internal UInt16 ElsIfCount;

		public void Dispose()
		{
			DataItem = null;
			ElsIfHead = null;
		}
	}

	/// <summary>
	/// ToolboxItem(true) makes the designer toolbox offer this component for placing on a form.
	/// </summary>
	[ToolboxItem(true)]
	[TUnitName("LanteVel")]
	public partial class CyleTec : EkBaseRTFReport
	{
		internal EkUDFList FUDFList;
		internal Boolean FeoClearMissedFields;
		internal String FInFile;
		internal String FOutFile;
		/// <summary>
		/// The template's bytes, and 1-based positions in them: where compiling or running stands,
		/// where the current field starts, where the last block read starts, and where the first
		/// block command starts (-1 before one is met).
		/// </summary>
		internal Byte[] PFile;
		internal Int32 Pnt;
		internal Int32 KwdPnt;
		internal Int32 CmLastPnt;
		internal Int32 LastBoundaryPnt;
		internal EkScans Scs;
		/// <summary>
		/// The compiled template. CmPos is where the next item goes while compiling, and where the
		/// last item read starts while running; CmLastId and CmSkip are that item's id and payload
		/// length.
		/// </summary>
		internal MemoryStream CmStream;
		internal BinaryWriter CmWriter;
		internal BinaryReader CmReader;
		internal Int32 CmPos;
		internal Int32 CmLastId;
		internal Int32 CmSkip;
		internal Stream FOutStream;
		/// <summary>
		/// The last condition worked out, whether the last if block closed was taken, and for each
		/// SUM, CTN or CTS item the run of its scan in which it last started counting.
		/// </summary>
		internal Boolean FCondition;
		internal Boolean FLastIfTaken;
		internal Hashtable FCountRuns;

		public event EkOnScanBefore OnScanBefore;
		public event EkOnScanRecord OnScanRecord;
		public event EkOnScanEof OnScanEof;

		public EkUDFList UDFList
		{
			get
			{
				return FUDFList;
			}
			set
			{
				FUDFList = value;
			}
		}

		/// <summary>
		/// A field whose variable or data column is missing prints only its RTF codes, not its text.
		/// </summary>
		public Boolean eoClearMissedFields
		{
			get
			{
				return FeoClearMissedFields;
			}
			set
			{
				FeoClearMissedFields = value;
			}
		}

		public String InFile
		{
			get
			{
				return FInFile;
			}
			set
			{
				FInFile = value;
			}
		}

		public String OutFile
		{
			get
			{
				return FOutFile;
			}
			set
			{
				FOutFile = value;
			}
		}

		/// <summary>
		/// Compiles the template InFile, then runs it into OutFile.
		/// </summary>
		public void Execute()
		{
			PFile = File.ReadAllBytes(FInFile);
			CmStream = new MemoryStream();
			CmWriter = new BinaryWriter(CmStream);
			CmReader = new BinaryReader(CmStream);
			Scs = new EkScans();
			try
			{
				Compile();
				FOutStream = new FileStream(FOutFile, FileMode.Create);
				try
				{
					Run();
				}
				finally
				{
					FOutStream.Close();
				}
			}
			finally
			{
				Scs.Dispose();
			}
		}

		/// <summary>
		/// Writes the template into CmStream: the text between fields as blocks, each field as its
		/// item, each command through its compiler.
		/// </summary>
		internal void Compile()
		{
			FieldState info;
			EkRowContent row;
			EkFieldFormat format = default(EkFieldFormat);
			ArrayList args = new ArrayList();
			String text, codes, keyword;
			Int32 blockStart = 1, closePnt, kind, udfId;
			CmPos = 0;
			Pnt = 1;
			LastBoundaryPnt = -1;
			while ((KwdPnt = NextFieldPnt(Pnt)) > 0 && (closePnt = NextFieldPnt(KwdPnt + 2)) > 0)
			{
				if (KwdPnt > blockStart)
				{
					CmSaveBlocItem(blockStart, KwdPnt);
				}
				ReadFieldText(KwdPnt + 2, closePnt, out text, out codes);
				Pnt = closePnt + 2;
				kind = LanteVel.CyleTec.FieldKind(this, ref text, ref format);
				args.Clear();
				SplitArgs(text, ref args);
				keyword = args.Count > 0 ? (args[0] as String).ToLower() : "";
				if (Borland.Delphi.Units.System.Pos("(", keyword) > 0)
				{
					keyword = keyword.Substring(0, Borland.Delphi.Units.System.Pos("(", keyword) - 1);
				}
				info = default(FieldState);
				info.fldname = text;
				info.fldoutstr = codes;
				switch (keyword)
				{
				case "":
					CmSaveRawItem("\\\\" + codes);
					break;
				case "scan":
					LanteVel.CyleTec.CompileScanCommand(this, ref info, -3);
					break;
				case "scanentry":
					LanteVel.CyleTec.CompileScanCommand(this, ref info, -11);
					break;
				case "scanfooter":
					LanteVel.CyleTec.CompileScanCommand(this, ref info, -12);
					break;
				case "endscan":
					LanteVel.CyleTec.CompileScanCommand(this, ref info, -4);
					break;
				case "if":
					LanteVel.CyleTec.CompileIf(this, ref info);
					break;
				case "elsif":
					LanteVel.CyleTec.CompileElsIf(this, ref info);
					break;
				case "else":
					LanteVel.CyleTec.CompileElse(this, ref info);
					break;
				case "endif":
					LanteVel.CyleTec.CompileEndIf(this, ref info);
					break;
				default:
					if (kind == 1)
					{
						args.Clear();
						if (!ProcessUDFName(text, args, out udfId))
						{
							throw new EIllegalFunctionUse("Function not found: " + text);
						}
						CmSaveExprBeginItem(LanteVel.CyleTec.ExpressionRow(udfId, ref text, ref codes, ref format), true, false, (UInt16)Scs.CurrentScanNum);
						LanteVel.CyleTec.CompileArgs(this, udfId, args, 0, 0, 0);
						CmSaveExprEndItem();
					}
					else
					{
						row = DefineField(kind, text, AnsiText(KwdPnt, Pnt - KwdPnt), codes);
						CmSaveField(kind, ref row);
					}
					break;
				}
				blockStart = Pnt;
			}
			if (PFile.Length >= blockStart)
			{
				CmSaveBlocItem(blockStart, PFile.Length + 1);
			}
			if (Scs.ScLevel > 0)
			{
				if (Scs.CurrentTopScanInfo.EkLngId == 0)
				{
					throw new EIllegalScanUse("Error: \"endscan\" expected at the end of the template");
				}
				throw new EIllegalIFUse("Error: \"endif\" expected at the end of the template");
			}
		}

		/// <summary>
		/// Position of the next field delimiter (the RTF source "\\") at or after From, or 0. Every
		/// other backslash starts an RTF code and is passed over with the character after it.
		/// </summary>
		internal Int32 NextFieldPnt(Int32 From)
		{
			Int32 p = From;
			while (p < PFile.Length)
			{
				if (PFile[p - 1] == '\\')
				{
					if (PFile[p] == '\\')
					{
						return p;
					}
					p += 2;
				}
				else
				{
					p += 1;
				}
			}
			return 0;
		}

		/// <summary>
		/// Position after the RTF control word at P (its letters, number and delimiting space), or P
		/// when none starts there.
		/// </summary>
		internal Int32 ControlWordEnd(Int32 P)
		{
			Int32 q = P + 1;
			if (PFile[P - 1] != '\\' || q > PFile.Length || !Char.IsLetter((Char)PFile[q - 1]))
			{
				return P;
			}
			while (q <= PFile.Length && Char.IsLetter((Char)PFile[q - 1]))
			{
				q += 1;
			}
			if (q <= PFile.Length && PFile[q - 1] == '-')
			{
				q += 1;
			}
			while (q <= PFile.Length && Char.IsDigit((Char)PFile[q - 1]))
			{
				q += 1;
			}
			if (q <= PFile.Length && PFile[q - 1] == ' ')
			{
				q += 1;
			}
			return q;
		}

		/// <summary>
		/// The template bytes from the 1-based Start, one character each.
		/// </summary>
		internal String AnsiText(Int32 Start, Int32 Count)
		{
			StringBuilder result = new StringBuilder(Count);
			for (Int32 i = Start; i < Start + Count; i++)
			{
				result.Append((Char)PFile[i - 1]);
			}
			return result.ToString();
		}

		/// <summary>
		/// Splits the field's source between Start and End into its text and the RTF codes that an
		/// editor put inside it; \'hh, \{ and \} are characters of the text, line breaks are dropped.
		/// </summary>
		internal void ReadFieldText(Int32 Start, Int32 End, out String Text, out String Codes)
		{
			StringBuilder text = new StringBuilder(), codes = new StringBuilder();
			Int32 p = Start, q;
			while (p < End)
			{
				Char ch = (Char)PFile[p - 1];
				if (ch == '\\')
				{
					Char next = (Char)PFile[p];
					q = ControlWordEnd(p);
					if (q > p)
					{
						codes.Append(AnsiText(p, q - p));
						p = q;
					}
					else if (next == '\'' && p + 3 < End)
					{
						text.Append((Char)Convert.ToInt32(AnsiText(p + 2, 2), 16));
						p += 4;
					}
					else
					{
						if (next == '{' || next == '}')
						{
							text.Append(next);
						}
						else
						{
							codes.Append(AnsiText(p, 2));
						}
						p += 2;
					}
				}
				else
				{
					if (ch == '{' || ch == '}')
					{
						codes.Append(ch);
					}
					else if (ch != '\r' && ch != '\n')
					{
						text.Append(ch);
					}
					p += 1;
				}
			}
			Text = text.ToString();
			Codes = codes.ToString();
		}

		/// <summary>
		/// The EkRowContent of a plain field of the given kind (as FieldKind returns it).
		/// </summary>
		internal EkRowContent DefineField(Int32 Kind, String Text, String Stestf, String Sout)
		{
			EkRowContent result = default(EkRowContent);
			Int32 colon = Borland.Delphi.Units.System.Pos(":", Text), dataIndex;
			result.stestf = Stestf;
			result.sout = Sout;
			result.Dalias = "";
			result.Field = Text;
			result.NField = -1;
			result.ftype = EkRcTypes.rcsimple;
			result.DefinedType = EkRcTypes.rcsimple;
			result.Defined = true;
			if (Kind < 0)
			{
				result.Dalias = Text.Substring(0, colon - 1).ToUpper();
				result.Field = Text.Substring(colon).Trim('[', ']', '(', ')');
				result.ftype = EkRcTypes.rcdata;
				result.DefinedType = EkRcTypes.rcdata;
				result.Defined = Kind == -2;
				if (Kind == -2)
				{
					result.NField = Int32.Parse(result.Field, CultureInfo.InvariantCulture);
					dataIndex = CtoN(result.Dalias);
					if (dataIndex < 0 || dataIndex >= ReportData.Count || result.NField >= ReportData[dataIndex].ColumnsCount())
					{
						result.DefinedType = EkRcTypes.rcsimple;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Index in ReportData of a data alias, or of a letter a-z that names the sources in the
		/// order they were added; -1 for anything else.
		/// </summary>
		internal Int32 CtoN(String Alias)
		{
			Int32 result = ReportData.FindAlias(Alias);
			if (result < 0 && Alias.Length == 1 && Char.ToUpper(Alias[0]) >= 'A' && Char.ToUpper(Alias[0]) <= 'Z')
			{
				result = Char.ToUpper(Alias[0]) - 'A';
			}
			return result;
		}

		/// <summary>
		/// Splits Text at its top-level commas, outside quotes and brackets; an empty Text gives no
		/// item.
		/// </summary>
		internal void SplitArgs(String Text, ref ArrayList Args)
		{
			Int32 depth = 0, start = 0;
			Char quote = '\0';
			for (Int32 i = 0; i < Text.Length; i++)
			{
				Char ch = Text[i];
				if (quote != '\0')
				{
					if (ch == quote)
					{
						quote = '\0';
					}
				}
				else if (ch == '"' || ch == '\'' || ch == '~')
				{
					quote = ch;
				}
				else if (ch == '(' || ch == '[' || ch == '{')
				{
					depth += 1;
				}
				else if (ch == ')' || ch == ']' || ch == '}')
				{
					depth -= 1;
				}
				else if (ch == ',' && depth == 0)
				{
					Args.Add(Text.Substring(start, i - start).Trim());
					start = i + 1;
				}
			}
			if (Args.Count > 0 || Text.Trim().Length > 0)
			{
				Args.Add(Text.Substring(start).Trim());
			}
		}

		/// <summary>
		/// Splits a call NAME(arg, ...) into its arguments and finds the function's id: a built-in
		/// one's, else the index of the UDF. False when no function has the name.
		/// </summary>
		internal Boolean ProcessUDFName(String Text, ArrayList Args, out Int32 Id)
		{
			Int32 p = Borland.Delphi.Units.System.Pos("(", Text);
			String name = (p > 0 ? Text.Substring(0, p - 1) : Text).Trim().ToUpper();
			if (p > 0)
			{
				SplitArgs(Text.Substring(p, Text.Length - p - 1), ref Args);
			}
			foreach (EKBaseFunctionIDs function in BraviTo.Units.BraviTo.EkBaseFunctions)
			{
				if (function.name == name)
				{
					Id = function.id;
					return true;
				}
			}
			Id = FUDFList != null ? FUDFList.FindFunction(name) : -1;
			return FUDFList != null && Id > -1;
		}

		/// <summary>
		/// After a command field that stands alone in its paragraph, with only RTF codes between the
		/// paragraph's start (the \par or \pard before the field) and the field and between the field
		/// and the next \par: removes that \par and returns the codes after the field; otherwise
		/// returns "" and leaves Pnt where it is.
		/// </summary>
		internal String KillPar()
		{
			StringBuilder codes = new StringBuilder();
			Int32 p = KwdPnt - 1;
			while (p > 0 && ControlWord(p) != "\\par" && ControlWord(p) != "\\pard")
			{
				p -= 1;
			}
			if (CodesEnd(p > 0 ? ControlWordEnd(p) : 1, new StringBuilder()) == KwdPnt)
			{
				p = CodesEnd(Pnt, codes);
				if (ControlWord(p) == "\\par")
				{
					Pnt = ControlWordEnd(p);
					return codes.ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// The RTF control word at P without its delimiting space, or "".
		/// </summary>
		internal String ControlWord(Int32 P)
		{
			return P <= PFile.Length ? AnsiText(P, ControlWordEnd(P) - P).TrimEnd() : "";
		}

		/// <summary>
		/// Position of the first byte from P on that is not an RTF code (a control word other than
		/// \par, a brace, a line break); the codes before it go into Codes.
		/// </summary>
		internal Int32 CodesEnd(Int32 P, StringBuilder Codes)
		{
			Int32 q;
			while (P <= PFile.Length)
			{
				Char ch = (Char)PFile[P - 1];
				q = ControlWordEnd(P);
				if (q > P && ControlWord(P) != "\\par")
				{
					Codes.Append(AnsiText(P, q - P));
					P = q;
				}
				else if (ch == '{' || ch == '}')
				{
					Codes.Append(ch);
					P += 1;
				}
				else if (ch == '\r' || ch == '\n')
				{
					P += 1;
				}
				else
				{
					break;
				}
			}
			return P;
		}

		/// <summary>
		/// Defines a data field by its column name: NField becomes the column's index, and
		/// DefinedType rcsimple when the source or the column is missing.
		/// </summary>
		internal void DefineFieldNumber(ref EkRowContent R)
		{
			Int32 dataIndex = CtoN(R.Dalias);
			R.DefinedType = EkRcTypes.rcsimple;
			if (dataIndex >= 0 && dataIndex < ReportData.Count)
			{
				R.NField = ReportData[dataIndex].IndexOf(R.Field);
				if (R.NField >= 0)
				{
					R.DefinedType = EkRcTypes.rcdata;
				}
			}
		}

		/// <summary>
		/// Runs the compiled template into FOutStream.
		/// </summary>
		internal void Run()
		{
			FieldState info = default(FieldState);
			EkRowContent row = default(EkRowContent);
			EkScanInfo scan;
			Boolean output = false, condition = false, taken;
			Object result;
			String opening;
			FCountRuns = new Hashtable();
			FLastIfTaken = false;
			FCondition = false;
			CmStream.Position = 0;
			while (CmStream.Position < CmStream.Length)
			{
				CmReadItemInfo();
				switch (CmLastId)
				{
				case -5:
					CmReadBlocItem();
					FOutStream.Write(PFile, CmLastPnt - 1, Pnt - CmLastPnt);
					break;
				case -16:
					opening = "";
					CmReadRawItem(ref opening);
					WriteText(opening);
					break;
				case -1:
					LanteVel.CyleTec.RunFieldByName(ref info, this);
					break;
				case -2:
					LanteVel.CyleTec.RunFieldByNumber(ref info, this);
					break;
				case 0:
					CmReadField(ref row);
					if (VarList.ContainsKey(row.Field))
					{
						WriteValue(FieldValue(0, ref row), row.sout);
					}
					else
					{
						LanteVel.CyleTec.WriteField(ref info, this, ref row);
					}
					break;
				case 2:
				case 3:
				case 4:
				case 5:
					CmReadField(ref row);
					WriteValue(FieldValue(CmLastId, ref row), row.sout);
					break;
				case -13:
					CmReadExprBeginItem(ref row, ref output, ref condition, ref info.MScanNum);
					result = Calculate(ref row, info.MScanNum);
					if (output)
					{
						WriteValue(result, row.sout);
					}
					if (condition)
					{
						FCondition = result != null && !(result is DBNull) && Convert.ToBoolean(result);
					}
					break;
				case -23:
					CmReadIfItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum, ref info.MElseFlag);
					taken = info.MElseFlag ? !FLastIfTaken : FCondition;
					if (taken)
					{
						WriteText(info.fldoutstr + info.MPar);
					}
					else
					{
						Scs.CurrentScanInfo = Scs[info.MScanNum];
						if (!Scs.CurrentScanInfo.Balance)
						{
							LanteVel.CyleTec.SetIfBlockBalance(this, ref info);
						}
						WriteText(info.fldoutstr + Scs.CurrentScanInfo.EmptyBalance);
						CmStream.Position = Scs.CurrentScanInfo.EndCmPosition;
						CmReadItemInfo();
						CmReadEndIfItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
						WriteText(info.fldoutstr + info.MPar);
					}
					FLastIfTaken = taken;
					break;
				case -24:
					CmReadEndIfItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
					WriteText(info.fldoutstr + info.MPar);
					FLastIfTaken = true;
					break;
				case -3:
				case -21:
					if (CmLastId == -3)
					{
						CmReadScanItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
					}
					else
					{
						CmReadScanWhileItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
					}
					scan = Scs[info.MScanNum];
					Scs.CurrentScanInfo = scan;
					scan.RunCount += 1;
					if (OnScanBefore != null)
					{
						OnScanBefore(scan);
					}
					if (scan.DataItem != null && !scan.NoEof && !scan.IsWhile)
					{
						scan.DataItem.First();
					}
					if ((scan.DataItem != null && scan.DataItem.Eof()) || (scan.IsWhile && !FCondition))
					{
						opening = info.fldoutstr;
						LanteVel.CyleTec.SkipScanBlock(ref info, this, info.MPar);
						WriteText(opening + scan.EmptyBalance + info.fldoutstr + info.MPar);
					}
					else
					{
						WriteText(info.fldoutstr + info.MPar);
						scan.LoopCmPosition = scan.IsEntry ? scan.EntryCmPosition : (Int32)CmStream.Position;
						if (OnScanRecord != null)
						{
							OnScanRecord(scan);
						}
					}
					break;
				case -11:
					CmReadScanEntryItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
					WriteText(info.fldoutstr + info.MPar);
					break;
				case -22:
					CmReadScanSkipItem(ref info.MScanNum);
					if (Scs[info.MScanNum].DataItem != null)
					{
						Scs[info.MScanNum].DataItem.Next();
					}
					break;
				case -12:
				case -4:
					if (CmLastId == -12)
					{
						CmReadScanFooterItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
					}
					else
					{
						CmReadEndScanItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
					}
					scan = Scs[info.MScanNum];
					if (CmLastId == -12 || !scan.IsFooter)
					{
						if ((scan.DataItem == null || !scan.DataItem.Eof()) && (!scan.IsWhile || FCondition))
						{
							if (scan.NewPage)
							{
								WriteText("\\page ");
							}
							if (OnScanRecord != null)
							{
								OnScanRecord(scan);
							}
							if (!scan.IsEntry)
							{
								CmStream.Position = scan.CmPosition;
								CmReadItemInfo();
								CmReadScanItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
								WriteText(info.fldoutstr + info.MPar);
							}
							CmStream.Position = scan.LoopCmPosition;
							break;
						}
						if (OnScanEof != null)
						{
							OnScanEof(scan);
						}
					}
					WriteText(info.fldoutstr + info.MPar);
					break;
				default:
					CmStream.Position = CmStream.Position + CmSkip;
					break;
				}
			}
		}

		/// <summary>
		/// Works out the expression whose -13 item was just read: reads its argument items up to the
		/// matching -14 item, then applies the function.
		/// </summary>
		internal Object Calculate(ref EkRowContent R, UInt16 ScanNum)
		{
			ArrayList values = new ArrayList(), names = new ArrayList();
			EkRowContent arg = default(EkRowContent);
			Boolean output = false, condition = false;
			UInt16 argScanNum = 0;
			Int32 itemPos = CmPos;
			for (CmReadItemInfo(); CmLastId != -14; CmReadItemInfo())
			{
				if (CmLastId == -13)
				{
					CmReadExprBeginItem(ref arg, ref output, ref condition, ref argScanNum);
					values.Add(Calculate(ref arg, argScanNum));
				}
				else
				{
					CmReadField(ref arg);
					values.Add(FieldValue(CmLastId, ref arg));
				}
				names.Add(arg.Field);
			}
			switch (R.NField)
			{
			case -1:
			case -2:
			case -3:
				return Count(R.NField, values, names, itemPos, ScanNum);
			case -4:
				foreach (String name in names)
				{
					if (!VarList.ContainsKey(name))
					{
						EkReportVariable variable = new EkReportVariable();
						variable.Value = "";
						VarList.Add(name, variable);
					}
				}
				return null;
			case -5:
			case -6:
			case -7:
				return values[0];
			default:
				EkUDF function = FUDFList.Functions[R.NField];
				EkUDFEventArgs e = new EkUDFEventArgs();
				e.Args = values.ToArray();
				if (function.FOnCalculate != null)
				{
					function.FOnCalculate(function, e);
				}
				return e.Result;
			}
		}

		/// <summary>
		/// SUM (-1) adds the source to the destination variable, CTN (-2) counts the values that are
		/// not 0, CTS (-3) the ones not empty. The destination is created when missing, and is set to
		/// 0 at the item's first use in each run of its scan, unless NORESET is given and the item
		/// has counted before.
		/// </summary>
		internal Object Count(Int32 FuncId, ArrayList Values, ArrayList Names, Int32 ItemPos, UInt16 ScanNum)
		{
			String name = (String)Names[1];
			Object value = Values[0];
			Boolean empty = value == null || value is DBNull;
			Int32 run = ScanNum > 0 ? Scs[ScanNum].RunCount : 0;
			if (!VarList.ContainsKey(name))
			{
				VarList.Add(name, new EkReportVariable());
			}
			EkReportVariable destination = (EkReportVariable)VarList[name];
			if (!Object.Equals(FCountRuns[ItemPos], run))
			{
				if (Values.Count < 3 || !FCountRuns.ContainsKey(ItemPos))
				{
					destination.Value = 0m;
				}
				FCountRuns[ItemPos] = run;
			}
			if (FuncId == -1)
			{
				destination.Value = Convert.ToDecimal(destination.Value) + (empty ? 0m : Convert.ToDecimal(value));
			}
			else if (FuncId == -2 ? !empty && Convert.ToDecimal(value) != 0m : Convert.ToString(value).Trim().Length > 0)
			{
				destination.Value = Convert.ToDecimal(destination.Value) + 1m;
			}
			return destination.Value;
		}

		/// <summary>
		/// The value of a plain field item: a data column's, a variable's or a constant's; null for
		/// a missing column or variable.
		/// </summary>
		internal Object FieldValue(Int32 Id, ref EkRowContent R)
		{
			switch (Id)
			{
			case -1:
			case -2:
				if (!R.Defined)
				{
					DefineFieldNumber(ref R);
				}
				return R.DefinedType == EkRcTypes.rcdata ? ReportData[CtoN(R.Dalias)].GetItemByIndex(R.NField) : null;
			case 0:
				return VarList.ContainsKey(R.Field) ? (VarList[R.Field] as EkReportVariable).Value : null;
			case 2:
				return R.Field.Substring(1, R.Field.Length - 2);
			case 3:
				return Decimal.Parse(R.Field, NumberStyles.Float, CultureInfo.InvariantCulture);
			case 4:
				return DateTime.ParseExact(R.Field.Substring(1, R.Field.Length - 2), "yyyy-MM-dd", CultureInfo.InvariantCulture);
			default:
				return String.Compare(R.Field, "TRUE", StringComparison.OrdinalIgnoreCase) == 0;
			}
		}

		/// <summary>
		/// Writes a value as RTF text (\, { and } escaped, characters above 127 as \uN?), then the
		/// field's RTF codes.
		/// </summary>
		internal void WriteValue(Object Value, String Sout)
		{
			StringBuilder text = new StringBuilder();
			foreach (Char ch in Convert.ToString(Value))
			{
				if (ch == '\\' || ch == '{' || ch == '}')
				{
					text.Append('\\').Append(ch);
				}
				else if (ch > (Char)127)
				{
					text.Append("\\u").Append(((Int16)ch).ToString(CultureInfo.InvariantCulture)).Append('?');
				}
				else
				{
					text.Append(ch);
				}
			}
			WriteText(text.ToString() + Sout);
		}

		internal void WriteText(AnsiString Text)
		{
			FOutStream.Write(Text.Data, 0, Text.Data.Length);
		}

		internal void WriteText(String Text)
		{
			AnsiString text = default(AnsiString);
			text.Data = Borland.Delphi.Units.System.__nb13b4484d67b9c3774c37499(Text);
			WriteText(text);
		}

		/// <summary>
		/// Items of the compiled stream: a header (Int16 id, Int32 payload length), then the payload.
		/// </summary>
		internal void CmBeginItem(Int32 Id)
		{
			CmStream.Position = CmPos;
			CmWriter.Write((Int16)Id);
			CmWriter.Write(0);
		}

		internal void CmEndItem()
		{
			Int32 end = (Int32)CmStream.Position;
			CmStream.Position = CmPos + 2;
			CmWriter.Write(end - CmPos - 6);
			CmStream.Position = end;
			CmPos = end;
		}

		internal void CmReadItemInfo()
		{
			CmPos = (Int32)CmStream.Position;
			CmLastId = CmReader.ReadInt16();
			CmSkip = CmReader.ReadInt32();
		}

		internal void CmSaveBlocItem(Int32 Start, Int32 End)
		{
			CmBeginItem(-5);
			CmWriter.Write(Start);
			CmWriter.Write(End);
			CmEndItem();
		}

		internal void CmReadBlocItem()
		{
			CmLastPnt = CmReader.ReadInt32();
			Pnt = CmReader.ReadInt32();
		}

		internal void CmSaveRawItem(String S)
		{
			CmBeginItem(-16);
			CmWriter.Write(S);
			CmEndItem();
		}

		internal void CmReadRawItem(ref String S)
		{
			S = CmReader.ReadString();
		}

		/// <summary>
		/// NField, DefinedType and Defined come first, so that CmUpdateField finds them.
		/// </summary>
		internal void CmWriteRow(ref EkRowContent R)
		{
			CmWriter.Write(R.NField);
			CmWriter.Write((Byte)R.DefinedType);
			CmWriter.Write(R.Defined);
			CmWriter.Write((Byte)R.ftype);
			CmWriter.Write(R.stestf ?? "");
			CmWriter.Write(R.sout ?? "");
			CmWriter.Write(R.Dalias ?? "");
			CmWriter.Write(R.Field ?? "");
		}

		internal void CmSaveField(Int32 Id, ref EkRowContent R)
		{
			CmBeginItem(Id);
			CmWriteRow(ref R);
			CmEndItem();
		}

		internal void CmReadField(ref EkRowContent R)
		{
			R.NField = CmReader.ReadInt32();
			R.DefinedType = (EkRcTypes)CmReader.ReadByte();
			R.Defined = CmReader.ReadBoolean();
			R.ftype = (EkRcTypes)CmReader.ReadByte();
			R.stestf = CmReader.ReadString();
			R.sout = CmReader.ReadString();
			R.Dalias = CmReader.ReadString();
			R.Field = CmReader.ReadString();
		}

		/// <summary>
		/// Rewrites the definition of the field item that starts at CmPos, and leaves the stream
		/// after the item.
		/// </summary>
		internal void CmUpdateField(Int32 NField, EkRcTypes DefinedType, Boolean Defined)
		{
			CmStream.Position = CmPos + 6;
			CmWriter.Write(NField);
			CmWriter.Write((Byte)DefinedType);
			CmWriter.Write(Defined);
			CmStream.Position = CmPos + 6 + CmSkip;
		}

		internal void CmSaveExprBeginItem(EkRowContent R, Boolean Output, Boolean Condition, UInt16 ScanNum)
		{
			CmBeginItem(-13);
			CmWriteRow(ref R);
			CmWriter.Write(Output);
			CmWriter.Write(Condition);
			CmWriter.Write(ScanNum);
			CmEndItem();
		}

		internal void CmReadExprBeginItem(ref EkRowContent R, ref Boolean Output, ref Boolean Condition, ref UInt16 ScanNum)
		{
			CmReadField(ref R);
			Output = CmReader.ReadBoolean();
			Condition = CmReader.ReadBoolean();
			ScanNum = CmReader.ReadUInt16();
		}

		internal void CmSaveExprEndItem()
		{
			CmBeginItem(-14);
			CmEndItem();
		}

		/// <summary>
		/// A command item: the command field's RTF codes, the codes that stood in place of its
		/// line, and its block's number.
		/// </summary>
		internal void CmSaveCommandItem(Int32 Id, String Fldoutstr, String MPar, UInt16 ScanNum)
		{
			CmBeginItem(Id);
			CmWriter.Write(Fldoutstr ?? "");
			CmWriter.Write(MPar ?? "");
			CmWriter.Write(ScanNum);
			CmEndItem();
		}

		internal void CmReadCommandItem(ref String Fldoutstr, ref String MPar, ref UInt16 ScanNum)
		{
			Fldoutstr = CmReader.ReadString();
			MPar = CmReader.ReadString();
			ScanNum = CmReader.ReadUInt16();
		}

		internal void CmSaveScanItem(ref String Fldoutstr, ref String MPar, UInt16 ScanNum)
		{
			CmSaveCommandItem(-3, Fldoutstr, MPar, ScanNum);
		}

		internal void CmReadScanItem(ref String Fldoutstr, ref String MPar, ref UInt16 ScanNum)
		{
			CmReadCommandItem(ref Fldoutstr, ref MPar, ref ScanNum);
		}

		internal void CmSaveScanWhileItem(ref String Fldoutstr, ref String MPar, UInt16 ScanNum)
		{
			CmSaveCommandItem(-21, Fldoutstr, MPar, ScanNum);
		}

		internal void CmReadScanWhileItem(ref String Fldoutstr, ref String MPar, ref UInt16 ScanNum)
		{
			CmReadCommandItem(ref Fldoutstr, ref MPar, ref ScanNum);
		}

		internal void CmSaveScanEntryItem(ref String Fldoutstr, ref String MPar, UInt16 ScanNum)
		{
			CmSaveCommandItem(-11, Fldoutstr, MPar, ScanNum);
		}

		internal void CmReadScanEntryItem(ref String Fldoutstr, ref String MPar, ref UInt16 ScanNum)
		{
			CmReadCommandItem(ref Fldoutstr, ref MPar, ref ScanNum);
		}

		internal void CmSaveScanFooterItem(ref String Fldoutstr, ref String MPar, UInt16 ScanNum)
		{
			CmSaveCommandItem(-12, Fldoutstr, MPar, ScanNum);
		}

		internal void CmReadScanFooterItem(ref String Fldoutstr, ref String MPar, ref UInt16 ScanNum)
		{
			CmReadCommandItem(ref Fldoutstr, ref MPar, ref ScanNum);
		}

		internal void CmSaveEndScanItem(ref String Fldoutstr, ref String MPar, UInt16 ScanNum)
		{
			CmSaveCommandItem(-4, Fldoutstr, MPar, ScanNum);
		}

		internal void CmReadEndScanItem(ref String Fldoutstr, ref String MPar, ref UInt16 ScanNum)
		{
			CmReadCommandItem(ref Fldoutstr, ref MPar, ref ScanNum);
		}

		internal void CmSaveScanSkipItem(UInt16 ScanNum)
		{
			CmBeginItem(-22);
			CmWriter.Write(ScanNum);
			CmEndItem();
		}

		internal void CmReadScanSkipItem(ref UInt16 ScanNum)
		{
			ScanNum = CmReader.ReadUInt16();
		}

		/// <summary>
		/// An if item is a command item with the else flag after it.
		/// </summary>
		internal void CmSaveIfItem(ref String Fldoutstr, ref String MPar, UInt16 ScanNum, Boolean ElseFlag)
		{
			CmBeginItem(-23);
			CmWriter.Write(Fldoutstr ?? "");
			CmWriter.Write(MPar ?? "");
			CmWriter.Write(ScanNum);
			CmWriter.Write(ElseFlag);
			CmEndItem();
		}

		internal void CmReadIfItem(ref String Fldoutstr, ref String MPar, ref UInt16 ScanNum, ref Boolean ElseFlag)
		{
			CmReadCommandItem(ref Fldoutstr, ref MPar, ref ScanNum);
			ElseFlag = CmReader.ReadBoolean();
		}

		internal void CmSaveEndIfItem(ref String Fldoutstr, ref String MPar, UInt16 ScanNum)
		{
			Scs[ScanNum].EndCmPosition = CmPos;
			CmSaveCommandItem(-24, Fldoutstr, MPar, ScanNum);
		}

		internal void CmReadEndIfItem(ref String Fldoutstr, ref String MPar, ref UInt16 ScanNum)
		{
			CmReadCommandItem(ref Fldoutstr, ref MPar, ref ScanNum);
		}
	}

	[TUnitName("LanteVel")]
	public class EkImageFormatArgs
	{
	}

	/// <summary>
	/// The template's scan and if blocks: all of them by number, and while compiling the stack of
	/// the open ones.
	/// </summary>
	[TUnitName("LanteVel")]
	public class EkScans : IDisposable
	{
		internal ArrayList FScans = new ArrayList();
		internal ArrayList FOpen = new ArrayList();
		internal EkScanInfo FLastExited;
		/// <summary>
		/// While running, the block being run or skipped.
		/// </summary>
		public EkScanInfo CurrentScanInfo;

		public EkScanInfo this[Int32 Number]
		{
			get
			{
				return (EkScanInfo)FScans[Number - 1];
			}
		}

		public Int32 ScCount
		{
			get
			{
				return FScans.Count;
			}
		}

		public Int32 ScLevel
		{
			get
			{
				return FOpen.Count;
			}
		}

		public EkScanInfo CurrentTopScanInfo
		{
			get
			{
				return ScLevel > 0 ? (EkScanInfo)FOpen[ScLevel - 1] : null;
			}
		}

		/// <summary>
		/// Number of the innermost open block, 0 outside any block.
		/// </summary>
		public Int32 CurrentScanNum
		{
			get
			{
				return ScLevel > 0 ? CurrentTopScanInfo.Number : 0;
			}
		}

		public Int32 ScanPnt
		{
			get
			{
				return CurrentScanInfo.ScanPnt;
			}
		}

		/// <summary>
		/// How many nested blocks the elsif commands of the innermost if chain have opened; an if
		/// nested in one of its branches has its own count.
		/// </summary>
		public UInt16 ScElsIfCount
		{
			get
			{
				return ScLevel > 0 ? CurrentTopScanInfo.ElsIfHead.ElsIfCount : (UInt16)0;
			}
			set
			{
				CurrentTopScanInfo.ElsIfHead.ElsIfCount = value;
			}
		}

		/// <summary>
		/// Opens a block numbered ScCount + 1. An else (5) or elsif (7) block goes on the chain of
		/// the block that was closed just before it.
		/// </summary>
		public void EnterScan(Int32 CmPosition, Int32 ScanPnt, EkReportDataItem DataItem, Boolean NewPage, Boolean NoEof, Boolean IsWhile, String WhileString, Int32 EkLngId)
		{
			EkScanInfo info = new EkScanInfo();
			info.Number = (UInt16)(ScCount + 1);
			info.CmPosition = CmPosition;
			info.ScanPnt = ScanPnt;
			info.DataItem = DataItem;
			info.NewPage = NewPage;
			info.NoEof = NoEof;
			info.IsWhile = IsWhile;
			info.WhileString = WhileString;
			info.EkLngId = EkLngId;
			info.ElsIfHead = (EkLngId == 5 || EkLngId == 7) ? FLastExited.ElsIfHead : info;
			FScans.Add(info);
			FOpen.Add(info);
		}

		public void ExitScan()
		{
			FLastExited = CurrentTopScanInfo;
			FOpen.RemoveAt(ScLevel - 1);
		}

		public void SetScanEntry(Int32 CmPosition, Int32 Pnt)
		{
			CurrentTopScanInfo.IsEntry = true;
			CurrentTopScanInfo.EntryCmPosition = CmPosition;
		}

		public void SetScanFooter(Int32 CmPosition, Int32 Pnt)
		{
			CurrentTopScanInfo.IsFooter = true;
		}

		public void Dispose()
		{
			foreach (EkScanInfo info in FScans)
			{
				info.Dispose();
			}
			FScans.Clear();
			FOpen.Clear();
			FLastExited = null;
			CurrentScanInfo = null;
		}
	}
}
