/*
 * Handles the restaurant point-of-sale screen: it fills and totals the delivery grid, edits
 * invoice lines, turns barcode scans into invoice lines, opens the dialogs that load, save or
 * delete transactions, and switches between counter, table and delivery orders. The handlers share
 * the form's state: the dtInvoice and dtDelivery grids, SelectedTID, SelectedCUSTOMERID,
 * SelectedDRIVERID, HoldStatus and HoldValue. Any change to invoice lines ends in GridCalculation,
 * and GetDeliveryList ends in CalculateDelivery, so totals and labels follow the grids. A delivery
 * order is started with OpenDeliveryTransaction, which tags it with HoldStatus "DELIVERY";
 * GetDeliveryList selects by that same tag.
 */
namespace MeltaNor.POSForms {
    using MeltaNor.Advance_Classes;
    using MeltaNor.Common;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Net;
    using System.Windows.Forms;

    public partial class Restaurant : Form {

        /// <summary>
        /// Rebuilds the delivery grid from transactions whose ModeID is '50' and HoldStatus is
        /// 'DELIVERY'. Filter is pasted as-is after that fixed condition, so it must be empty or
        /// start with " and ...", as button3_Click builds it. Filter is also stored in
        /// SelectedFilter.
        /// </summary>
        public void GetDeliveryList(string Filter) {
            this.SelectedFilter = Filter;
            // The left joins keep transactions that have no account, table or driver, and give
            // them null names. The inner join on TblFlatFile drops any transaction whose ModeID
            // has no matching 'MODE' entry. Rows come newest first by tid.
            string str = "SELECT \r\n                            TT.tid,\r\n                            TT.Uid,\r\n                            TT.HoldStatus,\r\n                            TT.HoldValue,\r\n                            TT.Code,\r\n                            TT.TType,\r\n                            TT.Comments,\r\n                            TT.Comments2,\r\n                            TT.Discount,\r\n                            TT.Tax,\r\n                            TT.Total,\r\n                            TT.AccountID,\r\n                            TT.ModeID,\r\n                            TT.CDate,\r\n                            TT.Location,\r\n                            TT.ShiftID, \r\n                            TA.NAME AS ACCOUNTNAME,\r\n                            TF.name AS MODE, \r\n                            TA.Trn, \r\n                            TA.Address, \r\n                            TA.Contact,\r\n                            TB.Name as TableName,\r\n\t\t\t\t\t\t\tTB.Floor as FloorName,\r\n                            TT.DeliveryAccountID, \r\n                            DV.Name as DriverName\r\n                            " +
                    "FROM TblTransactions TT \r\n                            LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                            LEFT OUTER JOIN TblTables TB ON TT.HoldValue = TB.ID\r\n                            LEFT OUTER JOIN TblAccounts DV ON TT.DeliveryAccountID = DV.ID                          \r\n                            INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE'\r\n                            WHERE  (TT.ModeID = '50' AND TT.HoldStatus = 'DELIVERY') " +
                    Filter + " ORDER BY TT.tid desc";
            // The grid is cleared first, so each call replaces the list rather than adding to it.
            this.dtDelivery.Rows.Clear();
            using (DataTable dataTable = DBSetup.GetData(str)) {
                foreach (DataRow row in dataTable.Rows) {
                    // Cell order must match the grid's columns: tid, four blank cells, code,
                    // customer name, driver name, formatted total and date. The total is stored as
                    // formatted text, and CalculateDelivery reads it back with ConvertToDecimal.
                    this.dtDelivery.Rows.Add(Common.ConvertToInteger(row["tid"]), "", "", "", "", Common.ConvertToString(row["Code"]), Common.ConvertToString(row["ACCOUNTNAME"]), Common.ConvertToString(row["DriverName"]), Common.ConvertToCurrencyFormat(row["Total"]), Common.ConvertToString(row["CDate"]));
                }
            }
            // Totals and checkout buttons are refreshed after every reload, because the rows they
            // count were just replaced.
            this.CalculateDelivery();
        }

