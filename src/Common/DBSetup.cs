/*
 * Creates, opens and queries one SQLite database file in a fixed folder under the system drive
 * root, through a single static connection that the methods share. CreateConnection builds the
 * file only when it is absent. It creates the folder and the file, opens the connection, runs the
 * table definitions and seeds lookup rows, chart-of-account groups, accounts, dining tables and
 * four records written through SP_Data_Add_Edit. ControlConnection is the gate most methods call
 * first: it reports whether the file exists and reopens the shared connection whenever it is
 * closed. CloseConnection and DeleteDB release and remove the file. SP_Data_Add_Edit writes one
 * TblFlatFile row with bound parameters, while GetData, ExecuteNonQuery and GetColumnValue run SQL
 * text exactly as given, logging failures inside their try blocks through Common.WriteToErrorLog.
 */
using System;
using System.Data.SQLite;
using System.Data;
using System.Linq;
using System.IO;

namespace MeltaNor.Common
{
    /// <summary>
    /// All state here is static, so every caller in the process works against the same file path
    /// and the same connection object.
    /// </summary>
    public static class DBSetup
    {
        public static string INSTALL_PATH = "";

        /// <summary>
        /// GetPathRoot gives the root with its trailing separator, e.g. "C:\", so dbpath becomes
        /// "C:\\CaltadorDB\MeltaNorv1.sqlite" with a doubled separator.
        /// </summary>
        public static string path = Path.GetPathRoot(Environment.SystemDirectory + Path.DirectorySeparatorChar);
        /// <summary>
        /// Static initializers run in the order written, so path is already set when this line and
        /// the next read it. Both strings are computed once at type initialization, and assigning
        /// path later changes neither dbpath nor installeddir.
        /// </summary>
        public static string dbpath = path+@"\CaltadorDB\MeltaNorv1.sqlite";
        /// <summary>
        /// CreateConnection creates this folder first so that the database file can be made inside
        /// it.
        /// </summary>
        public static string installeddir = path + @"\CaltadorDB";
        /// <summary>
        /// Starts as a connection with no connection string, whose State is Closed, so the first
        /// ControlConnection call replaces it with one pointing at dbpath. The query methods here
        /// all share this object.
        /// </summary>
        public static SQLiteConnection m_dbConnection = new SQLiteConnection();


