/*
 * Runs MySQL SELECT and UPDATE statements for classes marked with SqlNames, mapping property names
 * to column names through reflection. A caller obtains a SqlQuery from OpenQuery and fills its
 * CondAnd and CondOr lists with condition strings that use property names. Select rewrites those
 * names to column names, joins the lists into a WHERE clause, runs it with the given parameters
 * and builds one new instance per row. Update writes every non-null mapped property as a numbered
 * parameter and targets the row by the value of the Id property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using MySql.Data.MySqlClient;
using Manager.Model.SqlTables;

namespace Manager.Model
{
    public class SqlProcessor
    {
        private readonly string _connectionString;

        public SqlProcessor(string connectionString)
        {
            _connectionString = connectionString;
        }
        public SqlQuery OpenQuery(Type obj)
        {
            return new SqlQuery(obj);
        }

        public List<T> Select<T>(SqlQuery q, params MySqlParameter[] parameters)
        {
            var resultTable = new List<T>();

            //Словарь атрибутов в колонках классов таблиц
            var columns = q.Table.GetProperties();
            // Maps SQL column name to property name. Two properties with the same column name
            // would make Add throw.
            var attr = new Dictionary<string, string>();
            foreach (PropertyInfo info in columns)
            {
                var columnName = (SqlNames) Attribute.GetCustomAttribute(info, typeof (SqlNames));
                if (columnName != null)
                    attr.Add(columnName.GetName(), info.Name);
            }


            // Distinct removes repeated condition strings. The separator check further down also
            // relies on each string being unique.
            q.CondAnd = q.CondAnd.Distinct().ToList();
            for (int i = 0; i < q.CondAnd.Count; i++)
            {
                foreach (var pair in attr)
                {
                    if (!q.CondAnd[i].Contains(pair.Value)) continue;
                    var index = q.CondAnd[i].IndexOf(pair.Value);
                    // A property name is swapped for its column name only when it starts the
                    // condition or directly follows "(". Replace then changes every occurrence.
                    // For example, "Id = 5" with the mapping id to Id becomes "id = 5".
                    if (index == 0 || index>0 && q.CondAnd[i][index-1] == '(')
                        q.CondAnd[i] = q.CondAnd[i].Replace(pair.Value, pair.Key);
                }
            }

            q.CondOr = q.CondOr.Distinct().ToList();
            for (int i = 0; i < q.CondOr.Count; i++)
            {
                foreach (var pair in attr)
                {
                    if (!q.CondOr[i].Contains(pair.Value)) continue;
                    var index = q.CondOr[i].IndexOf(pair.Value);
                    // For OR conditions the property name must be at index 0, or at index 1 right
                    // after a leading "(".
                    if (index == 0 || index == 1 && q.CondOr[i][0] == '(')
                        q.CondOr[i] = q.CondOr[i].Replace(pair.Value, pair.Key);
                }
            }

            // The table class's first custom attribute is cast to SqlNames to get the table name.
            var tableName = (SqlNames)Attribute.GetCustomAttributes(q.Table)[0];
            var sb = new StringBuilder();
            // SET NAMES utf8 travels in the same command text, in front of the SELECT.
            sb.Append($"SET NAMES utf8; SELECT * FROM {tableName.GetName()}");

            StringBuilder condAnd = null;
            if (q.CondAnd.Count > 0)
            {
                condAnd = new StringBuilder();
                condAnd.Append("(");
                foreach (string condition in q.CondAnd)
                {
                    condAnd.Append(condition);
                    // The value comparison with Last() is enough because duplicates were removed,
                    // so only the final condition gets no separator.
                    if (q.CondAnd.Last() != condition)
                        condAnd.Append(" AND ");
                }
                condAnd.Append(")");
            }

            StringBuilder condOr = null;
            if (q.CondOr.Count > 0)
            {
                condOr = new StringBuilder();
                condOr.Append("(");
                foreach (string condition in q.CondOr)
                {
                    condOr.Append(condition);
                    if (q.CondOr.Last() != condition)
                        condOr.Append(" OR ");
                }
                condOr.Append(")");
            }

            // The combined result looks like WHERE (a AND b) AND (c OR d). When only one list has
            // entries, only its group is appended.
            if (condAnd != null || condOr != null)
                sb.Append(" WHERE ");

            if (condAnd != null)
            {
                sb.Append(condAnd);
                if (condOr != null)
                    sb.Append(" AND ");
            }
            if (condOr != null)
                sb.Append(condOr);

            // This replaces every occurrence in the whole text. For example, "active = true"
            // becomes "active = 1".
            var text = sb.ToString()
                .Replace("true", "1")
                .Replace("false", "0");


            Console.WriteLine(text);
            using (var connection = new MySqlConnection(_connectionString))
            {
                MySqlCommand myCommand = new MySqlCommand(text, connection);
                myCommand.Parameters.AddRange(parameters);
                connection.Open();

                MySqlDataReader myReader = myCommand.ExecuteReader();
                while (myReader.Read())
                {
                    // Uses the first declared constructor with no arguments, so it must be
                    // parameterless.
                    object obj = q.Table.GetConstructors().FirstOrDefault().Invoke(null);
                    foreach (var columnName in attr.Keys)
                    {
                        var variable = myReader[columnName];
                        // Values whose text is empty, including DBNull, are skipped and the
                        // property keeps its default.
                        if (variable.ToString() == "")continue;

                        var propInfo = obj.GetType().GetProperty(attr[columnName]);
                        // Conversion happens only when the property already holds a non-null
                        // value. For example, a bool property defaulting to false that receives 1
                        // as an int is set to true, and a non-bool property receiving true gets 1.
                        if (propInfo.GetValue(obj) != null)//установка bool данных
                        {
                            if (propInfo.GetValue(obj).GetType() != typeof(bool) && variable.GetType() == typeof(bool))
                                variable = (bool) variable ? 1 : 0;
                            if (propInfo.GetValue(obj).GetType() == typeof(bool) && variable.GetType() != typeof(bool))
                            {
                                variable = (int) variable == 1 ? true : false;
                            }
                        }
                        propInfo.SetValue(obj, variable);
                    }
                    resultTable.Add((T)obj);
                }
                myReader.Close();
                connection.Close();
            }

            return resultTable;
        }

        public void Update<T>(T obj)
        {
            // Builds the same column-to-property map as Select, but from the object's runtime
            // type.
            var columns = obj.GetType().GetProperties();
            var attr = new Dictionary<string, string>();
            foreach (PropertyInfo info in columns)
            {
                var columnName = (SqlNames)Attribute.GetCustomAttribute(info, typeof(SqlNames));
                if (columnName != null)
                    attr.Add(columnName.GetName(), info.Name);
            }

            var tableName = (SqlNames)Attribute.GetCustomAttributes(obj.GetType())[0];
            Console.WriteLine(tableName.GetName());
            var sb = new StringBuilder();
            sb.Append($"SET NAMES utf8; UPDATE {tableName.GetName()} SET");

            // The WHERE target comes from the property named Id. If that property is absent or
            // null, it stays 0.
            int id = 0;
            var parameters = new List<MySqlParameter>();
            foreach (var pair in attr)
            {
                var value = obj.GetType().GetProperty(pair.Value).GetValue(obj);

                if (value != null)
                {
                    if (pair.Value.Equals("Id"))
                        id = (int)value;

                    // DateTime values are turned into text before they become parameters.
                    if (value.GetType() == DateTime.Now.GetType())
                        value = ((DateTime)value).ToString("yyy-MM-dd HH:mm:ss");

                    // Parameters are named @p0, @p1 and so on, in map order. Id is included in the
                    // SET list as well.
                    var parameterName = "@p" + parameters.Count;
                    parameters.Add(new MySqlParameter(parameterName, value));
                    sb.Append($" {pair.Key} = {parameterName},");
                }
            }



            // Drops the trailing comma. For example, " id = @p0, name = @p1," becomes " id = @p0,
            // name = @p1", and then " WHERE id = 7" is appended.
            sb.Remove(sb.Length - 1, 1);
            sb.Append($" WHERE id = {id}");
            using (var connection = new MySqlConnection(_connectionString))
            {
                MySqlCommand myCommand = new MySqlCommand(sb.ToString(), connection);
                foreach (var parameter in parameters)
                    myCommand.Parameters.Add(parameter);
                connection.Open();

                myCommand.ExecuteNonQuery();

                connection.Close();
            }
        }
    }
}