        /// <summary>
        /// Sums the delivery grid twice: over all rows for the total label, and over the selected
        /// rows for the checkout buttons. A row counts as selected only when its BackColor is
        /// LightBlue, so whatever code marks rows must use exactly that colour.
        /// </summary>
        public void CalculateDelivery() {
            decimal selectedTotal = 0M;
            decimal listTotal = 0M;
            int selectedCount = 0;
            // All three bulk-action buttons start hidden and are shown again only when the
            // selected total is positive.
            this.btnSelectedCash.Visible = false;
            this.btnSelectedBank.Visible = false;
            this.btnSelectedCancel.Visible = false;
            for (int index = 0; index < this.dtDelivery.Rows.Count; ++index) {
                if (this.dtDelivery.Rows[index].DefaultCellStyle.BackColor == Color.LightBlue) {
                    ++selectedCount;
                    // Example: two selected rows of 10 and 15 give selectedTotal 25 and
                    // selectedCount 2, so the buttons read "Cash Checkout (25)" (in currency
                    // format) and "Cancel All (2)".
                    selectedTotal += Common.ConvertToDecimal(this.dtDelivery.Rows[index].Cells["col_delivery_total"].Value);
                }
                listTotal += Common.ConvertToDecimal(this.dtDelivery.Rows[index].Cells["col_delivery_total"].Value);
            }
            this.lblAmount.Text = "Total: " + Common.ConvertToCurrencyFormat(listTotal);
            this.lblDeliveryInfo.Text = "Invoices: " + this.dtDelivery.Rows.Count;
            this.btnSelectedCash.Text = "Cash Checkout (" + Common.ConvertToCurrencyFormat(selectedTotal) + ")";
            this.btnSelectedBank.Text = "Bank Checkout (" + Common.ConvertToCurrencyFormat(selectedTotal) + ")";
            this.btnSelectedCancel.Text = "Cancel All (" + selectedCount + ")";
            // The test is on the amount, not the count, so rows whose totals add up to zero or
            // less leave the buttons hidden even when rows are selected.
            if (!(selectedTotal > 0M))
                return;
            this.btnSelectedCash.Visible = true;
            this.btnSelectedBank.Visible = true;
            this.btnSelectedCancel.Visible = true;
        }

        /// <summary>
        /// Runs once when the form loads. It resets the screen, builds the category and
        /// checkout-option panels, shows the user, and puts focus in the scan box so scanner input
        /// lands there.
        /// </summary>
        private void Retail_Load(object sender, EventArgs e) {
            this.ResetControls();
            this.AddCategories(0);
            this.AddCheckoutOptions(1);
            this.lblUserName.Text = "Logged IN: " + Common.LoggedInUser;
            this.txtScan.Focus();
        }

        private void button63_Click(object sender, EventArgs e) {
        }

        private void Retail_SizeChanged(object sender, EventArgs e) {
        }

        private void toolBarToolStripMenuItem_Click(object sender, EventArgs e) {
        }

        private void button4_Click(object sender, EventArgs e) {
            using (Shared.ProductList productList = new Shared.ProductList()) productList.ShowDialog();
        }

        private void txtScan_TextChanged(object sender, EventArgs e) {
        }

        private void button76_Click(object sender, EventArgs e) {
            using (Shared.ProductSelection productSelection = new Shared.ProductSelection(0)) productSelection.ShowDialog();
        }

        private void button9_Click(object sender, EventArgs e) {
            using (Shared.MyMenuList myMenuList = new Shared.MyMenuList()) myMenuList.ShowDialog();
        }

        private void button62_Click(object sender, EventArgs e) {
        }

        private void dtInvoice_CellContentClick(object sender, DataGridViewCellEventArgs e) {
        }

        private void dtInvoice_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
            // Recalculates the invoice totals after any cell edit is committed.
            this.GridCalculation();
        }

