/*
 * Connects to the collection and team project that App.config names, hosts the query editor on its
 * default query, and opens the work items that a run query finds in one work item window.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows;
using System.Windows.Forms.Integration;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using WorkItemVisualization.Controls.QueryEditorControl;

namespace WorkItemVisualization
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        WorkItemStore _workItemStore;
        string _teamProjectName;

        public MainWindow()
        {
            InitializeComponent();

            // AppSettings gives null for a missing key, so without CollectionUrl the Uri
            // constructor throws and the window is never built.
            var collection = new TfsTeamProjectCollection(new Uri(ConfigurationManager.AppSettings["CollectionUrl"]));
            _workItemStore = collection.GetService<WorkItemStore>();
            // Both the store and the project name are set once here and read again on each query
            // run.
            _teamProjectName = ConfigurationManager.AppSettings["TeamProject"];

            var queryEditor = new QueryEditorControl(_workItemStore, _teamProjectName, null);
            queryEditor.QueryRunRequested += queryEditor_QueryRunRequested;
            // WindowsFormsHost.Child takes a Windows Forms control, which is how the query editor
            // sits inside the WPF grid.
            gridQueryEditor.Children.Add(new WindowsFormsHost { Child = queryEditor });
        }

        private void queryEditor_QueryRunRequested(object sender, QueryRunEventArgs e)
        {
            // The keys name the @project and @me macros a query may use; @me becomes the Windows
            // user name this process runs as.
            var context = new Dictionary<string, string> { { "project", _teamProjectName }, { "me", Environment.UserName } };
            List<WorkItem> workItems = new Query(_workItemStore, e.WIQL, context).RunQuery();
            if (workItems.Count == 0)
            {
                MessageBox.Show("No work items match the query.");
                return;
            }

            // The first result seeds the window and the rest go to ShowWorkItem by id, in result
            // order.
            var workItemWindow = new WorkItemWindow(workItems[0]);
            for (int i = 1; i < workItems.Count; i++)
                workItemWindow.ShowWorkItem(workItems[i].Id);
            // Owner keeps the new window above this one and closes it with this one; Show returns
            // at once, so each run can leave its own result window open.
            workItemWindow.Owner = this;
            workItemWindow.Show();
        }

        private void btnOptions_Click(object sender, RoutedEventArgs e)
        {
            new Options { Owner = this }.ShowDialog();
        }
    }
}
