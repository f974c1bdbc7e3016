/*
 * Maps several kinds of records (classifications, categories, add-ons, units, products, accounts
 * and users) onto one shared table, TblFlatFile. Its generic columns (Name, Name2, Int1, Amount1
 * and so on) mean different things for each kind, and the kinds are told apart mostly by
 * ENTITYNAME and sometimes by Type. Each Get method builds a SELECT that self-joins the table on
 * Int1 to expose the linked row's name as ParentName, passes it to DBSetup.GetData, and copies
 * every returned row into a new object through the Common conversion helpers. Each
 * InsertUpdateDelete method reads the TASK and ID the caller set on the object, picks at most one
 * DELETE, INSERT or UPDATE statement, runs it through DBSetup.ExecuteNonQuery and stores that
 * call's return value in RESULT. All SQL is built by string concatenation, with text passed
 * through SqlText.Escape and numbers formatted by the conversion helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Security.Cryptography;

namespace MeltaNor.Common
{
    internal static class SqlText
    {
        /// <summary>
        /// Returns an empty string for null, otherwise the value with every apostrophe doubled, so
        /// "O'Neil" becomes "O''Neil" and still fits inside the single-quoted literals the callers
        /// wrap around it. Only text values go through here; numeric values are formatted by the
        /// Common conversion helpers instead.
        /// </summary>
        public static string Escape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }

    /// <summary>
    /// One 'class' row of TblFlatFile, with CLNAME in Name, CLVALUE in Name2 and CLTYPE in Type.
    /// TASK selects the action for InsertUpdateDeleteClassification, and RESULT receives its
    /// outcome.
    /// </summary>
    public class Classification
    {
        
        /// <summary>
        /// Holds the row id as text and is filled only by GetClassifications; the other readers put
        /// the id into ID instead.
        /// </summary>
        public string CLID { get; set; } = "";

        public string CLNAME { get; set; } = "";

        public string CLVALUE { get; set; } = "";

        /// <summary>
        /// Kept in the Type column, which is what GetClassifications filters on.
        /// </summary>
        public string CLTYPE { get; set; } = "";

        public int ID { get; set; } = 0;

        /// <summary>
        /// Compared with enum_TASKS values; InsertUpdateDeleteClassification may overwrite it with
        /// UPDATE when ID is positive.
        /// </summary>
        public int TASK { get; set; } = 0;

        public int RESULT { get; set; } = 0;

        /// <summary>
        /// Returns every 'class' row when ID is zero or negative, or only the row with that id when
        /// ID is positive; for example, GetAllClassification(4) adds "and ent1.id = 4". An id with
        /// no matching row gives an empty list, not null.
        /// </summary>
        public static List<Classification> GetAllClassification(int ID=0)
        {
            // The left outer join keeps rows whose Int1 points at no row, and ParentName is null
            // for them. The alias gives the linked row's name a column of its own beside the row's
            // own name.
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'class'";

            if(ID > 0)
            {
                // Replaces the whole query rather than appending a filter, so the two strings must
                // be kept identical apart from the id condition.
                sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'class'  and ent1.id = " + ID.ToString();
            }

            List<Classification> stackDetails = new List<Classification>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {                
                foreach (DataRow dr in dt.Rows)
                {
                    // ParentName is queried but not copied here, and CLID stays empty for these
                    // objects.
                    stackDetails.Add(new Classification
                    {                       
                        ID = Common.ConvertToInteger(dr["id"]),
                        CLNAME = Common.ConvertToString(dr["name"]),
                        CLVALUE = Common.ConvertToString(dr["name2"]),
                        CLTYPE = Common.ConvertToString(dr["type"]),
                    });
                }

            }
            return stackDetails;
        }

        /// <summary>
        /// Filters on the Type column alone, not on ENTITYNAME, so it returns 'ACCOUNTTYPE' rows of
        /// any entity kind. Unit.GetAccount runs the same filter but maps the rows to Unit.
        /// </summary>
        public static List<Classification> GetDDClassification()
        {
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.type = 'ACCOUNTTYPE'";

            List<Classification> stackDetails = new List<Classification>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    stackDetails.Add(new Classification
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        CLNAME = Common.ConvertToString(dr["name"]),
                        CLVALUE = Common.ConvertToString(dr["name2"]),
                        CLTYPE = Common.ConvertToString(dr["type"]),
                    });
                }

            }
            return stackDetails;
        }

        /// <summary>
        /// Changes the given object in place: TASK may be rewritten, and RESULT is set whenever a
        /// statement runs. DELETE is tested first, so a DELETE task with a positive ID deletes the
        /// row, even though a positive ID would otherwise force an update.
        /// </summary>
        public static int InsertUpdateDeleteClassification(Classification classificationDetails)
        {
            if (classificationDetails.TASK == (int)enum_TASKS.DELETE)
            {
                // The delete matches both the entity name and the id, so an id that belongs to
                // another kind of row removes nothing.
                classificationDetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblFlatFile WHERE ENTITYNAME = 'class' and id = " + classificationDetails.ID.ToString());
                return classificationDetails.RESULT;
            }

            // Any positive ID forces UPDATE, so an object read back from GetAllClassification and
            // sent with TASK set to INSERT overwrites its row instead of adding a copy. With ID
            // zero or below and a TASK that is neither INSERT nor UPDATE, no statement runs and
            // RESULT keeps whatever value it had, 0 by default.
            if (classificationDetails.ID > 0)
            {
                classificationDetails.TASK = (int)enum_TASKS.UPDATE;
            }


            if (classificationDetails.TASK == (int)enum_TASKS.INSERT)
            {
                // The new row's id is not read back, so ID on the object stays as it was.
                classificationDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "INSERT INTO TblFlatFile (Entityname, name, name2, type) VALUES ('class', '" + SqlText.Escape(Common.ConvertToString(classificationDetails.CLNAME)) + "', '" + SqlText.Escape(Common.ConvertToString(classificationDetails.CLVALUE)) + "', '" + SqlText.Escape(Common.ConvertToString(classificationDetails.CLTYPE)) + "') ");
            }
            else if (classificationDetails.TASK == (int)enum_TASKS.UPDATE)
            {
                // The WHERE clause matches on ID only, and Entityname is written back as 'class'
                // along with the three text columns.
                classificationDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "UPDATE TblFlatFile SET Entityname = 'class', Name = '" + SqlText.Escape(Common.ConvertToString(classificationDetails.CLNAME)) + "', Name2 = '" + SqlText.Escape(Common.ConvertToString(classificationDetails.CLVALUE)) + "', Type = '" + SqlText.Escape(Common.ConvertToString(classificationDetails.CLTYPE)) + "' WHERE ID = " + Common.ConvertToInteger(classificationDetails.ID));
            }
            return classificationDetails.RESULT;
        }

        /// <summary>
        /// Returns the 'class' rows whose Type equals the given text, escaped first so that a type
        /// such as "Men's" still forms a valid literal. Only CLID, CLNAME and CLVALUE are filled.
        /// ID stays 0, so InsertUpdateDeleteClassification does not force one of these objects into
        /// an update.
        /// </summary>
        public static List<Classification> GetClassifications(string type)
        {
            // There is no self-join here, so the result has no ParentName column.
            string sqlSelect = "SELECT * FROM TblFlatFile WHERE ENTITYNAME = 'class' and Type = '"+ SqlText.Escape(type)+"'";

            List<Classification> stackDetails = new List<Classification>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    stackDetails.Add(new Classification
                    {
                        CLID = Common.ConvertToString(dr["id"]),
                        CLNAME = Common.ConvertToString(dr["Name"]),
                        CLVALUE = Common.ConvertToString(dr["Name2"])
                    });
                }

            }
            return stackDetails;
        }
    }

    /// <summary>
    /// One 'category' row, with CNAME in Name and PARENTID in Int1. Int1 is also the column the
    /// join follows, so PARENTNAME is the name of the row that PARENTID points to.
    /// </summary>
    public class Category
    {
        public int PARENTID { get; set; } = 0;

        public string CNAME { get; set; } = "";

        public string PARENTNAME { get; set; } = "";

        public int ID { get; set; } = 0;

        public int TASK { get; set; } = 0;

        public int RESULT { get; set; } = 0;

        /// <summary>
        /// Zero or a negative ID lists every category, and a positive ID narrows the result to that
        /// id. A category whose Int1 matches no row comes back with PARENTNAME set to whatever
        /// Common.ConvertToString makes of the null ParentName.
        /// </summary>
        public static List<Category> GetCategory(int ID = 0)
        {
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'category'";

            if (ID > 0)
            {
                sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'category'  and ent1.id = " + ID.ToString();
            }

            List<Category> stackDetails = new List<Category>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    stackDetails.Add(new Category
                    {
                        
                        ID = Common.ConvertToInteger(dr["id"]),
                        CNAME = Common.ConvertToString(dr["Name"]),
                        PARENTID = Common.ConvertToInteger(dr["int1"]),
                        PARENTNAME = Common.ConvertToString(dr["ParentName"]),
                    });
                }

            }
            return stackDetails;
        }    

        /// <summary>
        /// Follows the same flow as the classification method: DELETE is checked first and returns
        /// at once, then any positive ID turns the task into UPDATE, then INSERT or UPDATE runs.
        /// Any other task with no ID runs nothing.
        /// </summary>
        public static int InsertUpdateDeleteCategory(Category categoryDetails)
        {
            if (categoryDetails.TASK == (int)enum_TASKS.DELETE)
            {
                categoryDetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblFlatFile WHERE ENTITYNAME = 'category' and id = " + categoryDetails.ID.ToString());
                return categoryDetails.RESULT;
            }

            if (categoryDetails.ID > 0)
            {
                categoryDetails.TASK = (int)enum_TASKS.UPDATE;
            }


            if (categoryDetails.TASK == (int)enum_TASKS.INSERT)
            {
                // PARENTID goes in unquoted as an integer, so the new row's Int1 links it to its
                // parent for the join in GetCategory.
                categoryDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "insert into TblFlatFile (Entityname,Name,Int1) values ('category','" + SqlText.Escape(Common.ConvertToString(categoryDetails.CNAME)) + "'," + Common.ConvertToInteger(categoryDetails.PARENTID).ToString() + ") ");                     
            }
            else if (categoryDetails.TASK == (int)enum_TASKS.UPDATE)
            {
                // Rewrites only Name and Int1, matched by id alone.
                categoryDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "update TblFlatFile set Name='" + SqlText.Escape(Common.ConvertToString(categoryDetails.CNAME)) + "',Int1=" + Common.ConvertToInteger(categoryDetails.PARENTID).ToString() 
                     + " where id = " + Common.ConvertToInteger(categoryDetails.ID));
            }
            return categoryDetails.RESULT;
        }


    }

    /// <summary>
    /// One 'adon' row, with AD_Name in Name, AD_Price in Amount1, AD_Cid in Int1 and AD_Pid in
    /// Int2. AD_Price is kept as text on the object and turned into a number only when it is
    /// written.
    /// </summary>
    public class Adons
    {
        public int PARENTID { get; set; } = 0;
        public int ID { get; set; } = 0;
        public int TASK { get; set; } = 0;
        public int RESULT { get; set; } = 0;
        public string AD_Name { get; set; } = "";
        public string AD_Price { get; set; } = "";
        public int AD_Cid { get; set; } = 0;
        public int AD_Pid { get; set; } = 0;
        

        /// <summary>
        /// Zero or a negative ID lists every add-on, and a positive ID narrows the result to one
        /// row. Int1 here is AD_Cid, so the joined ParentName is the name of that row; it is not
        /// copied.
        /// </summary>
        public static List<Adons> GetAdons(int ID = 0)
        {
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'adon'";

            if (ID > 0)
            {
                sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'adon'  and ent1.id = " + ID.ToString();
            }

            List<Adons> stackDetails = new List<Adons>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {                
                foreach (DataRow dr in dt.Rows)
                {
                    // AD_Price is copied as text from Amount1, so its format depends on how
                    // Common.ConvertToString renders the stored number.
                    stackDetails.Add(new Adons
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        AD_Name = Common.ConvertToString(dr["Name"]),
                        AD_Cid = Common.ConvertToInteger(dr["int1"]),
                        AD_Price = Common.ConvertToString(dr["amount1"]),
                        AD_Pid = Common.ConvertToInteger(dr["int2"])
                    });
                }

            }
            return stackDetails;
        }

        /// <summary>
        /// DELETE is checked first and returns its result, a positive ID then forces UPDATE, and
        /// otherwise INSERT runs only when TASK asks for it.
        /// </summary>
        public static int InsertUpdateDeleteAdon(Adons adondetails)
        {
            if (adondetails.TASK == (int)enum_TASKS.DELETE)
            {
                adondetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblFlatFile WHERE ENTITYNAME = 'adon' and id = " + adondetails.ID.ToString());
                return adondetails.RESULT;
            }

            if (adondetails.ID > 0)
            {
                adondetails.TASK = (int)enum_TASKS.UPDATE;
            }


            if (adondetails.TASK == (int)enum_TASKS.INSERT)
            {
                // The price is parsed to decimal and printed with the invariant culture, so the
                // SQL always uses a point as the decimal separator. A price of 12.5 stays "12.5"
                // even where the current culture would write "12,5", which would split into two
                // values in the VALUES list. AD_Cid and AD_Pid go in unquoted.
                adondetails.RESULT = DBSetup.ExecuteNonQuery(
                     "INSERT INTO TblFlatFile (Entityname, Name, Amount1, Int1, Int2) VALUES ('adon', '" + SqlText.Escape(Common.ConvertToString(adondetails.AD_Name)) + "', "
                     + Common.ConvertToDecimal(adondetails.AD_Price).ToString(CultureInfo.InvariantCulture) +", " + Common.ConvertToString(adondetails.AD_Cid) + ", " + Common.ConvertToString(adondetails.AD_Pid) + ")");
            }
            else if (adondetails.TASK == (int)enum_TASKS.UPDATE)
            {
                // Uses the same invariant formatting for Amount1 and rewrites Name, Int1 and Int2,
                // matched by id alone.
                adondetails.RESULT = DBSetup.ExecuteNonQuery(
                     "UPDATE TblFlatFile SET Name='" + SqlText.Escape(Common.ConvertToString(adondetails.AD_Name)) + "', Amount1=" + Common.ConvertToDecimal(adondetails.AD_Price).ToString(CultureInfo.InvariantCulture) +", Int1=" + Common.ConvertToInteger(adondetails.AD_Cid).ToString() 
                     + ", Int2=" + Common.ConvertToInteger(adondetails.AD_Pid).ToString() + "  WHERE id = " + Common.ConvertToInteger(adondetails.ID));
            }
            return adondetails.RESULT;
        }
    }

    /// <summary>
    /// A read-only view of three different row sets: COA entities, UNIT-typed rows and
    /// ACCOUNTTYPE-typed rows. All three are mapped the same way: Name to UNAME, Int1 to PARENTID
    /// and the joined row's name to PARENTNAME. The class has no write method.
    /// </summary>
    public class Unit
    {
        public int PARENTID { get; set; } = 0;

        public string PARENTNAME { get; set; } = "";

        public string UNAME { get; set; } = "";

        public int ID { get; set; } = 0;

        /// <summary>
        /// Filters on entityname 'COA', and a positive ID narrows the result to one row.
        /// </summary>
        public static List<Unit> GetCOA(int ID = 0)
        {
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.entityname = 'COA'";

            if (ID > 0)
            {
                sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.entityname = 'COA'  and ent1.id = " + ID.ToString();
            }

            List<Unit> stackDetails = new List<Unit>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    stackDetails.Add(new Unit
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        UNAME = Common.ConvertToString(dr["Name"]),
                        PARENTID = Common.ConvertToInteger(dr["int1"]),
                        PARENTNAME = Common.ConvertToString(dr["ParentName"]),
                    });
                }
            }
            return stackDetails;
        }

        /// <summary>
        /// Filters on Type = 'UNIT' rather than on ENTITYNAME, so rows of any kind that carry that
        /// type are included.
        /// </summary>
        public static List<Unit> GetUnit(int ID = 0)
        {
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.type = 'UNIT'";

            if (ID > 0)
            {
                sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.type = 'UNIT'  and ent1.id = " + ID.ToString();
            }

            List<Unit> stackDetails = new List<Unit>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    stackDetails.Add(new Unit
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        UNAME = Common.ConvertToString(dr["Name"]),
                        PARENTID = Common.ConvertToInteger(dr["int1"]),
                        PARENTNAME = Common.ConvertToString(dr["ParentName"]),
                    });
                }
            }
            return stackDetails;
        }

        /// <summary>
        /// Runs the same filter as Classification.GetDDClassification, plus the optional id
        /// condition, but fills the parent fields of Unit.
        /// </summary>
        public static List<Unit> GetAccount(int ID = 0)
        {
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.type = 'ACCOUNTTYPE'";

            if (ID > 0)
            {
                sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.type = 'ACCOUNTTYPE'  and ent1.id = " + ID.ToString();
            }

            List<Unit> stackDetails = new List<Unit>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    stackDetails.Add(new Unit
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        UNAME = Common.ConvertToString(dr["Name"]),
                        PARENTID = Common.ConvertToInteger(dr["int1"]),
                        PARENTNAME = Common.ConvertToString(dr["ParentName"]),
                    });
                }
            }
            return stackDetails;
        }
    }

    /// <summary>
    /// One 'product' row, with PCODE in Name, PNAME in Name2, CATEGORYID in Int1, UNIT in Type,
    /// SELLING in Amount1, COST in Amount2 and WEIGHT in Flag1. GetProduct and
    /// InsertUpdateDeleteProduct must keep this layout in step.
    /// </summary>
    public class Product
    {
        public int PARENTID { get; set; } = 0;

        public string PNAME { get; set; } = "";

        public string PCODE { get; set; } = "";

        public int CATEGORYID { get; set; } = 0;

        public int UNIT { get; set; } = 0;

        public string SELLING { get; set; } = "";

        public string COST { get; set; } = "";

        public string WEIGHT { get; set; } = "";

        public int ID { get; set; } = 0;

        public int TASK { get; set; } = 0;

        public int RESULT { get; set; } = 0;
        


        /// <summary>
        /// Zero or a negative ID lists every product, and a positive ID narrows the result to one
        /// row. The ParentName joined through Int1 (the category id) is not copied.
        /// </summary>
        public static List<Product> GetProduct(int ID = 0)
        {
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'product'";
            
            if(ID>0)
            {
                sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'product'  and ent1.id = " + ID.ToString();
            }

            List<Product> stackDetails = new List<Product>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // UNIT is read back from the Type column through ConvertToInteger, matching
                    // the quoted number the writer stores there. The three amounts stay text on
                    // the object.
                    stackDetails.Add(new Product
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        PNAME = Common.ConvertToString(dr["Name2"]),
                        PCODE = Common.ConvertToString(dr["Name"]),
                        CATEGORYID = Common.ConvertToInteger(dr["INT1"]),
                        UNIT = Common.ConvertToInteger(dr["TYPE"]),
                        SELLING = Common.ConvertToString(dr["Amount1"]),
                        COST = Common.ConvertToString(dr["Amount2"]),
                        WEIGHT = Common.ConvertToString(dr["Flag1"]),
                    });
                }
            }
            return stackDetails;
        }

        /// <summary>
        /// DELETE is checked first, a positive ID then forces UPDATE, and the INSERT branch runs
        /// only for an INSERT task with no ID.
        /// </summary>
        public static int InsertUpdateDeleteProduct(Product productDetails)
        {
            if (productDetails.TASK == (int)enum_TASKS.DELETE)
            {
                productDetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblFlatFile WHERE ENTITYNAME = 'product' and id = " + productDetails.ID.ToString());
                return productDetails.RESULT;
            }

            if (productDetails.ID > 0)
            {
                productDetails.TASK = (int)enum_TASKS.UPDATE;
            }


            if (productDetails.TASK == (int)enum_TASKS.INSERT)
            {
                // UNIT is written in quotes, for example '3', because it goes into the Type
                // column, which elsewhere is compared with text such as 'UNIT'. CATEGORYID goes
                // unquoted into Int1. SELLING, COST and WEIGHT are each parsed to decimal and
                // printed with the invariant culture, so "7.25" reaches SQL as 7.25 on any
                // machine.
                productDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "insert into TblFlatFile (EntityName, NAME, NAME2, INT1, TYPE, AMOUNT1, AMOUNT2, FLAG1) values ('product', '" + SqlText.Escape(Common.ConvertToString(productDetails.PCODE)) + "', '" + SqlText.Escape(Common.ConvertToString(productDetails.PNAME)) + "', "
                     + Common.ConvertToInteger(productDetails.CATEGORYID) + ", '" + Common.ConvertToInteger(productDetails.UNIT) + "', " + Common.ConvertToDecimal(productDetails.SELLING).ToString(CultureInfo.InvariantCulture) + ", " + Common.ConvertToDecimal(productDetails.COST).ToString(CultureInfo.InvariantCulture) + ", "
                     + Common.ConvertToDecimal(productDetails.WEIGHT).ToString(CultureInfo.InvariantCulture) + ")");
            }
            else if (productDetails.TASK == (int)enum_TASKS.UPDATE)
            {
                // Rewrites all seven data columns, with the same quoting as the insert, matched by
                // id alone.
                productDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "update TblFlatFile set NAME='" + SqlText.Escape(Common.ConvertToString(productDetails.PCODE)) + "', NAME2='" + SqlText.Escape(Common.ConvertToString(productDetails.PNAME)) + "', INT1=" + Common.ConvertToInteger(productDetails.CATEGORYID)
                     + ", TYPE='" + Common.ConvertToInteger(productDetails.UNIT) + "', AMOUNT1=" + Common.ConvertToDecimal(productDetails.SELLING).ToString(CultureInfo.InvariantCulture) + "" +                     
                     ", AMOUNT2=" + Common.ConvertToDecimal(productDetails.COST).ToString(CultureInfo.InvariantCulture) + ", FLAG1=" + Common.ConvertToDecimal(productDetails.WEIGHT).ToString(CultureInfo.InvariantCulture) + " where id = " + Common.ConvertToInteger(productDetails.ID));
            }
            return productDetails.RESULT;
        }

    }

    /// <summary>
    /// One 'account' row whose property names differ from the columns they use: ANAME is Name, ATRN
    /// is Name2, ADDRESS is Type, PHONE is Type2, TYPE is Code and COA is Code2. Every field is
    /// stored as escaped text.
    /// </summary>
    public class Account
    {
        public int PARENTID { get; set; } = 0;

        public string ANAME { get; set; } = "";

        public string ATRN { get; set; } = "";

        public string ADDRESS { get; set; } = "";

        public string PHONE { get; set; } = "";

        public string TYPE { get; set; } = "";

        public string COA { get; set; } = "";

        public int ID { get; set; } = 0;

        public int TASK { get; set; } = 0;

        public int RESULT { get; set; } = 0;

        /// <summary>
        /// Zero or a negative ID lists every account, and a positive ID narrows the result to one
        /// row. ParentName is not copied.
        /// </summary>
        public static List<Account> GetAccount(int ID = 0)
        {
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'account'";

            if (ID > 0)
            {
                sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'account'  and ent1.id = " + ID.ToString();
            }

            List<Account> stackDetails = new List<Account>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    stackDetails.Add(new Account
                    {
                        ID = Common.ConvertToInteger(dr["id"]),                        
                        ATRN = Common.ConvertToString(dr["Name2"]),
                        ANAME = Common.ConvertToString(dr["Name"]),
                        PHONE = Common.ConvertToString(dr["TYPE2"]),
                        ADDRESS = Common.ConvertToString(dr["TYPE"]),
                        TYPE = Common.ConvertToString(dr["Code"]),
                        COA = Common.ConvertToString(dr["Code2"]),
                    });
                }
            }
            return stackDetails;
        }

        /// <summary>
        /// DELETE is checked first, a positive ID then forces UPDATE, and otherwise INSERT runs
        /// only when TASK asks for it. The update formats the id with ConvertToString, and it still
        /// appears in the SQL as a bare number.
        /// </summary>
        public static int InsertUpdateDeleteAccount(Account accountDetails)
        {
            if (accountDetails.TASK == (int)enum_TASKS.DELETE)
            {
                accountDetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblFlatFile WHERE ENTITYNAME = 'account' and id = " + accountDetails.ID.ToString());
                return accountDetails.RESULT;
            }

            if (accountDetails.ID > 0)
            {
                accountDetails.TASK = (int)enum_TASKS.UPDATE;
            }


            if (accountDetails.TASK == (int)enum_TASKS.INSERT)
            {
                // The values must stay in the same order as the column list; ADDRESS comes before
                // PHONE because Type precedes Type2.
                accountDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "INSERT INTO TblFlatFile (EntityName, Name, Name2, Type, Type2, Code, Code2) VALUES ('account', '" + SqlText.Escape(Common.ConvertToString(accountDetails.ANAME))
                     + "', '" + SqlText.Escape(Common.ConvertToString(accountDetails.ATRN)) + "', '" + SqlText.Escape(Common.ConvertToString(accountDetails.ADDRESS)) + "', '" + SqlText.Escape(Common.ConvertToString(accountDetails.PHONE)) + "', '" + SqlText.Escape(Common.ConvertToString(accountDetails.TYPE))
                     + "', '" + SqlText.Escape(Common.ConvertToString(accountDetails.COA)) + "')");
            }
            else if (accountDetails.TASK == (int)enum_TASKS.UPDATE)
            {
                // Rewrites all six text columns, matched on id only.
                accountDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "UPDATE TblFlatFile SET Name='" + SqlText.Escape(Common.ConvertToString(accountDetails.ANAME)) + "', Name2='" + SqlText.Escape(Common.ConvertToString(accountDetails.ATRN)) + "', Type='" + SqlText.Escape(Common.ConvertToString(accountDetails.ADDRESS))
                     + "', Type2='" + SqlText.Escape(Common.ConvertToString(accountDetails.PHONE)) + "', Code='" + SqlText.Escape(Common.ConvertToString(accountDetails.TYPE)) + "', Code2='" + SqlText.Escape(Common.ConvertToString(accountDetails.COA)) + "' WHERE id = " + Common.ConvertToString(accountDetails.ID));
            }
            return accountDetails.RESULT;
        }
    }

    /// <summary>
    /// One 'user' row, with Username in Name, Userpass in Name2 and Menurights in Code. Isadmin and
    /// Sysadmin are kept in Int1 and Int2 but held as strings on the object, and the five account
    /// ids are kept in Amount1 to Amount5.
    /// </summary>
    public class User
    {
        public int PARENTID { get; set; } = 0;

        public int ID { get; set; } = 0;

        public int TASK { get; set; } = 0;

        public int RESULT { get; set; } = 0;

        public string Username { get; set; } = "";

        public string Userpass { get; set; } = "";

        public string Menurights { get; set; } = "";

        public string Isadmin { get; set; } = "";

        public string Sysadmin { get; set; } = "";

        public int Cashaccount { get; set; } = 0;

        public int Bankaccount { get; set; } = 0;

        public int Expenseaccount { get; set; } = 0;

        public int Taxexpenseaccount { get; set; } = 0;

        public int Revenueaccount { get; set; } = 0;

        /// <summary>
        /// Zero or a negative ID lists every user, and a positive ID narrows the result to one row.
        /// Int1 here holds Isadmin, so the joined ParentName carries no user field and is not
        /// copied.
        /// </summary>
        public static List<User> GetUser(int ID = 0)
        {
            string sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'user'";

            if (ID > 0)
            {
                sqlSelect = @"SELECT ent2.name as ParentName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'user'  and ent1.id = " + ID.ToString();
            }

            List<User> stackDetails = new List<User>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Isadmin and Sysadmin come back as text, for example "1", and the account ids
                    // are read from the Amount columns through ConvertToInteger.
                    stackDetails.Add(new User
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        Username = Common.ConvertToString(dr["name"]),
                        Userpass = Common.ConvertToString(dr["Name2"]),
                        Menurights = Common.ConvertToString(dr["Code"]),
                        Isadmin = Common.ConvertToString(dr["int1"]),
                        Sysadmin = Common.ConvertToString(dr["int2"]),
                        Cashaccount = Common.ConvertToInteger(dr["amount1"]),
                        Bankaccount = Common.ConvertToInteger(dr["amount2"]),
                        Expenseaccount = Common.ConvertToInteger(dr["amount3"]),
                        Taxexpenseaccount = Common.ConvertToInteger(dr["amount4"]),
                        Revenueaccount = Common.ConvertToInteger(dr["amount5"]),
                    });
                }
            }
            return stackDetails;
        }

        /// <summary>
        /// Returns the 'user' rows whose Name equals username and whose Name2 equals userpass, as
        /// the database compares text, with both values escaped first. Every matching row is
        /// returned, so duplicate pairs yield more than one entry. Callers treat a non-empty list
        /// as success.
        /// </summary>
        public static List<User> Login(string username, string userpass)
        {
            string sqlSelect = @"SELECT ent2.name as ParentName, *
                      FROM TblFlatFile ent1
                      LEFT OUTER JOIN TblFlatFile ent2 ON ent2.id = ent1.int1
                      WHERE ent1.ENTITYNAME = 'user' AND ent1.name = '" + SqlText.Escape(username) + "' AND ent1.Name2 = '" + SqlText.Escape(userpass) + "'";

            List<User> stackDetails = new List<User>();
            using (DataTable dt = DBSetup.GetData(sqlSelect))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Uses the same column mapping as GetUser, so the two must change together.
                    stackDetails.Add(new User
                    {
                        ID = Common.ConvertToInteger(dr["id"]),
                        Username = Common.ConvertToString(dr["name"]),
                        Userpass = Common.ConvertToString(dr["Name2"]),
                        Menurights = Common.ConvertToString(dr["Code"]),
                        Isadmin = Common.ConvertToString(dr["int1"]),
                        Sysadmin = Common.ConvertToString(dr["int2"]),
                        Cashaccount = Common.ConvertToInteger(dr["amount1"]),
                        Bankaccount = Common.ConvertToInteger(dr["amount2"]),
                        Expenseaccount = Common.ConvertToInteger(dr["amount3"]),
                        Taxexpenseaccount = Common.ConvertToInteger(dr["amount4"]),
                        Revenueaccount = Common.ConvertToInteger(dr["amount5"]),
                    });
                }
            }

            // When nothing matches, a Windows Forms message box is shown before the empty list is
            // returned. MessageBox.Show is modal, so the call waits until the box is closed.
            if (stackDetails.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Username or password is incorrect.", "Login Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return stackDetails;
            }

            return stackDetails;
        }

        /// <summary>
        /// DELETE is checked first, a positive ID then forces UPDATE, and otherwise INSERT runs
        /// only when TASK asks for it.
        /// </summary>
        public static int InsertUpdateDeleteUser(User userDetails)
        {
            if (userDetails.TASK == (int)enum_TASKS.DELETE)
            {
                userDetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblFlatFile WHERE ENTITYNAME = 'user' and id = " + userDetails.ID.ToString());
                return userDetails.RESULT;
            }

            if (userDetails.ID > 0)
            {
                userDetails.TASK = (int)enum_TASKS.UPDATE;
            }


            if (userDetails.TASK == (int)enum_TASKS.INSERT)
            {
                // The Isadmin and Sysadmin strings go through ConvertToInteger, so "1" is stored
                // as 1 in Int1 or Int2. The account ids pass through ConvertToInteger as well and
                // land unquoted in Amount1 to Amount5.
                userDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "INSERT INTO TblFlatFile (Entityname, Name, Name2, Code, Int1, Int2, Amount1, Amount2, Amount3, Amount4, Amount5) VALUES ('user', '" + SqlText.Escape(Common.ConvertToString(userDetails.Username))
                     + "', '" + SqlText.Escape(Common.ConvertToString(userDetails.Userpass)) + "', '" + SqlText.Escape(Common.ConvertToString(userDetails.Menurights)) + "', " + Common.ConvertToInteger(userDetails.Isadmin) + ", " + Common.ConvertToInteger(userDetails.Sysadmin) + ", " + Common.ConvertToInteger(userDetails.Cashaccount)
                     + ", " + Common.ConvertToInteger(userDetails.Bankaccount) + ", " + Common.ConvertToInteger(userDetails.Expenseaccount) + ", " + Common.ConvertToInteger(userDetails.Taxexpenseaccount) + ", " + Common.ConvertToInteger(userDetails.Revenueaccount) + ")");
            }
            else if (userDetails.TASK == (int)enum_TASKS.UPDATE)
            {
                // Every column is rewritten, including Name2 from Userpass, and the row is matched
                // by ID alone. The object must therefore carry the full current values before an
                // update.
                userDetails.RESULT = DBSetup.ExecuteNonQuery(
                     "UPDATE TblFlatFile SET Name='" + SqlText.Escape(Common.ConvertToString(userDetails.Username)) + "', Name2='" + SqlText.Escape(Common.ConvertToString(userDetails.Userpass)) + "', Code='" + SqlText.Escape(Common.ConvertToString(userDetails.Menurights))
                     + "', Int1=" + Common.ConvertToInteger(userDetails.Isadmin) + ", Int2=" + Common.ConvertToInteger(userDetails.Sysadmin)
                     + ", Amount1=" + Common.ConvertToInteger(userDetails.Cashaccount) + ", Amount2=" + Common.ConvertToInteger(userDetails.Bankaccount)
                     + ", Amount3=" + Common.ConvertToInteger(userDetails.Expenseaccount) + ", Amount4=" + Common.ConvertToInteger(userDetails.Taxexpenseaccount)
                     + ", Amount5=" + Common.ConvertToInteger(userDetails.Revenueaccount) + " WHERE ID = " + Common.ConvertToInteger(userDetails.ID));
            }
            return userDetails.RESULT;
        }
    }
}
