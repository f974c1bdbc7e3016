using MeltaNor.Common;
using MeltaNor.RestaurantPOS;
using MeltaNor.Shared;
using MeltaNor.Tests;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class SaleDialogsTests
{
    static int AddMenuItem(string name, decimal price, decimal vat, int category, string sizes)
    {
        // Values are spliced into the SQL text. Test names and sizes must hold no single quote,
        // and decimals take the current culture's format.
        DBSetup.ExecuteNonQuery("insert into TblMenu (Code,Name,Price,Vat,Category,Desc) values ('1','" + name + "'," + price + "," + vat + "," + category + ",'" + sizes + "')");
        // The new row's id is taken as the highest id in the table.
        return Common.GetMaxIDfromTable("TblMenu", "id");
    }

    static int AddAdon(string name, decimal amount, int productId, int categoryId)
    {
        DBSetup.ExecuteNonQuery("insert into TblAdons (Name,Amount,ProductId,CategoryID) values ('" + name + "'," + amount + "," + productId + "," + categoryId + ")");
        return Common.GetMaxIDfromTable("TblAdons", "id");
    }

    static int AddAccount(string name, string type, string address = "")
    {
        AccountsQuick.InsertUpdateDeleteAccount(new AccountsQuick { AccountName = name, Type = type, Address = address });
        return Common.GetMaxIDfromTable("TblAccounts", "id");
    }

    static int AddSale(string type, int modeId, int accountId = 0, int driverId = 0)
    {
        // The fixed code 1001, amount 20 and date are what the list and options tests look for
        // later.
        return Transaction.InsertUpdateDeleteTransaction(new Transaction
        {
            TranType = type, ModeID = modeId, AccountID = accountId, DeliveryAccountID = driverId,
            Tcode = "1001", TotalAmount = 20, CDate = Common.ConvertToSQLDateString(new DateTime(2024, 5, 1, 12, 30, 0))
        });
    }

    static List<string> Column(DataGridView grid, string column)
    {
        // Cell values are read as strings in the grid's row order, so assertions check both
        // content and order.
        return grid.Rows.Cast<DataGridViewRow>().Select(r => Common.ConvertToString(r.Cells[column].Value)).ToList();
    }

    [Fact]
    public void RSProductEdit_NewLine_AddsChosenAddonsToUnitPrice_AndTakesDiscountPerUnit()
    {
        TestDb.Fresh("FNB");
        int pid = AddMenuItem("CHICKEN RICE", 10, 5, 1, "S,10|M,15");
        // Add-ons with ProductId 0 and CategoryID 0 apply to every item. One is tied to this item
        // and one to its category 1. The ones for another item (pid + 1) and category 2 must not
        // be offered.
        int spicy = AddAdon("EXTRA SPICY", 2.5m, 0, 0);
        int rice = AddAdon("EXTRA RICE", 4, pid, 0);
        AddAdon("SAUCE", 1, 0, 1);
        AddAdon("PICKLE", 3, pid + 1, 0);
        AddAdon("ICE", 6, 0, 2);
        var dp = new RSProductEdit.DataPackage { PID = pid, LoadDefaultInfo = 1 };
        var frm = new RSProductEdit(dp);
        List<string> offered = null;
        string lineTotal = null;

        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            DataGridView adons = Ui.Field<DataGridView>(f, "dtAdons");
            offered = Column(adons, "col_name");
            // Rows 0 and 1 follow the offered order, so they are EXTRA SPICY and EXTRA RICE. Rice
            // is set to 2 before it is ticked.
            adons["col_select", 0].Value = true;
            adons["col_qty", 1].Value = 2;
            adons["col_select", 1].Value = true;
            Ui.Field<TextBox>(f, "txtQty").Text = "3";
            // The discount is per unit, taken off before multiplying by the quantity.
            Ui.Field<TextBox>(f, "txtDiscount").Text = "1";
            // The second size row is M. The package stores the value typed here as "M,2|".
            Ui.Field<DataGridView>(f, "dtSizes")["col_value", 1].Value = "2";
            lineTotal = Ui.Field<Label>(f, "lblTotal").Text;
            // button1 saves the line into the package.
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });

        // The item's, its category's and the generic add-ons; not another item's or category's.
        Assert.Equal(new[] { "EXTRA SPICY", "EXTRA RICE", "SAUCE" }, offered);
        // (10 + 2.5 + 4 x 2 - 1) x 3
        Assert.Equal("58.50", lineTotal);
        // The dialog writes into the caller's own package, not a copy.
        Assert.Same(dp, frm.Data);
        Assert.Equal(0, frm.IsDeletes);
        Assert.Equal(pid, dp.PID);
        Assert.Equal("CHICKEN RICE", dp.PName);
        Assert.Equal(10m, dp.UnitPrice);
        Assert.Equal(5m, dp.Tax);
        // 10 + 2.5 + 4 x 2 = 20.5. The unit price with add-ons excludes the discount.
        Assert.Equal(20.5m, dp.TotalUnitPrice);
        Assert.Equal(3m, dp.Qty);
        Assert.Equal(1m, dp.Discount);
        Assert.Equal("M,2|", dp.Size);
        Assert.Equal(new[] { spicy, rice }, dp.SelectedAdonsList.Select(a => a.id));
        Assert.Equal(2m, dp.SelectedAdonsList[1].qty);
    }

    [Fact]
    public void RSProductEdit_EditLine_CancelKeepsPackage_SaveRewritesIt()
    {
        TestDb.Fresh("FNB");
        int pid = AddMenuItem("CHICKEN RICE", 10, 5, 1, "");
        int spicy = AddAdon("EXTRA SPICY", 2.5m, 0, 0);
        var dp = new RSProductEdit.DataPackage { PID = pid, Qty = 2, UnitPrice = 10, TotalUnitPrice = 12.5m, Tax = 5, PName = "CHICKEN RICE", Comments = "NO SALT" };
        dp.SelectedAdonsList.Add(new RSProductEdit.SelectedAdons { id = spicy, price = 2.5m, qty = 1, name = "EXTRA SPICY" });
        // The same edits are applied before Cancel and before Save, so only the button differs.
        Action<Form> changeLine = f =>
        {
            Ui.Field<TextBox>(f, "txtQty").Text = "5";
            Ui.Field<DataGridView>(f, "dtAdons")["col_select", 0].Value = false;
        };

        var frm = new RSProductEdit(dp);
        // button3 cancels, and the package must come back untouched.
        Ui.Answering(() => frm.ShowDialog(), f => { changeLine(f); Ui.Call(f, "button3_Click", null, EventArgs.Empty); });

        Assert.Equal(0, frm.IsDeletes);
        Assert.Equal(pid, dp.PID);
        Assert.Equal(2m, dp.Qty);
        Assert.Equal(12.5m, dp.TotalUnitPrice);
        Assert.Single(dp.SelectedAdonsList);

        frm = new RSProductEdit(dp);
        bool shownTicked = false;
        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            // An add-on already in the package must show ticked when the dialog reopens.
            shownTicked = (bool)Ui.Field<DataGridView>(f, "dtAdons")["col_select", 0].Value;
            changeLine(f);
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });

        Assert.True(shownTicked);
        Assert.Equal(0, frm.IsDeletes);
        Assert.Equal(5m, dp.Qty);
        // With spicy unticked, only the base 10 remains.
        Assert.Equal(10m, dp.TotalUnitPrice);
        Assert.Empty(dp.SelectedAdonsList);
        Assert.Equal("NO SALT", dp.Comments);
    }

    [Fact]
    public void RSProductEdit_CancelledNewLine_HasNoProduct_DeleteMarksLine()
    {
        TestDb.Fresh("FNB");
        int pid = AddMenuItem("CHICKEN RICE", 10, 5, 1, "");
        var added = new RSProductEdit.DataPackage { PID = pid, LoadDefaultInfo = 1 };
        var frm = new RSProductEdit(added);
        // Cancelling a new line leaves PID 0, so the caller can tell that no product was added.
        Ui.Answering(() => frm.ShowDialog(), f => Ui.Call(f, "button3_Click", null, EventArgs.Empty));

        Assert.Equal(0, frm.Data.PID);
        Assert.Equal(0, frm.IsDeletes);

        var line = new RSProductEdit.DataPackage { PID = pid, Qty = 1, UnitPrice = 10, TotalUnitPrice = 10 };
        frm = new RSProductEdit(line);
        // button2 marks the line for deletion with IsDeletes 1 and leaves its PID in place.
        Ui.Answering(() => frm.ShowDialog(), f => Ui.Call(f, "button2_Click", null, EventArgs.Empty));

        Assert.Equal(1, frm.IsDeletes);
        Assert.Equal(pid, line.PID);
    }

    [Fact]
    public void SMProductEdit_EditLine_SetsStaffAndCompleted()
    {
        TestDb.Fresh("SALON");
        int pid = AddMenuItem("HAIRCUT", 30, 5, 1, "");
        DBSetup.ExecuteNonQuery("insert into TblStaff (CODE,NAME) values ('S1','AHMED')");
        int staff = Common.GetMaxIDfromTable("TblStaff", "ID");
        var dp = new SMProductEdit.DataPackage { PID = pid, Qty = 1, UnitPrice = 30, TotalUnitPrice = 30, PName = "HAIRCUT" };
        var frm = new SMProductEdit(dp);

        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            // The staff member is chosen by TblStaff ID through SelectedValue.
            Ui.Field<ComboBox>(f, "cmbStaff").SelectedValue = staff;
            Ui.Field<CheckBox>(f, "chkCompleted").Checked = true;
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });

        Assert.Equal(0, frm.IsDeletes);
        Assert.Equal(staff, dp.StaffID);
        Assert.Equal(1, dp.IsCompleted);
        // The salon's delivery posting reads its lines as restaurant packages.
        Assert.Equal(30m, ((RSProductEdit.DataPackage)(object)frm.Data).TotalUnitPrice);
    }

    [Fact]
    public void AccountSelection_Pick_ReturnsSearchedAccount_CancelReturnsZero()
    {
        TestDb.Fresh();
        int zed = AddAccount("ZED TRADING", "CUSTOMER");
        AddAccount("ZED DRIVER", "DRIVER");
        // The type filter applies, so ZED DRIVER matches the search but is not listed. The 1 here
        // and the 0 in the browse test pick the two modes named in these tests.
        var frm = new AccountSelection("CUSTOMER", 1);
        List<string> listed = null;

        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            Ui.Field<TextBox>(f, "txtSearch").Text = "ZED";
            DataGridView grid = Ui.Field<DataGridView>(f, "dataGridView1");
            listed = Column(grid, "col_name");
            // button1 returns the account on the current row.
            grid.CurrentCell = grid["col_name", 0];
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });

        Assert.Equal(new[] { "ZED TRADING" }, listed);
        Assert.Equal(zed, frm.SelectedID);

        frm = new AccountSelection("CUSTOMER", 1);
        Ui.Answering(() => frm.ShowDialog(), f => Ui.Call(f, "button2_Click", null, EventArgs.Empty));
        Assert.Equal(0, frm.SelectedID);
    }

    [Fact]
    public void AccountSelection_Browse_AddsThenEditsAccountOfItsType()
    {
        TestDb.Fresh();
        var frm = new AccountSelection("DRIVER", 0);
        List<string> listed = null;

        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            Ui.Field<TextBox>(f, "txtName").Text = "SAM";
            Ui.Field<TextBox>(f, "txtPhone").Text = "0501";
            Ui.Call(f, "button4_Click", null, EventArgs.Empty);
            DataGridView grid = Ui.Field<DataGridView>(f, "dataGridView1");
            // Clicking row 0 loads SAM into the edit fields, so the next button4 updates him
            // rather than adding a second account.
            Ui.Call(f, "dataGridView1_CellClick", grid, new DataGridViewCellEventArgs(1, 0));
            Ui.Field<TextBox>(f, "txtName").Text = "SAMUEL";
            Ui.Call(f, "button4_Click", null, EventArgs.Empty);
            listed = Column(grid, "col_name");
            Ui.Call(f, "button2_Click", null, EventArgs.Empty);
        });

        Assert.Equal(new[] { "SAMUEL" }, listed);
        AccountsQuick saved = Assert.Single(AccountsQuick.SearchAccounts("SAM"));
        Assert.Equal("DRIVER", saved.Type);
        Assert.Equal("0501", saved.Phone);
    }

    [Fact]
    public void Transactions_HeldList_ShowsOnlyHeldSales()
    {
        TestDb.Fresh();
        // Only a SALE with ModeID 50 is expected in the list. Mode 1 and the PURCHASE are left
        // out.
        int held = AddSale("SALE", 50);
        AddSale("SALE", 1);
        AddSale("PURCHASE", 50);
        var frm = new _Transactions("SALE", 50);
        List<string> tids = null, dates = null, amounts = null;

        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            DataGridView grid = Ui.Field<DataGridView>(f, "dataGridView1");
            tids = Column(grid, "col_tid");
            dates = Column(grid, "col_date");
            amounts = Column(grid, "col_amount");
            grid.CurrentCell = grid["col_code", 0];
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });

        Assert.Equal(new[] { held.ToString() }, tids);
        // The date shows as yyyy-MM-dd HH:mm:ss and the amount with two decimals.
        Assert.Equal(new[] { "2024-05-01 12:30:00" }, dates);
        Assert.Equal(new[] { "20.00" }, amounts);
        Assert.Equal(held, frm.SelectedTID);
    }

    [Fact]
    public void Delivery_ReturnsChosenCustomerDriverAndAdvance()
    {
        TestDb.Fresh();
        int ali = AddAccount("ALI", "CUSTOMER", "MARINA");
        int raj = AddAccount("RAJ", "DRIVER");
        // Tid 0 opens an empty order. A saved tid preloads its customer and driver.
        var frm = new Delivery(0);
        string location = null;

        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            Ui.Field<ComboBox>(f, "cmbCustomer").SelectedValue = ali;
            Ui.Field<ComboBox>(f, "cmbDriver").SelectedValue = raj;
            Ui.Field<TextBox>(f, "txtAdvance").Text = "25";
            Ui.Field<RadioButton>(f, "rbBank").Checked = true;
            // Read after the customer is chosen. The location is filled from that customer's
            // address.
            location = Ui.Field<TextBox>(f, "txtLocation").Text;
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });

        Assert.Equal("MARINA", location);
        Assert.Equal(ali, frm.SelectedCustomer);
        Assert.Equal(ali, frm.SelectedCustomerID);
        Assert.Equal(raj, frm.SelectedDriver);
        Assert.Equal(25m, frm.SelectedAdvance);
        // Choosing rbBank gives PaymentType 2.
        Assert.Equal(2, frm.PaymentType);
        Assert.Equal("MARINA", frm.LocationName);
    }

    [Fact]
    public void Delivery_ForSavedOrder_StartsFromItsCustomerAndDriver_CancelReturnsNoCustomer()
    {
        TestDb.Fresh();
        int ali = AddAccount("ALI", "CUSTOMER");
        int raj = AddAccount("RAJ", "DRIVER");
        int tid = AddSale("SALE", 50, ali, raj);
        var frm = new Delivery(tid);
        object customer = null, driver = null;

        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            customer = Ui.Field<ComboBox>(f, "cmbCustomer").SelectedValue;
            driver = Ui.Field<ComboBox>(f, "cmbDriver").SelectedValue;
            Ui.Call(f, "button2_Click", null, EventArgs.Empty);
        });

        Assert.Equal(ali, customer);
        Assert.Equal(raj, driver);
        // Cancel returns customer 0 even though the saved order's accounts were shown.
        Assert.Equal(0, frm.SelectedCustomer);
    }

    [Fact]
    public void CheckoutCredit_PicksCustomer_CancelReturnsZero()
    {
        TestDb.Fresh();
        int ali = AddAccount("ALI", "CUSTOMER");
        var frm = new CheckoutCredit { Total = 42 };
        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            Ui.Field<ComboBox>(f, "cmbCustomer").SelectedValue = ali;
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });
        Assert.Equal(ali, frm.SelectAccountID);

        frm = new CheckoutCredit { Total = 42 };
        Ui.Answering(() => frm.ShowDialog(), f => Ui.Call(f, "button2_Click", null, EventArgs.Empty));
        Assert.Equal(0, frm.SelectAccountID);
    }

    [Fact]
    public void CheckoutCash_ShowsChangeOfAmountTendered()
    {
        TestDb.Fresh();
        var frm = new CheckoutCash { Total = 47.5m };
        string total = null, change = null;
        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            total = Ui.Field<Label>(f, "lblTotal").Text;
            Ui.Field<TextBox>(f, "txtTendered").Text = "50";
            // Read before OK, so the change updates as the amount is typed: 50 - 47.50 = 2.50.
            change = Ui.Field<Label>(f, "lblChange").Text;
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });
        Assert.Equal("47.50", total);
        Assert.Equal("2.50", change);
    }

    [Fact]
    public void CheckoutComments_OkReturnsNote_CancelKeepsGivenNote()
    {
        var frm = new CheckoutComments("TABLE BY WINDOW");
        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            Ui.Field<TextBox>(f, "txtComments").Text = "NO ONION";
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });
        Assert.Equal("NO ONION", frm.Comments);

        frm = new CheckoutComments("TABLE BY WINDOW");
        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            Ui.Field<TextBox>(f, "txtComments").Text = "NO ONION";
            Ui.Call(f, "button2_Click", null, EventArgs.Empty);
        });
        // Cancel discards the edit and keeps the note given to the constructor.
        Assert.Equal("TABLE BY WINDOW", frm.Comments);
    }

    [Fact]
    public void TableOptions_OpenOrDelete_SetsAction()
    {
        TestDb.Fresh();
        int tid = AddSale("SALE", 50);
        var frm = new TableOptions(tid);
        string shown = null;
        Ui.Answering(() => frm.ShowDialog(), f =>
        {
            shown = Ui.Field<Label>(f, "lblOrder").Text;
            Ui.Call(f, "button1_Click", null, EventArgs.Empty);
        });
        // The label shows the order's Tcode.
        Assert.Contains("1001", shown);
        // button1 gives Action 1 and button2 gives Action 2.
        Assert.Equal(1, frm.Action);

        frm = new TableOptions(tid);
        Ui.Answering(() => frm.ShowDialog(), f => Ui.Call(f, "button2_Click", null, EventArgs.Empty));
        Assert.Equal(2, frm.Action);
    }
}
