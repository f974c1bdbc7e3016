/*
 * print first builds the whole printout as a list of rows. It chooses the layout by
 * SelectedPrintType, and any value other than "K" or "CL" falls through to the invoice. It then
 * hands the list to a PrintDocument whose PrintPage handler draws the rows, starting from nextRow.
 * The rows list and nextRow are the only state the layout and the page handler share. Print errors
 * are written to the error log and not rethrown, so the caller does not see them.
 */
using MeltaNor.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

namespace MeltaNor.Printing
{
    /// <summary>
    /// Lays out one PrinterJob by its SelectedPrintType, "I" an invoice, "K" a kitchen ticket or
    /// "CL" a closing report, and prints it with PrintDocument to SelectedPrinter.
    /// </summary>
    public class PrintOut
    {
        /// <summary>
        /// One printed line: Left starts at the left margin, Right is right-aligned to the column
        /// edge on the same line, and Bold picks the bold font for both.
        /// </summary>
        private class Row
        {
            public string Left;
            public string Right;
            public bool Bold;
        }

        private readonly PrinterJob job;
        private readonly List<Row> rows = new List<Row>();
        /// <summary>
        /// Index of the next row to draw. It survives between PrintPage calls, so each new page
        /// resumes where the last one stopped.
        /// </summary>
        private int nextRow;

        public PrintOut(PrinterJob printJob)
        {
            job = printJob;
        }

        public void print()
        {
            // Resetting both fields lets print be called again on the same object without
            // duplicating rows or starting past the end of the list.
            rows.Clear();
            nextRow = 0;
            if (job.SelectedPrintType == "K")
                LayoutKitchenTicket();
            else if (job.SelectedPrintType == "CL")
                LayoutClosingReport();
            else
                LayoutInvoice();

            try
            {
                using (PrintDocument document = new PrintDocument())
                {
                    // With a null or empty name the document keeps the system's default printer.
                    if (!string.IsNullOrEmpty(job.SelectedPrinter))
                        document.PrinterSettings.PrinterName = job.SelectedPrinter;
                    // StandardPrintController sends the job without the progress dialog that
                    // PrintDocument shows by default.
                    document.PrintController = new StandardPrintController();
                    document.PrintPage += PrintPage;
                    document.Print();
                }
            }
            catch (Exception ex)
            {
                Common.Common.WriteToErrorLog("Printer " + job.SelectedPrinter + ": " + ex.Message, ex.StackTrace);
            }
        }

        private void Add(string left, string right = "", bool bold = false)
        {
            // Nulls become empty strings so PrintPage's Right != "" test and DrawString never
            // receive null.
            rows.Add(new Row { Left = left ?? "", Right = right ?? "", Bold = bold });
        }

        private void Line()
        {
            Add(new string('-', 40));
        }

        private void LayoutHeader(string title)
        {
            Add(job.business.C_Name, "", true);
            // For example, "Main road;Phone 123" gives two rows. Empty pieces from an empty
            // HeaderDetail or a trailing ';' are skipped.
            foreach (string part in (job.business.HeaderDetail ?? "").Split(';'))
            {
                if (part != "")
                    Add(part);
            }
            if (!string.IsNullOrEmpty(job.business.C_TRN))
                Add("TRN: " + job.business.C_TRN);
            Add(title, "", true);
            Line();
        }

        private void LayoutInvoice()
        {
            PTransaction t = job.transaction;
            LayoutHeader("TAX INVOICE");
            Add("Invoice: " + t.T_Code, "Srl: " + t.Srl);
            Add("Date: " + t.T_CreatedDate);
            Add(t.HoldMode, t.PaymentType);
            Add("User: " + t.U_Name);
            // The customer TRN and phone are printed only inside this block, so without a name
            // neither appears.
            if (t.T_Customer_Name != "")
            {
                Add("Customer: " + t.T_Customer_Name);
                if (t.T_Customer_Trn != "")
                    Add("TRN: " + t.T_Customer_Trn);
                if (t.T_Customer_Phone != "")
                    Add("Phone: " + t.T_Customer_Phone);
            }
            Line();
            foreach (TransactionDetails td in job.PrintDetails)
            {
                Add(td.Sno + ". " + td.ProductCode + " " + td.ProductName);
                // With TD_Qty "2", UnitPrice "5.00" and TD_Price "10.00", the row reads "   2 x
                // 5.00" on the left and "10.00" on the right.
                Add("   " + td.TD_Qty + " x " + td.UnitPrice, td.TD_Price);
                AddExtras(td);
            }
            Line();
            Add("Total before VAT", job.footer.TotalBfrVat);
            Add("Discount", job.footer.TotalDiscount);
            Add("VAT", job.footer.TotalVat);
            Add("TOTAL", job.footer.TotalInvoice, true);
            Add("Quantity", job.footer.TotalQty);
            if (!string.IsNullOrEmpty(job.business.FooterDetail))
                Add(job.business.FooterDetail);
            Add("Printed " + t.PrintDate);
        }

