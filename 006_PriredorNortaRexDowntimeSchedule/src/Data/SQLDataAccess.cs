using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    /// <summary>
    /// Wraps stored procedure calls against the plant database. Overloads without a connection
    /// string use DefaultConnectionString, so it must be set before any of them is called.
    /// </summary>
    public class SQLDataAccess : ISQLDataAccess
    {
        #region Properties, Variables & Constructors
        public string DefaultConnectionString { get; set; }
        private readonly ILog log;

        public SQLDataAccess(ILog log)
        {
            this.log = log;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Create a SqlConnection for the given connection string.
        /// </summary>
        public SqlConnection GetSqlConnection(string connectionString)
        {
            // A null or empty string, or any failure while constructing the connection, is logged
            // and rethrown as an ApplicationException. Callers never get a null connection back.
            try
            {
                if (!string.IsNullOrEmpty(connectionString))
                {
                    return new SqlConnection(connectionString);
                }
                throw new ApplicationException("Unable to create SqlConnection!");
            }
            catch (Exception ex)
            {
                log.Error("Unable to create SqlConnection!", ex);
                throw new ApplicationException("Unable to create SqlConnection!", ex);
            }
        }

        /// <summary>
        /// Run stored procedure and return the result as DataSet.
        /// </summary>
        public DataSet StoredProcedureQuery(string procedureName)
        {
            return StoredProcedureQuery(procedureName, DefaultConnectionString);
        }

        /// <summary>
        /// Run stored procedure and return the result as DataSet.
        /// </summary>
        public DataSet StoredProcedureQuery(string procedureName, string connectionString)
        {
            return StoredProcedureQuery(procedureName, null, connectionString);
        }

        /// <summary>
        /// Run stored procedure and return the result as DataSet.
        /// </summary>
        public DataSet StoredProcedureQuery(string procedureName, List<SqlParameter> parameters)
        {
            // The list must not be null, because ToArray is called on it directly. To pass no
            // parameters, use an overload that has no parameter argument.
            return StoredProcedureQuery(procedureName, parameters.ToArray());
        }

        /// <summary>
        /// Run stored procedure and return the result as DataSet.
        /// </summary>
        public DataSet StoredProcedureQuery(string procedureName, List<SqlParameter> parameters, out SqlCommand sqlCommand)
        {
            return StoredProcedureQuery(procedureName, parameters.ToArray(), out sqlCommand);
        }

        /// <summary>
        /// Run stored procedure and return the result as DataSet.
        /// </summary>
        public DataSet StoredProcedureQuery(string procedureName, SqlParameter[] parameters)
        {
            return StoredProcedureQuery(procedureName, parameters, DefaultConnectionString);
        }

        /// <summary>
        /// Run stored procedure and return the result as DataSet.
        /// </summary>
        public DataSet StoredProcedureQuery(string procedureName, SqlParameter[] parameters, out SqlCommand sqlCommand)
        {
            return StoredProcedureQuery(procedureName, parameters, DefaultConnectionString, out sqlCommand);
        }

        /// <summary>
        /// Run stored procedure and return the result as DataSet.
        /// </summary>
        public DataSet StoredProcedureQuery(string procedureName, SqlParameter[] parameters, string connectionString)
        {
            SqlCommand sqlCommand;
            return StoredProcedureQuery(procedureName, parameters, connectionString, out sqlCommand);
        }

        /// <summary>
        /// Run stored procedure and return the result as DataSet.
        /// </summary>
        public DataSet StoredProcedureQuery(string procedureName, SqlParameter[] parameters, string connectionString, out SqlCommand sqlCommand)
        {
            // The DataSet is created up front. If the procedure returns no result sets, the caller
            // gets an empty DataSet rather than null.
            var return_ds = new DataSet();
            try
            {
                using (var sqlConnection = new SqlConnection(connectionString))
                {
                    // The command is handed back through the out argument, so callers can read
                    // output parameter values after Fill has run.
                    sqlCommand = new SqlCommand(procedureName)
                    {
                        CommandType = CommandType.StoredProcedure
                    };
                    if (parameters != null)
                    {
                        sqlCommand.Parameters.AddRange(parameters);
                    }
                    sqlCommand.Connection = sqlConnection;
                    var sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                    // Fill opens the closed connection itself and closes it again, so no explicit
                    // Open is needed here. Every result set returned by the procedure becomes its
                    // own table.
                    sqlDataAdapter.Fill(return_ds);
                    sqlConnection.Close();
                }
            }
            catch (SqlException)
            {
                throw;
            }
            return return_ds;
        }

        /// <summary>
        /// Run stored procedure with scaler return value
        /// </summary>
        public object StoredProcedureScalarQuery(string procedureName, SqlParameter[] parameters)
        {
            return StoredProcedureScalarQuery(procedureName, parameters, DefaultConnectionString);
        }

        /// <summary>
        /// Run stored procedure with scalar return value
        /// </summary>
        public object StoredProcedureScalarQuery(string procedureName, SqlParameter[] parameters, string connectionString)
        {
            object rtnValue;
            using (var sqlConnection = new SqlConnection(connectionString))
            {
                var sqlCommand = new SqlCommand(procedureName)
                {
                    CommandType = CommandType.StoredProcedure
                };
                if (parameters != null)
                {
                    sqlCommand.Parameters.AddRange(parameters);
                }
                sqlCommand.Connection = sqlConnection;
                sqlConnection.Open();
                try
                {
                    // ExecuteScalar gives the first column of the first row. It returns null when
                    // there are no rows, and DBNull when that cell is NULL.
                    rtnValue = sqlCommand.ExecuteScalar();
                }
                catch (SqlException)
                {
                    throw;
                }
                sqlConnection.Close();
            }
            return rtnValue;
        }

        /// <summary>
        /// This function will run the queries and return the return value which is set the same way as you declare parameters
        /// </summary>
        public object StoredProcedureScalarFromReturnQuery(string procedureName, SqlParameter[] parameters)
        {
            return StoredProcedureScalarFromReturnQuery(procedureName, parameters, DefaultConnectionString);
        }

        /// <summary>
        /// This function will run the queries and return the return value which is set the same way as you declare parameters
        /// </summary>
        public object StoredProcedureScalarFromReturnQuery(string procedureName, SqlParameter[] parameters, string connectionString)
        {
            object rtnValue;
            using (var sqlConnection = new SqlConnection(connectionString))
            {
                var sqlCommand = new SqlCommand(procedureName)
                {
                    CommandType = CommandType.StoredProcedure,
                    Connection = sqlConnection
                };

                if (parameters != null)
                {
                    sqlCommand.Parameters.AddRange(parameters);
                }

                // This reads the procedure's integer RETURN status, not a result set. It is
                // appended after the caller's parameters, so callers should not add their own
                // @RETURN_VALUE parameter.
                var returnValue = new SqlParameter("@RETURN_VALUE", SqlDbType.Int)
                {
                    Direction = ParameterDirection.ReturnValue
                };

                sqlCommand.Parameters.Add(returnValue);

                sqlConnection.Open();
                sqlCommand.ExecuteNonQuery();
                sqlConnection.Close();

                // The return value is only filled in once ExecuteNonQuery has completed. Reading
                // it is therefore kept after execution.
                rtnValue = returnValue.Value;
            }
            return rtnValue;
        }

        /// <summary>
        /// Run stored proceduer without expecting a DataSet or reader in return.
        /// </summary>
        public void StoredProcedureNonQuery(string procedureName, SqlParameter[] parameters)
        {
            StoredProcedureNonQuery(procedureName, parameters, DefaultConnectionString);
        }

        /// <summary>
        /// Run stored proceduer without expecting a DataSet or reader in return.
        /// </summary>
        public void StoredProcedureNonQuery(string procedureName, SqlParameter[] parameters, string connectionString)
        {
            using (var sqlConnection = new SqlConnection(connectionString))
            {
                var sqlCommand = new SqlCommand(procedureName)
                {
                    CommandType = CommandType.StoredProcedure
                };
                // Unlike the other methods, parameters is not null-checked here. A null array
                // makes AddRange throw, so pass an empty array when there is nothing to send.
                sqlCommand.Parameters.AddRange(parameters);
                sqlCommand.Connection = sqlConnection;

                sqlConnection.Open();
                try
                {
                    sqlCommand.ExecuteNonQuery();
                }
                catch (SqlException)
                {
                    throw;
                }

                sqlConnection.Close();
            }
        }

        /// <summary>
        /// Run stored procedure and return the result as SqlDataReader.
        /// </summary>
        public SqlDataReader StoredProcedureDataReader(string procedureName, SqlParameter[] parameters)
        {
            return StoredProcedureDataReader(procedureName, parameters, DefaultConnectionString);
        }

        /// <summary>
        /// Run stored procedure and return the result as SqlDataReader.
        /// </summary>
        public SqlDataReader StoredProcedureDataReader(string procedureName, SqlParameter[] parameters, string connectionString)
        {
            // The connection is deliberately not in a using block, because it has to outlive this
            // method. CloseConnection closes it when the returned reader is closed, so the caller
            // must dispose the reader.
            var sqlConnection = new SqlConnection(connectionString);
            var sqlCommand = new SqlCommand(procedureName)
            {
                CommandType = CommandType.StoredProcedure
            };
            if (parameters != null)
            {
                sqlCommand.Parameters.AddRange(parameters);
            }
            sqlCommand.Connection = sqlConnection;
            sqlConnection.Open();
            try
            {
                return sqlCommand.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (SqlException)
            {
                sqlConnection.Close();
                throw;
            }
        }
        #endregion
    }
}
