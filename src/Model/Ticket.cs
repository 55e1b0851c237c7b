using System;

namespace BrabeTia.Model
{
    /// <summary>
    /// A support ticket with the bank's reply, as the ticket list binds it; States is true once
    /// the bank has answered.
    /// </summary>
    public class TicketHistory
    {
        public int ID { get; set; }
        public int? customerID { get; set; }
        public string Problem { get; set; }
        public string Notes { get; set; }
        public DateTime? CreateDateIssuance { get; set; }
        public bool States { get; set; }
        public string Msg { get; set; }
        public DateTime? createdDateHistory { get; set; }
    }

    public class TicketIssuance
    {
        public int ID { get; set; }
        public int? CustomerID { get; set; }
        public int? product { get; set; }
        public string Notes { get; set; }
        public string problemClass { get; set; }
        public DateTime? CreateDate { get; set; }
    }

    public class TicketIssuanceSelect
    {
        public int? CustomerID { get; set; }
        public int? product { get; set; }
        public string Notes { get; set; }
        public string problemClass { get; set; }
    }
}