        private void button12_Click(object sender, EventArgs e) {
            using Shared._Transactions transactions = new Shared._Transactions("SALE", 1000);
            transactions.ShowDialog();
            this.LoadTransaction(transactions.SelectedTID);
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            this.ResetControls();
        }

        /// <summary>
        /// Clicks on the header row (RowIndex -1) are ignored. Minus, plus and remove act on
        /// quantity or the row; the price, name, VAT, discount and total columns open the line
        /// editor. Every path ends in GridCalculation.
        /// </summary>
        private void dtInvoice_CellClick(object sender, DataGridViewCellEventArgs e) {
            if (e.RowIndex < 0)
                return;
            if (e.ColumnIndex == this.col_minus.Index) {
                this.dtInvoice.Rows[e.RowIndex].Cells["col_qty"].Value = Common.ConvertToDecimal(this.dtInvoice.Rows[e.RowIndex].Cells["col_qty"].Value) - 1M;
                // Quantity is clamped at 1: a line at 1 goes to 0 here and is then set back to 1,
                // so minus never empties a line. Removing a line takes the remove column instead.
                if (Common.ConvertToDecimal(this.dtInvoice.Rows[e.RowIndex].Cells["col_qty"].Value) < 1M)
                    this.dtInvoice.Rows[e.RowIndex].Cells["col_qty"].Value = 1;
            }
            if (e.ColumnIndex == this.col_plus.Index)
                this.dtInvoice.Rows[e.RowIndex].Cells["col_qty"].Value = Common.ConvertToDecimal(this.dtInvoice.Rows[e.RowIndex].Cells["col_qty"].Value) + 1M;
            if (e.ColumnIndex == this.col_remove.Index) {
                // After the removal, none of the later column tests match the remove column, so no
                // step reads the index that was just deleted.
                if (MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    this.dtInvoice.Rows.RemoveAt(e.RowIndex);
            }
            if (e.ColumnIndex == this.col_discount.Index || e.ColumnIndex == this.col_pname.Index || (e.ColumnIndex == this.col_total.Index || e.ColumnIndex == this.col_unit.Index) || (e.ColumnIndex == this.col_vat.Index || e.ColumnIndex == this.col_discount.Index)) {
                // col_Data holds the line's RSProductEdit.DataPackage. LoadDefaultInfo is set to 0
                // before the package goes to the editor.
                Shared.RSProductEdit.DataPackage data = (Shared.RSProductEdit.DataPackage)this.dtInvoice.Rows[e.RowIndex].Cells["col_Data"].Value;
                data.LoadDefaultInfo = 0;
                using Shared.RSProductEdit PForm = new Shared.RSProductEdit(data);
                PForm.ShowDialog();
                // If the editor reports no delete, the edited package is copied back into the
                // cells. The name cell reads like "2x5.00) Burger" for quantity 2 at unit price
                // 5.00. Any other IsDeletes value removes the line.
                if (PForm.IsDeletes == 0) {
                    this.dtInvoice.Rows[e.RowIndex].Cells["col_qty"].Value = data.Qty;
                    this.dtInvoice.Rows[e.RowIndex].Cells["col_pname"].Value = data.Qty.ToString() + "x" + data.TotalUnitPrice.ToString() + ") " + data.PName;
                    this.dtInvoice.Rows[e.RowIndex].Cells["col_unit"].Value = data.TotalUnitPrice;
                    this.dtInvoice.Rows[e.RowIndex].Cells["col_vat"].Value = data.Tax;
                    this.dtInvoice.Rows[e.RowIndex].Cells["col_discount"].Value = data.Discount;
                    this.dtInvoice.Rows[e.RowIndex].Cells["col_Data"].Value = data;
                }
                else
                    this.dtInvoice.Rows.RemoveAt(e.RowIndex);
            }
            this.GridCalculation();
        }

        private void flowCheckout_Paint(object sender, PaintEventArgs e) {
        }

        private void button4_Click_1(object sender, EventArgs e) {
            // Asks for confirmation, closes the shift through Common.CloseShift, then ends the
            // whole process.
            if (MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            Common.CloseShift();
            Environment.Exit(0);
        }

        private void button11_Click(object sender, EventArgs e) {
            using (Shared.ProductList productList = new Shared.ProductList()) productList.ShowDialog();
        }

        private void btnDelete_Click(object sender, EventArgs e) {
            this.Delete();
        }

        /// <summary>
        /// Deletes the loaded transaction by calling SaveTransaction in ProgramMode.Delete. It
        /// needs SelectedTID above 0 and a Yes answer, and clears the screen afterwards. With no
        /// transaction loaded, it only shows an error.
        /// </summary>
        public void Delete() {
            if (this.SelectedTID > 0) {
                if (MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    return;
                this.SaveTransaction(0, 0, ProgramMode.Delete, this.SelectedTID);
                this.ResetControls();
            }
            else
                MessageBox.Show("Please Select Invoice", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        private void button14_Click(object sender, EventArgs e) {
            using (Reports.ClosingReportRestaurant closingReportRestaurant = new Reports.ClosingReportRestaurant()) closingReportRestaurant.ShowDialog();
        }

        private void button15_Click(object sender, EventArgs e) {
            using (Shared.AccountSelection accountSelection = new Shared.AccountSelection("CUSTOMER", 0)) accountSelection.ShowDialog();
        }

        private void pictureBox1_Click(object sender, EventArgs e) {
            using (Shared.ProductList productList = new Shared.ProductList()) productList.ShowDialog();
        }

        /// <summary>
        /// Only Enter (character 13) triggers a lookup; other keys just type into the box. Any
        /// exception during lookup is shown in a message box, and the box is cleared and focused
        /// again.
        /// </summary>
        private void txtScan_KeyPress(object sender, KeyPressEventArgs e) {
            try {
              
                if (e.KeyChar == 13) {
                    this.IsFound = 0;
                    // Carriage returns and line feeds are removed before the text is used as a
                    // product code.
                    this.txtScan.Text = this.txtScan.Text.Replace("\n", "").Replace("\r", "");
                    // Single quotes are doubled so that the scanned text stays inside the SQL
                    // string literal.
                    this.query = "SELECT id ,Code ,Name ,ARName ,Unit ,Desc ,Desc1 ,Cost ,Price ,Vat ,Stock ,Category ,IsWt ,IsMt  from TblProducts where Code = '" + this.txtScan.Text.Replace("'", "''") + "'";
                    using (DataTable dataTable = DBSetup.GetData(this.query)) {
                        if (dataTable.Rows.Count > 0) {
                            this.IsFound++;
                            this.AddScannedProduct(dataTable.Rows[0], 1M);
                        }
                        else if (this.txtScan.Text.Length > 12) {
                            // Only products flagged IsWt = 1 are matched by their first seven
                            // characters.
                            this.query = "SELECT id ,Code ,Name ,ARName ,Unit ,Desc ,Desc1 ,Cost ,Price ,Vat ,Stock ,Category ,IsWt ,IsMt  from TblProducts where Code = '" + this.txtScan.Text.Substring(0, 7).Replace("'", "''") + "' and IsWt = 1";
                            using (DataTable dataTablePLU = DBSetup.GetData(this.query)) {
                                if (dataTablePLU.Rows.Count > 0) {
                                    this.IsFound++;
                                    // Weighed label: code (7), kilos (3), grams (2).
                                    string weight = this.txtScan.Text.Substring(7);
                                    // Example: "1234567012345" gives a weight part of "012345", so
                                    // the quantity is 12 + 34/100 = 12.34. Characters after the
                                    // fifth of the weight part are ignored.
                                    this.AddScannedProduct(dataTablePLU.Rows[0], Common.ConvertToDecimal(weight.Substring(0, 3)) + Common.ConvertToDecimal(weight.Substring(3, 2)) / 100M);
                                }
                            }
                        }
                        // IsFound stays 0 only when both lookups fail. The add-product dialog then
                        // opens with the scanned text filled in, and no invoice line is added.
                        if (this.IsFound == 0) {
                            using Shared._ProductAddEdit productAddEdit = new Shared._ProductAddEdit(0, 0, this.txtScan.Text);
                            productAddEdit.ShowDialog();
                        }
                    }
                    // The box is cleared and refocused after every Enter, so the next scan starts
                    // clean.
                    this.txtScan.Text = "";
                    this.txtScan.Focus();
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.txtScan.Text = "";
                this.txtScan.Focus();
            }
        }

        // A scanned TblProducts row becomes an invoice line of that quantity.
        private void AddScannedProduct(DataRow row, decimal qty) {
            // UnitPrice and TotalUnitPrice both start at the product's Price, and Tax takes the
            // product's Vat. SelectProducts does the rest of the work of adding the line.
            this.SelectProducts(new Shared.RSProductEdit.DataPackage { PID = Common.ConvertToInteger(row["id"]), PName = Common.ConvertToString(row["Name"]), Qty = qty, UnitPrice = Common.ConvertToDecimal(row["Price"]), TotalUnitPrice = Common.ConvertToDecimal(row["Price"]), Tax = Common.ConvertToDecimal(row["Vat"]) });
        }

        private void btnHoldList_Click(object sender, EventArgs e) {
            using Shared._Transactions transactions = new Shared._Transactions("SALE", 50);
            transactions.ShowDialog();
            this.LoadTransaction(transactions.SelectedTID);
        }

        private void btnCustomer_Click(object sender, EventArgs e) {
            using Shared.AccountSelection accountSelection = new Shared.AccountSelection("CUSTOMER", 1);
            accountSelection.ShowDialog();
            // The account is looked up before the selection is checked. The button text and
            // customer id change only when an id above 0 was chosen and the lookup returned a row.
            List<AccountsQuick> accountsQuickList = AccountsQuick.GetAccount(accountSelection.SelectedID);
            if (accountSelection.SelectedID <= 0 || accountsQuickList.Count <= 0)
                return;
            this.btnCustomer.Text = accountsQuickList[0].AccountName;
            this.SelectedCUSTOMERID = Common.ConvertToInteger(accountsQuickList[0].AccountID);
        }

        private void button1_Click(object sender, EventArgs e) {
            using Shared._Expense expense = new Shared._Expense("EXPENSE") {
                SelectedID = 6
            };
            expense.ShowDialog();
        }

        private void printerSettingsToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Setup.Settings settings = new Setup.Settings()) settings.ShowDialog();
        }

        private void usersManagementToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Setup.Users users = new Setup.Users()) users.ShowDialog();
        }

        private void pRODUCTSToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.ProductList productList = new Shared.ProductList()) productList.ShowDialog();
        }

