using MeltaNor.Printing;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace MeltaNor.Tests
{
    public class PrintTests
    {
        /// <summary>
        /// The text of the PDF that the CUPS-PDF queue "pdf" (stubs/start-printer.sh) makes of the
        /// next job that print sends.
        /// </summary>
        internal static string PrintedText(Action print)
        {
            string folder = Environment.GetEnvironmentVariable("PDF_OUT") ?? "/var/spool/cups-pdf/out";
            // Snapshot the PDFs already there, so that only a file this job adds counts and
            // leftovers from earlier runs are ignored.
            var before = Directory.GetFiles(folder, "*.pdf");
            print();
            // 300 polls at 100 ms or more each, so the wait lasts about 30 s or longer before it
            // times out.
            for (int i = 0; i < 300; i++)
            {
                var added = Directory.GetFiles(folder, "*.pdf").Except(before).ToArray();
                // A new file alone is not enough. lpstat -o must also list no jobs, so the queue
                // has drained before the file is read.
                if (added.Length > 0 && Run("lpstat", "-o") == "")
                {
                    Thread.Sleep(200);
                    // -layout keeps the invoice columns in line, and "-" sends the text to stdout,
                    // where Run captures it.
                    return Run("pdftotext", "-layout \"" + added[0] + "\" -");
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("no PDF arrived in " + folder);
        }

        private static string Run(string file, string args)
        {
            // Redirecting stdout needs UseShellExecute off.
            var p = Process.Start(new ProcessStartInfo(file, args) { RedirectStandardOutput = true, UseShellExecute = false });
            // Read all output before WaitForExit, so a child that fills the pipe cannot stall
            // while waiting for a reader.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            // Trimmed, so an idle lpstat gives exactly "".
            return output.Trim();
        }

        [Fact]
        public void A_saved_sale_prints_as_an_invoice()
        {
            TestDb.Fresh("RETAIL");
            DBSetup_Product();
            Common.Common.BusinessName = "CORNER STORE";
            Common.Common.LoggedPrinter1 = "pdf";
            int tid = DataTests.SaveSale();

            string text = PrintedText(() => PrintData.PrintInvoice(tid));

            Assert.Contains("CORNER STORE", text);
            Assert.Contains("101 WOOD TABLE", text);
            Assert.Contains("27.00", text);
            Assert.Contains("no salt", text);
        }

        [Fact]
        public void A_delivery_sale_keeps_the_customer_s_delivery_details()
        {
            TestDb.Fresh("FNB");
            Common.DBSetup.ExecuteNonQuery("insert into TblAccounts (Code,Name,Address,Contact,AType) values ('C9','SARA','VILLA 7','0501234567','CUSTOMER')");
            int tid = DataTests.SaveSale();
            Common.DBSetup.ExecuteNonQuery("update TblTransactions set HoldStatus = 'DELIVERY', AccountID = (select max(id) from TblAccounts) where tid = " + tid);

            PTransaction sale = PrintData.GetPrinterJob(tid).transaction;

            Assert.Equal("DELIVERY C. SARA  ", sale.HoldMode);
            Assert.Equal("0501234567|VILLA 7|SARA", sale.DeliveryInfo);
        }

        [Fact]
        public void A_printer_that_does_not_exist_is_logged_not_thrown()
        {
            TestDb.Fresh("RETAIL");
            Common.Common.LoggedPrinter1 = "no such printer";
            int tid = DataTests.SaveSale();
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt");
            // The log's length before printing. Only text appended after it is checked, and 0 is
            // used when the log does not exist yet.
            long size = File.Exists(log) ? new FileInfo(log).Length : 0;
            PrintData.PrintInvoice(tid);
            // This works only while the log is appended to and never rewritten.
            Assert.Contains("no such printer", File.ReadAllText(log).Substring((int)size));
        }

        private static void DBSetup_Product()
        {
            Common.DBSetup.ExecuteNonQuery("insert into TblProducts (Code,Name,Price,Vat) values ('101','WOOD TABLE',10,5)");
        }
    }
}
