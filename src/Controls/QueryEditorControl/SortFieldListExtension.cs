/*
 * Extends SortFieldList with a Contains test that compares fields by reference name, not by
 * object. It returns false for a null list and true on the first match.
 */
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Controls;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace WorkItemVisualization.Controls.QueryEditorControl
{
    internal static class SortFieldListExtension
    {
        public static bool Contains(this SortFieldList sortFieldList, FieldDefinition fieldDefinition)
        {
            if (sortFieldList == null)
                return false;

            foreach (Microsoft.TeamFoundation.WorkItemTracking.Client.SortField sf in sortFieldList)
            {
                if (sf.FieldDefinition.ReferenceName == fieldDefinition.ReferenceName)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
