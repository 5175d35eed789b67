/*
 * Hosts a work-item query builder under a toolbar. It loads an initial WIQL query into the builder
 * and turns the user's edits back into checked WIQL, which it passes to subscribers of
 * QueryRunRequested. The constructor parses the incoming query once to capture its display fields,
 * sort fields and query type. The type reaches the builder through the combo box's
 * SelectedIndexChanged handler, and the fields are kept until the column options dialog replaces
 * them. Toolbar buttons and context menu items both go through small wrappers that call the
 * builder and then refresh which clause buttons are enabled. Running regenerates WIQL from the
 * builder's clauses plus the stored fields, checks it, and shows any failure in a message box
 * instead of raising it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Controls;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using System.Drawing;

namespace WorkItemVisualization.Controls.QueryEditorControl
{
    public partial class QueryEditorControl : UserControl
    {
        /// <summary>
        /// Simple name, meaning the part before the first comma of an assembly's full name, that
        /// ResourceHelper matches against loaded assemblies to find the toolbar icon strip.
        /// </summary>
        private const string WorkItemControlAssemblyName = "Microsoft.TeamFoundation.WorkItemTracking.Controls";

        private WorkItemStore _store;
        private string _teamProjectName;

        /// <summary>
        /// Columns and sort order the generated query should return. They are filled from the
        /// parsed initial query, replaced only when the column options dialog closes with OK, and
        /// read by GenerateWIQL.
        /// </summary>
        DisplayFieldCollection _displayFields;
        SortFieldList _sortFieldList;

        /// <summary>
        /// Icon strip shared by the toolbar; it is disposed in Dispose together with the designer
        /// components.
        /// </summary>
        System.Windows.Forms.ImageList _toolbarImageList;

        /// <summary>
        /// Raised by the Run button with the generated WIQL and the builder's query type; an
        /// exception thrown by a handler is caught and shown in a message box.
        /// </summary>
        public delegate void QueryRunRequestedHandler(object sender, QueryRunEventArgs e);
        public event QueryRunRequestedHandler QueryRunRequested;

        /// <summary>
        /// The order of these steps matters. InitializeComponent creates the controls that every
        /// later step touches, the builder is initialized with the store and project before it
        /// receives WIQL, and the icon list exists before the buttons are given image indexes. A
        /// null wiql loads a default query over the whole team project.
        /// </summary>
        public QueryEditorControl(WorkItemStore store, string teamProjectName, string wiql)
        {
            _store = store;
            _teamProjectName = teamProjectName;
            InitializeComponent();
            InitializeImageLists();
            InitializeToolStripImages();

            this.queryBuilderControl.Initialize(_store, _teamProjectName);
            // With the designer's group box height of 521, this caps the builder at 516, leaving a
            // small margin inside the box.
            this.queryBuilderControl.MaximumPreferredHeight = queryBuilderGroupBox.Height - 5;
            // Setting the combo box index during this call fires its SelectedIndexChanged handler,
            // which InitializeComponent has already wired, so the builder's QueryType is set
            // before SetWiql runs.
            InitializeQuery(wiql, teamProjectName);
            InitializeQueryBuilderControlEvents();

            // Sets the first enabled state of the clause buttons from the selection the loaded
            // query leaves.
            UpdateToolStripButtons();
        }

        private void InitializeQueryBuilderControlEvents()
        {
            queryBuilderControl.ClauseFocusChanged += new EventHandler(queryBuilderControl_ClauseFocusChanged);
            // queryBuilderControl_ContextMenuPopup depends on this menu's item order, because it
            // enables items 1 to 3 by index.
            queryBuilderControl.ContextMenu = GenerateContextMenu();
            queryBuilderControl.ContextMenuPopup += new MouseEventHandler(queryBuilderControl_ContextMenuPopup);
        }

        private void InitializeQuery(string wiql, String teamProjectName)
        {
            if (wiql == null)
            {
                SetDefaultQuery(teamProjectName);
                return;
            }
            SetQuery(wiql, _store, teamProjectName);
        }

        private void InitializeImageLists()
        {
            _toolbarImageList = GetToolBarIconsImageList();
        }

        /// <summary>
        /// Each index picks one 16-pixel-wide cell of the icon strip, so index k covers pixels 16k
        /// to 16k+15 across; for example, index 11 starts at x = 176.
        /// </summary>
        private void InitializeToolStripImages()
        {
            queryBuilderToolStrip.ImageList = _toolbarImageList;

            toolStripDeleteClauseButton.ImageIndex = 11;
            toolStripDeleteClauseButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            toolStripGroupClauseButton.ImageIndex = 18;
            toolStripGroupClauseButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            toolStripUngroupClauseButton.ImageIndex = 55;
            toolStripUngroupClauseButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            toolStripColumnOptionsButton.ImageIndex = 7;
            toolStripColumnOptionsButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;

            toolStripRunButton.ImageIndex = 46;
            toolStripRunButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
        }

        private System.Windows.Forms.ImageList GetToolBarIconsImageList()
        {
            return GetImageFromResource("Icons.ToolbarIcons.png");
        }

        /// <summary>
        /// Loads the named embedded image from the loaded controls assembly and uses AddStrip to
        /// cut it into 16 by 16 images, left to right; a strip 160 pixels wide gives 10 images.
        /// Magenta pixels are drawn as transparent.
        /// </summary>
        private static System.Windows.Forms.ImageList GetImageFromResource(string resourceName)
        {
            var bitmap = ResourceHelper.GetBitmapResource(WorkItemControlAssemblyName, resourceName);
            ImageList imageList = new System.Windows.Forms.ImageList();
            imageList.ImageSize = new Size(16, 16);
            imageList.TransparentColor = Color.Magenta;
            imageList.Images.AddStrip(bitmap);
            return imageList;
        }

        /// <summary>
        /// Parses the WIQL once against the store to capture its display fields, sort fields and
        /// query type, then hands the text itself to the builder so it can load its clauses. Link
        /// queries are tested before tree queries, and anything else counts as a flat list.
        /// </summary>
        private void SetQuery(string wiql, WorkItemStore store, string teamProjectName)
        {            
            var context = GetWIQLContext(teamProjectName);            
            var query = new Query(store, wiql, context);
            _displayFields = TransformListIntoCollection(query.DisplayFieldList);
            _sortFieldList = query.SortFieldList;
            
            if (query.IsLinkQuery)
                SetQueryType(QueryType.OneHop);
            else if (query.IsTreeQuery)
                SetQueryType(QueryType.Tree);
            else
                SetQueryType(QueryType.List);

            this.queryBuilderControl.SetWiql(wiql);
        }

        private static Dictionary<string, string> GetWIQLContext(string teamProjectName)
        {
            return new Dictionary<string, string> { { "project", teamProjectName }, { "me", "dummy" } };
        }

        private void SetDefaultQuery(string teamProjectName)
        {
            SetQuery("select [System.Id] from WorkItem where [System.TeamProject] = @project", _store, teamProjectName);
        }

        /// <summary>
        /// Maps a query type to its combo box position. The positions must match the item order set
        /// in the designer and the reverse switch in queryTypeComboBox_SelectedIndexChanged, and
        /// the index change is what updates the builder.
        /// </summary>
        private void SetQueryType(QueryType queryType)
        {
            switch (queryType)
            {
                case QueryType.List: queryTypeComboBox.SelectedIndex = 0; break;
                case QueryType.OneHop: queryTypeComboBox.SelectedIndex = 1; break;
                case QueryType.Tree: queryTypeComboBox.SelectedIndex = 2; break;
                default: throw new NotImplementedException("unknown query type");
            }
        }

        /// <summary>
        /// Builds result options from the stored display and sort fields and rejects an invalid
        /// filter using the builder's error text. It then generates WIQL from the builder's clauses
        /// and parses it again to check every field. Failures are thrown as plain exceptions, and
        /// the Run handler shows their message.
        /// </summary>
        public string GenerateWIQL(string teamProjectName)
        {
            var resultOptions = new ResultOptions(_displayFields, TransformListToCollection(_sortFieldList));

            
            string errorString;
            if (!queryBuilderControl.FilterIsValid(out errorString))
                throw new Exception("Invalid Query " + errorString);

            var wiql =  queryBuilderControl.GenerateWiql(resultOptions);
            ThrowExceptionIfWIQLNotValid(wiql, teamProjectName);

            return wiql;
        }

        /// <summary>
        /// Parses the generated WIQL again and throws on the first display field or sort field that
        /// the store's field definitions do not contain, naming that field.
        /// </summary>
        private void ThrowExceptionIfWIQLNotValid(string wiql, string teamProjectName)
        {
            var query = new Query(_store, wiql, GetWIQLContext(teamProjectName));

            foreach (FieldDefinition fd in query.DisplayFieldList)
            {
                if (!_store.FieldDefinitions.Contains(fd))
                {
                    throw new Exception("Invalid Query. Unknown Field " + fd.Name);
                }
            }

            foreach (Microsoft.TeamFoundation.WorkItemTracking.Client.SortField sf in query.SortFieldList)
            {
                if (!_store.FieldDefinitions.Contains(sf.FieldDefinition))
                {
                    throw new Exception("Invalid Query. Unknown Field " + sf.FieldDefinition.Name);
                }
            }

        }

        /// <summary>
        /// Converts the parsed display field list into the controls' collection in the same order,
        /// giving every column a width of 30.
        /// </summary>
        private DisplayFieldCollection TransformListIntoCollection(DisplayFieldList displayFieldList)
        {
            DisplayFieldCollection displayFieldCollection = new DisplayFieldCollection();

            foreach (FieldDefinition fd in displayFieldList)
            {
                displayFieldCollection.Add(new DisplayField(fd.ReferenceName, 30));
            }

            return displayFieldCollection;
        }

        /// <summary>
        /// A null list stays null. Otherwise each client sort field becomes a controls sort field
        /// keyed by reference name, with true meaning ascending and any other sort type meaning
        /// descending.
        /// </summary>
        private SortFieldCollection TransformListToCollection(SortFieldList sortFieldList)
        {
            if (sortFieldList == null)
                return null;
            SortFieldCollection sortFieldCollection = new SortFieldCollection();

            foreach (Microsoft.TeamFoundation.WorkItemTracking.Client.SortField sf in sortFieldList)
            {
                sortFieldCollection.Add(new Microsoft.TeamFoundation.WorkItemTracking.Controls.SortField(sf.FieldDefinition.ReferenceName, sf.SortType == SortType.Ascending));
            }

            return sortFieldCollection;
        }

        private System.Windows.Forms.ContextMenu GenerateContextMenu()
        {
            return new ContextMenu
            {
                MenuItems = {                    
                    new MenuItem("Insert Clause", (s, e) =>InsertClause()),
                    new MenuItem("Delete Clause(s)", (s, e) => DeleteSelectedClauses()),
                    new MenuItem("Group Clause(s)", (s, e) => GroupSelectedClauses()),       
                    new MenuItem("Ungroup Clause(s)", (s, e) => UngroupSelectedClauses())
                }
            };
        }

        /// <summary>
        /// Only the three clause buttons depend on the selection; Run and Column Options stay
        /// enabled.
        /// </summary>
        private void UpdateToolStripButtons()
        {
            toolStripDeleteClauseButton.Enabled = queryBuilderControl.CanDeleteSelectedCaluses;
            toolStripGroupClauseButton.Enabled = queryBuilderControl.CanGroupSelectedCaluses;
            toolStripUngroupClauseButton.Enabled = queryBuilderControl.CanUngroupSelectedCaluses;
        }

        /// <summary>
        /// Each clause action changes the clauses or the selection, so the button states are
        /// recomputed right after the builder call.
        /// </summary>
        private void DeleteSelectedClauses()
        {
            this.queryBuilderControl.DeleteSelectedClauses();
            UpdateToolStripButtons();
        }

        private void GroupSelectedClauses()
        {
            this.queryBuilderControl.GroupSelectedClauses();
            UpdateToolStripButtons();
        }

        private void UngroupSelectedClauses()
        {
            this.queryBuilderControl.UngroupSelectedClauses();
            UpdateToolStripButtons();
        }

        private void InsertClause()
        {
            this.queryBuilderControl.InsertClause();
            UpdateToolStripButtons();
        }

        private void toolStripGroupClauseButton_Click_1(object sender, EventArgs e)
        {
            GroupSelectedClauses();
        }

        private void toolStripUngroupClauseButton_Click_1(object sender, EventArgs e)
        {
            UngroupSelectedClauses();
        }

        private void toolStripDeleteClauseButton_Click_1(object sender, EventArgs e)
        {
            DeleteSelectedClauses();
        }

        /// <summary>
        /// Does nothing when no handler is subscribed. Generation errors and handler errors are
        /// caught separately, so only generation errors get the "query has an error" prefix, and a
        /// failed generation returns before the event is raised.
        /// </summary>
        private void toolStripRunButton_Click_1(object sender, EventArgs e)
        {
            if (QueryRunRequested != null)
            {
                string wiql;
                try
                {
                    wiql = GenerateWIQL(_teamProjectName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("The query has an error: " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                try
                {
                    // The query type comes from the builder, which the combo box handler keeps in
                    // step with the selected item.
                    QueryRunRequested(this, new QueryRunEventArgs { WIQL = wiql, QueryType = queryBuilderControl.QueryType });
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Refreshes items 1 to 3 (delete, group and ungroup) from the current selection before
        /// showing the menu at the mouse position; Insert Clause at index 0 is always left enabled.
        /// </summary>
        private void queryBuilderControl_ContextMenuPopup(object sender, MouseEventArgs e)
        {
            var control = sender as QueryBuilderControl;
            control.ContextMenu.MenuItems[1].Enabled = control.CanDeleteSelectedCaluses;
            control.ContextMenu.MenuItems[2].Enabled = control.CanGroupSelectedCaluses;
            control.ContextMenu.MenuItems[3].Enabled = control.CanUngroupSelectedCaluses;

            queryBuilderControl.ContextMenu.Show(sender as Control, e.Location);
        }
        /// <summary>
        /// A change of selection in the builder can change which clause actions are allowed.
        /// </summary>
        private void queryBuilderControl_ClauseFocusChanged(object sender, EventArgs e)
        {
            UpdateToolStripButtons();
        }

        /// <summary>
        /// Inverse of SetQueryType; an index outside 0 to 2, such as -1 when nothing is selected,
        /// throws.
        /// </summary>
        private void queryTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (queryTypeComboBox.SelectedIndex)
            {
                case 0: queryBuilderControl.QueryType = QueryType.List; break;
                case 1: queryBuilderControl.QueryType = QueryType.OneHop; break;
                case 2: queryBuilderControl.QueryType = QueryType.Tree; break;
                default: throw new NotImplementedException("unknown query type");
            }
        }

        private void toolStripDeleteClauseButton_Click(object sender, EventArgs e)
        {
            DeleteSelectedClauses();
        }

        private void toolStripUngroupClauseButton_Click(object sender, EventArgs e)
        {
            UngroupSelectedClauses();
        }

        /// <summary>
        /// Opens a modal dialog seeded with the current fields. Only OK replaces them, and the new
        /// choices take effect the next time GenerateWIQL runs. The dialog is disposed after it
        /// closes.
        /// </summary>
        private void toolStripColumnOptionsButton_Click_1(object sender, EventArgs e)
        {
            var form = new ColumnOptionsForm(_store, _displayFields, _sortFieldList);
            form.TeamProject = _teamProjectName;
            if (form.ShowDialog() == DialogResult.OK)
            {
                _displayFields = form.DisplayFields;
                _sortFieldList = form.SortFields;
            }
            form.Dispose();
        }
    }

}
