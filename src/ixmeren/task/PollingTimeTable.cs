/*
 * A DataTable with a Name string and a short Type column, keyed on Type so each Type value appears
 * once.
 */
using System;
using System.Data;

namespace every_back.ixmeren.task
{
    public class PollingTimeTable : DataTable
    {
        public PollingTimeTable()
            : base()
        {
            Columns.Add("Name", typeof(string));
            DataColumn col = Columns.Add("Type", typeof(short));

            DataColumn[] pk = new DataColumn[1];
            pk[0] = col;
            this.PrimaryKey = pk;
        }
    }
}
