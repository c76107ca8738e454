/*
 * A DataTable that holds a Name string for each PollingTypes value, keyed on the Type column so a
 * type cannot appear twice.
 */
using System;
using System.Data;

namespace every_back.ixmeren.task
{
    public class PollingTable : DataTable
    {
        public PollingTable()
            : base()
        {
            Columns.Add("Name", typeof(string));
            DataColumn col = Columns.Add("Type", typeof(PollingTypes));

            DataColumn[] pk = new DataColumn[1];
            pk[0] = col;
            this.PrimaryKey = pk;
        }
    }
}
