/*
 * Event handlers and helpers for the laundry point-of-sale form. They switch the order mode
 * between counter, table and delivery, fill and total the delivery grid, edit invoice lines, look
 * up scanned codes in TblProducts, and open modal forms for products, accounts, transactions,
 * reports and setup. They share state through fields of the partial class, such as HoldStatus,
 * HoldValue, SelectedTID, SelectedCUSTOMERID, WidthPanel and SelectedFilter. Invoice edits end in
 * GridCalculation, and the transaction pickers pass their chosen id to LoadTransaction. The close,
 * exit and logout paths end the process with Environment.Exit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Data;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;

namespace MeltaNor.POSForms
{
    public partial class LaundryMaster : Form
    {

        /// <summary>
        /// Puts the screen into table mode for one table. It clears the current order, recolours
        /// the mode bar so btnCounter gets the MidnightBlue active colour, and replaces the tables
        /// panel with the counter panel. It then shows the opened-table caption and the table icon,
        /// and records the table as the hold target.
        /// </summary>
        public void OpenTableTransaction(int TableID, string TableName)
        {
            // The reset runs before any field below is set, so the table starts with an empty
            // order and nothing set here is undone by it.
            ResetControls();

            btnDelivery.BackColor = System.Drawing.Color.CornflowerBlue;
            btnTable.BackColor = System.Drawing.Color.CornflowerBlue;
            btnCounter.BackColor = System.Drawing.Color.MidnightBlue;

            // The counter panel takes the tables panel's top and height but is WidthPanel wide,
            // the form width minus 400 from Retail_SizeChanged; for example, a 1366-wide form
            // gives a 966-wide panel.
            panelCounter.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);
            panelTables.Visible = false;       
            panelCounter.Visible = true;

            btnTableTransaction.Visible = true;
            btnTableTransaction.Text = "Opened " + TableName;
            imgTable.Visible = true;
            imgBike.Visible = false;
            // HoldStatus "TABLE" with HoldValue set to the table id records what the order is held
            // against; GetDeliveryList joins TT.HoldValue to TblTables.ID to show the table name.
            HoldStatus = "TABLE";
            HoldValue = TableID;
        }

        /// <summary>
        /// Reloads the delivery grid from TblTransactions, newest tid first. Filter is a raw SQL
        /// fragment appended after WHERE 0=0, so it must start with "and", or be empty to list
        /// everything. Each row is joined to its customer account, held table, delivery account and
        /// mode name; the INNER JOIN on TblFlatFile leaves out any transaction whose ModeID has no
        /// 'class' entry there. The filter is kept in SelectedFilter, and the totals are recomputed
        /// after the grid is filled.
        /// </summary>
        public void GetDeliveryList(string Filter)
        {
            SelectedFilter = Filter;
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
            // Clearing the grid also drops every LightBlue selection mark, so the selection counts
            // in CalculateDelivery restart at zero after each reload.
            dtDelivery.Rows.Clear();
            using (DataTable _dt = DBSetup.GetData(query))
            {
                foreach (DataRow _dr in _dt.Rows)
                {
                    // Cells must follow the grid's column order: tid, four empty cells, code,
                    // customer name, status, total in currency format, then the created and
                    // delivery dates as text.
                    dtDelivery.Rows.Add(
                        Common.Common.ConvertToInteger(_dr["tid"]),
                        "",
                        "",
                        "",
                        "",
                        Common.Common.ConvertToString(_dr["Code"]),
                        Common.Common.ConvertToString(_dr["ACCOUNTNAME"]),
                        Common.Common.ConvertToString(_dr["Status"]),
                        Common.Common.ConvertToCurrencyFormat(_dr["Total"]),
                        Common.Common.ConvertToString(_dr["CDate"]),
                        Common.Common.ConvertToString(_dr["DDate"])
                        );
                }
            }
            CalculateDelivery();
        }

        /// <summary>
        /// Adds the total column of every delivery row into the Total label, and separately adds
        /// the rows whose background is LightBlue, which marks a row as selected. The two bulk
        /// buttons are hidden first and shown only when the selected total is above zero, so if
        /// only zero-total rows are selected they stay hidden. Example: rows of 10, 20 and 30 with
        /// the last two LightBlue give Total 60, Completed (50) and Cancel All (2), with the
        /// amounts in currency format.
        /// </summary>
        public void CalculateDelivery()
        {
            decimal SelectedTotal = 0;
            decimal Total = 0;
            int SelectedInvoices = 0;
            btnSelectedCash.Visible = false;
            btnSelectedCancel.Visible = false;

            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                // Selection is read from the row colour, so a row counts only if its colour is
                // exactly Color.LightBlue.
                if (dtDelivery.Rows[i].DefaultCellStyle.BackColor == System.Drawing.Color.LightBlue)
                {
                    SelectedInvoices++;
                    SelectedTotal += Common.Common.ConvertToDecimal(dtDelivery["col_delivery_total", i].Value);
                }
                Total += Common.Common.ConvertToDecimal(dtDelivery["col_delivery_total", i].Value);
            }

            lblAmount.Text = "Total: " + Common.Common.ConvertToCurrencyFormat(Total);
            lblDeliveryInfo.Text = "Invoices: " + dtDelivery.Rows.Count.ToString();
            btnSelectedCash.Text = "Completed (" + Common.Common.ConvertToCurrencyFormat(SelectedTotal) + ")";
            btnSelectedCancel.Text = "Cancel All (" + SelectedInvoices.ToString() + ")";

            if (SelectedTotal > 0)
            {
                btnSelectedCash.Visible = true;
                btnSelectedCancel.Visible = true;
            }
        }

        /// <summary>
        /// On load the order is reset, the category and checkout-option panels are built, and the
        /// scan box takes focus so scanner input goes straight into it.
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

        /// <summary>
        /// WidthPanel changes on every resize, but panels that are already placed keep their width
        /// until an open-transaction method calls SetBounds again.
        /// </summary>
        private void Retail_SizeChanged(object sender, EventArgs e)
        {
            WidthPanel = this.Width - 400;
        }

        private void toolBarToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void button4_Click(object sender, EventArgs e)
        {
            using Shared.ProductList _List = new Shared.ProductList();
            _List.ShowDialog();
        }

        private void txtScan_TextChanged(object sender, EventArgs e)
        {

        }

        private void button76_Click(object sender, EventArgs e)
        {
            using Shared.ProductSelection _List = new Shared.ProductSelection(0);
            _List.ShowDialog();
        }

        private void button9_Click(object sender, EventArgs e)
        {
            using Shared.MyMenuList _List = new Shared.MyMenuList();
            _List.ShowDialog();
        }

        private void button62_Click(object sender, EventArgs e)
        {

        }



        private void dtInvoice_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        /// <summary>
        /// Any typed edit in an invoice cell triggers a full recalculation of the totals.
        /// </summary>
        private void dtInvoice_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            GridCalculation();
        }

        /// <summary>
        /// LoadTransaction runs after the picker closes whatever its result, so it receives
        /// whatever SelectedTID holds at that point.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)
        {
            using Shared._Transactions _Form = new Shared._Transactions("SALE", 1000);
            _Form.ShowDialog();
            LoadTransaction(_Form.SelectedTID);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            ResetControls();
        }

        /// <summary>
        /// Handles clicks on an invoice line: the minus and plus columns change the quantity, the
        /// remove column deletes the line after confirmation, and the name, unit, tax, discount and
        /// total columns open the line editor. Each path, including clicks on other cells, ends in
        /// GridCalculation.
        /// </summary>
        private void dtInvoice_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report RowIndex -1, which no row lookup below can take.
            if (e.RowIndex < 0)
            {
                return;
            }

            // Minus lowers the quantity by one and clamps it at 1. A quantity of 1 stays 1, and
            // 0.5 becomes 1 rather than -0.5.
            if (e.ColumnIndex == col_minus.Index)
            {
                dtInvoice["col_qty", e.RowIndex].Value = Common.Common.ConvertToDecimal(dtInvoice["col_qty", e.RowIndex].Value) - 1;
                if (Common.Common.ConvertToDecimal(dtInvoice["col_qty", e.RowIndex].Value) < 1)
                {
                    dtInvoice["col_qty", e.RowIndex].Value = 1;
                }
            }
            if (e.ColumnIndex == col_plus.Index)
            {
                dtInvoice["col_qty", e.RowIndex].Value = Common.Common.ConvertToDecimal(dtInvoice["col_qty", e.RowIndex].Value) + 1;
            }
            // After a removal, the later checks compare e.ColumnIndex with other columns, so none
            // of them match and the deleted row index is not used again.
            if (e.ColumnIndex == col_remove.Index)
            {
                var confirmResult = MessageBox.Show("Are you sure to proceed ??",
                                     "Confirm!!",
                                     MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (confirmResult == DialogResult.Yes)
                {
                    dtInvoice.Rows.RemoveAt(e.RowIndex);
                }
            }

            // These columns open RSProductEdit on the DataPackage stored in the row's col_Data
            // cell.
            if (e.ColumnIndex == col_discount.Index || e.ColumnIndex == col_pname.Index || e.ColumnIndex == col_total.Index || e.ColumnIndex == col_unit.Index || e.ColumnIndex == col_vat.Index)
            {
                // The cast requires every invoice line to carry a RSProductEdit.DataPackage in
                // col_Data; any other value in that cell throws here.
                Shared.RSProductEdit.DataPackage _Data = (Shared.RSProductEdit.DataPackage)dtInvoice["col_Data", e.RowIndex].Value;
                _Data.LoadDefaultInfo = 0;

                using Shared.RSProductEdit _Form = new Shared.RSProductEdit(_Data);
                _Form.ShowDialog();

                // IsDeletes of 0 means the editor kept the line, so the row is rewritten from the
                // edited package; any other value removes the row.
                if (_Form.IsDeletes == 0)
                {
                    string _AddonDisplayName = "";
                    foreach (Shared.RSProductEdit.SelectedAdons _Add in _Data.SelectedAdonsList)
                    {
                        _AddonDisplayName = _AddonDisplayName + _Add.qty.ToString() + "x" + _Add.price.ToString() + ") " + _Add.name + "\\n";
                    }

                    dtInvoice["col_qty", e.RowIndex].Value = _Data.Qty;
                    // The display name includes quantity and unit price; for example, Qty 2,
                    // TotalUnitPrice 15 and PName Shirt give "2x15) Shirt".
                    dtInvoice["col_pname", e.RowIndex].Value = _Data.Qty.ToString() + "x" + _Data.TotalUnitPrice.ToString() + ") " + _Data.PName;
                    dtInvoice["col_unit", e.RowIndex].Value = _Data.TotalUnitPrice;
                    dtInvoice["col_vat", e.RowIndex].Value = _Data.Tax;
                    dtInvoice["col_discount", e.RowIndex].Value = _Data.Discount;
                    // The package is written back so the next edit of this line starts from these
                    // values.
                    dtInvoice["col_Data", e.RowIndex].Value = _Data;
                }
                else
                {
                    dtInvoice.Rows.RemoveAt(e.RowIndex);
                }
            }
            GridCalculation();
        }

        private void flowCheckout_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// After confirmation the shift is closed before the process ends; choosing No leaves the
        /// form running.
        /// </summary>
        private void button4_Click_1(object sender, EventArgs e)
        {
            var confirmResult = MessageBox.Show("Are you sure to proceed ??",
                                 "Confirm!!",
                                 MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (confirmResult == DialogResult.Yes)
            {
                Common.Common.CloseShift();
                Environment.Exit(0);
            }
        }

        private void button11_Click(object sender, EventArgs e)
        {
            using Shared.ProductList _List = new Shared.ProductList();
            _List.ShowDialog();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Deletion needs a loaded invoice (SelectedTID above 0) and a Yes answer. It goes through
        /// SaveTransaction in Delete mode with 0 for the first two arguments, and then the form is
        /// reset so the deleted invoice is no longer shown. With no invoice loaded, only an error
        /// box appears.
        /// </summary>
        public void Delete()
        {
            if (SelectedTID > 0)
            {
                var confirmResult = MessageBox.Show("Are you sure to proceed ??",
                                     "Confirm!!",
                                     MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (confirmResult == DialogResult.Yes)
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
            using Reports.ClosingReportRestaurant _Form = new Reports.ClosingReportRestaurant();
            _Form.ShowDialog();
        }

        private void button15_Click(object sender, EventArgs e)
        {
            using Shared.AccountSelection _Form = new Shared.AccountSelection("CUSTOMER", 0);
            _Form.ShowDialog();
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            using Shared.ProductList _List = new Shared.ProductList();
            _List.ShowDialog();
        }


        /// <summary>
        /// On Enter, the scanned text is looked up as an exact product code. If there is no match
        /// and the text is longer than 12 characters, its first 7 characters are tried as a code
        /// with IsWt = 1; for example, a 13-character scan is matched by its first 7. If neither
        /// lookup finds a product, the product add form opens with the scanned text. The box is
        /// then cleared and refocused for the next scan, after an error as well.
        /// </summary>
        private void txtScan_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == '\r')
                {
                    IsFound = 0;
                    // Line breaks sent by the scanner are removed before the text goes into the
                    // query and into the add form.
                    txtScan.Text = txtScan.Text.Replace("\n", "").Replace("\r", "");

                    // Single quotes are doubled so that a code containing an apostrophe stays
                    // inside the SQL string literal.
                    query = "SELECT id ,Code ,Name ,ARName ,Unit ,Desc ,Desc1 ,Cost ,Price ,Vat ,Stock ,Category ,IsWt ,IsMt  from TblProducts where Code = '" + txtScan.Text.Replace("'", "''") + "'";
                    using (DataTable _dtKP = DBSetup.GetData(query))
                    {
                        if (_dtKP.Rows.Count > 0)
                        {
                            IsFound = IsFound + 1;
                        }
                        else
                        {
                            // A length above 12 also makes sure Substring(0, 7) and Substring(7)
                            // below have enough characters to read.
                            if (txtScan.Text.Length > 12)
                            {
                                //Weighable Barcode
                                query = "SELECT id ,Code ,Name ,ARName ,Unit ,Desc ,Desc1 ,Cost ,Price ,Vat ,Stock ,Category ,IsWt ,IsMt  from TblProducts where Code = '" + txtScan.Text.Substring(0, 7).Replace("'", "''") + "' and IsWt = 1";
                                using (DataTable _dtKP2 = DBSetup.GetData(query))
                                {
                                    if (_dtKP2.Rows.Count > 0)
                                    {
                                        string _Barcode = txtScan.Text.Substring(7);
                                        string _Kilo = _Barcode.Substring(0, 3);
                                        string _Grams = _Barcode.Substring(3, 2);
                                        IsFound = IsFound + 1;
                                    }
                                }
                            }

                        }

                        // IsFound stays 0 only when both lookups miss; only then is the
                        // new-product form offered.
                        if (IsFound == 0)
                        {
                            using Shared._ProductAddEdit _PForm = new Shared._ProductAddEdit(0, 0, txtScan.Text);
                            _PForm.ShowDialog();
                        }
                    }
                    txtScan.Text = "";
                    txtScan.Focus();
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a database error, is shown in a message box, and the scan
                // box is reset the same way as after a normal scan.
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtScan.Text = "";
                txtScan.Focus();
            }
        }


        /// <summary>
        /// Same picker-then-load flow as the other transaction lists, but the picker is built with
        /// 50 instead of 1000.
        /// </summary>
        private void btnHoldList_Click(object sender, EventArgs e)
        {
            using Shared._Transactions _Form = new Shared._Transactions("SALE", 50);
            _Form.ShowDialog();
            LoadTransaction(_Form.SelectedTID);
        }

        /// <summary>
        /// The picker's SelectedID is looked up even when nothing was chosen. The caption and
        /// SelectedCUSTOMERID change only for an id above 0 that returns an account, so cancelling
        /// keeps the current customer.
        /// </summary>
        private void btnCustomer_Click(object sender, EventArgs e)
        {
            using Shared.AccountSelection _Form = new Shared.AccountSelection("CUSTOMER", 1);
            _Form.ShowDialog();
            List<Common.AccountsQuick> _Customer_lst = AccountsQuick.GetAccount(_Form.SelectedID);
            if (_Form.SelectedID > 0 && _Customer_lst.Count > 0)
            {
                btnCustomer.Text = _Customer_lst[0].AccountName;
                SelectedCUSTOMERID = Common.Common.ConvertToInteger(_Customer_lst[0].AccountID);
            }
        }


        private void button1_Click(object sender, EventArgs e)
        {
            using Shared._Expense _Form = new Shared._Expense("EXPENSE");
            // SelectedID is set before ShowDialog so that the expense form opens with it already
            // set.
            _Form.SelectedID = 6;
            _Form.ShowDialog();
        }

        private void printerSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Setup.Settings _List = new Setup.Settings();
            _List.ShowDialog();
        }

        private void usersManagementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Setup.Users _List = new Setup.Users();
            _List.ShowDialog();
        }

        private void pRODUCTSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared.ProductList _List = new Shared.ProductList();
            _List.ShowDialog();
        }

        private void sCANToolStripMenuItem_Click(object sender, EventArgs e)
        {
            txtScan.Focus();
        }

        private void aCCOUNTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared.AccountSelection _Form = new Shared.AccountSelection("CUSTOMER", 0);
            _Form.ShowDialog();
        }

        private void ePNSEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared._RVPV _Form = new Shared._RVPV("EXPENSE");
            _Form.SelectedID = 6;
            _Form.ShowDialog();
        }

        private void cLSONGToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Reports.ClosingReport _Form = new Reports.ClosingReport();
            _Form.ShowDialog();
        }

        /// <summary>
        /// Cash checkout: the payment dialog gets the invoice total parsed from txtTotalInvoice.
        /// The invoice is posted with 1 as the first SaveTransaction argument, and only if the
        /// dialog returns OK.
        /// </summary>
        private void sAVEToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            using Shared.CheckoutCash _List = new Shared.CheckoutCash();
            _List.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
            if (_List.ShowDialog() == DialogResult.OK)
            {
                SaveTransaction(1, 0, ProgramMode.Post, SelectedTID);
            }
        }

        /// <summary>
        /// Same flow as the cash save, but it posts with 2 as the first SaveTransaction argument.
        /// </summary>
        private void bANKOUTToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared.CheckoutCash _List = new Shared.CheckoutCash();
            _List.Total = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
            if (_List.ShowDialog() == DialogResult.OK)
            {
                SaveTransaction(2, 0, ProgramMode.Post, SelectedTID);
            }
        }

        private void eDITINVOICEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared._Transactions _Form = new Shared._Transactions("SALE", 50);
            _Form.ShowDialog();
            LoadTransaction(_Form.SelectedTID);
        }

        private void iNVOICESToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared._Transactions _Form = new Shared._Transactions("SALE", 1000);
            _Form.ShowDialog();
            LoadTransaction(_Form.SelectedTID);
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
        /// Unlike the exit button, logout closes the shift without asking for confirmation.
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
            using HR.Staff _List = new HR.Staff();
            _List.ShowDialog();
        }

        private void staffDocumentsExpiryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using HR.StaffDocuments _List = new HR.StaffDocuments();
            _List.ShowDialog();
        }


        #region "TEMP STOCKS"

        /// <summary>
        /// Every handler in this region only shows Common.SoftwareMsg in an information box; none
        /// of them opens a form or changes state.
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


        #endregion

        /// <summary>
        /// Returns true when a web request to a public site can be opened, and false for any
        /// exception, so timeouts, name-lookup failures and proxy errors all count as offline. The
        /// call blocks until the request succeeds or fails.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new System.Net.WebClient())
                using (client.OpenRead("http://www.google.com"))
                    return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The timer stops on its first tick, so this handler runs at most once each time the timer
        /// is started.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            timer1.Enabled = false;
        }

        /// <summary>
        /// Closing the form ends the whole process, without the shift close that logout performs.
        /// </summary>
        private void Retail_FormClosing(object sender, FormClosingEventArgs e)
        {
            Environment.Exit(0);
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared.ProductList _List = new Shared.ProductList();
            _List.ShowDialog();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared._Transactions _Form = new Shared._Transactions("SALE", 1000);
            _Form.ShowDialog();
            LoadTransaction(_Form.SelectedTID);
        }

        private void accountsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared.AccountSelection _Form = new Shared.AccountSelection("CUSTOMER", 0);
            _Form.ShowDialog();
        }

        private void userMasterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Setup.Users _List = new Setup.Users();
            _List.ShowDialog();
        }

        /// <summary>
        /// Exits without closing the shift, unlike the logout entry.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }

        /// <summary>
        /// These three handlers only recolour the mode bar, with MidnightBlue for the clicked mode
        /// and CornflowerBlue for the others; the _1 handlers below switch the mode through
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
        /// The mode numbers passed to ChangeTransactionMode are 2 for table, 1 for counter and 3
        /// for delivery.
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
        /// Puts the screen into delivery mode for a customer. A TID of 0 resets the form for a new
        /// order; for any other TID the current lines are kept. HoldStatus becomes "DELIVERY" and
        /// HoldValue the customer id. The delivery and tables panels are hidden, and the counter
        /// panel is sized as in table mode. The customer caption and SelectedCUSTOMERID change only
        /// when the account lookup returns a row.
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
            List<AccountsQuick> _Customer_lst = AccountsQuick.GetAccount(CustomerID);
            if (_Customer_lst.Count > 0)
            {
                btnCustomer.Text = _Customer_lst[0].AccountName;
                SelectedCUSTOMERID = Common.Common.ConvertToInteger(_Customer_lst[0].AccountID);
            }
        }

        /// <summary>
        /// Lists only rows with Status 'In Factory' whose customer name, driver name or code
        /// contains the trimmed search text, with quotes doubled. An empty box lists all in-factory
        /// rows that have at least one of those three fields, because LIKE '%%' matches any
        /// non-null value.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            ResetDelivery();
            GetDeliveryList(" and (TA.NAME LIKE '%" + txtDeliverySearch.Text.Trim().Replace("'", "''") + "%' OR DV.Name LIKE '%" + txtDeliverySearch.Text.Trim().Replace("'", "''") + "%' OR TT.Code LIKE '%" + txtDeliverySearch.Text.Trim().Replace("'", "''") + "%') and TT.Status='In Factory'");
        }
        /// <summary>
        /// Hides button7, blanks its text and sets its Tag to 0, so nothing from the previous
        /// search stays on it.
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
