/*
 * Reads and writes a general ledger kept in TblFlatFileGL, whose rows point at accounts stored as
 * 'account' entries in the shared TblFlatFile table. GetAccounts lists accounts and calls
 * GetAccountBalance for each one. GetGL walks one account's rows in id order to build a running
 * balance. AddRVorPV saves a voucher through Transaction and then posts its two matching ledger
 * rows with InsertUpdateDeleteAccountant. Every balance here is the DR total minus the CR total.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MeltaNor.Common
{
    /// <summary>
    /// One object serves both as an account summary and as a single ledger line. Which properties
    /// are filled depends on the method that built it, and the rest keep their empty-string or zero
    /// defaults.
    /// </summary>
    public class Accountant
    {
        private decimal mdAmount = 0;
        public int Id { get; set; } = 0;
        public int AccountID { get; set; } = 0;
        public string AccountName { get; set; } = "";
        public string AccountType { get; set; } = "";
        public decimal Amount
        {
            get { return mdAmount; }

            set
            { mdAmount = value; }
        }
        public string Sign { get; set; } = "";
        public string StampDate { get; set; } = "";
        public string Narration { get; set; } = "";
        public string Balance { get; set; } = "";
        public string Debit { get; set; } = "";
        public string Credit { get; set; } = "";
        public string Invoice { get; set; } = "";
        public string Date { get; set; } = "";
        public string uid { get; set; } = "";
        public string TType { get; set; } = "";
        public int Tid { get; set; } = 0;
        public int ModeID { get; set; } = 0;
        public int ID { get; set; } = 0;
        public int TASK { get; set; } = 0;
        public int RESULT { get; set; } = 0;
        /// <summary>
        /// Turns null into an empty string and doubles every single quote so the text can sit
        /// inside a quoted SQL literal; for example O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        /// <summary>
        /// With ID above zero the whole query is replaced, so type is ignored and only that account
        /// is returned. Otherwise type is matched anywhere within Code, and the default empty type
        /// gives like '%%', which matches every account with a non-null Code. Each returned row
        /// costs two more queries through GetAccountBalance.
        /// </summary>
        public static List<Accountant> GetAccounts(int ID = 0, string type="")
        {
            string strSQL = @"SELECT ent2.name as CategoryName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME  = 'account'  and ent1.Code like '%" + EscapeSql(type) + "%' ";
            if (ID > 0)
            {
                strSQL = @"SELECT ent2.name as CategoryName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'account' and ent1.id = " + ID.ToString();
            }
            List<Accountant> list = new List<Accountant>();
            using (DataTable dt = DBSetup.GetData(strSQL))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // ID and AccountID both take the row id, and Balance is the formatted
                    // DR-minus-CR total for that id.
                    list.Add(new Accountant()
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        AccountID = Common.ConvertToInteger(dr["id"]),
                        AccountName = Common.ConvertToString(dr["name"]),
                        AccountType = Common.ConvertToString(dr["code"]),
                        Balance = Common.ConvertToCurrencyFormat(GetAccountBalance(Common.ConvertToInteger(dr["id"])))
                    });
                }
            }
            return list;
        }
        /// <summary>
        /// Returns one account's ledger rows in ascending id order, each carrying the running
        /// balance up to and including that row. The default ID of 0 asks for AccId 0. The two left
        /// joins supply the account name and the transaction's type and number.
        /// </summary>
        public static List<Accountant> GetGL( int ID = 0)
        {
            string strSQL = @"SELECT ent2.name as AccountName,ent3.Name as InvoiceNo,ent3.Type as TranType,*
                            FROM TblFlatFileGL ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.AccId
                            left OUTER join TblFlatFile ent3 on ent3.id=ent1.tid
                            WHERE  ent1.AccId = " + ID.ToString()+" ORDER BY ent1.ID";

            List<Accountant> list = new List<Accountant>();
            // Running total for this account; it follows the ORDER BY, so it builds up in row id
            // order.
            decimal total = 0;
            using (DataTable dt = DBSetup.GetData(strSQL))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // DR rows raise the total and CR rows lower it, while any other position
                    // leaves it unchanged and shows 0 in both columns. For DR 100 followed by CR
                    // 30, the Balance column reads 100, then 70.
                    total += Common.ConvertToString( dr["position"])=="DR" ? Common.ConvertToDecimal(dr["amount"]) : 0;
                    total -= Common.ConvertToString(dr["position"]) == "CR" ? Common.ConvertToDecimal(dr["amount"]) : 0;
                    // Invoice joins the transaction type and number with a space; for example, RV
                    // and 15 give "RV 15".
                    list.Add(new Accountant()
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        AccountName = Common.ConvertToString(dr["AccountName"]),
                        Narration = Common.ConvertToString(dr["narration"]),
                        Date = Common.ConvertToString(dr["createddate"]),
                        uid = Common.ConvertToString(dr["uid"]),
                        Invoice = Common.ConvertToString(dr["TranType"] + " " + dr["InvoiceNo"]),
                        Debit = Common.ConvertToString(dr["position"]) == "DR" ? Common.ConvertToCurrencyFormat(dr["amount"]) : "0",
                        Credit = Common.ConvertToString(dr["position"]) == "CR" ? Common.ConvertToCurrencyFormat(dr["amount"]) : "0",
                        Balance = Common.ConvertToCurrencyFormat(total)
                    });
                }
            }
            return list;
        }
        /// <summary>
        /// Sums DR amounts and CR amounts for one account in two separate queries and returns the
        /// difference. For DR rows of 500 and 200 and a CR row of 150, the result is 550.
        /// </summary>
        public static decimal GetAccountBalance( int Aid)
        {

            decimal balance = Common.ConvertToDecimal(DBSetup.GetColumnValue("sum(amount)", "TblFlatFileGL WHERE position='DR' and AccId =  " + Aid.ToString()));
            balance -= Common.ConvertToDecimal(DBSetup.GetColumnValue("sum(amount)", "TblFlatFileGL WHERE position='CR' and AccId =  " + Aid.ToString()));
            return balance;
        }
        /// <summary>
        /// Same product search as ProductQuick.SearchProduct: the text is matched anywhere in Name
        /// or Name2, and Name2 becomes the product Name while Name becomes its Code.
        /// </summary>
        public static List<ProductQuick> SearchProduct(string search)
        {
            string strSQL = @"SELECT ent2.name as CategoryName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME  = 'product' and (ent1.name like '%" + EscapeSql(search) + "%' or ent1.name2 like '%" + EscapeSql(search) + "%')";

            List<ProductQuick> list = new List<ProductQuick>();
            using (DataTable dt = DBSetup.GetData(strSQL))
            {
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        list.Add(new ProductQuick()
                        {
                            ID = Common.ConvertToInteger(dr["id"]),
                            Name = Common.ConvertToString(dr["Name2"]),
                            Code = Common.ConvertToString(dr["Name"]),
                            Category = Common.ConvertToInteger(dr["int1"]),
                            CategoryName = Common.ConvertToString(dr["CategoryName"]),
                            Cost = Common.ConvertToDecimal(dr["Amount2"]),
                            Selling = Common.ConvertToDecimal(dr["Amount1"]),
                            Unit = Common.ConvertToString(dr["Type"]),
                            IsWeight = Common.ConvertToInteger(dr["Flag1"])
                        });
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Inserts one new ledger row whatever TASK holds; there is no update or delete branch. The
        /// shift and the user come from the logged-in state on Common, not from the entry. The
        /// value DBSetup.ExecuteNonQuery returns is stored in RESULT and also returned.
        /// </summary>
        public static int InsertUpdateDeleteAccountant(Accountant ledgerEntry)
        {

            ledgerEntry.RESULT = DBSetup.ExecuteNonQuery("insert into TblFlatFileGL (narration,createddate,AccID,position,amount,tid,ShiftID,TType,UID) values " +
                    "('" + EscapeSql(Common.ConvertToUpperCaseString(ledgerEntry.Narration)) + "',"+ 
                    "'" + EscapeSql(Common.ConvertToUpperCaseString(ledgerEntry.StampDate)) + "','" + Common.ConvertToUpperCaseString(ledgerEntry.AccountID) + "'," +
                    "'" + EscapeSql(Common.ConvertToUpperCaseString(ledgerEntry.Sign)) + "','" + Common.ConvertToUpperCaseString(ledgerEntry.Amount) + "',"+
                    "'" + Common.ConvertToUpperCaseString(ledgerEntry.Tid) + "'," + Common.LoggedInUserShiftID.ToString() + "," +
                    "'" + EscapeSql(Common.ConvertToUpperCaseString(ledgerEntry.TType)) + "','" + EscapeSql(Common.ConvertToString(Common.LoggedInUser)) + "')");
            return ledgerEntry.RESULT;
        }
        /// <summary>
        /// Saves a voucher as a Transaction, then writes its ledger rows as one debit and one
        /// credit of the same Amount, so both sides balance. The ModeID argument becomes the
        /// transaction's ModeAccountID, the account on the other side, while Mode becomes its
        /// ModeID. The Transaction result is returned and is used here as the tid of the ledger
        /// rows.
        /// </summary>
        public static int AddRVorPV(int AccountID, int ModeID, decimal Amount, string Type, string date, string narration, int TID, int Mode)
        {
            Transaction m = new Transaction();
            // Start
            m.Tid = TID;
            m.TASK = (int)(enum_TASKS.INSERT);
            m.AccountID = AccountID;
            m.ModeID = Mode;
            m.ModeAccountID = ModeID;
            m.TranType = Type;
            m.TotalAmount = Amount;
            m.Tcomments = narration;
            // A new invoice number is drawn for the voucher type on every call.
            m.Tcode = Common.GetInvoiceNewNumber(m.TranType);
            m.CDate = Common.ConvertToSQLDateString(date);
            m.DDate = Common.ConvertToSQLDateString(DateTime.Now);
            m.Location = Common.LoggedInUserLocation;
            m.ShiftID = Common.LoggedInUserShiftID;
            int rslt = Transaction.InsertUpdateDeleteTransaction(m);


            // -100 is the failure value checked here. The user sees an error box, no ledger rows
            // are written, and -100 is still returned.
            if (rslt == -100)
            {
                System.Windows.Forms.MessageBox.Show("Internal System Error Please Contact Support Team", "Error", System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error);
            }
            else
            {
                // Clearing rows with this tid first means a repeated call for the same transaction
                // replaces its ledger lines rather than adding a second pair.
                DBSetup.ExecuteNonQuery("Delete from TblFlatFileGL WHERE  tid = " + rslt.ToString());

                // A receipt credits the party account and debits the mode account; for example, an
                // RV of 250 posts CR 250 to AccountID and DR 250 to ModeAccountID.
                if (m.TranType == "RV")
                {
                    InsertUpdateDeleteAccountant(new Accountant()
                    {
                        Tid = rslt,
                        Amount = m.TotalAmount,
                        Narration = "PAID" + narration,
                        Sign = "CR",
                        AccountID = m.AccountID,
                        StampDate = Common.ConvertToSQLDateString(m.CDate),
                        TType = m.TranType
                    });
                    InsertUpdateDeleteAccountant(new Accountant()
                    {
                        Tid = rslt,
                        Amount = m.TotalAmount,
                        Narration = "PAYMENT RECEIVED" + narration,
                        Sign = "DR",
                        AccountID = m.ModeAccountID,
                        StampDate = Common.ConvertToSQLDateString(m.CDate),
                        TType = m.TranType
                    });
                }
                else
                {
                    // Every other type mirrors the receipt: the party account is debited and the
                    // mode account is credited.
                    InsertUpdateDeleteAccountant(new Accountant()
                    {
                        Tid = rslt,
                        Amount = m.TotalAmount,
                        Narration = "PAID" + narration,
                        Sign = "DR",
                        AccountID = m.AccountID,
                        StampDate = Common.ConvertToSQLDateString(m.CDate),
                        TType = m.TranType
                    });
                    InsertUpdateDeleteAccountant(new Accountant()
                    {
                        Tid = rslt,
                        Amount = m.TotalAmount,
                        Narration = "PAID" + narration,
                        Sign = "CR",
                        AccountID = m.ModeAccountID,
                        StampDate = Common.ConvertToSQLDateString(m.CDate),
                        TType = m.TranType
                    });
                }
            }
            return rslt;
            // End
        }
    }
}
