/*
 * Handles the events of the point-of-sale screen. This covers switching between counter, table and
 * delivery modes, editing the invoice grid, looking up scanned product codes, listing delivery
 * invoices, and opening the dialogs behind the buttons and menu items. Opening a table or a
 * delivery sets the shared HoldStatus and HoldValue fields and lays panelCounter out with
 * WidthPanel, which Retail_SizeChanged keeps in step with the form width. Every click in the
 * invoice grid ends in GridCalculation, so totals follow each edit. Deleting goes through
 * SaveTransaction and ResetControls, and picking an invoice goes through LoadTransaction. The
 * delivery list is built from a caller-supplied SQL filter, and CalculateDelivery then sums the
 * rows marked as selected by their back colour.
 */
using MeltaNor.Advance_Classes;
using MeltaNor.Common;
using MeltaNor.HR;
using MeltaNor.Reports;
using MeltaNor.RestaurantPOS;
using MeltaNor.Setup;
using MeltaNor.Shared;
using MetroFramework;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Data.SQLite;
using MaterialSkin;
using System.Management;


namespace MeltaNor.POSForms
{
    public partial class SalonMaster : Form
    {
        #region Transaction
        /// <summary>
        /// Switches the screen into table mode for the given table. ResetControls runs first, so
        /// whatever invoice was on screen is cleared before the table is opened. MidnightBlue marks
        /// the active mode button and CornflowerBlue the inactive ones, the same scheme the other
        /// mode handlers use.
        /// </summary>
        public void OpenTableTransaction(int TableID, string TableName)
        {
            ResetControls();
            btnDelivery.BackColor = System.Drawing.Color.CornflowerBlue;
            btnTable.BackColor = System.Drawing.Color.MidnightBlue;
            btnCounter.BackColor = System.Drawing.Color.CornflowerBlue;

            // panelCounter takes the tables panel's Y position and height but WidthPanel as its
            // width, so it fills the same vertical slot that panelTables is about to give up.
            panelCounter.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);
            panelTables.Visible = false;
            panelCounter.Visible = true;
            btnTableTransaction.Visible = true;
            btnTableTransaction.Text = "Opened " + TableName;
            imgTable.Visible = true;
            imgBike.Visible = false;
            // HoldStatus and HoldValue together record what the open invoice is held against. Here
            // they are "TABLE" and the table ID. OpenDeliveryTransaction sets the same pair to
            // "DELIVERY" and a customer ID.
            HoldStatus = "TABLE";
            HoldValue = TableID;
        }
        #endregion
        #region Delivery Management
        /// <summary>
        /// Loads delivery invoices into dtDelivery and stores the filter in SelectedFilter. Filter
        /// is appended as raw SQL after "WHERE 0=0", so it must be empty or begin with " and", as
        /// button3_Click's filter does. The 0=0 lets an empty filter return every row.
        /// </summary>
        public void GetDeliveryList(string Filter)
        {
            SelectedFilter = Filter;
            // The LEFT joins keep transactions that have no account, table or driver, leaving
            // those names null. The INNER join to TblFlatFile drops any transaction whose ModeID
            // has no 'class' row with a matching name2. Rows come newest first by tid.
            string query = @"SELECT 
                            TT.tid,
                            TT.Uid,
                            TT.HoldStatus,
                            TT.HoldValue,
                            TT.Code,
                            TT.TType,
                            TT.Comments,
                            TT.Comments2,
                            TT.Discount,
                            TT.Tax,
                            TT.Total,
                            TT.AccountID,
                            TT.ModeID,
                            TT.CDate,
                            TT.Location,
                            TT.ShiftID, 
                            TA.NAME AS ACCOUNTNAME,
                            TF.name AS MODE, 
                            TA.Trn, 
                            TA.Address, 
                            TA.Contact,
                            TB.Name as TableName,
							TB.Floor as FloorName,
                            TT.DeliveryAccountID, 
                            DV.Name as DriverName,
                            TT.Status,
                            TT.DDate
                            FROM TblTransactions TT 
                            LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID
                            LEFT OUTER JOIN TblTables TB ON TT.HoldValue = TB.ID
                            LEFT OUTER JOIN TblAccounts DV ON TT.DeliveryAccountID = DV.ID                          
                            INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' 
                            WHERE 0=0 " + Filter + " ORDER BY TT.tid desc";

            // The grid is cleared before refilling, so repeated searches replace rows instead of
            // appending to them.
            dtDelivery.Rows.Clear();
            using (DataTable dt = DBSetup.GetData(query))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // Values are added by position: tid, four empty strings, Code, account name,
                    // Status, Total as currency text, CDate and DDate. This order must match
                    // dtDelivery's column order. CalculateDelivery later turns the formatted total
                    // back into a number with ConvertToDecimal.
                    dtDelivery.Rows.Add(Common.Common.ConvertToInteger(dr["tid"]),"","","","",
                        Common.Common.ConvertToString(dr["Code"]), Common.Common.ConvertToString(dr["ACCOUNTNAME"])
                        , Common.Common.ConvertToString(dr["Status"]),Common.Common.ConvertToCurrencyFormat(dr["Total"]), Common.Common.ConvertToString(dr["CDate"]), Common.Common.ConvertToString(dr["DDate"]));
                }
            }
            // Recomputes the totals and buttons for the rows just loaded.
            CalculateDelivery();
        }
        /// <summary>
        /// A row counts as selected only when its DefaultCellStyle.BackColor is exactly
        /// Color.LightBlue, so any code that marks selection must use that colour. Example: three
        /// rows with totals 10, 20 and 30, where the 20 and 30 rows are light blue, give an overall
        /// total of 60, a selected total of 50, "Completed (50…)" and "Cancel All (2)".
        /// </summary>
        public void CalculateDelivery()
        {
            decimal SelectedTotal = 0;
            decimal OverallTotal = 0;
            int SelectedInvoices = 0;
            // Both buttons start hidden and are shown again only when SelectedTotal is above zero.
            // Selected rows whose totals add up to zero therefore leave them hidden even though
            // the cancel count is non-zero.
            btnSelectedCash.Visible = false;
            btnSelectedCancel.Visible = false;
            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                if (dtDelivery.Rows[i].DefaultCellStyle.BackColor == Color.LightBlue)
                {
                    SelectedInvoices++;
                    SelectedTotal += Common.Common.ConvertToDecimal(dtDelivery["col_delivery_total", i].Value);
                }
                // Every row adds to the overall total, whether or not it is selected.
                OverallTotal += Common.Common.ConvertToDecimal(dtDelivery["col_delivery_total", i].Value);
            }

            lblAmount.Text = "Total: " + Common.Common.ConvertToCurrencyFormat(OverallTotal);
            lblDeliveryInfo.Text = "Invoices: " + dtDelivery.Rows.Count.ToString();
            btnSelectedCash.Text = "Completed (" + Common.Common.ConvertToCurrencyFormat(SelectedTotal) + ")";
            btnSelectedCancel.Text = "Cancel All (" + SelectedInvoices.ToString() + ")";
            if (SelectedTotal > 0)
            {
                btnSelectedCash.Visible = true;
                btnSelectedCancel.Visible = true;
            }
        }
        #endregion
        #region ADD_REMOVE
        /// <summary>
        /// Startup sequence: clear the invoice, build the categories starting from 0, build the
        /// checkout options with argument 1, show the user, and put focus in the scan box so
        /// barcode input lands there.
        /// </summary>
        private void Retail_Load(object sender, EventArgs e)
        {
            ResetControls();
            AddCategories(0);
            AddCheckoutOptions(1);
            lblUserName.Text = "Logged IN: " + Common.Common.LoggedInUser;
            txtScan.Focus();
        }
        private void button63_Click(object sender, EventArgs e)
        {

        }
        private void Retail_SizeChanged(object sender, EventArgs e)
        {
            // WidthPanel follows the form width minus 400. A form 1366 pixels wide gives 966, and
            // the panel layouts in this file pass that value to SetBounds.
            WidthPanel = this.Width - 400;
        }

        private void toolBarToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The dialog is modal and is disposed by the using declaration when the handler returns.
        /// The other dialog handlers in this file follow the same pattern.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            using ProductList productList = new ProductList();
            productList.ShowDialog();
        }

        private void txtScan_TextChanged(object sender, EventArgs e)
        {

        }

        private void button76_Click(object sender, EventArgs e)
        {
            using ProductSelection productSelection = new ProductSelection(0);
            productSelection.ShowDialog();
        }

        private void button9_Click(object sender, EventArgs e)
        {
            using MyMenuList menuList = new MyMenuList();
            menuList.ShowDialog();
        }

        private void button62_Click(object sender, EventArgs e)
        {

        }

        private void dtInvoice_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
        /// <summary>
        /// Recalculates after a cell edit is committed, so typed changes reach the totals just as
        /// clicks do.
        /// </summary>
        private void dtInvoice_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            GridCalculation();
        }

        #endregion

        /// <summary>
        /// LoadTransaction gets whatever SelectedTID the dialog holds once it closes, however it
        /// was closed. btnHoldList_Click opens the same dialog with 50 instead of 1000.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)
        {
            using _Transactions transactions = new _Transactions("SALE", 1000);
            transactions.ShowDialog();
            LoadTransaction(transactions.SelectedTID);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ResetControls();
        }

        /// <summary>
        /// Header clicks have RowIndex -1 and are ignored before any cell is read.
        /// </summary>
        private void dtInvoice_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            // Minus lowers the quantity but keeps it at 1 or more. For example, 1 becomes 0 and is
            // then set back to 1.
            if (e.ColumnIndex == col_minus.Index)
            {
                dtInvoice["col_qty", e.RowIndex].Value = Common.Common.ConvertToDecimal(dtInvoice["col_qty", e.RowIndex].Value) - 1;
                if (Common.Common.ConvertToDecimal(dtInvoice["col_qty", e.RowIndex].Value) < 1)
                {
                    dtInvoice["col_qty", e.RowIndex].Value = 1;
                }
            }
            // Plus raises the quantity by 1, with no upper limit.
            if (e.ColumnIndex == col_plus.Index)
            {
                dtInvoice["col_qty", e.RowIndex].Value = Common.Common.ConvertToDecimal(dtInvoice["col_qty", e.RowIndex].Value) + 1;
            }
            // The row is removed only after a Yes confirmation. Because col_remove is not one of
            // the detail columns checked below, the removed row is not read again.
            if (e.ColumnIndex == col_remove.Index)
            {
                DialogResult dialogResult = MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    dtInvoice.Rows.RemoveAt(e.RowIndex);
                }
            }


            // Clicking a detail column opens SMProductEdit on the DataPackage kept in col_Data,
            // with LoadDefaultInfo set to 0 first. The row's visible cells are then refreshed from
            // info's fields, and info is stored back in col_Data.
            if (e.ColumnIndex == col_discount.Index ||
                e.ColumnIndex == col_pname.Index ||
                e.ColumnIndex == col_total.Index ||
                e.ColumnIndex == col_unit.Index ||
                e.ColumnIndex == col_vat.Index)
            {
                SMProductEdit.DataPackage info = (SMProductEdit.DataPackage)dtInvoice["col_Data", e.RowIndex].Value;
                info.LoadDefaultInfo = 0;

                using SMProductEdit eProducts = new SMProductEdit(info);
                eProducts.ShowDialog();
                // An IsDeletes value of 0 keeps and updates the row. Any other value removes it.
                if (eProducts.IsDeletes == 0)
                {
                    dtInvoice["col_qty", e.RowIndex].Value = info.Qty;
                    // The display name is built as quantity, "x", unit price, ") " and name. For
                    // example, quantity 2, unit price 5.50 and name Tea give "2x5.50) Tea".
                    dtInvoice["col_pname", e.RowIndex].Value = info.Qty + "x" + info.TotalUnitPrice + ") " + info.PName;
                    dtInvoice["col_unit", e.RowIndex].Value = info.TotalUnitPrice;
                    dtInvoice["col_vat", e.RowIndex].Value = info.Tax;
                    dtInvoice["col_discount", e.RowIndex].Value = info.Discount;
                    dtInvoice["col_staff", e.RowIndex].Value = info.StaffID;
                    dtInvoice["col_kot", e.RowIndex].Value = info.IsCompleted;
                    dtInvoice["col_Data", e.RowIndex].Value = info;
                }
                else
                {
                    dtInvoice.Rows.RemoveAt(e.RowIndex);
                }
            }

            // Runs after every cell click, including clicks that changed nothing, so the totals
            // always reflect the grid.
            GridCalculation();
        }

        private void flowCheckout_Paint(object sender, PaintEventArgs e)
        {

        }

        private void button4_Click_1(object sender, EventArgs e)
        {
            // Asks for confirmation first. If the answer is No, the shift stays open and the
            // application keeps running.
            DialogResult dialogResult = MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes)
            {
                // CloseShift runs before the process exits. Environment.Exit does not return, so
                // nothing placed after it runs.
                Common.Common.CloseShift();
                Environment.Exit(0);
            }
        }

        private void button11_Click(object sender, EventArgs e)
        {
            using ProductList productList = new ProductList();
            productList.ShowDialog();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }
        /// <summary>
        /// Deletes the selected invoice through SaveTransaction with ProgramMode.Delete and zero
        /// for the first two arguments, then clears the screen. SelectedTID must be above zero.
        /// Otherwise only an error box is shown and nothing is saved.
        /// </summary>
        public void Delete()
        {
            if (SelectedTID > 0)
            {
                DialogResult dialogResult = MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dialogResult == DialogResult.Yes)
                {
                    SaveTransaction(0, 0, ProgramMode.Delete, SelectedTID);
                    ResetControls();
                }
            }
            else
            {
                MessageBox.Show("Please Select Invoice", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void button14_Click(object sender, EventArgs e)
        {
            using ClosingReportRestaurant closingReport = new ClosingReportRestaurant();
            closingReport.ShowDialog();
        }

        private void button15_Click(object sender, EventArgs e)
        {
            using AccountSelection accountSelection = new AccountSelection("CUSTOMER", 0);
            accountSelection.ShowDialog();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            using ProductList productList = new ProductList();
            productList.ShowDialog();
        }

        /// <summary>
        /// Acts only on Enter (char 13). The scanned code is stripped of line breaks and has its
        /// quotes doubled before it is put into the SQL. A code that matches no product opens
        /// _ProductAddEdit with the scanned text. A code that does match is only counted in IsFound
        /// by this handler.
        /// </summary>
        private void txtScan_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == (char)13)
                {
                    IsFound = 0;
                    txtScan.Text = txtScan.Text.Replace("\n", "").Replace("\r", "");
                    query = "SELECT id ,Code ,Name ,ARName ,Unit ,Desc ,Desc1 ,Cost ,Price ,Vat ,Stock ,Category ,IsWt ,IsMt " +
                        " from TblProducts where Code = '" + txtScan.Text.Replace("'", "''") + "'";
                    using (DataTable dt = DBSetup.GetData(query))
                    {
                        if (dt.Rows.Count > 0)
                        {
                            IsFound++;
                        }
                        else
                        {
                            // When there is no exact match and the code is longer than 12
                            // characters, its first 7 characters are looked up among products with
                            // IsWt = 1. For example, a 13-character scan "1234567000150" is looked
                            // up as "1234567". The length check also keeps Substring(0, 7) in
                            // range.
                            if (txtScan.Text.Length > 12)
                            {
                                query = "SELECT id ,Code ,Name ,ARName ,Unit ,Desc ,Desc1 ,Cost ,Price ,Vat ,Stock ,Category ,IsWt ,IsMt " +
                                " from TblProducts where Code = '" + txtScan.Text.Substring(0, 7).Replace("'", "''") + "' and IsWt = 1";
                                using (DataTable dtWeighed = DBSetup.GetData(query))
                                {
                                    if (dtWeighed.Rows.Count > 0)
                                    {
                                        IsFound++;
                                    }
                                }
                            }
                        }
                        if (IsFound == 0)
                        {
                            using _ProductAddEdit productAdd = new _ProductAddEdit(0, 0, txtScan.Text);
                            productAdd.ShowDialog();
                        }
                    }
                    txtScan.Text = "";
                    txtScan.Focus();
                }
            }
            catch (Exception)
            {
                txtScan.Text = "";
                txtScan.Focus();
            }
        }

        private void btnHoldList_Click(object sender, EventArgs e)
        {
            using _Transactions transactions = new _Transactions("SALE", 50);
            transactions.ShowDialog();
            LoadTransaction(transactions.SelectedTID);
        }

        /// <summary>
        /// GetAccount runs even when nothing was picked. The button text and SelectedCUSTOMERID
        /// change only when an ID above zero was chosen and the account lookup returned at least
        /// one row.
        /// </summary>
        private void btnCustomer_Click(object sender, EventArgs e)
        {
            using AccountSelection accountSelection = new AccountSelection("CUSTOMER", 1);
            accountSelection.ShowDialog();

            List<AccountsQuick> quick = AccountsQuick.GetAccount(accountSelection.SelectedID);
            if (accountSelection.SelectedID > 0 && quick.Count > 0)
            {
                btnCustomer.Text = quick[0].AccountName;
                SelectedCUSTOMERID = Common.Common.ConvertToInteger(quick[0].AccountID);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            using _Expense expense = new _Expense("EXPENSE");
            expense.SelectedID = 6;
            expense.ShowDialog();
        }

        private void printerSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Setup.Settings psettings = new Setup.Settings();
            psettings.ShowDialog();
        }

        private void usersManagementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Users users = new Users();
            users.ShowDialog();
        }

        private void pRODUCTSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using ProductList productList = new ProductList();
            productList.ShowDialog();
        }

        private void sCANToolStripMenuItem_Click(object sender, EventArgs e)
        {
            txtScan.Focus();
        }

        private void aCCOUNTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using AccountSelection accountSelection = new AccountSelection("CUSTOMER", 0);
            accountSelection.ShowDialog();
        }

        private void ePNSEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using _RVPV expense = new _RVPV("EXPENSE");
            expense.SelectedID = 6;
            expense.ShowDialog();
        }

        private void cLSONGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using ClosingReport closingReport = new ClosingReport();
            closingReport.ShowDialog();
        }

        private void sAVEToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            using CheckoutCash _checkOutCash = new CheckoutCash();
            _checkOutCash.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
            // SaveTransaction runs only when the cash dialog closes with OK.
            if (_checkOutCash.ShowDialog() == DialogResult.OK)
                SaveTransaction(1, 0, ProgramMode.Post, SelectedTID);
        }

        /// <summary>
        /// Same flow as the cash save above, except that 2 is passed as SaveTransaction's first
        /// argument instead of 1.
        /// </summary>
        private void bANKOUTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using CheckoutCash _checkOutCash = new CheckoutCash();
            _checkOutCash.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
            if (_checkOutCash.ShowDialog() == DialogResult.OK)
                SaveTransaction(2, 0, ProgramMode.Post, SelectedTID);
        }

        private void eDITINVOICEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using _Transactions transactions = new _Transactions("SALE", 50);
            transactions.ShowDialog();
            LoadTransaction(transactions.SelectedTID);
        }

        private void iNVOICESToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using _Transactions transactions = new _Transactions("SALE", 1000);
            transactions.ShowDialog();
            LoadTransaction(transactions.SelectedTID);
        }

        private void dELETEINVOICEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Delete();
        }

        private void rEFRESHToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ResetControls();
        }

        /// <summary>
        /// Unlike button4_Click_1, this closes the shift and exits without asking for confirmation.
        /// </summary>
        private void lOGOUTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Common.Common.CloseShift();
            Environment.Exit(0);
        }

        private void panel31_Paint(object sender, PaintEventArgs e)
        {

        }

        private void myStaffToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Staff staff = new Staff();
            staff.ShowDialog();
        }

        private void staffDocumentsExpiryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using StaffDocuments staff = new StaffDocuments();
            staff.ShowDialog();
        }

        /// <summary>
        /// This and the menu handlers that follow only show Common.Common.SoftwareMsg in an
        /// information box.
        /// </summary>
        private void purchaseInvoicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void listOfPurchaseInvoicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void itemWisePurchasesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void saleInvoicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void listOfSaleInvoicesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void itemWiseSalesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void goodsIssueNoteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }

        private void goodsReceiveNoteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void payToSupplierToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void listOfSuppliersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void customerPaymentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void listOfCustomerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void expensePaymentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void listOfExpensesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void inventoryReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void itemWiseProfitReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void itemWisePurchaseReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void itemWiseReportToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void ledgersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void customerOutstandingsReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void supplierOutstandingReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void trailBalanceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void balanceSheetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void profitAndLossToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void saleReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Common.Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Returns true when a read stream to a fixed web address can be opened, and false on any
        /// exception. The stream is disposed at once without being read. The request runs on the
        /// calling thread, so a UI caller waits until it completes or fails.
        /// </summary>
        public static Boolean CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                {
                    using (var stream = client.OpenRead("http://www.google.com"))
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Stops the timer on its first tick, so each start yields at most one tick.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            timer1.Enabled = false;
        }

        /// <summary>
        /// Any close of the form ends the whole process with exit code 0. This path does not call
        /// CloseShift.
        /// </summary>
        private void Retail_FormClosing(object sender, FormClosingEventArgs e)
        {
            Environment.Exit(0);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using MyMenuList menuList = new MyMenuList();
            menuList.ShowDialog();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using _Transactions transactions = new _Transactions("SALE", 1000);
            transactions.ShowDialog();
            LoadTransaction(transactions.SelectedTID);
        }

        private void accountsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using AccountSelection accountSelection = new AccountSelection("CUSTOMER", 0);
            accountSelection.ShowDialog();
        }

        private void userMasterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Users eData = new Users();
            eData.ShowDialog();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Ends the process directly, without the confirmation or the CloseShift call used by
            // the logout and button4_Click_1 exits.
            Environment.Exit(0);
        }

        /// <summary>
        /// Only recolours the three mode buttons. The _1 handlers below are the ones that call
        /// ChangeTransactionMode.
        /// </summary>
        private void btnCounter_Click(object sender, EventArgs e)
        {
            btnCounter.BackColor = System.Drawing.Color.MidnightBlue;
            btnDelivery.BackColor = System.Drawing.Color.CornflowerBlue;
            btnTable.BackColor = System.Drawing.Color.CornflowerBlue;
        }

        private void btnTable_Click(object sender, EventArgs e)
        {
            btnTable.BackColor = System.Drawing.Color.MidnightBlue;
            btnDelivery.BackColor = System.Drawing.Color.CornflowerBlue;
            btnCounter.BackColor = System.Drawing.Color.CornflowerBlue;
        }

        private void btnDelivery_Click(object sender, EventArgs e)
        {
            btnDelivery.BackColor = System.Drawing.Color.MidnightBlue;
            btnTable.BackColor = System.Drawing.Color.CornflowerBlue;
            btnCounter.BackColor = System.Drawing.Color.CornflowerBlue;
        }

        /// <summary>
        /// The handlers pass their mode numbers this way: table 2, counter 1, delivery 3.
        /// </summary>
        private void btnTable_Click_1(object sender, EventArgs e)
        {
            ChangeTransactionMode(2);
        }

        private void btnCounter_Click_1(object sender, EventArgs e)
        {
            ChangeTransactionMode(1);
        }

        private void btnDelivery_Click_1(object sender, EventArgs e)
        {
            ChangeTransactionMode(3);
        }

        /// <summary>
        /// Starts a new delivery. It clears button7, switches to mode 1 and opens the Delivery
        /// dialog. If no customer above zero is chosen, it returns with mode 1 still set.
        /// </summary>
        private void button10_Click_1(object sender, EventArgs e)
        {
            ResetDelivery();
            ChangeTransactionMode(1);
            using Delivery _delivery = new Delivery(0);
            _delivery.ShowDialog();
            if (_delivery.SelectedCustomerID <= 0) return;

            string Location = "", NAME = "";
            List<AccountsQuick> quick = AccountsQuick.GetAccount(_delivery.SelectedCustomerID);
            if (quick.Count > 0)
            {
                if (string.IsNullOrEmpty(quick[0].Address))
                {
                    NAME = quick[0].AccountName;
                }
                else
                {
                    NAME = quick[0].AccountName + ", (" + quick[0].Address + ")";
                }
            }
            
            if (_delivery.LocationName != "-1")
            {
                Location = _delivery.LocationName;
            }

            if (string.IsNullOrEmpty(HoldStatus))
            {
                HoldStatus = "DELIVERY";
                HoldValue = _delivery.SelectedCustomerID;
            }
            // Passing TID 0 makes OpenDeliveryTransaction call ResetControls, so the delivery
            // starts from a cleared invoice and then sets the hold to "DELIVERY" with this
            // customer.
            OpenDeliveryTransaction(_delivery.SelectedCustomerID, 0);

        }
        /// <summary>
        /// Opens an invoice in delivery mode for a customer. ResetControls runs only when TID is 0,
        /// so a non-zero TID keeps the grid contents already on screen. The tables and delivery
        /// panels are hidden and the counter panel takes their place.
        /// </summary>
        public void OpenDeliveryTransaction(int CustomerID, int TID)
        {
            if (TID == 0)
            {
                ResetControls();
            }
            HoldStatus = "DELIVERY";
            HoldValue = CustomerID;
            btnTable.BackColor = System.Drawing.Color.CornflowerBlue;
            btnCounter.BackColor = System.Drawing.Color.CornflowerBlue;
            btnDelivery.BackColor = System.Drawing.Color.MidnightBlue;
            panelTables.Visible = false;
            panelDelivery.Visible = false;
            panelCounter.Visible = true;

            panelCounter.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);

            // If the customer lookup returns no rows, btnCustomer and SelectedCUSTOMERID keep the
            // values they held before this call.
            List<AccountsQuick> quick = AccountsQuick.GetAccount(CustomerID);
            if (quick.Count > 0)
            {
                btnCustomer.Text = quick[0].AccountName;
                SelectedCUSTOMERID = Common.Common.ConvertToInteger(quick[0].AccountID);
            }


        }

        /// <summary>
        /// Searches delivery invoices. The trimmed text, with its quotes doubled, is matched with
        /// LIKE against customer name, driver name or invoice code. Results are limited to Status
        /// 'In Complete'. For example, "ab" adds " and (TA.NAME LIKE '%ab%' OR DV.Name LIKE '%ab%'
        /// OR TT.Code LIKE '%ab%')".
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            ResetDelivery();
            string search = txtDeliverySearch.Text.Trim().Replace("'", "''");
            GetDeliveryList(" and (TA.NAME LIKE '%" + search + "%' OR DV.Name LIKE '%" + search + "%' OR TT.Code LIKE '%" + search + "%') and TT.Status='In Complete'");

        }
        /// <summary>
        /// Hides button7, empties its text and sets its Tag to 0. Both the search handler and the
        /// new-delivery handler call it first.
        /// </summary>
        public void ResetDelivery()
        {
            button7.Visible = false;
            button7.Text = "";
            button7.Tag = 0;
        }

        private void dtDelivery_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }
    }
}
