// Stand-in for the electricity company's portal data and its PortalAppAPI / genratePDF answers (not reachable from here): in-memory data from a JSON seed.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Portal
{
    public class Consumer { public string con_no, consumer_name, bpNo, address1, address2, city, taluka, mgcid, so_code, hp_kv; public int cycle; public decimal sd; }
    public class Office { public string so_code, subdiv_name, circle_name, division_name, subdiv_address, subdiv_contactno, subdiv_emailid; }
    public class User { public string mobile, password, consumerNo, emailid; }
    public class Link { public string parent, cno, cname; }
    public class Bill { public string cno; public DateTime billDate, dueDate; public decimal amount; public int units, present, past; }
    public class Payment { public string cno, receiptno, paymode; public DateTime paiddate; public decimal paidamount; }
    public class Outage { public string subdiv_name, feeder_name, village_names, fault_reason_code, fault_reason_eng, fault_reason_guj, fault_start_date, fault_start_time, fault_end_date, fault_end_time, ss_name, estimated_restore_time, fault_status; }
    public class Complaint { public string cno, complaintNo, complaintDate, complaintCategory, complaintSubCategory, complaintDesc, complaintRemark, complaintLastUpdate, complaintStatus, complaintPhoto = "", complaintPhotoStatus = "Not Uploaded", image = ""; }

    public class PortalData
    {
        public List<Consumer> consumers;
        public List<Office> offices;
        public List<User> users;
        public List<Link> links;
        public List<Bill> bills;
        public List<Payment> payments;
        public List<Outage> outages;
        public List<Complaint> complaints;
        public Dictionary<string, string> categories;
        public List<string> banners;
        public readonly ConcurrentQueue<string> Outbox = new ConcurrentQueue<string>();

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly Dictionary<string, string> Modes = new Dictionary<string, string>
        {
            ["B"] = "BANK", ["C"] = "CASH", ["D"] = "DEMAND DRAFT", ["E"] = "ECS", ["I"] = "INSTA PAY",
            ["L"] = "REGISTER AND PAY", ["M"] = "CREDIT/DEBIT CARD", ["N"] = "NET BANKING", ["O"] = "MOBILE", ["R"] = "RTGS"
        };

        public static PortalData Load(string path) => JsonConvert.DeserializeObject<PortalData>(File.ReadAllText(path));

        static string J(object o) => JsonConvert.SerializeObject(o);
        static string D(DateTime d) => d.ToString("dd-MM-yyyy", Inv);
        static string Iso(DateTime d) => d.ToString("yyyy-MM-dd", Inv);
        static string M(decimal m) => m.ToString("0.00", Inv);
        Consumer Cons(string no) => consumers.FirstOrDefault(c => c.con_no == no);
        Office Off(Consumer c) => offices.First(o => o.so_code == c.so_code);
        List<Bill> Bills(string cno) => bills.Where(b => b.cno == cno).OrderBy(b => b.billDate).ToList();
        static DateTime Start(Consumer c, List<Bill> bs, int i) => i > 0 ? bs[i - 1].billDate : bs[i].billDate.AddMonths(c.cycle == 5 ? -1 : -2);

        public string Api(string tag, Func<string, string> f, string self)
        {
            lock (this)
            {
                string cno = f("cno");
                var c = Cons(cno);
                var user = users.FirstOrDefault(u => u.consumerNo == cno);
                var bs = Bills(cno);
                switch (tag)
                {
                    case "login":
                        var found = users.FirstOrDefault(u => u.mobile == f("mobile") && u.password == f("password"));
                        return found == null ? "User not found" : J(found);
                    case "getBanners":
                        return J(banners.Select(b => new { bannerURL = self + "/EBill/PortalAppAPI/Banners/" + b }));
                    case "getConsGroup":
                        return J(links.Where(l => l.parent == cno).OrderBy(l => l.cno != cno).Select(l => new { consumerNo = l.cno, consumerName = Cons(l.cno).consumer_name, ConsumerType = l.cno == cno ? "Parent" : "Child", l.cname }));
                    case "getProfile":
                        if (user == null)
                            return "User not found";
                        string address = c.address1 + ", " + c.address2;
                        return J(new { message = "User Found", success = "1", consumerNo = cno, consuerName = c.consumer_name, c.bpNo, consAddress = address, name = c.consumer_name, cno, address, user.emailid, user.mobile, c.address1, c.address2 });
                    case "AddConsumerToGroup":
                        if (c == null)
                            return "Invalid Consumer No..!";
                        if (!links.Any(l => l.parent == f("cno_parent") && l.cno == cno))
                            links.Add(new Link { parent = f("cno_parent"), cno = cno, cname = f("cno_name") });
                        return "Consumer added successfully";
                    case "DeleteConsumerToGroup":
                        return links.RemoveAll(l => l.parent == f("cno_parent") && l.cno == cno) > 0 ? "Consumer Unlink Successfully" : "Consumer Not In Group";
                    case "getlatestBillingMultiple":
                        return J(cno.Split(',').Select(n => n.Trim(' ', '\'')).Where(n => Bills(n).Count > 0).Select(n =>
                        {
                            var k = Cons(n);
                            var b = Bills(n).Last();
                            return new { name = k.consumer_name, cons_no = n, bill_date = D(b.billDate), due_date = D(b.dueDate), total_amt_due = M(b.amount), k.hp_kv, sd = M(k.sd), reading_diff_active = b.units.ToString() };
                        }));
                    case "getLatestBillingDetails":
                        if (bs.Count == 0)
                            return "Details Not Found";
                        var last = bs.Last();
                        return J(new { BillAmount = M(last.amount), billperiod = D(Start(c, bs, bs.Count - 1)) + " to " + D(last.billDate), ConsumerNo = cno, ConsumerName = c.consumer_name, HP = c.hp_kv, SD = M(c.sd), BillDate = D(last.billDate), DueDate = D(last.dueDate), PresentReading = last.present.ToString(), PastReading = last.past.ToString(), ReadingDifference = last.units.ToString() });
                    case "getPaymentHistory":
                        var pay = payments.Where(p => p.cno == cno).OrderBy(p => p.paiddate).LastOrDefault();
                        return pay == null ? "Details Not Found" : J(new { name = c.consumer_name, date = D(pay.paiddate), amount = M(pay.paidamount), mode = Modes[pay.paymode] });
                    case "getConsumptionChart":
                        return J(bs.TakeLast(6).Select(b => new { Label = b.billDate.ToString("MMM-yy", Inv), Value = (float)b.units }));
                    case "checkConsumerRegistraion":
                        return c == null ? "Invalid Consumer No..!" : user != null ? "Consumer No Already Exists..!" : J(new { c.consumer_name, c.address1, c.address2 });
                    case "checkConsumerGroup":
                        return c == null ? "Invalid Consumer No..!" : user != null || links.Any(l => l.cno == cno) ? "Consumer No Already Registered..!" : J(new { c.consumer_name, c.address1, c.address2 });
                    case "checkMobile":
                        return users.Any(u => u.mobile == f("mobile")) ? "Mobile No Already Register..!" : "Mobile No Available";
                    case "NewRegistraion":
                        if (c == null)
                            return "Invalid Consumer No..!";
                        if (user != null)
                            return "Consumer No Already Exists..!";
                        users.Add(new User { mobile = f("mobileno"), password = f("password"), consumerNo = cno, emailid = f("emailid") });
                        return "User Registered";
                    case "UpdatePassword":
                    case "UpdateMobile":
                    case "UpdateEmail":
                        if (user == null)
                            return "User not found";
                        if (tag == "UpdatePassword")
                        {
                            user.password = f("password");
                            return "Password Updated Successfully";
                        }
                        if (tag == "UpdateMobile")
                        {
                            user.mobile = f("mobile");
                            return "Mobile No Updated Successfully";
                        }
                        user.emailid = f("email");
                        return "Email Id Updated Successfully";
                    case "getBillingHistorySummary":
                        return J(bs.Select((b, i) => new { billMonth = b.billDate.ToString("MMMM-yyyy", Inv), billDate = Iso(b.billDate), billUnit = b.units.ToString(), billAmount = M(b.amount), billAvgConsumption = Math.Round(b.units / (b.billDate - Start(c, bs, i)).TotalDays, 2).ToString(Inv) }).Reverse());
                    case "getPaymentHistorySummary":
                        var ps = payments.Where(p => p.cno == cno).OrderByDescending(p => p.paiddate).ToList();
                        return J(new { payment = new { receiptno = ps.Select(p => p.receiptno), paiddate = ps.Select(p => Iso(p.paiddate)), paymode = ps.Select(p => p.paymode), paidamount = ps.Select(p => M(p.paidamount)) } });
                    case "getConsumerDetails":
                        if (c == null)
                            return "Invalid Consumer No..!";
                        var o = Off(c);
                        return J(new { c.consumer_name, c.address1, c.address2, c.city, c.taluka, c.mgcid, o.circle_name, o.division_name, subdivision_name = o.subdiv_name, c.con_no, o.subdiv_name, c.so_code });
                    case "LaunchComplaint":
                        string state = f("state");
                        if (Cons(state) == null)
                            return "Error Please Try Again Later";
                        if (complaints.Any(x => x.cno == state && (x.complaintStatus == "Open" || x.complaintStatus == "In Process")))
                            return "Complaint already inprocess or open. Please wait for close.";
                        string no = (complaints.Select(x => int.Parse(x.complaintNo)).DefaultIfEmpty(1000).Max() + 1).ToString();
                        complaints.Add(new Complaint { cno = state, complaintNo = no, complaintDate = f("regDate"), complaintCategory = categories.GetValueOrDefault(f("category"), f("category")), complaintSubCategory = f("subcategory"), complaintDesc = f("complaintDetails"), complaintRemark = "Registered", complaintLastUpdate = f("lastUpdationDate"), complaintStatus = "Open" });
                        return "Complaint registered successfully. Complaint No : " + no;
                    case "getComplaintList":
                        return J(complaints.Where(x => x.cno == cno).Reverse());
                    case "getPowerOutage":
                        var list = c == null ? new List<Outage>() : outages.Where(x => x.subdiv_name == Off(c).subdiv_name).ToList();
                        return list.Count == 0 ? "Details Not Found" : J(list);
                    case "getMeterReadingSch":
                        return bs.Count == 0 ? "Details Not Found" : J(new { billdate = Iso(bs.Last().billDate), cycle = c.cycle.ToString() });
                    case "getOfficeLocation":
                        return c == null ? "Invalid Consumer No..!" : J(Off(c));
                }
                return "Invalid Tag";
            }
        }

        public string Generate(string tag, Func<string, string> q, Action<string, byte[]> store)
        {
            lock (this)
            {
                switch (tag)
                {
                    case "OTPAppValidationMobile":
                    case "OTPAppValidationEmail":
                    case "OTPAppValidation":
                        if (tag != "OTPAppValidationEmail")
                            Send("SMS to " + q("mobile"), q("otp"));
                        if (tag != "OTPAppValidationMobile")
                            Send("E-mail to " + q("emailid"), q("otp"));
                        return "Message Sent";
                    case "getpdf":
                    case "getpdfHitory":
                        string cno = q("cno");
                        var c = Cons(cno);
                        var bs = Bills(cno);
                        int i = tag == "getpdf" ? bs.Count - 1 : bs.FindIndex(x => Iso(x.billDate) == q("billdate"));
                        if (i < 0)
                            return "Details Not Found";
                        var b = bs[i];
                        store("ConsumreEBILLS/" + cno + (tag == "getpdf" ? "" : "_" + q("billdate")) + ".pdf", Pdf("Electricity Bill", new[]
                        {
                            "Consumer No : " + cno, "Name : " + c.consumer_name, "Address : " + c.address1 + ", " + c.address2, "Sub Division : " + Off(c).subdiv_name,
                            "Bill Date : " + D(b.billDate), "Due Date : " + D(b.dueDate), "Bill Period : " + D(Start(c, bs, i)) + " to " + D(b.billDate),
                            "Present Reading : " + b.present, "Past Reading : " + b.past, "Units Consumed : " + b.units, "Load : " + c.hp_kv,
                            "Security Deposit : Rs. " + M(c.sd), "Amount Payable : Rs. " + M(b.amount)
                        }));
                        return "PDF Generated";
                    case "getreceipt":
                        store("ConsumerPaymentRec/" + q("consumerNO") + "_" + q("payDate") + ".pdf", Pdf("Payment Receipt", new[]
                        {
                            "Consumer No : " + q("consumerNO"), "Name : " + q("consumerName"), "Address : " + q("address"), "Receipt No : " + q("payReceipt"),
                            "Payment Date : " + q("payDate"), "Payment Mode : " + q("payMode"), "Amount Paid : " + q("payAmount")
                        }));
                        return "PDF Generated";
                }
                return "Invalid Tag";
            }
        }

        /// <summary>
        /// No SMS or e-mail leaves this process: each message is printed to the console and queued
        /// in Outbox, where other code can read it.
        /// </summary>
        void Send(string to, string otp)
        {
            string message = to + ": Your OTP is " + otp;
            Console.WriteLine(message);
            Outbox.Enqueue(message);
        }

        public string QuickPay(string cno, string email, string mobile)
        {
            lock (this)
            {
                var c = Cons(cno);
                var bs = Bills(cno);
                string body = c == null || bs.Count == 0 ? "<p>Invalid Consumer No..!</p>" : "<table>" + Row("Consumer No", cno) + Row("Name", c.consumer_name)
                    + Row("Amount Due", "Rs. " + M(bs.Last().amount)) + Row("Due Date", D(bs.Last().dueDate)) + Row("E-mail", email) + Row("Mobile", mobile)
                    + "</table><p>Payment status: UNPAID. This page stands in for the payment gateway: no payment is taken here.</p>";
                return "<html><head><title>Quick Pay</title></head><body><h2>Quick Pay</h2>" + body + "</body></html>";
            }
        }

        static string Row(string k, string v) => "<tr><td>" + k + "</td><td>" + WebUtility.HtmlEncode(v) + "</td></tr>";

        static string Esc(string s) => new string(s.Replace("₹", "Rs.").Select(ch => ch > 255 ? '?' : ch).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");

        public static byte[] Pdf(string title, IEnumerable<string> lines)
        {
            string text = "BT /F1 16 Tf 50 790 Td (" + Esc(title) + ") Tj /F1 11 Tf 0 -30 Td 16 TL" + string.Concat(lines.Select(l => " (" + Esc(l) + ") Tj T*")) + " ET";
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream"
            };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int off in offsets)
                pdf.Append(off.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.Latin1.GetBytes(pdf.ToString());
        }
    }
}
