/*
 * Checks that a file exists before it is used. When it does not, it logs an error and throws
 * FileNotFoundException carrying the file name; SessionReader calls it from its constructor.
 */
using System.IO;
using log4net;

namespace NortaRex.SessionReader.Helpers
{
    class Guard
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
        public static void GuardFileExists(string fileName)
        {
            if (!new FileInfo(fileName).Exists)
            {
                logger.ErrorFormat("File named {0} not found", fileName);
                throw new FileNotFoundException("File not found", fileName);
            }
        }
    }
}
