/*
 * Builds print jobs for a stored transaction and sends them to invoice and kitchen printers, and
 * builds an order-form table whose rows can carry a product image with sizes drawn on it.
 * GetPrinterJob loads the transaction by id and resolves a table, delivery or counter label with
 * extra queries. It then copies header, footer, business and line data into a PrinterJob as
 * formatted strings. The print methods set the document number, print type and printer name on
 * that job and hand it to PrintOut. The printer names and lists are static fields, so every caller
 * in the process shares one copy.
 */
using MeltaNor.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace MeltaNor.Printing
{
    public static class PrintData
    {
        public static String LogoPath = "logo.png";

        /// <summary>
        /// Of these, only PrinterInvoice and PrinterInvoice2 are assigned in this class, by
        /// LoadPrintUtility; the kitchen names keep their empty-string default here.
        /// </summary>
        public static string PrinterInvoice = "", PrinterInvoice2 = "", PrinterKitchen1 = "", PrinterKitchen2 = "", PrinterKitchen3 = "", PrinterKitchen4 = "", PrinterKitchen5 = "";
        public static float total;
        public static String strTotal;
        public static List<String> PrinterInvoiceDetails = new List<String>();
        public static List<String> PrinterKitchenVal1 = new List<String>();
        public static List<String> PrinterKitchenVal2 = new List<String>();
        public static List<String> PrinterKitchenVal3 = new List<String>();
        public static List<String> PrinterKitchenVal4 = new List<String>();
        public static List<String> PrinterKitchenVal5 = new List<String>();

        public static String _pass;

        public static PrinterJob printJob;

        public static string query;

        public static void LoadPrintUtility()
        {
            PrinterInvoice = Common.Common.LoggedPrinter1;

            PrinterInvoice2 = Common.Common.LoggedPrinter2;
        }

        /// <summary>
        /// Appends to the list without clearing it, so repeated calls accumulate entries; a null
        /// string leaves the list unchanged.
        /// </summary>
        public static void LoadStringArray(string str, List<string> list)
        {
            if (str == null) return;

            string[] words = str.Split(',');

            foreach (string word in words)
            {
                // Empty pieces from doubled or trailing commas are dropped, e.g. "a,,b," adds "a"
                // and "b"; pieces are not trimmed, so " " is kept.
                if (word != "") list.Add(word);
            }
        }

        /// <summary>
        /// Writes the routing fields onto the caller's job object before printing, so a job reused
        /// for several prints carries the values of the last call.
        /// </summary>
        public static void PrintInvoiceRegular(string printername, PrinterJob printJob, string PrintType, string KNO)
        {
            printJob.KNO = KNO;

            printJob.SelectedPrintType = PrintType;

            printJob.SelectedPrinter = printername;

            PrintOut printOut = new PrintOut(printJob);

            printOut.print();
        }

        /// <summary>
        /// Same steps as PrintInvoiceRegular; only the PrintType and KNO values passed in differ,
        /// with PerformPrinting using "K" and "1".
        /// </summary>
        public static void PrintKOT(string printername, PrinterJob printJob, string PrintType, string KNO)
        {
            printJob.KNO = KNO;

            printJob.SelectedPrintType = PrintType;

            printJob.SelectedPrinter = printername;

            PrintOut printOut = new PrintOut(printJob);

            printOut.print();
        }

        /// <summary>
        /// Forces print type "CL" and leaves KNO at whatever the job already holds.
        /// </summary>
        public static void PrintClosingReport(string printername, PrinterJob printJob)
        {
            printJob.SelectedPrintType = "CL";

            printJob.SelectedPrinter = printername;

            PrintOut printOut = new PrintOut(printJob);

            printOut.print();
        }

        public static PrinterJob GetPrinterJob(int TID)
        {
            PrinterJob _printjob = new PrinterJob();

            // Takes the first transaction returned for the id; if none is returned, indexing [0]
            // throws.
            Common.Transaction transaction = Common.Transaction.GetTransactions(TID, "", "", "", "")[0];

            PTransaction ptransaction = new PTransaction();
            ptransaction.T_Id = transaction.Tid.ToString();
            ptransaction.T_Code = transaction.Tcode;
            ptransaction.Srl = transaction.Srl;
            ptransaction.T_CreatedDate = transaction.CDate;
            ptransaction.T_Customer_Name = transaction.AccountName;
            ptransaction.T_Customer_Trn = transaction.Trn;
            ptransaction.T_Customer_Phone = transaction.Contact;
            ptransaction.T_Customer_Address = transaction.Address;
            ptransaction.AccountID = transaction.AccountID;
            ptransaction.DDate = transaction.DDate;
            ptransaction.HoldMode = transaction.HoldStatus;
            ptransaction.DeliveryInfo = "";

            // HoldMode is replaced by a display label. "TABLE" becomes "TABLE# <name> <floor>",
            // e.g. "TABLE# T4 Ground". "DELIVERY" becomes "DELIVERY C. <account>  <driver>". Any
            // other status becomes "COUNTER".
            if (ptransaction.HoldMode == "TABLE")
            {
                String query = "SELECT id,Name,Floor,(Select COUNT(1) FROM TblTransactions where HoldStatus = 'TABLE' and HoldValue = TT.id ) as TotalTran  from TblTables as TT WHERE id = " + transaction.HoldValue;

                using (DataTable dt = DBSetup.GetData(query))
                {
                    // With no matching row HoldMode stays "TABLE"; with several rows the last one
                    // wins.
                    foreach (DataRow dr in dt.Rows)
                    {
                        ptransaction.HoldMode = transaction.HoldStatus + "# " + Common.Common.ConvertToString(dr["Name"]) + " " + Common.Common.ConvertToString(dr["Floor"]);
                    }
                }
            }
            else if (ptransaction.HoldMode == "DELIVERY")
            {
                // The inner join on TblFlatFile drops the row when the transaction's ModeID has no
                // MODE entry, so DeliveryInfo stays "" and HoldMode stays "DELIVERY".
                String query = @"SELECT TT.tid,TT.Uid,TT.HoldStatus,TT.HoldValue,TT.Code,TT.TType,TT.Comments,TT.Comments2,TT.Discount,TT.Tax,TT.Total,TT.AccountID,TT.ModeID,TT.CDate,TT.Location,TT.ShiftID, TA.NAME AS ACCOUNTNAME,TF.name AS MODE, TA.Trn, TA.Address, TA.Contact,TT.DeliveryAccountID, DV.Name as DriverName
                            FROM TblTransactions TT 
                            LEFT OUTER JOIN TblAccounts DV ON TT.DeliveryAccountID = DV.ID
                            LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID
                            INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE'
                            WHERE TT.tid = " + ptransaction.T_Id;

                using (DataTable dt = DBSetup.GetData(query))
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // DeliveryInfo is pipe-separated as contact|address|account name.
                        ptransaction.DeliveryInfo = Common.Common.ConvertToString(dr["Contact"])
                                + "|"
                                + Common.Common.ConvertToString(dr["Address"])
                                + "|"
                                + Common.Common.ConvertToString(dr["ACCOUNTNAME"]);

                        ptransaction.HoldMode = "DELIVERY C. " + Common.Common.ConvertToString(dr["ACCOUNTNAME"])
                            + "  " +
                            Common.Common.ConvertToString(dr["DriverName"]);
                    }
                }
            }
            else
            {
                ptransaction.HoldMode = "COUNTER";
            }

            ptransaction.PrintDate = Common.Common.GetTodayDate();

            ptransaction.PQ_Id = "0";

            ptransaction.PaymentType = transaction.Mode;

            ptransaction.DiscountPolicy = "";

            ptransaction.SplitCash = "0";

            ptransaction.SplitBank = "0";

            ptransaction.ServiceCharge = "";

            ptransaction.U_Name = transaction.UID;

            // Balance is the current balance of the transaction's account, fetched now, not the
            // balance at sale time.
            ptransaction.Balance = Common.Common.ConvertToCurrencyFormat(Common.Accountant.GetAccountBalance(transaction.AccountID));

            ptransaction.ACCCategory = "";

            ptransaction.TranType = transaction.TranType;

            ptransaction.TAmount = Common.Common.ConvertToCurrencyFormat(transaction.TotalAmount);

            ptransaction.TPayType = transaction.Mode;

            ptransaction.TComments = transaction.Tcomments;

            ptransaction.TModeID = transaction.ModeID.ToString();

            _printjob.transaction = ptransaction;

            Footer footer = new Footer();

            // Pre-VAT total is total minus tax, e.g. total 105 with tax 5 gives 100 before
            // currency formatting.
            footer.TotalBfrVat = Common.Common.ConvertToCurrencyFormat(transaction.TotalAmount - transaction.Tax);

            footer.TotalDiscount = Common.Common.ConvertToCurrencyFormat(transaction.Discount);

            footer.TotalInvoice = Common.Common.ConvertToCurrencyFormat(transaction.TotalAmount);

            footer.TotalVat = Common.Common.ConvertToCurrencyFormat(transaction.Tax);

            footer.DiscountAmount = Common.Common.ConvertToCurrencyFormat(transaction.Discount);

            footer.BfrDiscountAmount = Common.Common.ConvertToCurrencyFormat(transaction.Discount);

            decimal totalQty = 0;

            // Quantity is summed over invoice lines only, not kitchen lines; e.g. quantities 2 and
            // 1.5 give "3.5", with decimal.ToString using the current culture.
            for (int i = 0; i < transaction.transactionDetails.Count; i++)
            {
                totalQty += Common.Common.ConvertToDecimal(transaction.transactionDetails[i].Qty);
            }

            footer.TotalQty = totalQty.ToString();

            _printjob.footer = footer;

            Business business = new Business();

            business.C_BusinessType = Common.Common.BusinessType;

            business.C_Id = "0";

            business.C_Name = Common.Common.BusinessName;

            business.C_NameRL = Common.Common.BusinessName;

            business.C_TRN = Common.Common.BusinessTrn;

            business.HeaderDetail = Common.Common.BusinessPhone + ";" + Common.Common.BusinessAddress;

            business.FooterDetail = Common.Common.BusinessFooter;

            _printjob.business = business;

            // Refreshes the static invoice printer names from Common each time a job is built.
            LoadPrintUtility();

            // srno numbers lines from 1 in list order; the kitchen loop below restarts its own
            // numbering at 1.
            for (int i = 0, srno = 1; i < transaction.transactionDetails.Count; i++, srno++)
            {
                TransactionDetails TD = new TransactionDetails();

                TD.Category = "";

                TD.CategoryID = "";

                TD.ProductCode = transaction.transactionDetails[i].code;

                TD.ProductName = transaction.transactionDetails[i].PName;

                TD.ProductUnit = "";

                TD.TD_Comments = transaction.transactionDetails[i].Comments;

                TD.TD_ID = transaction.transactionDetails[i].td_tid;

                TD.TD_Adons = transaction.transactionDetails[i].Adons;

                // Discount is per-unit discount times quantity, and price is the net line amount
                // (Unit − Discount) × Qty. Example: unit 10, discount 1, qty 3 gives discount 3
                // and price 27.
                TD.TD_Discount = Common.Common.ConvertToCurrencyFormat(transaction.transactionDetails[i].Discount * transaction.transactionDetails[i].Qty);

                TD.TD_Packing = "";

                TD.TD_Price = Common.Common.ConvertToCurrencyFormat(transaction.transactionDetails[i].Unit * transaction.transactionDetails[i].Qty - transaction.transactionDetails[i].Discount * transaction.transactionDetails[i].Qty);

                // Quantity goes through the currency formatter, so it prints in the same numeric
                // format as amounts.
                TD.TD_Qty = Common.Common.ConvertToCurrencyFormat(transaction.transactionDetails[i].Qty);

                TD.TD_VatAmount = Common.Common.ConvertToCurrencyFormat(transaction.transactionDetails[i].Vat);

                TD.TD_Cost = "";

                TD.Sno = srno.ToString();

                TD.ProductNameAR = "";

                // IsPrinted carries the line's KOT flag as text.
                TD.IsPrinted = Common.Common.ConvertToString(transaction.transactionDetails[i].KOT);

                TD.UnitPrice = Common.Common.ConvertToCurrencyFormat(transaction.transactionDetails[i].Unit);

                TD.ProductID = Common.Common.ConvertToString(transaction.transactionDetails[i].PID);

                TD.TD_Material = Common.Common.ConvertToString(transaction.transactionDetails[i].Material);

                TD.TD_Sizes = Common.Common.ConvertToString(transaction.transactionDetails[i].Size);

                _printjob.PrintDetails.Add(TD);
            }

            // Builds the kitchen-ticket lines from kottransactionDetails with the same mapping,
            // except TD_ID and ProductID are not set and keep TransactionDetails' defaults.
            for (int i = 0, srno = 1; i < transaction.kottransactionDetails.Count; i++, srno++)
            {
                TransactionDetails TD = new TransactionDetails();

                TD.Category = "";

                TD.CategoryID = "";

                TD.ProductCode = transaction.kottransactionDetails[i].code;

                TD.ProductName = transaction.kottransactionDetails[i].PName;

                TD.ProductUnit = "";

                TD.TD_Comments = transaction.kottransactionDetails[i].Comments;

                TD.TD_Adons = transaction.kottransactionDetails[i].Adons;

                TD.TD_Discount = Common.Common.ConvertToCurrencyFormat(transaction.kottransactionDetails[i].Discount * transaction.kottransactionDetails[i].Qty);

                TD.TD_Packing = "";

                TD.TD_Price = Common.Common.ConvertToCurrencyFormat(transaction.kottransactionDetails[i].Unit * transaction.kottransactionDetails[i].Qty - transaction.kottransactionDetails[i].Discount * transaction.kottransactionDetails[i].Qty);

                TD.TD_Qty = Common.Common.ConvertToCurrencyFormat(transaction.kottransactionDetails[i].Qty);

                TD.TD_VatAmount = Common.Common.ConvertToCurrencyFormat(transaction.kottransactionDetails[i].Vat);

                TD.TD_Cost = "";

                TD.Sno = srno.ToString();

                TD.ProductNameAR = "";

                TD.IsPrinted = Common.Common.ConvertToString(transaction.kottransactionDetails[i].KOT);

                TD.UnitPrice = Common.Common.ConvertToCurrencyFormat(transaction.kottransactionDetails[i].Unit);

                TD.TD_Material = Common.Common.ConvertToString(transaction.kottransactionDetails[i].Material);

                TD.TD_Sizes = Common.Common.ConvertToString(transaction.kottransactionDetails[i].Size);

                _printjob.PrintDetailsKOT.Add(TD);
            }

            return _printjob;
        }

        /// <summary>
        /// Prints any prepared job as a closing report ("CL") on the first kitchen printer.
        /// </summary>
        public static void PrintAnything(PrinterJob printerJob)
        {
            PrintClosingReport(Common.Common.LoggedPrinterKOT1, printerJob);
        }

        /// <summary>
        /// Builds one job and prints it as the invoice, then possibly as a kitchen ticket; both
        /// prints share that job object.
        /// </summary>
        public static void PerformPrinting(int TID)
        {
            PrinterJob printerJob = GetPrinterJob(TID);

            // The invoice is printed Common.NoPrints times; zero or a negative count prints no
            // invoice.
            for (int NoPrints = 0; NoPrints < Common.Common.NoPrints; NoPrints++)
            {
                PrintInvoiceRegular(Common.Common.LoggedPrinter1, printerJob, "I", "0");
            }

            if (Common.Common.BusinessType == "FNB")
            {
                // Kitchen printing needs a configured first kitchen printer and at least one
                // kitchen line; otherwise it is skipped silently.
                if (Common.Common.LoggedPrinterKOT1 != "" && printerJob.PrintDetailsKOT.Count > 0)
                {
                    // Sets KOT = 1 on every detail row of the transaction, not only the kitchen
                    // lines, before the ticket is sent.
                    DBSetup.ExecuteNonQuery("Update TblTransactionsDetails set KOT = 1 where TID = " + TID);

                    PrintKOT(Common.Common.LoggedPrinterKOT1, printerJob, "K", "1");
                }
            }
        }

        /// <summary>
        /// Invoice-only variant of PerformPrinting with no kitchen ticket and no KOT update.
        /// </summary>
        public static void PrintInvoice(int TID)
        {
            PrinterJob printerJob = GetPrinterJob(TID);

            for (int NoPrints = 0; NoPrints < Common.Common.NoPrints; NoPrints++)
            {
                PrintInvoiceRegular(Common.Common.LoggedPrinter1, printerJob, "I", "0");
            }
        }

        /// <summary>
        /// Fills one row per invoice line with header fields, product data and comments plus add-on
        /// names. ImageURL is set to a generated image path where the menu item has one.
        /// </summary>
        public static void PrintPDF(int TID)
        {
            DataTable dt = new DataTable();

            dt.Columns.Add("BusinessTitle");
            dt.Columns.Add("TRNNo");
            dt.Columns.Add("Date");
            dt.Columns.Add("InvoiceNo");
            dt.Columns.Add("CustomerName");
            dt.Columns.Add("Address");
            dt.Columns.Add("Tel");
            dt.Columns.Add("Title");
            dt.Columns.Add("SLNo");
            dt.Columns.Add("Code");
            dt.Columns.Add("Name");
            dt.Columns.Add("Qty");
            dt.Columns.Add("Price");
            dt.Columns.Add("Total");
            dt.Columns.Add("Vat");
            dt.Columns.Add("Discount");
            dt.Columns.Add("SubTotal");
            dt.Columns.Add("TotalAmount");
            dt.Columns.Add("TotalVat");
            dt.Columns.Add("GrandTotal");
            dt.Columns.Add("ImageURL");
            dt.Columns.Add("Adons");

            PrinterJob PJob = GetPrinterJob(TID);

            string Adons = "";

            // Rows are added only in this loop, one per iteration, so dt.Rows[i] below is the row
            // for line i.
            for (int i = 0, srno = 1; i < PJob.PrintDetails.Count; i++, srno++)
            {
                Adons = "";

                // The full add-on list is queried again for every line.
                using (DataTable dtAdons = DBSetup.GetData("Select id,Name from TblAdons order by Name"))
                {
                    string _Adons = PJob.PrintDetails[i].TD_Adons;

                    foreach (DataRow dr in dtAdons.Rows)
                    {
                        // TD_Adons is a comma-separated id list. Appending "," and searching
                        // ",id," matches whole ids only, e.g. ",3,12" + "," contains ",3," and
                        // ",12," but not ",2,". Matched names build up as ",Name1,Name2" with a
                        // leading comma.
                        if ((_Adons + ",").IndexOf("," + Common.Common.ConvertToInteger(dr["id"]).ToString() + ",") > -1)
                        {
                            Adons = Adons + "," + Common.Common.ConvertToString(dr["Name"]);
                        }
                    }
                }

                // Values fill the columns in the order they were declared. The seven amount
                // columns get "0" and ImageURL starts as "" until set below.
                dt.Rows.Add("",
                    PJob.transaction.DDate,
                    PJob.transaction.T_CreatedDate,
                    PJob.transaction.T_Code,
                    PJob.transaction.T_Customer_Name,
                    PJob.transaction.T_Customer_Address,
                    PJob.transaction.T_Customer_Phone, "Order Form", srno, PJob.PrintDetails[i].ProductCode,
                    PJob.PrintDetails[i].ProductName, PJob.PrintDetails[i].TD_Qty,
                    PJob.PrintDetails[i].UnitPrice,
                    "0", "0", "0", "0", "0", "0", "0",
                    "", PJob.PrintDetails[i].TD_Comments + " " + Adons);

                string query = @"SELECT id ,Code ,Name ,Url ,ARName ,Unit ,Desc ,Desc1 ,Cost ,Price ,Vat ,Stock ,Category ,IsWt ,IsMt  from TblMenu where id = " + PJob.PrintDetails[i].ProductID;

                using (DataTable dtInside = DBSetup.GetData(query))
                {
                    foreach (DataRow dr in dtInside.Rows)
                    {
                        // The menu item's Desc supplies the coordinate list and Url the source
                        // image; the line's size string supplies the values drawn.
                        dt.Rows[i]["ImageURL"] = UpdateSizes(Common.Common.ConvertToString(dr["Desc"]), Common.Common.ConvertToString(dr["Url"]), PJob.PrintDetails[i].TD_Sizes);
                    }
                }
            }

            dt.TableName = "Table";
        }

        /// <summary>
        /// Cordinates is "key,x,y|key,x,y" and sizes is "key,value|key,value". For each coordinate
        /// entry, the value of the last sizes entry with the same key is drawn at (x, y); with no
        /// match an empty string is drawn. A malformed x or y makes int.Parse throw.
        /// </summary>
        public static string UpdateSizes(string Cordinates, string ImagePath, string sizes)
        {
            // An empty path returns "" before any file is opened.
            if (ImagePath == "") return "";

            using Bitmap sourceImage = new Bitmap(ImagePath);

            Image image = sourceImage;

            // A null sizes string throws here.
            string[] sizeEntries = sizes.Split('|');

            if (ImagePath == "") return "";

            // Stretches the image to exactly 228 by 263 pixels, ignoring aspect ratio, so
            // coordinates refer to this resized size.
            image = resizeImage(image, new Size(228, 263));

            using Image resized = image;

            using Graphics gd = Graphics.FromImage(image);

            string[] values;

            // Empty entries, such as one after a trailing "|", are skipped.
            foreach (String pos in Cordinates.Split('|'))
            {
                if (pos != "")
                {
                    string TDVal = "";

                    foreach (string sizeEntry in sizeEntries)
                    {
                        if (sizeEntry != "")
                        {
                            values = sizeEntry.Split(',');

                            // Keys must match exactly, case included, and a later matching entry
                            // overrides an earlier one. A sizes entry with no comma throws when
                            // values[1] is read.
                            if (pos.Split(',')[0] == values[0])
                            {
                                TDVal = values[1];
                            }
                        }
                    }

                    using Font font = new Font(FontFamily.GenericMonospace, 12, FontStyle.Bold, GraphicsUnit.Point);

                    // The value is drawn in red, 12-point bold monospace, with its top-left corner
                    // at (x, y).
                    gd.DrawString(TDVal, font, Brushes.Red,
                    int.Parse(pos.Split(',')[1]), int.Parse(pos.Split(',')[2]));
                }
            }

            // The output name comes from UploadDisplayPictureNew for the Images\Tailor folder, and
            // the image is written as JPEG whatever that name's extension.
            String UploadFileNameNEW = Common.Common.UploadDisplayPictureNew(ImagePath, @"Images\Tailor");

            image.Save(UploadFileNameNEW, ImageFormat.Jpeg);

            return UploadFileNameNEW;
        }

        /// <summary>
        /// Scales the image to exactly the given size, stretching it when aspect ratios differ; the
        /// caller owns and must dispose the new bitmap.
        /// </summary>
        public static System.Drawing.Image resizeImage(System.Drawing.Image imgToResize, System.Drawing.Size size)
        {
            return new System.Drawing.Bitmap(imgToResize, size);
        }
    }
}
