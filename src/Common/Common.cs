using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MeltaNor.Common
{
    /// <summary>
    /// The logged-in session, the business settings, and the conversion and database helpers
    /// that every screen uses.
    /// </summary>
    public static class Common
    {
        public static string Version = "1.0.0";
        public static string SoftwareMsg = "This feature is not available in this version of the software.";
        public static int NoPrints = 1;

        public static string LoggedInUser = "";
        public static string LoggedInUserLocation = "";
        public static int LoggedInUserShiftID = 0;
        public static int LoggedInUserCashAccount = 0;
        public static int LoggedInUserBankAccount = 0;
        public static int LoggedInUserCompanyCashAccount = 0;
        public static int LoggedInUserTaxAccountID = 0;
        public static int LoggedInUserInventoryAccountID = 0;
        public static int LoggedInTaxType = 0;
        public static decimal LoggedInTaxPercentage = 0;
        public static string LoggedPrinter1 = "";
        public static string LoggedPrinter2 = "";
        public static string LoggedPrinterKOT1 = "";

        public static string BusinessType = "";
        public static string BusinessName = "";
        public static string BusinessTrn = "";
        public static string BusinessPhone = "";
        public static string BusinessAddress = "";
        public static string BusinessFooter = "";

        private const string SqlDateFormat = "yyyy-MM-dd HH:mm:ss";

        public static string ConvertToString(object value)
        {
            if (value == null || value == DBNull.Value)
                return "";
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static string ConvertToUpperCaseString(object value)
        {
            return ConvertToString(value).ToUpper();
        }

        public static decimal ConvertToDecimal(object value)
        {
            if (value == null || value == DBNull.Value)
                return 0;
            if (value is string text)
            {
                decimal parsed;
                return decimal.TryParse(text.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out parsed) ? parsed : 0;
            }
            try
            {
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return ConvertToDecimal(ConvertToString(value));
            }
        }

        public static int ConvertToInteger(object value)
        {
            try
            {
                return (int)decimal.Truncate(ConvertToDecimal(value));
            }
            catch (OverflowException)
            {
                return 0;
            }
        }

        /// <summary>
        /// A plain number with two decimals and no currency symbol, which ConvertToDecimal reads back.
        /// </summary>
        public static string ConvertToCurrencyFormat(object value)
        {
            return ConvertToDecimal(value).ToString("0.00", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A DateTime or a date text as "yyyy-MM-dd HH:mm:ss"; "" when it is no date.
        /// </summary>
        public static string ConvertToSQLDateString(object value)
        {
            if (value is DateTime date)
                return date.ToString(SqlDateFormat, CultureInfo.InvariantCulture);
            DateTime parsed;
            string text = ConvertToString(value);
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsed)
                || DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out parsed))
                return parsed.ToString(SqlDateFormat, CultureInfo.InvariantCulture);
            return "";
        }

        /// <summary>
        /// 0 gives the date and time as printed on an invoice, 1 the date alone as "yyyyMMdd".
        /// </summary>
        public static string GetTodayDate(int type = 0)
        {
            if (type == 1)
                return DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            return DateTime.Now.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The VAT contained in a tax-inclusive amount: 105 at 5 % holds 5.
        /// </summary>
        public static decimal GetVat(decimal amount, decimal percent)
        {
            if (percent <= 0)
                return 0;
            return Math.Round(amount * percent / (100 + percent), 2);
        }

        public static string GetValuefromTable(string sql, string column)
        {
            using (DataTable dt = DBSetup.GetData(sql))
            {
                if (dt == null || dt.Rows.Count == 0)
                    return "";
                return ConvertToString(dt.Rows[0][column]);
            }
        }

        public static int GetMaxIDfromTable(string table, string column)
        {
            return ConvertToInteger(GetValuefromTable("select max(" + column + ") as MaxID from " + table, "MaxID"));
        }

        /// <summary>
        /// Takes the next number of the 'tranfile' row of that type and stores it back.
        /// </summary>
        public static string GetInvoiceNewNumber(string type)
        {
            DBSetup.ControlConnection();
            using (var command = new System.Data.SQLite.SQLiteCommand("update TblFlatFile set amount1 = amount1 + 1 where entityname = 'tranfile' and name = @name", DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@name", type);
                command.ExecuteNonQuery();
            }
            using (var command = new System.Data.SQLite.SQLiteCommand("select amount1 from TblFlatFile where entityname = 'tranfile' and name = @name", DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@name", type);
                return ConvertToInteger(command.ExecuteScalar()).ToString();
            }
        }

        /// <summary>
        /// Opens a shift for the logged-in user and returns its id.
        /// </summary>
        public static int CreateNewShift()
        {
            DBSetup.ControlConnection();
            using (var command = new System.Data.SQLite.SQLiteCommand("insert into TblShifts (UID,createddate,Active) values (@uid,@date,1)", DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@uid", LoggedInUser);
                command.Parameters.AddWithValue("@date", ConvertToSQLDateString(DateTime.Now));
                command.ExecuteNonQuery();
            }
            return GetMaxIDfromTable("TblShifts", "id");
        }

        public static void CloseShift()
        {
            DBSetup.ControlConnection();
            using (var command = new System.Data.SQLite.SQLiteCommand("update TblShifts set enddate = @date, Active = 0 where id = @id", DBSetup.m_dbConnection))
            {
                command.Parameters.AddWithValue("@date", ConvertToSQLDateString(DateTime.Now));
                command.Parameters.AddWithValue("@id", LoggedInUserShiftID);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Appends to ErrorLog.txt in the program's folder; a log that can't be written is dropped.
        /// </summary>
        public static void WriteToErrorLog(string message, string stackTrace)
        {
            try
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt"),
                    DateTime.Now.ToString(SqlDateFormat, CultureInfo.InvariantCulture) + " " + message + Environment.NewLine + stackTrace + Environment.NewLine);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// SHA-256 of the text, Base64.
        /// </summary>
        public static string Encrypt(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? "")));
            }
        }

        /// <summary>
        /// A new, unused file path for a copy of source under folder, which is created if missing.
        /// </summary>
        public static string UploadDisplayPictureNew(string source, string folder)
        {
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            return Path.Combine(folder, Guid.NewGuid().ToString("N") + Path.GetExtension(source));
        }

        /// <summary>
        /// Removes the tiles of a POS screen's panel and disposes them. Disposing a control leaves
        /// its picture's image (which keeps its file open) and the font it was given, so those go
        /// too.
        /// </summary>
        public static void ClearTiles(System.Windows.Forms.Control panel)
        {
            while (panel.Controls.Count > 0)
            {
                System.Windows.Forms.Control tile = panel.Controls[0];
                foreach (System.Windows.Forms.Control part in tile.Controls)
                {
                    (part as System.Windows.Forms.PictureBox)?.Image?.Dispose();
                    if (part.Font != tile.Font)
                    {
                        part.Font.Dispose();
                    }
                }
                if (tile.Font != panel.Font)
                {
                    tile.Font.Dispose();
                }
                tile.Dispose();
            }
        }
    }

    public enum enum_TASKS
    {
        INSERT = 0,
        UPDATE = 1,
        DELETE = 2
    }
}
