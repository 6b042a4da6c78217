/*
 * Plain data holders that keep every value as a string: BillView and ListItem each describe one
 * row, and Root wraps a Payment that holds four separate string lists. Nothing here ties the lists
 * to each other or to ListItem.
 */
using System.Collections.Generic;

namespace DalviTro.Views
{
    public class BillView
    {
        public string billMonth { get; set; }
        public string billDate { get; set; }
        public string billUnit { get; set; }
        public string billAmount { get; set; }
        public string billAvgConsumption { get; set; }
    }

    public class ListItem
    {
        public string payReceipt { get; set; }
        public string payDate { get; set; }
        public string payMode { get; set; }
        public string payAmount { get; set; }
        public string payMonth { get; set; }
    }

    public class Root
    {
        public Payment payment { get; set; }
    }

    public class Payment
    {
        public List<string> receiptno { get; set; }
        public List<string> paiddate { get; set; }
        public List<string> paymode { get; set; }
        public List<string> paidamount { get; set; }
    }
}
