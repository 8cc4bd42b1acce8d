/*
 * Maps a driver accreditation row: the class carries a table name and each property a column name
 * through SqlNames. The class gives value equality over all fourteen properties. The copy
 * constructor, Equals and GetHashCode cover the same fourteen fields, so a copy compares equal to
 * its source and has the same hash code. Equals(object) defers to the typed Equals after an exact
 * type check.
 */
using System;

namespace Manager.Model.SqlTables
{
    [SqlNames("accreditation_driver")]
    public class AccreditationDriver : IEquatable<AccreditationDriver>
    {
        public AccreditationDriver()
        {
        }

        /// <summary>
        /// Copies every property one by one. Strings are immutable, so later edits to either object
        /// leave the other unchanged. A null argument throws NullReferenceException on the first
        /// read.
        /// </summary>
        public AccreditationDriver(AccreditationDriver driver)
        {
            Id = driver.Id;
            Name = driver.Name;
            Surname = driver.Surname;
            MiddleName = driver.MiddleName;
            Confirm = driver.Confirm;
            Document = driver.Document;
            DocNumber = driver.DocNumber;
            Phone1 = driver.Phone1;
            Phone2 = driver.Phone2;
            CreateDate = driver.CreateDate;
            UpdateDate = driver.UpdateDate;
            IsDeleted = driver.IsDeleted;
            IsWait = driver.IsWait;
            AccrId = driver.AccrId;
        }
        
        [SqlNames("id")]
        public int Id { get; set; }
        [SqlNames("name")]
        public string Name { get; set; }
        [SqlNames("surname")]
        public string Surname { get; set; }
        [SqlNames("middle_name")]
        public string MiddleName { get; set; }
        [SqlNames("confirm")]
        public bool Confirm { get; set; }
        [SqlNames("identification_document")]
        public int Document { get; set; }
        [SqlNames("document_number")]
        public string DocNumber { get; set; }
        [SqlNames("phone1")]
        public string Phone1 { get; set; }
        [SqlNames("phone2")]
        public string Phone2 { get; set; }
        [SqlNames("created_at")]
        public DateTime CreateDate { get; set; }
        [SqlNames("updated_at")]
        public DateTime UpdateDate { get; set; }
        [SqlNames("status")]
        public bool IsDeleted { get; set; }
        [SqlNames("wait")]
        public bool IsWait { get; set; }
        [SqlNames("accreditation_id")]
        public int AccrId { get; set; }

        /// <summary>
        /// Null gives false and the same reference gives true. Otherwise all fourteen fields must
        /// match: static string.Equals treats two nulls as equal and compares ordinally, and
        /// DateTime.Equals compares ticks.
        /// </summary>
        public bool Equals(AccreditationDriver other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Id == other.Id && string.Equals(Name, other.Name) && string.Equals(Surname, other.Surname) && string.Equals(MiddleName, other.MiddleName) && Confirm == other.Confirm && Document == other.Document && string.Equals(DocNumber, other.DocNumber) && string.Equals(Phone1, other.Phone1) && string.Equals(Phone2, other.Phone2) && CreateDate.Equals(other.CreateDate) && UpdateDate.Equals(other.UpdateDate) && IsDeleted == other.IsDeleted && IsWait == other.IsWait && AccrId == other.AccrId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so through this overload an instance of a
            // derived class never equals a base instance, even when every field matches.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AccreditationDriver) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-by-397 steps wrap on overflow instead of throwing when
            // overflow checking is on.
            unchecked
            {
                // Seeds with Id, then for each field multiplies by 397 and XORs in that field's
                // hash, with null strings counting as 0. For example, Id 1 and a null Name give 1
                // * 397 ^ 0 = 397 before Surname is folded in.
                var hashCode = Id;
                hashCode = (hashCode * 397) ^ (Name != null ? Name.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Surname != null ? Surname.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (MiddleName != null ? MiddleName.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Confirm.GetHashCode();
                hashCode = (hashCode * 397) ^ Document;
                hashCode = (hashCode * 397) ^ (DocNumber != null ? DocNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Phone1 != null ? Phone1.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (Phone2 != null ? Phone2.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ CreateDate.GetHashCode();
                hashCode = (hashCode * 397) ^ UpdateDate.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDeleted.GetHashCode();
                hashCode = (hashCode * 397) ^ IsWait.GetHashCode();
                hashCode = (hashCode * 397) ^ AccrId;
                return hashCode;
            }
        }
    }
}
