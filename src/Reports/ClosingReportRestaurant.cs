namespace MeltaNor.Reports
{
    /// <summary>
    /// The closing report with the shift's sales also split by order type (counter, table,
    /// delivery, from the sale's HoldStatus).
    /// </summary>
    public class ClosingReportRestaurant : ClosingReport
    {
        public ClosingReportRestaurant()
        {
            ByOrderType = true;
            Text = "Closing Report (Orders)";
        }
    }
}
