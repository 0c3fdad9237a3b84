/*
 * Keeps an ordered list of EkReportDataItem entries on top of CollectionBase, each entry pairing a
 * data source with an alias. The Add overloads wrap a table, view, row array, single row or data
 * reader in a new item and append it. Every insertion, from Add or Insert, passes through the
 * CollectionBase hooks, which reject anything that is not an item and any non-empty alias already
 * in use. Items store their aliases trimmed and upper-cased, so FindAlias normalises the search
 * text the same way before comparing.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using AldaTec.Units;

namespace AldaTec {
    [TUnitName("AldaTec")]
    public class EkReportDataCollection : CollectionBase 
{
    internal EkReportDataItem GetItem(
        Int32 Index) 
{
        return (EkReportDataItem) base.List[Index];
    } //*function TReportDataCollection.GetItem ...

    internal void SetItem(
        Int32 Index, 
        [System.Runtime.InteropServices.In]EkReportDataItem Value) 
{
        base.List[Index] = Value; 
    } //*procedure TReportDataCollection.SetItem ...

    internal void VerifyType(
        Object Value) 
{
        // Null also fails the is test, so null entries are rejected with ArgumentException.
        if (!(Value is EkReportDataItem))
        {
            throw(new ArgumentException("Invalid Report Data Type - EkReportDataItem item expected"));
        } //*if 
    } //*procedure TReportDataCollection.VerifyType ...

    protected override void OnInsert(
        Int32 Index, 
        Object Value) 
{
        base.OnInsert(Index, Value); 
        VerifyType(Value); 
        // This runs after VerifyType, so the cast cannot yield null. A duplicate alias throws here
        // and the item is never added to the list.
        CheckExceptionExistingName((Value as EkReportDataItem).Alias); 
    } //*procedure TReportDataCollection.OnInsert ...

    protected override void OnRemove(
        Int32 Index, 
        Object Value) 
{
        base.OnRemove(Index, Value); 
    } //*procedure TReportDataCollection.OnRemove ...

    protected override void OnSet(
        Int32 Index, 
        Object OldValue, 
        Object NewValue) 
{
        // Replacing an entry through the indexer checks only its type, not whether its alias
        // duplicates another entry.
        base.OnSet(Index, OldValue, NewValue); 
        VerifyType(NewValue); 
    } //*procedure TReportDataCollection.OnSet ...

    protected override void OnValidate(
        Object Value) 
{
        // CollectionBase calls this for inserts, replacements and removals, so Remove with an
        // object that is not an EkReportDataItem also throws.
        base.OnValidate(Value); 
        VerifyType(Value); 
    } //*procedure TReportDataCollection.OnValidate ...

    public EkReportDataCollection() : base() {
    }

    public Int32 Add(
        EkReportDataItem Value) 
{
        return base.List.Add(Value);
    } //*function TReportDataCollection.Add ...

    /// <summary>
    /// Each Add overload builds a fresh item, lets the Source setter classify the source and the
    /// Alias setter normalise the name, then appends the item. The return value is the new index,
    /// and a duplicate alias throws before anything is stored.
    /// </summary>
    public Int32 Add(
        DataTable Source, 
        String Alias) 
{
        EkReportDataItem Item; 
        Item = new EkReportDataItem();
        Item.Source = Source;
        Item.Alias = Alias;
        return base.List.Add(Item);
    } //*function TReportDataCollection.Add ...

    public Int32 Add(
        DataView Source, 
        String Alias) 
{
        EkReportDataItem Item; 
        Item = new EkReportDataItem();
        Item.Source = Source;
        Item.Alias = Alias;
        return base.List.Add(Item);
    } //*function TReportDataCollection.Add ...

    public Int32 Add(
        DataRow[] Source, 
        String Alias) 
{
        EkReportDataItem Item; 
        Item = new EkReportDataItem();
        Item.Source = Source;
        Item.Alias = Alias;
        return base.List.Add(Item);
    } //*function TReportDataCollection.Add ...

    public Int32 Add(
        DataRowView[] Source, 
        String Alias) 
{
        EkReportDataItem Item; 
        Item = new EkReportDataItem();
        Item.Source = Source;
        Item.Alias = Alias;
        return base.List.Add(Item);
    } //*function TReportDataCollection.Add ...

    public Int32 Add(
        DataRow Source, 
        String Alias) 
{
        EkReportDataItem Item; 
        Item = new EkReportDataItem();
        Item.Source = Source;
        Item.Alias = Alias;
        return base.List.Add(Item);
    } //*function TReportDataCollection.Add ...

    public Int32 Add(
        DataRowView Source, 
        String Alias) 
{
        EkReportDataItem Item; 
        Item = new EkReportDataItem();
        Item.Source = Source;
        Item.Alias = Alias;
        return base.List.Add(Item);
    } //*function TReportDataCollection.Add ...

    public Int32 Add(
        IDataReader Source, 
        String Alias) 
{
        EkReportDataItem Item; 
        Item = new EkReportDataItem();
        Item.Source = Source;
        Item.Alias = Alias;
        return base.List.Add(Item);
    } //*function TReportDataCollection.Add ...

    public Int32 IndexOf(
        EkReportDataItem Value) 
{
        return base.List.IndexOf(Value);
    } //*function TReportDataCollection.IndexOf ...

    /// <summary>
    /// Returns the first index whose stored alias equals the trimmed, upper-cased search text, or
    /// -1. Example: " orders " becomes "ORDERS" and matches an item whose Alias was set as
    /// "Orders". Items with a null alias are skipped, and a null search text throws on ToUpper.
    /// </summary>
    public Int32 FindAlias(
        String Value) 
{
        Int32 Result, IdxForEnd;
        Value = Value.ToUpper().Trim();
        Result = -1; //*not found
        IdxForEnd = Count - 1;
        for (Int32 I = 0; I <= IdxForEnd; I += 1)
        {
            if (this[I].Alias != null)
            {
                if (System.String.CompareOrdinal(Value, this[I].Alias) == 0)
                {
                    Result = I;
                    break; //*for
                } //*if
            } //*if
        } //*for
        return Result; 
    } //*function TReportDataCollection.FindAlias ...

    public void Insert(
        Int32 Index, 
        EkReportDataItem Value) 
{
        // This goes through OnInsert, so the same type and duplicate-alias checks apply as for
        // Add.
        base.List.Insert(Index, Value); 
    } //*procedure TReportDataCollection.Insert ...

    public void Remove(
        EkReportDataItem Value) 
{
        base.List.Remove(Value); 
    } //*procedure TReportDataCollection.Remove ...

    public void CheckExceptionExistingName(
        String Value) 
{
        // An ordinal comparison with the empty string is positive only for non-empty text. Null or
        // empty aliases therefore skip the check, and any number of unnamed items may coexist.
        if (System.String.CompareOrdinal(Value, "") > 0)
        {
            if (FindAlias(Value) > -1)
            {
                throw(new Exception("Data alias with name " + Value + " already exists"));
            } //*if
        } //*if
    } //*procedure TReportDataCollection.CheckExceptionExistingName ...

    public Boolean Contains(
        EkReportDataItem Value) 
{
        return base.List.Contains(Value);
    } //*function TReportDataCollection.Contains ...

    [System.ComponentModel.Browsable(false)]
    public EkReportDataItem this[Int32 Index]
        {
            get
            {
                return GetItem(Index);
            } //*get
            [param: System.Runtime.InteropServices.In]
            set
            {
                SetItem(Index, value);
            } //*set
        } //*function TReportDataCollection.Items[] ...

    static EkReportDataCollection() {
        RuntimeHelpers.RunClassConstructor(typeof(AldaTec.Units.AldaTec).TypeHandle);
    }
    } //*type TReportDataCollection;
}