        private void LayoutKitchenTicket()
        {
            PTransaction t = job.transaction;
            Add("KITCHEN ORDER " + job.KNO, "", true);
            Add(t.HoldMode);
            Add("Invoice: " + t.T_Code, "Srl: " + t.Srl);
            Add("Date: " + t.PrintDate);
            Line();
            // The kitchen ticket reads PrintDetailsKOT rather than PrintDetails and prints no
            // prices or totals.
            foreach (TransactionDetails td in job.PrintDetailsKOT)
            {
                Add(td.TD_Qty + " x " + td.ProductName, "", true);
                AddExtras(td);
            }
            Line();
        }

        private void LayoutClosingReport()
        {
            LayoutHeader("CLOSING REPORT");
            // With no report list the printout still has the header, a rule and the printed time.
            if (job.RPTLIST != null)
            {
                foreach (Report report in job.RPTLIST)
                    Add(report.Name, report.Value);
            }
            Line();
            Add("Printed " + Common.Common.GetTodayDate());
        }

        /// <summary>
        /// Add-ons (":id|price|qty" each) by name, then size and comments.
        /// </summary>
        private void AddExtras(TransactionDetails td)
        {
            // A leading ':' yields an empty first piece, which the parts[0] check skips. For
            // ":3|2.50|2" the second piece gives parts "3", "2.50", "2" and prints add-on 3's name
            // with " x2".
            foreach (string adon in (td.TD_Adons ?? "").Split(':'))
            {
                string[] parts = adon.Split('|');
                if (parts[0] == "")
                    continue;
                // The add-on table is queried again for each add-on. An id with no matching row
                // prints nothing.
                using (DataTable dt = DBSetup.GetData("Select id,Name from TblAdons order by Name"))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (Common.Common.ConvertToString(dr["id"]) == parts[0])
                            Add("   + " + Common.Common.ConvertToString(dr["Name"]) + (parts.Length > 2 ? " x" + parts[2] : ""));
                    }
                }
            }
            if (!string.IsNullOrEmpty(td.TD_Sizes))
                Add("   Size: " + td.TD_Sizes);
            if (!string.IsNullOrEmpty(td.TD_Comments))
                Add("   " + td.TD_Comments);
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Font font = new Font(FontFamily.GenericMonospace, 9))
            using (Font bold = new Font(FontFamily.GenericMonospace, 9, FontStyle.Bold))
            {
                // A receipt roll: one column of text at most 280 hundredths of an inch wide.
                float left = 10;
                // PageBounds is in hundredths of an inch, so the right edge is capped near receipt
                // width. A page 850 wide gives 10 + 280 = 290, and one 200 wide gives 10 + 180 =
                // 190.
                float right = left + Math.Min(e.PageBounds.Width - 20, 280);
                float y = 10;
                while (nextRow < rows.Count)
                {
                    Row row = rows[nextRow];
                    Font f = row.Bold ? bold : font;
                    float height = f.GetHeight(e.Graphics);
                    // A row that would cross the bottom margin is left for the next page, and
                    // nextRow still points at it.
                    if (y + height > e.PageBounds.Bottom - 10)
                        break;
                    e.Graphics.DrawString(row.Left, f, Brushes.Black, left, y);
                    if (row.Right != "")
                        e.Graphics.DrawString(row.Right, f, Brushes.Black, right - e.Graphics.MeasureString(row.Right, f).Width, y);
                    y += height;
                    nextRow++;
                }
                // Setting HasMorePages makes PrintDocument raise PrintPage again, which continues
                // from nextRow.
                e.HasMorePages = nextRow < rows.Count;
            }
        }
    }
}
