/*
 * Keeps one shared static SQL Server connection and sends every query through it. Each data method
 * first calls ControlConnection, which builds and opens a new connection from ConnectionString
 * only while the current one is closed, and CloseConnection closes it for all callers. Most data
 * lives in the single TblFlatFile table, where rows are told apart by entityname and, for 'class'
 * rows, by type; CreateConnection seeds that table with lookup rows and SP_Data_Add_Edit inserts
 * or updates one row with parameters. The read helpers fill a DataTable or return the first row's
 * "cnt" column, and the account-id getters build on that. Most methods log errors through
 * Common.WriteToErrorLog and return a sentinel value instead of rethrowing, but the ExecuteProc
 * overloads let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Data.SqlClient;
namespace MeltaNor.Common
{
    /// <summary>
    /// Only static members, so the connection and settings below are shared by every caller in the
    /// process.
    /// </summary>
    class OnlineDB
    {
        public static string INSTALL_PATH = "";
        //  C:\\MeltaNor\\
        public static string path = System.IO.Path.GetPathRoot(System.Environment.SystemDirectory + System.IO.Path.DirectorySeparatorChar);

        /// <summary>
        /// path is the drive root of the system directory, which already ends in a separator, for
        /// example C:\ when Windows is on C:, so the appended text follows that root directly.
        /// </summary>
        public static string dbpath = path + "\\MeltaNor\\StackLattev1.sqlite";
        public static string installeddir = path + "\\MeltaNor";

        /// <summary>
        /// Starts as an empty, closed connection, so the first ControlConnection call replaces it
        /// with one built from ConnectionString.
        /// </summary>
        public static SqlConnection m_dbConnection = new SqlConnection();

        /// <summary>
        /// Read only when ControlConnection builds a new connection, so a change here applies at
        /// the next reopen and not to a connection that is already open.
        /// </summary>
        public static string ConnectionString = "Data Source=sqlserver.example;Initial Catalog=LabourSupply;Integrated Security=False;User Id=YOUR_USER_ID;Password=YOUR_PASSWORD";
        /// <summary>
        /// Acts only when the state is Closed; any other state leaves the current object alone. An
        /// exception from Open is not caught and reaches the caller, so the value true is returned
        /// only after success or when no open was needed.
        /// </summary>
        public static bool ControlConnection()
        {
            if (MeltaNor.Common.OnlineDB.m_dbConnection.State == ConnectionState.Closed)
            {
                // A new object is created rather than reopening the old one, so each reopen picks
                // up the current ConnectionString.
                MeltaNor.Common.OnlineDB.m_dbConnection = new SqlConnection(MeltaNor.Common.OnlineDB.ConnectionString);
                MeltaNor.Common.OnlineDB.m_dbConnection.Open();


            }
           return true;

        }
        public static void CloseConnection()
        {
            // Closing an already closed connection is skipped, and the closed object is kept until
            // the next ControlConnection replaces it.
            if (MeltaNor.Common.OnlineDB.m_dbConnection.State == ConnectionState.Open)
            {
                MeltaNor.Common.OnlineDB.m_dbConnection.Close();
            }
        }
        /// <summary>
        /// Seeds TblFlatFile with lookup rows. Each insert runs on its own through ExecuteNonQuery,
        /// so a failing statement is logged, returns -100 and the rest still run. Nothing checks
        /// for existing rows, so a second call adds a second copy of every row. The method returns
        /// false whatever happens.
        /// </summary>
        public static bool CreateConnection()
        {
            // Chart-of-accounts groups: int1 carries the group number that the ACCOUNTTYPE rows
            // below point back to.
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',1,'Current Assets')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',2,'Fixed Assets')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',4,'Current Laibilities')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',7,'Revenue Accoutns')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',8,'Cost of Goods Sold')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',9,'Expenses')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',10,'Petty Cash')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',11,'Accounts Receivable')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',13,'Inventory')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',19,'Accounts Payable')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',52,'Bank Account')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',54,'Owner Equity')");


            // Business types: name is the specific kind and name2 the broader group it belongs to,
            // for example SUPERMARKET and GROCERY both under RETAIL.
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','RESTAURANT','RESTAURANT','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','CEFATERIA','RESTAURANT','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','COFFEE SHOP','RESTAURANT','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','FOOD TRUCK','RESTAURANT','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','SUPERMARKET','RETAIL','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','HYPERMARKET','RETAIL','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','GROCERY','RETAIL','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','SALON','SALON','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','LAUNDRY','LAUNDRY','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','MOBILE SHOP','RETAIL','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','ORGANIZATION','RETAIL','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','COMPANY','RETAIL','BTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','ACCOUNTING PURPOSE','RETAIL','BTYPE')");

            // Account types: int1 matches a COA group number above, for example CUSTOMER 11 to
            // 'Accounts Receivable' and SUPPLIER 19 to 'Accounts Payable'. Both EXPENSE and TAX
            // EXPENSE use 9.
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',10,'PETTY CASH','PETTY CASH','ACCOUNTTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',11,'CUSTOMER','CUSTOMER','ACCOUNTTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',19,'SUPPLIER','SUPPLIER','ACCOUNTTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',9,'EXPENSE','EXPENSE','ACCOUNTTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',9,'TAX EXPENSE','TAX EXPENSE','ACCOUNTTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',52,'BANK','BANK','ACCOUNTTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',7,'REVENUE','REVENUE','ACCOUNTTYPE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',54,'OWNER','OWNER','ACCOUNTTYPE')");
            //entities
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','CASH','1','MODE')");
            // The MODE rows, starting with CASH above, keep their numeric code as text '1' to '5'
            // in name2, not in int1.
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','BANK','2','MODE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','CREDIT','3','MODE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','SPLIT','4','MODE')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','HOLD','5','MODE')");

            // Unit rows repeat the same text in name and name2.
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','PCS','PCS','UNIT')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','KG','KG','UNIT')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','CARTON','CARTON','UNIT')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','PACK','PACK','UNIT')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','LTR','LTR','UNIT')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','MG','MG','UNIT')");

            
            // One 'tranfile' row per short code, each starting with amount1 1000 and an empty
            // name2.
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','PU','',1000)");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','S','',1000)");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','PV','',1000)");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','RV','',1000)");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','GIN','',1000)");

            // Account rows: Code is what the Get…ID methods below filter on. GetSaleRevenueID
            // finds 'SALES REVENUE' by code REVENUE, and GetInventoryAccountID finds INVENTORY by
            // code OTHER.
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,Code,Code2) values ('account','PETTY CASH','PETTY CASH','')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,Code,Code2) values ('account','BANK ACCOUNT','BANK','')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,Code,Code2) values ('account','COMPANY CASH','OWNER','')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,Code,Code2) values ('account','SALES REVENUE','REVENUE','')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,Code,Code2) values ('account','TAX EXPENSE','TAX EXPENSE','')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,Code,Code2) values ('account','SHOP EXPENSE','EXPENSE','')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,Code,Code2) values ('account','INVENTORY','OTHER','')");
            MeltaNor.Common.OnlineDB.ExecuteNonQuery("insert into TblFlatFile (entityname,name,Code,Code2) values ('account','OPENING STOCK','SUPPLIER','')");

            int InsertedID;
            int IsError;
            string ErrorMsg;
            
            // ExistanceID "0" makes each call an insert, created by 100, with Amount1, Int1 and
            // Active set to 1 and empty dates replaced by the current time. Only entityname
            // differs between the first three calls. The out values are overwritten by each call
            // and are not read here.
            SP_Data_Add_Edit(100, "Admin", "Admin", "123", "", "", "", "", "", "", "", "", "1", "0", "0", "0", "0", "0", "1", "0", "0", "0", "0", "0", "", "", "", "1", "0", 0, "agent", out InsertedID, out IsError, out ErrorMsg);
            SP_Data_Add_Edit(100, "Admin", "Admin", "123", "", "", "", "", "", "", "", "", "1", "0", "0", "0", "0", "0", "1", "0", "0", "0", "0", "0", "", "", "", "1", "0", 0, "printer", out InsertedID, out IsError, out ErrorMsg);
            SP_Data_Add_Edit(100, "Admin", "Admin", "123", "", "", "", "", "", "", "", "", "1", "0", "0", "0", "0", "0", "1", "0", "0", "0", "0", "0", "", "", "", "1", "0", 0, "printers", out InsertedID, out IsError, out ErrorMsg);
            // Name holds Common.Encrypt of today's month, day and year, without zero padding,
            // joined by slashes.
            SP_Data_Add_Edit(100, Common.Encrypt(System.DateTime.Now.Month.ToString() + "/" + System.DateTime.Now.Day.ToString() + "/" + System.DateTime.Now.Year.ToString()), "Admin", "123", "", "", "", "", "", "", "", "", "1", "0", "0", "0", "0", "0", "1", "0", "0", "0", "0", "0", "", "", "", "1", "0", 0, "configure", out InsertedID, out IsError, out ErrorMsg);
            return false;

        }
        /// <summary>
        /// Adds or edits one TblFlatFile row and returns its id, or 0 when the insert, update or
        /// parse fails. Errors are logged, set IsError and ErrorMsg, and are not rethrown.
        /// </summary>
        public static int SP_Data_Add_Edit(int loggedId, string Name, string Name2, string Type, string Type2, string Code, string Code2, string URL, string URL2, string URL3, string URL4, string URL5, string Amount1, string Amount2, string Amount3, string Amount4, string Amount5, string Amount6, string Int1, string Int2, string Int3, string Flag1, string Flag2, string Flag3, string Date1, string Date2, string ModDate, string Active, string ExistanceID, int TypeID, string EntityName, out int InsertedID, out int IsError, out string ErrorMsg)
        {
            // Out parameters are set before anything can fail, so a successful call reports id 0
            // until a branch assigns it, IsError 0 and an empty message.
            InsertedID = 0;
            IsError = 0;
            ErrorMsg = "";
            string sql = "";
            // Called outside the try, so a failure to open the connection reaches the caller
            // instead of setting IsError.
            ControlConnection();
            try
            {
                // One timestamp with milliseconds serves both the defaulted dates and the literal
                // created and modified dates, so all of them match within a call.
                string currentDateTime = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                // A null date string throws here, inside the try, so it ends in the catch with
                // IsError 1 and no row is written.
                if (Date1.Equals(""))
                    Date1 = currentDateTime;
                if (Date2.Equals(""))
                    Date2 = currentDateTime;


                if (ModDate.Equals(""))
                    ModDate = currentDateTime;
                // The text "0" selects an insert; any other value is taken as the id of the row to
                // update.
                if (ExistanceID.Equals("0"))
                {
                    // The insert writes currentDateTime for both createddate and modifieddate and
                    // never references @ModifiedDate, so a passed ModDate only affects updates.
                    // loggedId is an int joined in as text. SCOPE_IDENTITY in the same batch
                    // returns the identity created by this insert.
                    sql = "insert into TblFlatFile (Name,Name2,Type,Type2,Code,Code2,Url,Url2,Url3,Url4,Url5,Amount1,Amount2,Amount3,Amount4,Amount5,Amount6,flag1,int1,int2,int3,date1,date2,createddate,modifieddate,active,createdby,entityname) " +
"values (@Name,@Name2,@Type,@Type2,@Code,@Code2,@Url,@Url2,@Url3,@Url4,@Url5," +
"@Amount1,@Amount2,@Amount3,@Amount4,@Amount5,@Amount6," +
"@Flag1,@Int1,@Int2,@Int3," +
"@Date1,@Date2,'" + currentDateTime + "','" + currentDateTime + "',@Active," + loggedId.ToString() + ",@EntityName); SELECT SCOPE_IDENTITY()";
                    var cmd = new SqlCommand(sql, m_dbConnection);
                    AddTextParameters(cmd, Name, Name2, Type, Type2, Code, Code2, URL, URL2, URL3, URL4, URL5, Date1, Date2, ModDate, EntityName);
                    AddValueParameters(cmd, Amount1, Amount2, Amount3, Amount4, Amount5, Amount6, Flag1, Int1, Int2, Int3, Active);
                    // The batch returns this insert's own identity, read on this connection.
                    InsertedID = Common.ConvertToInteger(cmd.ExecuteScalar());
                }
                else
                {
                    // The update leaves int1 to int3, entityname and createddate as they were,
                    // although the helpers also add parameters for them. It overwrites createdby
                    // with loggedId.
                    sql = "update TblFlatFile set Name=@Name,Name2=@Name2,Type=@Type,Type2=@Type2,Code=@Code,Code2=@Code2,Url=@Url,Url2=@Url2,Url3=@Url3,Url4=@Url4,Url5=@Url5,Amount1=@Amount1,Amount2=@Amount2,Amount3=@Amount3,Amount4=@Amount4,Amount5=@Amount5,Amount6=@Amount6,flag1=@Flag1," +
                        "date1=@Date1,date2=@Date2,modifieddate=@ModifiedDate,active=@Active,createdby=" + loggedId.ToString() + " " +
                        "where id = @ExistanceID ";
                    // Parsed before any SQL runs, so a non-numeric id fails with a FormatException
                    // into the catch. The parsed id is returned even when no row has that id,
                    // because the affected-row count is not checked.
                    InsertedID = int.Parse(ExistanceID);
                    var cmd = new SqlCommand(sql, m_dbConnection);
                    AddTextParameters(cmd, Name, Name2, Type, Type2, Code, Code2, URL, URL2, URL3, URL4, URL5, Date1, Date2, ModDate, EntityName);
                    AddValueParameters(cmd, Amount1, Amount2, Amount3, Amount4, Amount5, Amount6, Flag1, Int1, Int2, Int3, Active);
                    // Passed as an int, so the where clause compares an integer to id.
                    cmd.Parameters.AddWithValue("@ExistanceID", InsertedID);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and folded into the out values and a 0 return, so callers
                // must check IsError or a 0 result.
                Common.WriteToErrorLog(ex.Message, ex.StackTrace);
                InsertedID = 0;
                IsError = 1;
                ErrorMsg = ex.Message;
            }
            finally
            {
            }
            return InsertedID;

        }

        /// <summary>
        /// Every text value is replaced by an empty string when null, so each named parameter in
        /// the SQL always has a value. AddWithValue sends strings as nvarchar, so the server
        /// converts the date text to the column's type.
        /// </summary>
        private static void AddTextParameters(SqlCommand cmd, string Name, string Name2, string Type, string Type2, string Code, string Code2, string URL, string URL2, string URL3, string URL4, string URL5, string Date1, string Date2, string ModDate, string EntityName)
        {
            cmd.Parameters.AddWithValue("@Name", Name ?? "");
            cmd.Parameters.AddWithValue("@Name2", Name2 ?? "");
            cmd.Parameters.AddWithValue("@Type", Type ?? "");
            cmd.Parameters.AddWithValue("@Type2", Type2 ?? "");
            cmd.Parameters.AddWithValue("@Code", Code ?? "");
            cmd.Parameters.AddWithValue("@Code2", Code2 ?? "");
            cmd.Parameters.AddWithValue("@Url", URL ?? "");
            cmd.Parameters.AddWithValue("@Url2", URL2 ?? "");
            cmd.Parameters.AddWithValue("@Url3", URL3 ?? "");
            cmd.Parameters.AddWithValue("@Url4", URL4 ?? "");
            cmd.Parameters.AddWithValue("@Url5", URL5 ?? "");
            cmd.Parameters.AddWithValue("@Date1", Date1 ?? "");
            cmd.Parameters.AddWithValue("@Date2", Date2 ?? "");
            cmd.Parameters.AddWithValue("@ModifiedDate", ModDate ?? "");
            cmd.Parameters.AddWithValue("@EntityName", EntityName ?? "");
        }

        /// <summary>
        /// Numbers, flags and the active value arrive as strings and the server converts them. A
        /// value it cannot convert makes the command fail, which SP_Data_Add_Edit catches and
        /// reports through IsError.
        /// </summary>
        private static void AddValueParameters(SqlCommand cmd, string Amount1, string Amount2, string Amount3, string Amount4, string Amount5, string Amount6, string Flag1, string Int1, string Int2, string Int3, string Active)
        {
            cmd.Parameters.AddWithValue("@Amount1", Amount1 ?? "");
            cmd.Parameters.AddWithValue("@Amount2", Amount2 ?? "");
            cmd.Parameters.AddWithValue("@Amount3", Amount3 ?? "");
            cmd.Parameters.AddWithValue("@Amount4", Amount4 ?? "");
            cmd.Parameters.AddWithValue("@Amount5", Amount5 ?? "");
            cmd.Parameters.AddWithValue("@Amount6", Amount6 ?? "");
            cmd.Parameters.AddWithValue("@Flag1", Flag1 ?? "");
            cmd.Parameters.AddWithValue("@Int1", Int1 ?? "");
            cmd.Parameters.AddWithValue("@Int2", Int2 ?? "");
            cmd.Parameters.AddWithValue("@Int3", Int3 ?? "");
            cmd.Parameters.AddWithValue("@Active", Active ?? "");
        }

        /// <summary>
        /// Returns a filled table on success, possibly with no rows, and null after a logged
        /// failure, so callers can tell an empty result from an error.
        /// </summary>
        public static DataTable GetData(String query)
        {
            if (ControlConnection() == false)
            {
                return new DataTable();
            }
            try
            {
                DataTable table = new DataTable();
                using (var command = m_dbConnection.CreateCommand())
                {
                    command.CommandTimeout = 5;
                    // The adapter builds its own select command from the query text. Fill runs on
                    // the already open shared connection and leaves it open.
                    using (var da = new SqlDataAdapter(query, m_dbConnection))
                    {
                        da.Fill(table);
                        return table;
                    }
                }
            }
            catch (Exception e)
            {
                Common.WriteToErrorLog(e.Message, e.StackTrace);
            }

            return null;
        }
        /// <summary>
        /// Returns the affected-row count from SqlCommand (-1 for statements that affect no rows)
        /// and -100 after a logged failure.
        /// </summary>
        public static int ExecuteNonQuery(String query)
        {
            ControlConnection();
            try
            {
                using (var command = new SqlCommand(query, m_dbConnection))
                {
                    return command.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Common.WriteToErrorLog(e.Message, e.StackTrace);
                return -100;
            }
        }

        /// <summary>
        /// Builds "select &lt;columnName&gt; as cnt from &lt;Table&gt;", so Table may also carry a
        /// WHERE clause, as the getters below do. Returns the first row's cnt as text, "" when
        /// there are no rows, and null on any error, which is not logged.
        /// </summary>
        public static string GetColumnValue(string columnName, string Table)
        {
            ControlConnection();
            try
            {
                DataTable table = new DataTable();
                using (var command = m_dbConnection.CreateCommand())
                {
                    using (var da = new SqlDataAdapter("select " + columnName + " as cnt from " + Table + " ", m_dbConnection))
                    {
                        da.Fill(table);
                        if (table.Rows.Count > 0)
                        {
                            return Common.ConvertToString(table.Rows[0]["cnt"]);
                        }
                        return "";
                    }
                }
            }
            catch (Exception) { }

            return null;
        }
        /// <summary>
        /// The query must name its result column cnt; otherwise reading Rows[0]["cnt"] throws, is
        /// swallowed, and null is returned. Without ORDER BY, the first row is whatever the server
        /// returns first.
        /// </summary>
        public static string GetColumnValue(string Query)
        {
            ControlConnection();
            try
            {
                DataTable table = new DataTable();
                using (var command = m_dbConnection.CreateCommand())
                {
                    using (var da = new SqlDataAdapter(Query, m_dbConnection))
                    {
                        da.Fill(table);
                        if (table.Rows.Count > 0)
                        {
                            return Common.ConvertToString(table.Rows[0]["cnt"]);
                        }
                        return "";
                    }
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// For example, the query sent is "select id as cnt from TblFlatFile WHERE ENTITYNAME =
        /// 'account' and code='REVENUE'". It returns "" if CreateConnection never seeded the row
        /// and the first match if it ran more than once.
        /// </summary>
        public static string GetSaleRevenueID()
        {
            return GetColumnValue("id", " TblFlatFile WHERE ENTITYNAME = 'account' and code='REVENUE' ");
        } public static string GetTaxExpenseID()
        {
            return GetColumnValue("id", " TblFlatFile WHERE ENTITYNAME = 'account' and code='TAX EXPENSE' ");
        } public static string GetExpenseID()
        {
            return GetColumnValue("id", " TblFlatFile WHERE ENTITYNAME = 'account' and code='EXPENSE' ");
        } public static string GetOwnerAccountID()
        {
            return GetColumnValue("id", " TblFlatFile WHERE ENTITYNAME = 'account' and code='OWNER' ");
        } public static string GetInventoryAccountID()
        {
            return GetColumnValue("id", " TblFlatFile WHERE ENTITYNAME = 'account' and code='OTHER' ");
        }

        /// <summary>
        /// Runs a stored procedure and returns every result set it produces. Value is read after
        /// Fill from the parameter named "@" + outColumnName, so the array must contain that
        /// parameter, usually with an output direction. Nothing is caught here: SQL errors and a
        /// missing parameter reach the caller.
        /// </summary>
        public static DataSet ExecuteProc(String procName, System.Data.SqlClient.SqlParameter[] parameters, out string Value, string outColumnName)
        {
            MeltaNor.Common.OnlineDB.ControlConnection();
            DataSet outputset = new DataSet();
            using (SqlCommand cmd = new SqlCommand(procName, MeltaNor.Common.OnlineDB.m_dbConnection))
            {
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    cmd.Parameters.AddRange(parameters);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    da.Fill(outputset);
                    // Output parameter values are only available after the procedure has run,
                    // which is why this comes after Fill.
                    Value = cmd.Parameters["@" + outColumnName].Value.ToString();
                }
            }

            return outputset;
        }
        /// <summary>
        /// Same as the overload above, but without reading an output parameter. Exceptions from the
        /// procedure also reach the caller.
        /// </summary>
        public static DataSet ExecuteProc(String procName, System.Data.SqlClient.SqlParameter[] parameters)
        {
            MeltaNor.Common.OnlineDB.ControlConnection();
            DataSet outputset = new DataSet();
            using (SqlCommand cmd = new SqlCommand(procName, MeltaNor.Common.OnlineDB.m_dbConnection))
            {
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    cmd.Parameters.AddRange(parameters);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    da.Fill(outputset);
                }
            }

            return outputset;
        }
    }
}
