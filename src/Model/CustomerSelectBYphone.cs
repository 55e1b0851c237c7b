/*
 * Carries five string fields and one integer ID; the strings stay null and ID stays 0 until they
 * are assigned.
 */
using System;

namespace BrabeTia.Model
{
    public class CustomerSelectBYphone
    {
        public String name { get; set; }
        public String email { get; set; }
        public Int32 ID { get; set; }
        public String NID { get; set; }
        public String Phone { get; set; }
        public String AccountNum { get; set; }
    }
}
