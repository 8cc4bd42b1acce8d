/*
 * Maps a truck accreditation row with twenty SqlNames-tagged properties and gives it value
 * semantics. The copy constructor copies all twenty and Equals compares all twenty, so a copy
 * equals its source. GetHashCode mixes nineteen of them and leaves out AccrId. Equals(object)
 * checks the exact runtime type before deferring to the typed Equals. When adding a property, put
 * it in Equals whenever it goes into the hash: a hashed field missing from Equals would let equal
 * trucks hash differently.
 */
using System;

namespace Manager.Model.SqlTables
{
    [SqlNames("accreditation_truck")]
    public class AccreditationTruck : IEquatable<AccreditationTruck>
    {
        public AccreditationTruck()
        {
        }

        /// <summary>
        /// Copies all twenty properties. Strings are immutable, so later edits to either object
        /// leave the other unchanged. A null argument throws NullReferenceException on the first
        /// read.
        /// </summary>
        public AccreditationTruck(AccreditationTruck truck)
        {
            Id = truck.Id;
            Plate = truck.Plate;
            Confirm = truck.Confirm;
            Brand = truck.Brand;
            Tonnage = truck.Tonnage;
            City = truck.City;
            Track = truck.Track;
            Laden = truck.Laden;
            Empty = truck.Empty;
            TrailerType = truck.TrailerType;
            Certificate = truck.Certificate;
            DeviceId = truck.DeviceId;
            Glonass= truck.Glonass;
            Document = truck.Document;
            DocNumber = truck.DocNumber;
            CreateDate = truck.CreateDate;
            UpdateDate = truck.UpdateDate;
            IsDeleted = truck.IsDeleted;
            IsWait = truck.IsWait;
            AccrId = truck.AccrId;
        }
        
        [SqlNames("id")]
        public int Id { get; set; }
        [SqlNames("plate")]
        public string Plate { get; set; }
        [SqlNames("confirm")]
        public bool Confirm { get; set; }
        [SqlNames("brand")]
        public string Brand { get; set; }
        [SqlNames("tonnage")]
        public int Tonnage { get; set; }
        [SqlNames("city")]
        public int City { get; set; }
        [SqlNames("track")]
        public int Track { get; set; }
        [SqlNames("laden")]
        public int Laden { get; set; }
        [SqlNames("empty")]
        public int Empty { get; set; }
        [SqlNames("trailer_type")]
        public int TrailerType { get; set; }
        [SqlNames("vehicle_certificate")]
        public string Certificate { get; set; }
        [SqlNames("device_id")]
        public int DeviceId { get; set; }
        [SqlNames("glonass")]
        public bool Glonass { get; set; }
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
        [SqlNames("accreditation_id")]
        public int AccrId { get; set; }

        /// <summary>
        /// Returns false for null and true for the same reference. Otherwise every property, AccrId
        /// included, must match: string.Equals treats two nulls as equal and compares ordinally,
        /// and DateTime.Equals compares ticks.
        /// </summary>
        public bool Equals(AccreditationTruck other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Id == other.Id && string.Equals(Plate, other.Plate) && Confirm == other.Confirm && string.Equals(Brand, other.Brand) && Tonnage == other.Tonnage && City == other.City && Track == other.Track && Laden == other.Laden && Empty == other.Empty && TrailerType == other.TrailerType && string.Equals(Certificate, other.Certificate) && DeviceId == other.DeviceId && Glonass == other.Glonass && Document == other.Document && string.Equals(DocNumber, other.DocNumber) && CreateDate.Equals(other.CreateDate) && UpdateDate.Equals(other.UpdateDate) && IsDeleted == other.IsDeleted && IsWait == other.IsWait && AccrId == other.AccrId;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so through this overload a derived instance
            // never equals a base one.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AccreditationTruck) obj);
        }

        public override int GetHashCode()
        {
            // unchecked makes the multiply-by-397 steps wrap on overflow instead of throwing when
            // the build checks overflow.
            unchecked
            {
                // Seeds with Id, then for each field multiplies by 397 and XORs in its hash. Null
                // strings count as 0, and bools go through bool.GetHashCode (1 or 0). For example,
                // Id 2 with a null Plate gives 794, and Confirm true then gives 794 * 397 ^ 1 =
                // 315219.
                var hashCode = Id;
                hashCode = (hashCode * 397) ^ (Plate != null ? Plate.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Confirm.GetHashCode();
                hashCode = (hashCode * 397) ^ (Brand != null ? Brand.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ Tonnage;
                hashCode = (hashCode * 397) ^ City;
                hashCode = (hashCode * 397) ^ Track;
                hashCode = (hashCode * 397) ^ Laden;
                hashCode = (hashCode * 397) ^ Empty;
                hashCode = (hashCode * 397) ^ TrailerType;
                hashCode = (hashCode * 397) ^ (Certificate != null ? Certificate.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ DeviceId;
                hashCode = (hashCode * 397) ^ Glonass.GetHashCode();
                hashCode = (hashCode * 397) ^ Document;
                hashCode = (hashCode * 397) ^ (DocNumber != null ? DocNumber.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ CreateDate.GetHashCode();
                hashCode = (hashCode * 397) ^ UpdateDate.GetHashCode();
                hashCode = (hashCode * 397) ^ IsDeleted.GetHashCode();
                hashCode = (hashCode * 397) ^ IsWait.GetHashCode();
                // AccrId is never folded in, so trucks that differ only in AccrId share a hash.
                // Equal trucks still hash alike, because the hash uses a subset of what Equals
                // compares.
                return hashCode;
            }
        }
    }
}
