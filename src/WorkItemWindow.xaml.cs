/*
 * Shows work items as tabs, each hosting a Windows Forms work item form, and saves the selected
 * one. Tabs are tracked by work item id, so a request for an id that is already open, whether it
 * comes from the constructor or from a link clicked in a form through
 * WorkItemEditorServiceProvider, selects the existing tab instead of loading the item from the
 * store again. Each tab's Tag carries its WorkItem so that Save can find it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.TeamFoundation.WorkItemTracking.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace WorkItemVisualization
{
    /// <summary>
    /// Interaction logic for WorkItemWindow.xaml
    /// </summary>
    public partial class WorkItemWindow : Window
    {   
        WorkItemStore _workItemStore;
        /// <summary>
        /// Maps a work item id to its tab, with one entry per open tab. Only the WorkItem
        /// constructor creates this map and sets the store, so ShowWorkItem needs that constructor
        /// to have run.
        /// </summary>
        private Dictionary<int, TabItem> _workItemTabs;
        public WorkItemWindow()
        {
            InitializeComponent();
        }

        public WorkItemWindow(WorkItem workItem)
            : this()
        {
            _workItemTabs = new Dictionary<int, TabItem>();
            _workItemStore = workItem.Store;
            ShowWorkItem(workItem);
        }

        internal void ShowWorkItem(int workItemId)
        {
            if (ActivateTab(workItemId))
                return;

            WorkItem workItem = _workItemStore.GetWorkItem(workItemId);

            ShowWorkItem(workItem);
        }

        bool ActivateTab(int workItemId)
        {
            if (_workItemTabs.ContainsKey(workItemId))
            {
                tabWorkItems.SelectedItem = _workItemTabs[workItemId];
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always adds a new tab, and Dictionary.Add throws on an id that is already present, so
        /// callers check ActivateTab first; the constructor's call is safe because the map starts
        /// empty.
        /// </summary>
        void ShowWorkItem(WorkItem workItem)
        {
            System.Windows.Forms.Integration.WindowsFormsHost host;

            //make a tab
            TabItem tabItemWorkItem = new TabItem();
            tabItemWorkItem.Header = workItem.Type.Name + ": " + workItem.Id.ToString();
            tabWorkItems.Items.Add(tabItemWorkItem);

            //add a work item form
            WorkItemFormControl formWorkItem;
            formWorkItem = new WorkItemFormControl();
            formWorkItem.Dock = System.Windows.Forms.DockStyle.Fill;

            // Passing this window lets link clicks in the form open further tabs here.
            formWorkItem.ServiceProvider = new WorkItemEditorServiceProvider(this);
            formWorkItem.Item = workItem;
            formWorkItem.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Control);

            //host the form in the tab
            host = new WindowsFormsHost();
            host.Child = formWorkItem;
            host.HorizontalAlignment = HorizontalAlignment.Stretch;
            host.VerticalAlignment = VerticalAlignment.Stretch;
            host.Margin = new System.Windows.Thickness(5, 5, 5, 5);
            
            //finalize the tab, set the tag to the work item so it can be saved properly when the user clicks Save.
            tabItemWorkItem.Content = host;
            tabItemWorkItem.Tag = workItem;
            _workItemTabs.Add(workItem.Id, tabItemWorkItem);
            
            //make the tab active.
            ActivateTab(workItem.Id);            
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveActiveWorkItem();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("Error saving work item " + ex.Message);
            }
        }

        private void SaveActiveWorkItem()
        {
            // With no tab selected the cast yields null and reading Tag throws; that exception,
            // like any failure from Save, reaches the message box in btnSave_Click.
            WorkItem workItem = (WorkItem)((TabItem)tabWorkItems.SelectedItem).Tag;
            workItem.Save();
        }
    }
}
