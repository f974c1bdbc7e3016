/*
 * Lists, searches and saves account records held in TblAccounts. GetAccount and SearchAccounts
 * copy the same column set onto AccountsQuick objects, and InsertUpdateDeleteAccount picks delete,
 * insert or update from TASK and ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MeltaNor.Common
{
    /// <summary>
    /// Contact maps to Phone, AType to Type and ALimit to LIMIT, and COA is not read from the
    /// table.
    /// </summary>
    public class AccountsQuick
    {
        public int AccountID { get; set; } = 0;
        public string AccountName { get; set; } = "";
        public string TRN { get; set; } = "";
        public string Address { get; set; } = "";
        public string Phone { get; set; } = "";
        public string Type { get; set; } = "";
        public string COA { get; set; } = "";
        public string LIMIT { get; set; } = "";
        public int ID { get; set; } = 0;
        public int TASK { get; set; } = 0;
        public int RESULT { get; set; } = 0;
        /// <summary>
        /// Maps null to an empty string and doubles single quotes before a value is placed inside a
        /// quoted literal.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        /// <summary>
        /// With no ID, every account is returned sorted by Name; with an ID above zero, only that
        /// row is returned. Code and IsActive are selected but not copied onto the result, so the
        /// list holds active and inactive accounts alike.
        /// </summary>
        public static List<AccountsQuick> GetAccount(int ID = 0)
        {
            string strSQL = "SELECT id,Code,Name,Trn,Address,Contact,AType,ALimit,IsActive FROM TblAccounts order by Name";
            if (ID > 0)
            {
                strSQL = "SELECT id,Code,Name,Trn,Address,Contact,AType,ALimit,IsActive FROM TblAccounts WHERE id = " + ID.ToString();
            }
            List<AccountsQuick> list = new List<AccountsQuick>();
            using (DataTable dt = DBSetup.GetData(strSQL))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    list.Add(new AccountsQuick()
                    {
                        AccountID = Common.ConvertToInteger(dr["id"]),
                        AccountName = Common.ConvertToString(dr["Name"]),
                        TRN = Common.ConvertToString(dr["Trn"]),
                        Address = Common.ConvertToString(dr["Address"]),
                        Phone = Common.ConvertToString(dr["Contact"]),
                        Type = Common.ConvertToString(dr["AType"]),
                        LIMIT = Common.ConvertToString(dr["ALimit"]),
                    });
                }
            }
            return list;
        }
        public static List<AccountsQuick> SearchAccounts(string search)
        {
            // Matches the text anywhere within Name, so an empty search matches every non-null
            // Name. The results come in no set order.
            string strSQL = "SELECT id,Code,Name,Trn,Address,Contact,AType,ALimit,IsActive FROM TblAccounts WHERE (Name like '%" + EscapeSql(search) + "%')";

            List<AccountsQuick> list = new List<AccountsQuick>();
            using (DataTable dt = DBSetup.GetData(strSQL))
            {
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        list.Add(new AccountsQuick()
                        {
                            AccountID = Common.ConvertToInteger(dr["id"]),
                            AccountName = Common.ConvertToString(dr["Name"]),
                            TRN = Common.ConvertToString(dr["Trn"]),
                            Address = Common.ConvertToString(dr["Address"]),
                            Phone = Common.ConvertToString(dr["Contact"]),
                            Type = Common.ConvertToString(dr["AType"]),
                            LIMIT = Common.ConvertToString(dr["ALimit"]),
                        });
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// The order of the checks matters. DELETE is handled first and returns at once; then any
        /// ID above zero forces UPDATE even when TASK says INSERT, so an insert runs only for ID 0
        /// with TASK INSERT. If neither branch applies, RESULT is returned as it came in.
        /// </summary>
        public static int InsertUpdateDeleteAccount(AccountsQuick accountDetails)
        {
            if (accountDetails.TASK == (int)(enum_TASKS.DELETE))
            {
                accountDetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblAccounts WHERE id = " + accountDetails.ID.ToString());
                return accountDetails.RESULT;
            }

            if (accountDetails.ID > 0) { accountDetails.TASK = (int)(enum_TASKS.UPDATE); }

            //Start INSERT
            if (accountDetails.TASK == (int)(enum_TASKS.INSERT))
            {
                // COA is set on the object only; the insert column list does not include it.
                accountDetails.COA = "0";
                // New accounts are always written with IsActive 1, and id is not in the column
                // list.
                accountDetails.RESULT = DBSetup.ExecuteNonQuery("insert into TblAccounts (Name,Trn,Address,Contact,AType,ALimit,IsActive) values " +
                    "('" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.AccountName)) + "','" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.TRN)) + "'," +
                    "'" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.Address)) + "'," +
                    "'" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.Phone)) +
                    "','" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.Type)) +
                    "','" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.LIMIT)) + "',1)");

            }
            // End INSERT

            // Start UPDATE
            if (accountDetails.TASK == (int)(enum_TASKS.UPDATE))
            {
                // AType is not in the SET list, so an account's type stays as inserted, and
                // IsActive is left untouched as well.
                accountDetails.RESULT = DBSetup.ExecuteNonQuery("update TblAccounts set Name='" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.AccountName)) + "'," +
                    "Trn='" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.TRN)) + "'," +
                    "Address='" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.Address)) + "',Contact='" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.Phone)) + "'," +
                    "ALimit='" + EscapeSql(Common.ConvertToUpperCaseString(accountDetails.LIMIT)) + "' where id = " + accountDetails.ID.ToString());
            }
            // End
            return accountDetails.RESULT;
        }
    }
}
