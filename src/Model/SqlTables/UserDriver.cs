/*
 * Row holding an Id plus a driver id and a user id, each tagged with a SqlNames column name.
 */
namespace Manager.Model.SqlTables
{
    [SqlNames("user_driver")]
    public class UserDriver
    {
        [SqlNames("id")]
        public int Id { get; set; }
        [SqlNames("driver_id")]
        public int DriverId { get; set; }
        [SqlNames("user_id")]
        public int UserId { get; set; }
    }
}
