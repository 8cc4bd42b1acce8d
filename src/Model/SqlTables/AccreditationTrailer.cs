/*
 * Maps a trailer accreditation row: the class carries a table name and each property a column name
 * through SqlNames. The status column binds to IsDeleted and wait binds to IsWait. It holds plain
 * auto-properties only, with no copy constructor and no equality or hash overrides, so instances
 * compare by reference.
 */
using System;

namespace Manager.Model.SqlTables
{
    [SqlNames("accreditation_trailer")]
    public class AccreditationTrailer
    {
        
        [SqlNames("id")]
        public int Id { get; set; }
        [SqlNames("plate")]
        public string Plate { get; set; }
        [SqlNames("confirm")]
        public bool Confirm { get; set; }
        [SqlNames("tonnage")]
        public int Tonnage { get; set; }
        [SqlNames("vehicle_certificate")]
        public string Certificate { get; set; }
        [SqlNames("identification_document")]
        public int Document { get; set; }
        [SqlNames("document_number")]
        public string DocNumber { get; set; }
        [SqlNames("created_at")]
        public DateTime CreateDate { get; set; }
        [SqlNames("updated_at")]
        public DateTime UpdateDate { get; set; }
        [SqlNames("status")]
        public bool IsDeleted { get; set; }
        [SqlNames("wait")]
        public bool IsWait { get; set; }

    }
}
