/*
 * Maps a user row through SqlNames. CreateDate and UpdateDate are typed int rather than DateTime.
 * Binding is the only property without a SqlNames attribute, and nothing here initializes it, so
 * it stays null until assigned.
 */
using System.Collections.Generic;

namespace Manager.Model.SqlTables
{    
    [SqlNames("user")]
    public class User
    {
        [SqlNames("id")]
        public int Id { get; set; }
        [SqlNames("username")]
        public string UserName { get; set; }
        [SqlNames("role")]
        public int Role { get; set; }
        [SqlNames("company_id")]
        public int CompanyId { get; set; }
        [SqlNames("auth_key")]
        public string AuthKey { get; set; }
        [SqlNames("password_hash")]
        public string Password { get; set; }
        [SqlNames("password_reset_token")]
        public string ResetToken { get; set; }
        [SqlNames("created_at")]
        public int CreateDate { get; set; }
        [SqlNames("updated_at")]
        public int UpdateDate { get; set; }
        [SqlNames("full_name")]
        public string FullName { get; set; }
        [SqlNames("email")]
        public string Email { get; set; }

        public List<int> Binding { get; set; }
    }
}
