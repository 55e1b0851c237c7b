/*
 * Holds one user's fields as settable properties with no logic; only ID is a non-nullable number,
 * so it reads 0 when unset, while the other numeric and date fields read null.
 */
using System;

namespace BrabeTia.Model
{
    public class UserClass
    {
        public Int32 ID { get; set; }
        public Int32? UpdateStatus { get; set; }

        public String Name { get; set; }
        public String EMAIL { get; set; }
        public String NID { get; set; }
        public String Phone { get; set; }
        public String AccountNum { get; set; }
        public String EnName { get; set; }
        public String PassportNum { get; set; }


        /// <summary>
        /// Both a text branch and a numeric BranchID are stored, and nothing here keeps the two
        /// consistent.
        /// </summary>
        public String branch { get; set; }
        public Int32? BranchID { get; set; }
        public Int32? Flag { get; set; }
        public Int32? verfied { get; set; }
        public DateTime? lastLogin { get; set; }
        public Int16? familyCount { get; set; }
        public String POB { get; set; }
        public String gender { get; set; }
        public String regNum { get; set; }

        public String IDCardNumber { get; set; }
        public String socialStatus { get; set; }
        /// <summary>
        /// DOb is plain text, unlike the DateTime? lastLogin.
        /// </summary>
        public String DOb { get; set; }
        public String motherName { get; set; }

        public String address { get; set; }

        public String username { get; set; }

        public String password { get; set; }


    }
}
