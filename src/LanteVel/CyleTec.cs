/*
 * Compiles report template commands (scan blocks, scanentry, scanfooter, endscan, if, elsif, else,
 * endif and function calls) into items in the compiled stream, and writes field values while the
 * report runs. The Compile methods split a command's text, check it against the open scan level
 * and the language control table, and write expression items first, then the block item, then
 * enter or exit a scan level on Scs. FieldKind classifies each field or argument text, and
 * CompileArgs writes nested calls recursively between begin and end items. At run time the
 * Run/Write methods read field items back, and the balance walkers read an if or scan block to its
 * matching end item. They store the block's leftover braces in CurrentScanInfo.EmptyBalance.
 */
namespace LanteVel
{
    using Borland.Delphi;
    using System;
    using System.Collections;
    using System.Data;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using AldaTec;

    #pragma warning disable 162, 219, 414
    
    /// <summary>
    /// Represents a custom RTF Report document.
    /// </summary>
    public partial class CyleTec : EkBaseRTFReport
    {
        /// <summary>
        /// Takes the spaces outside quotes and [ ] out of a field's text and tells its kind: -1 data
        /// field by name, -2 by number, 0 report variable, 1 function call, 2 string, 3 number,
        /// 4 date, 5 True or False. There are no format functions, so Format stays zero.
        /// </summary>
        private static Int32 FieldKind([In] CyleTec Self, ref String Expr, ref BraviTo.EkFieldFormat Format)
        {
            // Holds the quote character that opened the current literal, or '\0' outside any
            // literal; only the same character closes it, so "it's" keeps its apostrophe.
            Char quote = '\0';
            // Bracket depth; spaces are kept while it is above zero, so names like [First Name]
            // stay whole.
            Int32 brackets = 0, colon, paren;
            String result = "";
            Decimal number;
            // Example: the text Sum( a , "x y" ) becomes Sum(a,"x y"). The spaces around a and the
            // comma are dropped, and the space inside the quotes is kept.
            foreach (Char ch in Expr)
            {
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
                else if (ch == '[' || ch == ']')
                {
                    // The brackets themselves are still appended below; only the depth changes
                    // here.
                    brackets += ch == '[' ? 1 : -1;
                }
                else if (ch == ' ' && brackets == 0)
                {
                    // Only spaces outside quotes and outside brackets are skipped; every other
                    // character, including quote marks, reaches result.
                    continue;
                }
                result += ch;
            }
            // The stripped text is written back, so callers such as CompileArgs and
            // CompileScanCommand pass on the space-free form to DefineField and ProcessUDFName.
            Expr = result;
            Format = default(BraviTo.EkFieldFormat);
            colon = result.IndexOf(':');
            paren = result.IndexOf('(');
            // Checks run in a fixed order, so "12" in quotes is a string (2), not a number. A text
            // that starts and ends with the same quote mark needs at least two characters.
            if (result.Length > 1 && (result[0] == '"' || result[0] == '\'' || result[0] == '~') && result[result.Length - 1] == result[0])
            {
                return 2;
            }
            // Text wrapped in braces, such as {01.02.2020}, is taken as a date without checking
            // its contents.
            if (result.Length > 1 && result[0] == '{' && result[result.Length - 1] == '}')
            {
                return 4;
            }
            // The comparison ignores case, so true, True and TRUE all give 5.
            if (String.Compare(result, "TRUE", true) == 0 || String.Compare(result, "FALSE", true) == 0)
            {
                return 5;
            }
            // Float style with the invariant culture accepts 1.5, -3 and 1.5e3 but not 1,5, which
            // falls through to the checks below.
            if (Decimal.TryParse(result, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
            {
                return 3;
            }
            // A colon before any parenthesis marks a data field. Example: A:B(1) has colon 1 and
            // paren 3, so it is a data field. F(a:b) has paren 1 before colon 3, so it goes on to
            // the call check.
            if (colon > 0 && (paren < 0 || paren > colon))
            {
                // CUST:(2) has colon 4 and paren 5, directly after the colon, so it is a field by
                // number (-2). CUST:NAME is a field by name (-1).
                return paren == colon + 1 ? -2 : -1;
            }
            // A parenthesis after the first character plus a closing ')' at the end makes a
            // function call. A text starting with '(' never qualifies, since paren must be above
            // zero.
            if (paren > 0 && result.EndsWith(")"))
            {
                return 1;
            }
            // Everything else is a report variable, including an empty or all-space text, which
            // fails every test above.
            return 0;
        }

        private static void WriteDataValue([In] ref FieldState info, [In] CyleTec Self, Int32 DataIndex, Int32 NField, ref BraviTo.EkFieldFormat Format, ref String Sout)
        {
            // Writes item NField of the data set at DataIndex in ReportData through WriteValue,
            // together with the field's output text Sout.
            Self.WriteValue(Self.ReportData[DataIndex].GetItemByIndex(NField), Sout);
        }

        /// <summary>
        /// The EkRowContent of an expression: NField is the function's id.
        /// </summary>
        private static AldaTec.EkRowContent ExpressionRow(Int32 FuncId, ref String Expr, ref String OutText, ref BraviTo.EkFieldFormat Format)
        {
            // Builds a simple, already defined row so that the run-time reader needs no lookup;
            // both stestf and Field hold the expression text.
            AldaTec.EkRowContent result = default(AldaTec.EkRowContent);
            result.stestf = Expr;
            result.sout = OutText;
            result.Dalias = "";
            result.Field = Expr;
            result.NField = FuncId;
            result.fmt = Format;
            // Expression rows are always rcsimple with no data set alias, unlike the data field
            // rows made by DefineField.
            result.ftype = AldaTec.EkRcTypes.rcsimple;
            result.DefinedType = AldaTec.EkRcTypes.rcsimple;
            result.Defined = true;
            return result;
        }

        /// <summary>
        /// Compiles the arguments of a call after its -13 item: a nested call as its own -13 / -14
        /// pair (with OutFlag and CondFlag as its flags, one Level deeper), anything else as a plain
        /// field item. The count must lie within the function's bounds.
        /// </summary>
        private static void CompileArgs([In] CyleTec Self, Int32 FuncId, ArrayList Args, Int32 Level, Int32 OutFlag, Int32 CondFlag)
        {
            Int32 argMin = 0, argMax = 0, kind, udfId;
            String name = "", arg, outText = "";
            BraviTo.EkFieldFormat format = default(BraviTo.EkFieldFormat);
            ArrayList udfArgs;
            AldaTec.EkRowContent row;
            // Negative ids are built-in functions looked up in the EkBaseFunctions table; zero and
            // above index UDFList.Functions directly.
            if (FuncId < 0)
            {
                // The whole table is scanned, so the last entry with a matching id wins. If none
                // matches, name stays empty and both bounds stay 0, so only an empty argument list
                // passes the check below.
                foreach (BraviTo.EKBaseFunctionIDs function in BraviTo.Units.BraviTo.EkBaseFunctions)
                {
                    if (function.id == FuncId)
                    {
                        name = function.name;
                        argMin = function.argmin;
                        argMax = function.argmax;
                    }
                }
            }
            else
            {
                name = Self.UDFList.Functions[FuncId].FunctionName;
                argMin = Self.UDFList.Functions[FuncId].ArgMinCount;
                argMax = Self.UDFList.Functions[FuncId].ArgMaxCount;
            }

            // Example: a function with bounds 1 to 3 called with four arguments throws "takes 1 to
            // 3 arguments, not 4" before anything is written for its arguments.
            if (Args.Count < argMin || Args.Count > argMax)
            {
                throw new BraviTo.EIllegalFunctionUse("Illegal function use: " + name + " takes " + argMin.ToString() + " to " + argMax.ToString() + " arguments, not " + Args.Count.ToString());
            }

            foreach (String argText in Args)
            {
                arg = argText;
                // FieldKind strips the spaces from arg and resets format for every argument, so
                // the format from one argument never carries into the next.
                kind = LanteVel.CyleTec.FieldKind(Self, ref arg, ref format);
                if (kind == 1)
                {
                    udfArgs = new ArrayList();
                    // ProcessUDFName resolves the call to its id and fills udfArgs with its own
                    // argument texts; a name it cannot resolve stops compilation.
                    if (!Self.ProcessUDFName(arg, udfArgs, out udfId))
                    {
                        throw new BraviTo.EIllegalFunctionUse("Function not found: " + arg);
                    }

                    // The nested call gets this call's OutFlag and CondFlag and the scan number of
                    // the current scan level; its own arguments then get zero flags.
                    Self.CmSaveExprBeginItem(LanteVel.CyleTec.ExpressionRow(udfId, ref arg, ref outText, ref format), OutFlag != 0, CondFlag != 0, (UInt16)Self.Scs.CurrentScanNum);
                    // The recursion writes the nested call's arguments between its begin item and
                    // the end item written next, so the items of a call always nest properly.
                    LanteVel.CyleTec.CompileArgs(Self, udfId, udfArgs, Level + 1, 0, 0);
                    Self.CmSaveExprEndItem();
                }
                else
                {
                    // Fields, variables and literals are defined from their kind and written as
                    // one item, with the same text as both name and output.
                    row = Self.DefineField(kind, arg, arg, "");
                    Self.CmSaveField(kind, ref row);
                }
            }
        }

        private static void WriteField([In] ref FieldState info, [In] CyleTec Self, ref EkRowContent R)
        {
            Int32 dataIndex;
            // Simple rows (literals and expressions) write stestf, the source text, unless
            // eoClearMissedFields is set; then they write sout.
            if (R.DefinedType == AldaTec.EkRcTypes.rcsimple)
            {
                if (!Self.eoClearMissedFields)
                {
                    Self.WriteText(R.stestf);
                }
                else
                {
                    Self.WriteText(R.sout);
                }
            }
            else
            {
                // Data field rows find their data set through CtoN on the row's alias.
                dataIndex = Self.CtoN(R.Dalias);
                if (Self.ReportData[dataIndex].Eof())
                {
                    // Once the data set is at its end no value is read; a space and the output
                    // text are written in its place.
                    Self.WriteText(" " + R.sout);
                }
                else
                {
                    LanteVel.CyleTec.WriteDataValue(ref info, Self, dataIndex, R.NField, ref R.fmt, ref R.sout);
                }
            }
        }

        private static void RunFieldByNumber([In] ref FieldState info, [In] CyleTec Self)
        {
            AldaTec.EkRowContent row = default(AldaTec.EkRowContent);
            // Field-by-number items are resolved at compile time, so the row read from the stream
            // can be written at once.
            Self.CmReadField(ref row);
            LanteVel.CyleTec.WriteField(ref info, Self, ref row);
        }

        private static void RunFieldByName([In] ref FieldState info, [In] CyleTec Self)
        {
            AldaTec.EkRowContent row = default(AldaTec.EkRowContent);
            Self.CmReadField(ref row);
            // A field compiled by name is resolved to its number the first time it is met at run
            // time.
            if (!row.Defined)
            {
                Self.DefineFieldNumber(ref row);
                row.Defined = true;
                // The stream is moved back to CmPos before the update, and CmUpdateField rewrites
                // NField, DefinedType and Defined there. A later read of the same item then skips
                // this step.
                Self.CmStream.Position = Self.CmPos;
                Self.CmUpdateField(row.NField, row.DefinedType, row.Defined);
            }

            LanteVel.CyleTec.WriteField(ref info, Self, ref row);
        }

        private static void CompileEndIf([In] CyleTec Self, [In] ref FieldState info)
        {
            ArrayList udfArgs, args;
            String command;
            String empty = "";
            args = new ArrayList();
            udfArgs = new ArrayList();
            command = info.fldname;
            // SplitArgs breaks the command text into its parts; endif takes no further part, so
            // more than one is an error.
            Self.SplitArgs(command, ref args);
            try
            {
                if (args.Count > 1)
                {
                    throw new BraviTo.EIllegalIFUse("Illegal using of \"endif\" command: " + info.fldname);
                }

                // endif is legal only inside an open level, and only where column 6 of
                // EkBaseLangControl allows it for the language of the innermost scan.
                if (Self.Scs.ScLevel > 0)
                {
                    if (!BraviTo.Units.BraviTo.EkBaseLangControl[Self.Scs.CurrentTopScanInfo.EkLngId, 6])
                    {
                        throw new BraviTo.EIllegalIFUse("Error: \"endif\" is not expected: " + info.fldname);
                    }

                    // Each elsif leaves one extra scan level open and raises ScElsIfCount. For if,
                    // elsif, elsif, endif, the count is 2, so two endif items with empty text
                    // close those levels before the real endif closes the if itself.
                    while (Self.Scs.ScElsIfCount > 0)
                    {
                        Self.CmSaveEndIfItem(ref empty, ref empty, (UInt16)Self.Scs.CurrentScanNum);
                        Self.Scs.ExitScan();
                        Self.Scs.ScElsIfCount = (UInt16)(Self.Scs.ScElsIfCount - 1);
                    }
                    // KillPar supplies the paragraph text stored with the endif item.
                    info.MPar = Self.KillPar();
                    Self.CmSaveEndIfItem(ref info.fldoutstr, ref info.MPar, (UInt16)Self.Scs.CurrentScanNum);
                    Self.Scs.ExitScan();
                }
                else
                {
                    throw new BraviTo.EIllegalIFUse("Error: \"endif\" must be after \"if\": " + info.fldname);
                }
            }
            finally
            {
                // Both lists are freed even when a check throws; udfArgs is only created here so
                // that it is freed on the same path.
                if (args != null)
                {
                    TObjectHelper.Free(args);
                }

                if (udfArgs != null)
                {
                    TObjectHelper.Free(udfArgs);
                }
            }

        }
        
        private static void CompileIf([In] CyleTec Self, [In] ref FieldState info)
        {
            ArrayList udfArgs;
            EkReportDataItem dataItem;
            Boolean newPage, noEof;
            String condition;
            Int32 len, udfId;
            ArrayList args = new ArrayList();
            udfArgs = new ArrayList();
            String command = info.fldname;
            Self.SplitArgs(command, ref args);
            try
            {
                // The whole condition must be a single part, such as if(IsEmpty(X)); a second part
                // is rejected.
                if (args.Count > 1)
                {
                    throw new BraviTo.EIllegalIFUse("Illegal using of \"if\" command: " + info.fldname);
                }

                newPage = false;
                noEof = false;
                // The condition must end in ')', as it is compiled as one function call.
                len = (args[0] as String).Length;
                if ((args[0] as String)[len - 1] != ')')
                {
                    throw new BraviTo.EIllegalIFUse("Illegal using of \"if\" keyword: " + (args[0] as String));
                }

                condition = (args[0] as String).Trim();
                udfArgs.Clear();
                // The condition is compiled as a call: ProcessUDFName splits it into the function
                // id and its argument texts.
                Self.ProcessUDFName(condition, udfArgs, out udfId);
                String outText = "";
                BraviTo.EkFieldFormat format = default(BraviTo.EkFieldFormat);
                // The condition expression is written before the if item, with the condition flag
                // set, so a reader meets it first.
                Self.CmSaveExprBeginItem(LanteVel.CyleTec.ExpressionRow(udfId, ref condition, ref outText, ref format), false, true, (UInt16)Self.Scs.CurrentScanNum);
                LanteVel.CyleTec.CompileArgs(Self, udfId, udfArgs, 0, 0, 0);
                Self.CmSaveExprEndItem();
                // MCmpos is taken after the expression items, so the position stored for the scan
                // points at the if item itself. SetIfBlockBalance later seeks there and reads an
                // if item.
                info.MCmpos = Self.CmPos;
                info.MPar = Self.KillPar();
                dataItem = null;
                // The if item carries the number of the scan level about to be entered (ScCount +
                // 1), and its else flag is false.
                Self.CmSaveIfItem(ref info.fldoutstr, ref info.MPar, (UInt16)(Self.Scs.ScCount + 1), false);
                // The if is entered as a scan level of kind 4, with no data item, no new page and
                // no eof option, but with the condition flag set and the condition text.
                Self.Scs.EnterScan(info.MCmpos, Self.Pnt, dataItem, newPage, noEof, true, condition, 4);
                // Only the first block keyword after a reset sets LastBoundaryPnt; later ones
                // leave it at the first KwdPnt.
                if (Self.LastBoundaryPnt == -1)
                {
                    Self.LastBoundaryPnt = Self.KwdPnt;
                }
            }
            finally
            {
                if (args != null)
                {
                    TObjectHelper.Free(args);
                }

                if (udfArgs != null)
                {
                    TObjectHelper.Free(udfArgs);
                }
            }

        }
        
        private static void CompileElse([In] CyleTec Self, [In] ref FieldState info)
        {
            ArrayList udfArgs;
            EkReportDataItem dataItem;
            Boolean newPage, noEof;
            String whileText;
            ArrayList args = new ArrayList();
            udfArgs = new ArrayList();
            String command;
            String emptyOut = "";
            command = info.fldname;
            Self.SplitArgs(command, ref args);
            try
            {
                // else takes no condition, so only one part is accepted.
                if (args.Count > 1)
                {
                    throw new BraviTo.EIllegalIFUse("Illegal using of \"Else\" command: " + info.fldname);
                }

                if (Self.Scs.ScLevel > 0)
                {
                    // Column 5 of EkBaseLangControl decides whether else is allowed in the
                    // language of the innermost open scan.
                    if (!BraviTo.Units.BraviTo.EkBaseLangControl[Self.Scs.CurrentTopScanInfo.EkLngId, 5])
                    {
                        throw new BraviTo.EIllegalIFUse("Error: \"else\" is not expected: " + info.fldname);
                    }

                    // else first closes the running if branch with an endif item that carries the
                    // keyword's output text and paragraph.
                    info.MPar = Self.KillPar();
                    Self.CmSaveEndIfItem(ref info.fldoutstr, ref info.MPar, (UInt16)Self.Scs.CurrentScanNum);
                    Self.Scs.ExitScan();
                }
                else
                {
                    throw new BraviTo.EIllegalIFUse("Error: \"else\" must be after \"if\": " + info.fldname);
                }

                // A new branch opens at the current position with an if item whose else flag is
                // set and whose texts are empty. No condition expression precedes it.
                info.MCmpos = Self.CmPos;
                dataItem = null;
                whileText = "";
                newPage = false;
                noEof = false;
                info.MPar = "";
                Self.CmSaveIfItem(ref emptyOut, ref info.MPar, (UInt16)(Self.Scs.ScCount + 1), true);
                // The else branch is entered as a level of kind 5 with an empty while text.
                Self.Scs.EnterScan(info.MCmpos, Self.Pnt, dataItem, newPage, noEof, true, whileText, 5);
            }
            finally
            {
                if (args != null)
                {
                    TObjectHelper.Free(args);
                }

                if (udfArgs != null)
                {
                    TObjectHelper.Free(udfArgs);
                }
            }

        }
        
        private static void CompileElsIf([In] CyleTec Self, [In] ref FieldState info)
        {
            ArrayList udfArgs;
            EkReportDataItem dataItem;
            Boolean newPage, noEof;
            String condition;
            Int32 len, udfId;
            ArrayList args = new ArrayList();
            udfArgs = new ArrayList();
            String command = info.fldname;
            Self.SplitArgs(command, ref args);
            try
            {
                if (args.Count > 1)
                {
                    throw new BraviTo.EIllegalIFUse("Illegal using of \"elsif\" command: " + info.fldname);
                }

                // Like if, the elsif condition must be a single part ending in ')'.
                len = (args[0] as String).Length;
                if ((args[0] as String)[len - 1] != ')')
                {
                    throw new BraviTo.EIllegalIFUse("Illegal using of \"elsif\" keyword: " + (args[0] as String));
                }

                if (Self.Scs.ScLevel > 0)
                {
                    // Column 7 of EkBaseLangControl decides whether elsif is allowed in the
                    // innermost scan's language.
                    if (!BraviTo.Units.BraviTo.EkBaseLangControl[Self.Scs.CurrentTopScanInfo.EkLngId, 7])
                    {
                        throw new BraviTo.EIllegalIFUse("Error: \"elseif\" is not expected: " + info.fldname);
                    }

                    // The previous branch is closed with an endif item whose output and paragraph
                    // texts are both empty.
                    info.MPar = "";
                    String emptyOut = "";
                    Self.CmSaveEndIfItem(ref emptyOut, ref info.MPar, (UInt16)Self.Scs.CurrentScanNum);
                    Self.Scs.ExitScan();
                }
                else
                {
                    throw new BraviTo.EIllegalIFUse("Error: \"elseif\" must be after \"if\": " + info.fldname);
                }

                // elsif opens two levels. The first is an else-like wrapper (else flag set, kind
                // 5) that carries the keyword's output text. The second is the conditional branch
                // inside it.
                info.MCmpos = Self.CmPos;
                dataItem = null;
                condition = "";
                newPage = false;
                noEof = false;
                // MPar is still empty here, so the wrapper item holds only fldoutstr.
                Self.CmSaveIfItem(ref info.fldoutstr, ref info.MPar, (UInt16)(Self.Scs.ScCount + 1), true);
                Self.Scs.EnterScan(info.MCmpos, Self.Pnt, dataItem, newPage, noEof, true, condition, 5);
                // The condition is taken from the command only after the wrapper is entered, so
                // the wrapper's scan holds an empty condition text.
                condition = (args[0] as String).Trim();
                udfArgs.Clear();
                Self.ProcessUDFName(condition, udfArgs, out udfId);
                String outText = "";
                BraviTo.EkFieldFormat format = default(BraviTo.EkFieldFormat);
                // As in CompileIf, the condition expression items come before the inner if item,
                // and MCmpos is taken after them.
                Self.CmSaveExprBeginItem(LanteVel.CyleTec.ExpressionRow(udfId, ref condition, ref outText, ref format), false, true, (UInt16)Self.Scs.CurrentScanNum);
                LanteVel.CyleTec.CompileArgs(Self, udfId, udfArgs, 0, 0, 0);
                Self.CmSaveExprEndItem();
                info.MCmpos = Self.CmPos;
                info.MPar = Self.KillPar();
                dataItem = null;
                // The inner if item has an empty output text but carries the paragraph from
                // KillPar; its else flag is false.
                Self.CmSaveIfItem(ref outText, ref info.MPar, (UInt16)(Self.Scs.ScCount + 1), false);
                // The inner branch is entered as kind 7 with the condition text.
                Self.Scs.EnterScan(info.MCmpos, Self.Pnt, dataItem, newPage, noEof, true, condition, 7);
                // The counter tells endif how many wrapper levels it must close before closing the
                // if.
                Self.Scs.ScElsIfCount = (UInt16)(Self.Scs.ScElsIfCount + 1);
                if (Self.LastBoundaryPnt == -1)
                {
                    Self.LastBoundaryPnt = Self.KwdPnt;
                }
            }
            finally
            {
                if (args != null)
                {
                    TObjectHelper.Free(args);
                }

                if (udfArgs != null)
                {
                    TObjectHelper.Free(udfArgs);
                }
            }

        }
        
        private static void CompileScanCommand([In] CyleTec Self, [In] ref FieldState info, Int32 ItemId)
        {
            String whileExpr = default(String);
            Int32 udfId = default(Int32);
            BraviTo.EkFieldFormat format = default(BraviTo.EkFieldFormat), argFormat = default(BraviTo.EkFieldFormat);
            ArrayList udfArgs;
            Int32 argIndex, argKind;
            String alias, text;
            EkReportDataItem dataItem;
            Boolean newPage, noEof, removeNext, hasAlias, hasWhile;
            Int32 subIndex, len;
            String outText, arg;
            ArrayList args = new ArrayList();
            udfArgs = new ArrayList();
            String expr = info.fldname;
            // For scan the first part is the scan(...) head and later parts are options or
            // expressions. For the other item ids every part after the first must be an
            // expression.
            Self.SplitArgs(expr, ref args);
            try
            {
                // The first switch handles the commands that open something: -11 (scanentry) and
                // -3 (scan); -12 and -4 are handled after the expressions.
                switch (ItemId)
                {
                case -11:
                    {
                        // A scanentry needs an open level, may appear once per block, may not
                        // follow the footer, and must be allowed by column 1 of EkBaseLangControl.
                        if (Self.Scs.ScLevel > 0)
                        {
                            if (Self.Scs.CurrentTopScanInfo.IsEntry)
                            {
                                throw new BraviTo.EIllegalScanUse("Error: Scanentry already exists for scan block: " + info.fldname);
                            }

                            if (Self.Scs.CurrentTopScanInfo.IsFooter)
                            {
                                throw new BraviTo.EIllegalScanUse("Error: Scanentry not allowed after scanfooter: " + info.fldname);
                            }

                            if (!BraviTo.Units.BraviTo.EkBaseLangControl[Self.Scs.CurrentTopScanInfo.EkLngId, 1])
                            {
                                throw new BraviTo.EIllegalScanUse("Error: Scanentry is not expected: " + info.fldname);
                            }

                            // The entry item is written at MCmpos and SetScanEntry records that
                            // position and the current Pnt for the open scan.
                            info.MPar = Self.KillPar();
                            info.MCmpos = Self.CmPos;
                            Self.CmSaveScanEntryItem(ref info.fldoutstr, ref info.MPar, (UInt16)Self.Scs.CurrentScanNum);
                            Self.Scs.SetScanEntry(info.MCmpos, Self.Pnt);
                        }
                        else
                        {
                            throw new BraviTo.EIllegalScanUse("Error: Scanentry must be after scan: " + info.fldname);
                        }

                        break;
                    }

                case -3:
                    {
                        newPage = false;
                        noEof = false;
                        hasAlias = false;
                        hasWhile = false;
                        // The head must end in ')', such as scan(CUST) or scan().
                        String head = args[0] as String;
                        len = head.Length;
                        if (head[len - 1] != ')')
                        {
                            throw new BraviTo.EIllegalScanUse("Illegal using of \"scan\" keyword: " + head);
                        }

                        // The alias is the text between the first '(' and the final ')'. Pos
                        // returns a position counted from 1, so for scan(cust), with length 10 and
                        // Pos 5, Substring(5, 4) gives cust.
                        text = head.Substring(Borland.Delphi.Units.System.Pos("(", head), len - Borland.Delphi.Units.System.Pos("(", head) - 1);
                        alias = text.ToUpper().Trim();
                        if (alias.Length > 0)
                        {
                            // A non-empty alias must map through CtoN to an index within
                            // ReportData, from 0 to Count - 1.
                            if (Self.CtoN(alias) < 0 || Self.CtoN(alias) > Self.ReportData.Count - 1)
                            {
                                throw new BraviTo.EIllegalScanUse("Scan Alias not found: " + text);
                            }

                            hasAlias = true;
                        }

                        // This loop consumes the page, noeof and while options so that only
                        // expressions remain for the loop below.
                        argIndex = 1;
                        removeNext = false;
                        while (argIndex <= args.Count - 1)
                        {
                            // Removal waits until the next pass and deletes the entry at the same
                            // index without advancing. Example: [scan(CUST), page, Sum(x,V)]
                            // becomes [scan(CUST), Sum(x,V)], then Sum(x,V) is passed over and
                            // argIndex reaches 2.
                            if (removeNext)
                            {
                                args.RemoveAt(argIndex);
                                removeNext = false;
                            }
                            else
                            {
                                removeNext = false;
                                arg = (args[argIndex] as String).Trim().ToLower();
                                if (Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747("page", arg) == 0)
                                {
                                    newPage = true;
                                    removeNext = true;
                                }
                                else if (Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747("noeof", arg) == 0)
                                {
                                    noEof = true;
                                    removeNext = true;
                                }
                                else if (arg.Length > 7 && Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747("while(", Borland.Delphi.Units.System.__n96faef23f3f411bd0cf79c45(arg, 1, 6)) == 0)
                                {
                                    if (')' == arg[arg.Length - 1])
                                    {
                                        if (hasWhile)
                                        {
                                            throw new BraviTo.EIllegalScanUse("More than one \"while\" function is not allowed in command " + expr);
                                        }

                                        hasWhile = true;
                                        removeNext = true;
                                        // The condition is kept from the untouched part, trimmed
                                        // but not lowered, since arg was lowercased only for
                                        // matching.
                                        whileExpr = (args[argIndex] as String).Trim();
                                        udfArgs.Clear();
                                        Self.ProcessUDFName(whileExpr, udfArgs, out udfId);
                                    }
                                    else
                                    {
                                        argIndex = argIndex + 1;
                                    }
                                }
                                else
                                {
                                    argIndex = argIndex + 1;
                                }
                            }
                        }

                        // A while condition is written as an expression with the condition flag
                        // before the scan item, so it precedes the item in the stream.
                        if (hasWhile)
                        {
                            outText = "";
                            Self.CmSaveExprBeginItem(LanteVel.CyleTec.ExpressionRow(udfId, ref whileExpr, ref outText, ref format), false, true, (UInt16)Self.Scs.CurrentScanNum);
                            LanteVel.CyleTec.CompileArgs(Self, udfId, udfArgs, 0, 0, 0);
                            Self.CmSaveExprEndItem();
                        }

                        // MCmpos is taken after the while expression, so the block position points
                        // at the scan item.
                        info.MCmpos = Self.CmPos;
                        info.MPar = Self.KillPar();
                        dataItem = null;
                        if (hasAlias)
                        {
                            dataItem = Self.ReportData[Self.CtoN(alias)];
                        }

                        // A scan needs a data set, a while condition, or both; with both, the
                        // while form is used and the data item is still attached.
                        if (!hasAlias && !hasWhile)
                        {
                            throw new BraviTo.EIllegalScanUse("Either \"scan\" with DataSet or \"while\" function must be present in command " + expr);
                        }

                        // A while scan writes a scan-while item and enters with the while flag and
                        // the condition text. A plain scan writes a scan item and enters with an
                        // empty condition.
                        if (hasWhile)
                        {
                            Self.CmSaveScanWhileItem(ref info.fldoutstr, ref info.MPar, (UInt16)(Self.Scs.ScCount + 1));
                            Self.Scs.EnterScan(info.MCmpos, Self.Pnt, dataItem, newPage, noEof, true, whileExpr, 0);
                        }
                        else
                        {
                            Self.CmSaveScanItem(ref info.fldoutstr, ref info.MPar, (UInt16)(Self.Scs.ScCount + 1));
                            Self.Scs.EnterScan(info.MCmpos, Self.Pnt, dataItem, newPage, noEof, false, "", 0);
                        }

                        // The first block keyword after a reset fixes LastBoundaryPnt, as in
                        // CompileIf and CompileElsIf.
                        if (Self.LastBoundaryPnt == -1)
                        {
                            Self.LastBoundaryPnt = Self.KwdPnt;
                        }

                        break;
                    }

                }

                // Every remaining part, for all four commands, must be a function call without a
                // format, and each is compiled as its own expression item.
                for (argIndex = 1; argIndex <= args.Count - 1; argIndex++)
                {
                    udfArgs.Clear();
                    expr = args[argIndex] as String;
                    if (LanteVel.CyleTec.FieldKind(Self, ref expr, ref format) != 1)
                    {
                        throw new BraviTo.EIllegalScanUse("Cannot process expression " + (args[argIndex] as String) + " in scan command " + info.fldname);
                    }

                    if (format.fmtnumber != 0)
                    {
                        throw new BraviTo.EIllegalScanUse("Format function " + (args[argIndex] as String) + " not allowed in scan command " + info.fldname);
                    }

                    // ProcessUDFName turns the call into its id and fills udfArgs with the
                    // argument texts that the checks below inspect.
                    if (!Self.ProcessUDFName(expr, udfArgs, out udfId))
                    {
                        throw new BraviTo.EIllegalFunctionUse("Function not found: " + (args[argIndex] as String));
                    }

                    // Built-in ids -1, -2 and -3 and id -4 have extra argument rules inside scan
                    // commands; other functions are only counted against their bounds in
                    // CompileArgs.
                    switch (udfId)
                    {
                    case -3:
                    case -2:
                    case -1:
                        {
                            arg = udfArgs[0] as String;
                            argKind = LanteVel.CyleTec.FieldKind(Self, ref arg, ref argFormat);
                            if (argFormat.fmtnumber != 0)
                            {
                                throw new BraviTo.EIllegalFunctionUse("Illegal function use: " + arg + " - format function not allowed in scan command in expression " + expr);
                            }

                            // The first argument must be a data field (-2 or -1), a report
                            // variable (0) or a call (1); literals of kind 2 to 5 are rejected.
                            if (argKind < -2 || argKind > 1)
                            {
                                throw new BraviTo.EIllegalFunctionUse("Illegal function use: " + arg + 
                                " - datafield, variable or UDF expected as first argument in expression " + expr);
                            }

                            arg = udfArgs[1] as String;
                            argKind = LanteVel.CyleTec.FieldKind(Self, ref arg, ref argFormat);
                            if (argFormat.fmtnumber != 0)
                            {
                                throw new BraviTo.EIllegalFunctionUse("Illegal function use: " + arg + " - format function not allowed in scan command in expression " + expr);
                            }

                            // The second argument must be a report variable, the target the
                            // function works on.
                            if (argKind != 0)
                            {
                                throw new BraviTo.EIllegalFunctionUse("Illegal function use: " + arg + 
                                " - report variable expected as second argument in expression " + expr);
                            }

                            // An optional third argument is compared in upper case with NORESET
                            // and must match it.
                            if (udfArgs.Count > 2)
                            {
                                arg = (udfArgs[2] as String).Trim().ToUpper();
                                if (Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(arg, "NORESET") != 0)
                                {
                                    throw new BraviTo.EIllegalFunctionUse("Illegal function use: " + arg + 
                                    " - symbol \")\" or keyword \"NORESET\" expected as third argument in expression " + expr);
                                }
                            }

                            break;
                        }

                    case -4:
                        {
                            // For id -4 every argument, however many, must be a report variable
                            // without a format.
                            for (subIndex = 0; subIndex <= udfArgs.Count - 1; subIndex++)
                            {
                                arg = udfArgs[subIndex] as String;
                                argKind = LanteVel.CyleTec.FieldKind(Self, ref arg, ref argFormat);
                                if (argFormat.fmtnumber != 0)
                                {
                                    throw new BraviTo.EIllegalFunctionUse("Illegal function use: " + arg + 
                                    " - format function not allowed in scan command in expression " + expr);
                                }

                                if (argKind != 0)
                                {
                                    throw new BraviTo.EIllegalFunctionUse("Illegal function use: " + arg + 
                                    " - report variable expected as argument in expression " + expr);
                                }

                            }

                            break;
                        }

                    }

                    outText = "";
                    // Scan-command expressions are written with both the output and the condition
                    // flags cleared.
                    Self.CmSaveExprBeginItem(LanteVel.CyleTec.ExpressionRow(udfId, ref expr, ref outText, ref format), false, false, (UInt16)Self.Scs.CurrentScanNum);
                    LanteVel.CyleTec.CompileArgs(Self, udfId, udfArgs, 0, 0, 0);
                    Self.CmSaveExprEndItem();
                }

                // The second switch handles the commands that close a block part, after any
                // expressions: -12 (scanfooter) and -4 (endscan).
                switch (ItemId)
                {
                case -12:
                    {
                        if (Self.Scs.ScLevel > 0)
                        {
                            if (Self.Scs.CurrentTopScanInfo.IsFooter)
                            {
                                throw new BraviTo.EIllegalScanUse("Error: Scanfooter already exists for scan block: " + info.fldname);
                            }

                            if (!BraviTo.Units.BraviTo.EkBaseLangControl[Self.Scs.CurrentTopScanInfo.EkLngId, 2])
                            {
                                throw new BraviTo.EIllegalScanUse("Error: Scanfooter is not expected: " + info.fldname);
                            }

                            // The footer starts with a skip item. For a while scan the while
                            // condition is written again right after it, with the condition flag
                            // set.
                            Self.CmSaveScanSkipItem((UInt16)Self.Scs.CurrentScanNum);
                            if (Self.Scs.CurrentTopScanInfo.IsWhile)
                            {
                                text = Self.Scs.CurrentTopScanInfo.WhileString;
                                udfArgs.Clear();
                                if (!Self.ProcessUDFName(text, udfArgs, out udfId))
                                {
                                    throw new BraviTo.EIllegalFunctionUse("Function not found: " + text);
                                }

                                outText = "";
                                Self.CmSaveExprBeginItem(LanteVel.CyleTec.ExpressionRow(udfId, ref text, ref outText, ref format), false, true, (UInt16)Self.Scs.CurrentScanNum);
                                LanteVel.CyleTec.CompileArgs(Self, udfId, udfArgs, 0, 0, 0);
                                Self.CmSaveExprEndItem();
                            }

                            // The footer item is written at MCmpos, after the skip and while
                            // items, and SetScanFooter records that position and Pnt.
                            info.MPar = Self.KillPar();
                            info.MCmpos = Self.CmPos;
                            Self.CmSaveScanFooterItem(ref info.fldoutstr, ref info.MPar, (UInt16)Self.Scs.CurrentScanNum);
                            Self.Scs.SetScanFooter(info.MCmpos, Self.Pnt);
                        }
                        else
                        {
                            throw new BraviTo.EIllegalScanUse("Error: Scanfooter must be after Scan: " + info.fldname);
                        }

                        break;
                    }

                case -4:
                    {
                        if (Self.Scs.ScLevel > 0)
                        {
                            if (!BraviTo.Units.BraviTo.EkBaseLangControl[Self.Scs.CurrentTopScanInfo.EkLngId, 3])
                            {
                                throw new BraviTo.EIllegalScanUse("Error: Endscan is not expected: " + info.fldname);
                            }

                            // When a footer exists it already wrote the skip item and the repeated
                            // while condition, so endscan writes them only for blocks without a
                            // footer.
                            if (!Self.Scs.CurrentTopScanInfo.IsFooter)
                            {
                                Self.CmSaveScanSkipItem((UInt16)Self.Scs.CurrentScanNum);
                            }

                            if (Self.Scs.CurrentTopScanInfo.IsWhile && !Self.Scs.CurrentTopScanInfo.IsFooter)
                            {
                                text = Self.Scs.CurrentTopScanInfo.WhileString;
                                udfArgs.Clear();
                                if (!Self.ProcessUDFName(text, udfArgs, out udfId))
                                {
                                    throw new BraviTo.EIllegalFunctionUse("Function not found: " + text);
                                }

                                outText = "";
                                Self.CmSaveExprBeginItem(LanteVel.CyleTec.ExpressionRow(udfId, ref text, ref outText, ref format), false, true, (UInt16)Self.Scs.CurrentScanNum);
                                LanteVel.CyleTec.CompileArgs(Self, udfId, udfArgs, 0, 0, 0);
                                Self.CmSaveExprEndItem();
                            }

                            // The endscan item closes the block and ExitScan drops back one level.
                            info.MPar = Self.KillPar();
                            Self.CmSaveEndScanItem(ref info.fldoutstr, ref info.MPar, (UInt16)Self.Scs.CurrentScanNum);
                            Self.Scs.ExitScan();
                        }
                        else
                        {
                            throw new BraviTo.EIllegalScanUse("Error: Endscan must be after scan: " + info.fldname);
                        }

                        break;
                    }

                }

            }
            finally
            {
                if (args != null)
                {
                    TObjectHelper.Free(args);
                }

                if (udfArgs != null)
                {
                    TObjectHelper.Free(udfArgs);
                }
            }

        }
        
        private static String BlockBraces(Byte[] pnt, Int32 index, Int32 ln)
        {
            Char ch, prev;
            Int32 pos;
            String result = "";
            prev = ' ';
            // Collects the unescaped braces in ln bytes of pnt starting at offset index. Example:
            // the bytes a{b\{c} give {}.
            for (pos = 1; pos <= ln; pos++)
            {
                // pos counts from 1, so the bytes read run from index to index + ln - 1.
                ch = (Char)pnt[index + pos - 1];
                // A brace is kept only when the byte before it is not a backslash; prev starts as
                // a space, so a brace in the first byte always counts.
                if (ch == '{' && prev != '\\')
                {
                    result += "{";
                }

                if (ch == '}' && prev != '\\')
                {
                    result += "}";
                }

                prev = ch;
            }

            return result;
        }

        private static String Braces(String st)
        {
            Char ch, prev;
            Int32 pos, count;
            String result = "";
            prev = ' ';
            // Does the same as BlockBraces for a string; a null string gives an empty result.
            count = st?.Length ?? 0;
            for (pos = 1; pos <= count; pos++)
            {
                ch = st[pos - 1];
                if (ch == '{' && prev != '\\')
                {
                    result += "{";
                }

                if (ch == '}' && prev != '\\')
                {
                    result += "}";
                }

                prev = ch;
            }

            return result;
        }

        private static String DropEmptyBracePairs(String s)
        {
            Char ch;
            Int32 pos, count;
            Char prev;
            String result;
            count = s?.Length ?? 0;
            result = "";
            prev = ' ';
            // A space is appended so that the look-ahead at the last character stays inside the
            // string. count was taken before, so the space itself is never examined.
            s += " ";
            // Removes one level of directly adjacent pairs. Example: {{}} gives {}. The first '{'
            // is followed by '{' and kept. The second is followed by '}' and dropped. The first
            // '}' follows '{' and is dropped. The last is kept.
            for (pos = 1; pos <= count; pos++)
            {
                ch = s[pos - 1];
                Char next = s[pos + 1 - 1];
                // An opening brace is dropped when a closing brace follows it.
                if (ch == '{' && next != '}')
                {
                    result += "{";
                }

                // A closing brace is dropped when an opening brace comes right before it in the
                // original text, so both halves of each {} pair go.
                if (ch == '}' && prev != '{')
                {
                    result += "}";
                }

                prev = ch;
            }

            return result;
        }

        private static void ReadIfBlockBalance([In] ref FieldState info, [In] CyleTec Self, String SMpar)
        {
            Int32 depth;
            Boolean firstFlag = false, secondFlag = false;
            AldaTec.EkRowContent row = default(AldaTec.EkRowContent);
            // Reads the items after an if item up to its matching endif and collects the braces of
            // all their texts, starting with those in SMpar.
            String balance = Braces(SMpar);
            // depth starts at 1 for the if being balanced; nested ifs raise it and endifs lower it
            // until the matching endif brings it to 0.
            for (depth = 1; depth > 0; )
            {
                Self.CmReadItemInfo();
                switch (Self.CmLastId)
                {
                case -24:
                    {
                        // A nested endif adds its text's braces; the matching endif at depth 1 is
                        // read but its braces are not added.
                        if (depth > 1)
                        {
                            Self.CmReadEndIfItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                            balance += Braces(info.fldoutstr + info.MPar);
                            depth = depth - 1;
                        }

                        else
                        {
                            Self.CmReadEndIfItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                            depth = depth - 1;
                        }

                        break;
                    }

                case -23:
                    {
                        Self.CmReadIfItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum, ref info.MElseFlag);
                        balance += Braces(info.fldoutstr + info.MPar);
                        depth = depth + 1;
                        break;
                    }

                // Only the begin item's output text of an expression counts. The rest of the
                // expression is skipped item by item, using CmSkip, until the -14 item has been
                // passed.
                case -13:
                    {
                        Self.CmReadExprBeginItem(ref row, ref firstFlag, ref secondFlag, ref info.MScanNum);
                        balance += Braces(row.sout);
                        while (Self.CmLastId != -14)
                        {
                            Self.CmReadItemInfo();
                            Self.CmStream.Position = Self.CmStream.Position + Self.CmSkip;
                        }

                        break;
                    }

                case -5:
                    {
                        Self.CmReadBlocItem();
                        // Literal text blocks take their braces straight from the template bytes
                        // between CmLastPnt and Pnt that CmReadBlocItem leaves.
                        balance += LanteVel.CyleTec.BlockBraces(Self.PFile, Self.CmLastPnt - 1, Self.Pnt - Self.CmLastPnt);
                        break;
                    }

                case -16:
                    {
                        String raw = "";
                        Self.CmReadRawItem(ref raw);
                        balance += Braces(raw);
                        break;
                    }

                case -12:
                    {
                        Self.CmReadScanFooterItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        balance += Braces(info.fldoutstr + info.MPar);
                        break;
                    }

                case -11:
                    {
                        Self.CmReadScanEntryItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        balance += Braces(info.fldoutstr + info.MPar);
                        break;
                    }

                case -4:
                    {
                        Self.CmReadEndScanItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        balance += Braces(info.fldoutstr + info.MPar);
                        break;
                    }

                case -3:
                case -21:
                    {
                        if (Self.CmLastId == -3)
                        {
                            Self.CmReadScanItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        }

                        else
                        {
                            Self.CmReadScanWhileItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        }

                        balance += Braces(info.fldoutstr + info.MPar);
                        break;
                    }

                // Field items of every kind add the braces of their output text.
                case -2:
                case -1:
                case 0:
                case 2:
                case 3:
                case 4:
                case 5:
                    {
                        Self.CmReadField(ref row);
                        balance += Braces(row.sout);
                        break;
                    }

                // Items with no text, such as skip items, are jumped over by their CmSkip size so
                // the walk stays aligned with the stream.
                default:
                    {
                        Self.CmStream.Position = Self.CmStream.Position + Self.CmSkip;
                        break;
                    }

                }

            }

            // Example: SMpar {{ and a block holding } give {{}, which DropEmptyBracePairs turns
            // into {, one unmatched open brace.
            Self.Scs.CurrentScanInfo.EmptyBalance = LanteVel.CyleTec.DropEmptyBracePairs(balance);
            return;
        }

        private static void SetIfBlockBalance([In] CyleTec Self, [In] ref FieldState info)
        {
            // The walk leaves the stream past the matching endif, so the stream and Pnt are moved
            // back to where the if block started.
            LanteVel.CyleTec.ReadIfBlockBalance(ref info, Self, info.MPar);
            // CmPosition of the current scan points at the if item, because the Compile methods
            // store MCmpos after the condition expression. Reading the item refills info's texts
            // and flags.
            Self.CmStream.Position = Self.Scs.CurrentScanInfo.CmPosition;
            Self.CmReadItemInfo();
            Self.CmReadIfItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum, ref info.MElseFlag);
            Self.Pnt = Self.Scs.ScanPnt;
            // Balance is marked computed and FullBalance reset to 0 once EmptyBalance holds the
            // block's leftover braces.
            Self.Scs.CurrentScanInfo.FullBalance = 0;
            Self.Scs.CurrentScanInfo.Balance = true;
        }

