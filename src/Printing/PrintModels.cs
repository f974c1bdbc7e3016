/*
 * Data holders that carry a sale, its lines, its totals, the business letterhead and
 * closing-report lines to PrintOut. Every string field starts as an empty string, so the layout
 * can join them into text without null checks. PrintOut places these strings as given and does no
 * number formatting of its own.
 */
namespace MeltaNor.Printing
{
    /// <summary>
    /// The sale header as it is printed; PrintData.GetPrinterJob fills it from a Transaction.
    /// </summary>
    public class PTransaction
    {
        public string T_Id = "";
        public string T_Code = "";
        /// <summary>
        /// Printed as "Srl: " beside the invoice code on both invoices and kitchen tickets.
        /// </summary>
        public int Srl = 0;
        public string T_CreatedDate = "";
        public string T_Customer_Name = "";
        public string T_Customer_Trn = "";
        public string T_Customer_Phone = "";
        public string T_Customer_Address = "";
        public int AccountID = 0;
        public string DDate = "";
        /// <summary>
        /// Printed on the invoice's third row, with PaymentType on the right, and as the second row
        /// of a kitchen ticket.
        /// </summary>
        public string HoldMode = "";
        public string DeliveryInfo = "";
        public string PrintDate = "";
        public string PQ_Id = "";
        public string PaymentType = "";
        public string DiscountPolicy = "";
        public string SplitCash = "";
        public string SplitBank = "";
        public string ServiceCharge = "";
        public string U_Name = "";
        public string Balance = "";
        public string ACCCategory = "";
        public string TranType = "";
        public string TAmount = "";
        public string TPayType = "";
        public string TComments = "";
        public string TModeID = "";
    }

    /// <summary>
    /// One printed line of an invoice or kitchen ticket.
    /// </summary>
    public class TransactionDetails
    {
        public string Category = "";
        public string CategoryID = "";
        public string ProductCode = "";
        public string ProductName = "";
        public string ProductUnit = "";
        public string TD_Comments = "";
        public string TD_ID = "";
        /// <summary>
        /// Split on ':' into add-ons and each add-on on '|'. The first part is matched against the
        /// TblAdons id and the third, when present, is printed as a quantity.
        /// </summary>
        public string TD_Adons = "";
        public string TD_Discount = "";
        public string TD_Packing = "";
        public string TD_Price = "";
        public string TD_Qty = "";
        public string TD_VatAmount = "";
        public string TD_Cost = "";
        /// <summary>
        /// Printed before the product code, followed by ". ".
        /// </summary>
        public string Sno = "";
        public string ProductNameAR = "";
        public string IsPrinted = "";
        public string UnitPrice = "";
        public string ProductID = "";
        public string TD_Material = "";
        public string TD_Sizes = "";
    }

    /// <summary>
    /// The invoice totals, printed one per row with the label on the left and this value on the
    /// right; PrintOut does not compute them.
    /// </summary>
    public class Footer
    {
        public string TotalBfrVat = "";
        public string TotalDiscount = "";
        public string TotalInvoice = "";
        public string TotalVat = "";
        public string DiscountAmount = "";
        public string BfrDiscountAmount = "";
        public string TotalQty = "";
    }

    public class Business
    {
        public string C_BusinessType = "";
        public string C_Id = "";
        public string C_Name = "";
        public string C_NameRL = "";
        public string C_TRN = "";
        /// <summary>
        /// Split on ';' by PrintOut, with each non-empty part printed as its own row under the
        /// business name.
        /// </summary>
        public string HeaderDetail = "";
        public string FooterDetail = "";
    }

    /// <summary>
    /// One line of a closing report: a label and its value.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Name is printed at the left and Value right-aligned on the same row.
        /// </summary>
        public string Name = "";
        public string Value = "";
    }
}
