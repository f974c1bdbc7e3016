/*
 * Edits a note in a multi-line box and hands it back through the public Comments field, which the
 * constructor seeds and only OK overwrites. Neither button sets DialogResult, so ShowDialog
 * returns Cancel either way and the caller reads Comments rather than the result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MeltaNor.Shared
{
    /// <summary>
    /// Takes the note saved with a held counter order. The note passed in is shown for editing;
    /// Cancel keeps it as it was.
    /// </summary>
    public class CheckoutComments : Form
    {
        public string Comments = "";

        private Label label1;
        private TextBox txtComments;
        private Button button1;
        private Button button2;
        private IContainer components = null;

        public CheckoutComments(string comments)
        {
            // A null argument becomes an empty string, so the field and the box start from the
            // same non-null text.
            Comments = comments ?? "";
            this.InitializeComponent();
            // The text box exists only after InitializeComponent, so the seed text is copied in
            // after it.
            txtComments.Text = Comments;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Comments = txtComments.Text;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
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
            this.label1 = new Label();
            this.txtComments = new TextBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Location = new Point(16, 14);
            this.label1.Name = "label1";
            this.label1.Size = new Size(70, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Comments";

            this.txtComments.Location = new Point(16, 38);
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.Size = new Size(380, 90);
            this.txtComments.TabIndex = 1;

            this.button1.BackColor = Color.CornflowerBlue;
            this.button1.FlatStyle = FlatStyle.Popup;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(256, 140);
            this.button1.Name = "button1";
            this.button1.Size = new Size(140, 38);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.BackColor = Color.CornflowerBlue;
            this.button2.FlatStyle = FlatStyle.Popup;
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(136, 140);
            this.button2.Name = "button2";
            this.button2.Size = new Size(115, 38);
            this.button2.TabIndex = 3;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.AutoScaleDimensions = new SizeF(8F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(412, 192);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtComments);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CheckoutComments";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Comments";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
