/*
 * Stores 64-bit integers in a growable array behind one cursor that both Write and Read advance,
 * so callers must reset Position between writing and reading back. Writing at the end appends a
 * slot, writing before the end overwrites in place, and writing beyond the end throws.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using AldaTec.Units;
using BraviTo;

namespace AldaTec {
    [TUnitName("AldaTec")]
    public class EkCmArrayList 
{
    internal Int64[] FArray;
    internal Int32 FPosition;
    [Browsable(false)]
    public Int32 Position
        {
            get
            {
                return FPosition;
            } //*get
            set
            {
                FPosition = value;
            } //*set
        } //*function TCmArrayList.Positions[] ...

    public EkCmArrayList() : base() {
        FArray = null;
        FPosition = 0;
    }

    public void Free() 
{
        FArray = null;
        TObjectHelper.Free(this);
    } //*TCmArrayList.Destroy;

    public void Write(
        Int64 value) 
{
        Int32 HighIndx;
        // A null array counts as length 0, so the first Write at Position 0 takes the append
        // branch. Example: with length 3 and Position 3, the array grows to 4, the value goes to
        // index 3 and Position becomes 4; with Position 1, index 1 is overwritten and Position
        // becomes 2.
        HighIndx = (FArray == null ? 0 : FArray.Length);
        if (FPosition == HighIndx)
        {
            Array.Resize(ref FArray, FPosition + 1);
            FArray[FPosition] = value;
            FPosition += 1;
        } //*if
        else
        {
            if (FPosition < HighIndx)
            {
                FArray[FPosition] = value;
                FPosition += 1;
            } //*if
            else
            {
                throw(new EIOError("EkCmArrayList - position index is more than items count"));
            } //*else
        } //*else
    } //*procedure TEkCmArrayList.Write ...

    public Int64 Read() 
{
        Int64 Result;
        // There is no bounds check here: reading at or past the written length throws from the
        // array indexer, and before any Write the array is null.
        Result = FArray[FPosition];
        FPosition += 1;
        return Result;
    } //*function TEkCmArrayList.Read ...

    static EkCmArrayList() {
        RuntimeHelpers.RunClassConstructor(typeof(AldaTec.Units.AldaTec).TypeHandle);
    }
    } //*type TCmArrayList;
}
