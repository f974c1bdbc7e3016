/*
 * Reads transaction headers and their detail lines from TblTransactions and TblTransactionsDetails
 * into Transaction objects, and writes them back with SQL text built in code. GetTransactions
 * reads headers either by type and optional date range or by a single tid. Only the single-tid
 * read also loads the lines, through GetTransactionDetails and GetTransactionDetailsKOT.
 * InsertUpdateDeleteTransaction picks delete, insert or update from TASK and Tid, writes the
 * header first, then replaces all of its lines, and reports back through RESULT and Tid on the
 * object it was given. Strings pass through SqlText and decimals through the invariant culture
 * before they are spliced into statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace MeltaNor.Common
{
    /// <summary>
    /// One header row plus its lines. TASK and RESULT carry the request to, and the outcome from,
    /// InsertUpdateDeleteTransaction on the same instance.
    /// </summary>
    public class Transaction
    {
        /// <summary>
        /// Read from the Srl column. An insert never writes this property; it stores a per-shift
        /// count computed inside the insert statement instead.
        /// </summary>
        public int Srl { get; set; } = 0;
        /// <summary>
        /// 0 means not yet stored. A value above 0 makes a save update that row instead of
        /// inserting, and a successful insert sets it to the new row id.
        /// </summary>
        public int Tid { get; set; } = 0;
        public string Tcode { get; set; } = "";
        public string Tcomments { get; set; } = "";
        public string ModeName { get; set; } = "";
        public string MName { get; set; } = "";
        public string CustomerName { get; set; } = "";
        public string Tdate { get; set; } = "";
        public string Tmodifieddate { get; set; } = "";
        public int AccountID { get; set; } = 0;
        /// <summary>
        /// Written to the header's TType and to every line's TType on insert. GetTransactions
        /// filters on the same column through its trantype argument.
        /// </summary>
        public string TranType { get; set; } = "";
        public string TranRefType { get; set; } = "";
        public string TranRef { get; set; } = "";
        public string Tcomments2 { get; set; } = "";
        public string Tcomments3 { get; set; } = "";
        /// <summary>
        /// Filled from TblFlatFile.name, the MODE entry whose name2 matches ModeID.
        /// </summary>
        public string Mode { get; set; } = "";
        public string DriverName { get; set; } = "";
        public decimal Tax { get; set; } = 0;
        public decimal Discount { get; set; } = 0;
        /// <summary>
        /// Tax, Discount and TotalAmount are written as invariant-culture decimals, so 12.5 goes
        /// into SQL as 12.5 and not 12,5.
        /// </summary>
        public decimal TotalAmount { get; set; } = 0;
        public int ModeID { get; set; } = 0;
        public int ModeAccountID { get; set; } = 0;
        /// <summary>
        /// Joined to TblAccounts a second time, under the alias DV, to fill DriverName.
        /// </summary>
        public int DeliveryAccountID { get; set; } = 0;
        public int ModeAccount { get; set; } = 0;
        /// <summary>
        /// Stored as text and passed through ConvertToSQLDateString when written. Each line
        /// inserted with this header is also stamped with this date.
        /// </summary>
        public string CDate { get; set; } = "";
        /// <summary>
        /// When the value is empty, a save replaces it with the current time before writing, which
        /// also changes the caller's object.
        /// </summary>
        public string DDate { get; set; } = "";
        public string Status { get; set; } = "";
        public string HoldStatus { get; set; } = "";
        public string UID { get; set; } = "";
        /// <summary>
        /// HoldValue and IsDrafted default to "0", while the other strings default to "".
        /// </summary>
        public string HoldValue { get; set; } = "0";
        public string IsDrafted { get; set; } = "0";
        public string Location { get; set; } = "";
        public string AccountName { get; set; } = "";
        public string Trn { get; set; } = "";
        public string Address { get; set; } = "";
        public string Contact { get; set; } = "";
        public int ShiftID { get; set; } = 0;
        /// <summary>
        /// Compared with enum_TASKS DELETE, INSERT and UPDATE. When it is not DELETE, a Tid above 0
        /// turns it into UPDATE.
        /// </summary>
        public int TASK { get; set; } = 0;
        /// <summary>
        /// After a save this holds -100 on failure. Otherwise it holds the Tid after an insert or
        /// update, or the row count from the line delete after a delete.
        /// </summary>
        public int RESULT { get; set; } = 0;
        /// <summary>
        /// Starts as an empty list, but GetTransactions sets it to null when ID is 0. On save, the
        /// stored lines are replaced by exactly this list.
        /// </summary>
        public List<TransactionDetail> transactionDetails { get; set; } = new List<TransactionDetail>();
        /// <summary>
        /// Holds only lines whose KOT column is 0. The save method writes transactionDetails and
        /// never this list.
        /// </summary>
        public List<TransactionDetail> kottransactionDetails { get; set; } = new List<TransactionDetail>();

        /// <summary>
        /// One line of a transaction. The readers fill most fields from a joined row. On insert,
        /// only the quantity, price, tax, discount, PID, KOT, staff and text fields come from here;
        /// TType, CDate, Location and ShiftID come from the header.
        /// </summary>
        public class TransactionDetail
        {
            public int td_id { get; set; } = 0;
            public int Srl { get; set; } = 0;
            /// <summary>
            /// Filled from the line's own tdid column. The owning header's id goes to Tid.
            /// </summary>
            public string td_tid { get; set; } = "";
            public string TType { get; set; } = "";
            public string td_pid { get; set; } = "";
            public decimal Qty { get; set; } = 0;
            public string Amount { get; set; } = "";
            /// <summary>
            /// Unit is the TPrice column, Cost is TCost, Vat is TTax and Vatper is TTaxPercentage.
            /// The writer maps them back to the same columns.
            /// </summary>
            public decimal Unit { get; set; } = 0;
            public decimal Cost { get; set; } = 0;
            public decimal Discount { get; set; } = 0;
            public decimal Vat { get; set; } = 0;
            public decimal Vatper { get; set; } = 0;
            public string Comments { get; set; } = "";
            public string Adons { get; set; } = "";
            public string Material { get; set; } = "";
            public string Size { get; set; } = "";
            public string Comments2 { get; set; } = "";
            public string AdonswPrice { get; set; } = "";
            public string td_vat { get; set; } = "";
            public string PName { get; set; } = "";
            public string PCode { get; set; } = "";
            public int PID { get; set; } = 0;
            /// <summary>
            /// Lines with KOT 0 are the ones GetTransactionDetailsKOT returns. The saved value
            /// comes from this field, so re-saved lines keep their flag.
            /// </summary>
            public int KOT { get; set; } = 0;
            public int StaffID { get; set; } = 0;
            public int Tid { get; set; } = 0;
            public string CDate { get; set; } = "";
            public string Location { get; set; } = "";
            /// <summary>
            /// Kept as a string on lines, unlike the integer ShiftID on the header.
            /// </summary>
            public string ShiftID { get; set; } = "";
            public string AccountName { get; set; } = "";
            public string arname { get; set; } = "";
            public string code { get; set; } = "";
            public string Mode { get; set; } = "";
        }

        /// <summary>
        /// Doubles each single quote so a value stays inside its quoted SQL literal, so it's
        /// becomes it''s. A null argument becomes an empty string through Convert.ToString.
        /// </summary>
        private static string SqlText(object value)
        {
            string text = Convert.ToString(value);
            return text == null ? "" : text.Replace("'", "''");
        }

        /// <summary>
        /// With ID 0, returns headers of type trantype without lines. With ID above 0, returns that
        /// one tid with both line lists loaded.
        /// </summary>
        public static List<Transaction> GetTransactions(int ID = 0, string d1 = "", string d2 = "", string trantype = "", string MODE = "")
        {
            // When d1 is empty, the test '' = '' is true and every date matches. Otherwise CDate
            // must fall between d1 and d2, inclusive at both ends, compared in the form the column
            // stores. d2 is only used when d1 is non-empty.
            string query = "SELECT TT.Srl,TT.tid,TT.Uid,TT.HoldStatus,TT.HoldValue,TT.Code,TT.TType,TT.Comments,TT.Comments2,TT.Discount,TT.Tax,TT.Total,TT.AccountID,TT.ModeID,TT.CDate,TT.Location,TT.ShiftID, TA.NAME AS ACCOUNTNAME,TF.name AS MODE, TA.Trn, TA.Address, TA.Contact,TT.DeliveryAccountID, DV.Name as DriverName,TT.DDate,TT.Status\r\n" +
                            "                            FROM TblTransactions TT \r\n" +
                            "                            LEFT OUTER JOIN TblAccounts DV ON TT.DeliveryAccountID = DV.ID\r\n" +
                            "                            LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n" +
                            "                            INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE'\r\n" +
                            "                            WHERE TT.TType = '" + SqlText(trantype) + "' AND ('" + SqlText(d1) + "'='' OR TT.CDate between '" + SqlText(d1) + "' and '" + SqlText(d2) + "')";

            // A positive ID replaces the whole query, so trantype and the date range no longer
            // filter anything.
            if (ID > 0)
            {
                query = "SELECT TT.Srl,TT.tid,TT.Uid,TT.HoldStatus,TT.HoldValue,TT.Code,TT.TType,TT.Comments,TT.Comments2,TT.Discount,TT.Tax,TT.Total,TT.AccountID,TT.ModeID,TT.CDate,TT.Location,TT.ShiftID, TA.NAME AS ACCOUNTNAME,TF.name AS MODE, TA.Trn, TA.Address, TA.Contact,TT.DeliveryAccountID, DV.Name as DriverName,TT.DDate,TT.Status\r\n" +
                           "                           FROM TblTransactions TT \r\n" +
                           "                           LEFT OUTER JOIN TblAccounts DV ON TT.DeliveryAccountID = DV.ID\r\n" +
                           "                           LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n" +
                           "                           INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE'\r\n" +
                           "                           WHERE TT.tid = " + ID.ToString();
            }

            List<Transaction> list = new List<Transaction>();
            // The DataTable is disposed when the loop ends, so the mapping must finish inside this
            // block.
            using (DataTable data = DBSetup.GetData(query))
            {
                foreach (DataRow Item in data.Rows)
                {
                    // The lines are fetched once per returned row, which in practice means only
                    // for the single-tid read. A list read leaves both line lists null, so callers
                    // iterating them must check for null first.
                    list.Add(new Transaction
                    {
                        Tid = Common.ConvertToInteger(Item["tid"]),
                        Srl = Common.ConvertToInteger(Item["Srl"]),
                        UID = Common.ConvertToString(Item["Uid"]),
                        HoldStatus = Common.ConvertToString(Item["HoldStatus"]),
                        HoldValue = Common.ConvertToString(Item["HoldValue"]),
                        Tcode = Common.ConvertToString(Item["Code"]),
                        Tcomments = Common.ConvertToString(Item["Comments"]),
                        Tcomments2 = Common.ConvertToString(Item["Comments2"]),
                        Discount = Common.ConvertToDecimal(Item["Discount"]),
                        Tax = Common.ConvertToDecimal(Item["Tax"]),
                        TotalAmount = Common.ConvertToDecimal(Item["Total"]),
                        AccountID = Common.ConvertToInteger(Item["AccountID"]),
                        ModeID = Common.ConvertToInteger(Item["ModeID"]),
                        Location = Common.ConvertToString(Item["Location"]),
                        ShiftID = Common.ConvertToInteger(Item["ShiftID"]),
                        AccountName = Common.ConvertToString(Item["ACCOUNTNAME"]),
                        Mode = Common.ConvertToString(Item["MODE"]),
                        CDate = Common.ConvertToString(Item["CDate"]),
                        Trn = Common.ConvertToString(Item["Trn"]),
                        Contact = Common.ConvertToString(Item["Contact"]),
                        Address = Common.ConvertToString(Item["Address"]),
                        DeliveryAccountID = Common.ConvertToInteger(Item["DeliveryAccountID"]),
                        DriverName = Common.ConvertToString(Item["DriverName"]),
                        DDate = Common.ConvertToString(Item["DDate"]),
                        Status = Common.ConvertToString(Item["Status"]),
                        transactionDetails = (ID == 0) ? null : Transaction.GetTransactionDetails(ID),
                        kottransactionDetails = (ID == 0) ? null : Transaction.GetTransactionDetailsKOT(ID)
                    });
                }
            }

            return list;
        }

        /// <summary>
        /// A tid of 0 returns null rather than an empty list, and so does a header read with no ID.
        /// </summary>
        public static List<TransactionDetail> GetTransactionDetails(int tid)
        {
            if (tid == 0)
            {
                return null;
            }

            List<TransactionDetail> list = new List<TransactionDetail>();
            // The default query takes product names from TblProducts. It applies to RETAIL and to
            // any BusinessType value not matched below.
            string query = "SELECT \r\n                                    TD.tdid ,TD.TType ,TD.Comments ,TD.Comments2 ,TD.TDiscount ,TD.TTax ,TD.TTaxPercentage ,TD.TPrice ,TD.TCost ,TD.TQty ,TD.PID ,TD.KOT ,TD.StaffID ,TD.TID ,TD.CDate ,TD.Location ,TD.ShiftID ,TA.NAME as AccountName,TP.name as PName,TP.arname,TP.code,TF.name as Mode,TD.Adons,TD.Material,TD.Size\r\n                                    FROM \r\n                                    TblTransactionsDetails TD \r\n                                    INNER JOIN TblTransactions TT ON TT.tid = TD.TID\r\n                                    LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                                    LEFT OUTER JOIN TblProducts TP ON TD.PID = TP.ID\r\n                                    INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE' WHERE TD.TID = " + tid.ToString();
            
            // The comparison is an exact, case-sensitive string match, so a lower-case "fnb" falls
            // back to the default TblProducts query.
            if (Common.BusinessType == "RETAIL")
            {
                query = "SELECT \r\n                                    TD.tdid ,TD.TType ,TD.Comments ,TD.Comments2 ,TD.TDiscount ,TD.TTax ,TD.TTaxPercentage ,TD.TPrice ,TD.TCost ,TD.TQty ,TD.PID ,TD.KOT ,TD.StaffID ,TD.TID ,TD.CDate ,TD.Location ,TD.ShiftID ,TA.NAME as AccountName,TP.name as PName,TP.arname,TP.code,TF.name as Mode,TD.Adons,TD.Material,TD.Size\r\n                                    FROM \r\n                                    TblTransactionsDetails TD \r\n                                    INNER JOIN TblTransactions TT ON TT.tid = TD.TID\r\n                                    LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                                    LEFT OUTER JOIN TblProducts TP ON TD.PID = TP.ID\r\n                                    INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE' WHERE TD.TID = " + tid.ToString();

            }
            else if(Common.BusinessType == "FNB")
            {
                // FNB, TAILOR, LAUNDRY and SALON all look up names in TblMenu and also select
                // TT.Srl. The mapping below does not read Srl, so detail Srl stays 0 on this path.
                query = "SELECT \r\n                                    TT.Srl,TD.tdid ,TD.TType ,TD.Comments ,TD.Comments2 ,TD.TDiscount ,TD.TTax ,TD.TTaxPercentage ,TD.TPrice ,TD.TCost ,TD.TQty ,TD.PID ,TD.KOT ,TD.StaffID ,TD.TID ,TD.CDate ,TD.Location ,TD.ShiftID ,TA.NAME as AccountName,TP.name as PName,TP.arname,TP.code,TF.name as Mode,TD.Adons,TD.Material,TD.Size\r\n                                    FROM \r\n                                    TblTransactionsDetails TD \r\n                                    INNER JOIN TblTransactions TT ON TT.tid = TD.TID\r\n                                    LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                                    LEFT OUTER JOIN TblMenu TP ON TD.PID = TP.ID\r\n                                    INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE' WHERE TD.TID = " + tid.ToString();

            }
            else if (Common.BusinessType == "TAILOR")
            {
                query = "SELECT \r\n                                    TT.Srl,TD.tdid ,TD.TType ,TD.Comments ,TD.Comments2 ,TD.TDiscount ,TD.TTax ,TD.TTaxPercentage ,TD.TPrice ,TD.TCost ,TD.TQty ,TD.PID ,TD.KOT ,TD.StaffID ,TD.TID ,TD.CDate ,TD.Location ,TD.ShiftID ,TA.NAME as AccountName,TP.name as PName,TP.arname,TP.code,TF.name as Mode,TD.Adons,TD.Material,TD.Size\r\n                                    FROM \r\n                                    TblTransactionsDetails TD \r\n                                    INNER JOIN TblTransactions TT ON TT.tid = TD.TID\r\n                                    LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                                    LEFT OUTER JOIN TblMenu TP ON TD.PID = TP.ID\r\n                                    INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE' WHERE TD.TID = " + tid.ToString();

            }
            else if (Common.BusinessType == "LAUNDRY")
            {
                query = "SELECT \r\n                                    TT.Srl,TD.tdid ,TD.TType ,TD.Comments ,TD.Comments2 ,TD.TDiscount ,TD.TTax ,TD.TTaxPercentage ,TD.TPrice ,TD.TCost ,TD.TQty ,TD.PID ,TD.KOT ,TD.StaffID ,TD.TID ,TD.CDate ,TD.Location ,TD.ShiftID ,TA.NAME as AccountName,TP.name as PName,TP.arname,TP.code,TF.name as Mode,TD.Adons,TD.Material,TD.Size\r\n                                    FROM \r\n                                    TblTransactionsDetails TD \r\n                                    INNER JOIN TblTransactions TT ON TT.tid = TD.TID\r\n                                    LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                                    LEFT OUTER JOIN TblMenu TP ON TD.PID = TP.ID\r\n                                    INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE' WHERE TD.TID = " + tid.ToString();
            }
            else if (Common.BusinessType == "SALON")
            {
                query = "SELECT \r\n                                    TT.Srl,TD.tdid ,TD.TType ,TD.Comments ,TD.Comments2 ,TD.TDiscount ,TD.TTax ,TD.TTaxPercentage ,TD.TPrice ,TD.TCost ,TD.TQty ,TD.PID ,TD.KOT ,TD.StaffID ,TD.TID ,TD.CDate ,TD.Location ,TD.ShiftID ,TA.NAME as AccountName,TP.name as PName,TP.arname,TP.code,TF.name as Mode,TD.Adons,TD.Material,TD.Size\r\n                                    FROM \r\n                                    TblTransactionsDetails TD \r\n                                    INNER JOIN TblTransactions TT ON TT.tid = TD.TID\r\n                                    LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                                    LEFT OUTER JOIN TblMenu TP ON TD.PID = TP.ID\r\n                                    INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE' WHERE TD.TID = " + tid.ToString();
            }

            // Both INNER JOINs apply here. A line whose header row is gone, or whose header mode
            // has no flat-file entry, is not returned.
            using (DataTable data = DBSetup.GetData(query))
            {
                foreach (DataRow dr in data.Rows)
                {
                    list.Add(new TransactionDetail
                    {
                        td_tid = Common.ConvertToString(dr["tdid"]),
                        TType = Common.ConvertToString(dr["TType"]),
                        Comments = Common.ConvertToString(dr["Comments"]),
                        Comments2 = Common.ConvertToString(dr["Comments2"]),
                        Discount = Common.ConvertToDecimal(dr["TDiscount"]),
                        Vat = Common.ConvertToDecimal(dr["TTax"]),
                        Vatper = Common.ConvertToDecimal(dr["TTaxPercentage"]),
                        Unit = Common.ConvertToDecimal(dr["TPrice"]),
                        Cost = Common.ConvertToDecimal(dr["TCost"]),
                        Qty = Common.ConvertToDecimal(dr["TQty"]),
                        PID = Common.ConvertToInteger(dr["PID"]),
                        KOT = Common.ConvertToInteger(dr["KOT"]),
                        StaffID = Common.ConvertToInteger(dr["StaffID"]),
                        Tid = Common.ConvertToInteger(dr["TID"]),
                        CDate = Common.ConvertToString(dr["CDate"]),
                        Location = Common.ConvertToString(dr["Location"]),
                        ShiftID = Common.ConvertToString(dr["ShiftID"]),
                        AccountName = Common.ConvertToString(dr["AccountName"]),
                        PName = Common.ConvertToString(dr["PName"]),
                        arname = Common.ConvertToString(dr["arname"]),
                        code = Common.ConvertToString(dr["code"]),
                        Mode = Common.ConvertToString(dr["Mode"]),
                        Adons = Common.ConvertToString(dr["Adons"]),
                        Material = Common.ConvertToString(dr["Material"]),
                        Size = Common.ConvertToString(dr["Size"])
                    });
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the same shape as GetTransactionDetails, but only lines with KOT = 0. A tid of 0
        /// returns null.
        /// </summary>
        public static List<TransactionDetail> GetTransactionDetailsKOT(int tid)
        {
            if (tid == 0)
            {
                return null;
            }

            List<TransactionDetail> list = new List<TransactionDetail>();
            // This query always joins TblMenu, whatever BusinessType is. It selects no Material or
            // Size, so those fields stay "" on these lines.
            string query = "SELECT \r\n                                    TT.Srl,TD.tdid ,TD.TType ,TD.Comments ,TD.Comments2 ,TD.TDiscount ,TD.TTax ,TD.TTaxPercentage ,TD.TPrice ,TD.TCost ,TD.TQty ,TD.PID ,TD.KOT ,TD.StaffID ,TD.TID ,TD.CDate ,TD.Location ,TD.ShiftID ,TA.NAME as AccountName,TP.name as PName,TP.arname,TP.code,TF.name as Mode,TD.Adons\r\n                                    FROM \r\n                                    TblTransactionsDetails TD \r\n                                    INNER JOIN TblTransactions TT ON TT.tid = TD.TID\r\n                                    LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                                    LEFT OUTER JOIN TblMenu TP ON TD.PID = TP.ID\r\n                                    INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE' WHERE TD.KOT = 0 and  TD.TID = " + tid.ToString();

            using (DataTable data = DBSetup.GetData(query))
            {
                foreach (DataRow dr in data.Rows)
                {
                    // Unlike the other detail reader, this mapping copies the header's Srl onto
                    // each line.
                    list.Add(new TransactionDetail
                    {
                        td_tid = Common.ConvertToString(dr["tdid"]),
                        Srl = Common.ConvertToInteger(dr["Srl"]),
                        TType = Common.ConvertToString(dr["TType"]),
                        Comments = Common.ConvertToString(dr["Comments"]),
                        Comments2 = Common.ConvertToString(dr["Comments2"]),
                        Discount = Common.ConvertToDecimal(dr["TDiscount"]),
                        Vat = Common.ConvertToDecimal(dr["TTax"]),
                        Vatper = Common.ConvertToDecimal(dr["TTaxPercentage"]),
                        Unit = Common.ConvertToDecimal(dr["TPrice"]),
                        Cost = Common.ConvertToDecimal(dr["TCost"]),
                        Qty = Common.ConvertToDecimal(dr["TQty"]),
                        PID = Common.ConvertToInteger(dr["PID"]),
                        KOT = Common.ConvertToInteger(dr["KOT"]),
                        StaffID = Common.ConvertToInteger(dr["StaffID"]),
                        Tid = Common.ConvertToInteger(dr["TID"]),
                        CDate = Common.ConvertToString(dr["CDate"]),
                        Location = Common.ConvertToString(dr["Location"]),
                        ShiftID = Common.ConvertToString(dr["ShiftID"]),
                        AccountName = Common.ConvertToString(dr["AccountName"]),
                        PName = Common.ConvertToString(dr["PName"]),
                        arname = Common.ConvertToString(dr["arname"]),
                        code = Common.ConvertToString(dr["code"]),
                        Mode = Common.ConvertToString(dr["Mode"]),
                        Adons = Common.ConvertToString(dr["Adons"])

                    });
                }
            }

            return list;
        }

        /// <summary>
        /// Saves or deletes one transaction and returns RESULT. Callers read the new id from the
        /// return value or from Tid, and -100 means the header write failed.
        /// </summary>
        public static int InsertUpdateDeleteTransaction(Transaction transaction)
        {
            // This runs before the task check, so it also changes the caller's object when the
            // task is a delete.
            if (transaction.DDate == "")
            {
                transaction.DDate = Common.ConvertToSQLDateString(DateTime.Now);
            }

            // DELETE is checked before the Tid override below, so it runs whatever Tid holds. A
            // Tid of 0 targets rows stored with tid 0.
            if (transaction.TASK == (int)enum_TASKS.DELETE)
            {
                // The header is removed before its lines, and its ledger rows go with them. RESULT
                // is overwritten by the line delete, so the caller gets the number of lines
                // removed, not the header count.
                transaction.RESULT = DBSetup.ExecuteNonQuery("Delete from TblTransactions WHERE  tid = " + transaction.Tid.ToString() + "");
                transaction.RESULT = DBSetup.ExecuteNonQuery("Delete from TblTransactionsDetails WHERE  TID = " + transaction.Tid.ToString() + "");
                DBSetup.ExecuteNonQuery("Delete from TblFlatFileGL WHERE  tid = " + transaction.Tid.ToString() + "");
                return transaction.RESULT;
            }
            else
            {

                // For example, with TASK set to INSERT and Tid 12, the code updates row 12 instead
                // of adding a new row.
                if (transaction.Tid > 0)
                {
                    transaction.TASK = (int)enum_TASKS.UPDATE;
                }

                if (transaction.TASK == (int)enum_TASKS.INSERT)
                {
                    // Uid comes from the logged-in user, not from the UID property. Srl is the
                    // number of TblTransactions rows in the logged-in user's shift plus one (4
                    // existing rows give 5). That count uses LoggedInUserShiftID, not the ShiftID
                    // being stored.
                    transaction.RESULT = DBSetup.ExecuteNonQuery("insert into TblTransactions (Uid,HoldStatus,HoldValue,Code,TType,Comments,Comments2,Discount,Tax,Total,AccountID,ModeID,CDate,Location,ShiftID,ModeAccountID,DeliveryAccountID,Srl,Status,DDate) values ('" + SqlText(Common.LoggedInUser) + "','" + SqlText(Common.ConvertToString(transaction.HoldStatus)) + "','" +
                        SqlText(Common.ConvertToString(transaction.HoldValue)) + "','" + SqlText(Common.ConvertToString(transaction.Tcode)) + "','" + SqlText(Common.ConvertToString(transaction.TranType)) + "','" +
                        SqlText(Common.ConvertToString(transaction.Tcomments)) + "','" + SqlText(Common.ConvertToString(transaction.Tcomments2)) + "'," + Common.ConvertToDecimal(transaction.Discount).ToString(CultureInfo.InvariantCulture) + "," + Common.ConvertToDecimal(transaction.Tax).ToString(CultureInfo.InvariantCulture) + "," + Common.ConvertToDecimal(transaction.TotalAmount).ToString(CultureInfo.InvariantCulture) + "," + Common.ConvertToInteger(transaction.AccountID).ToString() + "," +
                        Common.ConvertToInteger(transaction.ModeID).ToString() + ",'" + Common.ConvertToSQLDateString(transaction.CDate) + "','" + SqlText(Common.ConvertToString(transaction.Location)) + "'," + Common.ConvertToInteger(transaction.ShiftID).ToString() + "," + Common.ConvertToInteger(transaction.ModeAccountID).ToString() + "," + Common.ConvertToInteger(transaction.DeliveryAccountID).ToString() + ","+Common.GetValuefromTable("SELECT  Count(*)+1 as ID FROM TblTransactions WHERE ShiftID = " + Common.LoggedInUserShiftID.ToString(), "ID") +",'"+ SqlText(Common.ConvertToString(transaction.Status)) + "','" + Common.ConvertToSQLDateString(transaction.DDate) + "') ");
                    // The new tid is this insert's own rowid on the shared connection, whatever
                    // other terminals insert meanwhile. A failed insert leaves Tid at 0.
                    if (transaction.RESULT != -100)
                    {
                        transaction.Tid = Common.ConvertToInteger(Common.GetValuefromTable("select last_insert_rowid() as ID", "ID"));
                    }
                }
                else if (transaction.TASK == (int)enum_TASKS.UPDATE)
                {
                    // The update rewrites every header column except Uid, Code, TType and Srl,
                    // which keep the values set at insert.
                    transaction.RESULT = DBSetup.ExecuteNonQuery("update TblTransactions set HoldStatus = '" + SqlText(Common.ConvertToString(transaction.HoldStatus)) + "',HoldValue='" + SqlText(Common.ConvertToString(transaction.HoldValue)) + "',Comments='" +
                        SqlText(Common.ConvertToString(transaction.Tcomments)) + "',Comments2='" + SqlText(Common.ConvertToString(transaction.Tcomments2)) +
                        "',Discount=" + Common.ConvertToDecimal(transaction.Discount).ToString(CultureInfo.InvariantCulture) + ",Tax=" + Common.ConvertToDecimal(transaction.Tax).ToString(CultureInfo.InvariantCulture) + ",Total=" +
                        Common.ConvertToDecimal(transaction.TotalAmount).ToString(CultureInfo.InvariantCulture) + ",AccountID=" + Common.ConvertToInteger(transaction.AccountID).ToString() + ",ModeID=" + Common.ConvertToInteger(transaction.ModeID).ToString() +
                        ",CDate='" + Common.ConvertToSQLDateString(transaction.CDate) + "',Location='" + SqlText(Common.ConvertToString(transaction.Location)) + "',ShiftID=" + Common.ConvertToInteger(transaction.ShiftID).ToString() +
                        ",ModeAccountID=" + Common.ConvertToInteger(transaction.ModeAccountID).ToString() +
                        " ,DeliveryAccountID=" + Common.ConvertToInteger(transaction.DeliveryAccountID).ToString() +
                        " ,Status='" + SqlText(Common.ConvertToString(transaction.Status)) + "'" +
                        " ,DDate='" + Common.ConvertToSQLDateString(transaction.DDate) + "'" +
                        " where tid = " + Common.ConvertToInteger(transaction.Tid).ToString() + "");
                }

                // A failed header insert or update returns -100 before any line is touched.
                if (transaction.RESULT == -100)
                {
                    return transaction.RESULT;
                }

                // The existing lines are always deleted and then re-inserted from the list. Line
                // tdid values therefore change on every save, and a null transactionDetails leaves
                // the header with no lines.
                DBSetup.ExecuteNonQuery("Delete from TblTransactionsDetails where TID = " + transaction.Tid.ToString() + "");
                if (transaction.transactionDetails != null)
                {
                    foreach (TransactionDetail td in transaction.transactionDetails)
                    {
                        // Each insert overwrites RESULT. The tid used is the one just set by the
                        // insert or passed in for the update.
                        transaction.RESULT = DBSetup.ExecuteNonQuery("insert into TblTransactionsDetails (tid,TType,Comments,Comments2,TDiscount,TTax,TTaxPercentage,TPrice,TCost,TQty,PID,KOT,StaffID,CDate,Location,ShiftID,Adons,Material,Size) values (" + transaction.Tid.ToString() + ",'" + SqlText(Common.ConvertToString(transaction.TranType)) + "','"
                       + SqlText(Common.ConvertToString(td.Comments)) + "','" + SqlText(Common.ConvertToString(td.Comments2)) + "'," + Common.ConvertToDecimal(td.Discount).ToString(CultureInfo.InvariantCulture) + "," +
                       Common.ConvertToDecimal(td.Vat).ToString(CultureInfo.InvariantCulture) + "," + Common.ConvertToDecimal(td.Vatper).ToString(CultureInfo.InvariantCulture) + "," + Common.ConvertToDecimal(td.Unit).ToString(CultureInfo.InvariantCulture) + "," +
                       Common.ConvertToDecimal(td.Cost).ToString(CultureInfo.InvariantCulture) + "," + Common.ConvertToDecimal(td.Qty).ToString(CultureInfo.InvariantCulture) + "," + Common.ConvertToInteger(td.PID).ToString() + "," +
                       Common.ConvertToInteger(td.KOT).ToString() + "," + Common.ConvertToInteger(td.StaffID).ToString() + ",'" + Common.ConvertToSQLDateString(transaction.CDate) + "','" + SqlText(Common.ConvertToString(transaction.Location)) + "'," + Common.ConvertToInteger(transaction.ShiftID).ToString() + ",'" +
                       SqlText(Common.ConvertToString(td.Adons)) + "','" + SqlText(Common.ConvertToString(td.Material)) + "','" + SqlText(Common.ConvertToString(td.Size)) + "') ");
                    }
                }
                // Only the last line insert decides the outcome: if it returned -100, that is what
                // the caller gets. With no lines, the header's result stands. Otherwise the result
                // becomes the Tid.
                if (transaction.RESULT != -100)
                {
                    transaction.RESULT = transaction.Tid;
                }
                // After an insert with three lines whose last insert succeeds, for example, this
                // returns the new Tid and not a count.
                return transaction.RESULT;
            }
        }
    }
}
