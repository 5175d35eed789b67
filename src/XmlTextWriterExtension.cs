/*
 * Adds an XmlTextWriter extension that writes an attribute only when its value is neither null nor
 * empty, and skips it otherwise.
 */
using System.Xml;

namespace WorkItemVisualization
{
    static class XmlTextWriterExtension
    {
        public static void WriteAttributeStringIfNotEmpty(this XmlTextWriter xmlTextWriter, string attribute, string value)
        {
            if (!string.IsNullOrEmpty(value))
                xmlTextWriter.WriteAttributeString(attribute, value);
        }
    }
}
