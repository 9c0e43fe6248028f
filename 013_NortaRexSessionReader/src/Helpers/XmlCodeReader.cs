/*
 * Carries the raw, still encoded code attributes of the Session element; SessionReader decodes
 * them and uses single characters of the help values as keys.
 */
namespace NortaRex.SessionReader.Helpers
{
    class XmlCodeReader
    {
        public string DataCode { get; internal set; }
        public string ComplateDataCode { get; internal set; }
        public string FeatureCode { get; internal set; }
        public string HelpValue { get; internal set; }
        public string ExtraHelpValue { get; internal set; }
    }
}
