/*
 * Test helper that writes and queries rows in MySQL, opening a fresh connection from the "Manager"
 * connection string on every call. Insert turns an anonymous object into a parameterised INSERT
 * and runs it through Execute, and Unique supplies random values to keep each test's rows apart.
 */
using System;
using System.Configuration;
using System.Linq;
using MySql.Data.MySqlClient;

namespace Manager.Tests
{
    /// <summary>
    /// Rows that the tests insert, in the database of App.config's connection string.
    /// </summary>
    internal static class Db
    {
        private static string ConnectionString => ConfigurationManager.ConnectionStrings["Manager"].ConnectionString;

        public static string Unique(string prefix = "T")
        {
            // Keeps the first 10 of the 32 hex digits of a new GUID in "N" form, so Unique()
            // returns "T" followed by 10 hex characters.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// Inserts the row whose property names are the columns and returns its id.
        /// </summary>
        public static int Insert(string table, object row)
        {
            var props = row.GetType().GetProperties();
            var columns = string.Join(", ", props.Select(p => $"`{p.Name}`"));
            var values = string.Join(", ", props.Select(p => "@" + p.Name));
            // The INSERT returns no result set, so ExecuteScalar gives the SELECT's value.
            // LAST_INSERT_ID is tracked per connection, so it is the id this insert generated.
            return Convert.ToInt32(Execute($"INSERT INTO {table} ({columns}) VALUES ({values}); SELECT LAST_INSERT_ID();",
                props.Select(p => new MySqlParameter("@" + p.Name, p.GetValue(row))).ToArray()));
        }

        public static object Execute(string text, params MySqlParameter[] parameters)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                var command = new MySqlCommand(text, connection);
                command.Parameters.AddRange(parameters);
                return command.ExecuteScalar();
            }
        }
    }
}
