using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MetroFramework.Forms;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;
using MeltaNor.Printing;
using MeltaNor.RestaurantPOS;
using MeltaNor.Shared;
namespace MeltaNor.POSForms
{
    public partial class Restaurant : Form
    {
        #region Transaction Code
        /// <summary>
        /// Saves the grid as a SALE and posts its ledger lines. Validation runs only after any
        /// delivery or comments dialog has been shown and the detail list has been built, so those
        /// dialogs appear even when the save is then refused. On success it prints the invoice by
        /// its new id and resets the form.
        /// </summary>
        public void SaveTransaction(int ModeID, int CustomerID, int Task,int Tid)
        {
            Transaction transactions = new Transaction();
            transactions.Tid = Tid;
            transactions.TASK = Task;
            // A delete sends only Tid and TASK; no grid data, validation or ledger work is done on
            // this path.
            if (Task == ProgramMode.Delete)
            {
                //Delete
                Transaction.InsertUpdateDeleteTransaction(transactions);
            }
            else
            {
                //Modes
                if (ModeID == 1)
                {
                    // Mode 1 bills the cashier's cash account, 2 the bank account and 3 the
                    // CustomerID argument. Any other mode looks up a CUSTOMER account whose Code
                    // is the mode number, so mode 7 queries Code = '7'.
                    transactions.AccountID = Common.Common.LoggedInUserCashAccount;
                }
                else if (ModeID == 2)
                {
                    transactions.AccountID = Common.Common.LoggedInUserBankAccount;
                }
                else if (ModeID == 3)
                {
                    transactions.AccountID = CustomerID;
                }
                else
                {
                    transactions.AccountID = Common.Common.ConvertToInteger(Common.Common.GetValuefromTable("SELECT ID FROM TblAccounts WHERE AType = 'CUSTOMER' AND Code = '" + ModeID.ToString() + "' ", "ID"));
                }

                // The payment account is captured here, before AccountID may be replaced by the
                // selected customer below. The ledger debit therefore goes to the payment account
                // while the invoice is billed to the customer.
                transactions.ModeAccountID = transactions.AccountID;
                transactions.DeliveryAccountID = SelectedDRIVERID;

                // A customer chosen on the screen takes priority over the mode's account as the
                // billed account. ModeAccountID keeps the payment account.
                if (SelectedCUSTOMERID > 0)
                {
                    transactions.AccountID = SelectedCUSTOMERID;
                }


                transactions.TranType = "SALE";
                transactions.HoldStatus = HoldStatus;
                transactions.HoldValue = Common.Common.ConvertToString(HoldValue);
                transactions.Tcomments = "";
                transactions.Tcomments2 = "";
                transactions.Discount = Common.Common.ConvertToDecimal(txtTotalDiscount.Text);
                transactions.Tax = Common.Common.ConvertToDecimal(txtTotalTax.Text);
                transactions.TotalAmount = Common.Common.ConvertToDecimal(txtTotalInvoice.Text);
                transactions.ModeID = ModeID;
                transactions.CDate = Common.Common.ConvertToSQLDateString(dtInvoiceDate.Value);
                transactions.Location = Common.Common.LoggedInUserLocation;
                transactions.ShiftID = Common.Common.LoggedInUserShiftID;
                // A fresh invoice number is fetched on every save, using the SALE transaction
                // type.
                transactions.Tcode = Common.Common.GetInvoiceNewNumber(transactions.TranType);
                transactions.DDate = Common.Common.ConvertToSQLDateString(DateTime.Now);

                //SAVE DELIVERY DATA
                if (ModeID == 50)
                {
                    // For mode 50, table orders need no dialog, because HoldStatus and HoldValue
                    // already name the table. Delivery orders open the delivery form, which is
                    // seeded from the stored transaction when Tid is set and from the screen's
                    // customer and driver otherwise. Any other order opens the comments dialog.
                    // The delivery form's customer and driver are used only when it returns a
                    // customer id above 0.
                    if (HoldStatus == "TABLE")
                    {

                    }
                    else if (HoldStatus == "DELIVERY")
                    {
                        //POSDelivery
                        if (Tid > 0)
                        {
                            using MeltaNor.RestaurantPOS.Delivery frmdel = new MeltaNor.RestaurantPOS.Delivery(Tid);
                            frmdel.ShowDialog();
                            if (frmdel.SelectedCustomer > 0)
                            {
                                transactions.AccountID = frmdel.SelectedCustomer;
                                transactions.DeliveryAccountID = frmdel.SelectedDriver;
                            }
                        }
                        else
                        {
                            using MeltaNor.RestaurantPOS.Delivery frmdel = new MeltaNor.RestaurantPOS.Delivery(SelectedCUSTOMERID, SelectedDRIVERID);
                            frmdel.ShowDialog();
                            if (frmdel.SelectedCustomer > 0)
                            {
                                transactions.AccountID = frmdel.SelectedCustomer;
                                transactions.DeliveryAccountID = frmdel.SelectedDriver;
                            }
                        }
                    }
                    else
                    {
                        //STANDARD ORDERS
                        using CheckoutComments frm = new CheckoutComments(this.SelectedComments);
                        frm.ShowDialog();
                        transactions.Tcomments = frm.Comments;
                    }
                }

                //Transaction Details
                Transaction.TransactionDetail transactionDetail;
                // Builds one detail per grid row from the DataPackage kept in the row's col_Data
                // cell.
                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {


                    transactionDetail = new Transaction.TransactionDetail();
                    RSProductEdit.DataPackage payLoad = (RSProductEdit.DataPackage)dtInvoice["col_Data", i].Value;
                    string Addons = "";
                    foreach (var adons in payLoad.SelectedAdonsList)
                    {
                        // Each add-on is appended as ":id|price|qty". Two add-ons, id 7 at 2.5 x1
                        // and id 9 at 1 x2, give ":7|2.5|1:9|1|2". LoadTransaction splits this
                        // same format back into add-ons.
                        Addons = Addons + ":" + adons.id + "|" + adons.price + "|" + adons.qty;
                    }

                    transactionDetail.Discount = Common.Common.ConvertToDecimal(payLoad.Discount);
                    // VAT is derived from TotalUnitPrice, the unit price plus add-ons, together
                    // with the line's tax rate.
                    transactionDetail.Vat = Common.Common.GetVat(Common.Common.ConvertToDecimal(payLoad.TotalUnitPrice), Common.Common.ConvertToDecimal(payLoad.Tax));
                    transactionDetail.Vatper = Common.Common.ConvertToDecimal(payLoad.Tax);
                    transactionDetail.Unit = Common.Common.ConvertToDecimal(payLoad.UnitPrice);
                    // The grid's quantity, which the plus and minus buttons change.
                    transactionDetail.Qty = Common.Common.ConvertToDecimal(dtInvoice["col_qty", i].Value);
                    transactionDetail.PID = Common.Common.ConvertToInteger(payLoad.PID);
                    transactionDetail.Comments = Common.Common.ConvertToString(payLoad.Comments);
                    transactionDetail.KOT = Common.Common.ConvertToInteger(payLoad.KOT);
                    transactionDetail.Adons = Common.Common.ConvertToString(Addons);
                    // The stored KOT comes from the grid's col_kot cell. It is assigned after the
                    // package value, so it is the one kept.
                    transactionDetail.KOT = Common.Common.ConvertToInteger(dtInvoice["col_kot", i].Value);
                    transactionDetail.Size = Common.Common.ConvertToString(payLoad.Size);

                    // Rows whose product id is 0 or empty are built but not added, so they never
                    // reach the saved details.
                    if (Common.Common.ConvertToInteger(dtInvoice[this.col_pid.Index, i].Value) > 0)
                    {
                        transactions.transactionDetails.Add(transactionDetail);
                    }


                }


                // A credit sale (mode 3) needs a billed account, and a mode of 0 is refused. Each
                // of these checks returns before anything is written.
                if (Common.Common.ConvertToInteger(transactions.AccountID) == 0 && Common.Common.ConvertToInteger(transactions.ModeID) == 3)
                {
                    MessageBox.Show("Please Select Customer for Credit", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (Common.Common.ConvertToInteger(transactions.ModeID) == 0)
                {
                    MessageBox.Show("Please Payment Term", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (Common.Common.ConvertToInteger(transactions.ModeAccount) > 0)
                {
                    MessageBox.Show("Account is Not Linked with this Type of Transaction", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }

                // An invoice with no kept rows stops here, for example a grid holding only rows
                // with product id 0.
                if (transactions.transactionDetails == null || transactions.transactionDetails.Count == 0)
                {
                    MessageBox.Show("Please Enter Sale Items", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //Action
                int NewID = Transaction.InsertUpdateDeleteTransaction(transactions);
                // -100 is the failure value returned by InsertUpdateDeleteTransaction. The ledger,
                // printing and reset are skipped and the form keeps its data.
                if (NewID == -100)
                {
                    MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Existing ledger rows for this transaction id are removed before the entries
                // below are written. A re-saved transaction therefore gets a fresh set of entries
                // instead of a second copy.
                DBSetup.ExecuteNonQuery("Delete from TblFlatFileGL WHERE  tid = " + NewID);


                //Inventory Transaction
                if (transactions.ModeAccountID > 0)
                {
                    //Accoutant
                    //1.Debit
                    Accountant oAccountant = new Accountant();
                    // Entries are written only when the payment account is known. They balance:
                    // the total is debited to the payment account, and it is credited as tax plus
                    // inventory. With a total of 115 and tax of 15, this gives DR 115, CR 15 to
                    // tax and CR 100 to inventory.
                    oAccountant.Tid = NewID;
                    oAccountant.Amount = transactions.TotalAmount;
                    oAccountant.Narration = "SALE";
                    oAccountant.Sign = "DR";
                    oAccountant.AccountID = transactions.ModeAccountID;
                    oAccountant.StampDate = Common.Common.ConvertToSQLDateString(transactions.CDate);
                    oAccountant.TType = transactions.TranType;
                    Accountant.InsertUpdateDeleteAccountant(oAccountant);

                    //2.CR
                    oAccountant = new Accountant();
                    oAccountant.Tid = NewID;
                    oAccountant.Amount = transactions.Tax;
                    oAccountant.Narration = "TAX EXPENSE";
                    oAccountant.Sign = "CR";
                    oAccountant.AccountID = Common.Common.LoggedInUserTaxAccountID;
                    oAccountant.StampDate = Common.Common.ConvertToSQLDateString(transactions.CDate);
                    oAccountant.TType = transactions.TranType;
                    Accountant.InsertUpdateDeleteAccountant(oAccountant);

                    //3.


                    oAccountant = new Accountant();
                    oAccountant.Tid = NewID;
                    // The inventory credit is the total net of tax, which makes the two credits
                    // sum to the debit.
                    oAccountant.Amount = transactions.TotalAmount - transactions.Tax;
                    oAccountant.Narration = "INVENTORY";
                    oAccountant.Sign = "CR";
                    oAccountant.AccountID = Common.Common.LoggedInUserInventoryAccountID;
                    oAccountant.StampDate = Common.Common.ConvertToSQLDateString(transactions.CDate);
                    oAccountant.TType = transactions.TranType;
                    Accountant.InsertUpdateDeleteAccountant(oAccountant);



                }



                // Printing and reset run only on the success path, after the ledger is written.
                PrintData.PerformPrinting(NewID);
                ResetControls();

            }

        }

        /// <summary>
        /// Re-saves an existing SALE under a payment mode and writes its ledger entries. Unlike
        /// SaveTransaction, it keeps the stored header fields (total, tax, date, type) and does not
        /// print or reset the form. A delete also refreshes the delivery list with the current
        /// filter.
        /// </summary>
        public void PostTransaction(int Task, int Tid, int ModeID)
        {
            // The first record returned is used, so the Tid must exist as a SALE. An empty list
            // would throw on the index.
            List<Transaction> objList = Transaction.GetTransactions(Tid, "", "", "SALE", "");
            Transaction transactions = objList[0];
            transactions.Tid = Tid;
            transactions.TASK = Task;

            if (Task == ProgramMode.Delete)
            {
                //Delete
                Transaction.InsertUpdateDeleteTransaction(transactions);
                GetDeliveryList(SelectedFilter);
            }
            else
            {
                //Modes
                int ModeAccountID = 0;
                // Only modes 1 (cash) and 2 (bank) map to a payment account. Any other mode leaves
                // ModeAccountID at 0, and no ledger entries are written below.
                if (ModeID == 1)
                {
                    ModeAccountID = Common.Common.LoggedInUserCashAccount;
                }
                else if (ModeID == 2)
                {
                    ModeAccountID = Common.Common.LoggedInUserBankAccount;
                }

                transactions.ModeAccountID = ModeAccountID;

                // When the screen shows this transaction, the billed account becomes the customer
                // selected there, which may be 0. Otherwise the stored account stays.
                if (SelectedTID == Tid)
                {
                    transactions.AccountID = SelectedCUSTOMERID;
                }

                // The shift is restamped with the current user's shift, and the mode is replaced
                // by the one passed in.
                transactions.ShiftID = Common.Common.LoggedInUserShiftID;
                transactions.ModeID = ModeID;


                //Transaction Details
                Transaction.TransactionDetail transactionDetail;
                // When the grid shows this transaction, its rows replace the stored details, using
                // the same add-on packing and product-id filter as SaveTransaction. Otherwise the
                // stored details are saved as they are.
                if (SelectedTID == Tid)
                {
                    transactions.transactionDetails.Clear();
                }
                for (int i = 0; i < dtInvoice.Rows.Count; i++)
                {
                    transactionDetail = new Transaction.TransactionDetail();
                    RSProductEdit.DataPackage payLoad = (RSProductEdit.DataPackage)dtInvoice["col_Data", i].Value;
                    string Addons = "";
                    foreach (var adons in payLoad.SelectedAdonsList)
                    {
                        Addons = Addons + ":" + adons.id + "|" + adons.price + "|" + adons.qty;
                    }

                    transactionDetail.Discount = Common.Common.ConvertToDecimal(payLoad.Discount);
                    transactionDetail.Vat = Common.Common.GetVat(Common.Common.ConvertToDecimal(payLoad.TotalUnitPrice), Common.Common.ConvertToDecimal(payLoad.Tax));
                    transactionDetail.Vatper = Common.Common.ConvertToDecimal(payLoad.Tax);
                    transactionDetail.Unit = Common.Common.ConvertToDecimal(payLoad.UnitPrice);
                    // The grid's quantity, which the plus and minus buttons change.
                    transactionDetail.Qty = Common.Common.ConvertToDecimal(dtInvoice["col_qty", i].Value);
                    transactionDetail.PID = Common.Common.ConvertToInteger(payLoad.PID);
                    transactionDetail.Comments = Common.Common.ConvertToString(payLoad.Comments);
                    transactionDetail.KOT = Common.Common.ConvertToInteger(dtInvoice["col_kot", i].Value);
                    transactionDetail.Adons = Common.Common.ConvertToString(Addons);
                    transactionDetail.Size = Common.Common.ConvertToString(payLoad.Size);


                    if (SelectedTID == Tid && Common.Common.ConvertToInteger(dtInvoice[this.col_pid.Index, i].Value) > 0)
                    {
                        transactions.transactionDetails.Add(transactionDetail);
                    }


                }


                // These are the same checks as SaveTransaction. A failure returns with nothing
                // written.
                if (Common.Common.ConvertToInteger(transactions.AccountID) == 0 && Common.Common.ConvertToInteger(transactions.ModeID) == 3)
                {
                    MessageBox.Show("Please Select Customer for Credit", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (Common.Common.ConvertToInteger(transactions.ModeID) == 0)
                {
                    MessageBox.Show("Please Payment Term", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (Common.Common.ConvertToInteger(transactions.ModeAccount) > 0)
                {
                    MessageBox.Show("Account is Not Linked with this Type of Transaction", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                }

                if (transactions.transactionDetails == null || transactions.transactionDetails.Count == 0)
                {
                    MessageBox.Show("Please Enter Sale Items", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                //Action
                int NewID = Transaction.InsertUpdateDeleteTransaction(transactions);
                if (NewID == -100)
                {
                    MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Old ledger rows for the id are cleared before the three entries are rewritten,
                // as in SaveTransaction.
                DBSetup.ExecuteNonQuery("Delete from TblFlatFileGL WHERE  tid = " + NewID);

                //Inventory Transaction
                if (transactions.ModeAccountID > 0)
                {
                    //Accoutant
                    //1.Debit
                    Accountant oAccountant = new Accountant();
                    oAccountant.Tid = NewID;
                    // Amounts and date come from the stored record. Replacing the details from the
                    // grid above does not change TotalAmount or Tax here.
                    oAccountant.Amount = transactions.TotalAmount;
                    oAccountant.Narration = "SALE";
                    oAccountant.Sign = "DR";
                    oAccountant.AccountID = transactions.ModeAccountID;
                    oAccountant.StampDate = Common.Common.ConvertToSQLDateString(transactions.CDate);
                    oAccountant.TType = transactions.TranType;
                    Accountant.InsertUpdateDeleteAccountant(oAccountant);

                    //2.CR
                    oAccountant = new Accountant();
                    oAccountant.Tid = NewID;
                    oAccountant.Amount = transactions.Tax;
                    oAccountant.Narration = "TAX EXPENSE";
                    oAccountant.Sign = "CR";
                    oAccountant.AccountID = Common.Common.LoggedInUserTaxAccountID;
                    oAccountant.StampDate = Common.Common.ConvertToSQLDateString(transactions.CDate);
                    oAccountant.TType = transactions.TranType;
                    Accountant.InsertUpdateDeleteAccountant(oAccountant);

                    //3 ---
                    oAccountant = new Accountant();
                    oAccountant.Tid = NewID;
                    oAccountant.Amount = transactions.TotalAmount - transactions.Tax;
                    oAccountant.Narration = "INVENTORY";
                    oAccountant.Sign = "CR";
                    oAccountant.AccountID = Common.Common.LoggedInUserInventoryAccountID;
                    oAccountant.StampDate = Common.Common.ConvertToSQLDateString(transactions.CDate);
                    oAccountant.TType = transactions.TranType;
                    Accountant.InsertUpdateDeleteAccountant(oAccountant);



                }


            }

        }

        /// <summary>
        /// Fills the grid and the form's shared state from a stored SALE, so that a later save or
        /// post edits that transaction. It also restores the table or delivery banner, rebuilds
        /// each row's DataPackage and recomputes totals.
        /// </summary>
        public void LoadTransaction(int TID)
        {
            List<Transaction> objList = Transaction.GetTransactions(TID, "", "", "SALE", "");
            // The grid is emptied first. If the transaction has no details, the method returns
            // with the grid left empty.
            dtInvoice.Rows.Clear();
            foreach (Transaction transactions in objList)
            {
                if (transactions.transactionDetails == null)
                    return;

                // These fields are the state that SaveTransaction and PostTransaction read back,
                // such as SelectedTID, the customer, the driver, the comments and the hold.
                SelectedTID = Common.Common.ConvertToInteger(transactions.Tid);
                dtInvoiceDate.Value = DateTime.Parse(transactions.CDate);



                SelectedCUSTOMERID = Common.Common.ConvertToInteger(transactions.AccountID);
                btnCustomer.Text = transactions.AccountName;

                SelectedComments = transactions.Tcomments;
                HoldStatus = transactions.HoldStatus;
                HoldValue = Common.Common.ConvertToInteger(transactions.HoldValue);
                SelectedDRIVERID = Common.Common.ConvertToInteger(transactions.DeliveryAccountID);

                string sql = "";
                // For a held table, the banner shows the first matching table's name and floor,
                // and the counter panel replaces the tables panel.
                if (transactions.HoldStatus.Equals("TABLE"))
                {
                    sql = "SELECT id,Name,Floor,(Select COUNT(1) FROM TblTransactions where HoldStatus = 'TABLE' and HoldValue = TT.id ) as TotalTran  from TblTables as TT WHERE id = " + Common.Common.ConvertToInteger(transactions.HoldValue).ToString();

                    using (DataTable dt = DBSetup.GetData(sql))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {

                            btnTableTransaction.Text = "Table# " + Common.Common.ConvertToString(dr["Name"]) + " " + Common.Common.ConvertToString(dr["Floor"]);
                            btnTableTransaction.Visible = true;
                            imgTable.Visible = true;
                            imgBike.Visible = false;

                            panelCounter.SetBounds(0, panelTables.Location.Y, (this.Width - PanelWidth), panelTables.Height);
                            panelTables.Visible = false;
                            panelCounter.Visible = true;

                            break;

                        }
                    }
                }

                // For a delivery, the transaction is joined to its customer, driver and mode to
                // fill the banner. The customer and transaction id are also passed to
                // OpenDeliveryTransaction.
                if (transactions.HoldStatus.Equals("DELIVERY"))
                {
                    sql = @"SELECT TT.tid,TT.Uid,TT.HoldStatus,TT.HoldValue,TT.Code,TT.TType,TT.Comments,TT.Comments2,TT.Discount,TT.Tax,TT.Total,TT.AccountID,TT.ModeID,TT.CDate,TT.Location,TT.ShiftID, TA.NAME AS ACCOUNTNAME,TF.name AS MODE, TA.Trn, TA.Address, TA.Contact,TT.DeliveryAccountID, DV.Name as DriverName
                            FROM TblTransactions TT 
                            LEFT OUTER JOIN TblAccounts DV ON TT.DeliveryAccountID = DV.ID
                            LEFT OUTER JOIN TblAccounts TA ON TT.AccountID = TA.ID
                            INNER JOIN TblFlatFile TF ON TF.name2 = TT.ModeID and TF.entityname='class' and TF.type='MODE'
                            WHERE TT.tid = " + SelectedTID;

                    using (DataTable dt = DBSetup.GetData(sql))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {

                            OpenDeliveryTransaction(Common.Common.ConvertToInteger(dr["AccountID"]), SelectedTID);
                            btnTableTransaction.Text = "CUSTOMER# " + Common.Common.ConvertToString(dr["ACCOUNTNAME"]) + " " + Common.Common.ConvertToString(dr["DriverName"]);
                            btnTableTransaction.Visible = true;
                            imgTable.Visible = false;
                            imgBike.Visible = true;

                        }
                    }
                }
                // Account ids of 12 or below show the generic "CUSTOMER" label instead of the
                // account name.
                if (Common.Common.ConvertToInteger(transactions.AccountID) > 12)
                {
                    btnCustomer.Text = transactions.AccountName;
                }
                else
                {
                    btnCustomer.Text = "CUSTOMER";
                }

                // Rows are added in stored order. col_sno takes the running row count, so the
                // first detail is 1, the next 2, and so on.
                foreach (Transaction.TransactionDetail transactionDetail in transactions.transactionDetails)
                {
                    dtInvoice.Rows.Add();

                    dtInvoice["col_sno", dtInvoice.Rows.Count - 1].Value = dtInvoice.Rows.Count;
                    dtInvoice["col_pid", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToString(transactionDetail.PID);

                    dtInvoice["col_qty", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToString(transactionDetail.Qty);
                    dtInvoice["col_vat", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToString(transactionDetail.Vatper);
                    dtInvoice["col_kot", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToInteger(transactionDetail.KOT);
                    dtInvoice["col_discount", dtInvoice.Rows.Count - 1].Value = Common.Common.ConvertToString(transactionDetail.Discount);

                    RSProductEdit.DataPackage payLoad = new RSProductEdit.DataPackage();
                    decimal TUnitPrice = transactionDetail.Unit;

                    // Splits the ":id|price|qty" string written by the save. The leading ':'
                    // produces an empty first element, which is skipped. Each add-on's name is
                    // looked up by its id.
                    string[] adons = transactionDetail.Adons.Split(':');
                    if (adons.Length > 0)
                    {
                        for (int n = 0; n < adons.Length; n++)
                        {

                            if (!adons[n].Equals(""))
                            {
                                string[] adonsvalues = adons[n].Split('|');
                                payLoad.SelectedAdonsList.Add(new RSProductEdit.SelectedAdons
                                {
                                    id = Common.Common.ConvertToInteger(adonsvalues[0]),
                                    price = Common.Common.ConvertToDecimal(adonsvalues[1]),
                                    qty = Common.Common.ConvertToDecimal(adonsvalues[2]),
                                    name = Common.Common.GetValuefromTable("SELECT  Name as ID FROM TblAdons WHERE id = " + Common.Common.ConvertToInteger(adonsvalues[0]).ToString(), "ID")


                                });

                                // The shown unit price includes add-ons. A unit of 10 with add-ons
                                // 2.5x1 and 1x2 gives 10 + 2.5 + 2 = 14.5.
                                TUnitPrice = TUnitPrice +
                                    (Common.Common.ConvertToDecimal(adonsvalues[1]) *
                                    Common.Common.ConvertToDecimal(adonsvalues[2]));
                            }
                        }
                    }

                    payLoad.TotalUnitPrice = TUnitPrice;
                    payLoad.PID = transactionDetail.PID;
                    payLoad.Qty = transactionDetail.Qty;
                    // The line label prefixes quantity and full unit price, so quantity 2 at 14.5
                    // reads "(2x14.5)" followed by the product name.
                    payLoad.PName = "(" + payLoad.Qty.ToString() + "x" + payLoad.TotalUnitPrice.ToString() + ")" + transactionDetail.PName;
                    payLoad.UnitPrice = transactionDetail.Unit;
                    payLoad.LoadDefaultInfo = 1;
                    payLoad.Size = transactionDetail.Size;
                    // The save and the line editor read the VAT rate, discount and comments from
                    // the package, so a reopened line keeps them.
                    payLoad.Tax = transactionDetail.Vatper;
                    payLoad.Discount = transactionDetail.Discount;
                    payLoad.Comments = transactionDetail.Comments;
                    dtInvoice["col_unit", dtInvoice.Rows.Count - 1].Value = payLoad.TotalUnitPrice;
                    dtInvoice["col_pname", dtInvoice.Rows.Count - 1].Value = payLoad.PName;
                    dtInvoice["col_Data", dtInvoice.Rows.Count - 1].Value = payLoad;

                }
                // A descending sort on col_sno puts the last-added row on top. Row 0 is then
                // highlighted after every row is reset to white.
                dtInvoice.Sort(this.col_sno, System.ComponentModel.ListSortDirection.Descending);
                for (int n = 0; n < dtInvoice.Rows.Count; n++)
                {
                    dtInvoice.Rows[n].DefaultCellStyle.BackColor = Color.White;
                }
                dtInvoice.Rows[0].DefaultCellStyle.BackColor = Color.LightBlue;
                // Totals are recomputed from the rebuilt rows instead of being read from the
                // stored header.
                GridCalculation();
            }
        }

        /// <summary>
        /// Counts every transaction with mode 50, the same mode the table screens use to find held
        /// orders.
        /// </summary>
        public int GetInvoicesCount()
        {
            return Common.Common.ConvertToInteger(Common.Common.GetValuefromTable("SELECT  count(*) as ID FROM TblTransactions WHERE ModeID = 50", "ID"));
        }

        #endregion

        #region Tables

        /// <summary>
        /// Builds one button per distinct floor name. Clicking a button shows that floor's tables
        /// through SelectTable.
        /// </summary>
        public void AddFloors()
        {
            flowFloors.Controls.Clear();

            string sql = "SELECT Floor  from TblTables GROUP BY Floor";
            using (DataTable dt = DBSetup.GetData(sql))
            {
                int width = 110;
                foreach (DataRow dr in dt.Rows)
                {
                    Button btnProduct = new Button()
                    {
                        Left = 1,
                        Top = 82,
                        Width = width,
                        Height = 40,
                        Text = Common.Common.ConvertToString(dr["Floor"]),
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        ForeColor = Color.White,
                        FlatStyle = FlatStyle.Standard,
                        BackColor = Color.CornflowerBlue,
                        Tag = Common.Common.ConvertToString(dr["Floor"]),
                        Name = "panelname",

                    };
                    // baseFloor is overwritten on each row, so it ends as the last floor the query
                    // returns. ChangeTransactionMode then highlights and loads that floor.
                    baseFloor = Common.Common.ConvertToString(dr["Floor"]);

                    btnProduct.Click += new EventHandler(SelectTable);
                    flowFloors.Controls.Add(btnProduct);
                }
            }
        }

        /// <summary>
        /// Resets every floor button to the unselected colours, highlights the clicked one, and
        /// loads tables for the floor name held in its Tag. Each child of flowFloors is cast to
        /// Button, as AddFloors adds only buttons.
        /// </summary>
        protected void SelectTable(object sender, EventArgs e)
        {
            Control ObjControl = (Control)sender;
            foreach (Control item in this.flowFloors.Controls)
            {
                Button button = (Button)item;
                button.BackColor = Color.Lavender;
                button.ForeColor = Color.Black;
            }
            Button btntsender = (Button)ObjControl;
            btntsender.BackColor = Color.DarkBlue;
            btntsender.ForeColor = Color.White;

            string FloorID = ObjControl.Tag.ToString();
            AddTables(FloorID);
        }

        /// <summary>
        /// Clears the table tiles and adds one tile per table on the floor. Each tile is a label
        /// over a clickable picture, and both carry the table id in their Tag.
        /// </summary>
        public void AddTables(string FloorID)
        {

            Common.Common.ClearTiles(flowTables);
            // Single quotes in the floor name are doubled, so a floor named O'Hare is matched as
            // 'O''Hare'.
            string sql = "SELECT id,Name,Floor,(Select COUNT(1) FROM TblTransactions where HoldStatus = 'TABLE' and HoldValue = TT.id and ModeID = 50 ) as TotalTran  from TblTables as TT WHERE Floor = '" + (FloorID ?? "").Replace("'", "''") + "'";
            using (DataTable dt = DBSetup.GetData(sql))
            {
                int width = 100;



                foreach (DataRow dr in dt.Rows)
                {
                    Panel pp = new Panel
                    {
                        Left = 1,
                        Top = 1,
                        Width = width,
                        Height = 100,
                    };
                    Label ll;
                    // A red label marks a table that has at least one held mode-50 transaction,
                    // and a light steel blue label marks a free one.
                    if (Common.Common.ConvertToInteger(dr["TotalTran"]) > 0)
                    {
                        ll = new Label()
                        {
                            Left = 1,
                            Top = 1,
                            Width = width,
                            Height = 20,
                            Text = "Table# " + Common.Common.ConvertToString(dr["Name"]),
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            ForeColor = Color.Black,
                            FlatStyle = FlatStyle.Standard,
                            BackColor = Color.Red,
                            Tag = Common.Common.ConvertToInteger(dr["id"]),
                            Name = "panelname",
                        };
                    }
                    else
                    {
                        ll = new Label()
                        {
                            Left = 1,
                            Top = 1,
                            Width = width,
                            Height = 20,
                            Text = "Table# " + Common.Common.ConvertToString(dr["Name"]),
                            Font = new Font("Calibri", 10, FontStyle.Bold),
                            ForeColor = Color.Black,
                            FlatStyle = FlatStyle.Standard,
                            BackColor = Color.LightSteelBlue,
                            Tag = Common.Common.ConvertToInteger(dr["id"]),
                            Name = "panelname",
                        };

                    }
                    // The image path is relative to the working directory. Only the picture has
                    // the click handler that opens the table.
                    PictureBox pb = new PictureBox()
                    {
                        Left = 1,
                        Top = 22,
                        Width = width,
                        Image = Image.FromFile("Images/menu/tables.png"),
                        SizeMode = PictureBoxSizeMode.StretchImage,
                        Height = 80,
                        Font = new Font("Calibri", 10, FontStyle.Bold),
                        BackColor = Color.BlanchedAlmond,
                        Tag = Common.Common.ConvertToInteger(dr["id"])
                    };
                    pb.Click += new EventHandler(OpenTable);

                    
                    pp.Controls.Add(ll);
                    pp.Controls.Add(pb);
                    flowTables.Controls.Add(pp);
                }
            }
        }

        /// <summary>
        /// Opens the clicked table. A held transaction is loaded or deleted through the
        /// TableOptions dialog; otherwise a new table order is started. The delete and print
        /// buttons are then shown only when a transaction is selected.
        /// </summary>
        protected void OpenTable(object sender, EventArgs e)
        {
            Control ObjControl = (Control)sender;
            int tid = 0;
            string TableName = "";
            // If several held transactions match the table, the loop keeps the tid of the last row
            // returned.
            string sql = "SELECT tid  from TblTransactions WHERE HoldStatus = 'TABLE' and HoldValue = " + Common.Common.ConvertToInteger(ObjControl.Tag.ToString()).ToString() + " and ModeID = 50 ";
            using (DataTable dt = DBSetup.GetData(sql))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    tid = Common.Common.ConvertToInteger(dr["tid"]);
                }
            }

            sql = "SELECT Name,Floor  from TblTables WHERE id = " + Common.Common.ConvertToInteger(ObjControl.Tag.ToString()).ToString() + " ";
            using (DataTable dt = DBSetup.GetData(sql))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    TableName = "Table# " + Common.Common.ConvertToString(dr["Name"]) + " " + Common.Common.ConvertToString(dr["Floor"]);
                }
            }

            if (tid > 0)
            {
                using TableOptions frm = new TableOptions(tid);
                frm.ShowDialog();
                if (frm.Action == 1)
                {
                    this.LoadTransaction(tid);
                }
                else if (frm.Action == 2)
                {
                    DialogResult dialogResult = MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dialogResult == DialogResult.Yes)
                    {
                        //delete this transaction
                        this.LoadTransaction(tid);
                        // The transaction is loaded first, so SelectedTID and the grid refer to it
                        // when Delete runs.
                        Delete();
                    }
                }

            }
            else
            {
                OpenTableTransaction(Common.Common.ConvertToInteger(ObjControl.Tag.ToString()), TableName);
            }

            // Visibility depends on SelectedTID after the branch above. A new table order
            // therefore hides delete and print unless a transaction id is still set.
            btnCancel.Visible = true;
            if (SelectedTID > 0)
            {
                btnDelete.Visible = true;
                btnPrint.Visible = true;
            }
            else
            {
                btnDelete.Visible = false;
                btnPrint.Visible = false;
            }

        }

        /// <summary>
        /// Switches among the counter (1), tables (2) and delivery (3) layouts, and highlights the
        /// matching mode button. Any other value changes nothing.
        /// </summary>
        public void ChangeTransactionMode(int mode)
        {
            if (mode == 1)
            {
                //Counter
                btnDelivery.BackColor = Color.CornflowerBlue;
                btnTable.BackColor = Color.CornflowerBlue;
                btnCounter.BackColor = Color.MidnightBlue;

                panelCounter.SetBounds(0, panelTables.Location.Y, (this.Width - PanelWidth), panelTables.Height);
                panelTables.Visible = false;
                panelDelivery.Visible = false;
                panelCounter.Visible = true;



                // Counter sales carry no hold, so a later save records no table or delivery.
                HoldStatus = "";
                HoldValue = 0;
            }
            else if (mode == 2)
            {
                //Tables
                btnDelivery.BackColor = Color.CornflowerBlue;
                btnCounter.BackColor = Color.CornflowerBlue;
                btnTable.BackColor = Color.MidnightBlue;

                panelTables.SetBounds(0, panelTables.Location.Y, (this.Width - PanelWidth), panelTables.Height);
                panelTables.Visible = true;
                panelCounter.Visible = false;
                panelDelivery.Visible = false;


                // Floors are rebuilt on every switch to tables. The floor equal to baseFloor,
                // which is the last one added, is highlighted and its tables are loaded.
                AddFloors();
                int count = 0;
                foreach (Control item in this.flowFloors.Controls)
                {
                    Button button = (Button)item;

                    if (Common.Common.ConvertToString(button.Tag) == baseFloor)
                    {
                        button.BackColor = Color.DarkBlue;
                        button.ForeColor = Color.White;
                    }
                    else
                    {
                        button.BackColor = Color.Lavender;
                        button.ForeColor = Color.Black;
                    }
                    count++;
                }

                AddTables(baseFloor);



            }
            else if (mode == 3)
            {
                // The delivery layout shows the delivery panel sized like the others and refreshes
                // the list with the current filter.
                panelTables.Visible = false;
                panelCounter.Visible = false;
                btnDelivery.Visible = true;
                panelTables.Visible = false;
                panelCounter.Visible = false;
                panelDelivery.Visible = true;
                btnTable.BackColor = Color.CornflowerBlue;
                btnCounter.BackColor = Color.CornflowerBlue;
                btnDelivery.BackColor = Color.MidnightBlue;
                panelDelivery.SetBounds(0, panelTables.Location.Y, (this.Width - PanelWidth), panelTables.Height);
                GetDeliveryList(SelectedFilter);

            }
        }

        /// <summary>
        /// Starts a new order for a free table. It resets the form, shows the counter panel with a
        /// banner naming the table, and marks the form as holding that table.
        /// </summary>
        public void OpenTableTransaction(int TableID, String TableName)
        {
            ResetControls();
            btnDelivery.BackColor = Color.CornflowerBlue;
            btnTable.BackColor = Color.CornflowerBlue;
            btnCounter.BackColor = Color.MidnightBlue;

            panelCounter.SetBounds(0, panelTables.Location.Y, (this.Width - PanelWidth), panelTables.Height);
            panelTables.Visible = false;
            panelCounter.Visible = true;

            btnTableTransaction.Visible = true;
            btnTableTransaction.Text = "Opened " + TableName;
            imgTable.Visible = true;
            imgBike.Visible = false;

            // The hold is set after ResetControls, so the form's reset runs first. A following
            // save with mode 50 then records this table id as the HoldValue.
            HoldStatus = "TABLE";
            HoldValue = TableID;

        }

        #endregion
    }
}
