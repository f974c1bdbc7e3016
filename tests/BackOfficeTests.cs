using MeltaNor.Common;
using MeltaNor.Reports;
using MeltaNor.Setup;
using MeltaNor.Shared;
using MeltaNor.Tests;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using Xunit;

public class BackOfficeTests
{
    /// <summary>
    /// The handler is called by its name with a null sender, so renaming a form's handler breaks
    /// these tests.
    /// </summary>
    private static void Click(Form form, string handler = "button1_Click")
    {
        Ui.Call(form, handler, null, EventArgs.Empty);
    }

    /// <summary>
    /// Shows the dialog without a modal loop, so that its Load runs and the message boxes its
    /// handlers open can be answered by Ui.Answering.
    /// </summary>
    private static Form Open(Form form)
    {
        form.Show();
        return form;
    }

    private static DataTable Rows(string sql)
    {
        return DBSetup.GetData(sql);
    }

    /// <summary>
    /// A sale as the POS forms save and post it: the TblTransactions row, then the mode account
    /// debited with the total and tax and inventory credited.
    /// </summary>
    private static void Sale(int modeID, int modeAccount, decimal total, decimal tax, string holdStatus = "")
    {
        Transaction sale = new Transaction
        {
            TranType = "SALE",
            Tcode = Common.GetInvoiceNewNumber("SALE"),
            ModeID = modeID,
            AccountID = modeAccount,
            ModeAccountID = modeAccount,
            TotalAmount = total,
            Tax = tax,
            HoldStatus = holdStatus,
            CDate = Common.ConvertToSQLDateString(DateTime.Now),
            ShiftID = Common.LoggedInUserShiftID
        };
        // One detail line for product 1 with Unit equal to the total, so the line amounts match
        // TotalAmount.
        sale.transactionDetails.Add(new Transaction.TransactionDetail { PID = 1, Qty = 1, Unit = total });
        int tid = Transaction.InsertUpdateDeleteTransaction(sale);
        // The three lines balance: the debit equals tax plus (total - tax). For 105 with tax 5: DR
        // 105, CR 5, CR 100.
        Post(tid, modeAccount, "DR", total, "SALE");
        Post(tid, Common.LoggedInUserTaxAccountID, "CR", tax, "SALE");
        Post(tid, Common.LoggedInUserInventoryAccountID, "CR", total - tax, "SALE");
    }

    private static void Post(int tid, int account, string sign, decimal amount, string type)
    {
        Accountant.InsertUpdateDeleteAccountant(new Accountant { Tid = tid, AccountID = account, Sign = sign, Amount = amount, TType = type, Narration = type, StampDate = Common.ConvertToSQLDateString(DateTime.Now) });
    }

    private static Dictionary<string, string> ReportLines(ClosingReport report)
    {
        var lines = new Dictionary<string, string>();
        Open(report);
        // The first grid on the report is read; cell 0 is the label and cell 1 the shown value. A
        // repeated label keeps its last value.
        foreach (DataGridViewRow row in Ui.Find<DataGridView>(report, g => true).Rows)
            lines[(string)row.Cells[0].Value] = (string)row.Cells[1].Value;
        report.Close();
        return lines;
    }

    [Fact]
    public void ProductSavedFromAddEditIsFoundByItsCode()
    {
        TestDb.Fresh("RETAIL");
        Form f = Open(new _ProductAddEdit(0, 0, "6291041500213"));
        Assert.Equal("6291041500213", Ui.Field<TextBox>(f, "txtCode").Text);
        Ui.Field<TextBox>(f, "txtName").Text = "MINERAL WATER";
        Ui.Field<TextBox>(f, "txtPrice").Text = "1.50";
        Assert.Equal(0, Ui.Answering(() => Click(f)));

        DataTable dt = Rows("SELECT id ,Code ,Name ,Price from TblProducts where Code = '6291041500213'");
        Assert.Single(dt.Rows);
        Assert.Equal("MINERAL WATER", dt.Rows[0]["Name"]);
        // Compared after conversion, so the typed "1.50" must come back as 1.5 however the price
        // is stored.
        Assert.Equal(1.5m, Common.ConvertToDecimal(dt.Rows[0]["Price"]));
    }

