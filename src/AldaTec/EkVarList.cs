/*
 * Provides a Hashtable whose string keys are upper-cased on Add, Remove, ContainsKey and the
 * indexer, so lookups ignore case: "Total" and "TOTAL" reach the same entry. Clear also calls Free
 * on every stored value before emptying the table.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using AldaTec.Units;

namespace AldaTec {
    [TUnitName("AldaTec")]
    public class EkVarList : Hashtable 
{
    internal EkBaseReport FOwnerBaseReport;
    [System.ComponentModel.Browsable(false)]
    public EkBaseReport OwnerBaseReport
        {
            get
            {
                return FOwnerBaseReport;
            }
            set
            {
                FOwnerBaseReport = value; 
            }
        }

    public override void Clear() 
{
        IDictionaryEnumerator I; 
        I = GetEnumerator();
        // Every value must be an EkReportVariable. The as cast turns any other value, or a null
        // value, into a null reference, and the Free call then throws.
        while (I.MoveNext())
        {
            (I.Value as EkReportVariable).Free();
        }
        base.Clear();
    } //*procedure TEkVarList.Clear;

    public override void Add(
        Object Key, 
        Object Value) 
{
        // Keys must be strings: a key of another type becomes null through the as cast and throws
        // on ToUpper. Adding a key that differs only in case from an existing one throws, because
        // Hashtable rejects duplicate keys.
        base.Add((Key as String).ToUpper(), Value); 
    } //*procedure TEkVarList.Add ...

    public override void Remove(
        Object Key) 
{
        base.Remove((Key as String).ToUpper()); 
    } //*procedure TEkVarList.Remove ...

    public override Boolean ContainsKey(
        Object Key) 
{
        return base.ContainsKey((Key as String).ToUpper());
    } //*function TEkVarList.ContainsKey ...

    public override Object this[
        Object Key]
        {
            get
            {
                // A key in any case finds the upper-cased entry, and setting through the indexer
                // adds or replaces that entry.
                return base[(Key as String).ToUpper()];
            }
            set
            {
                base[(Key as String).ToUpper()] = value; 
            }
        } //*function TEkVarList.Items[] ...

public EkVarList() : base() {
    }

public EkVarList(Int32 capacity) : base(capacity) {
    }

public EkVarList(Int32 capacity, Single loadFactor) : base(capacity, loadFactor) {
    }

public EkVarList(Int32 capacity, Single loadFactor, IHashCodeProvider hcp, IComparer comparer) : base(capacity, loadFactor, hcp, comparer) {
    }

public EkVarList(IHashCodeProvider hcp, IComparer comparer) : base(hcp, comparer) {
    }

public EkVarList(Int32 capacity, IHashCodeProvider hcp, IComparer comparer) : base(capacity, hcp, comparer) {
    }

public EkVarList(IDictionary d) : base(d) {
    }

public EkVarList(IDictionary d, Single loadFactor) : base(d, loadFactor) {
    }

public EkVarList(IDictionary d, IHashCodeProvider hcp, IComparer comparer) : base(d, hcp, comparer) {
    }

public EkVarList(IDictionary d, Single loadFactor, IHashCodeProvider hcp, IComparer comparer) : base(d, loadFactor, hcp, comparer) {
    }

/// <summary>
/// Forces the AldaTec unit's static initialisation before this type is used.
/// </summary>
static EkVarList() {
        RuntimeHelpers.RunClassConstructor(typeof(AldaTec.Units.AldaTec).TypeHandle);
    }
    } //*type TEkVarList;
}
