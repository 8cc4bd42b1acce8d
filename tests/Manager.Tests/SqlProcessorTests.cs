/*
 * Runs SqlProcessor queries against the "Manager" database. The tests check that conditions
 * written with property names reach MySQL as the mapped column names, and that INT and TINYINT(1)
 * columns convert into bool and int properties. Each test inserts its own rows through Db, tagged
 * with a unique value. It then opens a query for a mapped type, adds conditions with And or Or,
 * and reads the rows back with Select.
 */
using System.Configuration;
using System.Linq;
using Manager.Model;
using Manager.Model.SqlTables;
using MySql.Data.MySqlClient;
using Xunit;

namespace Manager.Tests
{
    public class SqlProcessorTests
    {
        private readonly SqlProcessor _sqlProcessor =
            new SqlProcessor(ConfigurationManager.ConnectionStrings["Manager"].ConnectionString);

        /// <summary>
        /// SqlNames maps this type to the sql_reading table and each property to a column. That
        /// lets the conditions below use Text while the database sees text.
        /// </summary>
        [SqlNames("sql_reading")]
        public class Reading
        {
            [SqlNames("id")]
            public int Id { get; set; }
            [SqlNames("flag")]
            public bool Flag { get; set; }
            [SqlNames("amount")]
            public int Amount { get; set; }
            [SqlNames("text")]
            public string Text { get; set; }
        }

        [Fact]
        public void PropertyNamesInConditionsBecomeColumnNames()
        {
            var user = Db.Insert("user", new {username = Db.Unique()});
            var link = Db.Insert("user_driver", new {driver_id = 2_000_001, user_id = user});
            // This second row shares driver 2000001 but has the negated user id. Only the row
            // linked to the new user is expected back.
            Db.Insert("user_driver", new {driver_id = 2_000_001, user_id = -user});

            using (var q = _sqlProcessor.OpenQuery(typeof(UserDriver)))
            {
                q.And("(UserId = @p0)");
                q.Or("DriverId = @p1");
                q.Or("Id = @p2");
                var rows = _sqlProcessor.Select<UserDriver>(q, new MySqlParameter("@p0", user),
                    new MySqlParameter("@p1", 2_000_001), new MySqlParameter("@p2", -1));

                var row = Assert.Single(rows);
                Assert.Equal((link, 2_000_001, user), (row.Id, row.DriverId, row.UserId));
            }
        }

        [Fact]
        public void IntColumnsReadIntoBoolsAndBoolColumnsIntoInts()
        {
            // flag is an INT read into a bool property, and amount is a TINYINT(1) read into an
            // int property, the reverse of each property's type.
            Db.Execute("CREATE TABLE IF NOT EXISTS sql_reading (id INT AUTO_INCREMENT PRIMARY KEY, " +
                       "flag INT, amount TINYINT(1), text VARCHAR(20))");
            var text = Db.Unique();
            Db.Insert("sql_reading", new {flag = 1, amount = true, text});
            Db.Insert("sql_reading", new {flag = 0, amount = false, text});
            // NULL in both columns is expected to read as false and 0.
            Db.Insert("sql_reading", new {flag = (int?) null, amount = (bool?) null, text});

            using (var q = _sqlProcessor.OpenQuery(typeof(Reading)))
            {
                q.And("Text = @p0");
                var rows = _sqlProcessor.Select<Reading>(q, new MySqlParameter("@p0", text));

                // Rows are expected in insertion order: flag 1 with amount true gives (true, 1),
                // flag 0 with false gives (false, 0), and the NULL row also gives (false, 0).
                Assert.Equal(new[] {(true, 1), (false, 0), (false, 0)}, rows.Select(x => (x.Flag, x.Amount)));
            }
        }
    }
}