        /// <summary>
        /// Returns true only when the file existed and was deleted. A missing file returns false
        /// without touching the connection, and any exception from closing or deleting is logged
        /// and also gives false.
        /// </summary>
        public static bool DeleteDB()
        {
            try
            {
                if (File.Exists(dbpath))
                {
                    // Closes the shared connection first so that it no longer holds the file while
                    // it is deleted. Afterwards ControlConnection returns false until the file is
                    // created again.
                    CloseConnection();
                    File.Delete(dbpath);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Common.WriteToErrorLog(ex.Message, ex.StackTrace);
                return false;
            }
            // Reached when there was no file to delete.
            return false;
        }

        /// <summary>
        /// Returns false when the file at dbpath is missing and leaves the connection alone.
        /// Otherwise it makes sure the shared connection is open and returns true. An exception
        /// from Open is not caught here and reaches the caller.
        /// </summary>
        public static bool ControlConnection()
        {
            if (!File.Exists(dbpath))
                return false;

            // Only a Closed connection is replaced, and an Open one is reused as is. Example:
            // after CloseConnection the state is Closed, so the next call builds and opens a new
            // connection to dbpath.
            if (m_dbConnection.State == ConnectionState.Closed)
            {
                // The connection string is built from dbpath, and the previous, closed connection
                // object is replaced rather than reopened.
                m_dbConnection = new SQLiteConnection("Data Source=" + dbpath + ";Version=3;");
                m_dbConnection.Open();
            }
            return true;
        }

        /// <summary>
        /// Closes the shared connection when it is open and does nothing in any other state. The
        /// object is kept, so ControlConnection can later replace it.
        /// </summary>
        public static void CloseConnection()
        {
            if (m_dbConnection.State == ConnectionState.Open)
            {
                m_dbConnection.Close();
            }
        }

        /// <summary>
        /// Returns false at once if the file is already there, true after all the table definitions
        /// have run, and false if any step threw.
        /// </summary>
        public static bool CreateConnection()
        {
            // An existing file is neither rebuilt nor changed; to lay down the schema again, the
            // file must first be removed, for example with DeleteDB.
            if (File.Exists(dbpath))
            {
                return false;
            }
            else
            {
                try
                {
                    // Creates the folder only when it is absent; Directory.CreateDirectory also
                    // creates any missing parent folders.
                    if (!Directory.Exists(installeddir))
                        Directory.CreateDirectory(installeddir);

                    // Checked again after the folder step; if the file appeared in between, the
                    // method returns false without creating anything.
                    if (!File.Exists(dbpath))
                    {
                        // CreateFile makes an empty SQLite file. From here on the file exists, so
                        // if a later statement throws, the catch returns false but the partly
                        // built file stays, and later calls of this method return false at the
                        // first check.
                        SQLiteConnection.CreateFile(dbpath);
                        // Opens the shared connection on the new file, which now exists, so this
                        // returns true. Every command below runs on m_dbConnection.
                        ControlConnection();

                            // TblFlatFile holds rows of several kinds told apart by entityname:
                            // the seed rows below use 'COA', 'class' and 'tranfile', and
                            // SP_Data_Add_Edit writes other entity names. SQLite ignores the
                            // length in varchar(2000) and gives these columns text affinity.
                            string sql = "create table TblFlatFile (id  INTEGER PRIMARY KEY AUTOINCREMENT," +
                                "name varchar(2000)," +
                                "name2 varchar(2000)," +
                                "type varchar(2000)," +
                                "type2 varchar(2000)," +
                                "code varchar(2000)," +
                                "code2 varchar(2000)," +
                                "url varchar(2000)," +
                                "url2 varchar(2000)," +
                                "url3 varchar(2000)," +
                                "url4 varchar(2000)," +
                                "url5 varchar(2000)," +
                                "amount1 NUMERIC," +
                                "amount2 NUMERIC," +
                                "amount3 NUMERIC," +
                                "amount4 NUMERIC," +
                                "amount5 NUMERIC," +
                                "amount6 NUMERIC," +
                                "flag1 INTEGER," +
                                "flag2 INTEGER," +
                                "flag3 INTEGER," +
                                "int1 INTEGER," +
                                "int2 INTEGER," +
                                "int3 INTEGER," +
                                "date1 datetime NULL ," +
                                "date2 datetime NULL ," +
                                "createddate datetime NULL," +
                                "modifieddate datetime  NULL," +
                                "active INTEGER," +
                                "createdby INTEGER," +
                                "entityname varchar(2000)," +
                                "arabicname varchar(2000)," +
                                "arabicname1 varchar(2000)," +
                                "branchno INTEGER," +
                                "amount20 NUMERIC," +
                                "fk_entity_id NUMERIC," +
                                "name3 varchar(2000)," +
                                "name4 varchar(2000)," +
                                "name5 varchar(2000)," +
                                "name6 varchar(2000)," +
                                "amount7 NUMERIC," +
                                "amount8 NUMERIC," +
                                "amount9 NUMERIC)";

                            // Schema statements run directly on the shared connection rather than
                            // through ExecuteNonQuery. A failing CREATE therefore throws into this
                            // method's catch and stops the setup, instead of being logged and
                            // skipped.
                            SQLiteCommand cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();


                            sql = @"create table TblFlatFileGL (id INTEGER PRIMARY KEY AUTOINCREMENT,narration varchar(200),createddate datetime NULL,AccID INTEGER,position varchar(20),amount NUMERIC,tid NUMERIC,ShiftID NUMERIC,TType varchar(20),UID varchar(120))";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();


                            sql = @"create table TblShifts (id INTEGER PRIMARY KEY AUTOINCREMENT,UID varchar(200),createddate datetime NULL,enddate datetime NULL,Active INTEGER)";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();


                            // TblSettings has neither a primary key nor a unique constraint, so
                            // nothing in the schema keeps the same ID from being stored more than
                            // once.
                            sql = @"create table TblSettings (ID varchar(200),VALUE varchar(200))";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();

                            sql = @"create table TblUsers  (id INTEGER PRIMARY KEY AUTOINCREMENT,TName varchar(200),TPass varchar(200),TRights varchar(2000),Role INTEGER,BankAccountID INTEGER,CashAccountID INTEGER)";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();

                            sql = @"create table TblProducts (id INTEGER PRIMARY KEY AUTOINCREMENT,Code varchar(200),Name varchar(200),ARName varchar(200),Unit varchar(200),Desc varchar(200),Desc1 varchar(200),Cost NUMERIC,Price NUMERIC,Vat NUMERIC,Stock NUMERIC,Category INTEGER,IsWt INTEGER,IsMt INTEGER)";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();

                            // TblMenu repeats the column list of TblProducts and adds Url.
                            sql = @"create table TblMenu (id INTEGER PRIMARY KEY AUTOINCREMENT,Code varchar(200),Name varchar(200),ARName varchar(200),Unit varchar(200),Desc varchar(200),Desc1 varchar(200),Cost NUMERIC,Price NUMERIC,Vat NUMERIC,Stock NUMERIC,Category INTEGER,IsWt INTEGER,IsMt INTEGER,Url varchar(300))";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();

                            sql = @"create table TblCategory (id INTEGER PRIMARY KEY AUTOINCREMENT,Name varchar(200),Desp varchar(200),Url varchar(200),Parent INTEGER,Package INTEGER)";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();


                            // The seed rows below set only Name, AType and sometimes Code in this
                            // table; the other columns stay NULL for those rows.
                            sql = @"create table TblAccounts (id INTEGER PRIMARY KEY AUTOINCREMENT,Code varchar(200),Type varchar(200),Name varchar(200),Trn varchar(200),Address varchar(200),Contact varchar(200),AType varchar(200),ALimit NUMERIC,IsActive INTEGER)";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();

                            // SQLite reads the repeated word in 'ModeID INTEGER INTEGER' as one
                            // type name, which still gives the column integer affinity.
                            sql = @"create table TblTransactions (tid INTEGER PRIMARY KEY AUTOINCREMENT,Uid varchar(200),HoldStatus varchar(200),HoldValue varchar(200),Code varchar(200),TType varchar(200),Comments varchar(200),Comments2 varchar(200),Discount NUMERIC,Tax NUMERIC,Total NUMERIC,AccountID INTEGER,ModeID INTEGER INTEGER,CDate datetime NULL,Location varchar(200),ShiftID INTEGER,ModeAccountID INTEGER,DeliveryAccountID INTEGER,Srl INTEGER,Status varchar(200),DDate datetime NULL,Change NUMERIC)";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();



                            sql = @"create table TblTransactionsDetails (tdid INTEGER PRIMARY KEY AUTOINCREMENT,TType varchar(200),Comments varchar(200),Comments2 varchar(200),TDiscount NUMERIC,TTax NUMERIC,TTaxPercentage NUMERIC,TPrice NUMERIC,TCost NUMERIC,TQty NUMERIC,PID INTEGER,KOT INTEGER,StaffID INTEGER,TID INTEGER,CDate datetime NULL,Location varchar(200),ShiftID INTEGER,Material varchar(500),Size varchar(500),Adons varchar(400))";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();
                            

                            sql = @"create table TblAdons (id INTEGER PRIMARY KEY AUTOINCREMENT,Name varchar(200),Amount NUMERIC,ProductId INTEGER,CategoryID INTEGER)";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();



                            sql = @"create table TblTables (id INTEGER PRIMARY KEY AUTOINCREMENT,Name varchar(200),Floor varchar(200))";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();

                            // RATEBUY and RATESELL are declared without a type, which SQLite
                            // allows; such columns keep each value in whatever storage class it is
                            // given.
                            sql = @"create table TblStaff ([ID] INTEGER PRIMARY KEY AUTOINCREMENT
                            ,[CODE] varchar(200)
                            ,[NAME] varchar(200)
                            ,[RATEBUY]
                            ,[RATESELL]
                            ,[TRADE] varchar(200)
                            ,[SITE] varchar(200)
                            ,[BASIC] varchar(200)
                            ,[WPS] varchar(200)
                            ,[EMIRATESID] varchar(200)
                            ,[LABOURCARD] varchar(200)
                            ,[PASSPORTNO] varchar(200)
                            ,[PASSPORTEXPIRY] datetime
                            ,[LABOURCARDEXPIRY] datetime
                            ,[EMIRATEIDEXPIRY] datetime
                            ,[CREATEDDATE] datetime
                            ,[BRANCH] varchar(200)
                            ,[EMPLOYER] varchar(200)
                            ,[NATIONALITY] varchar(200)
                            ,[LEAVE] INTEGER)";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();


                            // Columns F1 to F9 and F91 to F99 are text, F10 to F15 are numeric and
                            // F16 and F17 are datetime, alongside Title and DateT.
                            sql = @"CREATE TABLE TblReports (
	                    [id]  INTEGER PRIMARY KEY AUTOINCREMENT,
	                    [F1] varchar(2000),
	                    [F2] varchar(2000),
	                    [F3] varchar(2000),
	                    [F4] varchar(2000),
	                    [F5] varchar(2000),
	                    [F6] varchar(2000),
	                    [F7] varchar(2000),
	                    [F8] varchar(2000),
	                    [F9] varchar(2000),
	                    [F10] NUMERIC,
	                    [F11] NUMERIC,
	                    [F12] NUMERIC,
	                    [F13] NUMERIC,
	                    [F14] NUMERIC,
	                    [F15] NUMERIC,
	                    [F16] [datetime] NULL,
	                    [F17] [datetime] NULL,
	                    [F99] varchar(2000),
	                    [F91] varchar(2000),
	                    [F92] varchar(2000),
	                    [F93] varchar(2000),
	                    [F94] varchar(2000),
	                    [F95] varchar(2000),
	                    [F96] varchar(2000),
	                    [F97] varchar(2000),
	                    [F98] varchar(2000),
	                    [Title] varchar(2000),
	                    [DateT] varchar(2000))";
                            cSqLiteCommand1 = new SQLiteCommand(sql, m_dbConnection);
                            cSqLiteCommand1.ExecuteNonQuery();

                            // Chart-of-account group rows carry entityname 'COA', a numeric group
                            // code in int1 and a label in name. Seed rows go through
                            // ExecuteNonQuery, which logs a failure and returns -100 instead of
                            // throwing, so a failed seed row does not stop the setup.
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',1,'Current Assets')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',2,'Fixed Assets')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',4,'Current Laibilities')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',7,'Revenue Accoutns')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',8,'Cost of Goods Sold')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',9,'Expenses')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',10,'Petty Cash')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',11,'Accounts Receivable')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',13,'Inventory')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',19,'Accounts Payable')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',52,'Bank Account')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name) values ('COA',54,'Owner Equity')");



                            // BTYPE rows group each name under name2, one of RESTAURANT, RETAIL,
                            // SALON or LAUNDRY. For example, 'COFFEE SHOP' has name2 'RESTAURANT'.
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','RESTAURANT','RESTAURANT','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','CEFATERIA','RESTAURANT','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','COFFEE SHOP','RESTAURANT','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','FOOD TRUCK','RESTAURANT','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','SUPERMARKET','RETAIL','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','HYPERMARKET','RETAIL','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','GROCERY','RETAIL','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','SALON','SALON','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','LAUNDRY','LAUNDRY','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','MOBILE SHOP','RETAIL','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','ORGANIZATION','RETAIL','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','COMPANY','RETAIL','BTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','ACCOUNTING PURPOSE','RETAIL','BTYPE')");



                            // ACCOUNTTYPE rows reuse a COA code in int1. CUSTOMER and DRIVER carry
                            // 11, the same value as the 'Accounts Receivable' COA row, and BANK
                            // carries 52 like 'Bank Account'.
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',10,'PETTY CASH','PETTY CASH','ACCOUNTTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',10,'OWNER CASH','PETTY CASH','ACCOUNTTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',11,'CUSTOMER','CUSTOMER','ACCOUNTTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',19,'SUPPLIER','SUPPLIER','ACCOUNTTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',9,'EXPENSE','EXPENSE','ACCOUNTTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',9,'TAX EXPENSE','TAX EXPENSE','ACCOUNTTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',52,'BANK','BANK','ACCOUNTTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',7,'REVENUE','REVENUE','ACCOUNTTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',54,'OWNER','OWNER','ACCOUNTTYPE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,int1,name,name2,type) values ('class',11,'DRIVER','DRIVER','ACCOUNTTYPE')");


                            // MODE rows keep a number as text in name2, '1' to '7', plus '50' for
                            // HOLD. The customer accounts seeded further down reuse some of these
                            // values as Code, e.g. NOON is '4' in both.
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','CASH','1','MODE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','BANK','2','MODE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','CREDIT','3','MODE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','NOON','4','MODE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','TALABAAT','5','MODE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','AMAZON','6','MODE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','SMILES','7','MODE')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','HOLD','50','MODE')");

                            // UNIT rows use the same text in name and name2.
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','PCS','PCS','UNIT')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','KG','KG','UNIT')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','CARTON','CARTON','UNIT')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','PACK','PACK','UNIT')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','LTR','LTR','UNIT')");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,type) values ('class','MG','MG','UNIT')");


                            // Each tranfile row starts with amount1 1000 and an empty name2.
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','PURCHASE','',1000)");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','SALE','',1000)");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','PV','',1000)");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','RV','',1000)");
                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','GIN','',1000)");

                            ExecuteNonQuery("insert into TblFlatFile (entityname,name,name2,amount1) values ('tranfile','PRODUCT','',1000)");




                            // Base accounts with only Name and AType set. In a fresh file
                            // AUTOINCREMENT numbers them in this order, starting at id 1 for
                            // 'STAFF CASH'.
                            ExecuteNonQuery("insert into TblAccounts (Name,AType) values ('STAFF CASH','CASH')");
                            ExecuteNonQuery("insert into TblAccounts (Name,AType) values ('COMPANY CASH','CASH')");
                            ExecuteNonQuery("insert into TblAccounts (Name,AType) values ('BANK ACCOUNT','BANK')");
                            ExecuteNonQuery("insert into TblAccounts (Name,AType) values ('SALES REVENUE','REVENUE')");
                            ExecuteNonQuery("insert into TblAccounts (Name,AType) values ('TAX EXPENSE','EXPENSE')");
                            ExecuteNonQuery("insert into TblAccounts (Name,AType) values ('SHOP EXPENSE','EXPENSE')");
                            ExecuteNonQuery("insert into TblAccounts (Name,AType) values ('INVENTORY','INVENTORY')");
                            ExecuteNonQuery("insert into TblAccounts (Name,AType) values ('OPENING STOCK','SUPPLIER')");


                            // Customer accounts whose Code repeats a MODE name2, e.g. NOON has
                            // Code '4'. When every earlier insert succeeded, NOON gets id 9,
                            // following the eight base accounts.
                            ExecuteNonQuery("insert into TblAccounts (Name,Code,AType) values ('NOON','4','CUSTOMER')");
                            ExecuteNonQuery("insert into TblAccounts (Name,Code,AType) values ('TALABAAT','5','CUSTOMER')");
                            ExecuteNonQuery("insert into TblAccounts (Name,Code,AType) values ('AMAZON','6','CUSTOMER')");
                            ExecuteNonQuery("insert into TblAccounts (Name,Code,AType) values ('SMILE','7','CUSTOMER')");


                            // Fifteen tables named '1' to '15' on GROUND. The same names repeat on
                            // the next floor, so only Floor tells two rows with the same Name
                            // apart.
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('1','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('2','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('3','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('4','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('5','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('6','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('7','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('8','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('9','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('10','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('11','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('12','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('13','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('14','GROUND')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('15','GROUND')");


                            // The same fifteen names on '1ST FLOOR', giving 30 rows in all, with
                            // ids 1 to 30 in a fresh file.
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('1','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('2','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('3','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('4','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('5','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('6','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('7','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('8','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('9','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('10','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('11','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('12','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('13','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('14','1ST FLOOR')");
                            ExecuteNonQuery("insert into TblTables (Name,Floor) values ('15','1ST FLOOR')");


                            // Receive the out values of the SP_Data_Add_Edit calls below; each
                            // call overwrites them.
                            int outInsvar=0;
                            int outvar=1;
                            string outerr="";

                            // By position this passes Name and Name2 'Admin', Amount1 '1', Int1
                            // '1' and Active '1'. It also passes empty Date1, Date2 and ModDate,
                            // which SP_Data_Add_Edit fills with the current time, and ExistanceID
                            // '0', which takes the insert branch. loggedId 100 is stored as
                            // createdby and 'agent' as entityname. The ?? "" after int.ToString
                            // never applies, because that method does not return null.
                            SP_Data_Add_Edit(100, "Admin", "Admin", "123", "", "", "", "", "", "", "", "", 1.ToString()??"", "0", "0", "0", "0", "0", 1.ToString() ?? "", 0.ToString() ?? "", "0", "0", "0","0", "", "", "", "1", 0.ToString() ?? "",  0, "agent",
                            out outInsvar, out outvar, out outerr);

                            // Same values with entityname 'printer'. The next call uses
                            // 'printers', so the three rows differ only in entityname and id.
                            SP_Data_Add_Edit(100, "Admin", "Admin", "123", "", "", "", "", "", "", "", "", 1.ToString() ?? "", "0", "0", "0", "0", "0", 1.ToString() ?? "", 0.ToString() ?? "", "0", "0", "0", "0", "", "", "", "1", 0.ToString() ?? "", 0, "printer",
                            out outInsvar, out outvar, out outerr);

                            SP_Data_Add_Edit(100, "Admin", "Admin", "123", "", "", "", "", "", "", "", "", 1.ToString() ?? "", "0", "0", "0", "0", "0", 1.ToString() ?? "", 0.ToString() ?? "", "0", "0", "0", "0", "", "", "", "1", 0.ToString() ?? "", 0, "printers",
                            out outInsvar, out outvar, out outerr);

                            // Same as the calls above except that Name holds Common.Encrypt of
                            // today's date, built as month/day/year without zero padding, and
                            // entityname is 'configure'.
                            SP_Data_Add_Edit(100, Common.Encrypt(DateTime.Now.Month.ToString() + "/" + DateTime.Now.Day.ToString() + "/" + DateTime.Now.Year.ToString()), "Admin", "123",
                            "", "", "", "", "", "", "", "", 1.ToString() ?? "", "0", "0", "0", "0", "0", 1.ToString() ?? "", 0.ToString() ?? "", "0", "0", "0", "0", "", "", "", "1", 0.ToString() ?? "", 0, "configure",
                            out outInsvar, out outvar, out outerr);


                            // Reached only when every CREATE statement succeeded. Failed seed
                            // inserts were logged inside ExecuteNonQuery and SP_Data_Add_Edit and
                            // do not change this result.
                            return true;
                    }
                    else
                        return false;
                }
                catch (Exception ex) {
                    // Any exception from folder, file or schema creation ends here as false, with
                    // the message and stack trace logged.
                    Common.WriteToErrorLog(ex.Message, ex.StackTrace);
                    return false;
                }
            }
        }

        /// <summary>
        /// Inserts or updates one TblFlatFile row and returns its id. ExistanceID '0' means insert:
        /// the given columns plus createddate, modifieddate and entityname are written, and the new
        /// rowid is returned. Any other value is parsed as the id of the row to update. Nothing
        /// throws out of this method: errors set IsError to 1 and put the message in ErrorMsg.
        /// </summary>
        public static int SP_Data_Add_Edit(int loggedId, string Name, string Name2, string Type, string Type2, string Code, string Code2, string URL ,string URL2
         , string URL3, string URL4, string URL5, string Amount1, string Amount2, string Amount3, string Amount4, string Amount5, string Amount6
         , string Int1, string Int2, string Int3, string Flag1, string Flag2, string Flag3
         , string Date1, string Date2
         , string ModDate, string Active, string ExistanceID,int TypeID

        , string EntityName
        , out int InsertedID, out int IsError, out string ErrorMsg)
        {

            // Out parameters must be assigned on every path, so they start as success with id 0.
            InsertedID = 0;
            IsError = 0;
            ErrorMsg = "";
            string sql = "";
            // The result is not checked. When the file is missing, the shared connection is
            // normally not open, so the command below fails and ends in the catch.
            ControlConnection();
            SQLiteCommand cSqLiteCommand;

              try
            {
                    // One timestamp serves the whole call. Its zero-padded, fixed-width layout
                    // down to milliseconds makes stored values sort by time when compared as text.
                    var currdatetime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

                    // Empty Date1 and Date2 default to now. A null string makes Equals throw,
                    // which also ends in the catch.
                    if (Date1.Equals(""))
                        Date1 = currdatetime;
                    if (Date2.Equals(""))
                        Date2 = currdatetime;

                    // ModDate is read only by the update branch; the insert writes the current
                    // time to modifieddate regardless.
                    if (ModDate.Equals(""))
                        ModDate = currdatetime;

                    // Only the exact string '0' inserts. '00' goes to the update branch, is parsed
                    // as 0 and updates no row, while '' makes int.Parse throw.
                    if (ExistanceID.Equals("0"))
                    {
                        // Of the three flag columns, only flag1 is written. createdby takes
                        // loggedId, and entityname is set only by this insert.
                        sql = "insert into TblFlatFile (Name,Name2,Type,Type2,Code,Code2,Url,Url2,Url3,Url4,Url5,"
                            + "Amount1,Amount2,Amount3,Amount4,Amount5,Amount6,"
                            + "flag1 "

                            + ",int1,int2,int3"
                            + ",date1,date2,createddate,modifieddate,active,createdby,entityname) values (@Name,@Name2" +
                    ",@Type,@Type2" +
                    ",@Code,@Code2" +
                    ",@Url,@Url2,@Url3,@Url4,@Url5" +
                    ",@Amount1,@Amount2,@Amount3,@Amount4" +
                    ",@Amount5,@Amount6,@Flag1" +
                    ",@Int1,@Int2,@Int3" +
                    ",@Date1,@Date2,@CreatedDate,@ModifiedDate,@Active,@CreatedBy,@EntityName)";

                        // Amount, Int and Flag values are bound as strings. SQLite's NUMERIC and
                        // INTEGER column affinity stores well-formed numbers such as '1000' as
                        // numbers and keeps any other text as text.
                        cSqLiteCommand = new SQLiteCommand(sql, m_dbConnection);
                        cSqLiteCommand.Parameters.AddWithValue("@Name", Name);
                        cSqLiteCommand.Parameters.AddWithValue("@Name2", Name2);
                        cSqLiteCommand.Parameters.AddWithValue("@Type", Type);
                        cSqLiteCommand.Parameters.AddWithValue("@Type2", Type2);
                        cSqLiteCommand.Parameters.AddWithValue("@Code", Code);
                        cSqLiteCommand.Parameters.AddWithValue("@Code2", Code2);
                        cSqLiteCommand.Parameters.AddWithValue("@Url", URL);
                        cSqLiteCommand.Parameters.AddWithValue("@Url2", URL2);
                        cSqLiteCommand.Parameters.AddWithValue("@Url3", URL3);
                        cSqLiteCommand.Parameters.AddWithValue("@Url4", URL4);
                        cSqLiteCommand.Parameters.AddWithValue("@Url5", URL5);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount1", Amount1);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount2", Amount2);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount3", Amount3);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount4", Amount4);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount5", Amount5);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount6", Amount6);
                        cSqLiteCommand.Parameters.AddWithValue("@Flag1", Flag1);
                        cSqLiteCommand.Parameters.AddWithValue("@Int1", Int1);
                        cSqLiteCommand.Parameters.AddWithValue("@Int2", Int2);
                        cSqLiteCommand.Parameters.AddWithValue("@Int3", Int3);
                        cSqLiteCommand.Parameters.AddWithValue("@Date1", Date1);
                        cSqLiteCommand.Parameters.AddWithValue("@Date2", Date2);
                        // On insert, createddate and modifieddate get the same timestamp.
                        cSqLiteCommand.Parameters.AddWithValue("@CreatedDate", currdatetime);
                        cSqLiteCommand.Parameters.AddWithValue("@ModifiedDate", currdatetime);
                        cSqLiteCommand.Parameters.AddWithValue("@Active", Active);
                        cSqLiteCommand.Parameters.AddWithValue("@CreatedBy", loggedId);
                        cSqLiteCommand.Parameters.AddWithValue("@EntityName", EntityName);
                        cSqLiteCommand.ExecuteNonQuery();

                        // The row just added is this insert's own rowid on the shared connection.
                        using SQLiteCommand cSqLiteCommand1 = new SQLiteCommand("SELECT last_insert_rowid() as id", m_dbConnection);
                        using SQLiteDataReader sqlS1 = cSqLiteCommand1.ExecuteReader();
                        while (sqlS1.Read())
                        {
                            // The query yields one row, and GetInt32 reads the rowid; ids above
                            // 2,147,483,647 would not fit in int.
                            InsertedID = sqlS1.GetInt32(0);
                        }
                    }
                    else
                    {
                        // The update rewrites the text, amount, flag1 and date fields, sets
                        // modifieddate to ModDate and overwrites createdby with loggedId. It
                        // leaves int1 to int3, entityname and createddate as stored.
                        sql = "update TblFlatFile set Name=@Name,Name2=@Name2" +
                           ",Type=@Type,Type2=@Type2" +
                           ",Code=@Code,Code2=@Code2" +
                           ",Url=@Url,Url2=@Url2,Url3=@Url3,Url4=@Url4,Url5=@Url5" +
                           ",Amount1=@Amount1,Amount2=@Amount2" +
                           ",Amount3=@Amount3,Amount4=@Amount4" +
                           ",Amount5=@Amount5,Amount6=@Amount6" +
                           ",flag1=@Flag1,date1=@Date1,date2=@Date2,modifieddate=@ModifiedDate,active=@Active,createdby=@CreatedBy where id = @Id ";
                        
                        // If ExistanceID is not an integer, e.g. 'abc', int.Parse throws before
                        // this assignment, and the method returns 0 with IsError 1. An id that
                        // matches no row updates nothing and is returned without error.
                        InsertedID = int.Parse( ExistanceID);
                        cSqLiteCommand = new SQLiteCommand(sql, m_dbConnection);
                        cSqLiteCommand.Parameters.AddWithValue("@Name", Name);
                        cSqLiteCommand.Parameters.AddWithValue("@Name2", Name2);
                        cSqLiteCommand.Parameters.AddWithValue("@Type", Type);
                        cSqLiteCommand.Parameters.AddWithValue("@Type2", Type2);
                        cSqLiteCommand.Parameters.AddWithValue("@Code", Code);
                        cSqLiteCommand.Parameters.AddWithValue("@Code2", Code2);
                        cSqLiteCommand.Parameters.AddWithValue("@Url", URL);
                        cSqLiteCommand.Parameters.AddWithValue("@Url2", URL2);
                        cSqLiteCommand.Parameters.AddWithValue("@Url3", URL3);
                        cSqLiteCommand.Parameters.AddWithValue("@Url4", URL4);
                        cSqLiteCommand.Parameters.AddWithValue("@Url5", URL5);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount1", Amount1);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount2", Amount2);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount3", Amount3);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount4", Amount4);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount5", Amount5);
                        cSqLiteCommand.Parameters.AddWithValue("@Amount6", Amount6);
                        cSqLiteCommand.Parameters.AddWithValue("@Flag1", Flag1);
                        cSqLiteCommand.Parameters.AddWithValue("@Date1", Date1);
                        cSqLiteCommand.Parameters.AddWithValue("@Date2", Date2);
                        // Unlike the insert, the update stores ModDate, which is the current time
                        // only when the caller passed an empty string.
                        cSqLiteCommand.Parameters.AddWithValue("@ModifiedDate", ModDate);
                        cSqLiteCommand.Parameters.AddWithValue("@Active", Active);
                        cSqLiteCommand.Parameters.AddWithValue("@CreatedBy", loggedId);
                        cSqLiteCommand.Parameters.AddWithValue("@Id", InsertedID);
                        cSqLiteCommand.ExecuteNonQuery();

                    }
                    
                }
                catch (Exception ex) {

                // Errors are logged and reported through IsError and ErrorMsg. A failed insert
                // returns 0, and a failed update still returns the id passed in.
                Common.WriteToErrorLog(ex.Message, ex.StackTrace);
                IsError = 1;
                ErrorMsg = ex.Message;
            }
            finally {

                
            }

            // Returns the new rowid, the parsed ExistanceID, or 0 when the insert or the parse
            // failed; IsError tells a failure apart from a real id.
            return InsertedID;
        }
        // DB CORE Functions
        public static DataTable GetData(string query)
        {

            // There are three outcomes: an empty DataTable when the database file is missing, the
            // filled table on success, and null when the query throws. Callers must handle both
            // the empty table and null. The query text runs exactly as given.
            if (!ControlConnection())
            {
                return new DataTable();
            }
            try
            {
                DataTable dt = new DataTable();
                using (SQLiteCommand fmd = m_dbConnection.CreateCommand())
                {
                    using (SQLiteDataAdapter da = new SQLiteDataAdapter(query, m_dbConnection))
                    {
                        // Because the shared connection is already open, Fill loads every result
                        // row into memory and leaves the connection open.
                        da.Fill(dt);
                        return dt;
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteToErrorLog(ex.Message, ex.StackTrace);
                
            }
            return null;
        }

        /// <summary>
        /// Runs a statement and returns SQLite's count of affected rows, or -100 after logging when
        /// it throws. Since a row count cannot be negative, callers can test for -100.
        /// </summary>
        public static int ExecuteNonQuery(string query)
        {
            // The result is not checked. With no database file, the command below fails and -100
            // is returned.
            ControlConnection();
            try
            {
                using (SQLiteCommand command = new SQLiteCommand(query, m_dbConnection))
                {
                    using (SQLiteDataAdapter sda = new SQLiteDataAdapter(query, m_dbConnection))
                    {
                       return command.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteToErrorLog(ex.Message, ex.StackTrace);
                return -100;
            }
        }

        /// <summary>
        /// Returns the value of columnName in the first row of the built select, converted with
        /// Common.ConvertToString. It returns an empty string when no row matches and null when the
        /// query throws. Table is pasted into the text as given, so it may carry a WHERE clause, as
        /// the account lookups below do.
        /// </summary>
        public static string GetColumnValue(string columnName, string Table)
        {
            ControlConnection();
            try
            {
                using (DataTable table = new DataTable())
                {
                    using (SQLiteCommand command = m_dbConnection.CreateCommand())
                    {
                        // Example: GetColumnValue("id", "TblFlatFile WHERE code='X'") runs select
                        // id from TblFlatFile WHERE code='X' with a trailing space.
                        using (SQLiteDataAdapter da = new SQLiteDataAdapter("select " + columnName + " from " + Table + " ", m_dbConnection))
                        {
                            da.Fill(table);

                            // There is no ORDER BY, so when several rows match, which one comes
                            // first is left to SQLite.
                            if (table.Rows.Count > 0)
                            {
                                return MeltaNor.Common.Common.ConvertToString( table.Rows[0][columnName]);
                            }
                            else
                                return "";
                        }
                    }
                }
            }
            catch(Exception ex) {
                Common.WriteToErrorLog(ex.Message, ex.StackTrace);
            }
            return null;
        }

        /// <summary>
        /// Runs select id from TblFlatFile WHERE ENTITYNAME = 'account' and code='REVENUE', and
        /// returns the first match's id as text, an empty string if none matches, or null on error.
        /// </summary>
        public static string GetSaleRevenueID()
        {
            return GetColumnValue("id", "TblFlatFile WHERE ENTITYNAME = 'account' and code='REVENUE' ");
        }
        /// <summary>
        /// Same lookup as GetSaleRevenueID with code 'TAX EXPENSE'.
        /// </summary>
        public static string GetTaxExpenseID()
        {
            return GetColumnValue("id", "TblFlatFile WHERE ENTITYNAME = 'account' and code='TAX EXPENSE' ");
        }
        /// <summary>
        /// Same lookup with code 'EXPENSE'.
        /// </summary>
        public static string GetExpenseID()
        {
            return GetColumnValue("id", "TblFlatFile WHERE ENTITYNAME = 'account' and code='EXPENSE' ");
        }
        /// <summary>
        /// Same lookup with code 'OWNER'.
        /// </summary>
        public static string GetOwnerAccountID()
        {
            return GetColumnValue("id", "TblFlatFile WHERE ENTITYNAME = 'account' and code='OWNER' ");
        }
        /// <summary>
        /// Same lookup with code 'OTHER'; the result follows the empty-string and null rules of
        /// GetColumnValue.
        /// </summary>
        public static string GetInventoryAccountID()
        {
            return GetColumnValue("id", "TblFlatFile WHERE ENTITYNAME = 'account' and code='OTHER' ");
        }
    }
}
