/*
 * Attribute holding one SQL name string, set at construction and read back through GetName.
 */
using System;

namespace Manager.Model.SqlTables
{
    public class SqlNames : Attribute
    {
        private string SqlName;

        public SqlNames(string name)
        {
            SqlName = name;
        }

        public string GetName() { return this.SqlName; } 
    }
}
