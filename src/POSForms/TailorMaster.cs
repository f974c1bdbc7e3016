namespace MeltaNor.POSForms
{
    // A tailor order is taken, sent out and completed later, with sizes: the LaundryMaster form.
    public class TailorMaster : LaundryMaster
    {
    }
}
