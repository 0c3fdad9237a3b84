/*
 * Wraps one report data source and walks it row by row with a Position cursor. SetSource records
 * the source's shape as a SourceType code (0 table, 1 view, 2 row array, 3 row-view array, 4
 * single row, 5 single row view, 6 data reader), and every accessor switches on that code. Table,
 * view and array sources index rows by Position and can move either way, and a single row is one
 * row at Position 0. A reader is forward-only: Eof comes from its last Read, and First, Prior and
 * Last throw. At end of data, the value getters return an empty value instead of reading a row.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using AldaTec.Units;

namespace AldaTec {
    [TUnitName("AldaTec")]
    public class EkReportDataItem 
{
    internal System.Object FSource;
    internal Int32 FPosition;
    internal String FAlias;
    /// <summary>
    /// -1 means no usable source. Accessors match no case on -1, so they return null, -1, 0 or
    /// false rather than throwing.
    /// </summary>
    internal Int32 FSourceType;
    /// <summary>
    /// Used only for reader sources. It holds the result of the reader's last Read, and Eof reports
    /// its negation.
    /// </summary>
    internal Boolean FLastReadResult;

    /// <summary>
    /// Setting a new source always rewinds Position to 0 and takes a reader to be on its first row
    /// again. The checks are separate ifs, not else-ifs, so when a value matches more than one
    /// type, the last match decides SourceType.
    /// </summary>
    protected internal void SetSource(
        Object Value) 
{
        // The type code and cursor are reset before the checks, so a value that matches nothing
        // leaves the item with SourceType -1 when the exception is thrown.
        FSourceType = -1;
        FPosition = 0;
        FLastReadResult = true;
        if (Value is DataTable) 
{
            FSource = Value;
            FSourceType = 0;
        } //*if;
        if (Value is DataView) 
{
            FSource = Value;
            FSourceType = 1;
        } //*if;
        if (Value is DataRow[]) 
{
            FSource = Value;
            FSourceType = 2;
        } //*if;
        if (Value is DataRowView[]) 
{
            FSource = Value;
            FSourceType = 3;
        } //*if;
        if (Value is DataRow) 
{
            FSource = Value;
            FSourceType = 4;
        } //*if;
        if (Value is DataRowView) 
{
            FSource = Value;
            FSourceType = 5;
        } //*if;
        if (Value is IDataReader) 
{
            FSource = Value;
            FSourceType = 6;
        } //*if;
        if (FSourceType == -1) 
{
            if (Value != null)
            {
                // The message names the rejected runtime type; null gets its own message because
                // it has no type to report.
                throw(new Exception(TObjectHelper.ClassName(TObjectHelper.ClassType(Value)) + " is not a valid type for ReportData"));
            } //*if
            else
            {
                throw(new Exception("Nil is not a valid type for ReportData"));
            } //*else

        } //*if;
    } //*procedure TReportDataItem.SetSource ...

    protected internal void SetAlias(
        String Value) 
{
        // The raw value is compared with the stored, already normalised alias, and only when they
        // differ is it trimmed and upper-cased. Example: "  orders " becomes "ORDERS". A null
        // value throws on Trim, because the stored alias is never null.
        if (System.String.CompareOrdinal(FAlias, Value) != 0)
        {
            FAlias = Value.Trim().ToUpper();
        } //*if
    } //*procedure TReportDataItem.SetAlias ...

    public EkReportDataItem() : base() {
        // A new item starts with no source (SourceType -1) and an empty alias, which the
        // collection's duplicate check ignores.
        FSource = null;
        FPosition = 0;
        FAlias = "";
        FSourceType = -1;
        FLastReadResult = true;
    }

    [System.ComponentModel.Browsable(false)]
    public Object Source
        {
            get
            {
                return FSource;
            } //*get
            set
            {
                SetSource(value);
            } //*set
        } //*function TReportDataItem.Sources[] ...

    [System.ComponentModel.Browsable(false)]
    public Int32 Position
        {
            get
            {
                return FPosition;
            } //*get
            // There is no range check here. Eof compares with >= for row-indexed sources, so a
            // position past the row count reads as end of data.
            set
            {
                FPosition = value;
            } //*set
        } //*function TReportDataItem.Positions[] ...

    [System.ComponentModel.Browsable(false)]
    public String Alias
        {
            get
            {
                return FAlias;
            } //*get
            set
            {
                SetAlias(value);
            } //*set
        } //*function TReportDataItem.Aliass[] ...

    [System.ComponentModel.Browsable(false)]
    public Int32 SourceType
        {
            get
            {
                return FSourceType;
            } //*get
        } //*function TReportDataItem.SourceTypes[] ...

    public Object GetItemByName(
        String ColumnName) 
{
        Object Result;
        Result = null;
        // At end of data no row is read. The value comes from AldaTec.EmptyValue for the column's
        // type, so reading past the last row still needs column metadata.
        if (Eof())
        {
            Result = AldaTec.Units.AldaTec.EmptyValue(GetColumnType(ColumnName));
        } //*if
        else
        {
            // Row-indexed sources (0 to 3) read the row at Position. Single rows ignore Position,
            // because Eof already limits them to Position 0. A reader returns the field of its
            // current row, and Position plays no part.
            switch (SourceType) {
                case 0: 
                    Result = 
                        (Source as DataTable).Rows[Position][ColumnName];
                    break;
                case 1: 
                    Result = 
                        (Source as DataView)[Position][ColumnName];
                    
                    break;
                case 2: 
                    Result = 
                        (Source as DataRow[])[Position][ColumnName];
                    
                    break;
                case 3: 
                    Result = 
                        (Source as DataRowView[])[Position][ColumnName];
                    
                    break;
                case 4: 
                    Result = 
                        (Source as DataRow)[ColumnName];
                    
                    break;
                case 5: 
                    Result = 
                        (Source as DataRowView)[ColumnName];
                    
                    break;
                case 6: 
                    Result = 
                        (Source as IDataReader)[ColumnName];
                    
                    break;
            } //*case;
        } //*else
        return Result;
    } //*function TReportDataItem.GetItemByName ...

    public Object GetItemByIndex(
        Int32 Index) 
{
        Object Result;
        Result = null;
        // Same dispatch as GetItemByName, but the column is addressed by ordinal instead of by
        // name.
        if (Eof())
        {
            Result = AldaTec.Units.AldaTec.EmptyValue(GetColumnType(Index));
        } //*if
        else
        {
            switch (SourceType) {
                case 0: 
                    Result = 
                        (Source as DataTable).Rows[Position][Index];
                    break;
                case 1: 
                    Result = 
                        (Source as DataView)[Position][Index];
                    
                    break;
                case 2: 
                    Result = 
                        (Source as DataRow[])[Position][Index];
                    
                    break;
                case 3: 
                    Result = 
                        (Source as DataRowView[])[Position][Index];
                    
                    break;
                case 4: 
                    Result = 
                        (Source as DataRow)[Index];
                    
                    break;
                case 5: 
                    Result = 
                        (Source as DataRowView)[Index];
                    
                    break;
                case 6: 
                    Result = 
                        (Source as IDataReader)[Index];
                    
                    break;
            } //*case;
        } //*else
        return Result;
    } //*function TReportDataItem.GetItemByIndex ...

    /// <summary>
    /// For a missing column name, the table-based branches get null from the column collection
    /// indexer and throw on DataType, while the reader branch returns null.
    /// </summary>
    public Type GetColumnType(
        String ColumnName) 
{
        Type Result;
        Result = null;
        switch (SourceType) {
            case 0: 
                Result = 
                    (Source as DataTable).Columns[ColumnName].DataType;
                
                break;
            case 1: 
                Result = 
                    (Source as DataView).Table.Columns[ColumnName].DataType;
                
                break;
            case 2: 
                // Array sources take column metadata from element 0, assuming all rows share one
                // table; an empty array has no element 0 to read.
                Result = 
                    (Source as DataRow[])[0].Table.Columns[ColumnName].DataType;
                
                break;
            case 3: 
                Result = 
                    (Source as DataRowView[])[0].DataView.Table.Columns[ColumnName].DataType;
                
                break;
            case 4: 
                Result = 
                    (Source as DataRow).Table.Columns[ColumnName].DataType;
                
                break;
            case 5: 
                Result = 
                    (Source as DataRowView).DataView.Table.Columns[ColumnName].DataType;
                
                break;
            case 6: 
                {
                    Int32 I, IdxForEnd;
                    IDataReader R;
                    R = (IDataReader) Source;
                    IdxForEnd = R.FieldCount - 1;
                    for (I = 0; I <= IdxForEnd; I += 1)
                    {
                        // Readers have no column collection, so the name is matched
                        // case-insensitively by upper-casing both sides. The first match wins, and
                        // no match leaves the result null.
                        if (System.String.CompareOrdinal(R.GetName(I).ToUpper(), ColumnName.ToUpper()) == 0)
                        {
                            Result = R.GetFieldType(I);
                            break; //*for
                        } //*if
                    } //*for
                    break;
                } //*block
        } //*case
        return Result;
    } //*function TReportDataItem.GetColumnType ...

    public Type GetColumnType(
        Int32 Index) 
{
        Type Result;
        Result = null;
        switch (SourceType) {
            case 0: 
                Result = 
                    (Source as DataTable).Columns[Index].DataType;
                
                break;
            case 1: 
                Result = 
                    (Source as DataView).Table.Columns[Index].DataType;
                
                break;
            case 2: 
                Result = 
                    (Source as DataRow[])[0].Table.Columns[Index].DataType;
                
                break;
            case 3: 
                Result = 
                    (Source as DataRowView[])[0].DataView.Table.Columns[Index].DataType;
                
                break;
            case 4: 
                Result = 
                    (Source as DataRow).Table.Columns[Index].DataType;
                
                break;
            case 5: 
                Result = 
                    (Source as DataRowView).DataView.Table.Columns[Index].DataType;
                
                break;
            case 6: 
                Result = 
                    (Source as IDataReader).GetFieldType(Index);
                
                break;
        } //*case;
        return Result;
    } //*function TReportDataItem.GetColumnType ...

    public Boolean Bof() 
{
        // For readers, Position counts Next calls too, so Bof is true only before the first Next
        // even though the reader cannot go back.
        return Position == 0;
    } //*function TReportDataItem.Bof ...

    public Boolean Eof() 
{
        Boolean Result;
        Result = false;
        // Example: a table with 3 rows is at end only when Position reaches 3. A single row (4 or
        // 5) is at end once Position passes 0, which happens after one Next.
        switch (SourceType) {
            case 0: 
                Result = 
                    Position >= (Source as DataTable).Rows.Count;
                
                break;
            case 1: 
                Result = 
                    Position >= (Source as DataView).Count;
                
                break;
            case 2: 
                Result = 
                    Position >= ((Source as DataRow[]) == null ? 0 : (Source as DataRow[]).Length);
                
                break;
            case 3: 
                Result = 
                    Position >= ((Source as DataRowView[]) == null ? 0 : (Source as DataRowView[]).Length);
                
                break;
            case 4: 
                Result = 
                    Position > 0;
                break;
            case 5: 
                Result = 
                    Position > 0;
                break;
            case 6: 
                Result = 
                    !FLastReadResult;
                break;
        } //*case
        return Result;
    } //*function TReportDataItem.Eof ...

    public Int32 IndexOf(
        String ColumnName) 
{
        Int32 Result;
        Result = -1;
        // Each branch yields -1 when the column is absent: the framework's IndexOf does so for
        // column collections, and the reader loop keeps its -1 default.
        switch (SourceType) {
            case 0: 
                Result = 
                    (Source as DataTable).Columns.IndexOf(ColumnName);
                
                break;
            case 1: 
                Result = 
                    (Source as DataView).Table.Columns.IndexOf(ColumnName);
                
                break;
            case 2: 
                Result = 
                    (Source as DataRow[])[0].Table.Columns.IndexOf(ColumnName);
                
                break;
            case 3: 
                Result = 
                    (Source as DataRowView[])[0].DataView.Table.Columns.IndexOf(ColumnName);
                
                break;
            case 4: 
                Result = 
                    (Source as DataRow).Table.Columns.IndexOf(ColumnName);
                
                break;
            case 5: 
                Result = 
                    (Source as DataRowView).DataView.Table.Columns.IndexOf(ColumnName);
                
                break;
            case 6: 
                {
                    Int32 I, IdxForEnd;
                    IDataReader R;
                    R = (IDataReader) Source;
                    IdxForEnd = R.FieldCount - 1;
                    for (I = 0; I <= IdxForEnd; I += 1)
                    {
                        if (System.String.CompareOrdinal(R.GetName(I).ToUpper(), ColumnName.ToUpper()) == 0)
                        {
                            Result = I;
                            break; //*for
                        } //*if
                    } //*for
                    break;
                } //*block
        } //*case
        return Result;
    } //*function TReportDataItem.IndexOf ...

    public Int32 ColumnsCount() 
{
        Int32 Result;
        Result = 0;
        // Array sources again read the column count from element 0's table. With no source set,
        // the count stays 0.
        switch (SourceType) {
            case 0: 
                Result = 
                    (Source as DataTable).Columns.Count;
                
                break;
            case 1: 
                Result = 
                    (Source as DataView).Table.Columns.Count;
                
                break;
            case 2: 
                Result = 
                    (Source as DataRow[])[0].Table.Columns.Count;
                
                break;
            case 3: 
                Result = 
                    (Source as DataRowView[])[0].DataView.Table.Columns.Count;
                
                break;
            case 4: 
                Result = 
                    (Source as DataRow).Table.Columns.Count;
                
                break;
            case 5: 
                Result = 
                    (Source as DataRowView).DataView.Table.Columns.Count;
                
                break;
            case 6: 
                {
                    IDataReader R;
                    R = (IDataReader) Source;
                    Result = R.FieldCount;
                    break;
                } //*block
        } //*case
        return Result;
    } //*function TReportDataItem.ColumnsCount ...

    public void First() 
{
        // A reader cannot be rewound, so returning to the first row is refused with an exception.
        if (SourceType == 6)
        {
            throw(new Exception("EkReportDataItem \"" + Alias.Trim() + "\" with IDataReader source type does not support First method."));
        } //*if
        Position = 0;
    } //*procedure TReportDataItem.First ...

    public void Next() 
{
        // Next does nothing at end of data. For readers, Read both advances the reader and records
        // whether a row arrived. Example: a reader on the first of two rows gets Read true and
        // then false over two calls, leaving Position 2 and Eof true.
        if (!Eof())
        {
            Position += 1;
            if (SourceType == 6)
            {
                FLastReadResult = (Source as IDataReader).Read();
            } //*if
        } //*if
    } //*procedure TReportDataItem.Next ...

    public void Prior() 
{
        if (SourceType == 6)
        {
            throw(new Exception("EkReportDataItem \"" + Alias.Trim() + "\" with IDataReader source type does not support Prior method."));
        } //*if
        // Prior stops at 0 instead of going negative.
        if (Position > 0)
        {
            Position -= 1;
        } //*if
    } //*procedure TReportDataItem.Prior ...

    public void Last() 
{
        // Moves to the final row index. Example: 5 table rows give Position 4. SourceType -1
        // matches no case and leaves Position unchanged.
        switch (SourceType) {
            case 0: 
                Position = (Source as DataTable).Rows.Count - 1;
                break;
            case 1: 
                Position = (Source as DataView).Count - 1;
                break;
            case 2: 
                Position = ((Source as DataRow[]) == null ? 0 : (Source as DataRow[]).Length) - 1;
                break;
            case 3: 
                Position = ((Source as DataRowView[]) == null ? 0 : (Source as DataRowView[]).Length) - 1;
                break;
            case 4: 
                Position = 0;
                break;
            case 5: 
                Position = 0;
                break;
            case 6: 
                throw(new Exception("EkReportDataItem \"" + Alias.Trim() + "\" with IDataReader source type does not support Last method."));
        } //*case;
        // An empty table, view or array gives -1 above. Clamping to 0 leaves the cursor where Eof
        // is true, since 0 >= 0 rows.
        if (Position < 0)
        {
            Position = 0;
        } //*if
    } //*procedure TReportDataItem.Last ...

    public void Free() 
{
        TObjectHelper.Free(this);
    } //*destructor TObject.Free(); virtual;

    static EkReportDataItem() {
        RuntimeHelpers.RunClassConstructor(typeof(AldaTec.Units.AldaTec).TypeHandle);
    }
    } //*type TReportDataItem;
}
