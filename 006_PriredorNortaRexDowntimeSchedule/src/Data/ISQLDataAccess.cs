/*
 * Runs stored procedures through System.Data.SqlClient, with overloads for each result shape: a
 * filled DataSet, a scalar, a scalar from the return value, no result, or a SqlDataReader. The
 * overloads differ in whether they take a parameter list or array, an explicit connection string,
 * or an out SqlCommand. GetSqlConnection builds a connection from a given string, and
 * DefaultConnectionString can be read and replaced at run time.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    public interface ISQLDataAccess
    {
        SqlConnection GetSqlConnection(string connectionString);
        DataSet StoredProcedureQuery(string procedureName);
        DataSet StoredProcedureQuery(string procedureName, string connectionString);
        DataSet StoredProcedureQuery(string procedureName, List<SqlParameter> parameters);
        /// <summary>
        /// The out SqlCommand hands the executed command to the caller. Its Parameters collection
        /// can then be read, for example for output or return-value parameters.
        /// </summary>
        DataSet StoredProcedureQuery(string procedureName, List<SqlParameter> parameters, out SqlCommand sqlCommand);
        DataSet StoredProcedureQuery(string procedureName, SqlParameter[] parameters);
        DataSet StoredProcedureQuery(string procedureName, SqlParameter[] parameters, out SqlCommand sqlCommand);
        DataSet StoredProcedureQuery(string procedureName, SqlParameter[] parameters, string connectionString);
        DataSet StoredProcedureQuery(string procedureName, SqlParameter[] parameters, string connectionString, out SqlCommand sqlCommand);
        
        /// <summary>
        /// Scalar results come back as object, so callers must cast or convert them.
        /// </summary>
        object StoredProcedureScalarQuery(string procedureName, SqlParameter[] parameters);
        object StoredProcedureScalarQuery(string procedureName, SqlParameter[] parameters, string connectionString);
        object StoredProcedureScalarFromReturnQuery(string procedureName, SqlParameter[] parameters);
        object StoredProcedureScalarFromReturnQuery(string procedureName, SqlParameter[] parameters, string connectionString);
        void StoredProcedureNonQuery(string procedureName, SqlParameter[] parameters);
        void StoredProcedureNonQuery(string procedureName, SqlParameter[] parameters, string connectionString);
        SqlDataReader StoredProcedureDataReader(string procedureName, SqlParameter[] parameters);
        SqlDataReader StoredProcedureDataReader(string procedureName, SqlParameter[] parameters, string connectionString);

        string DefaultConnectionString { get; set; }
    }
}
