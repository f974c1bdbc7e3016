/*
 * Gathers everything one print job needs into a single mutable object: a transaction, several
 * lists of transaction details, a footer, a business record and the chosen printer and print type.
 * The constructor creates most of these members up front.
 */
using System.Collections.Generic;


namespace MeltaNor.Printing
{
    public class PrinterJob
    {
        public PTransaction transaction;
        public List<TransactionDetails> k1;
        public List<TransactionDetails> k2;
        public List<TransactionDetails> k3;
        public List<TransactionDetails> k4;
        public List<TransactionDetails> k5;
        public List<TransactionDetails> PrintDetails;
        public List<TransactionDetails> PrintDetailsKOT;
        public Footer footer;
        public Business business;
        public string SelectedPrinter;
        public string SelectedPrintType;
        public string KNO;
        /// <summary>
        /// The constructor does not set this list, so it stays null until a caller assigns it,
        /// unlike the detail lists.
        /// </summary>
        public List<Report> RPTLIST;
        /// <summary>
        /// SelectedPrinter, SelectedPrintType and KNO are also left null here.
        /// </summary>
        public PrinterJob()
        {
            transaction = new PTransaction();
            business = new Business();
            k1 = new List<TransactionDetails>();
            k2 = new List<TransactionDetails>();
            k3 = new List<TransactionDetails>();
            k4 = new List<TransactionDetails>();
            k5 = new List<TransactionDetails>();
            PrintDetails = new List<TransactionDetails>();
            PrintDetailsKOT = new List<TransactionDetails>();
            footer = new Footer();

        }
    }




}
