using MeltaNor.Common;
using MeltaNor.POSForms;
using MeltaNor.Setup;
using MeltaNor.Tests;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The POS screens driven as a cashier would. Each screen is started the way StartUp starts it
/// (its seed rows, settings and session), and is only hidden afterwards: closing one ends the
/// process (Retail_FormClosing calls Environment.Exit).
/// </summary>
public class PosScreenTests
{
    /// <summary>
    /// A fresh database set up through StartUp for the business type, with a printer that does
    /// not exist (a sale's receipt is then only logged), and the POS screen StartUp opens.
    /// </summary>
    static T Open<T>(string businessType) where T : Form
    {
        TestDb.Fresh(businessType);
        var start = new StartUp(businessType);
        Ui.Field<Control>(start, "txtBusiness").Text = "TEST SHOP";
        Ui.Field<Control>(start, "txtTaxPercentage").Text = "5";
        Ui.Field<ComboBox>(start, "cmbPrinter").Text = "no printer";
        var before = Application.OpenForms.Cast<Form>().ToList();
        Ui.Answering(() => Ui.Call(start, "materialRaisedButton1_Click", null, EventArgs.Empty), f =>
        {
            Ui.Field<TextBox>(f, "txtPassword").Text = "1234";
            Ui.Call(f, "btnOk_Click", null, EventArgs.Empty);
        });
        return Application.OpenForms.Cast<Form>().OfType<T>().Single(f => f.GetType() == typeof(T) && !before.Contains(f));
    }

