/*
 * Row holding an Id plus a truck id and a user id, each tagged with a SqlNames column name.
 */
namespace Manager.Model.SqlTables
{
    [SqlNames("user_truck")]
    public class UserTruck
    {
        [SqlNames("id")]
        public int Id { get; set; }
        [SqlNames("truck_id")]
        public int TruckId { get; set; }
        [SqlNames("user_id")]
        public int UserId { get; set; }
    }
}