        private void sCANToolStripMenuItem_Click(object sender, EventArgs e) {
            this.txtScan.Focus();
        }

        private void aCCOUNTToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.AccountSelection accountSelection = new Shared.AccountSelection("CUSTOMER", 0)) accountSelection.ShowDialog();
        }

        private void ePNSEToolStripMenuItem_Click(object sender, EventArgs e) {
            using Shared._RVPV rvpv = new Shared._RVPV("EXPENSE") {
                SelectedID = 6
            };
            rvpv.ShowDialog();
        }

        private void cLSONGToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Reports.ClosingReport closingReport = new Reports.ClosingReport()) closingReport.ShowDialog();
        }

        /// <summary>
        /// Shows the cash dialog with the invoice total read from txtTotalInvoice. Only on OK is
        /// the transaction posted. The bank handler below is identical except that it passes 2
        /// instead of 1 as the first argument.
        /// </summary>
        private void sAVEToolStripMenuItem1_Click(object sender, EventArgs e) {
            using Shared.CheckoutCash checkoutCash = new Shared.CheckoutCash();
            checkoutCash.Total = Common.ConvertToDecimal(this.txtTotalInvoice.Text);
            if (checkoutCash.ShowDialog() == DialogResult.OK)
                this.SaveTransaction(1, 0, ProgramMode.Post, this.SelectedTID);
        }

        private void bANKOUTToolStripMenuItem_Click(object sender, EventArgs e) {
            using Shared.CheckoutCash checkoutCash = new Shared.CheckoutCash();
            checkoutCash.Total = Common.ConvertToDecimal(this.txtTotalInvoice.Text);
            if (checkoutCash.ShowDialog() == DialogResult.OK)
                this.SaveTransaction(2, 0, ProgramMode.Post, this.SelectedTID);
        }

        private void eDITINVOICEToolStripMenuItem_Click(object sender, EventArgs e) {
            using Shared._Transactions transactions = new Shared._Transactions("SALE", 50);
            transactions.ShowDialog();
            this.LoadTransaction(transactions.SelectedTID);
        }

        private void iNVOICESToolStripMenuItem_Click(object sender, EventArgs e) {
            using Shared._Transactions transactions = new Shared._Transactions("SALE", 1000);
            transactions.ShowDialog();
            this.LoadTransaction(transactions.SelectedTID);
        }

        private void dELETEINVOICEToolStripMenuItem_Click(object sender, EventArgs e) {
            this.Delete();
        }

        private void rEFRESHToolStripMenuItem_Click(object sender, EventArgs e) {
            this.ResetControls();
        }

        private void lOGOUTToolStripMenuItem_Click(object sender, EventArgs e) {
            Common.CloseShift();
            Environment.Exit(0);
        }

        private void panel31_Paint(object sender, PaintEventArgs e) {
        }

        private void myStaffToolStripMenuItem_Click(object sender, EventArgs e) {
            using (HR.Staff staff = new HR.Staff()) staff.ShowDialog();
        }

        private void staffDocumentsExpiryToolStripMenuItem_Click(object sender, EventArgs e) {
            using (HR.StaffDocuments staffDocuments = new HR.StaffDocuments()) staffDocuments.ShowDialog();
        }

        private void purchaseInvoicesToolStripMenuItem_Click(object sender, EventArgs e) {
            // These menu items open nothing and only show Common.SoftwareMsg.
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void listOfPurchaseInvoicesToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void itemWisePurchasesToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void saleInvoicesToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void listOfSaleInvoicesToolStripMenuItem_Click(object sender, EventArgs e) {
            using Shared._Transactions transactions = new Shared._Transactions("SALE", 1000);
            transactions.ShowDialog();
            // This list handler alone skips LoadTransaction when the dialog returns no transaction
            // id above 0.
            if (transactions.SelectedTID <= 0)
                return;
            this.LoadTransaction(transactions.SelectedTID);
        }

        private void itemWiseSalesToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void goodsIssueNoteToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void goodsReceiveNoteToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void payToSupplierToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.AccountSelection accountSelection = new Shared.AccountSelection("SUPPLIER", 0)) accountSelection.ShowDialog();
        }

        private void listOfSuppliersToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.AccountSelection accountSelection = new Shared.AccountSelection("SUPPLIER", 0)) accountSelection.ShowDialog();
        }

        private void customerPaymentsToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.AccountSelection accountSelection = new Shared.AccountSelection("CUSTOMER", 0)) accountSelection.ShowDialog();
        }

        private void listOfCustomerToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.AccountSelection accountSelection = new Shared.AccountSelection("CUSTOMER", 0)) accountSelection.ShowDialog();
        }

        private void expensePaymentToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.AccountSelection accountSelection = new Shared.AccountSelection("EXPENSE", 0)) accountSelection.ShowDialog();
        }

        private void listOfExpensesToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.AccountSelection accountSelection = new Shared.AccountSelection("EXPENSE", 0)) accountSelection.ShowDialog();
        }

        private void inventoryReportToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void itemWiseProfitReportToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void itemWisePurchaseReportToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void itemWiseReportToolStripMenuItem1_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void ledgersToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void customerOutstandingsReportToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void supplierOutstandingReportToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void trailBalanceToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void balanceSheetToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void profitAndLossToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void saleReportToolStripMenuItem_Click(object sender, EventArgs e) {
            MessageBox.Show(Common.SoftwareMsg, "Message", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Returns true only if a read stream to a fixed web address can be opened. Any exception,
        /// such as a DNS, network or HTTP error, gives false. The stream is disposed at once
        /// without being read.
        /// </summary>
        public static bool CheckForInternetConnection() {
            try {
                using (WebClient webClient = new WebClient()) {
                    using (webClient.OpenRead("http://www.google.com")) {
                        return true;
                    }
                }
            }
            catch {
                return false;
            }
        }

        private void timer1_Tick(object sender, EventArgs e) {
            // The timer stops on its first tick, so this handler runs once per start.
            this.timer1.Stop();
            this.timer1.Enabled = false;
        }

        private void Retail_FormClosing(object sender, FormClosingEventArgs e) {
            // Closing the form ends the whole process rather than just hiding the window. Unlike
            // the exit button, this path does not call Common.CloseShift.
            Environment.Exit(0);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.MyMenuList myMenuList = new Shared.MyMenuList()) myMenuList.ShowDialog();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e) {
            using Shared._Transactions transactions = new Shared._Transactions("SALE", 1000);
            transactions.ShowDialog();
            this.LoadTransaction(transactions.SelectedTID);
        }

        private void accountsToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Shared.AccountSelection accountSelection = new Shared.AccountSelection("CUSTOMER", 0)) accountSelection.ShowDialog();
        }

        private void userMasterToolStripMenuItem_Click(object sender, EventArgs e) {
            using (Setup.Users users = new Setup.Users()) users.ShowDialog();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e) {
            Environment.Exit(0);
        }

        /// <summary>
        /// These three handlers only move the highlight: the clicked mode button turns MidnightBlue
        /// and the other two CornflowerBlue. The _Click_1 handlers below do the actual mode change.
        /// </summary>
        private void btnCounter_Click(object sender, EventArgs e) {
            this.btnCounter.BackColor = Color.MidnightBlue;
            this.btnDelivery.BackColor = Color.CornflowerBlue;
            this.btnTable.BackColor = Color.CornflowerBlue;
        }

        private void btnTable_Click(object sender, EventArgs e) {
            this.btnTable.BackColor = Color.MidnightBlue;
            this.btnDelivery.BackColor = Color.CornflowerBlue;
            this.btnCounter.BackColor = Color.CornflowerBlue;
        }

        private void btnDelivery_Click(object sender, EventArgs e) {
            this.btnDelivery.BackColor = Color.MidnightBlue;
            this.btnTable.BackColor = Color.CornflowerBlue;
            this.btnCounter.BackColor = Color.CornflowerBlue;
        }

        private void btnTable_Click_1(object sender, EventArgs e) {
            // Mode numbers map as counter 1, table 2 and delivery 3.
            this.ChangeTransactionMode(2);
        }

        private void btnCounter_Click_1(object sender, EventArgs e) {
            this.ChangeTransactionMode(1);
        }

        private void btnDelivery_Click_1(object sender, EventArgs e) {
            this.ChangeTransactionMode(3);
        }

        /// <summary>
        /// Asks for a delivery customer and driver. It returns early when no customer id above 0
        /// was chosen, so a cancelled dialog leaves the screen as it was.
        /// </summary>
        private void button10_Click_1(object sender, EventArgs e) {
            using RestaurantPOS.Delivery dPOS = new RestaurantPOS.Delivery(0);
            dPOS.ShowDialog();
            if (dPOS.SelectedCustomer <= 0) return;
            // Called with TID 0, which makes OpenDeliveryTransaction reset the screen first. The
            // driver and customer ids are assigned after that, so the dialog's choices replace
            // whatever the reset left.
            this.OpenDeliveryTransaction(dPOS.SelectedCustomer, 0);
            this.SelectedDRIVERID = dPOS.SelectedDriver;
            this.SelectedCUSTOMERID = dPOS.SelectedCustomer;
            string AccountName = "";
            string DriverName = "";
            List<AccountsQuick> accountsQuickList = AccountsQuick.GetAccount(dPOS.SelectedCustomer);
            if (accountsQuickList.Count > 0) {
                AccountName = accountsQuickList[0].AccountName;
            }
            // The driver lookup runs even when no driver was chosen, but its name is used only for
            // an id above 0. The button then reads "CUSTOMER# " followed by the customer name and,
            // if any, the driver name.
            accountsQuickList = AccountsQuick.GetAccount(this.SelectedDRIVERID);
            if (this.SelectedDRIVERID > 0 && accountsQuickList.Count > 0) {
                DriverName = accountsQuickList[0].AccountName;
            }
            this.btnTableTransaction.Text = "CUSTOMER# " + AccountName + " " + DriverName;
            this.btnTableTransaction.Visible = true;
            this.imgTable.Visible = false;
            this.imgBike.Visible = true;
            this.btnCancel.Visible = true;
            // Delete and Print are shown only when a saved transaction is loaded.
            if (this.SelectedTID > 0) {
                this.btnDelete.Visible = true;
                this.btnPrint.Visible = true;
            }
            else {
                this.btnDelete.Visible = false;
                this.btnPrint.Visible = false;
            }
        }

        /// <summary>
        /// Starts or reopens a delivery order. It resets the screen only for a new order (TID 0).
        /// It tags the order with HoldStatus "DELIVERY" and stores the customer id in HoldValue,
        /// which is what GetDeliveryList later selects on.
        /// </summary>
        public void OpenDeliveryTransaction(int CustomerID, int TID) {
            if (TID == 0) {
                this.ResetControls();
            }
            this.HoldStatus = "DELIVERY";
            this.HoldValue = CustomerID;
            this.btnTable.BackColor = Color.CornflowerBlue;
            this.btnCounter.BackColor = Color.CornflowerBlue;
            this.btnDelivery.BackColor = Color.MidnightBlue;
            this.panelTables.Visible = false;
            this.panelDelivery.Visible = false;
            this.panelCounter.Visible = true;
            // The counter panel takes the tables panel's top and height, and the form width minus
            // PanelWidth. For example, a width of 1366 with PanelWidth 400 gives a width of 966.
            this.panelCounter.SetBounds(0, this.panelTables.Location.Y, this.Width - this.PanelWidth, this.panelTables.Height);

            List<AccountsQuick> accountsQuickList = AccountsQuick.GetAccount(CustomerID);
            // If the customer id finds no account, the hold status and layout are still set, but
            // the customer button and SelectedCUSTOMERID stay as they were.
            if (accountsQuickList.Count <= 0)
                return;
            this.btnCustomer.Text = accountsQuickList[0].AccountName;
            this.SelectedCUSTOMERID = Common.ConvertToInteger(accountsQuickList[0].AccountID);

        }
        private void button3_Click(object sender, EventArgs e) {
            // The trimmed search text, with quotes doubled, is matched anywhere in the customer
            // name, driver name or invoice code. An empty box gives '%%', which matches every row
            // where at least one of those three values is not null.
            this.GetDeliveryList(" and (TA.NAME LIKE '%" + this.txtDeliverySearch.Text.Trim().Replace("'", "''") + "%' OR DV.Name LIKE '%" + this.txtDeliverySearch.Text.Trim().Replace("'", "''") + "%' OR TT.Code LIKE '%" + this.txtDeliverySearch.Text.Trim().Replace("'", "''") + "%') ");
        }

        private void dtDelivery_CellContentClick(object sender, DataGridViewCellEventArgs e) {
        }
    }
}
