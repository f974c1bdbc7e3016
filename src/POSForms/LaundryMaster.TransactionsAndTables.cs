/*
 * Saves, reposts, reloads and deletes laundry sales from the invoice grid, and builds the floor
 * and table pickers and the counter, table and delivery panels that decide how a sale is held.
 * SaveTransaction and PostTransaction both turn the grid rows into Transaction detail lines and
 * save them through Transaction.InsertUpdateDeleteTransaction. They then delete the TblFlatFileGL
 * rows for the returned tid and post a three-line sale journal through Accountant. LoadTransaction
 * works the other way: it fills the grid and the form state (SelectedTID, SelectedCUSTOMERID,
 * SelectedDRIVERID, HoldStatus, HoldValue) that the save paths later read. ChangeTransactionMode
 * switches panels, and in table mode AddFloors, SelectTable, AddTables and OpenTable lead from
 * floor buttons to table tiles to loading or starting that table's sale.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;
using MeltaNor.Printing;
using MeltaNor.Shared;
using MetroFramework.Controls;
using MeltaNor.RestaurantPOS;

namespace MeltaNor.POSForms
{
    public partial class LaundryMaster : Form
    {

        /// <summary>
        /// Builds a SALE from the grid and saves it, or deletes transaction Tid when Task is
        /// ProgramMode.Delete. After a successful save it posts the journal and any delivery
        /// advance, prints three copies and resets the form. Every validation failure returns early
        /// with a message box, so nothing is posted or printed in that case.
        /// </summary>
        public void SaveTransaction(int ModeID, int CustomerID, int Task, int Tid)
        {
            Transaction MainTran = new Transaction();
            // Tid and TASK tell InsertUpdateDeleteTransaction which row to act on and whether to
            // insert, update or delete it.
            MainTran.Tid = Tid;
            MainTran.TASK = Task;

            Transaction.TransactionDetail TRD;
            // The Delivery dialog's advance voucher, posted only once the sale itself is saved.
            Action PostAdvance = null;

            // ModeID 50 opens the Delivery dialog and turns the sale into a credit sale (ModeID 3)
            // for the customer picked there. This happens before the Delete check, so the dialog
            // also appears when Task is Delete.
            if (ModeID == 50)
            {
                ModeID = 3;
                MainTran.ModeID = 3;
                using Delivery OBJDelivery = new Delivery(Tid);

                // The dialog is modal, so its selections are final once ShowDialog returns.
                OBJDelivery.ShowDialog();

                if (OBJDelivery.SelectedCustomer > 0)
                {
                    // Delivery sales start as "In Factory", which is the default filter
                    // ChangeTransactionMode gives the delivery list.
                    MainTran.Status = "In Factory";

                    MainTran.AccountID = OBJDelivery.SelectedCustomer;
                    MainTran.DeliveryAccountID = OBJDelivery.SelectedDriver;
                    // CustomerID is overwritten here so that the ModeID 3 branch below uses the
                    // dialog's customer as the sale account.
                    CustomerID = OBJDelivery.SelectedCustomer;

                    // An advance is posted only when it is above zero, so an empty or zero advance
                    // adds no receipt.
                    if (Common.Common.ConvertToDecimal(OBJDelivery.SelectedAdvance) > 0)
                    {
                        int ModeAccount = 0;

                        // PaymentType 1 sends the advance to the user's cash account; any other
                        // payment type uses the bank account.
                        if (OBJDelivery.PaymentType == 1)
                        {
                            ModeAccount = Common.Common.LoggedInUserCashAccount;
                        }
                        else
                        {
                            ModeAccount = Common.Common.LoggedInUserBankAccount;
                        }

                        // The advance is a receipt of its own (tid 0 inserts it) from the delivery
                        // customer, posted after the sale below has been saved.
                        PostAdvance = () => Accountant.AddRVorPV(CustomerID, ModeAccount, Common.Common.ConvertToDecimal(OBJDelivery.SelectedAdvance), "RV", Common.Common.ConvertToSQLDateString(DateTime.Now),
                            "Advance Payment", 0,OBJDelivery.PaymentType);
                    }
                }
                else
                {
                    // Closing the dialog without a customer cancels the whole save, including a
                    // delete.
                    MessageBox.Show("Please Select Customer", "Error!!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }


            // A delete sends only Tid and TASK. It needs no grid rows and posts no journal,
            // advance or print.
            if (Task == ProgramMode.Delete)
            {
                Transaction.InsertUpdateDeleteTransaction(MainTran);
            }
            else
            {
                // ModeIDs 1, 2 and 3 pick cash, bank or the credit customer. Any other ModeID is
                // looked up as a CUSTOMER account whose Code is the ModeID text, and a miss gives
                // 0.
                if (ModeID == 1)
                {
                    MainTran.AccountID = Common.Common.LoggedInUserCashAccount;
                }
                else if (ModeID == 2)
                {
                    MainTran.AccountID = Common.Common.LoggedInUserBankAccount;
                }
                else if (ModeID == 3)
                {
                    MainTran.AccountID = CustomerID;
                }
                else
                {
                    MainTran.AccountID = Common.Common.ConvertToInteger(Common.Common.GetValuefromTable("SELECT ID FROM TblAccounts WHERE AType = 'CUSTOMER' AND Code = '" + ModeID.ToString() + "' ", "ID"));
                }

                // The mode account is captured before SelectedCUSTOMERID can replace AccountID, so
                // the journal debit still goes to cash, bank or the credit account. Example: a
                // cash sale with customer 40 selected stores AccountID 40 but debits the cash
                // account.
                MainTran.ModeAccountID = MainTran.AccountID;

                // This replaces any driver the Delivery dialog set above with SelectedDRIVERID,
                // which LoadTransaction fills from the stored sale.
                MainTran.DeliveryAccountID = SelectedDRIVERID;
                if (SelectedCUSTOMERID > 0)
                {
                    MainTran.AccountID = SelectedCUSTOMERID;
                }

                MainTran.TranType = "SALE";

                // HoldStatus and HoldValue record whether the sale belongs to a table or a
                // delivery. ChangeTransactionMode(1) clears them for counter sales.
                MainTran.HoldStatus = HoldStatus;
                MainTran.HoldValue = Common.Common.ConvertToString(HoldValue);

                MainTran.Tcomments = "";
                MainTran.Tcomments2 = "";
                // Header totals come from the total text boxes, not from adding up the detail
                // lines built below.
                MainTran.Discount = Common.Common.ConvertToDecimal(txtTotalDiscount.Text);
                MainTran.Tax = Common.Common.ConvertToDecimal(txtTotalTax.Text);
                MainTran.TotalAmount = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                MainTran.CDate = Common.Common.ConvertToSQLDateString(dtInvoiceDate.Value);
                MainTran.DDate = Common.Common.ConvertToSQLDateString(dtDelvieryDate.Value);
                MainTran.Location = Common.Common.LoggedInUserLocation;
                MainTran.ShiftID = Common.Common.LoggedInUserShiftID;
                // A new invoice number is drawn on every save of this path.
                MainTran.Tcode = Common.Common.GetInvoiceNewNumber(MainTran.TranType);
                MainTran.ModeID = ModeID;

                // Each grid row holds a RSProductEdit.DataPackage in col_Data, and the detail line
                // is built from it. Quantity and KOT are taken from the grid cells instead.
                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {
                    TRD = new Transaction.TransactionDetail();
                    RSProductEdit.DataPackage BO = ((RSProductEdit.DataPackage)dtInvoice[col_Data.Index, i].Value);
                    string Adons = "";

                    foreach (RSProductEdit.SelectedAdons OBJAdons in BO.SelectedAdonsList)
                    {
                        // Add-ons are packed as ":id|price|qty" per add-on. For example, add-on 7
                        // at 2.5 twice, then add-on 9 at 1 once, gives ":7|2.5|2:9|1|1", which
                        // LoadTransaction splits back apart.
                        Adons = Adons + ":" + OBJAdons.id.ToString() + "|" + OBJAdons.price.ToString() + "|" + OBJAdons.qty.ToString();
                    }
                    TRD.Discount = Common.Common.ConvertToDecimal(BO.Discount);
                    // VAT is derived by Common.GetVat from the add-on-inclusive unit price and the
                    // row's rate, while Unit keeps the base price without add-ons.
                    TRD.Vat = Common.Common.GetVat(Common.Common.ConvertToDecimal(BO.TotalUnitPrice), Common.Common.ConvertToDecimal(BO.Tax));
                    TRD.Vatper = Common.Common.ConvertToDecimal(BO.Tax);
                    TRD.Unit = Common.Common.ConvertToDecimal(BO.UnitPrice);
                    // The grid's quantity, which the plus and minus buttons change.
                    TRD.Qty = Common.Common.ConvertToDecimal(dtInvoice["col_qty", i].Value);
                    TRD.PID = Common.Common.ConvertToInteger(BO.PID);
                    TRD.Comments = Common.Common.ConvertToString(BO.Comments);
                    TRD.KOT = Common.Common.ConvertToInteger(BO.KOT);
                    TRD.Adons = Common.Common.ConvertToString(Adons);
                    // The grid's col_kot value overwrites the KOT read from the package two lines
                    // above, so the grid value is the one saved.
                    TRD.KOT = Common.Common.ConvertToInteger(dtInvoice["col_kot", i].Value);
                    TRD.Size = Common.Common.ConvertToString(BO.Size);

                    // Rows with no product id (col_pid 0 or empty) are left out of the sale.
                    if (Common.Common.ConvertToInteger(dtInvoice[col_pid.Index, i].Value) > 0)
                    {
                        MainTran.transactionDetails.Add(TRD);
                    }
                }

                // A credit sale (ModeID 3) needs an account. ModeID 0 means no payment term was
                // chosen.
                if (Common.Common.ConvertToInteger(MainTran.AccountID) == 0 && Common.Common.ConvertToInteger(MainTran.ModeID) == 3)
                {
                    MessageBox.Show("Please Select Customer for Credit", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if (Common.Common.ConvertToInteger(MainTran.ModeID) == 0)
                {
                    MessageBox.Show("Please Payment Term", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;

                }

                // This only warns and does not return. The sale is still saved, but the journal
                // block below is skipped because ModeAccountID is 0.
                if (Common.Common.ConvertToInteger(MainTran.ModeAccountID) == 0)
                {
                    MessageBox.Show("Account is Not Linked with this Type of Transaction", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Checked after the loop, so a grid whose rows all lack a product id counts as
                // empty.
                if (MainTran.transactionDetails == null || MainTran.transactionDetails.Count == 0)
                {
                    MessageBox.Show("Please Enter Sale Items", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // RES is the saved transaction's tid, and -100 is the only failure value checked.
                int RES = Transaction.InsertUpdateDeleteTransaction(MainTran);

                if (RES == -100)
                {
                    MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Removes existing GL rows for this tid before the journal entries below are
                // written for it.
                DBSetup.ExecuteNonQuery("Delete from TblFlatFileGL WHERE  tid = " + RES.ToString());

                // Posts a balanced journal. The mode account is debited with the total, and tax
                // and net inventory are credited. Example: total 105 and tax 5 give DR 105, CR 5
                // tax and CR 100 inventory.
                if (MainTran.ModeAccountID > 0)
                {
                        Accountant.InsertUpdateDeleteAccountant(new Accountant { Tid = RES, Amount = MainTran.TotalAmount, Narration = "SALE", Sign = "DR", AccountID = MainTran.ModeAccountID, StampDate = Common.Common.ConvertToSQLDateString(MainTran.CDate), TType = MainTran.TranType });
                        Accountant.InsertUpdateDeleteAccountant(new Accountant { Tid = RES, Amount = MainTran.Tax, Narration = "TAX EXPENSE", Sign = "CR", AccountID = Common.Common.LoggedInUserTaxAccountID, StampDate = Common.Common.ConvertToSQLDateString(MainTran.CDate), TType = MainTran.TranType });
                        Accountant.InsertUpdateDeleteAccountant(new Accountant { Tid = RES, Amount = MainTran.TotalAmount - MainTran.Tax, Narration = "INVENTORY", Sign = "CR", AccountID = Common.Common.LoggedInUserInventoryAccountID, StampDate = Common.Common.ConvertToSQLDateString(MainTran.CDate), TType = MainTran.TranType });
                }
                // Runs only after the sale saved and its journal was posted, so a rejected or
                // failed save never records the advance.
                PostAdvance?.Invoke();
                
                // The same invoice is printed three times.
                for (int i = 0; i < 3; i++)
                {
                    PrintData.PerformPrinting(RES);
                }
                ResetControls();
            }
        }

        /// <summary>
        /// Re-saves the stored SALE Tid with a new payment mode and reposts its journal, or deletes
        /// it and refreshes the delivery list. It does not print or reset the form. Tid must match
        /// a stored sale: with an empty list, trans[0] throws.
        /// </summary>
        public void PostTransaction(int Task, int Tid, int ModeID)
        {
            List<Transaction> trans = Transaction.GetTransactions(Tid, "", "", "SALE","");
            Transaction MainTran = trans[0];
            MainTran.Tid = Tid;
            MainTran.TASK = Task;



            if (Task == ProgramMode.Delete)
            {
                Transaction.InsertUpdateDeleteTransaction(MainTran);
                // After a delete the delivery list is reloaded with the current filter, so the
                // removed sale disappears from it.
                GetDeliveryList(SelectedFilter);
            }
            else
            {
                // ModeIDs 1, 2 and 3 resolve to cash, bank and the customer selected on screen.
                // Any other ModeID is looked up as a CUSTOMER account whose Code equals the ModeID
                // text, as in SaveTransaction; with no account, no ledger entries are posted below.
                int ModeAccount = 0;

                if (ModeID == 1)
                {
                    ModeAccount = Common.Common.LoggedInUserCashAccount;
                }
                else if (ModeID == 2)
                {
                    ModeAccount = Common.Common.LoggedInUserBankAccount;
                }
                else if (ModeID == 3)
                {
                    ModeAccount = SelectedCUSTOMERID;
                }
                else
                {
                    // The account code is passed as a parameter, and ExecuteScalar returns null
                    // when no row matches, which ConvertToInteger is relied on to turn into 0.
                    using (SQLiteCommand command = new SQLiteCommand("SELECT ID FROM TblAccounts WHERE AType = 'CUSTOMER' AND Code = @code", DBSetup.m_dbConnection))
                    {
                        command.Parameters.AddWithValue("@code", ModeID.ToString());
                        ModeAccount = Common.Common.ConvertToInteger(command.ExecuteScalar());
                    }
                }

                // Unlike SaveTransaction, ModeAccountID comes straight from the mode, and
                // AccountID keeps its stored value unless the sale is on screen.
                MainTran.ModeAccountID = ModeAccount;

                // Shift and mode are set from the current session, while the total, tax and dates
                // stay as stored and feed the journal below.
                MainTran.ShiftID = Common.Common.LoggedInUserShiftID;
                MainTran.ModeID = ModeID;

                // When the screen shows this sale, the customer selected there (even 0) and the
                // grid rows replace the stored account and lines, so each item is saved once.
                // Otherwise the stored sale stays as it is.
                if (SelectedTID == Tid)
                {
                    MainTran.AccountID = SelectedCUSTOMERID;
                    MainTran.transactionDetails = new List<Transaction.TransactionDetail>();
                }
                Transaction.TransactionDetail TRD;
                // The grid rows are converted even when another sale is on screen, but the check
                // below adds them only when SelectedTID equals Tid.
                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {
                    TRD = new Transaction.TransactionDetail();
                    RSProductEdit.DataPackage BO = ((RSProductEdit.DataPackage)dtInvoice[col_Data.Index, i].Value);
                    string Adons = "";

                    foreach (RSProductEdit.SelectedAdons OBJAdons in BO.SelectedAdonsList)
                    {
                        Adons = Adons + ":" + OBJAdons.id.ToString() + "|" + OBJAdons.price.ToString() + "|" + OBJAdons.qty.ToString();
                    }
                    TRD.Discount = Common.Common.ConvertToDecimal(BO.Discount);
                    TRD.Vat = Common.Common.GetVat(Common.Common.ConvertToDecimal(BO.TotalUnitPrice), Common.Common.ConvertToDecimal(BO.Tax));
                    TRD.Vatper = Common.Common.ConvertToDecimal(BO.Tax);
                    TRD.Unit = Common.Common.ConvertToDecimal(BO.UnitPrice);
                    // The grid's quantity, which the plus and minus buttons change.
                    TRD.Qty = Common.Common.ConvertToDecimal(dtInvoice["col_qty", i].Value);
                    TRD.PID = Common.Common.ConvertToInteger(BO.PID);
                    TRD.Comments = Common.Common.ConvertToString(BO.Comments);
                    TRD.KOT = Common.Common.ConvertToInteger(dtInvoice["col_kot", i].Value);
                    TRD.Adons = Common.Common.ConvertToString(Adons);
                    TRD.Size = Common.Common.ConvertToString(BO.Size);

                    // Only rows with a product id are kept, as in SaveTransaction.
                    if (SelectedTID == Tid && Common.Common.ConvertToInteger(dtInvoice[col_pid.Index, i].Value) > 0)
                    {
                        MainTran.transactionDetails.Add(TRD);
                    }
                }

                // The same checks as SaveTransaction. When the screen does not show this sale,
                // they apply to the stored account and stored lines.
                if (Common.Common.ConvertToInteger(MainTran.AccountID) == 0 && Common.Common.ConvertToInteger(MainTran.ModeID) == 3)
                {
                    MessageBox.Show("Please Select Customer for Credit", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if (Common.Common.ConvertToInteger(MainTran.ModeID) == 0)
                {
                    MessageBox.Show("Please Payment Term", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;

                }

                // This warns without returning, so the sale is saved but no journal is posted.
                if (Common.Common.ConvertToInteger(MainTran.ModeAccountID) == 0)
                {
                    MessageBox.Show("Account is Not Linked with this Type of Transaction", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                if (MainTran.transactionDetails == null || MainTran.transactionDetails.Count == 0)
                {
                    MessageBox.Show("Please Enter Sale Items", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                int RES = Transaction.InsertUpdateDeleteTransaction(MainTran);

                if (RES == -100)
                {
                    MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Removes the old GL rows for this tid so the three entries below take their
                // place.
                DBSetup.ExecuteNonQuery("Delete from TblFlatFileGL WHERE  tid = " + RES.ToString());

                // The entries use the stored TotalAmount, Tax and CDate, since this path does not
                // read the total text boxes.
                if (MainTran.ModeAccountID > 0)
                {
                    Accountant.InsertUpdateDeleteAccountant(new Accountant { Tid = RES, Amount = MainTran.TotalAmount, Narration = "SALE", Sign = "DR", AccountID = MainTran.ModeAccountID, StampDate = Common.Common.ConvertToSQLDateString(MainTran.CDate), TType = MainTran.TranType });
                    Accountant.InsertUpdateDeleteAccountant(new Accountant { Tid = RES, Amount = MainTran.Tax, Narration = "TAX EXPENSE", Sign = "CR", AccountID = Common.Common.LoggedInUserTaxAccountID, StampDate = Common.Common.ConvertToSQLDateString(MainTran.CDate), TType = MainTran.TranType });
                    Accountant.InsertUpdateDeleteAccountant(new Accountant { Tid = RES, Amount = MainTran.TotalAmount - MainTran.Tax, Narration = "INVENTORY", Sign = "CR", AccountID = Common.Common.LoggedInUserInventoryAccountID, StampDate = Common.Common.ConvertToSQLDateString(MainTran.CDate), TType = MainTran.TranType });
                }
            }
        }

        /// <summary>
        /// Loads stored SALE TID into the grid and restores the customer, driver, dates, comments
        /// and hold state on the form, then recalculates the totals. The grid is cleared first, so
        /// if no detail list comes back the grid is left empty and the method returns.
        /// </summary>
        public void LoadTransaction(int TID)
        {
            List<Transaction> trans = Transaction.GetTransactions(TID, "", "", "SALE","");
            dtInvoice.Rows.Clear();

            foreach (Transaction TR in trans)
            {
                if (TR.transactionDetails == null)
                {
                    return;
                }

                // SelectedTID is what PostTransaction compares with its Tid to decide whether the
                // grid replaces the stored lines.
                SelectedTID = Common.Common.ConvertToInteger(TR.Tid);
                dtInvoiceDate.Value = DateTime.Parse(TR.CDate);
                dtDelvieryDate.Value = DateTime.Parse(TR.DDate);
                SelectedCUSTOMERID = Common.Common.ConvertToInteger(TR.AccountID);
                btnCustomer.Text = TR.AccountName;
                SelectedComments = TR.Tcomments;

                HoldStatus = TR.HoldStatus;
                HoldValue = Common.Common.ConvertToInteger(TR.HoldValue);
                SelectedDRIVERID = Common.Common.ConvertToInteger(TR.DeliveryAccountID);

                string SQLText = "";

                // A table sale shows its table name on btnTableTransaction and swaps the tables
                // panel for the counter panel. break stops after the first matching table row.
                if (TR.HoldStatus.Equals("TABLE"))
                {
                    SQLText = @"SELECT id,Name,Floor,(Select COUNT(1) FROM TblTransactions where HoldStatus = 'TABLE' and HoldValue = TT.id ) as TotalTran  from TblTables as TT WHERE id = " + Common.Common.ConvertToInteger(TR.HoldValue).ToString();

                    using (DataTable Dtable = DBSetup.GetData(SQLText))
                    {
                        foreach (DataRow DR in Dtable.Rows)
                        {
                            btnTableTransaction.Text = "Table# " + Common.Common.ConvertToString(DR["Name"]) + " " + Common.Common.ConvertToString(DR["Floor"]);
                            btnTableTransaction.Visible = true;
                            imgTable.Visible = true;
                            imgBike.Visible = false;

                            panelCounter.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);
                            panelTables.Visible = false;
                            panelCounter.Visible = true;
                            break;
                        }
                    }

                }

                // For a delivery sale, the header is read again with the customer and driver names
                // joined in. OpenDeliveryTransaction is then called with the stored account and
                // this tid before the button shows both names.
                if (TR.HoldStatus.Equals("DELIVERY"))
                {
                    string SQLText2 = "SELECT TT.tid,TT.Uid,TT.HoldStatus,TT.HoldValue,TT.Code,TT.TType,TT.Comments,TT.Comments2,TT.Discount,TT.Tax,TT.Total,TT.AccountID,TT.ModeID,TT.CDate,TT.Location,TT.ShiftID, TA.NAME AS ACCOUNTNAME,TF.name AS MODE, TA.Trn, TA.Address, TA.Contact,TT.DeliveryAccountID, DV.Name as DriverName\r\n                            FROM TblTransactions TT \r\n                            LEFT OUTER JOIN TblAccounts DV ON TT.DeliveryAccountID = DV.ID\r\n                            LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                            INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE'\r\n                            WHERE TT.tid = " + SelectedTID.ToString();

                    using (DataTable Dtable = DBSetup.GetData(SQLText2))
                    {
                        foreach (DataRow DR in Dtable.Rows)
                        {
                            OpenDeliveryTransaction(Common.Common.ConvertToInteger(DR["AccountID"]), SelectedTID);

                            btnTableTransaction.Text = "CUSTOMER# " + Common.Common.ConvertToString(DR["ACCOUNTNAME"]) + " " + Common.Common.ConvertToString(DR["DriverName"]);
                            btnTableTransaction.Visible = true;
                            imgTable.Visible = false;
                            imgBike.Visible = true;
                        }
                    }
                }

                // Accounts with an ID of 12 or below show the generic "CUSTOMER" label instead of
                // the account name.
                if (Common.Common.ConvertToInteger(TR.AccountID) > 12)
                {
                    btnCustomer.Text = TR.AccountName;
                }
                else
                {
                    btnCustomer.Text = "CUSTOMER";
                }


                foreach (Transaction.TransactionDetail trd in TR.transactionDetails)
                {
                    dtInvoice.Rows.Add();
                    // col_sno equals the row count after adding, so the lines are numbered 1, 2, 3
                    // in stored order.
                    dtInvoice["col_sno", dtInvoice.Rows.Count - 1].Value = dtInvoice.Rows.Count;
                    dtInvoice["col_pid", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToString(trd.PID);
                    dtInvoice["col_qty", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToString(trd.Qty);
                    dtInvoice["col_vat", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToString(trd.Vatper);
                    dtInvoice["col_kot", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToInteger(trd.KOT);
                    dtInvoice["col_discount", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToString(trd.Discount);

                    RSProductEdit.DataPackage data = new RSProductEdit.DataPackage();

                    decimal totalUnitPrice = trd.Unit;
                    // Rebuilds the add-on list from the ":id|price|qty" text, skipping the empty
                    // entry before the first colon. Each add-on name is read from TblAdons by id.
                    string[] AdonEntries = trd.Adons.Split(':');
                    if (AdonEntries.Length != 0)
                    {
                        for (int iAdons = 0; iAdons < AdonEntries.Length; iAdons++)
                        {
                            if (!AdonEntries[iAdons].Equals(""))
                            {
                                string[] AdonFields = AdonEntries[iAdons].Split('|');
                                data.SelectedAdonsList.Add(new RSProductEdit.SelectedAdons { id = Common.Common.ConvertToInteger(AdonFields[0]), price = Common.Common.ConvertToDecimal(AdonFields[1]), qty = Common.Common.ConvertToDecimal(AdonFields[2]), name = Common.Common.GetValuefromTable("SELECT  Name as ID FROM TblAdons WHERE id = " + Common.Common.ConvertToInteger(AdonFields[0]).ToString(), "ID") });
                                // The display unit price is the base price plus each add-on's
                                // price times its quantity. Example: base 10 with add-on 2.5 × 2
                                // gives 15.
                                totalUnitPrice = totalUnitPrice + ( Common.Common.ConvertToDecimal(AdonFields[1]) * Common.Common.ConvertToDecimal(AdonFields[2]));
                            }
                        }
                    }

                    data.TotalUnitPrice = totalUnitPrice;
                    data.PID = trd.PID;
                    data.Qty = trd.Qty;
                    // The line name shows quantity and add-on-inclusive unit price, for example
                    // "(2x15)Shirt".
                    data.PName = "(" + data.Qty.ToString() + "x" +  data.TotalUnitPrice.ToString() + ")" + trd.PName;
                    data.UnitPrice = trd.Unit;
                    // A DataPackage flagged with LoadDefaultInfo 1 marks a line rebuilt from a
                    // stored sale.
                    data.LoadDefaultInfo = 1;
                    data.Size = trd.Size;
                    // The save and the line editor read the VAT rate, discount and comments from
                    // the package, so a reopened line keeps them.
                    data.Tax = trd.Vatper;
                    data.Discount = trd.Discount;
                    data.Comments = trd.Comments;
                    
                    dtInvoice["col_unit", dtInvoice.Rows.Count - 1].Value = data.TotalUnitPrice;
                    dtInvoice["col_pname", dtInvoice.Rows.Count - 1].Value = data.PName;
                    dtInvoice["col_Data", dtInvoice.Rows.Count - 1].Value = data;
                }

                // Sorting by col_sno in descending order puts the last stored line at the top of
                // the grid.
                dtInvoice.Sort(col_sno, ListSortDirection.Descending);

                // Every row is reset to white, then the top row is highlighted light blue.
                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {
                    dtInvoice.Rows[i].DefaultCellStyle.BackColor = Color.White;
                }

                if (dtInvoice.Rows.Count > 0)
                {
                    dtInvoice.Rows[0].DefaultCellStyle.BackColor = Color.LightBlue;
                }

                // Totals are recomputed from the rebuilt rows, not copied from the stored header.
                GridCalculation();
            }

        }

        /// <summary>
        /// Counts every transaction stored with ModeID 50, whatever its type or hold status.
        /// </summary>
        public int GetInvoicesCount()
        {
            return Common.Common.ConvertToInteger(Common.Common.GetValuefromTable("SELECT  count(*) as ID FROM TblTransactions WHERE ModeID = 50","ID"));
        }

        /// <summary>
        /// Rebuilds the floor bar with one button per distinct Floor value in TblTables. Each
        /// button's Tag carries the floor name for SelectTable.
        /// </summary>
        public void AddFloors()
        {
            Common.Common.ClearTiles(flowFloors);

            string SQLText = @"SELECT Floor  from TblTables GROUP BY Floor";

            using (DataTable Dtable = DBSetup.GetData(SQLText))
            {
                int ButtonWidth = 110;

                foreach (DataRow DR in Dtable.Rows)
                {
                    Button btn = new Button
                    {
                        Left = 1,
                        Top = 82,
                        Width = ButtonWidth,
                        Height = 40,
                        Text = Common.Common.ConvertToString(DR["Floor"]),
                        Font = new Font("Calibri", 10F, System.Drawing.FontStyle.Bold),
                        ForeColor = Color.White,
                        FlatStyle = FlatStyle.Standard,
                        BackColor = Color.CornflowerBlue,
                        Tag = Common.Common.ConvertToString(DR["Floor"]),
                        Name = "panelname"

                    };

                    // After the loop, baseFloor holds the last floor returned, which
                    // ChangeTransactionMode then uses to show the tables.
                    baseFloor = Common.Common.ConvertToString(DR["Floor"]);
                    btn.Click += new EventHandler(SelectTable);
                    flowFloors.Controls.Add(btn);
                }
            }
        }

        /// <summary>
        /// Clicking a floor button greys all floor buttons, highlights the clicked one and lists
        /// that floor's tables. Every control in flowFloors is cast to Button.
        /// </summary>
        protected void SelectTable(object sender, EventArgs e)
        {
            Control clicked = (Control)sender;

            foreach (Control b in flowFloors.Controls)
            {
                Button btn = (Button)b;
                btn.BackColor = Color.Lavender;
                btn.ForeColor = Color.Black;
            }
            Button btnClicked = (Button)clicked;
            btnClicked.BackColor = Color.DarkBlue;
            btnClicked.ForeColor = Color.White;

            // The floor name comes from the button's Tag, which AddFloors set.
            string FloorID = clicked.Tag.ToString();

            AddTables(FloorID);
        }

        /// <summary>
        /// Fills flowTables with one tile per table on the given floor. A null floor is treated as
        /// empty, and single quotes are doubled before being put into the SQL text.
        /// </summary>
        public void AddTables(string FloorID)
        {
            Common.Common.ClearTiles(flowTables);

            // TotalTran counts table-held transactions with ModeID 50 for each table, which
            // decides the tile colour below.
            string SQLText = @"SELECT id,Name,Floor,(Select COUNT(1) FROM TblTransactions where HoldStatus = 'TABLE' and HoldValue = TT.id and ModeID = 50 ) as TotalTran  from TblTables as TT WHERE Floor = '" + (FloorID ?? "").Replace("'", "''") + @"'";

            using (DataTable Dtable = DBSetup.GetData(SQLText))
            {
                int ButtonWidth = 100;

                foreach (DataRow DR in Dtable.Rows)
                {

                    Panel panelMain = new Panel
                    {
                        Left = 1,
                        Top = 1,
                        Width = ButtonWidth,
                        Height = 100
                    };
                    Label labelName;

                    // Tables with at least one such transaction get a red label, and free tables
                    // get a light steel blue one.
                    if (Common.Common.ConvertToInteger(DR["TotalTran"]) > 0)
                    {
                        labelName = new Label
                        {
                            Left = 1,
                            Top = 1,
                            Width = ButtonWidth,
                            Height = 20,
                            Text = "Table# " + Common.Common.ConvertToString(DR["Name"]),
                            Font = new Font("Calibri", 10F, System.Drawing.FontStyle.Bold),
                            ForeColor = Color.Black,
                            FlatStyle = FlatStyle.Standard,
                            BackColor = Color.Red,
                            Tag = Common.Common.ConvertToInteger(DR["id"]),
                            Name = "panelname"

                        };
                    }
                    else
                    {
                        labelName = new Label
                        {
                            Left = 1,
                            Top = 1,
                            Width = ButtonWidth,
                            Height = 20,
                            Text = "Table# " + Common.Common.ConvertToString(DR["Name"]),
                            Font = new Font("Calibri", 10F, System.Drawing.FontStyle.Bold),
                            ForeColor = Color.Black,
                            FlatStyle = FlatStyle.Standard,
                            BackColor = Color.LightSteelBlue,
                            Tag = Common.Common.ConvertToInteger(DR["id"]),
                            Name = "panelname"

                        };
                    }


                    // The table image is read from the relative path for every tile. The picture's
                    // Tag holds the table id that OpenTable reads.
                    PictureBox tablePicture = new PictureBox
                    {
                        Left = 1,
                        Top = 22,
                        Width = ButtonWidth,
                        Height = 80,
                        Image = Image.FromFile("Images/menu/tables.png"),
                        SizeMode = PictureBoxSizeMode.StretchImage,
                        Font = new Font("Calibri", 10F, System.Drawing.FontStyle.Bold),
                        BackColor = Color.BlanchedAlmond,
                        Tag = Common.Common.ConvertToInteger(DR["id"])
                    };


                    // Only the picture is clickable, not the label.
                    tablePicture.Click += new EventHandler(OpenTable);

                    panelMain.Controls.Add(labelName);
                    panelMain.Controls.Add(tablePicture);
                    flowTables.Controls.Add(panelMain);
                }
            }
        }

        /// <summary>
        /// Opens the clicked table. If a table-held transaction with ModeID 50 exists, the user
        /// chooses to load it or delete it. Otherwise a new table sale is started for the table.
        /// </summary>
        protected void OpenTable(object sender, EventArgs e)
        {
            Control clicked = (Control)sender;
            int TIDFOUND = 0;
            string TableName = "";


            // If several transactions match, the loop keeps the tid of the last row returned.
            string SQLText = @"SELECT tid  from TblTransactions WHERE HoldStatus = 'TABLE' and HoldValue = " + Common.Common.ConvertToInteger(clicked.Tag.ToString()).ToString() + " and ModeID = 50 ";

            using (DataTable Dtable = DBSetup.GetData(SQLText))
            {
                foreach (DataRow DR in Dtable.Rows)
                {
                    TIDFOUND = Common.Common.ConvertToInteger(DR["tid"]);

                }
            }


            SQLText = @"SELECT Name,Floor  from TblTables WHERE id = " + Common.Common.ConvertToInteger(clicked.Tag.ToString()).ToString() + @" ";

            using (DataTable Dtable = DBSetup.GetData(SQLText))
            {
                foreach (DataRow DR in Dtable.Rows)
                {
                    TableName = "Table# " + Common.Common.ConvertToString(DR["Name"]) + " " + Common.Common.ConvertToString(DR["Floor"]);
                }
            }

            // TableOptions Action 1 loads the sale, and Action 2 asks for confirmation, then loads
            // it and calls Delete(). Any other Action does nothing.
            if (TIDFOUND > 0)
            {
                using TableOptions options = new TableOptions(TIDFOUND);
                options.ShowDialog();

                if (options.Action == 1)
                {
                    LoadTransaction(TIDFOUND);
                }
                else if (options.Action == 2)
                {
                    DialogResult RESULT = MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (RESULT == System.Windows.Forms.DialogResult.Yes)
                    {
                        // Loading first means SelectedTID and the grid show this table's sale
                        // before Delete() runs.
                        LoadTransaction(TIDFOUND);
                        Delete();
                    }
                }
            }
            else
            {
                OpenTableTransaction(Common.Common.ConvertToInteger(clicked.Tag.ToString()),TableName);
            }
            // These buttons are shown after every click, including when the options dialog was
            // closed without an action.
            btnCancel.Visible = true;
            btnDelete.Visible = true;
            btnPrint.Visible = true;
        }

        /// <summary>
        /// Switches between counter (1), table (2) and delivery (3) modes by showing one panel,
        /// sized to panelTables' position and height, and marking its mode button. Any other value
        /// changes nothing.
        /// </summary>
        public void ChangeTransactionMode(int mode)
        {
            if (mode == 1)
            {
                //MAIN COUNTER MODE

                btnDelivery.BackColor = Color.CornflowerBlue;
                btnTable.BackColor = Color.CornflowerBlue;
                btnCounter.BackColor = Color.MidnightBlue;

                panelCounter.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);
                panelTables.Visible = false;
                panelDelivery.Visible = false;
                panelCounter.Visible = true;

                // Clearing the hold values makes the next counter save store no table or delivery
                // hold.
                HoldStatus = "";
                HoldValue = 0;


            }
            else if (mode == 2)
            {
                //MAIN TABLE MODE

                btnDelivery.BackColor = Color.CornflowerBlue;
                btnCounter.BackColor = Color.CornflowerBlue;
                btnTable.BackColor = Color.MidnightBlue;

                panelTables.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);
                panelTables.Visible = true;
                panelCounter.Visible = false;
                panelDelivery.Visible = false;

                // AddFloors rebuilds the floor buttons and sets baseFloor. The second button
                // (index 1) is then highlighted, and with only one floor none is.
                AddFloors();
                int i = 0;
                foreach (Control b in flowFloors.Controls)
                {
                    Button btn = (Button)b;

                    if (i == 1)
                    {
                        btn.BackColor = Color.DarkBlue;
                        btn.ForeColor = Color.White;
                    }
                    else
                    {
                        btn.BackColor = Color.Lavender;
                        btn.ForeColor = Color.Black;
                    }
                    i++;
                }

                // The tables listed are those of baseFloor, the last floor AddFloors added.
                AddTables(baseFloor);
            }
            else if (mode == 3)
            {
                //MAIN DELIVERY MODE

                panelTables.Visible = false;
                panelCounter.Visible = false;

                btnDelivery.Visible = true;

                panelTables.Visible = false;
                panelCounter.Visible = false;
                panelDelivery.Visible = true;

                btnTable.BackColor = Color.CornflowerBlue;
                btnCounter.BackColor = Color.CornflowerBlue;
                btnDelivery.BackColor = Color.MidnightBlue;

                panelDelivery.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);

                // button7 is hidden and cleared each time delivery mode opens.
                button7.Visible = false;
                button7.Text = "";
                button7.Tag = 0;

                // With no filter chosen yet, the delivery list shows sales whose Status is 'In
                // Factory', the status SaveTransaction gives delivery sales.
                if (SelectedFilter == "")
                {
                    SelectedFilter = " and TT.Status = 'In Factory' ";
                }
                GetDeliveryList(SelectedFilter);

            }

        }
    }
}
