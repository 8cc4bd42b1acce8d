/*
 * Maps a row of a separate driver accreditation table, with nineteen SqlNames-tagged properties,
 * and gives it value equality. There is no copy constructor. Equals compares all nineteen
 * properties, and GetHashCode mixes the same nineteen, so equal instances always hash alike.
 * Equals(object) checks the exact runtime type before deferring to the typed Equals. Id and
 * Verification are 64-bit, and Deleted is an int rather than a bool.
 */
using System;

namespace Manager.Model.SqlTables
{
    [SqlNames("accreditation_drivers")]
    public class DriverAccreditation : IEquatable<DriverAccreditation>
    {
        [SqlNames("id")]
        public long Id { get; set; }
        [SqlNames("creation_date")]
        public DateTime CreationDate { get; set; }
        [SqlNames("last_edit_date")]
        public DateTime LastEditDate { get; set; }
        [SqlNames("name")]
        public string Name { get; set; }
        [SqlNames("surname")]
        public string SurName { get; set; }
        [SqlNames("middle_name")]
        public string MiddleName { get; set; }
        [SqlNames("license_numer")]
        public string LicenseNumer { get; set; }
        [SqlNames("photo_file")]
        public string PhotoFile { get; set; }
        [SqlNames("birth_date")]
        public DateTime BirthDate { get; set; }
        [SqlNames("phone1")]
        public string Phone1 { get; set; }
        [SqlNames("phone2")]
        public string Phone2 { get; set; }
        [SqlNames("license_scan_file")]
        public string LicenseScanFile { get; set; }
        [SqlNames("user_id")]
        public int UserId { get; set; }
        [SqlNames("deleted")]
        public int Deleted { get; set; }
        [SqlNames("id_user_del")]
        public int DeletedByUserId { get; set; }
        [SqlNames("card_tid")]
        public string CardTid { get; set; }
        [SqlNames("verification")]
        public long Verification { get; set; }
        [SqlNames("inn")]
        public string Inn { get; set; }
        [SqlNames("barcode")]
        public string Barcode { get; set; }

        /// <summary>
        /// Returns false for null and true for the same reference. Otherwise all nineteen fields
        /// must match: string.Equals treats two nulls as equal and compares ordinally, and
        /// DateTime.Equals compares ticks, so the three dates must agree to the tick.
        /// </summary>
        public bool Equals(DriverAccreditation other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Id == other.Id && CreationDate.Equals(other.CreationDate) && LastEditDate.Equals(other.LastEditDate) && string.Equals(Name, other.Name) && string.Equals(SurName, other.SurName) && string.Equals(MiddleName, other.MiddleName) && string.Equals(LicenseNumer, other.LicenseNumer) && string.Equals(PhotoFile, other.PhotoFile) && BirthDate.Equals(other.BirthDate) && string.Equals(Phone1, other.Phone1) && string.Equals(Phone2, other.Phone2) && string.Equals(LicenseScanFile, other.LicenseScanFile) && UserId == other.UserId && Deleted == other.Deleted && DeletedByUserId == other.DeletedByUserId && string.Equals(CardTid, other.CardTid) && Verification == other.Verification && string.Equals(Inn, other.Inn)  && string.Equals(Barcode, other.Barcode);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so through this overload a derived instance
            // never equals a base one.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((DriverAccreditation) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 steps wrap on overflow instead of throwing under
            // checked builds.
            unchecked
            {
                // long.GetHashCode XORs the value's low and high 32 bits to fit the int
                // accumulator; for example, Id 5 gives 5. Each later field is then folded in by
                // multiplying by 397 and XORing, with null strings counting as 0.
                var hashCode = Id.GetHashCode();
                hashCode = (hashCode * 397) ^ CreationDate.GetHashCode();
                hashCode = (hashCode * 397) ^ LastEditDate.GetHashCode();
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (SurName != null ? SurName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (MiddleName != null ? MiddleName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LicenseNumer != null ? LicenseNumer.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (PhotoFile != null ? PhotoFile.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ BirthDate.GetHashCode();
                hashCode = (hashCode * 397) ^ (Phone1 != null ? Phone1.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Phone2 != null ? Phone2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (LicenseScanFile != null ? LicenseScanFile.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ UserId;
                hashCode = (hashCode * 397) ^ Deleted;
                hashCode = (hashCode * 397) ^ DeletedByUserId;
                hashCode = (hashCode * 397) ^ (CardTid != null ? CardTid.GetHashCode() : 0);
                // Verification is a long, so it also goes through long.GetHashCode rather than
                // being XORed in directly like the int fields.
                hashCode = (hashCode * 397) ^ Verification.GetHashCode();
                hashCode = (hashCode * 397) ^ (Inn != null ? Inn.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Barcode != null ? Barcode.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
