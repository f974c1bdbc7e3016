/*
 * Runs the delivery tab of the restaurant form. A click on a grid cell can toggle a row's
 * light-blue selection, open the row's transaction for editing, delete it after confirmation, or
 * print its invoice. Two buttons reload the list filtered by a chosen customer or driver account.
 * The batch buttons copy the transaction ids of highlighted rows into the shared Ids list and call
 * PostTransaction for each one. Other handlers open the support, product, category and petty-cash
 * dialogs, and Dispose releases the designer components.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using MeltaNor;
using MaterialSkin;
using MaterialSkin.Controls;
using MeltaNor.Printing;
using System.Media;
using MetroFramework.Controls;
using MeltaNor.Advance_Classes;
using MeltaNor.Common;

namespace MeltaNor.POSForms
{
    public partial class Restaurant : Form
    {
        #region "DELIVERY"
        

        private void dtDelivery_CellClick(object sender, DataGridViewCellEventArgs e)
        {
           

            // Header-row clicks have RowIndex -1, so they are ignored here.
            if (e.RowIndex < 0 ) return;

            if (e.ColumnIndex == col_delivery_select.Index)
            {
                // A row is selected only if its back color is LightBlue. The batch handlers below
                // look for this exact color, so if it changes here it must change there too.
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
                // Every action uses the transaction id taken from the row's col_delivery_tid cell
                // and converted to an integer.
                LoadTransaction(Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", e.RowIndex].Value));
            }

            if (e.ColumnIndex == col_delivery_delete.Index)
            {
                DialogResult Result;
                Result = MessageBox.Show("Are you sure to proceed ??", "Confirm!!", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (Result == DialogResult.Yes)
                {
                    // The deletion goes through SaveTransaction in Delete mode. The list is then
                    // reloaded with the current SelectedFilter so the grid matches the stored
                    // data.
                    SaveTransaction(0, 0, ProgramMode.Delete, Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", e.RowIndex].Value));
                    GetDeliveryList(SelectedFilter);
                }

            }

            if(e.ColumnIndex == col_print.Index)
            {
                PrintData.PrintInvoice(Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", e.RowIndex].Value));
            }

            // This runs after any click on a data row, in any column, including the selection
            // toggle.
            CalculateDelivery();
        }

        private void dtDelivery_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
            
        }

        private void button5_Click(object sender, EventArgs e)
        {
            using Shared.AccountSelection frmselectAccount = new Shared.AccountSelection("CUSTOMER", 1);
            frmselectAccount.ShowDialog();
            // The lookup runs even when the dialog was closed without a choice. The check below
            // uses the result only if an id above zero was chosen and an account came back.
            List<AccountsQuick> lstAccount = AccountsQuick.GetAccount(frmselectAccount.SelectedID);
            if (frmselectAccount.SelectedID > 0 && lstAccount.Count > 0)
            {
                // The account id goes through ConvertToInteger before it is joined into the SQL
                // condition on TT.AccountID.
                GetDeliveryList(" and (TT.AccountID = " + Common.Common.ConvertToInteger(lstAccount[0].AccountID).ToString() + ")");
            }
        }

        private void btnSelectedCancel_Click(object sender, EventArgs e)
        {
            // Ids is shared by all three batch handlers, so it is cleared first to drop ids left
            // from an earlier batch.
            Ids.Clear();
            for (int i = 0; i < dtDelivery.Rows.Count; i++)
            {
                if (dtDelivery.Rows[i].DefaultCellStyle.BackColor == Color.LightBlue)
                {
                    Ids.Add(Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", i].Value));
                }
            }

            for (int i = 0; i < Ids.Count; i++)
            {
                // Each highlighted transaction is posted in Delete mode with 0 as the last
                // argument.
                PostTransaction(ProgramMode.Delete, Ids[i], 0);
            }
        }

        private void button6_Click(object sender, EventArgs e)
        {
            using Shared.AccountSelection frmselectAccount = new Shared.AccountSelection("DRIVER", 1);
            frmselectAccount.ShowDialog();
            List<AccountsQuick> lstAccount = AccountsQuick.GetAccount(frmselectAccount.SelectedID);
            if (frmselectAccount.SelectedID > 0 && lstAccount.Count > 0)
            {
                // Works like the customer filter, but matches TT.DeliveryAccountID.
                GetDeliveryList(" and (TT.DeliveryAccountID = " + Common.Common.ConvertToInteger(lstAccount[0].AccountID).ToString() + ")");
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

            for (int i = 0; i < Ids.Count; i++)
            {
                // The cash button passes 1 as the last argument and the bank button passes 2. The
                // list is reloaded once, after every id has been posted.
                PostTransaction(ProgramMode.Post, Ids[i], 1);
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
                    Ids.Add(Common.Common.ConvertToInteger(dtDelivery["col_delivery_tid", i].Value));
                }
            }

            for (int i = 0; i < Ids.Count; i++)
            {
                // Same loop as the cash handler, but with 2 as the last argument.
                PostTransaction(ProgramMode.Post, Ids[i], 2);
            }
            GetDeliveryList(SelectedFilter);
        }
        #endregion

        private void panelCounter_Paint(object sender, PaintEventArgs e)
        {

        }


        private void btnPrint_Click(object sender, EventArgs e)
        {
            // Prints the invoice of the transaction held in SelectedTID.
            PrintData.PrintInvoice(this.SelectedTID);
        }

        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using SupportPage CP = new SupportPage();
            CP.ShowDialog();
        }

        private void materailMasterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using Shared.ProductList s = new Shared.ProductList();
            s.ShowDialog();
        }

       

        private void button7_Click(object sender, EventArgs e)
        {
            // This button and button2 both call AddCategories with 0.
            AddCategories(0);
        }

        private void button2_Click(object sender, EventArgs e)
        {
            AddCategories(0);
        }

        private void button15_Clckd(object sender, EventArgs e)
        {
            using Shared._PettyCash PC1 = new Shared._PettyCash("EXPENSE");
            PC1.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only when disposing is true, meaning Dispose was
            // called directly; the base form then disposes itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
    }
