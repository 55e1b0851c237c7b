/*
 * Holds one record's fields as plain settable properties with no logic; every value-type field is
 * nullable, so an unset field stays null rather than reading as 0.
 */
using System;

namespace BrabeTia.Model
{
    public class TravelRe
    {

        public Int32? CardIssuanceID { get; set; }
        public Int32? CustomerID { get; set; }
        public Int32? BranchID { get; set; }

        public String reqcode { get; set; }

        public Int32? CardTypeID { get; set; }
        /// <summary>
        /// RequestDate is kept as text, whereas receiveDate below is a nullable DateTime, so the
        /// two cannot be compared without parsing.
        /// </summary>
        public String RequestDate { get; set; }
        public Decimal? amount { get; set; }
        public String CardName { get; set; }

        public String cardNo { get; set; }

        public String Replay { get; set; }

        public DateTime? receiveDate { get; set; }
        public String Name { get; set; }
        public String motherName { get; set; }
        public String DOb { get; set; }
        public String NID { get; set; }
        /// <summary>
        /// Int16? limits the count to -32768 through 32767.
        /// </summary>
        public Int16? familyCount { get; set; }
        public String socialStatus { get; set; }
        public String POB { get; set; }
        public String gender { get; set; }
        public String IDCardNumber { get; set; }
        public String regNum { get; set; }
        public String Phone { get; set; }
        public String AccountNum { get; set; }
        public String EnName { get; set; }
        public String PassportNum { get; set; }
        public String address { get; set; }

        public Int32? ReplaySatus { get; set; }
    }
}
