/*
 * A DataTable with a string Name column and a StorageTerms Type column as primary key, so each
 * Type can appear at most once.
 */
using System;
using System.Data;

namespace every_back.ixmeren.task {
    /// <summary>
    /// 保存場所リスト（同梱専用）
    /// </summary>
    public class StorageTermTable : DataTable {
        public StorageTermTable() {
            this.Columns.Add("Name", typeof(string));
            DataColumn[] key={Columns.Add("Type",typeof(StorageTerms))};
            this.PrimaryKey = key;
        }
    }
}
