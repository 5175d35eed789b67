/*
 * Holds one change of state of a work item, from FromState to ToState, with its reason, author and
 * date; GetCategory joins the ID, reason, author and date into four newline-separated lines.
 */
using System;

namespace WorkItemVisualization
{
    public class StateInfo
    {
        public string Id { get; set; }
        public string ToState { get; set; }
        public string Date { get; set; }
        public string By { get; set; }
        public string Reason { get; set; }
        public string FromState { get; set; }

	    public string GroupByFieldValue { get; set; }

        public string GetCategory()
        {
            return String.Format("{0}\n{1}\n{2}\n{3}", this.Id, this.Reason, this.By, this.Date);
        }
    }
}
