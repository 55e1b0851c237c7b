/*
 * Holds one card-issuance request as a plain property bag with no behavior. It combines the card
 * and request fields, the applicant's identity and contact details, and the authority's reply with
 * its date and status.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;


namespace BrabeTia.Model
{
    public class TravelL
    {
        public Int32? CardIssuanceID { get; set; }
        public Int32? CustomerID { get; set; }
        public string reqcode { get; set; }
        public Int32? CardTypeID { get; set; }
        /// <summary>
        /// Kept as a string, unlike receiveDate, which is a DateTime?. The request date is
        /// therefore stored as received and is never parsed into a date.
        /// </summary>
        public string RequestDate { get; set; }
        public decimal? amount { get; set; }
        public string CardName { get; set; }
        public string cardNo { get; set; }
        //استجابة الهيئة
        public string Replay { get; set; }
        public DateTime? receiveDate { get; set; }
        public string Name { get; set; }
        public string motherName { get; set; }

        public string DOb { get; set; }
        public string NID { get; set; }
   
        public Int16? familyCount { get; set; }
        //الحالة الاجتماعية
        public String socialStatus { get; set; }
     
        public string POB { get; set; }
        //نوع المرسل
        public string gender { get; set; }
        public string IDCardNumber { get; set; }
        public string regNum { get; set; }
      
        public string Phone { get; set; }
      
        public string AccountNum { get; set; }

        public string EnName { get; set; }

        public string PassportNum { get; set; }
     
        public string address { get; set; }

        /// <summary>
        /// A nullable numeric status, held apart from the reply text in Replay.
        /// </summary>
        public int? ReplaySatus { get; set; }


    }
    
}
