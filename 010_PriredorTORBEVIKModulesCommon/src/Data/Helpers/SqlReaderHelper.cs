/*
 * Reads a typed column value from a SqlDataReader. DBNull becomes default(T). Before any exception
 * is passed on, the column name is stored in errorMessage so the caller can see which column
 * failed.
 */
using System.Data.SqlClient;
using System;

namespace Priredor.TORBEVIK.Modules.Common.Data.Helpers
{
    public class SqlReaderHelper
    {
        public static T GetValue<T>(SqlDataReader reader, string columnName, out string errorMessage)
        {
            errorMessage = string.Empty;

            try
            {
                if (reader[columnName] != DBNull.Value)
                {
                    // This unboxes the value, so T must match the stored type exactly. For
                    // example, reading an int column as long throws InvalidCastException. Reading
                    // it as int? works.
                    return (T)reader[columnName];
                }

                // A database null gives null for reference and nullable types and zero for
                // numbers. For example, GetValue<int>() on a NULL returns 0.
                return default(T);
            }
            catch (InvalidCastException exception)
            {
                errorMessage = columnName;
                throw exception;
            }
            catch (IndexOutOfRangeException exception)
            {
                errorMessage = columnName;
                throw exception;
            }
            catch (Exception exception)
            {
                errorMessage = columnName;
                throw exception;
            }
        }
    }
}
