// Stand-in for the design host (an IDE), which is not on these machines. It does the host's part for
// the UDF list editor and no more: a DesignSurface with a Form as its root, an EkUDFList created through
// the designer host, and the designer's verb invoked so that the editor form shows.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using BriroZo;

public static class DesignerHost
{
    /// <summary>
    /// Opens the editor on a new EkUDFList; the list's DesignerForm is the form shown.
    /// </summary>
    public static EkUDFList OpenFunctionsEditor()
    {
        DesignSurface surface = new DesignSurface(typeof(Form));
        IServiceContainer services = (IServiceContainer)surface.GetService(typeof(IServiceContainer));
        services.RemoveService(typeof(ISelectionService));
        services.AddService(typeof(ISelectionService), new HostSelection());
        IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
        EkUDFList list = (EkUDFList)host.CreateComponent(typeof(EkUDFList));
        host.GetDesigner(list).Verbs[0].Invoke();
        return list;
    }

    [STAThread]
    static void Main()
    {
        Application.Run(OpenFunctionsEditor().DesignerForm);
    }
}

/// <summary>
/// The host's selection service. Mono's own, with a Form as the root, takes every selected component
/// for a Control, which an EkUDF is not.
/// </summary>
public class HostSelection : ISelectionService
{
    ArrayList selected = new ArrayList();

    public event EventHandler SelectionChanging;
    public event EventHandler SelectionChanged;

    public object PrimarySelection
    {
        get { return selected.Count > 0 ? selected[0] : null; }
    }

    public int SelectionCount
    {
        get { return selected.Count; }
    }

    public bool GetComponentSelected(object component)
    {
        return selected.Contains(component);
    }

    public ICollection GetSelectedComponents()
    {
        return selected.ToArray();
    }

    public void SetSelectedComponents(ICollection components)
    {
        SetSelectedComponents(components, SelectionTypes.Replace);
    }

    public void SetSelectedComponents(ICollection components, SelectionTypes selectionType)
    {
        if (SelectionChanging != null)
        {
            SelectionChanging(this, EventArgs.Empty);
        }
        selected = new ArrayList(components);
        if (SelectionChanged != null)
        {
            SelectionChanged(this, EventArgs.Empty);
        }
    }
}
