/*
 * Loads and saves two kinds of record in one shape: product rows from the generic TblFlatFile
 * table, and staff rows from TblStaff. Staff searches also have SQLite work out the days left
 * until passport, labour card and Emirates ID expiry. Reads build a SQL string, run it through
 * DBSetup.GetData and copy each DataRow into a new ProductQuick using the Common conversion
 * helpers. Writes go the other way: InsertUpdateDeleteStaff picks delete, insert or update from
 * TASK and ID and runs one statement through DBSetup.ExecuteNonQuery. Text reaches SQL only after
 * EscapeSql, and decimals are formatted with the invariant culture.
 */
namespace MeltaNor.HR;

using System.Collections.Generic;
using System.Data;
using System.Globalization;
using MeltaNor.Common;

/// <summary>
/// One flat record shared by product reads and staff reads and writes, so each query fills only the
/// properties it maps and the rest keep their defaults of "" or 0.
/// </summary>
public class ProductQuick
{
    /// <summary>
    /// Held as text, but when written to TblStaff it passes through Common.ConvertToDecimal and
    /// goes in as an unquoted number, the same as WPS.
    /// </summary>
    public string Basic { get; set; } = "";

    public string WPS { get; set; } = "";

    public string PassportNo { get; set; } = "";

    public string EmiratesIDNo { get; set; } = "";

    public string Nationality { get; set; } = "";

    public string LabourCard { get; set; } = "";

    public string BranchCode { get; set; } = "";

    public string EmployerID { get; set; } = "";

    /// <summary>
    /// Maps to TblStaff's LEAVE column; the Leave argument of SearchStaff filters on that same
    /// column.
    /// </summary>
    public int LEAVE { get; set; } = 0;

    public int ProductID { get; set; } = 0;

    public string Code { get; set; } = "";

    public string Name { get; set; } = "";

    public string Unit { get; set; } = "";

    /// <summary>
    /// Filled only by GetProductQuick from the joined row's name; Category, by contrast, is filled
    /// only from TblStaff's TRADE column.
    /// </summary>
    public string CategoryName { get; set; } = "";

    public string Company { get; set; } = "";

    public string Category { get; set; } = "";

    /// <summary>
    /// Copied from Flag1 by GetProductQuick and never written back by this class.
    /// </summary>
    public int IsWeight { get; set; } = 0;

    public int ID { get; set; } = 0;

    /// <summary>
    /// Compared against enum_TASKS values by InsertUpdateDeleteStaff, which may overwrite it with
    /// UPDATE when ID is positive.
    /// </summary>
    public int TASK { get; set; } = 0;

    /// <summary>
    /// Holds what DBSetup.ExecuteNonQuery returned for the last write made with this object, and is
    /// also that method's return value.
    /// </summary>
    public int RESULT { get; set; } = 0;

    public string EmiratesIDExpiry { get; set; } = "";

    public string PassportExpiry { get; set; } = "";

    public string LabourExpiry { get; set; } = "";

    /// <summary>
    /// The three day counts are whole numbers stored as text, negative once the date has passed,
    /// and are set only by SearchStaff.
    /// </summary>
    public string EmiratesIDExpiry_Days { get; set; } = "";

    public string PassportExpiry_Days { get; set; } = "";

    public string LabourExpiry_Days { get; set; } = "";

    /// <summary>
    /// Cost and Selling come from Amount2 and Amount1 for products, and from RATEBUY and RATESELL
    /// for staff.
    /// </summary>
    public decimal Cost { get; set; } = 0;

    public decimal Selling { get; set; } = 0;

