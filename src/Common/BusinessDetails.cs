/*
 * Loads and saves the business settings, which live as rows of the generic TblFlatFile table
 * tagged with ENTITYNAME 'setting', mapping its general-purpose columns (Name, Type, Amount1, URL
 * and so on) to named properties. GetBusinessDetails reads every such row into a list.
 * InsertBusiness picks delete, insert or update from TASK and ID, builds SQL text by concatenation
 * with quotes doubled, and stores the affected-row count in RESULT.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace MeltaNor.Common
{
    public class BusinessDetails
    {
        public string CompanyName { get; set; } = "";
        public string PrinterType { get; set; } = "";
        public string TRN { get; set; } = "";
        public string Address { get; set; } = "";
        public string Logo { get; set; } = "";
        public string BusinessType { get; set; } = "";
        public string TaxPercentage { get; set; } = "";
        public string ScaleLength { get; set; } = "";
        public string ScaleAmount { get; set; } = "";
        public string TaxType { get; set; } = "";
        public string PrinterMain { get; set; } = "";
        public string PrinterKOT { get; set; } = "";


        /// <summary>
        /// ID above zero forces the update path; TASK holds an enum_TASKS value cast to int; RESULT
        /// receives the count that DBSetup.ExecuteNonQuery returns.
        /// </summary>
        public int ID { get; set; } = 0;
        public int TASK { get; set; } = 0;
        public int RESULT { get; set; } = 0;

        public static List<BusinessDetails> GetBusinessDetails()
        {
            string sql = "SELECT * FROM TblFlatFile WHERE ENTITYNAME = 'setting'";
            List<BusinessDetails> lst = new List<BusinessDetails>();

            using (DataTable dt = DBSetup.GetData(sql))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Each property comes from a generic column. TaxType comes from Int1 and the
                    // amount columns are read back as strings.
                    lst.Add(new BusinessDetails
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        CompanyName = Common.ConvertToString(dr["Name"]),
                        PrinterType = Common.ConvertToString(dr["Name2"]),
                        TRN = Common.ConvertToString(dr["Type"]),
                        Address = Common.ConvertToString(dr["Type2"]),
                        Logo = Common.ConvertToString(dr["Code"]),
                        BusinessType = Common.ConvertToString(dr["Code2"]),
                        TaxPercentage = Common.ConvertToString(dr["Amount1"]),
                        ScaleLength = Common.ConvertToString(dr["Amount2"]),
                        ScaleAmount = Common.ConvertToString(dr["Amount3"]),
                        TaxType = Common.ConvertToString(dr["Int1"]),
                        PrinterMain = Common.ConvertToString(dr["URL"]),
                        PrinterKOT = Common.ConvertToString(dr["URL2"]),
                    });
                }
            }
            return lst;
        }

        /// <summary>
        /// Doubles single quotes so that O'Brien becomes O''Brien inside a SQL string literal. A
        /// null result from ConvertToString becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return (Common.ConvertToString(value) ?? "").Replace("'", "''");
        }

        public static int InsertBusiness(BusinessDetails businessDetails)
        {
            // Removes every 'setting' row, not just this ID. Execution then continues. With ID
            // above zero, the update below runs against the now-empty set. Otherwise TASK stays
            // DELETE, no later branch runs, and RESULT keeps the delete count.
            if (businessDetails.TASK == (int)enum_TASKS.DELETE)
            {
                businessDetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblFlatFile WHERE ENTITYNAME = 'setting'");
            }

            // ID above zero overrides any TASK the caller set, including INSERT.
            if (businessDetails.ID > 0)
            {
                businessDetails.TASK = (int)enum_TASKS.UPDATE;
            }

            if (businessDetails.TASK == (int)enum_TASKS.INSERT)
            {
                // TaxPercentage is written unquoted as a decimal in invariant culture, so 5.5
                // stays "5.5" rather than "5,5", which would split into two values. Every other
                // field is quoted.
                businessDetails.RESULT = DBSetup.ExecuteNonQuery($"insert into TblFlatFile (Entityname,Name,Name2,Type,Type2,Code,Code2,Amount1,Amount2,Amount3,Int1,URL,URL2) values ('setting','" + SqlText(businessDetails.CompanyName) + "','" + SqlText(businessDetails.PrinterType) + "','" + SqlText(businessDetails.TRN) + "','" + SqlText(businessDetails.Address) + "','" + SqlText(businessDetails.Logo) + "','" + SqlText(businessDetails.BusinessType) + "'," + Common.ConvertToDecimal(businessDetails.TaxPercentage).ToString(CultureInfo.InvariantCulture) + ",'" + SqlText(businessDetails.ScaleLength) + "','" + SqlText(businessDetails.ScaleAmount) + "','" + SqlText(businessDetails.TaxType) + "','" + SqlText(businessDetails.PrinterMain) + "','" + SqlText(businessDetails.PrinterKOT) + "') ");
            }
            else if (businessDetails.TASK == (int)enum_TASKS.UPDATE)
            {
                // The WHERE clause filters only on ENTITYNAME, so every 'setting' row receives
                // these values and ID plays no part.
                businessDetails.RESULT = DBSetup.ExecuteNonQuery($"update TblFlatFile set Name='" + SqlText(businessDetails.CompanyName) + "',Name2='" + SqlText(businessDetails.PrinterType) + "',Type='" + SqlText(businessDetails.TRN) + "',Type2='" + SqlText(businessDetails.Address) + "',Code='" + SqlText(businessDetails.Logo) + "',Code2='" + SqlText(businessDetails.BusinessType) + "',Amount1=" + Common.ConvertToDecimal(businessDetails.TaxPercentage).ToString(CultureInfo.InvariantCulture) + ",Amount2='" + SqlText(businessDetails.ScaleLength) + "',Amount3='" + SqlText(businessDetails.ScaleAmount) + "',Int1='" + SqlText(businessDetails.TaxType) + "',URL='" + SqlText(businessDetails.PrinterMain) + "',URL2='" + SqlText(businessDetails.PrinterKOT) + "' where ENTITYNAME = 'setting' ");
            }
            // If TASK matched no branch, the caller gets whatever RESULT already held.
            return businessDetails.RESULT;
        }

    }
}
