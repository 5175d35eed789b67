/*
 * Stand-in for the Team Foundation Server client controls: the columns and sort fields that the
 * query editor hands to QueryBuilderControl.GenerateWiql and to ColumnOptionsForm.
 */
using System.Collections.Generic;

namespace Microsoft.TeamFoundation.WorkItemTracking.Controls
{
    public class DisplayField
    {
        internal readonly string ReferenceName;

        /// <summary>The width is the column's in a result grid, which the stand-in does not show.</summary>
        public DisplayField(string referenceName, int width)
        {
            ReferenceName = referenceName;
        }

        public override string ToString()
        {
            return ReferenceName;
        }
    }

    public class DisplayFieldCollection : List<DisplayField>
    {
    }

    public class SortField
    {
        internal readonly string ReferenceName;
        internal readonly bool Ascending;

        public SortField(string referenceName, bool ascending)
        {
            ReferenceName = referenceName;
            Ascending = ascending;
        }
    }

    public class SortFieldCollection : List<SortField>
    {
    }

    public class ResultOptions
    {
        internal readonly DisplayFieldCollection DisplayFields;
        internal readonly SortFieldCollection SortFields;

        public ResultOptions(DisplayFieldCollection displayFields, SortFieldCollection sortFields)
        {
            DisplayFields = displayFields;
            SortFields = sortFields ?? new SortFieldCollection();
        }
    }
}
