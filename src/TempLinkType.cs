/*
 * Plain settable holder for a link type name, its direction and two flags, Enabled and Selected,
 * with no behavior of its own.
 */
namespace WorkItemVisualization
{
    public class TempLinkType
    {
        public bool Enabled
        {
            get;
            set;
        }

        public bool Selected
        {
            get;
            set;
        }

        public string LinkType
        {
            get;
            set;
        }

        public bool IsForward
        {
            get;
            set;
        }
    }
}