    [Fact]
    public void ProductWithoutNameIsNotSaved()
    {
        TestDb.Fresh("RETAIL");
        Form f = Open(new _ProductAddEdit(0, 0, "123"));
        Ui.Answering(() => Click(f), Ui.Press("OK"));
        // The form stays open after the refused save, so it is closed here.
        f.Close();

        Assert.Equal(0, Rows("SELECT id from TblProducts").Rows.Count);
    }

    [Fact]
    public void AddOnSavedFromMyMenuIsListedAndTheMenuStaysUsable()
    {
        TestDb.Fresh("FNB");
        // The menu item is inserted directly so the list has a row to attach the add-on to.
        DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,Price,Vat,Category) values ('101','CHICKEN RICE',10,5,1)");
        Form menu = Open(new MyMenuList());
        Ui.Answering(() => Click(menu), f =>
        {
            Ui.Field<TextBox>(f, "txtAName").Text = "EXTRA MINT";
            Ui.Field<TextBox>(f, "txtAPrice").Text = "3";
            Click(f, "button2_Click");
        });
        Assert.Equal("3", Common.GetValuefromTable("select Amount from TblAdons where Name = 'EXTRA MINT'", "Amount"));
        // The list must be enabled again once the add-on dialog has closed.
        Assert.True(menu.Enabled);

        CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // de-DE uses a comma as the decimal separator; "2.5" must still be saved as 2.5. The
        // thread culture is restored in finally so other tests keep theirs.
        System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            Ui.Answering(() => Click(menu), f =>
            {
                Ui.Field<TextBox>(f, "txtAName").Text = "EXTRA LIME";
                Ui.Field<TextBox>(f, "txtAPrice").Text = "2.5";
                Click(f, "button2_Click");
            });
        }
        finally
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
        Assert.Equal("2.5", Common.GetValuefromTable("select Amount from TblAdons where Name = 'EXTRA LIME'", "Amount"));
        menu.Close();
    }

    [Fact]
    public void ReceiptFromRVPVLowersCustomerBalance()
    {
        TestDb.Fresh();
        AccountsQuick.InsertUpdateDeleteAccount(new AccountsQuick { AccountName = "AHMED", Type = "CUSTOMER" });
        int customer = Common.GetMaxIDfromTable("TblAccounts", "id");
        // The sale debits the customer with 100. The receipt of 40 credits the customer, leaving
        // 60, and debits the cash account with 40.
        Sale(3, customer, 100, 0);

        Form f = Open(new _RVPV("CUSTOMER") { SelectedID = customer });
        Ui.Field<TextBox>(f, "txtAmount").Text = "40";
        Assert.Equal(0, Ui.Answering(() => Click(f), Ui.Press("OK")));

        Assert.Equal(60m, Accountant.GetAccountBalance(customer));
        Assert.Equal(40m, Accountant.GetAccountBalance(Common.LoggedInUserCashAccount));
        // The filter skips the SALE row on the same account, leaving only the receipt's row.
        Assert.Equal("RV", Common.GetValuefromTable("SELECT TType FROM TblTransactions WHERE AccountID = " + customer + " and TType <> 'SALE'", "TType"));
    }

    [Fact]
    public void RVPVForExpenseAccountIsAPayment()
    {
        TestDb.Fresh();
        Form f = Open(new _RVPV("EXPENSE") { SelectedID = 6 });
        Ui.Field<TextBox>(f, "txtAmount").Text = "30";
        Ui.Answering(() => Click(f), Ui.Press("OK"));

        Assert.Equal(30m, Accountant.GetAccountBalance(6));
        // A payment of 30 debits account 6 and credits cash, so the cash account goes from 0 to
        // -30.
        Assert.Equal(-30m, Accountant.GetAccountBalance(Common.LoggedInUserCashAccount));
    }

    [Fact]
    public void ExpenseLandsInTheLedger()
    {
        TestDb.Fresh();
        Form f = Open(new _Expense("EXPENSE") { SelectedID = 6 });
        Ui.Field<TextBox>(f, "txtAmount").Text = "25";
        Ui.Field<TextBox>(f, "txtNarration").Text = "ELECTRICITY";
        Assert.Equal(0, Ui.Answering(() => Click(f), Ui.Press("OK")));

        // Ordered by id, so the debit line must be written before the credit line.
        DataTable gl = Rows("SELECT AccID, position, amount, ShiftID, TType, tid FROM TblFlatFileGL ORDER BY id");
        Assert.Equal(2, gl.Rows.Count);
        // Line leaves out tid; tid is checked against TblTransactions below.
        Assert.Equal(new object[] { 6, "DR", 25m, Common.LoggedInUserShiftID, "EXPENSE" }, Line(gl.Rows[0]));
        Assert.Equal(new object[] { Common.LoggedInUserCashAccount, "CR", 25m, Common.LoggedInUserShiftID, "EXPENSE" }, Line(gl.Rows[1]));
        int tid = Common.ConvertToInteger(gl.Rows[0]["tid"]);
        Assert.Equal("EXPENSE", Common.GetValuefromTable("SELECT TType FROM TblTransactions WHERE tid = " + tid, "TType"));
    }

    private static object[] Line(DataRow dr)
    {
        return new object[] { Common.ConvertToInteger(dr["AccID"]), Common.ConvertToString(dr["position"]), Common.ConvertToDecimal(dr["amount"]), Common.ConvertToInteger(dr["ShiftID"]), Common.ConvertToString(dr["TType"]) };
    }

    [Fact]
    public void ExpenseWithoutAmountPostsNothing()
    {
        TestDb.Fresh();
        Form f = Open(new _Expense("EXPENSE") { SelectedID = 6 });
        Ui.Answering(() => Click(f), Ui.Press("OK"));
        f.Close();

        Assert.Equal(0, Rows("SELECT id FROM TblFlatFileGL").Rows.Count);
    }

    [Fact]
    public void PettyCashIsPaidOutOfTheTill()
    {
        TestDb.Fresh();
        // The 100 cash sale funds the till, so paying out 15 leaves 85.
        Sale(1, Common.LoggedInUserCashAccount, 100, 0);
        Form f = Open(new _PettyCash("EXPENSE"));
        Ui.Field<ComboBox>(f, "cmbAccount").SelectedValue = 6;
        Ui.Field<TextBox>(f, "txtAmount").Text = "15";
        Ui.Answering(() => Click(f), Ui.Press("OK"));

        Assert.Equal(85m, Accountant.GetAccountBalance(Common.LoggedInUserCashAccount));
        Assert.Equal(15m, Accountant.GetAccountBalance(6));
    }

    [Fact]
    public void ClosingReportTotalsMatchTheShiftsSales()
    {
        TestDb.Fresh();
        // This 999 sale belongs to the earlier shift and must not appear in the new shift's
        // totals.
        Sale(1, Common.LoggedInUserCashAccount, 999, 0);
        Common.LoggedInUserShiftID = Common.CreateNewShift();
        Sale(1, Common.LoggedInUserCashAccount, 105, 5);
        Sale(1, Common.LoggedInUserCashAccount, 52.5m, 2.5m);
        Sale(2, Common.LoggedInUserBankAccount, 210, 10);
        // The expense is posted with tid 0, tied to no transaction.
        Post(0, 6, "DR", 20, "EXPENSE");
        Post(0, Common.LoggedInUserCashAccount, "CR", 20, "EXPENSE");

        Dictionary<string, string> lines = ReportLines(new ClosingReport());

        // Cash 105 + 52.50 = 157.50 from 2 sales; total 157.50 + 210 = 367.50; tax 5 + 2.50 + 10 =
        // 17.50; cash in hand 157.50 - 20 expense = 137.50.
        Assert.Equal("157.50", lines["CASH SALES (2)"]);
        Assert.Equal("210.00", lines["BANK SALES (1)"]);
        Assert.Equal("367.50", lines["TOTAL SALES (3)"]);
        Assert.Equal("17.50", lines["TAX"]);
        Assert.Equal("20.00", lines["EXPENSES"]);
        Assert.Equal("137.50", lines["CASH IN HAND"]);
    }

    [Fact]
    public void RestaurantClosingReportSplitsSalesByOrderType()
    {
        TestDb.Fresh();
        // HoldStatus "TABLE" makes this a table order; the empty default counts as a counter
        // order.
        Sale(1, Common.LoggedInUserCashAccount, 100, 0, "TABLE");
        Sale(1, Common.LoggedInUserCashAccount, 50, 0);

        Dictionary<string, string> lines = ReportLines(new ClosingReportRestaurant());

        Assert.Equal("100.00", lines["TABLE ORDERS (1)"]);
        Assert.Equal("50.00", lines["COUNTER ORDERS (1)"]);
        Assert.Equal("150.00", lines["TOTAL SALES (2)"]);
    }

    [Fact]
    public void UserSavedInUsersCanBeReadBack()
    {
        TestDb.Fresh();
        Form f = Open(new Users());
        Ui.Field<TextBox>(f, "txtName").Text = "sara";
        Ui.Field<TextBox>(f, "txtPass").Text = "s3cret";
        Ui.Field<ComboBox>(f, "cmbRole").SelectedIndex = 1;
        Ui.Field<ComboBox>(f, "cmbCash").SelectedValue = 2;
        // The bank account is never chosen, yet "BANK ACCOUNT" and id 3 are expected back.
        Click(f);
        // A cell click on column 1, row 0 loads the saved user back into the fields.
        Ui.Call(f, "dataGridView1_CellClick", null, new DataGridViewCellEventArgs(1, 0));
        string[] shown = { Ui.Field<TextBox>(f, "txtName").Text, Ui.Field<TextBox>(f, "txtPass").Text, Ui.Field<ComboBox>(f, "cmbRole").Text, Ui.Field<ComboBox>(f, "cmbCash").Text, Ui.Field<ComboBox>(f, "cmbBank").Text };
        f.Close();

        // The name typed as "sara" must come back as "SARA", while the password must keep its
        // case. Role index 1 reads back as ADMIN and is stored as 1.
        Assert.Equal(new[] { "SARA", "s3cret", "ADMIN", "COMPANY CASH", "BANK ACCOUNT" }, shown);
        DataTable dt = Rows("SELECT TName,TPass,Role,CashAccountID,BankAccountID FROM TblUsers");
        Assert.Single(dt.Rows);
        Assert.Equal(new object[] { "SARA", "s3cret", 1, 2, 3 }, new object[] { dt.Rows[0]["TName"], dt.Rows[0]["TPass"], Common.ConvertToInteger(dt.Rows[0]["Role"]), Common.ConvertToInteger(dt.Rows[0]["CashAccountID"]), Common.ConvertToInteger(dt.Rows[0]["BankAccountID"]) });
    }

    [Fact]
    public void StaffDocumentPastItsExpiryIsListed()
    {
        TestDb.Fresh();
        Form staff = Open(new MeltaNor.HR.Staff());
        // RAVI's labour card expired 3 days ago and JOHN's runs a year ahead. Passport and
        // Emirates ID dates are a year or more ahead for both, so only RAVI should be listed.
        foreach (var person in new[] { Tuple.Create("RAVI", -3), Tuple.Create("JOHN", 365) })
        {
            Ui.Field<TextBox>(staff, "txtName").Text = person.Item1;
            Ui.Field<DateTimePicker>(staff, "dtPassportExpiry").Value = DateTime.Today.AddYears(2);
            Ui.Field<DateTimePicker>(staff, "dtLabourExpiry").Value = DateTime.Today.AddDays(person.Item2);
            Ui.Field<DateTimePicker>(staff, "dtEmiratesIDExpiry").Value = DateTime.Today.AddYears(1);
            // The same Staff form saves both people; the row count of 2 below shows that each save
            // adds a new row.
            Click(staff);
        }
        staff.Close();

        var listed = new List<string[]>();
        Form documents = Open(new MeltaNor.HR.StaffDocuments());
        foreach (DataGridViewRow row in Ui.Find<DataGridView>(documents, g => true).Rows)
            listed.Add(new[] { (string)row.Cells["col_name"].Value, (string)row.Cells["col_labour_expiry"].Value, (string)row.Cells["col_labour_days"].Value });
        documents.Close();

        Assert.Equal(2, Rows("SELECT ID FROM TblStaff").Rows.Count);
        string[] ravi = Assert.Single(listed);
        // A past expiry shows as a negative day count, with the date in dd/MM/yyyy form.
        Assert.Equal(new[] { "RAVI", DateTime.Today.AddDays(-3).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), "-3" }, ravi);
    }
}
