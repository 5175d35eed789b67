/*
 * Checks three small helpers by the exact text they produce: a state's category label, a link
 * type's display name, and an XmlWriter extension that leaves out attributes without a value.
 */
using System.IO;
using System.Xml;
using Xunit;

namespace WorkItemVisualization.Tests
{
    public class DataClassTests
    {
        [Fact]
        public void StateCategoryListsIdReasonByAndDateOnLines()
        {
            // ToState is set, but the expected text leaves it out: only Id, Reason, By and Date
            // appear, in that order, joined by a bare \n.
            var state = new StateInfo { Id = "4", Reason = "Fixed", By = "Ben", Date = "2026-12-01", ToState = "Closed" };

            Assert.Equal("4\nFixed\nBen\n2026-12-01", state.GetCategory());
        }

        [Fact]
        public void LinkTypeShowsRelatedAloneAndOtherwiseForwardAndReverse()
        {
            Assert.Equal("Related", new TempLinkType2 { Forward = "Related", Reverse = "Related" }.ToString());
            Assert.Equal("Parent/Child", new TempLinkType2 { Forward = "Parent", Reverse = "Child" }.ToString());
        }

        [Fact]
        public void AttributeIsWrittenOnlyWhenItHasAValue()
        {
            var text = new StringWriter();
            var writer = new XmlTextWriter(text);
            writer.WriteStartElement("item");
            // The empty string and null must both write nothing, so the only attribute that should
            // appear is state.
            writer.WriteAttributeStringIfNotEmpty("empty", "");
            writer.WriteAttributeStringIfNotEmpty("missing", null);
            writer.WriteAttributeStringIfNotEmpty("state", "Active");
            writer.WriteEndElement();
            writer.Flush();

            // XmlTextWriter closes an empty element as " />" with a leading space, so the
            // comparison depends on that space.
            Assert.Equal("<item state=\"Active\" />", text.ToString());
        }
    }
}
