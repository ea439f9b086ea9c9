using System;
using System.Data;

namespace Beldetor.Base.Utils {
    /// <summary>
    /// Contains helper methods to access some basic Database functionality on DataSets (aka retrieving last IDENTITY etc.)
    /// </summary>
    public static class DataHelperExtender {       
        /// <summary>
        /// Sets value of given column of given row to its default value.
        /// </summary>
        /// <param name="columnName"></param>
        public static void SetDefaultValue(this DataRow dr, string columnName) {
            // A column with no default has a DefaultValue of DBNull.Value, which stores a null in
            // the field.
            dr[columnName] = dr.Table.Columns[columnName].DefaultValue;
        }

        /// <summary>
        /// Searches and returns 1 typed datarow when found in a keyed column (will raise error if 2+ records found!). Return null e.g. if not found.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static TDataRow SelectSingle<TDataRow>(this DataTable dataTable, string filter)
            where TDataRow : DataRow {
            return DataHelper.FindSingle<TDataRow>(dataTable, filter);
        }
        
        /// <summary>
        /// Searches and returns 1 single datarow when found in a keyed column (will raise error if 2+ records found!). Return null e.g. if not found.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static DataRow SelectSingle(this DataTable dataTable, string filter) {
            return DataHelper.FindSingle<DataRow>(dataTable, filter);
        }

        public static T GetValue<T>(this DataRow dr, string columnName) {
            return GetValue<T>(dr, columnName, default(T));
        }

        /// <summary>
        /// Tries to return value of given column name. <br />
        /// Returns NullValue if:<br />
        /// 1. DataTable doesn't contain given column<br />
        /// 2. The value is DBNull       
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="columnName"></param>
        /// <param name="nullValue"></param>
        /// <returns></returns>
        public static T GetValue<T>(this DataRow dr, string columnName, T nullValue) {
            if (dr == null) {
                return nullValue;
            }

            // A missing column returns nullValue instead of throwing.
            if (!dr.Table.Columns.Contains(columnName)) {
                return nullValue;
            }

            object dbValue = dr[columnName];
            if(dbValue == DBNull.Value) {
                return nullValue;
            }
            // This is a direct unboxing cast, so T must be the exact stored type. An Int32 column
            // read as long throws InvalidCastException.
            return (T)dbValue;
        }     
  
        /// <summary>
        /// Tries to get given value of given row, as an instance of System.Object 
        /// or DBNull.Value, if value null or DBNull
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static object GetValueOrDBNull(this DataRow dr, string columnName) {
            // A missing column throws here, before GetValue can return its fallback.
            if (dr[columnName] == null || dr[columnName] == DBNull.Value) {
                return DBNull.Value;
            }
            return GetValue<object>(dr, columnName, null);
        }
        /// <summary>
        /// Tries to get a string value from the specified row.
        /// If the value doesn't exist, an error occurs or the value can't be converted
        /// to string, it return false.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="columnName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool TryGetValue(this DataRow row, string columnName, out string value) {
            try {
                // The "as" cast turns any non-string value, DBNull included, into null while still
                // returning true. Only an exception, such as a missing column, gives false.
                value = (row[columnName] as string);
                return true;
            }
            catch (Exception) {
                value = null;
                return false;
            }
        }        
    }

}
