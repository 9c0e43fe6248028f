/*
 * Reads attributes without a namespace from the navigator's current node. A missing attribute
 * comes back as an empty string, which makes GetIntAttribute throw from int.Parse.
 */
using System.Xml.XPath;

namespace NortaRex.SessionReader.Helpers
{
    class XmlReaderHelper
    {
        public static int GetIntAttribute(XPathNavigator navigator, string attributeName)
        {
            return int.Parse(navigator.GetAttribute(attributeName, ""));
        }

        public static string GetStringAttribute(XPathNavigator navigator, string attributeName)
        {
            return navigator.GetAttribute(attributeName, "");
        }
    }
}
