using System;
using System.Data;

namespace Beldetor.Base.Utils {
    /// <summary>
    /// Contains helper methods to access some basic Database functionality on DataSets (aka retrieving last IDENTITY etc.)
    /// </summary>
    public static class DataHelper {

        public static TDataRow FindSingle<TDataRow>(DataTable dataTable, string filter)
            where TDataRow : DataRow {
            // The filter uses DataColumn expression syntax, and an invalid filter throws from
            // Select.
            DataRow[] rows = dataTable.Select(filter);
            switch (rows.Length) {
                case 0:
                    return null;
                case 1:
                    return (TDataRow)rows[0];
                default:
                    // More than one match throws, so callers must filter on a key that is unique.
                    throw new ArgumentOutOfRangeException("More than 1 record found. This can not be!");
            }
        }
        
        /// <summary>
        /// Sets value of given column of given row to its default value.
        /// </summary>
        /// <param name="columnName"></param>
        public static void SetDefaultValue(this DataRow dr, string columnName) {
            dr[columnName] = dr.Table.Columns[columnName].DefaultValue;
        }

        /// <summary>
        /// Searches and returns 1 typed datarow when found in a keyed column (will raise error if 2+ records found!). Return null e.g. if not found.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static TDataRow SelectSingle<TDataRow>(this DataTable dataTable, string filter)
            where TDataRow : DataRow {
            return FindSingle<TDataRow>(dataTable, filter);
        }
        
        /// <summary>
        /// Searches and returns 1 single datarow when found in a keyed column (will raise error if 2+ records found!). Return null e.g. if not found.
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static DataRow SelectSingle(this DataTable dataTable, string filter) {
            return FindSingle<DataRow>(dataTable, filter);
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

            if (!dr.Table.Columns.Contains(columnName)) {
                return nullValue;
            }

            object dbValue = dr[columnName];
            if(dbValue == DBNull.Value) {
                return nullValue;
            }
            return (T) dbValue;
        }     
  
        /// <summary>
        /// Tries to get given value of given row, as an instance of System.Object 
        /// or DBNull.Value, if value null or DBNull
        /// </summary>
        /// <param name="dr"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public static object GetValueOrDBNull(this DataRow dr, string columnName) {
            if(dr[columnName] == null || dr[columnName] == DBNull.Value) {
                return DBNull.Value;
            }
            return GetValue<object>(dr, columnName, null);
        }
    }
}
