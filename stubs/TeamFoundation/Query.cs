/*
 * Stand-in for the Team Foundation Server client and server: parses a WIQL query and runs it on the
 * work items of the store's data file.
 * SELECT fields FROM WorkItems | WorkItem | WorkItemLinks [WHERE clauses] [ORDER BY fields [asc|desc]]
 * [mode(MustContain | Recursive)]; clauses are [field] op value joined by AND and OR (AND binds
 * first) with parentheses; op is = <> < > <= >= or Contains; value is 'text', a number or a macro
 * (@project, @me) that the context names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.TeamFoundation.WorkItemTracking.Client
{
    public class Query
    {
        internal static readonly string[] Operators = { "=", "<>", "<", ">", "<=", ">=", "Contains" };
        static readonly Regex Token = new Regex(@"\[[^\]]*\]|'(?:[^']|'')*'|<>|<=|>=|[=<>(),]|[^\s\[\]'<>=(),]+");

        readonly WorkItemStore _store;
        readonly IDictionary _context;
        readonly bool _recursive;
        readonly bool _links;
        int _position;
        List<string> _tokens;

        /// <summary>The tokens of the WHERE clause, brackets and quotes kept.</summary>
        internal readonly List<string> Where = new List<string>();

        /// <summary>
        /// The library's Query rejects invalid WIQL and unknown fields with a ValidationException
        /// when it is built, but this stub throws FormatException and lets unknown fields through
        /// until RunQuery checks them with Known.
        /// </summary>
        public Query(WorkItemStore store, string wiql, IDictionary context)
        {
            _store = store;
            _context = context;
            _tokens = Token.Matches(wiql).Cast<Match>().Select(match => match.Value).ToList();
            DisplayFieldList = new DisplayFieldList();
            SortFieldList = new SortFieldList();

            Expect("select");
            do
                DisplayFieldList.Add(Field(Next()));
            while (Accept(","));
            Expect("from");
            string source = Next();
            if (!new[] { "WorkItems", "WorkItem", "WorkItemLinks" }.Contains(source, StringComparer.OrdinalIgnoreCase))
                throw new FormatException("Unknown source " + source);
            _links = source.Equals("WorkItemLinks", StringComparison.OrdinalIgnoreCase);
            if (Accept("where"))
            {
                while (_position < _tokens.Count && !Is("order") && !Is("mode"))
                    Where.Add(Next());
            }
            if (Accept("order"))
            {
                Expect("by");
                do
                {
                    FieldDefinition field = Field(Next());
                    SortType sortType = Accept("desc") ? SortType.Descending : SortType.Ascending;
                    if (sortType == SortType.Ascending)
                        Accept("asc");
                    SortFieldList.Add(new SortField(field, sortType));
                }
                while (Accept(","));
            }
            if (Accept("mode"))
            {
                Expect("(");
                _recursive = Next().Equals("Recursive", StringComparison.OrdinalIgnoreCase);
                Expect(")");
            }
            if (_position < _tokens.Count)
                throw new FormatException("Unexpected " + _tokens[_position]);
        }

        public DisplayFieldList DisplayFieldList { get; private set; }

        public SortFieldList SortFieldList { get; private set; }

        public bool IsLinkQuery
        {
            get { return _links && !_recursive; }
        }

        public bool IsTreeQuery
        {
            get { return _links && _recursive; }
        }

        /// <summary>
        /// The items that the WHERE clause matches in ORDER BY order; a link query adds the items
        /// that they link to, and a tree query those that the added ones link to, through every level.
        /// </summary>
        public List<WorkItem> RunQuery()
        {
            foreach (FieldDefinition field in DisplayFieldList.Concat(SortFieldList.Select(sort => sort.FieldDefinition)))
                Known(field);
            _tokens = Where;
            _position = 0;
            Func<WorkItem, bool> filter = item => true;
            if (Where.Count > 0)
                filter = Or();
            if (_position < _tokens.Count)
                throw new FormatException("Unexpected " + _tokens[_position]);

            // This RunQuery returns a List<WorkItem> and also runs link and tree queries. The
            // library's RunQuery returns a WorkItemCollection, and link and tree queries go
            // through RunLinkQuery, which gives WorkItemLinkInfo entries rather than work items.
            List<WorkItem> result = _store.Items.Where(filter)
                .OrderBy(item => item, Comparer<WorkItem>.Create(CompareBySortFields)).ToList();
            int matches = result.Count;
            for (int i = 0; _links && i < (_recursive ? result.Count : matches); i++)
            {
                foreach (int id in result[i].Links)
                {
                    if (!result.Any(item => item.Id == id))
                        result.Add(_store.GetWorkItem(id));
                }
            }
            return result;
        }

        /// <summary>Compares as numbers when both values are numbers, else as text ignoring case.</summary>
        static int Compare(string x, string y)
        {
            double a, b;
            if (double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                && double.TryParse(y, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
                return a.CompareTo(b);
            return string.Compare(x ?? "", y ?? "", StringComparison.OrdinalIgnoreCase);
        }

        int CompareBySortFields(WorkItem x, WorkItem y)
        {
            foreach (SortField sort in SortFieldList)
            {
                int result = Compare(x[sort.FieldDefinition.ReferenceName], y[sort.FieldDefinition.ReferenceName]);
                if (result != 0)
                    return sort.SortType == SortType.Ascending ? result : -result;
            }
            return 0;
        }

        Func<WorkItem, bool> Or()
        {
            Func<WorkItem, bool> left = And();
            while (Accept("or"))
            {
                Func<WorkItem, bool> first = left, second = And();
                left = item => first(item) || second(item);
            }
            return left;
        }

        Func<WorkItem, bool> And()
        {
            Func<WorkItem, bool> left = Clause();
            while (Accept("and"))
            {
                Func<WorkItem, bool> first = left, second = Clause();
                left = item => first(item) && second(item);
            }
            return left;
        }

        Func<WorkItem, bool> Clause()
        {
            if (Accept("("))
            {
                Func<WorkItem, bool> inner = Or();
                Expect(")");
                return inner;
            }
            string field = Known(Field(Next())).ReferenceName;
            string op = Operators.FirstOrDefault(known => known.Equals(Peek(), StringComparison.OrdinalIgnoreCase));
            if (op == null)
                throw new FormatException("Unknown operator " + Peek());
            Next();
            string value = Value(Next());
            if (op == "Contains")
                return item => (item[field] ?? "").IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
            return item =>
            {
                int result = Compare(item[field], value);
                switch (op)
                {
                    case "=": return result == 0;
                    case "<>": return result != 0;
                    case "<": return result < 0;
                    case ">": return result > 0;
                    case "<=": return result <= 0;
                    default: return result >= 0;
                }
            };
        }

        /// <summary>A 'text' value unquoted, a macro looked up in the context, a number as it stands.</summary>
        string Value(string token)
        {
            if (token.StartsWith("'"))
                return token.Substring(1, token.Length - 2).Replace("''", "'");
            if (!token.StartsWith("@"))
                return token;
            object value = _context == null ? null : _context[token.Substring(1).ToLowerInvariant()];
            if (value == null)
                throw new FormatException("Unknown macro " + token);
            return value.ToString();
        }

        /// <summary>A field that the store does not define is kept, outside the store's definitions.</summary>
        FieldDefinition Field(string token)
        {
            string referenceName = token.Trim('[', ']');
            return _store.FieldDefinitions[referenceName] ?? new FieldDefinition(referenceName, referenceName, false);
        }

        FieldDefinition Known(FieldDefinition field)
        {
            if (!_store.FieldDefinitions.Contains(field))
                throw new FormatException("Unknown field " + field.ReferenceName);
            return field;
        }

        string Peek()
        {
            if (_position >= _tokens.Count)
                throw new FormatException("The query ends too soon.");
            return _tokens[_position];
        }

        string Next()
        {
            string token = Peek();
            _position++;
            return token;
        }

        bool Is(string word)
        {
            return _position < _tokens.Count && _tokens[_position].Equals(word, StringComparison.OrdinalIgnoreCase);
        }

        bool Accept(string word)
        {
            if (!Is(word))
                return false;
            _position++;
            return true;
        }

        void Expect(string word)
        {
            if (!Accept(word))
                throw new FormatException("Expected " + word + " at " + (_position < _tokens.Count ? _tokens[_position] : "the end"));
        }
    }

    public class DisplayFieldList : Collection<FieldDefinition>
    {
        internal DisplayFieldList()
        {
        }
    }

    public class SortFieldList : Collection<SortField>
    {
        internal SortFieldList()
        {
        }
    }

    public class SortField
    {
        internal SortField(FieldDefinition fieldDefinition, SortType sortType)
        {
            FieldDefinition = fieldDefinition;
            SortType = sortType;
        }

        public FieldDefinition FieldDefinition { get; private set; }

        public SortType SortType { get; private set; }

        public override string ToString()
        {
            return FieldDefinition.ReferenceName + (SortType == SortType.Descending ? " (descending)" : "");
        }
    }
}
