/*
 * Stand-in for the Team Foundation Server client controls: edits the WHERE clause of a query as a
 * grid of clause rows (and/or, field, operator, value) with groups of adjacent rows, which stand
 * for parentheses, and writes the whole query back as WIQL.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Microsoft.TeamFoundation.WorkItemTracking.Controls
{
    public class QueryBuilderControl : UserControl
    {
        const int GroupColumn = 0, AndOrColumn = 1, FieldColumn = 2, OperatorColumn = 3, ValueColumn = 4;

        readonly DataGridView _grid = new DataGridView();
        readonly DataGridViewComboBoxColumn _fieldColumn = new DataGridViewComboBoxColumn();
        readonly List<HashSet<DataGridViewRow>> _groups = new List<HashSet<DataGridViewRow>>();
        WorkItemStore _store;

        public event EventHandler ClauseFocusChanged;
        public event MouseEventHandler ContextMenuPopup;

        public QueryBuilderControl()
        {
            var andOrColumn = new DataGridViewComboBoxColumn { HeaderText = "And/Or", Width = 60 };
            andOrColumn.Items.AddRange("And", "Or");
            var operatorColumn = new DataGridViewComboBoxColumn { HeaderText = "Operator", Width = 80 };
            operatorColumn.Items.AddRange(Query.Operators);
            _fieldColumn.HeaderText = "Field";
            _fieldColumn.Width = 250;
            _grid.Columns.AddRange(new DataGridViewTextBoxColumn { HeaderText = "Group", Width = 50, ReadOnly = true },
                andOrColumn, _fieldColumn, operatorColumn,
                new DataGridViewTextBoxColumn { HeaderText = "Value", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.RowHeadersWidth = 25;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.SelectionChanged += (sender, e) => OnClauseFocusChanged();
            _grid.DataError += (sender, e) => e.ThrowException = false;
            Controls.Add(_grid);
        }

        public QueryType QueryType { get; set; }

        /// <summary>
        /// Nothing in this stub reads this flag, and the stub keeps one grid of clauses for every
        /// query type, whereas Team Foundation Server's own query editor gives link queries a
        /// second set of filters for the linked work items.
        /// </summary>
        public bool LinkingOptionsCollapsed { get; set; }

        public int MaximumPreferredHeight { get; set; }

        public bool CanDeleteSelectedCaluses
        {
            get { return Selection().Count > 0; }
        }

        /// <summary>Two or more adjacent rows that are not grouped already and cross no group.</summary>
        public bool CanGroupSelectedCaluses
        {
            get
            {
                List<int> selection = Selection();
                if (selection.Count < 2 || selection.Last() - selection.First() + 1 != selection.Count)
                    return false;
                int first = selection.First(), last = selection.Last();
                return !_groups.Any(group =>
                    (First(group) == first && Last(group) == last)
                    || (First(group) < first && first <= Last(group) && Last(group) < last)
                    || (first < First(group) && First(group) <= last && last < Last(group)));
            }
        }

        public bool CanUngroupSelectedCaluses
        {
            get { return CoveredGroup() != null; }
        }

        public void Initialize(WorkItemStore store, string project)
        {
            _store = store;
            _fieldColumn.Items.Clear();
            _fieldColumn.Items.AddRange(store.FieldDefinitions.Select(field => (object)field.ReferenceName).ToArray());
        }

        /// <summary>Fills the rows from the WHERE clause; each pair of parentheses around two or more clauses becomes a group.</summary>
        public void SetWiql(string wiql)
        {
            _grid.Rows.Clear();
            _groups.Clear();
            List<string> tokens = new Query(_store, wiql, null).Where;
            var opened = new Stack<int>();
            string andOr = null;
            for (int i = 0; i < tokens.Count; i++)
            {
                if (tokens[i] == "(")
                    opened.Push(_grid.Rows.Count);
                else if (tokens[i] == ")")
                    AddGroup(opened.Pop(), _grid.Rows.Count - 1);
                else if (tokens[i].Equals("and", StringComparison.OrdinalIgnoreCase) || tokens[i].Equals("or", StringComparison.OrdinalIgnoreCase))
                    andOr = char.ToUpper(tokens[i][0]) + tokens[i].Substring(1).ToLowerInvariant();
                else
                {
                    string field = tokens[i].Trim('[', ']');
                    if (!_fieldColumn.Items.Contains(field))
                        _fieldColumn.Items.Add(field);
                    string op = tokens[i + 1], value = tokens[i + 2];
                    op = Query.Operators.FirstOrDefault(known => known.Equals(op, StringComparison.OrdinalIgnoreCase)) ?? op;
                    if (value.StartsWith("'"))
                        value = value.Substring(1, value.Length - 2).Replace("''", "'");
                    _grid.Rows.Add(null, andOr, field, op, value);
                    andOr = null;
                    i += 2;
                }
            }
            ShowGroups();
        }

        /// <summary>False, with the reason, for the first clause whose field the store does not define or that has no operator.</summary>
        public bool FilterIsValid(out string error)
        {
            _grid.EndEdit();
            foreach (DataGridViewRow row in _grid.Rows)
            {
                string field = Cell(row, FieldColumn);
                if (field.Length == 0)
                    error = string.Format("Clause {0}: no field.", row.Index + 1);
                else if (_store.FieldDefinitions[field] == null)
                    error = string.Format("Clause {0}: unknown field {1}.", row.Index + 1, field);
                else if (Cell(row, OperatorColumn).Length == 0)
                    error = string.Format("Clause {0}: no operator.", row.Index + 1);
                else
                    continue;
                return false;
            }
            error = null;
            return true;
        }

        public string GenerateWiql(ResultOptions resultOptions)
        {
            _grid.EndEdit();
            var wiql = new StringBuilder("SELECT ");
            wiql.Append(string.Join(", ", resultOptions.DisplayFields.Select(field => "[" + field.ReferenceName + "]")));
            // Link queries get their fields written without the [Source] or [Target] prefix that
            // WIQL uses to tell the two ends of a link apart.
            wiql.Append(QueryType == QueryType.List ? " FROM WorkItems" : " FROM WorkItemLinks");
            if (_grid.Rows.Count > 0)
                wiql.Append(" WHERE ");
            foreach (DataGridViewRow row in _grid.Rows)
            {
                if (row.Index > 0)
                    wiql.Append(' ').Append(Cell(row, AndOrColumn).Length == 0 ? "And" : Cell(row, AndOrColumn)).Append(' ');
                wiql.Append('(', _groups.Count(group => First(group) == row.Index));
                wiql.AppendFormat("[{0}] {1} {2}", Cell(row, FieldColumn), Cell(row, OperatorColumn), Literal(Cell(row, ValueColumn)));
                wiql.Append(')', _groups.Count(group => Last(group) == row.Index));
            }
            if (resultOptions.SortFields.Count > 0)
                wiql.Append(" ORDER BY ").Append(string.Join(", ", resultOptions.SortFields.Select(sort => "[" + sort.ReferenceName + "]" + (sort.Ascending ? "" : " desc"))));
            // A query that is neither a list nor a tree always gets mode(MustContain) here,
            // although WIQL link queries also accept mode(MayContain) and mode(DoesNotContain),
            // which this stub cannot produce.
            if (QueryType != QueryType.List)
                wiql.Append(QueryType == QueryType.Tree ? " mode(Recursive)" : " mode(MustContain)");
            return wiql.ToString();
        }

        /// <summary>Adds an empty clause at the current row, inside the groups that hold that row but do not start there, or at the end.</summary>
        public void InsertClause()
        {
            int index = _grid.CurrentRow == null ? _grid.Rows.Count : _grid.CurrentRow.Index;
            List<HashSet<DataGridViewRow>> holding = _groups.Where(group => First(group) < index && index <= Last(group)).ToList();
            _grid.Rows.Insert(index, null, index == 0 ? null : "And");
            holding.ForEach(group => group.Add(_grid.Rows[index]));
            ShowGroups();
        }

        public void DeleteSelectedClauses()
        {
            foreach (DataGridViewRow row in _grid.SelectedRows.Cast<DataGridViewRow>().ToList())
            {
                _grid.Rows.Remove(row);
                _groups.ForEach(group => group.Remove(row));
            }
            for (int i = _groups.Count - 1; i >= 0; i--)
            {
                if (_groups[i].Count < 2 || _groups.Take(i).Any(other => other.SetEquals(_groups[i])))
                    _groups.RemoveAt(i);
            }
            ShowGroups();
        }

        public void GroupSelectedClauses()
        {
            if (!CanGroupSelectedCaluses)
                return;
            List<int> selection = Selection();
            AddGroup(selection.First(), selection.Last());
            ShowGroups();
        }

        public void UngroupSelectedClauses()
        {
            _groups.Remove(CoveredGroup());
            ShowGroups();
        }

        /// <summary>A right click in the grid raises ContextMenuPopup, at the mouse, in place of showing the context menu itself.</summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_CONTEXTMENU = 0x7B;
            if (m.Msg != WM_CONTEXTMENU || ContextMenuPopup == null)
            {
                base.WndProc(ref m);
                return;
            }
            Point point = PointToClient(Cursor.Position);
            ContextMenuPopup(this, new MouseEventArgs(MouseButtons.Right, 1, point.X, point.Y, 0));
        }

        void OnClauseFocusChanged()
        {
            if (ClauseFocusChanged != null)
                ClauseFocusChanged(this, EventArgs.Empty);
        }

        List<int> Selection()
        {
            return _grid.SelectedRows.Cast<DataGridViewRow>().Select(row => row.Index).OrderBy(index => index).ToList();
        }

        /// <summary>The outermost group that lies within the selected rows.</summary>
        HashSet<DataGridViewRow> CoveredGroup()
        {
            List<int> selection = Selection();
            if (selection.Count == 0)
                return null;
            return _groups.Where(group => selection.First() <= First(group) && Last(group) <= selection.Last())
                .OrderByDescending(group => group.Count).FirstOrDefault();
        }

        void AddGroup(int first, int last)
        {
            if (last > first)
                _groups.Add(new HashSet<DataGridViewRow>(_grid.Rows.Cast<DataGridViewRow>().Skip(first).Take(last - first + 1)));
        }

        static int First(HashSet<DataGridViewRow> group)
        {
            return group.Min(row => row.Index);
        }

        static int Last(HashSet<DataGridViewRow> group)
        {
            return group.Max(row => row.Index);
        }

        /// <summary>Shows each group in the group column: ( where it starts, ) where it ends, | between.</summary>
        void ShowGroups()
        {
            foreach (DataGridViewRow row in _grid.Rows)
            {
                var marks = new StringBuilder();
                foreach (HashSet<DataGridViewRow> group in _groups.OrderByDescending(group => group.Count))
                {
                    if (group.Contains(row))
                        marks.Append(First(group) == row.Index ? '(' : Last(group) == row.Index ? ')' : '|');
                }
                row.Cells[GroupColumn].Value = marks.ToString();
            }
            OnClauseFocusChanged();
        }

        static string Cell(DataGridViewRow row, int column)
        {
            return Convert.ToString(row.Cells[column].Value).Trim();
        }

        /// <summary>A macro or a number as it stands, anything else as quoted text.</summary>
        static string Literal(string value)
        {
            double number;
            if (value.StartsWith("@") || double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return value;
            return "'" + value.Replace("'", "''") + "'";
        }
    }
}
