/*
 * XPath expressions leading from the document root to the session element and to its Park,
 * UserScenarios and DatabaseOnline children, used by SessionReader to position each
 * SessionIterator call.
 */
namespace NortaRex.SessionReader.Helpers
{
    class PathHelper
    {
        public static string SessionPath { get { return "WindManSessions/Session"; } }
        public static string ParkPath { get { return "WindManSessions/Session/Park"; } }
        public static string UserScenarioPath { get { return "WindManSessions/Session/UserScenarios"; } }
        public static string DatabaseOnlinePath { get { return "WindManSessions/Session/DatabaseOnline"; } }
    }
}
