/*
 * Drives the delivery list grid on the salon form, with per-row edit, delete and print actions,
 * customer, driver and text filters, and bulk actions on selected rows. Row selection is kept only
 * as the row's BackColor, where LightBlue means selected. The bulk handlers scan every row for
 * that color to find transaction ids, some collecting them in the shared Ids list first. Filters
 * are SQL fragments passed to GetDeliveryList, and ResetDelivery runs before each new filter is
 * applied.
 */
using MaterialSkin;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;
using MeltaNor.Shared;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Windows.Forms;

namespace MeltaNor.POSForms
{
    public partial class SalonMaster : Form
    {
        private void dtDelivery_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with RowIndex -1 and would fail when indexing the rows.
            if (e.RowIndex < 0)
            {
                return;
            }
            // Clicking the select column toggles the row between LightBlue and White, and the bulk
            // handlers below treat LightBlue as selected.
            if (e.ColumnIndex == col_delivery_select.Index)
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

            if (e.ColumnIndex == col_delivery_edit.Index)
            {
                // The transaction id comes from the col_delivery_tid cell of the clicked row, and
                // the form is then switched to Update mode.
                LoadTransaction(Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", e.RowIndex].Value));
                ChangeTransactionMode(ProgramMode.Update);
            }

            if (e.ColumnIndex == col_delivery_delete.Index)
            {
                DialogResult result = MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    // The list is reloaded with the current SelectedFilter, so the deleted row
                    // drops out while the active filter stays in place.
                    SaveTransaction(0, 0, ProgramMode.Delete, Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", e.RowIndex].Value));
                    GetDeliveryList(SelectedFilter);

                }
            }

            if (e.ColumnIndex == col_print.Index)
            {
                MeltaNor.Printing.PrintData.PrintInvoice(Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", e.RowIndex].Value));
            }
            // CalculateDelivery runs after every non-header click, whatever column was clicked,
            // including a plain selection toggle.
            CalculateDelivery();
                     

        }

        private void dtDelivery_CellLeave(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void button5_Click(object sender, EventArgs e)
        {
            // ResetDelivery runs before the dialog opens, so it happens even when no customer is
            // chosen.
            ResetDelivery();
            using AccountSelection accountSelection = new AccountSelection("CUSTOMER", 1);
            accountSelection.ShowDialog();
            List<AccountsQuick> accounts = AccountsQuick.GetAccount(accountSelection.SelectedID);
            // accounts[0] is read only when an id above zero was chosen and the lookup returned at
            // least one account.
            if (accountSelection.SelectedID > 0 && accounts.Count > 0)
            {
                button7.Visible = true;
                button7.Text = "Balance: " + Common.Common.ConvertToCurrencyFormat(Accountant.GetAccountBalance(Common.Common.ConvertToInteger(accounts[0].AccountID)));
                // The account id is kept in the button's Tag so button7_Click can reopen that
                // account and refresh its balance.
                button7.Tag = Common.Common.ConvertToInteger(accounts[0].AccountID);
                // Like the other literal filters here, the fragment begins with " and " and
                // restricts rows to this customer's AccountID.
                GetDeliveryList(" and (TT.AccountID = " + Common.Common.ConvertToInteger(accounts[0].AccountID).ToString() + ")");


            }
        }

        private void btnSelectedCancel_Click(object sender, EventArgs e)
        {
            // Ids is form-level state, so it is cleared first to keep ids from an earlier bulk
            // action out of this pass.
            Ids.Clear();
            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                if (dtDelivery.Rows[i].DefaultCellStyle.BackColor == Color.LightBlue)
                {
                    Ids.Add(Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", i].Value));
                }
            }

            // Ids are collected in a first pass over the rows, then each is posted in Delete mode.
            for (int j = 0; j < Ids.Count; j++)
            {
                PostTransaction(ProgramMode.Delete, Ids[j], 0);
            }
        }

        private void button6_Click(object sender, EventArgs e)
        {
            ResetDelivery();
            using AccountSelection accountSelection = new AccountSelection("DRIVER", 1);
            accountSelection.ShowDialog();
            List<AccountsQuick> accounts = AccountsQuick.GetAccount(accountSelection.SelectedID);
            if (accountSelection.SelectedID > 0 && accounts.Count > 0)
            { 
                // The driver filter matches DeliveryAccountID rather than the customer AccountID
                // used by button5_Click.
                GetDeliveryList(" and (TT.DeliveryAccountID = " + Common.Common.ConvertToInteger(accounts[0].AccountID).ToString() + ")");

            }
        }

        private void btnSelectedCash_Click(object sender, EventArgs e)
        {
            Ids.Clear();
            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                if (dtDelivery.Rows[i].DefaultCellStyle.BackColor == Color.LightBlue)
                {
                    Ids.Add(Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", i].Value));
                }
            }

            for (int j = 0; j < Ids.Count; j++)
            {
                // Each selected transaction is set to Completed directly, then the list is
                // reloaded once after the loop.
                DBSetup.ExecuteNonQuery("UPDATE TblTransactions SET STATUS = 'Completed' WHERE tid =  " + Ids[j].ToString());
            }
            GetDeliveryList(SelectedFilter);
        }

        private void btnSelectedBank_Click(object sender, EventArgs e)
        {
            // This handler posts each selected row while scanning, with 2 as the last argument,
            // and does not use Ids.
            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                if (dtDelivery.Rows[i].DefaultCellStyle.BackColor == Color.LightBlue)
                {
                    PostTransaction(ProgramMode.Post, Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", i].Value), 2);
                }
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
            // Single quotes are doubled so the text stays inside the SQL string quotes, for
            // example O'Neil becomes O''Neil.
            string search = txtDeliverySearch.Text.Trim().Replace("'", "''");
            // Text matches customer name, driver name or transaction code, and only Completed
            // transactions are listed.
            GetDeliveryList(" and (TA.NAME LIKE '%" + search + "%' OR DV.Name LIKE '%" + search + "%' OR TT.Code LIKE '%" + search + "%') and TT.Status='Completed'");
        }

        private void button7_Click(object sender, EventArgs e)
        {
            using _RVPV _RVPV = new _RVPV("CUSTOMER");
            // The id comes from the Tag set by button5_Click, and the balance is read again after
            // the dialog closes.
            _RVPV.SelectedID = Common.Common.ConvertToInteger(button7.Tag); 
            _RVPV.ShowDialog();
            button7.Text = "Balance: " + Common.Common.ConvertToCurrencyFormat(Accountant.GetAccountBalance(Common.Common.ConvertToInteger(button7.Tag)));

        }

        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using SupportPage supportPage = new SupportPage();
            supportPage.ShowDialog();
        }

        private void button8_Click_1(object sender, EventArgs e)
        {
            AddCategories(0);
        }

        private void button11_Click_1(object sender, EventArgs e)
        {
            AddCategories(0);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only on an explicit dispose, then the
            // base form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
