/*
 * Plain data holder describing one power outage record: location names, a fault reason, start and
 * end moments, restore estimate and status. Every value is kept as a string, so no parsing or
 * validation happens here.
 */
using Xamarin.Forms;

namespace DalviTro.Views
{
    public class Class_PowerOutage 
    {
        public string subdiv_name { get; set; }
        public string feeder_name { get; set; }
        public string village_names { get; set; }
        public string fault_reason_code { get; set; }
        public string fault_reason_eng { get; set; }
        public string fault_reason_guj { get; set; }
        /// <summary>
        /// Dates and times are split into separate unparsed strings, so any comparison or sorting
        /// needs them combined and parsed first.
        /// </summary>
        public string fault_start_date { get; set; }
        public string fault_start_time { get; set; }
        public string fault_end_date { get; set; }
        public string fault_end_time { get; set; }
        public string ss_name { get; set; }
        public string estimated_restore_time { get; set; }
        public string fault_status { get; set; }
    }
}
