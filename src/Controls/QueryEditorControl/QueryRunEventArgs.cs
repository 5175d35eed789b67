/*
 * Carries the generated WIQL and its query type from the query editor's Run button to
 * QueryRunRequested handlers.
 */
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace WorkItemVisualization.Controls.QueryEditorControl
{
    public class QueryRunEventArgs
    {
        public string WIQL { get; set; }

        public Microsoft.TeamFoundation.WorkItemTracking.Client.QueryType QueryType { get; set; }
    }
}