    /// <summary>
    /// An ID of 0 or less returns every product row; a positive ID narrows the result to at most
    /// that one row.
    /// </summary>
    public static List<ProductQuick> GetProductQuick(int ID = 0)
    {
        // Self-join: each product's int1 points at another TblFlatFile row whose name becomes
        // CategoryName, and the outer join keeps products whose int1 matches nothing.
        string sql = @"SELECT ent2.name as CategoryName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME  = 'product'";
        if (ID > 0)
        {
            // ID is an int, so appending it as text cannot break out of the statement.
            sql = @"SELECT ent2.name as CategoryName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'product'  and ent1.id = " + ID.ToString();
        }

        List<ProductQuick> list = new List<ProductQuick>();

        using (DataTable dt = DBSetup.GetData(sql))
        {
            // A failed query gives null and an empty list, as in SearchStaff.
            if (dt == null)
                return list;
            foreach (DataRow dr in dt.Rows)
            {
                // The generic flat-file columns carry different meanings per entity, so this
                // mapping is the only place that says which column holds which field; Name2 is the
                // display name and Name is the code.
                list.Add(new ProductQuick
                {
                    ID = Common.ConvertToInteger(dr["id"]),
                    Name = Common.ConvertToString(dr["Name2"]),
                    Code = Common.ConvertToString(dr["Name"]),
                    CategoryName = Common.ConvertToString(dr["CategoryName"]),
                    Cost = Common.ConvertToDecimal(dr["Amount2"]),
                    Selling = Common.ConvertToDecimal(dr["Amount1"]),
                    IsWeight = Common.ConvertToInteger(dr["Flag1"]),
                    Basic = Common.ConvertToString(dr["Amount3"]),
                    WPS = Common.ConvertToString(dr["Amount4"]),
                    PassportNo = Common.ConvertToString(dr["Url3"]),
                    EmiratesIDNo = Common.ConvertToString(dr["Type2"]),
                    Nationality = Common.ConvertToString(dr["Code"]),
                    LabourCard = Common.ConvertToString(dr["Code2"]),
                    BranchCode = Common.ConvertToString(dr["Url"]),
                    EmployerID = Common.ConvertToString(dr["Url2"])
                });
            }
        }

        return list;
    }

