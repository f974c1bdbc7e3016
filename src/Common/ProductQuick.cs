/*
 * Stores products as rows of the shared TblFlatFile table whose ENTITYNAME is 'product', reusing
 * its generic columns: Name2 holds the product name, Name its code, int1 the category id, Amount2
 * the cost, Amount1 the selling price, Type the unit and Flag1 the weight flag. Both readers
 * self-join TblFlatFile on int1 to fetch the category's name. InsertUpdateDeleteProduct writes the
 * same columns back, picking delete, insert or update from TASK and ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MeltaNor.Common
{
    /// <summary>
    /// ID carries the row id, and Cost and Selling keep their values in the mdCost and mdSelling
    /// fields.
    /// </summary>
    public class ProductQuick
    {
        private decimal mdCost = 0;
        private decimal mdSelling = 0;
        public int ProductID { get; set; } = 0;
        public string Code { get; set; } = "";
        public string Name { get; set; } = "";
        public string Unit { get; set; } = "";
        public int Category { get; set; } = 0;
        public string CategoryName { get; set; } = "";
        public decimal Cost
        {
            get { return mdCost; }

            set
            { mdCost = value; }
        }
        public decimal Selling
        {
            get { return mdSelling; }

            set
            { mdSelling = value; }
        }
        public int IsWeight { get; set; } = 0;
        public int ID { get; set; } = 0;
        public int TASK { get; set; } = 0;
        public int RESULT { get; set; } = 0;
        private static string EscapeSql(string value)
        {
            return (value ?? "").Replace("'", "''");
        }
        /// <summary>
        /// ID 0 returns every product, and an ID above zero returns just that one. The left join
        /// keeps products whose int1 matches no row, and for those the CategoryName column is null
        /// before conversion.
        /// </summary>
        public static List<ProductQuick> GetProductQuick(int ID = 0)
        {
            string strSQL = @"SELECT ent2.name as CategoryName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME  = 'product'";
            if (ID > 0)
            {
                strSQL = @"SELECT ent2.name as CategoryName ,*
                            FROM TblFlatFile ent1
                            left OUTER join TblFlatFile ent2 on ent2.id=ent1.int1
                            WHERE ent1.ENTITYNAME = 'product'  and ent1.id = " + ID.ToString();
            }
            List<ProductQuick> list = new List<ProductQuick>();
            using (DataTable dt = DBSetup.GetData(strSQL))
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
                        IsWeight = Common.ConvertToInteger(dr["Flag1"]),
                    });
                }
            }
            return list;
        }
        /// <summary>
        /// The search text is matched anywhere in either the code (Name) or the product name
        /// (Name2), so one search box finds a product by either.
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
                // When GetData returns no table, the loop is skipped and an empty list is
                // returned.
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
        /// Delete is limited to rows whose ENTITYNAME is 'product', so an id that belongs to
        /// another entity is left alone. After that, any ID above zero turns the call into an
        /// update even if TASK said INSERT.
        /// </summary>
        public static int InsertUpdateDeleteProduct(ProductQuick productDetails)
        {
            if (productDetails.TASK == (int)(enum_TASKS.DELETE))
            {
                productDetails.RESULT = DBSetup.ExecuteNonQuery("Delete from TblFlatFile WHERE ENTITYNAME = 'product' and id = " + productDetails.ID.ToString());
                return productDetails.RESULT;
            }

            if (productDetails.ID > 0) { productDetails.TASK = (int)(enum_TASKS.UPDATE); }

            //Start INSERT
            if (productDetails.TASK == (int)(enum_TASKS.INSERT))
            {
                // Entityname is fixed to 'product' so the readers find the new row. Name and Code
                // go through ConvertToUpperCaseString, while Unit goes through ConvertToString.
                productDetails.RESULT = DBSetup.ExecuteNonQuery("insert into TblFlatFile (Entityname,Name2,Name,int1,Amount2,Amount1,Flag1,Type) values ('product'," +
                    "'" + EscapeSql(Common.ConvertToUpperCaseString(productDetails.Name)) + "','" + EscapeSql(Common.ConvertToUpperCaseString(productDetails.Code)) + "','" + Common.ConvertToUpperCaseString(productDetails.Category) +
                    "','" + Common.ConvertToUpperCaseString(productDetails.Cost) + "','" + Common.ConvertToUpperCaseString(productDetails.Selling) + "',"+
                    "'" + Common.ConvertToUpperCaseString(productDetails.IsWeight) + "','" + EscapeSql(Common.ConvertToString(productDetails.Unit)) + "') ");

            }
            // End INSERT

            // Start UPDATE
            if (productDetails.TASK == (int)(enum_TASKS.UPDATE))
            {
                // The update passes every field through ConvertToString rather than
                // ConvertToUpperCaseString, and its WHERE clause matches on id alone, without the
                // ENTITYNAME filter.
                productDetails.RESULT = DBSetup.ExecuteNonQuery("update TblFlatFile set Name2='" + EscapeSql(Common.ConvertToString(productDetails.Name)) + "'," +
                    "Name='" + EscapeSql(Common.ConvertToString(productDetails.Code)) + "'," +
                    "int1='" + Common.ConvertToString(productDetails.Category) + "',Amount2='" + Common.ConvertToString(productDetails.Cost) + "'," +
                    "Amount1='" + Common.ConvertToString(productDetails.Selling) + "',Flag1='"+ Common.ConvertToString(productDetails.IsWeight) + "'," +
                    "Type='" + EscapeSql(Common.ConvertToString(productDetails.Unit)) + "' where id = " + productDetails.ID.ToString());
            }
            // End
            return productDetails.RESULT;
        }
    }
}
