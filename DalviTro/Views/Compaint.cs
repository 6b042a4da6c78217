/*
 * Holds one complaint record as settable string properties, with no logic or validation of its
 * own.
 */
using System;

namespace DalviTro.Views
{
    public class Compaint
    {
        public String image { get; set; }
        public String complaintNo { get; set; }
           

        /// <summary>
        /// Dates are plain strings, so parsing or ordering is left to the code that reads them, and
        /// any property left unset stays null.
        /// </summary>
        public String complaintDate { get; set; }

        public String complaintCategory { get; set; }

        public String complaintSubCategory { get; set; }

        public String complaintDesc { get; set; }

        public String complaintRemark { get; set; }

        public String complaintLastUpdate { get; set; }

        public String complaintStatus { get; set; }

        public String complaintPhoto { get; set; }
        public String complaintPhotoStatus { get; set; }
    }
}