    /// <summary>
    /// Chooses one of three queries: a filtered list by default, a single row when ID is positive,
    /// or an expiry report when Expiry is positive, which wins over ID.
    /// </summary>
    public static List<ProductQuick> SearchStaff(string search, int ID = 0, int Leave = 0, int Expiry = 0, string company = "")
    {
        // Both values end up inside quoted SQL literals, so quotes are doubled before any
        // concatenation.
        search = EscapeSql(search);
        company = EscapeSql(company);

        // julianday gives fractional day numbers, and subtracting today's from each stored expiry
        // (slashes turned to dashes first) yields days remaining. Leave 0 makes the clause "(0=0
        // OR ...)" and disables the filter; Leave 2 gives "(2=0 OR LEAVE=2)".
        string sql = @"SELECT [ID]
                            ,[CODE]
                            ,[NAME]
                            ,[RATEBUY]
                            ,[RATESELL]
                            ,[TRADE]
                            ,[SITE]
                            ,[BASIC]
                            ,[WPS]
                            ,[EMIRATESID]
                            ,[LABOURCARD]
                            ,[PASSPORTNO]
                            ,[PASSPORTEXPIRY]
                            ,[LABOURCARDEXPIRY]
                            ,[EMIRATEIDEXPIRY]
                            ,[CREATEDDATE]
                            ,[BRANCH]
                            ,[EMPLOYER]
                            ,[NATIONALITY]
                            ,LEAVE
                            ,julianday(replace(PASSPORTEXPIRY, '/', '-')) - julianday(replace(DATE('now'), '/', '-'))   AS PASSPORTEXPIRY_DAYS
                            ,julianday(replace(LABOURCARDEXPIRY, '/', '-')) - julianday(replace(DATE('now'), '/', '-'))   AS LABOURCARDEXPIRY_DAYS
                            ,julianday(replace(EMIRATEIDEXPIRY, '/', '-')) - julianday(replace(DATE('now'), '/', '-'))   AS EMIRATEIDEXPIRY_DAYS
                            FROM TblStaff 
                            WHERE  (CODE like '%" + search + "%' or NAME like '%" + search + "%' or EMPLOYER like '%" + search + "%' or BRANCH like '%" + search + "%' or TRADE like '%" + search + "%' ) AND (" + Leave.ToString() + "=0 OR LEAVE=" + Leave.ToString() + ") ORDER BY BRANCH,NAME";

        // This form ignores search and Leave entirely and matches on ID alone.
        if (ID > 0)
        {
            sql = @"SELECT [ID]
                            ,[CODE]
                            ,[NAME]
                            ,[RATEBUY]
                            ,[RATESELL]
                            ,[TRADE]
                            ,[SITE]
                            ,[BASIC]
                            ,[EMIRATESID]
                            ,[WPS]
                            ,[LABOURCARD]
                            ,[PASSPORTNO]
                            ,[PASSPORTEXPIRY]
                            ,[LABOURCARDEXPIRY]
                            ,[EMIRATEIDEXPIRY]
                            ,[CREATEDDATE]
                            ,[BRANCH]
                            ,[EMPLOYER]
                            ,[NATIONALITY]
                            ,LEAVE
                            ,julianday(replace(PASSPORTEXPIRY, '/', '-')) - julianday(replace(DATE('now'), '/', '-'))   AS PASSPORTEXPIRY_DAYS
                            ,julianday(replace(LABOURCARDEXPIRY, '/', '-')) - julianday(replace(DATE('now'), '/', '-'))   AS LABOURCARDEXPIRY_DAYS
                            ,julianday(replace(EMIRATEIDEXPIRY, '/', '-')) - julianday(replace(DATE('now'), '/', '-'))   AS EMIRATEIDEXPIRY_DAYS
                            FROM TblStaff 
                            WHERE ID = " + ID.ToString();
        }
        // Assigned after the ID query, so any positive Expiry replaces it even when an ID was
        // given; Leave is not applied here.
        if (Expiry > 0)
        {
            // The computed columns are wrapped in a subquery named STF so that the outer WHERE can
            // filter on their aliases. An empty company makes "''=''" true and matches every
            // employer. A row qualifies when the labour card or Emirates ID is already past, or
            // the passport has 1 to 89 days left: 30 days qualifies, while 0 or 90 does not.
            sql = @"	SELECT [ID]
                            ,[CODE]
                            ,[NAME]
                            ,[RATEBUY]
                            ,[RATESELL]
                            ,[TRADE]
                            ,[SITE]
                            ,[BASIC]
                            ,[WPS]
                            ,[EMIRATESID]
                            ,[LABOURCARD]
                            ,[PASSPORTNO]
                            ,[PASSPORTEXPIRY]
                            ,[LABOURCARDEXPIRY]
                            ,[EMIRATEIDEXPIRY]
                            ,[CREATEDDATE]
                            ,[BRANCH]
                            ,[EMPLOYER]
                            ,[NATIONALITY]
                            ,LEAVE
                            , PASSPORTEXPIRY_DAYS
                            , LABOURCARDEXPIRY_DAYS
                            ,EMIRATEIDEXPIRY_DAYS
							FROM(
					SELECT [ID]
                            ,[CODE]
                            ,[NAME]
                            ,[RATEBUY]
                            ,[RATESELL]
                            ,[TRADE]
                            ,[SITE]
                            ,[BASIC]
                            ,[WPS]
                            ,[EMIRATESID]
                            ,[LABOURCARD]
                            ,[PASSPORTNO]
                            ,[PASSPORTEXPIRY]
                            ,[LABOURCARDEXPIRY]
                            ,[EMIRATEIDEXPIRY]
                            ,[CREATEDDATE]
                            ,[BRANCH]
                            ,[EMPLOYER]
                            ,[NATIONALITY]
                            ,LEAVE
                            ,julianday(replace(PASSPORTEXPIRY, '/', '-')) - julianday(replace(DATE('now'), '/', '-'))   AS PASSPORTEXPIRY_DAYS
                            ,julianday(replace(LABOURCARDEXPIRY, '/', '-')) - julianday(replace(DATE('now'), '/', '-'))   AS LABOURCARDEXPIRY_DAYS
                            ,julianday(replace(EMIRATEIDEXPIRY, '/', '-')) - julianday(replace(DATE('now'), '/', '-'))   AS EMIRATEIDEXPIRY_DAYS
                            FROM TblStaff ) STF
							WHERE     ('" + company + "'='' or EMPLOYER='" + company + "') and (CODE like '%" + search + @"%' or NAME like '%" + search + "%' or EMPLOYER like '%" + search + "%' or BRANCH like '%" + search + @"%' or TRADE like '%" + search + @"%' ) and
                            ((LABOURCARDEXPIRY_DAYS < 0 ) OR
							(PASSPORTEXPIRY_DAYS < 90 AND PASSPORTEXPIRY_DAYS > 0) OR
							(EMIRATEIDEXPIRY_DAYS < 0) ) ORDER BY BRANCH,NAME";
        }

        List<ProductQuick> list = new List<ProductQuick>();

        // A null table from GetData leaves the list empty rather than throwing.
        using (DataTable dt = DBSetup.GetData(sql))
        {
            if (dt != null)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Each day count is converted to an integer before becoming text, so a value
                    // of 45.0 from julianday is stored as "45".
                    list.Add(new ProductQuick
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        Name = Common.ConvertToString(dr["NAME"]),
                        Code = Common.ConvertToString(dr["CODE"]),
                        Category = Common.ConvertToString(dr["TRADE"]),
                        Cost = Common.ConvertToDecimal(dr["RATEBUY"]),
                        Selling = Common.ConvertToDecimal(dr["RATESELL"]),
                        Company = Common.ConvertToString(dr["SITE"]),
                        Basic = Common.ConvertToString(dr["BASIC"]),
                        WPS = Common.ConvertToString(dr["WPS"]),
                        PassportNo = Common.ConvertToString(dr["PASSPORTNO"]),
                        EmiratesIDNo = Common.ConvertToString(dr["EMIRATESID"]),
                        Nationality = Common.ConvertToString(dr["NATIONALITY"]),
                        LabourCard = Common.ConvertToString(dr["LABOURCARD"]),
                        BranchCode = Common.ConvertToString(dr["BRANCH"]),
                        EmployerID = Common.ConvertToString(dr["EMPLOYER"]),
                        EmiratesIDExpiry = Common.ConvertToString(dr["EMIRATEIDEXPIRY"]),
                        LabourExpiry = Common.ConvertToString(dr["LABOURCARDEXPIRY"]),
                        PassportExpiry = Common.ConvertToString(dr["PASSPORTEXPIRY"]),
                        LEAVE = Common.ConvertToInteger(dr["LEAVE"]),
                        PassportExpiry_Days = Common.ConvertToInteger(dr["PASSPORTEXPIRY_DAYS"]).ToString(),
                        LabourExpiry_Days = Common.ConvertToInteger(dr["LABOURCARDEXPIRY_DAYS"]).ToString(),
                        EmiratesIDExpiry_Days = Common.ConvertToInteger(dr["EMIRATEIDEXPIRY_DAYS"]).ToString()
                    });
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Uses TASK and ID to pick one statement, stores its outcome in RESULT and returns it.
    /// </summary>
    public static int InsertUpdateDeleteStaff(ProductQuick staffDetails)
    {
        // Delete is checked first, so it deletes by ID whatever other fields hold.
        if (staffDetails.TASK == (int)enum_TASKS.DELETE)
        {
            staffDetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblStaff WHERE  id = " + staffDetails.ID.ToString());
            return staffDetails.RESULT;
        }

        // Any positive ID forces an update, even when the caller asked for INSERT.
        if (staffDetails.ID > 0)
        {
            staffDetails.TASK = (int)enum_TASKS.UPDATE;
        }

        // Only the insert upper-cases Name, Code and Category; the update below stores them as
        // given. LEAVE is written as a quoted string here and in the update.
        if (staffDetails.TASK == (int)enum_TASKS.INSERT)
        {
            staffDetails.RESULT = DBSetup.ExecuteNonQuery("insert into TblStaff (NAME,CODE,TRADE,RATEBUY,RATESELL,SITE,BASIC,WPS,PASSPORTNO,EMIRATESID,NATIONALITY,LABOURCARD,BRANCH,EMIRATEIDEXPIRY,LABOURCARDEXPIRY,PASSPORTEXPIRY,EMPLOYER,LEAVE) values ('" + EscapeSql(Common.ConvertToUpperCaseString(staffDetails.Name)) + "','" + EscapeSql(Common.ConvertToUpperCaseString(staffDetails.Code)) + "','" + EscapeSql(Common.ConvertToUpperCaseString(staffDetails.Category)) + "'," + Common.ConvertToDecimal(staffDetails.Cost).ToString(CultureInfo.InvariantCulture) + "," + Common.ConvertToDecimal(staffDetails.Selling).ToString(CultureInfo.InvariantCulture) + ",'" + EscapeSql(Common.ConvertToString(staffDetails.Company)) + "'," + Common.ConvertToDecimal(staffDetails.Basic).ToString(CultureInfo.InvariantCulture) + "," + Common.ConvertToDecimal(staffDetails.WPS).ToString(CultureInfo.InvariantCulture) + ",'" + EscapeSql(Common.ConvertToString(staffDetails.PassportNo)) + "','" + EscapeSql(Common.ConvertToString(staffDetails.EmiratesIDNo)) + "','" + EscapeSql(Common.ConvertToString(staffDetails.Nationality)) + "','" + EscapeSql(Common.ConvertToString(staffDetails.LabourCard)) + "','" + EscapeSql(Common.ConvertToString(staffDetails.BranchCode)) + "','" + EscapeSql(Common.ConvertToString(staffDetails.EmiratesIDExpiry)) + "','" + EscapeSql(Common.ConvertToString(staffDetails.LabourExpiry)) + "','" + EscapeSql(Common.ConvertToString(staffDetails.PassportExpiry)) + "','" + EscapeSql(Common.ConvertToString(staffDetails.EmployerID)) + "','" + Common.ConvertToString(staffDetails.LEAVE) + "') ");
        }
        else if (staffDetails.TASK == (int)enum_TASKS.UPDATE)
        {
            // Numbers use the invariant culture so the decimal separator is always a dot whatever
            // the current culture, for example 1250.5 rather than 1250,5.
            staffDetails.RESULT = DBSetup.ExecuteNonQuery("update TblStaff set NAME='" + EscapeSql(Common.ConvertToString(staffDetails.Name)) + "',CODE='" + EscapeSql(Common.ConvertToString(staffDetails.Code)) + "',TRADE='" + EscapeSql(Common.ConvertToString(staffDetails.Category)) + "',RATEBUY=" + Common.ConvertToDecimal(staffDetails.Cost).ToString(CultureInfo.InvariantCulture) + ",RATESELL=" + Common.ConvertToDecimal(staffDetails.Selling).ToString(CultureInfo.InvariantCulture) + ",SITE='" + EscapeSql(Common.ConvertToString(staffDetails.Company)) + "',BASIC=" + Common.ConvertToDecimal(staffDetails.Basic).ToString(CultureInfo.InvariantCulture) + ",WPS=" + Common.ConvertToDecimal(staffDetails.WPS).ToString(CultureInfo.InvariantCulture) + ",PASSPORTNO='" + EscapeSql(Common.ConvertToString(staffDetails.PassportNo)) + "',EMIRATESID='" + EscapeSql(Common.ConvertToString(staffDetails.EmiratesIDNo)) + "',NATIONALITY='" + EscapeSql(Common.ConvertToString(staffDetails.Nationality)) + "',LABOURCARD='" + EscapeSql(Common.ConvertToString(staffDetails.LabourCard)) + "',BRANCH='" + EscapeSql(Common.ConvertToString(staffDetails.BranchCode)) + "',EMIRATEIDEXPIRY='" + EscapeSql(Common.ConvertToString(staffDetails.EmiratesIDExpiry)) + "',LABOURCARDEXPIRY='" + EscapeSql(Common.ConvertToString(staffDetails.LabourExpiry)) + "',PASSPORTEXPIRY='" + EscapeSql(Common.ConvertToString(staffDetails.PassportExpiry)) + "',EMPLOYER='" + EscapeSql(Common.ConvertToString(staffDetails.EmployerID)) + "',LEAVE='" + Common.ConvertToString(staffDetails.LEAVE) + "' where id = " + Common.ConvertToInteger(staffDetails.ID).ToString());
        }

        // When ID is 0 and TASK is neither INSERT nor UPDATE, no statement runs and RESULT is
        // returned unchanged.
        return staffDetails.RESULT;
    }

    /// <summary>
    /// Doubles single quotes so a value stays inside its quoted literal, turning it's into it''s;
    /// null becomes an empty string.
    /// </summary>
    private static string EscapeSql(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
}
