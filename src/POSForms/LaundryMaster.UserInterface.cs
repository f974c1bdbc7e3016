/*
 * Handles the delivery grid and the buttons around it on the laundry point-of-sale form. A row is
 * marked by toggling its background to light blue in the select column, and the cancel, cash and
 * bank handlers later gather the transaction ids of light-blue rows into the shared Ids list and
 * act on each one. The customer, driver and text searches first clear the delivery view with
 * ResetDelivery. They then call GetDeliveryList with an extra SQL condition added to its query,
 * while the delete, cash and bank paths reload with SelectedFilter. Edit, delete and print all
 * take the transaction id from the row's col_delivery_tid cell.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Linq;
using MetroFramework;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;
using MeltaNor.Printing;
using MeltaNor.Shared;
using System.Windows.Forms;
using MetroFramework.Forms;
using MetroFramework.Controls;
using MaterialSkin.Controls;
using static MeltaNor.Common.Common;

namespace MeltaNor.POSForms
{
    public partial class LaundryMaster : Form
    {
        #region "DataGridView Events"


        /// <summary>
        /// Works out the action from the clicked column; header clicks arrive with row index -1 and
        /// return at once, so the row lookups below never get a negative index.
        /// </summary>
        private void dtDelivery_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }


            // Selection is kept only as the row's background colour: light blue means selected, a
            // second click turns it back to white, and the bulk handlers read this colour to find
            // selected rows.
            if (e.ColumnIndex == this.col_delivery_select.Index)
            {
                if (dtDelivery.Rows[e.RowIndex].DefaultCellStyle.BackColor == Color.LightBlue)
                {
                    dtDelivery.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.White;
                }
                else
                {
                    dtDelivery.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.LightBlue;
                }

            }

            if (e.ColumnIndex == this.col_delivery_edit.Index)
            {
                if (e.RowIndex > -1)
                {
                    // Loads the clicked transaction by its id and then switches the form to
                    // transaction mode 1.
                    LoadTransaction(MeltaNor.Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", e.RowIndex].Value));
                    ChangeTransactionMode(1);

                }
            }

            if (e.ColumnIndex == this.col_delivery_delete.Index)
            {
                // Delete runs through SaveTransaction in Delete mode only after a Yes answer, and
                // the list is then reloaded with the filter already in use.
                DialogResult confirmResult = MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (confirmResult == DialogResult.Yes)
                {
                    SaveTransaction(0, 0, ProgramMode.Delete, MeltaNor.Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", e.RowIndex].Value));
                    GetDeliveryList(SelectedFilter);
                }

            }

            if (e.ColumnIndex == this.col_print.Index)
            {
                if (e.RowIndex > -1)
                {
                    MeltaNor.Printing.PrintData.PrintInvoice(MeltaNor.Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", e.RowIndex].Value));
                }

            }


            // Runs after every click, whatever the column, so the delivery totals follow each
            // change of selection or data.
            CalculateDelivery();
        }

        private void dtDelivery_CellLeave(object sender, DataGridViewCellEventArgs e)
        {

        }
        #endregion

        #region "Button Events"
        private void button5_Click(object sender, EventArgs e)
        {
            // Clears the delivery view first, then opens the customer picker; the list is filtered
            // only if an id above zero was chosen and the account lookup returned at least one
            // row.
            ResetDelivery();
            using MeltaNor.Shared.AccountSelection _Form = new MeltaNor.Shared.AccountSelection("CUSTOMER", 1);
            _Form.ShowDialog();
            System.Collections.Generic.List<MeltaNor.Common.AccountsQuick> tLst = MeltaNor.Common.AccountsQuick.GetAccount(_Form.SelectedID);
            if (_Form.SelectedID > 0 && tLst.Count > 0)
            {
                button7.Visible = true;
                button7.Text = "Balance: " + MeltaNor.Common.Common.ConvertToCurrencyFormat(MeltaNor.Common.Accountant.GetAccountBalance(MeltaNor.Common.Common.ConvertToInteger(tLst[0].AccountID)));
                // The account id is stored in the balance button's Tag so button7_Click can reopen
                // that account and refresh the balance shown.
                button7.Tag = MeltaNor.Common.Common.ConvertToInteger(tLst[0].AccountID);
                GetDeliveryList(" and (TT.AccountID = " + MeltaNor.Common.Common.ConvertToInteger(tLst[0].AccountID) + ")");

            }
        }

        private void btnSelectedCancel_Click(object sender, EventArgs e)
        {
            // Ids is cleared before gathering so ids from an earlier bulk action are not handled
            // again.
            Ids.Clear();
            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                if (dtDelivery.Rows[i].DefaultCellStyle.BackColor == Color.LightBlue)
                {
                    Ids.Add(MeltaNor.Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", i].Value));
                }
            }


            for (int i = 0; i < Ids.Count; i++)
            {
                // Each selected transaction goes to PostTransaction in Delete mode, with 0 as the
                // third argument.
                PostTransaction(ProgramMode.Delete, Ids[i], 0);
            }

        }

        private void button6_Click(object sender, EventArgs e)
        {
            ResetDelivery();
            using MeltaNor.Shared.AccountSelection _Form = new MeltaNor.Shared.AccountSelection("DRIVER", 1);
            _Form.ShowDialog();
            System.Collections.Generic.List<MeltaNor.Common.AccountsQuick> tLst = MeltaNor.Common.AccountsQuick.GetAccount(_Form.SelectedID);
            if (_Form.SelectedID > 0 && tLst.Count > 0)
            {
                // Same flow as the customer search, but matches on the delivery account column and
                // shows no balance.
                GetDeliveryList(" and (TT.DeliveryAccountID = " + MeltaNor.Common.Common.ConvertToInteger(tLst[0].AccountID) + ")");

            }
        }


        private void btnSelectedCash_Click(object sender, EventArgs e)
        {

            Ids.Clear();
            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                if (dtDelivery.Rows[i].DefaultCellStyle.BackColor == Color.LightBlue)
                {
                    Ids.Add(MeltaNor.Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", i].Value));
                }
            }


            for (int i = 0; i < Ids.Count; i++)
            {
                // Cash marking writes Completed straight into TblTransactions for each selected
                // tid instead of going through PostTransaction.
                MeltaNor.Common.DBSetup.ExecuteNonQuery("UPDATE TblTransactions SET STATUS = 'Completed' WHERE tid =  " + Ids[i].ToString());

            }


            GetDeliveryList(SelectedFilter);
        }

        private void btnSelectedBank_Click(object sender, EventArgs e)
        {

            Ids.Clear();
            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                if (dtDelivery.Rows[i].DefaultCellStyle.BackColor == Color.LightBlue)
                {
                    Ids.Add(MeltaNor.Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", i].Value));
                }
            }


            for (int i = 0; i < Ids.Count; i++)
            {
                // Each selected transaction is posted with 2 as the third argument, and the list
                // is reloaded once after all of them are posted.
                PostTransaction(ProgramMode.Post, Ids[i], 2);
            }


            GetDeliveryList(SelectedFilter);
        }
        private void panelCounter_Paint(object sender, PaintEventArgs e)
        {

        }
        private void btnPrint_Click(object sender, EventArgs e)
        {
            MeltaNor.Printing.PrintData.PrintInvoice(SelectedTID);
        }



        private void button2_Click(object sender, EventArgs e)
        {
            ResetDelivery();
            // Single quotes are doubled so the typed text fits inside the SQL string literals; the
            // same term is matched against TA.NAME, DV.Name and TT.Code, and only Completed rows
            // are kept.
            string search = txtDeliverySearch.Text.Trim().Replace("'", "''");
            GetDeliveryList(" and (TA.NAME LIKE '%" + search + "%' OR DV.Name LIKE '%" + search + "%' OR TT.Code LIKE '%" + search + "%') and TT.Status='Completed'");
        }


        private void button7_Click(object sender, EventArgs e)
        {
            using MeltaNor.Shared._RVPV _Form = new MeltaNor.Shared._RVPV("CUSTOMER");
            _Form.SelectedID = MeltaNor.Common.Common.ConvertToInteger(button7.Tag);
            _Form.ShowDialog();
            // The balance is read again after the dialog closes so any change made in it shows on
            // the button.
            button7.Text = "Balance: " + MeltaNor.Common.Common.ConvertToCurrencyFormat(MeltaNor.Common.Accountant.GetAccountBalance(MeltaNor.Common.Common.ConvertToInteger(button7.Tag)));

        }



        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using SupportPage _Form = new SupportPage();
            _Form.ShowDialog();
        }


        private void button13_Click_1(object sender, EventArgs e)
        {
            AddCategories(0);
        }



        private void button11_Click_1(object sender, EventArgs e)
        {
            // Does the same as button13_Click_1 and opens AddCategories with 0.
            AddCategories(0);
        }

        #endregion

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on the Dispose(true) path, while base.Dispose runs in
            // both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
