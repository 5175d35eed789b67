/*
 * Pairs forward and reverse link names; ToString shows them as Forward/Reverse, except that a
 * forward name of Related is shown alone.
 */
namespace WorkItemVisualization
{
    public class TempLinkType2
    {
        public string Forward { get; set; }
        public string Reverse { get; set; }

        public override string ToString()
        {
            if (this.Forward == "Related")
                return "Related";

            return string.Format("{0}/{1}", Forward, Reverse);
        }
    }
}
