namespace MeltaNor.POSForms
{
    // The RETAIL counter is the Restaurant form: its barcode scan (txtScan_KeyPress) sells TblProducts.
    public class Retail : Restaurant
    {
    }
}
