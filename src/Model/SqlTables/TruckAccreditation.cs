/*
 * Maps a truck accreditation row to properties tagged with SqlNames column names. DriverId is a
 * 64-bit integer while Id is 32-bit. It has no equality overrides, so instances compare by
 * reference.
 */
using System;

namespace Manager.Model.SqlTables
{
    [SqlNames("accreditation_trucks")]
    public class TruckAccreditation
    {
        [SqlNames("id")]
        public int Id { get; set; }
        [SqlNames("driver_id")]
        public Int64 DriverId { get; set; }
        [SqlNames("owner_inn")]
        public string OwnerInn { get; set; }
        [SqlNames("tag_tid")]
        public string TagTid { get; set; }
        [SqlNames("nfc")] 
        public bool Nfc { get; set; }
        [SqlNames("creation_date")]
        public DateTime CreationDate { get; set; }
        [SqlNames("sts_face")]
        public string StsFace { get; set; }
        [SqlNames("sts_back")]
        public string StsBack { get; set; }
        [SqlNames("delete")]
        public bool Delete { get; set; }
        [SqlNames("plate")]
        public string TrackPlate { get; set; }
    }
}
