/*
 * Row holding an Id plus a trailer id and a user id, each tagged with a SqlNames column name.
 */
namespace Manager.Model.SqlTables
{
    [SqlNames("user_trailer")]
    public class UserTrailer
    {
        [SqlNames("id")]
        public int Id { get; set; }
        [SqlNames("trailer_id")]
        public int TrailerId { get; set; }
        [SqlNames("user_id")]
        public int UserId { get; set; }
    }
}
