/*
 * Stand-in for the Team Foundation Server client controls: a form that shows a work item's fields
 * for editing, edits going straight into the item, and lists its links; activating a link hands
 * the linked item's artifact URI to the IClientLinking that ServiceProvider gives.
 */
using System;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation.WorkItemTracking.Controls
{
    public interface IClientLinking
    {
        bool ExecuteDefaultAction(string artifactUri, string contextInfo);
    }

    public class WorkItemFormControl : UserControl
    {
        WorkItem _item;

        public IServiceProvider ServiceProvider { get; set; }

        public WorkItem Item
        {
            get { return _item; }
            set
            {
                _item = value;
                ShowItem();
            }
        }

        void ShowItem()
        {
            Controls.Clear();
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            foreach (FieldDefinition field in _item.Store.FieldDefinitions)
            {
                string referenceName = field.ReferenceName;
                var box = new TextBox { Text = _item[referenceName], Width = 400, ReadOnly = WorkItem.IsReadOnly(referenceName) };
                box.TextChanged += (sender, e) => _item.Values[referenceName] = box.Text;
                table.Controls.Add(new Label { Text = field.Name, AutoSize = true });
                table.Controls.Add(box);
            }
            foreach (int id in _item.Links)
            {
                WorkItem linked = _item.Store.GetWorkItem(id);
                var link = new LinkLabel { Text = linked.Type.Name + " " + id + ": " + linked["System.Title"], AutoSize = true };
                link.LinkClicked += (sender, e) =>
                    ((IClientLinking)ServiceProvider.GetService(typeof(IClientLinking))).ExecuteDefaultAction("vstfs:///WorkItemTracking/WorkItem/" + id, null);
                table.Controls.Add(new Label { Text = "Linked item", AutoSize = true });
                table.Controls.Add(link);
            }
            Controls.Add(table);
        }
    }
}
