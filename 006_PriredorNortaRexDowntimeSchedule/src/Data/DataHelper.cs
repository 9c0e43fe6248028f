using System.Data;

namespace Priredor.NortaRex.DowntimeScheduler.Client.Data
{
    /// <summary>
    /// Reads tables and rows out of a procedure's DataSet; each returns null when it is not there.
    /// </summary>
    public static class DataHelper
    {
        public static DataTable GetFirstDataTableFromDataSet(DataSet dataSet)
        {
            return GetDataTableFromDataSet(dataSet, 0);
        }

        public static DataTable GetDataTableFromDataSet(DataSet dataSet, int index)
        {
            return dataSet != null && dataSet.Tables.Count > index ? dataSet.Tables[index] : null;
        }

        public static DataRow GetFirstDataRowFromDataSet(DataSet dataSet)
        {
            var dataTable = GetFirstDataTableFromDataSet(dataSet);
            return dataTable != null && dataTable.Rows.Count > 0 ? dataTable.Rows[0] : null;
        }
    }
}
