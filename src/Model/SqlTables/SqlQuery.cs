/*
 * Collects AND and OR condition strings for a table type, and both lists start empty. Dispose sets
 * all three properties to null, so calling And or Or afterwards throws NullReferenceException.
 */
using System;
using System.Collections.Generic;

namespace Manager.Model.SqlTables
{
    public class SqlQuery : IDisposable
    {
        public List<string> CondAnd { get; set; }
        public List<string> CondOr { get; set; }
        public Type Table { get; set; }

        public SqlQuery(Type table)
        {
            Table = table;
            CondAnd = new List<string>();
            CondOr = new List<string>();
        }

        public void Dispose()
        {
            Table = null;
            CondAnd = null;
            CondOr = null;
        }

        public void And(string s)
        {
            CondAnd.Add(s);
        }

        public void Or(string s)
        {
            CondOr.Add(s);
        }
    }
}
