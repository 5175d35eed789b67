/*
 * Drives the query editor through its public surface and its child controls. Each test builds an
 * editor for project Fabrikam over a store taken from a local collection. Child controls are
 * located by searching the control tree, and toolbar buttons are clicked by their text. Grid rows
 * are selected to stand for clauses. The results are read back as WIQL, as the QueryRunRequested
 * event, or as exceptions.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Controls;
using WorkItemVisualization.Controls.QueryEditorControl;
using Xunit;

namespace WorkItemVisualization.Tests
{
    public class QueryEditorControlTests
    {
        const string Select = "SELECT [System.Id], [System.Title] FROM WorkItems WHERE ";

        /// <summary>
        /// A null wiql opens the editor on its default query, as
        /// DefaultQuerySelectsTheProjectsItems expects.
        /// </summary>
        static QueryEditorControl Editor(string wiql)
        {
            var store = new TfsTeamProjectCollection(new Uri("http://localhost:8080/tfs/DefaultCollection")).GetService<WorkItemStore>();
            return new QueryEditorControl(store, "Fabrikam", wiql);
        }

        static T Find<T>(Control parent) where T : Control
        {
            // Direct children of type T are checked before any child is searched. The search then
            // descends child by child and returns the first match, or null when none of the
            // subtree matches.
            return parent.Controls.OfType<T>().FirstOrDefault() ?? parent.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(found => found != null);
        }

        static ToolStripItem Button(QueryEditorControl editor, string text)
        {
            // Single throws if the first ToolStrip found has no item with this text, or more than
            // one.
            return Find<ToolStrip>(editor).Items.Cast<ToolStripItem>().Single(item => item.Text == text);
        }

        static void SelectRows(QueryEditorControl editor, params int[] rows)
        {
            DataGridView grid = Find<DataGridView>(editor);
            // The selection is cleared first so rows left selected by an earlier step do not join
            // the new selection.
            grid.ClearSelection();
            foreach (int row in rows)
                grid.Rows[row].Selected = true;
        }

        [Theory]
        [InlineData(Select + "[System.TeamProject] = @project And ([System.State] = 'Active' Or [System.Title] Contains 'order') ORDER BY [System.Title] desc")]
        [InlineData("SELECT [System.Id] FROM WorkItemLinks WHERE [System.Id] = 1 mode(MustContain)")]
        [InlineData("SELECT [System.Id] FROM WorkItemLinks WHERE [System.AssignedTo] = @me ORDER BY [System.Id] mode(Recursive)")]
        public void OpeningOnAQueryGivesItBack(string wiql)
        {
            // Each case must come back unchanged after the editor parses it and regenerates it.
            // That includes parentheses, And/Or, an ORDER BY with desc, and the mode(...) suffix.
            Assert.Equal(wiql, Editor(wiql).GenerateWIQL("Fabrikam"));
        }

        [Fact]
        public void DefaultQuerySelectsTheProjectsItems()
        {
            Assert.Equal("SELECT [System.Id] FROM WorkItems WHERE [System.TeamProject] = @project", Editor(null).GenerateWIQL("Fabrikam"));
        }

        [Fact]
        public void ToolbarGroupsUngroupsAndDeletesTheSelectedClauses()
        {
            // Rows 0, 1 and 2 are the three clauses in order: State Active, Or State Ready, And
            // AssignedTo Anna.
            QueryEditorControl editor = Editor(Select + "[System.State] = 'Active' Or [System.State] = 'Ready' And [System.AssignedTo] = 'Anna'");
            SelectRows(editor, 0);
            // A single selected clause cannot be grouped, so Group needs at least two rows.
            Assert.False(Button(editor, "Group Clause(s)").Enabled);

            SelectRows(editor, 0, 1);
            Button(editor, "Group Clause(s)").PerformClick();
            Assert.Equal(Select + "([System.State] = 'Active' Or [System.State] = 'Ready') And [System.AssignedTo] = 'Anna'", editor.GenerateWIQL("Fabrikam"));
            // Once grouped, the same selection cannot be grouped again.
            Assert.False(Button(editor, "Group Clause(s)").Enabled);

            Button(editor, "Ungroup Clause(s)").PerformClick();
            Assert.Equal(Select + "[System.State] = 'Active' Or [System.State] = 'Ready' And [System.AssignedTo] = 'Anna'", editor.GenerateWIQL("Fabrikam"));

            SelectRows(editor, 1, 2);
            Button(editor, "Group Clause(s)").PerformClick();
            SelectRows(editor, 2);
            // Deleting row 2 leaves the Ready clause alone in its group. The test expects no
            // parentheses afterwards and Ungroup disabled, so that one-clause group must not
            // remain.
            Button(editor, "Delete Clause(s)").PerformClick();
            Assert.Equal(Select + "[System.State] = 'Active' Or [System.State] = 'Ready'", editor.GenerateWIQL("Fabrikam"));
            Assert.False(Button(editor, "Ungroup Clause(s)").Enabled);
        }

        [Fact]
        public void RunRaisesQueryRunRequestedWithTheQueryAndItsType()
        {
            const string wiql = "SELECT [System.Id] FROM WorkItemLinks WHERE [System.Id] = 1 mode(Recursive)";
            QueryEditorControl editor = Editor(wiql);
            QueryRunEventArgs raised = null;
            editor.QueryRunRequested += (sender, e) => raised = e;

            Button(editor, "Run").PerformClick();

            Assert.Equal(wiql, raised.WIQL);
            // mode(Recursive) in a WorkItemLinks query must map to QueryType.Tree, and the event
            // carries the WIQL unchanged.
            Assert.Equal(QueryType.Tree, raised.QueryType);
        }

        [Fact]
        public void ToolbarKeepsItsImagesWhenFocusLeavesTheEditor()
        {
            QueryEditorControl editor = Editor(null);
            var other = new TextBox();
            using (var form = new Form { Controls = { editor, other } })
            {
                form.Show();
                editor.Focus();
                // DoEvents lets the form process the focus change before the next step, so the
                // editor really gains and then loses focus.
                Application.DoEvents();
                other.Focus();
                Application.DoEvents();

                Assert.NotNull(Button(editor, "Run").Image);
            }
        }

        [Fact]
        public void QueryWithAnUnknownColumnOrAClauseWithoutAFieldIsRefused()
        {
            // Assert.Throws<Exception> passes only for exactly Exception, not a subclass.
            Exception unknownColumn = Assert.Throws<Exception>(() => Editor("SELECT [Custom.Missing] FROM WorkItems").GenerateWIQL("Fabrikam"));
            Assert.Contains("Unknown Field Custom.Missing", unknownColumn.Message);

            QueryEditorControl editor = Editor(null);
            // The first item of the query builder's context menu is clicked on the default query,
            // and the query that results must then be refused.
            Find<QueryBuilderControl>(editor).ContextMenu.MenuItems[0].PerformClick();
            Exception noField = Assert.Throws<Exception>(() => editor.GenerateWIQL("Fabrikam"));
            Assert.StartsWith("Invalid Query", noField.Message);
        }
    }
}