        private static void SkipScanBlock([In] ref FieldState info, [In] CyleTec Self, String SMpar)
        {
            Int32 depth;
            Boolean firstFlag = false, secondFlag = false;
            AldaTec.EkRowContent row = default(AldaTec.EkRowContent);
            // Walks a scan block to its matching endscan in the same way as ReadIfBlockBalance.
            // Here scan and scan-while items nest and endscan items close, while if and endif
            // items only add their braces.
            String balance = Braces(SMpar);
            for (depth = 1; depth > 0; )
            {
                Self.CmReadItemInfo();
                switch (Self.CmLastId)
                {
                // A nested endscan adds its braces; the endscan at depth 1 that matches the
                // starting scan is read without adding them.
                case -4:
                    {
                        if (depth > 1)
                        {
                            Self.CmReadEndScanItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                            balance += Braces(info.fldoutstr + info.MPar);
                            depth = depth - 1;
                        }

                        else
                        {
                            Self.CmReadEndScanItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                            depth = depth - 1;
                        }

                        break;
                    }

                case -24:
                    {
                        Self.CmReadEndIfItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        balance += Braces(info.fldoutstr + info.MPar);
                        break;
                    }

                case -23:
                    {
                        Self.CmReadIfItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum, ref info.MElseFlag);
                        balance += Braces(info.fldoutstr + info.MPar);
                        break;
                    }

                case -13:
                    {
                        Self.CmReadExprBeginItem(ref row, ref firstFlag, ref secondFlag, ref info.MScanNum);
                        balance += Braces(row.sout);
                        while (Self.CmLastId != -14)
                        {
                            Self.CmReadItemInfo();
                            Self.CmStream.Position = Self.CmStream.Position + Self.CmSkip;
                        }

                        break;
                    }

                case -5:
                    {
                        Self.CmReadBlocItem();
                        balance += LanteVel.CyleTec.BlockBraces(Self.PFile, Self.CmLastPnt - 1, Self.Pnt - Self.CmLastPnt);
                        break;
                    }

                case -16:
                    {
                        String raw = "";
                        Self.CmReadRawItem(ref raw);
                        balance += Braces(raw);
                        break;
                    }

                case -12:
                    {
                        Self.CmReadScanFooterItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        balance += Braces(info.fldoutstr + info.MPar);
                        break;
                    }

                case -11:
                    {
                        Self.CmReadScanEntryItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        balance += Braces(info.fldoutstr + info.MPar);
                        break;
                    }

                // Both scan forms open a nested block, so depth rises for either one.
                case -3:
                case -21:
                    {
                        if (Self.CmLastId == -3)
                        {
                            Self.CmReadScanItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        }

                        else
                        {
                            Self.CmReadScanWhileItem(ref info.fldoutstr, ref info.MPar, ref info.MScanNum);
                        }

                        balance += Braces(info.fldoutstr + info.MPar);
                        depth = depth + 1;
                        break;
                    }

                case -2:
                case -1:
                case 0:
                case 2:
                case 3:
                case 4:
                case 5:
                    {
                        Self.CmReadField(ref row);
                        balance += Braces(row.sout);
                        break;
                    }

                default:
                    {
                        Self.CmStream.Position = Self.CmStream.Position + Self.CmSkip;
                        break;
                    }

                }

            }

            // Leaves the stream just past the matching endscan and stores the reduced braces in
            // the current scan's EmptyBalance, as ReadIfBlockBalance does.
            Self.Scs.CurrentScanInfo.EmptyBalance = LanteVel.CyleTec.DropEmptyBracePairs(balance);
            return;
        }}
    
}
