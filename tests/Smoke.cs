using MeltaNor.Common;
using MeltaNor.Tests;
using System.Windows.Forms;
using Xunit;
public class Smoke
{
    [Fact]
    public void Db()
    {
        TestDb.Fresh();
        Assert.Equal("1001", Common.GetInvoiceNewNumber("SALE"));
        string text = "";
        DialogResult r = DialogResult.None;
        int n = Ui.Answering(() => { r = MessageBox.Show("hello", "t", MessageBoxButtons.YesNo); }, f => { text = f.GetType().FullName; Ui.Press("No")(f); });
        Assert.Equal(DialogResult.No, r);
        Assert.Equal(0, n);
        var frm = new Form();
        n = Ui.Answering(() => frm.ShowDialog());
        Assert.Equal(1, n);
    }
}
