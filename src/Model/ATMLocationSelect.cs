/*
 * Plain data holder for one ATM location entry: nullable coordinates, a road description, an
 * integer flag and an online status held as text.
 */
namespace BrabeTia.Model
{
 /************************** 
    Model for all ALwayaMa3k ATMs Lists
     */

    public class ATMLocationSelect
    {
        public int ID { set; get; }
        public string LocationName { get; set; }
        public double? Lat { set; get; }
        public double? Long { set; get; }
        public string Road_Description { set; get; }
        public int? Flag { set; get; }
        public string IsOnline { set; get; }
    }
}
