/*
 * Saves, re-posts and reloads SALE transactions for a point-of-sale form, and builds the floor and
 * table tiles that select which held sale to open. SaveTransaction and PostTransaction share one
 * flow: they fill a Transaction from the form fields and the dtInvoice grid, then save it through
 * Transaction.InsertUpdateDeleteTransaction. On success they clear the ledger rows for the
 * returned tid and, when a mode account is known, write a debit row for the total and credit rows
 * for tax and inventory. LoadTransaction works the other way: it reads a stored sale back into the
 * form's state fields (SelectedTID, SelectedCUSTOMERID, HoldStatus, HoldValue, SelectedDRIVERID)
 * and rebuilds the grid, and these fields feed the next save. ChangeTransactionMode switches
 * between counter, table and delivery panels, and the table tiles lead to LoadTransaction or
 * OpenTableTransaction through OpenTable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MeltaNor;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;
using MeltaNor.Printing;
using MeltaNor.RestaurantPOS;
using MeltaNor.Shared;


namespace MeltaNor.POSForms
{
    using Common = MeltaNor.Common.Common;

    public partial class SalonMaster : Form
    {
        /// <summary>
        /// Builds a sale from the form and grid and saves, updates or deletes it according to Task.
        /// ModeID 1 and 2 use the user's cash and bank accounts, and 3 uses the customer. Mode 50
        /// first asks for a customer and driver through the Delivery dialog and then goes on as
        /// mode 3. After a successful save it posts the ledger rows, posts any advance voucher,
        /// prints and resets the form. Nothing is saved when a check fails.
        /// </summary>
        public void SaveTransaction(int ModeID, int CustomerID, int Task, int Tid)
        {
            Transaction objTransaction = new Transaction();
            objTransaction.Tid = Tid;
            objTransaction.TASK = Task;
            // These three values stay at zero unless the mode 50 dialog returns a positive
            // advance, and only then is a voucher posted after the save.
            decimal Advance = 0;
            int AdvanceAccountID = 0;
            int AdvancePaymentType = 0;

            //Credit Sale Transaction
            if (ModeID == 50)
            {
                // Changing the local ModeID matters as well as the object's field, because the
                // account branch further down and the later assignment of objTransaction.ModeID
                // both read the local variable.
                ModeID = 3;
                objTransaction.ModeID = 3;

                using Delivery objDelivery = new Delivery(Tid);
                // The dialog is modal, so the Selected* properties are read only after the user
                // closes it.
                objDelivery.ShowDialog();
                if (objDelivery.SelectedCustomer > 0)
                {
                    // This status is the one the delivery list filters on by default in
                    // ChangeTransactionMode mode 3, which is how a mode 50 sale shows up there.
                    objTransaction.Status = "In Complete";
                    objTransaction.AccountID = objDelivery.SelectedCustomer;
                    objTransaction.DeliveryAccountID = objDelivery.SelectedDriver;
                    // Overwriting the parameter means the mode 3 branch below uses the dialog's
                    // customer, not the caller's.
                    CustomerID = objDelivery.SelectedCustomer;

                    if (Common.ConvertToDecimal(objDelivery.SelectedAdvance) > 0)
                    {
                        int AccountID = 0;
                        if (objDelivery.PaymentType == 1)
                        {
                            AccountID = Common.LoggedInUserCashAccount;
                        }
                        else
                        {
                            AccountID = Common.LoggedInUserBankAccount;
                        }
                        // The advance receipt voucher is posted only once the sale is saved.
                        // PaymentType 1 receives into the user's cash account, any other value
                        // into the bank account.
                        Advance = Common.ConvertToDecimal(objDelivery.SelectedAdvance);
                        AdvanceAccountID = AccountID;
                        AdvancePaymentType = objDelivery.PaymentType;
                    }


                }
                else
                {
                    MessageBox.Show("Please Select Customer", "Error!!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // Returns before anything is saved, so cancelling the dialog or choosing no
                    // customer leaves the sale untouched.
                    return;
                }


            }

            if (Task == ProgramMode.Delete)
            {
                // Only Tid and TASK are set on this path, so the delete goes by id alone, and no
                // ledger or print step runs.
                Transaction.InsertUpdateDeleteTransaction(objTransaction);
            }
            else
            {
                //Get Payment Mode Flat File for account assignment
                if (ModeID == 1)
                {
                    objTransaction.AccountID = Common.LoggedInUserCashAccount;
                }
                else if (ModeID == 2)
                {
                    objTransaction.AccountID = Common.LoggedInUserBankAccount;
                }
                else if (ModeID == 3)
                {
                    objTransaction.AccountID = CustomerID;
                }
                else
                {
                    // Any mode other than 1, 2 or 3 is resolved to the customer-type account whose
                    // Code equals the mode number. If no such account exists the lookup yields 0.
                    objTransaction.AccountID = Common.ConvertToInteger(Common.GetValuefromTable("SELECT ID FROM TblAccounts WHERE AType = 'CUSTOMER' AND Code = '" + ModeID.ToString() + "' ", "ID"));
                }


                // The account chosen for the payment mode is kept apart here, before AccountID may
                // be replaced by the screen's customer. The debit ledger row goes to
                // ModeAccountID, and the transaction's AccountID goes to the customer.
                objTransaction.ModeAccountID = objTransaction.AccountID;
                objTransaction.DeliveryAccountID = SelectedDRIVERID;
                // A customer picked on screen takes over AccountID for every mode, including the
                // dialog's customer in mode 50.
                if (SelectedCUSTOMERID > 0)
                {
                    objTransaction.AccountID = SelectedCUSTOMERID;
                }
                objTransaction.TranType = "SALE";
                objTransaction.HoldStatus = HoldStatus;
                objTransaction.HoldValue = Common.ConvertToString(HoldValue);

                objTransaction.Tcomments = "";
                objTransaction.Tcomments2 = "";
                objTransaction.Discount = Common.ConvertToDecimal(txtTotalDiscount.Text);
                objTransaction.Tax = Common.ConvertToDecimal(txtTotalTax.Text);
                objTransaction.TotalAmount = Common.ConvertToDecimal(txtTotalInvoice.Text);
                objTransaction.CDate = Common.ConvertToSQLDateString(dtInvoiceDate.Value);
                objTransaction.Location = Common.LoggedInUserLocation;
                objTransaction.ShiftID = Common.LoggedInUserShiftID;
                // A new invoice number is requested on every call to this method.
                objTransaction.Tcode = Common.GetInvoiceNewNumber(objTransaction.TranType);
                objTransaction.DDate = Common.ConvertToSQLDateString(dtDelvieryDate.Value);
                objTransaction.ModeID = ModeID;

                // Each grid row carries its product data in the col_Data cell, while quantity, KOT
                // flag and staff come from their own visible cells. This means edits made in the
                // grid win over the package values.
                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {


                    Transaction.TransactionDetail objTransactionDetail = new Transaction.TransactionDetail();

                    SMProductEdit.DataPackage PackageData = (SMProductEdit.DataPackage)dtInvoice["col_Data", i].Value;

                    string Adons = "";
                    //Get Adons
                    foreach (SMProductEdit.SelectedAdons objAdons in PackageData.SelectedAdonsList)
                    {
                        // Each add-on becomes a segment of the form ":id|price|qty". For example,
                        // add-ons 5 at 2.5 × 1 and 7 at 1 × 2 give ":5|2.5|1:7|1|2", which
                        // LoadTransaction splits back apart.
                        Adons = Adons + ":" + objAdons.id.ToString() + "|" + objAdons.price.ToString() + "|" + objAdons.qty.ToString();
                    }


                    objTransactionDetail.Discount = Common.ConvertToDecimal(PackageData.Discount);
                    // VAT is worked out from the package's total unit price, which includes
                    // add-ons, and its tax rate. The rate itself is stored alongside in Vatper.
                    objTransactionDetail.Vat = Common.GetVat(Common.ConvertToDecimal(PackageData.TotalUnitPrice), Common.ConvertToDecimal(PackageData.Tax));
                    objTransactionDetail.Vatper = Common.ConvertToDecimal(PackageData.Tax);
                    objTransactionDetail.Unit = Common.ConvertToDecimal(PackageData.UnitPrice);
                    // The grid's quantity, which the plus and minus buttons change.
                    objTransactionDetail.Qty = Common.ConvertToDecimal(dtInvoice["col_qty", i].Value);
                    objTransactionDetail.PID = Common.ConvertToInteger(PackageData.PID);
                    objTransactionDetail.Comments =Common.ConvertToString(PackageData.Comments);
                    objTransactionDetail.KOT = Common.ConvertToInteger(PackageData.KOT);
                    objTransactionDetail.Adons = Common.ConvertToString(Adons);
                    objTransactionDetail.KOT = Common.ConvertToInteger(dtInvoice["col_kot", i].Value);
                    objTransactionDetail.StaffID = Common.ConvertToInteger(dtInvoice["col_staff", i].Value);
                    objTransactionDetail.Size = Common.ConvertToString(PackageData.Size);



                    // Rows whose product id cell is empty or zero are left out of the saved
                    // details.
                    if (Common.ConvertToInteger(dtInvoice[this.col_pid.Index, i].Value) > 0)
                    {
                        objTransaction.transactionDetails.Add(objTransactionDetail);
                    }
                }

                //Transaction Detail Adding to Database//////////////////////////////
                if (Common.ConvertToInteger(objTransaction.AccountID) == 0 && Common.ConvertToInteger(objTransaction.ModeID) == 3)
                {
                    MessageBox.Show("Please Select Customer for Credit", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (Common.ConvertToInteger(objTransaction.ModeID) == 0)
                {
                    MessageBox.Show("Please Payment Term", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    if (Common.ConvertToInteger(objTransaction.ModeAccount) > 0)
                    {
                        MessageBox.Show("Account is Not Linked with this Type of Transaction", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    if (objTransaction.transactionDetails == null || objTransaction.transactionDetails.Count == 0)
                    {
                        MessageBox.Show("Please Enter Sale Items", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        //Main Transaction


                        int ResponseMessage = Transaction.InsertUpdateDeleteTransaction(objTransaction);

                        // InsertUpdateDeleteTransaction returns -100 on failure and otherwise the
                        // tid of the saved sale, which is used for every later step.
                        if (ResponseMessage == -100)
                        {

                            MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        }
                        else
                        {
                            // Removing the tid's ledger rows first lets a re-save rewrite the
                            // entries instead of adding a second set.
                            DBSetup.ExecuteNonQuery("Delete from TblFlatFileGL WHERE  tid = " + ResponseMessage.ToString());

                            if (objTransaction.ModeAccountID > 0)
                            {


                                // These are the three rows for the sale. For a total of 105 with
                                // tax 5, the mode account is debited 105, the tax account credited
                                // 5 and the inventory account credited 100, so debits equal
                                // credits. For a credit sale the mode account is the customer, so
                                // the customer is debited.
                                Accountant.InsertUpdateDeleteAccountant(new Accountant
                                {
                                    Tid = ResponseMessage,
                                    Amount = objTransaction.TotalAmount,
                                    Narration = "SALE",
                                    Sign = "DR",
                                    AccountID = objTransaction.ModeAccountID,
                                    StampDate = Common.ConvertToSQLDateString(objTransaction.CDate),
                                    TType = objTransaction.TranType,

                                });

                                //Entry Vat
                                Accountant.InsertUpdateDeleteAccountant(new Accountant
                                {
                                    Tid = ResponseMessage,
                                    Amount = objTransaction.Tax,
                                    Narration = "TAX EXPENSE",
                                    Sign = "CR",
                                    AccountID = Common.LoggedInUserTaxAccountID,
                                    StampDate = Common.ConvertToSQLDateString(objTransaction.CDate),
                                    TType = objTransaction.TranType,

                                });
                                //Inventory


                                Accountant.InsertUpdateDeleteAccountant(new Accountant
                                {
                                    Tid = ResponseMessage,
                                    Amount = objTransaction.TotalAmount - objTransaction.Tax,
                                    Narration = "INVENTORY",
                                    Sign = "CR",
                                    AccountID = Common.LoggedInUserInventoryAccountID,
                                    StampDate = Common.ConvertToSQLDateString(objTransaction.CDate),
                                    TType = objTransaction.TranType,

                                });
                            }

                            // The voucher is a transaction of its own (tid 0): posted against the
                            // sale's tid it would overwrite the sale.
                            if (Advance > 0)
                            {
                                // The voucher moves the advance from the sale's account to the
                                // cash or bank account chosen in the dialog. It is dated now, not
                                // with the invoice date.
                                Accountant.AddRVorPV(objTransaction.AccountID, AdvanceAccountID, Advance, "RV", Common.ConvertToSQLDateString(DateTime.Now), "Advance Payment", 0, AdvancePaymentType);
                            }


                            // Each pass prints the saved sale once, so three copies come out.
                            int NumberofPrint = 3;

                            for (int i = 0; i < NumberofPrint; i++)
                            {
                                PrintData.PerformPrinting(ResponseMessage);

                            }

                            // The form is cleared only after a successful save. After a failed
                            // check or a -100 response the entries stay on screen for correction.
                            ResetControls();
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Re-posts a stored SALE under the given payment mode, using the customer and items
        /// on screen when the screen shows that sale.
        /// </summary>
        public void PostTransaction(int Task, int Tid, int ModeID)
        {

            //Main Transaction


            List<Transaction> transactions = Transaction.GetTransactions(Tid, "", "", "SALE", "");

            // Indexing the first element throws when no SALE with this Tid exists.
            Transaction objTransaction = transactions[0];

            objTransaction.Tid = Tid;
            objTransaction.TASK = Task;


            if (Task == ProgramMode.Delete)
            {
                Transaction.InsertUpdateDeleteTransaction(objTransaction);
                // After a delete the delivery list is reloaded with the current filter so the
                // removed sale disappears.
                GetDeliveryList(SelectedFilter);
            }
            else
            {
                int SelectedAccount = 0;

                // Only modes 1 and 2 get a ledger account here. For any other mode SelectedAccount
                // stays 0, so the old ledger rows are deleted below and no new ones are written.
                if (ModeID == 1)
                {
                    SelectedAccount = Common.LoggedInUserCashAccount;
                }
                else if (ModeID == 2)
                {
                    SelectedAccount = Common.LoggedInUserBankAccount;
                }



                objTransaction.ModeAccountID = SelectedAccount;
                objTransaction.ShiftID = Common.LoggedInUserShiftID;
                objTransaction.ModeID = ModeID;
                // When the screen shows this sale, its customer, totals and grid lines replace the
                // stored ones, so no line is saved twice. Otherwise the stored sale stays as it is.
                if (SelectedTID == Tid)
                {
                    objTransaction.AccountID = SelectedCUSTOMERID;
                    objTransaction.Discount = Common.ConvertToDecimal(txtTotalDiscount.Text);
                    objTransaction.Tax = Common.ConvertToDecimal(txtTotalTax.Text);
                    objTransaction.TotalAmount = Common.ConvertToDecimal(txtTotalInvoice.Text);
                    objTransaction.transactionDetails.Clear();
                }



                // The grid is read on every call, but its lines are added only when the screen
                // shows this same sale. Otherwise the stored details loaded above are saved
                // unchanged.
                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {


                    Transaction.TransactionDetail objTransactionDetail = new Transaction.TransactionDetail();

                    RSProductEdit.DataPackage PackageData = (RSProductEdit.DataPackage)dtInvoice["col_Data", i].Value;

                    string Adons = "";
                    //Get Adons
                    foreach (RSProductEdit.SelectedAdons objAdons in PackageData.SelectedAdonsList)
                    {
                        Adons = Adons + ":" + objAdons.id.ToString() + "|" + objAdons.price.ToString() + "|" + objAdons.qty.ToString();
                    }


                    objTransactionDetail.Discount = Common.ConvertToDecimal(PackageData.Discount);
                    objTransactionDetail.Vat = Common.GetVat(Common.ConvertToDecimal(PackageData.TotalUnitPrice), Common.ConvertToDecimal(PackageData.Tax));
                    objTransactionDetail.Vatper = Common.ConvertToDecimal(PackageData.Tax);
                    objTransactionDetail.Unit = Common.ConvertToDecimal(PackageData.UnitPrice);
                    // The grid's quantity, which the plus and minus buttons change.
                    objTransactionDetail.Qty = Common.ConvertToDecimal(dtInvoice["col_qty", i].Value);
                    objTransactionDetail.PID = Common.ConvertToInteger(PackageData.PID);
                    objTransactionDetail.Comments = Common.ConvertToString(PackageData.Comments);
                    objTransactionDetail.KOT = Common.ConvertToInteger(dtInvoice["col_kot", i].Value);
                    objTransactionDetail.Adons = Common.ConvertToString(Adons);
                    objTransactionDetail.StaffID = Common.ConvertToInteger(dtInvoice["col_staff", i].Value);
                    objTransactionDetail.Size = Common.ConvertToString(PackageData.Size);

                    // This test matches the one that cleared the stored details, so the grid lines
                    // replace the stored ones and never add to them.
                    if (SelectedTID == Tid && Common.ConvertToInteger(dtInvoice[this.col_pid.Index, i].Value) > 0)
                    {
                        objTransaction.transactionDetails.Add(objTransactionDetail);
                    }

                }

                //Transaction Detail Adding to Database//////////////////////////////
                if (Common.ConvertToInteger(objTransaction.AccountID) == 0 && Common.ConvertToInteger(objTransaction.ModeID) == 3)
                {
                    MessageBox.Show("Please Select Customer for Credit", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else if (Common.ConvertToInteger(objTransaction.ModeID) == 0)
                {
                    MessageBox.Show("Please Payment Term", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    if (Common.ConvertToInteger(objTransaction.ModeAccount) > 0)
                    {
                        MessageBox.Show("Account is Not Linked with this Type of Transaction", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                    if (objTransaction.transactionDetails == null || objTransaction.transactionDetails.Count == 0)
                    {
                        MessageBox.Show("Please Enter Sale Items", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {

                        // The re-post reuses the stored invoice code, date and hold values, and
                        // changes only the fields set above.
                        int ResponseMessage = Transaction.InsertUpdateDeleteTransaction(objTransaction);

                        if (ResponseMessage == -100)
                        {

                            MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                        }
                        else
                        {
                            DBSetup.ExecuteNonQuery("Delete from TblFlatFileGL WHERE  tid = " + ResponseMessage.ToString());

                            if (objTransaction.ModeAccountID > 0)
                            {


                                // The ledger rows are stamped with the sale's stored date, not the
                                // date of the re-post.
                                Accountant.InsertUpdateDeleteAccountant(new Accountant
                                {
                                    Tid = ResponseMessage,
                                    Amount = objTransaction.TotalAmount,
                                    Narration = "SALE",
                                    Sign = "DR",
                                    AccountID = objTransaction.ModeAccountID,
                                    StampDate = Common.ConvertToSQLDateString(objTransaction.CDate),
                                    TType = objTransaction.TranType,

                                });

                                //Entry Vat
                                Accountant.InsertUpdateDeleteAccountant(new Accountant
                                {
                                    Tid = ResponseMessage,
                                    Amount = objTransaction.Tax,
                                    Narration = "TAX EXPENSE",
                                    Sign = "CR",
                                    AccountID = Common.LoggedInUserTaxAccountID,
                                    StampDate = Common.ConvertToSQLDateString(objTransaction.CDate),
                                    TType = objTransaction.TranType,

                                });
                                //Inventory


                                Accountant.InsertUpdateDeleteAccountant(new Accountant
                                {
                                    Tid = ResponseMessage,
                                    Amount = objTransaction.TotalAmount - objTransaction.Tax,
                                    Narration = "INVENTORY",
                                    Sign = "CR",
                                    AccountID = Common.LoggedInUserInventoryAccountID,
                                    StampDate = Common.ConvertToSQLDateString(objTransaction.CDate),
                                    TType = objTransaction.TranType,

                                });
                            }

                        }
                    }
                }
            }

        }



        /// <summary>
        /// Loads the SALE with this id into the form: header state fields, hold labels and panels,
        /// customer button, and one grid row per detail line. The grid is cleared first, so a sale
        /// with no details leaves it empty. The fields set here are the ones SaveTransaction and
        /// PostTransaction read back, so a later save updates this sale.
        /// </summary>
        public void LoadTransaction(int TID)
        {

            List<Transaction> transactions = Transaction.GetTransactions(TID, "", "", "SALE", "");

            dtInvoice.Rows.Clear();

            foreach (Transaction objTransaction in transactions)
            {
                // A sale whose details did not load stops the whole load at this point. The grid
                // has already been cleared, and none of the state fields are set.
                if (objTransaction.transactionDetails == null) { return; }

                // Setting SelectedTID tells PostTransaction that the screen now shows this sale,
                // so the grid lines are used.
                SelectedTID = Common.ConvertToInteger(objTransaction.Tid);
                dtInvoiceDate.Value = DateTime.Parse(objTransaction.CDate);
                dtDelvieryDate.Value = DateTime.Parse(objTransaction.DDate);
                SelectedCUSTOMERID =  Common.ConvertToInteger( objTransaction.AccountID);
                btnCustomer.Text = objTransaction.AccountName;
                SelectedComments = objTransaction.Tcomments;
                HoldStatus = objTransaction.HoldStatus;
                HoldValue = Common.ConvertToInteger(objTransaction.HoldValue);
                SelectedDRIVERID = Common.ConvertToInteger( objTransaction.DeliveryAccountID);

                string OldQuery = "";
                // A table hold keeps the table id in HoldValue. Only the first matching table row
                // is used, and the counter panel takes the table panel's place.
                if(objTransaction.HoldStatus.Equals("TABLE"))
                {
                    OldQuery = "SELECT id,Name,Floor,(Select COUNT(1) FROM TblTransactions where HoldStatus = 'TABLE' and HoldValue = TT.id ) as TotalTran  from TblTables as TT WHERE id = "+Common.ConvertToInteger(objTransaction.HoldValue).ToString();

                    using (DataTable dt = DBSetup.GetData(OldQuery))
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            btnTableTransaction.Text = "Table# " + Common.ConvertToString(row["Name"])+" "+ Common.ConvertToString(row["Floor"]);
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


                if (objTransaction.HoldStatus.Equals("DELIVERY"))
                {
                    // The inner join on the mode list means that a sale whose ModeID has no
                    // matching MODE row returns no rows, so the delivery view is not opened for
                    // it.
                    OldQuery = "SELECT TT.tid,TT.Uid,TT.HoldStatus,TT.HoldValue,TT.Code,TT.TType,TT.Comments,TT.Comments2,TT.Discount,TT.Tax,TT.Total,TT.AccountID,TT.ModeID,TT.CDate,TT.Location,TT.ShiftID, TA.NAME AS ACCOUNTNAME,TF.name AS MODE, TA.Trn, TA.Address, TA.Contact,TT.DeliveryAccountID, DV.Name as DriverName\r\n                            FROM TblTransactions TT \r\n                            LEFT OUTER JOIN TblAccounts DV ON TT.DeliveryAccountID = DV.ID\r\n                            LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID\r\n                            INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE'\r\n                            WHERE TT.tid = " + SelectedTID;

                    using (DataTable dt = DBSetup.GetData(OldQuery))
                    {
                        foreach (DataRow row in dt.Rows)
                        {

                            // OpenDeliveryTransaction receives the sale's stored account and id
                            // for each row the query returns.
                            OpenDeliveryTransaction(Common.ConvertToInteger(row["AccountID"]), SelectedTID);

                            btnTableTransaction.Text = "CUSTOMER# " + Common.ConvertToString(row["ACCOUNTNAME"])+" "+ Common.ConvertToString(row["DriverName"]);
                            btnTableTransaction.Visible = true;

                            imgTable.Visible = false;
                            imgBike.Visible = true;


                        }
                    }
                }

                // Account ids of 12 or below show the generic "CUSTOMER" label instead of a name,
                // which replaces the text set earlier from the same field.
                if (Common.ConvertToInteger(objTransaction.AccountID) > 12)
                {
                    btnCustomer.Text = objTransaction.AccountName;
                }
                else
                {

                    btnCustomer.Text = "CUSTOMER";
                }





                foreach (Transaction.TransactionDetail objTransactiondetails in objTransaction.transactionDetails)
                {
                    dtInvoice.Rows.Add();
                    // The serial number is the 1-based row position at the time the row is added,
                    // so the first detail gets 1.
                    dtInvoice["col_sno", dtInvoice.Rows.Count - 1].Value = dtInvoice.Rows.Count;
                    dtInvoice["col_pid", dtInvoice.Rows.Count - 1].Value = Common.ConvertToString(objTransactiondetails.PID);
                    dtInvoice["col_qty", dtInvoice.Rows.Count - 1].Value = Common.ConvertToString(objTransactiondetails.Qty);
                    dtInvoice["col_vat", dtInvoice.Rows.Count - 1].Value = Common.ConvertToString(objTransactiondetails.Vatper);
                    dtInvoice["col_kot", dtInvoice.Rows.Count - 1].Value = Common.ConvertToInteger(objTransactiondetails.KOT);
                    dtInvoice["col_staff", dtInvoice.Rows.Count - 1].Value = Common.ConvertToInteger(objTransactiondetails.StaffID);
                    dtInvoice["col_discount", dtInvoice.Rows.Count - 1].Value = Common.ConvertToString(objTransactiondetails.Discount);

                    SMProductEdit.DataPackage PackageData = new SMProductEdit.DataPackage();

                    // The grid unit price is the base unit plus price × qty for each add-on. For a
                    // unit of 10 and ":5|2.5|1:7|1|2", splitting on ':' gives an empty first
                    // entry, which is skipped, then 10 + 2.5 + 2 = 14.5.
                    decimal TotalUnitValue = objTransactiondetails.Unit;
                    string[] SelectedAdonsList= objTransactiondetails.Adons.Split(':');

                    if(SelectedAdonsList.Length > 0)
                    {
                        for (int i = 0; i < SelectedAdonsList.Length; i++)
                        {
                            if (!SelectedAdonsList[i].Equals(""))
                            {

                                string[] SelectedAdonsFinal = SelectedAdonsList[i].Split('|');

                                // The add-on name is looked up from TblAdons with one query per
                                // add-on segment.
                                PackageData.SelectedAdonsList.Add(new SMProductEdit.SelectedAdons() { id = Common.ConvertToInteger(SelectedAdonsFinal[0]), price = Common.ConvertToDecimal(SelectedAdonsFinal[1]), qty = Common.ConvertToDecimal(SelectedAdonsFinal[2]), name = Common.GetValuefromTable("SELECT  Name as ID FROM TblAdons WHERE id = " + Common.ConvertToInteger(SelectedAdonsFinal[0]).ToString(), "ID") });

                                TotalUnitValue = TotalUnitValue + (Common.ConvertToDecimal(SelectedAdonsFinal[1]) * Common.ConvertToDecimal(SelectedAdonsFinal[2]));

                            }

                        }


                    }

                    PackageData.TotalUnitPrice = TotalUnitValue;
                    PackageData.PID = objTransactiondetails.PID;
                    PackageData.Qty = objTransactiondetails.Qty;

                    // For quantity 2 and a unit of 14.5 the display name reads "(2x14.5)" followed
                    // by the product name.
                    PackageData.PName = "(" + PackageData.Qty.ToString() + "x" + PackageData.TotalUnitPrice.ToString() + ")" + objTransactiondetails.PName;

                    PackageData.UnitPrice = objTransactiondetails.Unit;
                    PackageData.LoadDefaultInfo = 1;
                    PackageData.Size = objTransactiondetails.Size;
                    // The stored KOT value is carried into the package as IsCompleted and into the
                    // col_kot cell, and rows where it is 0 are shaded below.
                    PackageData.IsCompleted = objTransactiondetails.KOT;
                    PackageData.StaffID = objTransactiondetails.StaffID;
                    // The save and the line editor read the VAT rate, discount and comments from
                    // the package, so a reopened line keeps them.
                    PackageData.Tax = objTransactiondetails.Vatper;
                    PackageData.Discount = objTransactiondetails.Discount;
                    PackageData.Comments = objTransactiondetails.Comments;

                    dtInvoice["col_unit", dtInvoice.Rows.Count - 1].Value = PackageData.TotalUnitPrice;
                    dtInvoice["col_pname", dtInvoice.Rows.Count - 1].Value = PackageData.PName;
                    dtInvoice["col_Data", dtInvoice.Rows.Count - 1].Value = PackageData;


                    if (objTransactiondetails.KOT == 0)
                    {
                        dtInvoice.Rows[dtInvoice.Rows.Count - 1].DefaultCellStyle.BackColor = Color.LightPink;
                    }
                }

                //By default for view purpose
                dtInvoice.Sort(col_sno, ListSortDirection.Descending);

                // The totals fields are recomputed from the rebuilt grid, and SaveTransaction
                // later reads the totals from those fields.
                GridCalculation();



            }
        }


        /// <summary>
        /// Counts every transaction with ModeID 50, across all tables and customers, as the number
        /// of open invoices.
        /// </summary>
        public int GetInvoicesCount()
        {
            return Common.ConvertToInteger(Common.GetValuefromTable("SELECT  count(*) as ID FROM TblTransactions WHERE ModeID = 50","ID"));
        }


        /// <summary>
        /// Adds one button per distinct floor in TblTables, each carrying the floor name in Tag for
        /// SelectTable. baseFloor ends up as the floor of the last row returned, and
        /// ChangeTransactionMode then opens that floor.
        /// </summary>
        public void AddFloors()
        {
            flowFloors.Controls.Clear();

            string Query = "SELECT Floor  from TblTables GROUP BY Floor";
            using (DataTable dt = DBSetup.GetData(Query))
            {
                int Width = 110;
                foreach (DataRow row in dt.Rows)
                {
                    Button PLink = new Button();
                    PLink.Left = 1;
                    PLink.Top = 82;
                    PLink.Width = Width;
                    PLink.Height = 40;
                    PLink.Text = Common.ConvertToString(row["Floor"]);
                    PLink.Font = new Font("Calibri", 10, FontStyle.Bold);
                    PLink.ForeColor = Color.White;
                    PLink.FlatStyle = FlatStyle.Standard;
                    PLink.BackColor = Color.CornflowerBlue;
                    PLink.Tag = Common.ConvertToString(row["Floor"]);
                    PLink.Name = "panelname";
                    baseFloor = Common.ConvertToString(row["Floor"]);
                    PLink.Click += new EventHandler(SelectTable);
                    flowFloors.Controls.Add(PLink);
                }
            }


        }


        /// <summary>
        /// Handles a click on a floor button: it resets every floor button's colours, highlights
        /// the clicked one and loads that floor's tables. The casts assume flowFloors holds only
        /// buttons, which AddFloors ensures.
        /// </summary>
        protected void SelectTable(object sender, EventArgs e)
        {
            Control SelectedSender =
            (Control)sender;


            //Set Everything to Default
            foreach (Control item in flowFloors.Controls)
            {
                Button Items = (Button)item;
                Items.BackColor = Color.Lavender;
                Items.ForeColor = Color.Black;

            }



            Button ActivatedButton = (Button)SelectedSender;
            ActivatedButton.BackColor = Color.DarkBlue;
            ActivatedButton.ForeColor = Color.White;


            string FloorID = SelectedSender.Tag.ToString();

            AddTables(FloorID);
        }


        /// <summary>
        /// Rebuilds the table tiles for one floor, each a panel with a name label and a picture
        /// carrying the table id. The floor name is quoted with single quotes doubled so it can sit
        /// inside the SQL literal.
        /// </summary>
        public void AddTables(string FloorID)
        {
            Common.ClearTiles(flowTables);

            // TotalTran counts mode 50 sales held on the table, and a count above zero turns the
            // tile's label red to show the table is in use.
            string Query = "SELECT id,Name,Floor,(Select COUNT(1) FROM TblTransactions where HoldStatus = 'TABLE' and HoldValue = TT.id and ModeID = 50 ) as TotalTran  from TblTables as TT WHERE Floor = '" + (FloorID ?? "").Replace("'", "''") + "'";
            using (DataTable dt = DBSetup.GetData(Query))
            {
                int Width = 100;
                foreach (DataRow row in dt.Rows)
                {
                    Panel PanelItem = new Panel();
                    PanelItem.Left = 1;
                    PanelItem.Top = 1;
                    PanelItem.Width = Width;
                    PanelItem.Height = 100;

                    Label lblName;
                    if (Common.ConvertToInteger(row["TotalTran"]) > 0)
                    {
                         lblName = new Label();
                        lblName.Left = 1;
                        lblName.Top = 1;
                        lblName.Width = Width;
                        lblName.Height = 20;
                        lblName.Text = "Table# " +Common.ConvertToString(row["Name"]);
                        lblName.Font = new Font("Calibri", 10, FontStyle.Bold);
                        lblName.ForeColor = Color.Black;
                        lblName.FlatStyle = FlatStyle.Standard;
                        lblName.BackColor = Color.Red;
                        lblName.Tag = Common.ConvertToInteger(row["id"]);
                        lblName.Name = "panelname";
                    }
                    else
                    {

                        lblName = new Label();
                        lblName.Left = 1;
                        lblName.Top = 1;
                        lblName.Width = Width;
                        lblName.Height = 20;
                        lblName.Text = "Table# " + Common.ConvertToString(row["Name"]);
                        lblName.Font = new Font("Calibri", 10, FontStyle.Bold);
                        lblName.ForeColor = Color.Black;
                        lblName.FlatStyle = FlatStyle.Standard;
                        lblName.BackColor = Color.LightSteelBlue;
                        lblName.Tag = Common.ConvertToInteger(row["id"]);
                        lblName.Name = "panelname";
                    }




                    PictureBox PItem = new PictureBox();
                    PItem.Left = 1;
                    PItem.Top = 22;
                    PItem.Width = Width;
                    // The image is read from a path relative to the working directory, once for
                    // each tile, and a missing file throws.
                    PItem.Image =Image.FromFile("Images/menu/tables.png");
                    PItem.SizeMode = PictureBoxSizeMode.StretchImage;
                    PItem.Height = 80;

                    PItem.Font = new Font("Calibri", 10, FontStyle.Bold);
                    PItem.BackColor = Color.BlanchedAlmond;
                    PItem.Tag = Common.ConvertToInteger(row["id"]);
                    // Only the picture reacts to clicks. Its Tag holds the table id that OpenTable
                    // reads.
                    PItem.Click += new EventHandler(OpenTable);

                    PanelItem.Controls.Add(lblName);
                    PanelItem.Controls.Add(PItem);
                    flowTables.Controls.Add(PanelItem);
                }
            }


        }

        /// <summary>
        /// Opens a table tile. If a mode 50 sale is held on the table, the TableOptions dialog
        /// chooses between loading it (Action 1) and, after confirmation, loading and deleting it
        /// (Action 2). Otherwise a new table sale is started. The cancel, delete and print buttons
        /// are shown in every case.
        /// </summary>
        protected void OpenTable(object sender, EventArgs e)
        {
            Control SelectedSender =
            (Control)sender;


            //To determine whether this Table Has  active Transaction
            int tid = 0;
            string TableName = "";
            // If several held sales match the table, the loop keeps the tid of the last row
            // returned.
            string TableQuery = "SELECT tid  from TblTransactions WHERE HoldStatus = 'TABLE' and HoldValue = " + Common.ConvertToInteger(SelectedSender.Tag.ToString()).ToString() + " and ModeID = 50 ";
            using (DataTable dt = DBSetup.GetData(TableQuery))
            {
                foreach (DataRow row in dt.Rows)
                {
                    tid = Common.ConvertToInteger(row["tid"]);
                }
            }

            TableName = "";
            TableQuery = "SELECT Name,Floor  from TblTables WHERE id = " + Common.ConvertToInteger(SelectedSender.Tag.ToString()).ToString() + " ";
            using (DataTable dt = DBSetup.GetData(TableQuery))
            {
                foreach (DataRow row in dt.Rows)
                {
                    TableName = "Table# " + Common.ConvertToString(row["Name"]) + " " + Common.ConvertToString(row["Floor"]);
                }
            }


            if (tid > 0)
            {
                using TableOptions objTO = new TableOptions(tid);
                objTO.ShowDialog();


                if (objTO.Action == 1)
                {
                    //Open Transaction
                    LoadTransaction(tid);
                }
                else if (objTO.Action == 2)
                {
                    DialogResult Sysresponse = MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (Sysresponse == DialogResult.Yes)
                    {
                        // Delete acts on the form's current sale, so the sale has to be loaded
                        // into the form first.
                        LoadTransaction(tid);
                        Delete();
                    }
                }
            }
            else
            {
                // The table id and its "Table# name floor" label are passed on to start a new held
                // sale. The label is empty if the table row is not found.
                OpenTableTransaction(Common.ConvertToInteger(SelectedSender.Tag.ToString()), TableName);
            }
            btnCancel.Visible = true;
            btnDelete.Visible = true;
            btnPrint.Visible = true;
        }


        /// <summary>
        /// Switches the form between counter (1), tables (2) and delivery (3) by recolouring the
        /// mode buttons and showing one panel at the bounds of panelTables. Any other value changes
        /// nothing.
        /// </summary>
        public void ChangeTransactionMode(int mode)
        {
            
            
            //regular 1 , table 2
            if (mode == 1)
            {
                btnDelivery.BackColor = Color.CornflowerBlue;
                btnTable.BackColor = Color.CornflowerBlue;
                btnCounter.BackColor = Color.MidnightBlue;
                panelCounter.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);
                panelTables.Visible = false;
                panelDelivery.Visible = false;
                panelCounter.Visible = true;

                // Counter mode clears the hold, so the next save is not tied to a table or
                // delivery.
                HoldStatus = "";
                HoldValue = 0;

                
            }
            else if(mode == 2)
            {
                btnDelivery.BackColor = Color.CornflowerBlue;
                btnCounter.BackColor = Color.CornflowerBlue;
                btnTable.BackColor = Color.MidnightBlue;
                panelTables.SetBounds(0, panelTables.Location.Y, WidthPanel, panelTables.Height);
                panelTables.Visible = true;
                panelCounter.Visible = false;
                panelDelivery.Visible = false;

                // AddFloors sets baseFloor to the last floor it adds, which is why the highlight
                // loop and AddTables below both refer to the last floor.
                AddFloors();
                int count = 0;

                foreach (Control item in flowFloors.Controls)
                {
                    Button Items = (Button)item;
                    // The last floor's button gets the active colours, since its tables are
                    // the ones shown below.
                    if (count == flowFloors.Controls.Count - 1)
                    {

                        Items.BackColor = Color.DarkBlue;
                        Items.ForeColor = Color.White;
                    }
                    else
                    {
                        Items.BackColor = Color.Lavender;
                        Items.ForeColor = Color.Black;
                    }

                    ++count;
                }





                AddTables(baseFloor);
            }
            else if(mode == 3)
            {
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
                // button7 is hidden and its text and tag are cleared each time delivery mode
                // opens.
                button7.Visible = false;
                button7.Text = "";
                button7.Tag = 0;
                // When no filter has been chosen yet, the list shows only sales with status 'In
                // Complete', the status SaveTransaction gives to mode 50 sales.
                if(SelectedFilter == "")
                {
                    SelectedFilter = " and TT.Status = 'In Complete' ";
                }
                GetDeliveryList(SelectedFilter);
            }
        }
    }
}
