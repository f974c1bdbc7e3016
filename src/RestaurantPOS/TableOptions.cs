/*
 * Shows the invoice code and total of the order held on one table, then records in the public
 * Action field which of the three buttons closed the dialog. The caller reads Action after the
 * form closes, and the form itself changes no order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.RestaurantPOS
{
    /// <summary>
    /// Asked when an occupied table is clicked: open the order held on it (Action 1) or delete
    /// it (Action 2). Cancel leaves Action 0.
    /// </summary>
    public class TableOptions : Form
    {
        /// <summary>
        /// The caller reads this once the dialog has closed; it stays 0 if the window is closed
        /// without pressing a button.
        /// </summary>
        public int Action = 0;

        int Tid = 0;

        private Label lblOrder;
        private Button button1;
        private Button button2;
        private Button button3;
        private IContainer components = null;

        public TableOptions(int tid)
        {
            Tid = tid;
            this.InitializeComponent();
        }

        private void TableOptions_Load(object sender, EventArgs e)
        {
            // Each transaction overwrites the label, so when there are several, the last one is
            // shown; when there are none, the label keeps its empty text.
            foreach (Transaction transaction in Transaction.GetTransactions(Tid))
            {
                lblOrder.Text = "Invoice# " + transaction.Tcode + "   Total: " + Common.Common.ConvertToCurrencyFormat(transaction.TotalAmount);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Action = 1;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Action = 2;
            this.Close();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            Action = 0;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblOrder = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.button3 = new Button();
            this.SuspendLayout();

            this.lblOrder.AutoSize = true;
            this.lblOrder.Location = new Point(16, 18);
            this.lblOrder.Name = "lblOrder";
            this.lblOrder.Size = new Size(60, 17);
            this.lblOrder.TabIndex = 0;
            this.lblOrder.Text = "";

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(16, 52);
            this.button1.Name = "button1";
            this.button1.Size = new Size(130, 38);
            this.button1.TabIndex = 1;
            this.button1.Text = "Open Order";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.BackColor = Color.Crimson;
            this.button2.FlatStyle = FlatStyle.Popup;
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(152, 52);
            this.button2.Name = "button2";
            this.button2.Size = new Size(130, 38);
            this.button2.TabIndex = 2;
            this.button2.Text = "Delete Order";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.button3.BackColor = Color.CornflowerBlue;
            this.button3.FlatStyle = FlatStyle.Popup;
            this.button3.ForeColor = Color.White;
            this.button3.Location = new Point(288, 52);
            this.button3.Name = "button3";
            this.button3.Size = new Size(100, 38);
            this.button3.TabIndex = 3;
            this.button3.Text = "Cancel";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new EventHandler(this.button3_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(404, 104);
            this.Controls.Add(this.lblOrder);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button3);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TableOptions";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Table";
            this.Load += new EventHandler(this.TableOptions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
