/*
 * Stand-in for the Team Foundation Server client controls: a dialog where the user picks, from the
 * store's fields, the result columns in order and the sort fields with their direction.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation.WorkItemTracking.Controls
{
    public class ColumnOptionsForm : Form
    {
        readonly WorkItemStore _store;
        readonly ComboBox _fields = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(60, 12), Width = 300 };
        readonly ListBox _columns = new ListBox { Location = new Point(12, 64), Size = new Size(220, 200) };
        readonly ListBox _sortFields = new ListBox { Location = new Point(244, 64), Size = new Size(220, 200) };

        public ColumnOptionsForm(WorkItemStore store, DisplayFieldCollection displayFields, SortFieldList sortFields)
        {
            _store = store;
            Text = "Column Options";
            ClientSize = new Size(476, 375);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            _fields.Items.AddRange(store.FieldDefinitions.Select(field => (object)field.ReferenceName).ToArray());
            _fields.SelectedIndex = 0;
            _columns.Items.AddRange(displayFields.ToArray());
            if (sortFields != null)
                _sortFields.Items.AddRange(sortFields.ToArray());
            Controls.AddRange(new Control[] { new Label { Text = "Field:", Location = new Point(12, 15), AutoSize = true }, _fields,
                new Label { Text = "Columns, in order", Location = new Point(12, 44), AutoSize = true }, _columns,
                new Label { Text = "Sort by, in order", Location = new Point(244, 44), AutoSize = true }, _sortFields });

            // The width is always 75 here, while the Column Options dialog of Team Foundation
            // Server's own client also lets the user set each column's width.
            AddButton("Add column", 12, 272, () => _columns.Items.Add(new DisplayField(SelectedField().ReferenceName, 75)));
            AddButton("Remove column", 122, 272, () => _columns.Items.Remove(_columns.SelectedItem));
            AddButton("Sort ascending", 244, 272, () => _sortFields.Items.Add(new Client.SortField(SelectedField(), SortType.Ascending)));
            AddButton("Sort descending", 354, 272, () => _sortFields.Items.Add(new Client.SortField(SelectedField(), SortType.Descending)));
            AddButton("Remove sort", 244, 302, () => _sortFields.Items.Remove(_sortFields.SelectedItem));
            AcceptButton = AddButton("OK", 278, 340, null);
            ((Button)AcceptButton).DialogResult = DialogResult.OK;
            CancelButton = AddButton("Cancel", 364, 340, null);
            ((Button)CancelButton).DialogResult = DialogResult.Cancel;
        }

        public string TeamProject { get; set; }

        public DisplayFieldCollection DisplayFields
        {
            get
            {
                var displayFields = new DisplayFieldCollection();
                displayFields.AddRange(_columns.Items.Cast<DisplayField>());
                return displayFields;
            }
        }

        public SortFieldList SortFields
        {
            get
            {
                var sortFields = new SortFieldList();
                foreach (Client.SortField sortField in _sortFields.Items)
                    sortFields.Add(sortField);
                return sortFields;
            }
        }

        FieldDefinition SelectedField()
        {
            return _store.FieldDefinitions[(string)_fields.SelectedItem];
        }

        Button AddButton(string text, int x, int y, Action click)
        {
            var button = new Button { Text = text, Location = new Point(x, y), Width = 100 };
            if (click != null)
                button.Click += (sender, e) => click();
            Controls.Add(button);
            return button;
        }
    }
}
