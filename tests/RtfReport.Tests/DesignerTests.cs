/*
 * Tests the UDF list editor form. Each test gets a fresh EkUDFList opened through DesignerHost,
 * finds the form's controls by name, clicks buttons or raises key events, and checks that the
 * list's Functions and the form's ListView rows agree in order. Along the way the tests check that
 * an added function is sited and becomes the host's primary selection, that a removed one loses
 * its site, that renames show in the form, and that closing the form clears DesignerForm.
 */
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BraviTo;
using BriroZo;
using ObneNix;
using Xunit;

namespace RtfReport.Tests
{
    /// <summary>
    /// The UDF list editor, opened through its designer in the host example's design surface (needs an X display).
    /// </summary>
    public class DesignerTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test opens its own editor and list.
        /// </summary>
        readonly EkUDFList list = DesignerHost.OpenFunctionsEditor();

        FunctionsForm Form
        {
            get { return list.DesignerForm; }
        }

        ListView Rows
        {
            // The search includes nested controls; the test takes the first match.
            get { return (ListView)Form.Controls.Find("ListView1", true)[0]; }
        }

        void Click(string button)
        {
            ((Button)Form.Controls.Find(button, true)[0]).PerformClick();
        }

        string[] Names()
        {
            // The names are checked against the ListView before they are returned, so every name
            // assertion also checks the form.
            Assert.Equal(list.Functions.Cast<EkUDF>().Select(f => f.FunctionName), Rows.Items.Cast<ListViewItem>().Select(i => i.Text));
            return list.Functions.Cast<EkUDF>().Select(f => f.FunctionName).ToArray();
        }

        [Fact]
        public void AddTwiceGivesUdf1AndUdf2ThroughTheHost()
        {
            Click("AddBtn");
            Click("AddBtn");
            // New functions are named UDF followed by the next number.
            Assert.Equal(new[] { "UDF1", "UDF2" }, Names());
            // The second function must be sited, and the host's selection service must hold it as
            // the primary selection.
            Assert.NotNull(list.Functions[1].Site);
            ISelectionService selection = (ISelectionService)list.Site.GetService(typeof(ISelectionService));
            Assert.Same(list.Functions[1], selection.PrimarySelection);
            Click("CloseBtn");
            Assert.Null(list.DesignerForm);
        }

        [Fact]
        public void DownThenUpSwapsAndSwapsBack()
        {
            Click("AddBtn");
            Click("AddBtn");
            // Moving row 0 down swaps it with row 1, and the selection follows it to index 1;
            // moving it up reverses both.
            Rows.Items[0].Selected = true;
            Click("DownBtn");
            Assert.Equal(new[] { "UDF2", "UDF1" }, Names());
            Assert.Equal(1, Rows.SelectedIndices[0]);
            Click("UpBtn");
            Assert.Equal(new[] { "UDF1", "UDF2" }, Names());
            Assert.Equal(0, Rows.SelectedIndices[0]);
            Form.Close();
        }

        [Fact]
        public void RemoveSelectsTheNeighbour()
        {
            Click("AddBtn");
            Click("AddBtn");
            Click("AddBtn");
            // The third function is kept so the test can check that removing it takes away its
            // site.
            EkUDF removed = list.Functions[2];
            Click("RemoveBtn");
            Assert.Equal(new[] { "UDF1", "UDF2" }, Names());
            Assert.Null(removed.Site);
            // Removing the last row selects the row before it; removing the first row, below,
            // selects the row that moves into its place.
            Assert.Equal(1, Rows.SelectedIndices[0]);
            Rows.Items[0].Selected = true;
            Click("RemoveBtn");
            Assert.Equal(new[] { "UDF2" }, Names());
            Assert.Equal(0, Rows.SelectedIndices[0]);
            Form.Close();
        }

        [Fact]
        public void InsertDeleteAndEscapeKeys()
        {
            // OnKeyUp is protected, so reflection raises the key event on the form directly:
            // Insert adds a function, Delete removes one and Escape closes the form.
            MethodInfo keyUp = typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
            keyUp.Invoke(Form, new object[] { new KeyEventArgs(Keys.Insert) });
            keyUp.Invoke(Form, new object[] { new KeyEventArgs(Keys.Insert) });
            keyUp.Invoke(Form, new object[] { new KeyEventArgs(Keys.Delete) });
            // Two inserts and one delete leave only UDF1.
            Assert.Equal(new[] { "UDF1" }, Names());
            keyUp.Invoke(Form, new object[] { new KeyEventArgs(Keys.Escape) });
            Assert.Null(list.DesignerForm);
        }

        [Fact]
        public void RenamesShowInTheFormAndDuplicatesAreRefused()
        {
            Click("AddBtn");
            Click("AddBtn");
            list.Functions[0].FunctionName = "Total";
            Assert.Equal(new[] { "Total", "UDF2" }, Names());
            // Names clash regardless of case, so TOTAL is refused because Total exists, and the
            // name stays UDF2.
            Assert.Throws<EIllegalFunctionUse>(() => list.Functions[1].FunctionName = "TOTAL");
            Assert.Equal(new[] { "Total", "UDF2" }, Names());
            Form.Close();
        }
    }
}
