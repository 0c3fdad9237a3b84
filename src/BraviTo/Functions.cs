/*
 * Defines the record structs and exception types of the report unit, a design-time dialog that
 * edits a list of user-defined functions, and the function component with its typed collection.
 * The dialog reads and writes the Functions collection of the EkUDFList held in Owner, and keeps
 * its list-view rows parallel to that collection by index. It uses the EkUDFListDesigner held in
 * OwnerDesigner to create, destroy and select components, so both must be set before the form
 * loads. EkUDF validates its name and argument bounds as they are assigned, and tells the owning
 * list's designer form to refresh its row. EkUDFCollection stamps each stored function with its
 * owning collection, and rejects non-EkUDF items and duplicate names on insert.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Borland.Delphi;
using BraviTo;
using BriroZo;

namespace BraviTo
{
  [StructLayout(LayoutKind.Auto)]
  [TUnitName("BraviTo")]
  public struct EkBaseFormatIDs
  {
    public int id;
    public string name;
    public int argmin;
    public int argmax;
    public EkDataType argtype;
    public bool isfloat;
    public EkFloatFormat floatformat;

    /// <summary>
    /// Forces the type initializer of Units.BraviTo to run before this struct is used; every type
    /// in this namespace repeats the same call.
    /// </summary>
    static EkBaseFormatIDs()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }
  }

  [StructLayout(LayoutKind.Auto)]
  [TUnitName("BraviTo")]
  public struct EkIdentMapEntry
  {
    public int Value;
    public string Name;

    static EkIdentMapEntry()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }
  }

  [StructLayout(LayoutKind.Auto)]
  [TUnitName("BraviTo")]
  public struct EKBaseFunctionIDs
  {
    public int id;
    public string name;
    public int argmin;
    public int argmax;
    public EkUDFResultType ResultType;

    static EKBaseFunctionIDs()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }
  }

  [StructLayout(LayoutKind.Auto)]
  [TUnitName("BraviTo")]
  public struct ValuePair
  {
    public int Value;
    public string Name;

    static ValuePair()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }
  }

  [TUnitName("BraviTo")]
  public class EBadRtfFormat : Exception
  {
    static EBadRtfFormat()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }

    public EBadRtfFormat()
    {
    }

    public EBadRtfFormat(string message)
      : base(message)
    {
    }

    public EBadRtfFormat(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }

  [TUnitName("BraviTo")]
  public class EIOError : Exception
  {
    static EIOError()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }

    public EIOError()
    {
    }

    public EIOError(string message)
      : base(message)
    {
    }

    public EIOError(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }

  [TUnitName("BraviTo")]
  public class EIllegalScanUse : Exception
  {
    static EIllegalScanUse()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }

    public EIllegalScanUse()
    {
    }

    public EIllegalScanUse(string message)
      : base(message)
    {
    }

    public EIllegalScanUse(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }

  /// <summary>
  /// Thrown by EkUDF.SetName for a name that fails CheckName, and by
  /// EkUDFCollection.CheckExceptionExistingName for a name already in use.
  /// </summary>
  [TUnitName("BraviTo")]
  public class EIllegalFunctionUse : Exception
  {
    static EIllegalFunctionUse()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }

    public EIllegalFunctionUse()
    {
    }

    public EIllegalFunctionUse(string message)
      : base(message)
    {
    }

    public EIllegalFunctionUse(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }

  [TUnitName("BraviTo")]
  public class EIllegalIFUse : Exception
  {
    static EIllegalIFUse()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }

    public EIllegalIFUse()
    {
    }

    public EIllegalIFUse(string message)
      : base(message)
    {
    }

    public EIllegalIFUse(string message, Exception innerException)
      : base(message, innerException)
    {
    }
  }

  [StructLayout(LayoutKind.Auto)]
  [TUnitName("BraviTo")]
  public struct EkFieldFormat
  {
    public int fmtnumber;
    public int precision;
    public int decimals;
    public int ImgFmt;
    public int NDtStr;

    static EkFieldFormat()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }
  }

  [StructLayout(LayoutKind.Auto)]
  [TUnitName("BraviTo")]
  public struct EkImageBorder
  {
    public EkImageBorderType BrType;
    public float Width;
    public ushort ColorIndex;

    static EkImageBorder()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BraviTo).TypeHandle);
    }
  }
}

namespace ObneNix
{
  /// <summary>
  /// Every handler casts Owner to EkUDFList and OwnerDesigner to EkUDFListDesigner, so the form
  /// fails if either holds anything else.
  /// </summary>
  [TUnitName("ObneNix")]
  public class FunctionsForm : Form
  {
    private Container Components;
    private Button CloseBtn;
    private Button AddBtn;
    private Button AddEventBtn;
    private ListView ListView1;
    private ColumnHeader FunctionName;
    private Button RemoveBtn;
    private Button UpBtn;
    private Button DownBtn;
    private Panel Panel1;
    private Panel Panel2;
    /// <summary>
    /// Holds the EkUDFList being edited; FunctionsForm_Load reads it, so it must be set before the
    /// form loads.
    /// </summary>
    internal object FOwner;
    internal ComponentDesigner FOwnerDesigner;

    /// <summary>
    /// The list view fills Panel2 and Panel1, docked right, holds the buttons. The "test" row is
    /// only a placeholder, which FunctionsForm_Load clears. KeyPreview lets FunctionsForm_KeyUp see
    /// keys before the focused control does. The Add Event button is created hidden and out of the
    /// tab order.
    /// </summary>
    private void InitializeComponent()
    {
      ListViewItem lvi = new ListViewItem("test");
      AddBtn = new Button();
      AddEventBtn = new Button();
      ListView1 = new ListView();
      FunctionName = new ColumnHeader();
      RemoveBtn = new Button();
      UpBtn = new Button();
      DownBtn = new Button();
      Panel1 = new Panel();
      CloseBtn = new Button();
      Panel2 = new Panel();
      Panel1.SuspendLayout();
      Panel2.SuspendLayout();
      SuspendLayout();
      AddBtn.Location = new Point(8, 56);
      AddBtn.Name = "AddBtn";
      AddBtn.TabIndex = 1;
      AddBtn.Text = "Add";
      AddBtn.Click += new EventHandler(AddBtn_Click);
      AddEventBtn.Location = new Point(8, 208);
      AddEventBtn.Name = "AddEventBtn";
      AddEventBtn.TabIndex = 2;
      AddEventBtn.TabStop = false;
      AddEventBtn.Text = "Add Event";
      AddEventBtn.Visible = false;
      AddEventBtn.Click += new EventHandler(AddEventBtn_Click);
      ListView1.Columns.AddRange(new ColumnHeader[1] { FunctionName });
      ListView1.Dock = DockStyle.Fill;
      ListView1.GridLines = true;
      ListView1.HideSelection = false;
      ListView1.Items.AddRange(new ListViewItem[1] { lvi });
      ListView1.Location = new Point(0, 0);
      ListView1.MultiSelect = false;
      ListView1.Name = "ListView1";
      ListView1.Size = new Size(242, 208);
      ListView1.TabIndex = 0;
      ListView1.View = View.List;
      ListView1.SelectedIndexChanged += new EventHandler(ListView1_SelectedIndexChanged);
      FunctionName.Width = 150;
      RemoveBtn.Location = new Point(8, 88);
      RemoveBtn.Name = "RemoveBtn";
      RemoveBtn.TabIndex = 2;
      RemoveBtn.Text = "Remove";
      RemoveBtn.Click += new EventHandler(RemoveBtn_Click);
      UpBtn.Location = new Point(8, 136);
      UpBtn.Name = "UpBtn";
      UpBtn.TabIndex = 3;
      UpBtn.Text = "Up";
      UpBtn.Click += new EventHandler(UpBtn_Click);
      DownBtn.Location = new Point(8, 168);
      DownBtn.Name = "DownBtn";
      DownBtn.TabIndex = 4;
      DownBtn.Text = "Down";
      DownBtn.Click += new EventHandler(DownBtn_Click);
      Panel1.Controls.Add(CloseBtn);
      Panel1.Controls.Add(AddBtn);
      Panel1.Controls.Add(RemoveBtn);
      Panel1.Controls.Add(UpBtn);
      Panel1.Controls.Add(DownBtn);
      Panel1.Controls.Add(AddEventBtn);
      Panel1.Dock = DockStyle.Right;
      Panel1.Location = new Point(242, 0);
      Panel1.Name = "Panel1";
      Panel1.Size = new Size(88, 208);
      Panel1.TabIndex = 6;
      Panel1.TabStop = true;
      CloseBtn.Location = new Point(8, 8);
      CloseBtn.Name = "CloseBtn";
      CloseBtn.TabIndex = 6;
      CloseBtn.Text = "Close";
      CloseBtn.Click += new EventHandler(CloseBtn_Click);
      Panel2.Controls.Add(ListView1);
      Panel2.Dock = DockStyle.Fill;
      Panel2.Location = new Point(0, 0);
      Panel2.Name = "Panel2";
      Panel2.Size = new Size(242, 208);
      Panel2.TabIndex = 7;
      base.AutoScaleBaseSize = new Size(5, 13);
      base.ClientSize = new Size(330, 208);
      base.Controls.Add(Panel2);
      base.Controls.Add(Panel1);
      base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
      base.KeyPreview = true;
      base.Name = "FunctionsForm";
      base.StartPosition = FormStartPosition.CenterScreen;
      Text = "WinForm";
      base.TopMost = true;
      base.Load += new EventHandler(FunctionsForm_Load);
      base.KeyUp += new KeyEventHandler(FunctionsForm_KeyUp);
      Panel1.ResumeLayout(false);
      Panel2.ResumeLayout(false);
      ResumeLayout(false);
    }

    private void CloseBtn_Click(Object sender, EventArgs e)
    {
      Close();
    }

    private void AddBtn_Click(Object sender, EventArgs e)
    {
      EkUDFListDesigner designer = OwnerDesigner as EkUDFListDesigner;
      EkUDFList fnlist = (EkUDFList)Owner;
      // The name search starts at count plus one and counts upward until FindFunction reports no
      // match; e.g. with three functions where UDF4 already exists, it tries UDF4 and then settles
      // on UDF5.
      int fnNum = fnlist.Functions.Count + 1;
      string newname = "UDF" + fnNum.ToString().Trim();
      while (fnlist.FindFunction(newname) > -1)
      {
        fnNum++;
        newname = "UDF" + fnNum.ToString().Trim();
      }
      // Creating the function through the designer host registers it there; RemoveBtn_Click undoes
      // this with DestroyComponent.
      EkUDF fn = (EkUDF)designer.host.CreateComponent(typeof(EkUDF));
      fn.FunctionName = newname;
      fn.ArgMinCount = 0;
      fn.ArgMaxCount = 0;
      // Adding runs EkUDFCollection.OnInsert, which checks the name for duplicates again and sets
      // the function's owner collection.
      fnlist.Functions.Add(fn);
      // The row is appended at the end, matching the index at which the collection appended the
      // function.
      ListViewItem lvi = ListView1.Items.Add(fn.FunctionName);
      if (lvi != null)
      {
        lvi.Selected = true;
        lvi.Focused = true;
      }
      ListView1.Focus();
    }

    /// <summary>
    /// Binds the OnCalculate event of the first function to a handler named
    /// UserFunction1_OnCalculate through the designer's event binding service, then asks that
    /// service to show the handler's code. The button that triggers this is created hidden.
    /// </summary>
    private void AddEventBtn_Click(Object sender, EventArgs e)
    {
      EkUDFListDesigner designer = OwnerDesigner as EkUDFListDesigner;
      if (designer.host != null)
      {
        EkUDFList fnlist = (EkUDFList)Owner;
        EkUDF fn = fnlist.Functions[0];
        EventDescriptorCollection events = TypeDescriptor.GetEvents(fn);
        if (events != null)
        {
          EventDescriptor eventdesc = events["OnCalculate"];
          if (eventdesc != null)
          {
            PropertyDescriptor evtbnd = designer.eventBindingService.GetEventProperty(eventdesc);
            evtbnd.SetValue(fn, "UserFunction1_OnCalculate");
            designer.eventBindingService.ShowCode(fn, eventdesc);
          }
        }
      }
    }

    /// <summary>
    /// Rebuilds the rows from the collection in order, so row i shows the name of Functions[i]; the
    /// other handlers rely on this index match.
    /// </summary>
    private void FunctionsForm_Load(Object sender, EventArgs e)
    {
      EkUDFList fnlist = (EkUDFList)Owner;
      if (fnlist.Functions != null)
      {
        int n = fnlist.Functions.Count;
        ListView1.Items.Clear();
        for (int i = 0; i < n; i++)
        {
          ListView1.Items.Add(fnlist.Functions[i].FunctionName);
        }
        ListView1.Focus();
      }
    }

    private void ListView1_SelectedIndexChanged(Object sender, EventArgs e)
    {
      if (ListView1.SelectedIndices.Count != 0)
      {
        // With MultiSelect off there is at most one selected index. Passing the matching function
        // to the selection service makes it the current designer selection.
        int idx = ListView1.SelectedIndices[0];
        ArrayList selected = new ArrayList();
        EkUDFListDesigner designer = OwnerDesigner as EkUDFListDesigner;
        selected.Add((Owner as EkUDFList).Functions[idx]);
        designer.selectionService.SetSelectedComponents(selected);
      }
    }

    /// <summary>
    /// Takes the function out of the collection before destroying it through the designer host,
    /// then drops its row. The selection moves to the row now at the same index or, if the last row
    /// was removed, to the new last row. For example, with three rows and idx 2 removed, cnt
    /// becomes 2, so idx drops to 1 and row 1 is selected.
    /// </summary>
    private void RemoveBtn_Click(Object sender, EventArgs e)
    {
      if (ListView1.SelectedIndices.Count != 0)
      {
        int idx = ListView1.SelectedIndices[0];
        EkUDFListDesigner designer = OwnerDesigner as EkUDFListDesigner;
        EkUDFList fnlist = (EkUDFList)Owner;
        if (designer.host != null && fnlist.Functions != null && fnlist.Functions.Count > idx)
        {
          Component udf = fnlist.Functions[idx];
          fnlist.Functions.Remove(fnlist.Functions[idx]);
          if (udf != null)
          {
            designer.host.DestroyComponent(udf);
          }
        }
        ListView1.Items.RemoveAt(idx);
        int cnt = ListView1.Items.Count;
        if (cnt > 0)
        {
          if (cnt > idx)
          {
            ListView1.Items[idx].Selected = true;
            ListView1.Items[idx].Focused = true;
          }
          else
          {
            idx--;
            if (cnt > idx)
            {
              ListView1.Items[idx].Selected = true;
              ListView1.Items[idx].Focused = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Swaps the selected function with the one above it, in both the collection and the row texts,
    /// so row order keeps matching collection order. The selection then moves with the function. On
    /// the top row nothing happens.
    /// </summary>
    private void UpBtn_Click(Object sender, EventArgs e)
    {
      if (ListView1.SelectedIndices.Count != 0)
      {
        int idx = ListView1.SelectedIndices[0];
        if (idx != 0)
        {
          int idx2 = idx - 1;
          EkUDFList fnlist = (EkUDFList)Owner;
          EkUDF fn2 = fnlist.Functions[idx2];
          EkUDF fn = fnlist.Functions[idx];
          // The indexer goes to SetEkUDF, whose OnSet checks only the type and not the name. So
          // the brief state where one function sits at two indexes does not raise a duplicate-name
          // error.
          fnlist.Functions[idx] = fn2;
          fnlist.Functions[idx2] = fn;
          string tmpStr = ListView1.Items[idx].Text;
          ListView1.Items[idx].Text = ListView1.Items[idx2].Text;
          ListView1.Items[idx2].Text = tmpStr;
          ListView1.Items[idx2].Selected = true;
          ListView1.Items[idx2].Focused = true;
        }
      }
    }

    /// <summary>
    /// Mirrors UpBtn_Click using the row below; on the last row nothing happens.
    /// </summary>
    private void DownBtn_Click(Object sender, EventArgs e)
    {
      if (ListView1.SelectedIndices.Count != 0)
      {
        int idx = ListView1.SelectedIndices[0];
        if (idx != ListView1.Items.Count - 1)
        {
          int idx2 = idx + 1;
          EkUDFList fnlist = (EkUDFList)Owner;
          EkUDF fn2 = fnlist.Functions[idx2];
          EkUDF fn = fnlist.Functions[idx];
          fnlist.Functions[idx] = fn2;
          fnlist.Functions[idx2] = fn;
          string tmpStr = ListView1.Items[idx].Text;
          ListView1.Items[idx].Text = ListView1.Items[idx2].Text;
          ListView1.Items[idx2].Text = tmpStr;
          ListView1.Items[idx2].Selected = true;
          ListView1.Items[idx2].Focused = true;
        }
      }
    }

    /// <summary>
    /// Insert adds, Delete removes and Escape closes, each by calling the matching button handler
    /// directly.
    /// </summary>
    private void FunctionsForm_KeyUp(Object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Insert)
      {
        AddBtn_Click(sender, e);
      }
      else if (e.KeyCode == Keys.Delete)
      {
        RemoveBtn_Click(sender, e);
      }
      else if (e.KeyCode == Keys.Escape)
      {
        CloseBtn_Click(sender, e);
      }
    }

    /// <summary>
    /// Clearing the owner's DesignerForm first stops EkUDF.SetName from calling SelectedChanged on
    /// this form once it is disposed.
    /// </summary>
    protected override void Dispose(bool Disposing)
    {
      (Owner as EkUDFList).DesignerForm = null;
      if (Disposing && Components != null)
      {
        Components.Dispose();
      }
      base.Dispose(Disposing);
    }

    public FunctionsForm()
      : base()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Called by EkUDF.SetName with the renamed function's collection index. It copies the new name
    /// into that row, and does nothing when n is past the last row.
    /// </summary>
    public void SelectedChanged(int n)
    {
      EkUDFList fnlist = (EkUDFList)Owner;
      if (fnlist.Functions != null && ListView1.Items.Count > n)
      {
        ListView1.Items[n].Text = fnlist.Functions[n].FunctionName;
      }
    }

    [Browsable(false)]
    public object Owner
    {
      get
      {
        return FOwner;
      }
      set
      {
        FOwner = value;
      }
    }

    [Browsable(false)]
    public ComponentDesigner OwnerDesigner
    {
      get
      {
        return FOwnerDesigner;
      }
      set
      {
        FOwnerDesigner = value;
      }
    }

    static FunctionsForm()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.ObneNix).TypeHandle);
    }
  }
}

namespace BriroZo
{
  /// <summary>
  /// A user-defined function component holding a name, an argument count range, a result type and a
  /// single OnCalculate handler. Its owner collection is set by EkUDFCollection or by the second
  /// constructor.
  /// </summary>
  [Serializable]
  [DesignTimeVisible(false)]
  [ToolboxItem(false)]
  [TUnitName("BriroZo")]
  public class EkUDF : Component
  {
    /// <summary>
    /// Holds at most one handler; the OnCalculate event accessors replace or clear it rather than
    /// combining delegates.
    /// </summary>
    internal EkUDFOnCalculate FOnCalculate;
    internal EkUDFCollection FOwnerCollection;
    internal string FName;
    internal ushort FArgMinCount;
    internal ushort FArgMaxCount;
    internal EkUDFResultType FResultType;

    /// <summary>
    /// Accepts names made only of ASCII letters, underscores and digits, where a digit may not come
    /// first. For example, "Sum_2" passes, while "2Sum" and "Sum-2" fail. A null or empty string
    /// passes, because the loop never runs.
    /// </summary>
    protected internal bool CheckName(string s)
    {
      bool result = true;
      int n = s != null ? s.Length : 0;
      char ch;
      int step;
      int stop;
      for (step = 1, stop = n; step <= stop; step++)
      {
        ch = s[step - 1];
        // step is one-based, so step <= 1 marks the first character, and a digit there falls
        // through to rejection.
        if ((ch < 'A' || ch > 'Z') && (ch < 'a' || ch > 'z') && ch != '_' && (ch < '0' || ch > '9' || step <= 1))
        {
          result = false;
          break;
        }
      }
      return result;
    }

    /// <summary>
    /// Trims the value, and changes nothing when __n5c13c701d68c16d38d30a747 returns 0 for the old
    /// and new names. Otherwise it checks uniqueness in the owning collection, then the character
    /// rules for a non-empty name. Only after both pass does it replace FName and refresh the
    /// designer form's row. Either failed check throws EIllegalFunctionUse and leaves FName
    /// unchanged.
    /// </summary>
    protected internal void SetName(string Value)
    {
      Value = Value.Trim();
      if (Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(FName, Value) != 0)
      {
        if (FOwnerCollection != null)
        {
          FOwnerCollection.CheckExceptionExistingName(Value);
        }
        if (Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(Value, "") > 0 && !CheckName(Value))
        {
          throw new EIllegalFunctionUse("Illegal function name " + Value);
        }
        FName = Value;
        if (FOwnerCollection != null && FOwnerCollection.EkUDFList.DesignerForm != null)
        {
          FOwnerCollection.EkUDFList.DesignerForm.SelectedChanged(FOwnerCollection.IndexOf(this));
        }
      }
    }

    /// <summary>
    /// Raising the minimum above the maximum pulls the maximum up to match; e.g. with min 0 and max
    /// 2, setting min to 5 leaves both at 5.
    /// </summary>
    protected internal void SetArgMinCount(ushort Value)
    {
      if (FArgMinCount != Value)
      {
        FArgMinCount = Value;
        if ((FArgMaxCount < FArgMinCount))
        {
          FArgMaxCount = FArgMinCount;
        }
      }
    }

    /// <summary>
    /// Lowering the maximum below the minimum pulls the minimum down; e.g. with min 3 and max 4,
    /// setting max to 1 leaves both at 1.
    /// </summary>
    protected internal void SetArgMaxCount(ushort Value)
    {
      if (FArgMaxCount != Value)
      {
        FArgMaxCount = Value;
        if ((FArgMinCount > FArgMaxCount))
        {
          FArgMinCount = FArgMaxCount;
        }
      }
    }

    public EkUDF()
      : base()
    {
      FOnCalculate = null;
      FOwnerCollection = null;
      FArgMinCount = 0;
      FArgMaxCount = 0;
      FResultType = EkUDFResultType.udfrEkReportVariable;
    }

    /// <summary>
    /// Records the owning collection without adding this function to it.
    /// </summary>
    public EkUDF(EkUDFCollection OwnerCollection_)
      : base()
    {
      FOnCalculate = null;
      FOwnerCollection = OwnerCollection_;
      FArgMinCount = 0;
      FArgMaxCount = 0;
      FResultType = EkUDFResultType.udfrEkReportVariable;
    }

    [Browsable(false)]
    public EkUDFCollection OwnerCollection
    {
      get
      {
        return FOwnerCollection;
      }
    }

    /// <summary>
    /// Synchronized locks on this instance, so these accessors and the event add and remove share
    /// one lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public EkUDFOnCalculate get_OnCalculate()
    {
      return FOnCalculate;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void set_OnCalculate(EkUDFOnCalculate Value)
    {
      FOnCalculate = Value;
    }

    /// <summary>
    /// add replaces any stored handler instead of chaining. remove clears the handler only when it
    /// is the same delegate that is currently stored.
    /// </summary>
    public event EkUDFOnCalculate OnCalculate
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        set_OnCalculate(value);
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        if (get_OnCalculate() == value)
        {
          set_OnCalculate(null);
        }
      }
    }

    [Browsable(true)]
    public string FunctionName
    {
      get
      {
        return FName;
      }
      set
      {
        SetName(value);
      }
    }

    [Browsable(true)]
    public ushort ArgMinCount
    {
      get
      {
        return FArgMinCount;
      }
      set
      {
        SetArgMinCount(value);
      }
    }

    [Browsable(true)]
    public ushort ArgMaxCount
    {
      get
      {
        return FArgMaxCount;
      }
      set
      {
        SetArgMaxCount(value);
      }
    }

    [Browsable(true)]
    public EkUDFResultType ResultType
    {
      get
      {
        return FResultType;
      }
      set
      {
        FResultType = value;
      }
    }

    static EkUDF()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BriroZo).TypeHandle);
    }
  }

  /// <summary>
  /// A typed list of EkUDF items tied to one EkUDFList. CollectionBase calls the On hooks below
  /// around each change to the inner list.
  /// </summary>
  [Serializable]
  [TUnitName("BriroZo")]
  public class EkUDFCollection : CollectionBase
  {
    internal EkUDFList FEkUDFList;

    internal EkUDF GetEkUDF(int Index)
    {
      return (EkUDF)base.List[Index];
    }

    /// <summary>
    /// The type is checked by OnValidate and OnSet, which the list indexer runs before the owner is
    /// assigned here.
    /// </summary>
    internal void SetEkUDF(int Index, [In] EkUDF Value)
    {
      base.List[Index] = Value;
      Value.FOwnerCollection = this;
    }

    internal void VerifyType(object Value)
    {
      if (!(Value is EkUDF))
      {
        throw new ArgumentException("Invalid Type - EkUDF list item expected");
      }
    }

    /// <summary>
    /// Runs before each Add or Insert. It rejects non-EkUDF values and names that the owning list's
    /// FindFunction already finds, then marks the function as owned by this collection.
    /// </summary>
    protected override void OnInsert(int Index, object Value)
    {
      VerifyType(Value);
      CheckExceptionExistingName((Value as EkUDF).FunctionName);
      (Value as EkUDF).FOwnerCollection = this;
    }

    /// <summary>
    /// Clearing the owner means a removed function's SetName no longer checks names against this
    /// collection or notifies its designer form.
    /// </summary>
    protected override void OnRemove(int Index, object Value)
    {
      base.OnRemove(Index, Value);
      (Value as EkUDF).FOwnerCollection = null;
    }

    protected override void OnSet(int Index, object OldValue, object NewValue)
    {
      VerifyType(NewValue);
    }

    protected override void OnValidate(object Value)
    {
      VerifyType(Value);
    }

    public EkUDFCollection(EkUDFList FnList)
      : base()
    {
      FEkUDFList = FnList;
    }

    /// <summary>
    /// Returns -1 and changes nothing when this exact instance is already stored; otherwise returns
    /// the index at which it was appended.
    /// </summary>
    public int Add(EkUDF Value)
    {
      int result = -1;
      if (!base.List.Contains(Value))
      {
        result = base.List.Add(Value);
        Value.FOwnerCollection = this;
      }
      return result;
    }

    public int IndexOf(EkUDF Value)
    {
      return base.List.IndexOf(Value);
    }

    public void Insert(int Index, EkUDF Value)
    {
      base.List.Insert(Index, Value);
    }

    public void Remove(EkUDF Value)
    {
      base.List.Remove(Value);
      Value.FOwnerCollection = null;
    }

    /// <summary>
    /// The FindFunction lookup runs only when __n5c13c701d68c16d38d30a747(Value, "") is positive; a
    /// match throws EIllegalFunctionUse with the name in the message.
    /// </summary>
    public void CheckExceptionExistingName(string Value)
    {
      if (Borland.Delphi.Units.System.__n5c13c701d68c16d38d30a747(Value, "") > 0 && this.EkUDFList.FindFunction(Value) > -1)
      {
        throw new EIllegalFunctionUse("User defined function with name " + Value + " already exists");
      }
    }

    public bool Contains(EkUDF Value)
    {
      return base.List.Contains(Value);
    }

    [Browsable(false)]
    public EkUDF this[int Index]
    {
      get
      {
        return GetEkUDF(Index);
      }
      [param: In]
      set
      {
        SetEkUDF(Index, value);
      }
    }

    /// <summary>
    /// These method-form accessors reach the same indexed slot as the indexer above.
    /// </summary>
    [SpecialName]
    public EkUDF get_Udf(int Index)
    {
      return GetEkUDF(Index);
    }

    [SpecialName]
    public void set_Udf(int Index, [In] EkUDF Value)
    {
      SetEkUDF(Index, Value);
    }

    [Browsable(false)]
    public EkUDFList EkUDFList
    {
      get
      {
        return FEkUDFList;
      }
    }

    static EkUDFCollection()
    {
      RuntimeHelpers.RunClassConstructor(typeof(Units.BriroZo).TypeHandle);
    }
  }
}