    /// <summary>
    /// A click on a tile part or button, through the handler it is wired to.
    /// </summary>
    static void Click(Control control)
    {
        try
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }
        catch (TargetInvocationException ex)
        {
            throw ex.InnerException;
        }
    }

    static void Tile(Form pos, string name)
    {
        Click(Ui.Find<Label>(Ui.Field<Control>(pos, "flowProductPanel"), l => l.Text == name));
    }

    static void Press(Form pos, string text)
    {
        Click(Ui.Find<Button>(Ui.Field<Control>(pos, "flowCheckout"), b => b.Text == text));
    }

    /// <summary>
    /// Answers the line editor: quantity, discount per unit, the add-ons ticked by name, and
    /// "size,value" pairs; then Save.
    /// </summary>
    static Action<Form> Line(string qty, string discount, string[] adons, params string[] sizes)
    {
        return f =>
        {
            Ui.Field<TextBox>(f, "txtQty").Text = qty;
            Ui.Field<TextBox>(f, "txtDiscount").Text = discount;
            DataGridView dtAdons = Ui.Field<DataGridView>(f, "dtAdons");
            foreach (DataGridViewRow row in dtAdons.Rows)
                if (adons.Contains(Common.ConvertToString(row.Cells["col_name"].Value)))
                    row.Cells["col_select"].Value = true;
            DataGridView dtSizes = Ui.Field<DataGridView>(f, "dtSizes");
            foreach (string size in sizes)
                foreach (DataGridViewRow row in dtSizes.Rows)
                    if (Common.ConvertToString(row.Cells["col_size"].Value) == size.Split(',')[0])
                        row.Cells["col_value"].Value = size.Split(',')[1];
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        };
    }

    static void AddLine(Form pos, string category, string item, Action<Form> editor)
    {
        Tile(pos, category);
        Ui.Answering(() => Tile(pos, item), editor);
    }

    /// <summary>
    /// Two lines, the older last on screen: it goes with its X, clicked as a person clicks it,
    /// and then the other, last too, with the line editor's Delete.
    /// </summary>
    static void RemoveLastLines(Form pos, string category, string older, string newer, string newerCaption)
    {
        DataGridView dtInvoice = Ui.Field<DataGridView>(pos, "dtInvoice");
        AddLine(pos, category, older, Line("1", "0", new string[0]));
        Ui.Answering(() => Tile(pos, newer), Line("1", "0", new string[0]));
        Ui.Answering(() => Ui.ClickCell(dtInvoice, Ui.Field<DataGridViewColumn>(pos, "col_remove").Index, 1), Ui.Press("Yes"));
        Assert.Equal(newerCaption, dtInvoice["col_pname", 0].Value);
        Ui.Answering(() => Ui.ClickCell(dtInvoice, Ui.Field<DataGridViewColumn>(pos, "col_pname").Index, 0), f => Ui.Call(f, "button2_Click", null, EventArgs.Empty));
        Assert.Equal(0, dtInvoice.Rows.Count);
    }

    /// <summary>
    /// The totals the screen shows: quantity, gross, VAT, discount, invoice total.
    /// </summary>
    static string Totals(Form pos)
    {
        return string.Join(" ", new[] { "lblTotalQty", "txtTotalGross", "txtTotalTax", "txtTotalDiscount", "txtTotalInvoice" }.Select(n => Ui.Field<Control>(pos, n).Text));
    }

    /// <summary>
    /// Continue, then a payment mode (CASH or BANK); its dialog is closed with its button.
    /// Returns the total the dialog showed.
    /// </summary>
    static string Checkout(Form pos, string continueText, string mode = "CASH")
    {
        Press(pos, continueText);
        string shown = null;
        Ui.Answering(() => Press(pos, mode), f =>
        {
            shown = Ui.Field<Label>(f, "lblTotal").Text;
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });
        return shown;
    }

    static DataRow Sale()
    {
        return DBSetup.GetData("select * from TblTransactions where TType = 'SALE'").Rows.Cast<DataRow>().Single();
    }

    static DataRow SaleLine(int tid)
    {
        return DBSetup.GetData("select * from TblTransactionsDetails where TID = " + tid).Rows.Cast<DataRow>().Single();
    }

    /// <summary>
    /// The sale's ledger rows as "narration sign account amount".
    /// </summary>
    static List<string> Ledger(int tid)
    {
        return DBSetup.GetData("select narration,position,AccID,amount from TblFlatFileGL where tid = " + tid + " order by id").Rows.Cast<DataRow>()
            .Select(r => r["narration"] + " " + r["position"] + " " + r["AccID"] + " " + Common.ConvertToCurrencyFormat(r["amount"])).ToList();
    }

    static decimal Dec(object value)
    {
        return Common.ConvertToDecimal(value);
    }

    [Fact]
    public void Restaurant_TileLineWithAddon_ShowsVatInclusiveTotals_CashCheckoutStoresSaleAndLedger_DeleteRemovesBoth()
    {
        var pos = Open<Restaurant>("FNB");
        DataGridView dtInvoice = Ui.Field<DataGridView>(pos, "dtInvoice");

        // EGG FRIED RICE 18 at 5% VAT, two of them with EXTRA SPICY (20) each.
        AddLine(pos, "RICE", "EGG FRIED RICE", Line("2", "0", new[] { "EXTRA SPICY" }));

        Assert.Equal(1, dtInvoice.Rows.Count);
        Assert.Equal(38m, Dec(dtInvoice["col_unit", 0].Value));
        Assert.Equal(76m, Dec(dtInvoice["col_total", 0].Value));
        // qty, gross, VAT, discount, total: (18 + 20) x 2 = 76, VAT inside it 76 x 5 / 105 = 3.62.
        Assert.Equal("2.00 72.38 3.62 0.00 76.00", Totals(pos));
        // A click on the plus column's header (row -1) changes nothing; one on its cell adds one:
        // 38 x 3 = 114, VAT inside it 5.43.
        int plus = Ui.Field<DataGridViewColumn>(pos, "col_plus").Index;
        Ui.Call(pos, "dtInvoice_CellClick", dtInvoice, new DataGridViewCellEventArgs(plus, -1));
        Assert.Equal(2m, Dec(dtInvoice["col_qty", 0].Value));
        Ui.Call(pos, "dtInvoice_CellClick", dtInvoice, new DataGridViewCellEventArgs(plus, 0));
        Assert.Equal("3.00 108.57 5.43 0.00 114.00", Totals(pos));

        Assert.Equal("114.00", Checkout(pos, "CONTINUE"));

        DataRow sale = Sale();
        int tid = Common.ConvertToInteger(sale["tid"]);
        Assert.Equal(1, Common.ConvertToInteger(sale["ModeID"]));
        Assert.Equal(Common.LoggedInUserCashAccount, Common.ConvertToInteger(sale["AccountID"]));
        Assert.Equal(114m, Dec(sale["Total"]));
        Assert.Equal(5.43m, Dec(sale["Tax"]));
        DataRow line = SaleLine(tid);
        Assert.Equal(3m, Dec(line["TQty"]));
        Assert.Equal(18m, Dec(line["TPrice"]));
        Assert.Equal(":1|20|1", line["Adons"]);
        Assert.Equal(new[] { "SALE DR " + Common.LoggedInUserCashAccount + " 114.00", "TAX EXPENSE CR 5 5.43", "INVENTORY CR 7 108.57" }, Ledger(tid));
        // The screen is cleared for the next sale.
        Assert.Equal(0, dtInvoice.Rows.Count);
        Assert.Equal("0.00", Ui.Field<Control>(pos, "txtTotalInvoice").Text);

        // The sale reopened and deleted takes its ledger rows with it.
        ((Restaurant)pos).LoadTransaction(tid);
        Ui.Answering(() => Ui.Call(pos, "btnDelete_Click", null, EventArgs.Empty), Ui.Press("Yes"));
        Assert.Empty(DBSetup.GetData("select * from TblTransactions where TType = 'SALE'").Rows);
        Assert.Empty(Ledger(tid));

        RemoveLastLines(pos, "RICE", "EGG FRIED RICE", "VEGETABLE FRIED RICE", "(1x18)VEGETABLE FRIED RICE");
        pos.Hide();
    }

    [Fact]
    public void Restaurant_CustomerPickerClosedWithoutChoice_SaleIsBilledToTheCashAccount()
    {
        var pos = Open<Restaurant>("FNB");
        Button btnCustomer = Ui.Field<Button>(pos, "btnCustomer");
        Form picker = null;
        Ui.Answering(() => Click(btnCustomer), f => { picker = f; f.Close(); });
        Assert.Equal("CUSTOMER", btnCustomer.Text);
        // The caller disposes the dialog it read, so no finalizer lays out its owner later.
        Assert.True(picker.IsDisposed);

        AddLine(pos, "RICE", "EGG FRIED RICE", Line("1", "0", new string[0]));
        Checkout(pos, "CONTINUE");
        Assert.Equal(Common.LoggedInUserCashAccount, Common.ConvertToInteger(Sale()["AccountID"]));
        pos.Hide();
    }

    [Fact]
    public void Restaurant_CashAndBankDialogsClosedWithoutOK_SaveNothing()
    {
        var pos = Open<Restaurant>("FNB");
        AddLine(pos, "RICE", "EGG FRIED RICE", Line("1", "0", new string[0]));
        Press(pos, "CONTINUE");
        Ui.Answering(() => Press(pos, "CASH"), f => f.Close());
        Ui.Answering(() => Press(pos, "BANK"), f => f.Close());
        Ui.Answering(() => Ui.Call(pos, "sAVEToolStripMenuItem1_Click", null, EventArgs.Empty), f => f.Close());
        Ui.Answering(() => Ui.Call(pos, "bANKOUTToolStripMenuItem_Click", null, EventArgs.Empty), f => f.Close());

        Assert.Equal(0, DBSetup.GetData("select * from TblTransactions where TType = 'SALE'").Rows.Count);
        Assert.Equal(1, Ui.Field<DataGridView>(pos, "dtInvoice").Rows.Count);
        pos.Hide();
    }

    [Fact]
    public void Restaurant_BankCheckout_ShowsTheTotal_StoresABankSale()
    {
        var pos = Open<Restaurant>("FNB");
        AddLine(pos, "RICE", "EGG FRIED RICE", Line("1", "0", new string[0]));
        Assert.Equal("18.00", Checkout(pos, "CONTINUE", "BANK"));

        DataRow sale = Sale();
        Assert.Equal(2, Common.ConvertToInteger(sale["ModeID"]));
        Assert.Equal(Common.LoggedInUserBankAccount, Common.ConvertToInteger(sale["AccountID"]));
        pos.Hide();
    }

    [Fact]
    public void Restaurant_CategoryImageFileMissing_TilesStillBuild_AndTheOldTilesAreDisposed()
    {
        var pos = Open<Restaurant>("FNB");
        Control flowProductPanel = Ui.Field<Control>(pos, "flowProductPanel");
        // The RICE picture's file was moved away.
        DBSetup.ExecuteNonQuery("update TblCategory set Url = 'Images/menu/moved.png' where Name = 'RICE'");
        Ui.Call(pos, "button7_Click", null, EventArgs.Empty);
        Control rice = Ui.Find<Label>(flowProductPanel, l => l.Text == "RICE").Parent;

        Tile(pos, "RICE");
        Assert.NotNull(Ui.Find<Label>(flowProductPanel, l => l.Text == "EGG FRIED RICE"));
        // The category tiles the dishes replaced are released.
        Assert.True(rice.IsDisposed);
        pos.Hide();
    }

    [Fact]
    public void Restaurant_HeldTableOrder_ReopensFromTableView_WithItsLineDiscount_AndSettlesWithItsLineOnceAsStored()
    {
        var pos = Open<Restaurant>("FNB");
        Control flowTables = Ui.Field<Control>(pos, "flowTables");
        int table = Common.ConvertToInteger(Common.GetValuefromTable("select id from TblTables where Name = '3'", "id"));
        Func<Control> tablePicture = () => Ui.Find<PictureBox>(flowTables, p => Common.ConvertToInteger(p.Tag) == table);

        Click(Ui.Field<Button>(pos, "btnTable"));
        Click(tablePicture());
        Assert.Equal("TABLE", Ui.Field<string>(pos, "HoldStatus"));
        AddLine(pos, "RICE", "EGG FRIED RICE", Line("3", "2", new string[0]));
        Press(pos, "SAVE / HOLD");

        DataRow sale = Sale();
        int tid = Common.ConvertToInteger(sale["tid"]);
        Assert.Equal(50, Common.ConvertToInteger(sale["ModeID"]));
        Assert.Equal("TABLE", sale["HoldStatus"]);
        Assert.Equal(table, Common.ConvertToInteger(sale["HoldValue"]));
        Assert.Equal(48m, Dec(sale["Total"]));
        Assert.Equal(6m, Dec(sale["Discount"]));
        // A held order is not paid: nothing goes to the ledger.
        Assert.Empty(Ledger(tid));
        Assert.Equal(0, Ui.Field<DataGridView>(pos, "dtInvoice").Rows.Count);

        Click(Ui.Field<Button>(pos, "btnTable"));
        Assert.Equal(System.Drawing.Color.Red, Ui.Find<Label>(flowTables, l => Common.ConvertToInteger(l.Tag) == table).BackColor);
        Ui.Answering(() => Click(tablePicture()), f => Ui.Call(f, "button1_Click", null, EventArgs.Empty));

        DataGridView dtInvoice = Ui.Field<DataGridView>(pos, "dtInvoice");
        Assert.Equal(tid, Ui.Field<int>(pos, "SelectedTID"));
        Assert.Equal("Table# 3 GROUND", Ui.Field<Button>(pos, "btnTableTransaction").Text);
        Assert.Equal(1, dtInvoice.Rows.Count);
        Assert.Equal(3m, Dec(dtInvoice["col_qty", 0].Value));
        Assert.Equal(2m, Dec(dtInvoice["col_discount", 0].Value));
        // (18 - 2) x 3 = 48, VAT inside it 48 x 5 / 105 = 2.29; the discount is 2 per unit, 6 in all.
        Assert.Equal("3.00 45.71 2.29 6.00 48.00", Totals(pos));

        // Settled in cash while on screen: its one line is saved once.
        ((Restaurant)pos).PostTransaction(0, tid, 1);
        sale = Sale();
        Assert.Equal(1, Common.ConvertToInteger(sale["ModeID"]));
        DataRow line = SaleLine(tid);
        Assert.Equal(3m, Dec(line["TQty"]));
        Assert.Equal(2m, Dec(line["TDiscount"]));
        Assert.Equal(5m, Dec(line["TTaxPercentage"]));
        Assert.Equal(new[] { "SALE DR " + Common.LoggedInUserCashAccount + " 48.00", "TAX EXPENSE CR 5 2.29", "INVENTORY CR 7 45.71" }, Ledger(tid));
        pos.Hide();
    }

    [Fact]
    public void Restaurant_HeldDeliveryOrder_SettledInCashFromTheDeliveryList_KeepsItsCustomerAndLine()
    {
        var pos = Open<Restaurant>("FNB");
        AccountsQuick.InsertUpdateDeleteAccount(new AccountsQuick { AccountName = "SARA", Type = "CUSTOMER" });
        int customer = Common.GetMaxIDfromTable("TblAccounts", "id");
        ((Restaurant)pos).OpenDeliveryTransaction(customer, 0);
        AddLine(pos, "RICE", "EGG FRIED RICE", Line("1", "0", new string[0]));
        Action<Form> hold = f =>
        {
            Ui.Field<ComboBox>(f, "cmbCustomer").SelectedValue = customer;
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        };
        Ui.Answering(() => Press(pos, "SAVE / HOLD"), hold);
        int tid = Common.ConvertToInteger(Sale()["tid"]);
        Assert.Equal(customer, Common.ConvertToInteger(Sale()["AccountID"]));

        Click(Ui.Field<Button>(pos, "btnDelivery"));
        DataGridView dtDelivery = Ui.Field<DataGridView>(pos, "dtDelivery");
        Assert.Equal(tid, Common.ConvertToInteger(dtDelivery["col_delivery_tid", 0].Value));
        int select = Ui.Field<DataGridViewColumn>(pos, "col_delivery_select").Index;
        Ui.Call(pos, "dtDelivery_CellClick", dtDelivery, new DataGridViewCellEventArgs(select, 0));
        Click(Ui.Field<Button>(pos, "btnSelectedCash"));

        DataRow sale = Sale();
        Assert.Equal(1, Common.ConvertToInteger(sale["ModeID"]));
        Assert.Equal(customer, Common.ConvertToInteger(sale["AccountID"]));
        Assert.Equal(1m, Dec(SaleLine(tid)["TQty"]));
        Assert.Equal(new[] { "SALE DR " + Common.LoggedInUserCashAccount + " 18.00", "TAX EXPENSE CR 5 0.86", "INVENTORY CR 7 17.14" }, Ledger(tid));
        Assert.Equal(0, dtDelivery.Rows.Count);

        // Another held order, DELETEd with a click on the list's last row as a person clicks it.
        ((Restaurant)pos).OpenDeliveryTransaction(customer, 0);
        AddLine(pos, "RICE", "EGG FRIED RICE", Line("1", "0", new string[0]));
        Ui.Answering(() => Press(pos, "SAVE / HOLD"), hold);
        Click(Ui.Field<Button>(pos, "btnDelivery"));
        Assert.Equal(1, dtDelivery.Rows.Count);
        Ui.Answering(() => Ui.ClickCell(dtDelivery, Ui.Field<DataGridViewColumn>(pos, "col_delivery_delete").Index, 0), Ui.Press("Yes"));
        Assert.Equal(0, dtDelivery.Rows.Count);
        Assert.Equal(tid, Common.ConvertToInteger(Sale()["tid"]));
        pos.Hide();
    }

    [Fact]
    public void Retail_ScannedCodeAndWeighedLabel_BecomeLines_UnknownCodeOffersNewProduct()
    {
        var pos = Open<Retail>("RETAIL");
        TextBox txtScan = Ui.Field<TextBox>(pos, "txtScan");
        DataGridView dtInvoice = Ui.Field<DataGridView>(pos, "dtInvoice");
        Action<string> scan = code =>
        {
            txtScan.Text = code;
            Ui.Call(pos, "txtScan_KeyPress", txtScan, new KeyPressEventArgs('\r'));
        };

        // WOOD TABLE 3X4: 18 at 5% VAT.
        scan("101");
        // Vegetable (9900001, sold by weight, 18 a kilo, no VAT): 002 kilos 50 hundredths, and
        // the label's check digit.
        scan("9900001002502");

        Assert.Equal(2, dtInvoice.Rows.Count);
        // The newest line is on top.
        Assert.Equal(2.5m, Dec(dtInvoice["col_qty", 0].Value));
        Assert.Equal(45m, Dec(dtInvoice["col_total", 0].Value));
        Assert.Equal(1m, Dec(dtInvoice["col_qty", 1].Value));
        Assert.Equal(18m, Dec(dtInvoice["col_total", 1].Value));
        // 18 + 45 = 63; VAT only on the table: 18 x 5 / 105 = 0.86.
        Assert.Equal("3.50 62.14 0.86 0.00 63.00", Totals(pos));
        Assert.Equal("", txtScan.Text);

        string offered = null;
        Ui.Answering(() => scan("555"), f =>
        {
            offered = Ui.Field<TextBox>(f, "txtCode").Text;
            Ui.Call(f, "button2_Click", null, EventArgs.Empty);
        });
        Assert.Equal("555", offered);
        Assert.Equal(2, dtInvoice.Rows.Count);
        pos.Hide();
    }

    [Fact]
    public void Tailor_MeasuredLine_CashCheckoutStoresSaleWithSizesAndLedger()
    {
        var pos = Open<TailorMaster>("TAILOR");

        // ARABI 1 at 5% VAT with TARBOOSH MATEEN (20), measured.
        AddLine(pos, "STICHING", "ARABI", Line("1", "0", new[] { "TARBOOSH MATEEN" }, "LENGTH,58", "SLEEVE,24"));
        // 21, VAT inside it 21 x 5 / 105 = 1.00.
        Assert.Equal("1.00 20.00 1.00 0.00 21.00", Totals(pos));

        Press(pos, "Continue");
        Assert.Equal("21.00", Pay(pos, "CASH", true));

        DataRow sale = Sale();
        int tid = Common.ConvertToInteger(sale["tid"]);
        Assert.Equal(1, Common.ConvertToInteger(sale["ModeID"]));
        Assert.Equal(21m, Dec(sale["Total"]));
        Assert.Equal("LENGTH,58|SLEEVE,24|", SaleLine(tid)["Size"]);
        Assert.Equal(new[] { "SALE DR " + Common.LoggedInUserCashAccount + " 21.00", "TAX EXPENSE CR 5 1.00", "INVENTORY CR 7 20.00" }, Ledger(tid));
        Assert.Equal(0, Ui.Field<DataGridView>(pos, "dtInvoice").Rows.Count);
        pos.Hide();
    }

    [Fact]
    public void Laundry_OrderSentToFactory_IsCompletedFromTheDeliveryView()
    {
        var pos = Open<LaundryMaster>("LAUNDRY");
        AccountsQuick.InsertUpdateDeleteAccount(new AccountsQuick { AccountName = "SARA", Type = "CUSTOMER" });
        int customer = Common.GetMaxIDfromTable("TblAccounts", "id");

        // KANDORA 1 at 5% VAT, washed (10), two of them: 22, VAT inside it 1.05.
        AddLine(pos, "MENS", "KANDORA", Line("2", "0", new[] { "WASHING" }));
        Ui.Answering(() => Press(pos, "SENT TO FACTORY"), f =>
        {
            Ui.Field<ComboBox>(f, "cmbCustomer").SelectedValue = customer;
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });

        DataRow sale = Sale();
        int tid = Common.ConvertToInteger(sale["tid"]);
        // Sent out on the customer's account, to be paid later.
        Assert.Equal(3, Common.ConvertToInteger(sale["ModeID"]));
        Assert.Equal(customer, Common.ConvertToInteger(sale["AccountID"]));
        Assert.Equal("In Factory", sale["Status"]);
        Assert.Equal(new[] { "SALE DR " + customer + " 22.00", "TAX EXPENSE CR 5 1.05", "INVENTORY CR 7 20.95" }, Ledger(tid));

        Click(Ui.Field<Button>(pos, "btnDelivery"));
        DataGridView dtDelivery = Ui.Field<DataGridView>(pos, "dtDelivery");
        Assert.Equal(1, dtDelivery.Rows.Count);
        Assert.Equal(tid, Common.ConvertToInteger(dtDelivery["col_delivery_tid", 0].Value));
        int select = Ui.Field<DataGridViewColumn>(pos, "col_delivery_select").Index;
        Ui.Call(pos, "dtDelivery_CellClick", dtDelivery, new DataGridViewCellEventArgs(select, 0));
        Button btnSelectedCash = Ui.Field<Button>(pos, "btnSelectedCash");
        Assert.Equal("Completed (22.00)", btnSelectedCash.Text);
        Click(btnSelectedCash);

        Assert.Equal("Completed", Sale()["Status"]);
        // The list shows the orders still in the factory.
        Assert.Equal(0, dtDelivery.Rows.Count);

        // Another order sent, DELETEd with a click on the list's last row as a person clicks it.
        AddLine(pos, "MENS", "KANDORA", Line("1", "0", new string[0]));
        Ui.Answering(() => Press(pos, "SENT TO FACTORY"), SendToFactory(customer, "0"));
        Click(Ui.Field<Button>(pos, "btnDelivery"));
        Assert.Equal(1, dtDelivery.Rows.Count);
        Ui.Answering(() => Ui.ClickCell(dtDelivery, Ui.Field<DataGridViewColumn>(pos, "col_delivery_delete").Index, 0), Ui.Press("Yes"));
        Assert.Equal(0, dtDelivery.Rows.Count);
        Assert.Equal(tid, Common.ConvertToInteger(Sale()["tid"]));
        pos.Hide();
    }

    /// <summary>
    /// A payment mode (CASH or BANK), whose dialog the cashier answers with its OK button, or
    /// closes. Returns the total the dialog showed.
    /// </summary>
    static string Pay(Form pos, string mode, bool ok)
    {
        string shown = null;
        Ui.Answering(() => Press(pos, mode), f =>
        {
            shown = Ui.Field<Label>(f, "lblTotal").Text;
            if (ok)
                ((Button)f.AcceptButton).PerformClick();
            else
                f.Close();
        });
        return shown;
    }

    static Action<Form> SendToFactory(int customer, string advance)
    {
        return f =>
        {
            Ui.Field<ComboBox>(f, "cmbCustomer").SelectedValue = customer;
            Ui.Field<TextBox>(f, "txtAdvance").Text = advance;
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        };
    }

    [Fact]
    public void Laundry_PaymentDialogClosedWithoutOK_SavesNothing()
    {
        var pos = Open<LaundryMaster>("LAUNDRY");
        AddLine(pos, "MENS", "KANDORA", Line("1", "0", new string[0]));
        Press(pos, "Continue");
        Pay(pos, "CASH", false);
        Pay(pos, "BANK", false);
        // The Shortcuts menu's SAVE and BANK OUT.
        Ui.Answering(() => Ui.Call(pos, "sAVEToolStripMenuItem1_Click", null, EventArgs.Empty), f => f.Close());
        Ui.Answering(() => Ui.Call(pos, "bANKOUTToolStripMenuItem_Click", null, EventArgs.Empty), f => f.Close());

        Assert.Empty(DBSetup.GetData("select * from TblTransactions").Rows);
        Assert.Equal(1, Ui.Field<DataGridView>(pos, "dtInvoice").Rows.Count);

        Assert.Equal("1.00", Pay(pos, "BANK", true));
        Assert.Equal(2, Common.ConvertToInteger(Sale()["ModeID"]));
        pos.Hide();
    }

    [Fact]
    public void Laundry_DiscountCountsForEachPiece_HeaderClickLeavesTheLine_PlusAddsAStoredPiece()
    {
        var pos = Open<LaundryMaster>("LAUNDRY");
        // KANDORA 1 washed (10), two pieces at 1 off each: (11 - 1) x 2 = 20, VAT inside it 0.95,
        // discount 2.
        AddLine(pos, "MENS", "KANDORA", Line("2", "1", new[] { "WASHING" }));
        Assert.Equal("2.00 19.05 0.95 2.00 20.00", Totals(pos));

        DataGridView dtInvoice = Ui.Field<DataGridView>(pos, "dtInvoice");
        int plus = Ui.Field<DataGridViewColumn>(pos, "col_plus").Index;
        Ui.Call(pos, "dtInvoice_CellClick", dtInvoice, new DataGridViewCellEventArgs(plus, -1));
        Assert.Equal("2.00 19.05 0.95 2.00 20.00", Totals(pos));

        // A click on the plus cell adds a piece, and the sale stores three.
        Ui.Call(pos, "dtInvoice_CellClick", dtInvoice, new DataGridViewCellEventArgs(plus, 0));
        Press(pos, "Continue");
        Assert.Equal("30.00", Pay(pos, "CASH", true));
        Assert.Equal(3m, Dec(SaleLine(Common.ConvertToInteger(Sale()["tid"]))["TQty"]));

        RemoveLastLines(pos, "MENS", "KANDORA", "JEANS", "(1x1)JEANS");
        pos.Hide();
    }

    [Fact]
    public void Laundry_CategoryTiles_ShowAMovedPictureBlank_AndAreDisposedWhenLeft()
    {
        var pos = Open<LaundryMaster>("LAUNDRY");
        Control flowProductPanel = Ui.Field<Control>(pos, "flowProductPanel");
        DBSetup.ExecuteNonQuery("update TblCategory set Url = 'Images/menu/tables.png' where Name = 'MENS'");
        DBSetup.ExecuteNonQuery("update TblCategory set Url = 'Images/menu/moved.png' where Name = 'KIDS'");
        Click(Ui.Field<Button>(pos, "button11"));
        Label kids = Ui.Find<Label>(flowProductPanel, l => l.Text == "KIDS");
        Assert.Null(Ui.Find<PictureBox>(kids.Parent, p => true).Image);
        Label mens = Ui.Find<Label>(flowProductPanel, l => l.Text == "MENS");
        System.Drawing.Image picture = Ui.Find<PictureBox>(mens.Parent, p => true).Image;

        Tile(pos, "MENS");
        Assert.True(mens.Parent == null && mens.IsDisposed);
        // A disposed image has let go of its file.
        Assert.Throws<ArgumentException>(() => picture.Width);
        pos.Hide();
    }

    [Fact]
    public void Laundry_OrderReopenedAndPostedOnCredit_KeepsOneLineAndItsLedger()
    {
        var pos = Open<LaundryMaster>("LAUNDRY");
        AccountsQuick.InsertUpdateDeleteAccount(new AccountsQuick { AccountName = "SARA", Type = "CUSTOMER" });
        int customer = Common.GetMaxIDfromTable("TblAccounts", "id");
        AddLine(pos, "MENS", "KANDORA", Line("2", "0", new[] { "WASHING" }));
        Ui.Answering(() => Press(pos, "SENT TO FACTORY"), SendToFactory(customer, "0"));
        int tid = Common.ConvertToInteger(Sale()["tid"]);

        // Opened again from the delivery view, then posted on credit.
        Click(Ui.Field<Button>(pos, "btnDelivery"));
        int edit = Ui.Field<DataGridViewColumn>(pos, "col_delivery_edit").Index;
        Ui.Call(pos, "dtDelivery_CellClick", Ui.Field<DataGridView>(pos, "dtDelivery"), new DataGridViewCellEventArgs(edit, 0));
        Assert.Equal(0, Ui.Answering(() => pos.PostTransaction(0, tid, 3)));

        Assert.Equal(2m, Dec(SaleLine(tid)["TQty"]));
        Assert.Equal(5m, Dec(SaleLine(tid)["TTaxPercentage"]));
        Assert.Equal(new[] { "SALE DR " + customer + " 22.00", "TAX EXPENSE CR 5 1.05", "INVENTORY CR 7 20.95" }, Ledger(tid));

        // Posted by bank from the list with the screen cleared: the order keeps its customer and line.
        pos.ResetControls();
        Assert.Equal(0, Ui.Answering(() => pos.PostTransaction(0, tid, 2)));
        Assert.Equal(customer, Common.ConvertToInteger(Sale()["AccountID"]));
        Assert.Equal(2m, Dec(SaleLine(tid)["TQty"]));
        pos.Hide();
    }

    [Fact]
    public void Laundry_AdvanceOnAnOrderSentToFactory_IsPostedOnlyWithTheSavedOrder()
    {
        var pos = Open<LaundryMaster>("LAUNDRY");
        AccountsQuick.InsertUpdateDeleteAccount(new AccountsQuick { AccountName = "SARA", Type = "CUSTOMER" });
        int customer = Common.GetMaxIDfromTable("TblAccounts", "id");
        Func<DataRow[]> receipts = () => DBSetup.GetData("select * from TblTransactions where TType = 'RV'").Rows.Cast<DataRow>().ToArray();

        // With no items the order is not saved, and neither is its advance.
        Ui.Answering(() => Press(pos, "SENT TO FACTORY"), SendToFactory(customer, "5"), Ui.Press("OK"));
        Assert.Empty(DBSetup.GetData("select * from TblTransactions").Rows);
        Assert.Empty(DBSetup.GetData("select * from TblFlatFileGL").Rows);

        // Sent out, opened again from the delivery view and sent with an advance of 5 in cash.
        AddLine(pos, "MENS", "KANDORA", Line("2", "0", new[] { "WASHING" }));
        Ui.Answering(() => Press(pos, "SENT TO FACTORY"), SendToFactory(customer, "0"));
        int tid = Common.ConvertToInteger(Sale()["tid"]);
        Click(Ui.Field<Button>(pos, "btnDelivery"));
        int edit = Ui.Field<DataGridViewColumn>(pos, "col_delivery_edit").Index;
        Ui.Call(pos, "dtDelivery_CellClick", Ui.Field<DataGridView>(pos, "dtDelivery"), new DataGridViewCellEventArgs(edit, 0));
        Ui.Answering(() => Press(pos, "SENT TO FACTORY"), SendToFactory(customer, "5"));

        // The advance is a receipt of its own; the order keeps its line and its ledger.
        int rv = Common.ConvertToInteger(receipts().Single()["tid"]);
        Assert.Equal(5m, Dec(receipts().Single()["Total"]));
        Assert.Equal(new[] { "PAIDADVANCE PAYMENT CR " + customer + " 5.00", "PAYMENT RECEIVEDADVANCE PAYMENT DR " + Common.LoggedInUserCashAccount + " 5.00" }, Ledger(rv));
        Assert.Equal(22m, Dec(Sale()["Total"]));
        Assert.Equal(2m, Dec(SaleLine(tid)["TQty"]));
        Assert.Equal(new[] { "SALE DR " + customer + " 22.00", "TAX EXPENSE CR 5 1.05", "INVENTORY CR 7 20.95" }, Ledger(tid));
        pos.Hide();
    }

    [Fact]
    public void Salon_ServiceLine_CashCheckoutStoresSaleAndLedger()
    {
        var pos = Open<SalonMaster>("SALON");

        DBSetup.ExecuteNonQuery("insert into TblStaff (NAME) values ('MAYA')");

        // FACIAL 18 at 5% VAT, two, by MAYA: 36, VAT inside it 36 x 5 / 105 = 1.71.
        Tile(pos, "GROOM PACKAGE");
        Ui.Answering(() => Tile(pos, "FACIAL"), f =>
        {
            Ui.Field<ComboBox>(f, "cmbStaff").SelectedValue = 1;
            Line("2", "0", new string[0])(f);
        });
        Assert.Equal("2.00 34.29 1.71 0.00 36.00", Totals(pos));

        // The SAVE menu's cash dialog closed without OK saves nothing.
        Ui.Answering(() => Ui.Call(pos, "sAVEToolStripMenuItem1_Click", null, EventArgs.Empty), f => f.Close());
        Assert.Equal(0, DBSetup.GetData("select * from TblTransactions where TType = 'SALE'").Rows.Count);

        Assert.Equal("36.00", Checkout(pos, "Continue"));

        DataRow sale = Sale();
        int tid = Common.ConvertToInteger(sale["tid"]);
        Assert.Equal(1, Common.ConvertToInteger(sale["ModeID"]));
        Assert.Equal(36m, Dec(sale["Total"]));
        Assert.Equal(2m, Dec(SaleLine(tid)["TQty"]));
        Assert.Equal(1, Common.ConvertToInteger(SaleLine(tid)["StaffID"]));
        Assert.Equal(new[] { "SALE DR " + Common.LoggedInUserCashAccount + " 36.00", "TAX EXPENSE CR 5 1.71", "INVENTORY CR 7 34.29" }, Ledger(tid));
        Assert.Equal(0, Ui.Field<DataGridView>(pos, "dtInvoice").Rows.Count);
        pos.Hide();
    }

    [Fact]
    public void Salon_LineRaisedWithPlus_IsStoredAtItsQuantity_AndOnceWhenPostedAgainByBank()
    {
        var pos = Open<SalonMaster>("SALON");
        DBSetup.ExecuteNonQuery("insert into TblStaff (NAME) values ('MAYA')");
        Tile(pos, "GROOM PACKAGE");
        Ui.Answering(() => Tile(pos, "FACIAL"), f =>
        {
            Ui.Field<ComboBox>(f, "cmbStaff").SelectedValue = 1;
            Line("2", "0", new string[0])(f);
        });
        DataGridView dtInvoice = Ui.Field<DataGridView>(pos, "dtInvoice");
        var plus = new DataGridViewCellEventArgs(Ui.Field<DataGridViewColumn>(pos, "col_plus").Index, 0);

        // FACIAL 18 x 3 = 54, VAT inside it 2.57.
        Ui.Call(pos, "dtInvoice_CellClick", dtInvoice, plus);
        Assert.Equal("3.00 51.43 2.57 0.00 54.00", Totals(pos));
        Checkout(pos, "Continue");
        int tid = Common.ConvertToInteger(Sale()["tid"]);
        Assert.Equal(3m, Dec(SaleLine(tid)["TQty"]));

        // Opened again, one more (18 x 4 = 72, VAT inside it 3.43), posted to the bank.
        pos.LoadTransaction(tid);
        Ui.Call(pos, "dtInvoice_CellClick", dtInvoice, plus);
        Assert.Equal("4.00 68.57 3.43 0.00 72.00", Totals(pos));
        pos.PostTransaction(MeltaNor.Advance_Classes.ProgramMode.Post, tid, 2);

        DataRow sale = Sale();
        Assert.Equal(2, Common.ConvertToInteger(sale["ModeID"]));
        Assert.Equal(72m, Dec(sale["Total"]));
        Assert.Equal(4m, Dec(SaleLine(tid)["TQty"]));
        Assert.Equal(1, Common.ConvertToInteger(SaleLine(tid)["StaffID"]));
        Assert.Equal(5m, Dec(SaleLine(tid)["TTaxPercentage"]));
        Assert.Equal(new[] { "SALE DR " + Common.LoggedInUserBankAccount + " 72.00", "TAX EXPENSE CR 5 3.43", "INVENTORY CR 7 68.57" }, Ledger(tid));

        // Posted in cash from the list with the screen cleared: the stored sale stays as it is.
        pos.ResetControls();
        Assert.Equal(0, Ui.Answering(() => pos.PostTransaction(MeltaNor.Advance_Classes.ProgramMode.Post, tid, 1)));
        Assert.Equal(72m, Dec(Sale()["Total"]));
        Assert.Equal(4m, Dec(SaleLine(tid)["TQty"]));

        RemoveLastLines(pos, "GROOM PACKAGE", "FACIAL", "WAX", "(1x18)WAX");
        pos.Hide();
    }

    [Fact]
    public void Salon_HeldCreditSaleWithAdvance_PostsTheAdvanceOnlyWithTheSale()
    {
        var pos = Open<SalonMaster>("SALON");
        AccountsQuick.InsertUpdateDeleteAccount(new AccountsQuick { AccountName = "SARA", Type = "CUSTOMER" });
        int customer = Common.GetMaxIDfromTable("TblAccounts", "id");
        Action<Form> advance = f =>
        {
            Ui.Field<ComboBox>(f, "cmbCustomer").SelectedValue = customer;
            Ui.Field<TextBox>(f, "txtAdvance").Text = "10";
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        };

        // Saved with no items: refused, and no advance is taken.
        Ui.Answering(() => Press(pos, "SAVE"), advance, Ui.Press("OK"));
        Assert.Equal(0, Receipts().Count);

        AddLine(pos, "GROOM PACKAGE", "FACIAL", Line("2", "0", new string[0]));
        Ui.Answering(() => Press(pos, "SAVE"), advance);
        int tid = Common.ConvertToInteger(Sale()["tid"]);
        Assert.Equal(customer, Common.ConvertToInteger(Sale()["AccountID"]));
        Assert.Equal(new[] { "10.00" }, Receipts());

        // Opened again and saved with another advance: the sale keeps its line and total.
        pos.LoadTransaction(tid);
        Ui.Answering(() => Press(pos, "SAVE"), advance);
        Assert.Equal(36m, Dec(Sale()["Total"]));
        Assert.Equal(2m, Dec(SaleLine(tid)["TQty"]));
        Assert.Equal(new[] { "10.00", "10.00" }, Receipts());

        // The delivery list shows the sale; a click on a column header marks nothing.
        Click(Ui.Field<Button>(pos, "btnDelivery"));
        DataGridView dtDelivery = Ui.Field<DataGridView>(pos, "dtDelivery");
        Assert.Equal(1, dtDelivery.Rows.Count);
        int select = Ui.Field<DataGridViewColumn>(pos, "col_delivery_select").Index;
        Ui.Call(pos, "dtDelivery_CellClick", dtDelivery, new DataGridViewCellEventArgs(select, -1));
        Assert.False(Ui.Field<Button>(pos, "btnSelectedCash").Visible);

        // DELETE, clicked on the list's last row as a person clicks it, takes the sale away.
        Ui.Answering(() => Ui.ClickCell(dtDelivery, Ui.Field<DataGridViewColumn>(pos, "col_delivery_delete").Index, 0), Ui.Press("Yes"));
        Assert.Equal(0, dtDelivery.Rows.Count);
        Assert.Empty(DBSetup.GetData("select * from TblTransactions where TType = 'SALE'").Rows);
        pos.Hide();
    }

    /// <summary>
    /// The advance receipts (RV) as their amounts, oldest first.
    /// </summary>
    static List<string> Receipts()
    {
        return DBSetup.GetData("select Total from TblTransactions where TType = 'RV' order by tid").Rows.Cast<DataRow>()
            .Select(r => Common.ConvertToCurrencyFormat(r["Total"])).ToList();
    }

    [Fact]
    public void Salon_CategoryAndServiceTiles_AreDisposedWhenLeft_AndAMovedPictureStillBuilds()
    {
        var pos = Open<SalonMaster>("SALON");
        Control flowProductPanel = Ui.Field<Control>(pos, "flowProductPanel");
        // The GROOM PACKAGE picture's file was moved away.
        DBSetup.ExecuteNonQuery("update TblCategory set Url = 'Images/menu/moved.png' where Name = 'GROOM PACKAGE'");

        Control category = flowProductPanel.Controls[0];
        Tile(pos, "GROOM PACKAGE");
        Control service = flowProductPanel.Controls[0];
        Ui.Call(pos, "button8_Click_1", null, EventArgs.Empty);

        Assert.True(category.IsDisposed);
        Assert.True(service.IsDisposed);
        Assert.NotNull(Ui.Find<Label>(flowProductPanel, l => l.Text == "GROOM PACKAGE"));
        pos.Hide();
    }
}
