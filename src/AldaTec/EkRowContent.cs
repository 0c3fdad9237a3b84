/*
 * Groups four strings, a field number, a field format, two EkRcTypes values and a flag as public
 * fields, with no behaviour beyond triggering the AldaTec unit's static initialisation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using AldaTec.Units;

namespace AldaTec {
    /// <summary>
    /// Auto layout lets the runtime order the fields, so this struct cannot be passed to unmanaged
    /// code as a fixed layout.
    /// </summary>
    [StructLayout(LayoutKind.Auto)]
    [TUnitName("AldaTec")]
    public struct EkRowContent {
    public String stestf;
    public String Dalias;
    public String Field;
    public String sout;
    public Int32 NField;
    public BraviTo.EkFieldFormat fmt;
    public EkRcTypes ftype;
    public EkRcTypes DefinedType;
    public Boolean Defined;
    static EkRowContent() {
        RuntimeHelpers.RunClassConstructor(typeof(AldaTec.Units.AldaTec).TypeHandle);
    }
    } //*type TEkRowContent;
}
