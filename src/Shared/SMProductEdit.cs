using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MeltaNor.Common;

namespace MeltaNor.Shared
{
    /// <summary>
    /// The salon's line editor: RSProductEdit's quantity, add-ons, discount per unit, comment and
    /// sizes, plus the staff member (TblStaff) who does the service and whether it is completed.
    /// LoadDefaultInfo 1 opens it for a new line and loads the item from TblMenu; 0 edits the
    /// package of a line already on the invoice.
    /// </summary>
    public class SMProductEdit : RSProductEdit
    {
        /// <summary>
        /// The restaurant line package plus the staff member and the completed flag, so that a
        /// salon line also reads as an RSProductEdit.DataPackage.
        /// </summary>
        public new class DataPackage : RSProductEdit.DataPackage
        {
            /// <summary>
            /// A TblStaff id, 0 for none.
            /// </summary>
            public int StaffID { get; set; } = 0;
            public int IsCompleted { get; set; } = 0;
        }

        /// <summary>
        /// The package passed in, changed in place by Save (RSProductEdit.Data as the salon's
        /// package).
        /// </summary>
        public new DataPackage Data
        {
            get { return (DataPackage)base.Data; }
        }

        private Label label10;
        private ComboBox cmbStaff;
        private CheckBox chkCompleted;

        public SMProductEdit(DataPackage data) : base(data)
        {
            this.InitializeStaff();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base's Load fills the line; the staff list and the completed flag follow.
            base.OnLoad(e);
            bool IsNew = (Data.LoadDefaultInfo == 1);
            List<Category> lstStaff = new List<Category>();
            lstStaff.Add(new Category { CNAME = "SELECT", ID = 0 });
            foreach (HR.ProductQuick staff in HR.ProductQuick.SearchStaff(""))
            {
                lstStaff.Add(new Category { CNAME = staff.Name, ID = staff.ID });
            }
            cmbStaff.DisplayMember = "CNAME";
            cmbStaff.ValueMember = "ID";
            cmbStaff.DataSource = lstStaff;
            cmbStaff.SelectedValue = IsNew ? 0 : Data.StaffID;
            chkCompleted.Checked = (!IsNew && Data.IsCompleted == 1);
        }

        protected override void button1_Click(object sender, EventArgs e)
        {
            Data.StaffID = Common.Common.ConvertToInteger(cmbStaff.SelectedValue);
            Data.IsCompleted = chkCompleted.Checked ? 1 : 0;
            base.button1_Click(sender, e);
        }

        private void InitializeStaff()
        {
            this.label10 = new Label();
            this.cmbStaff = new ComboBox();
            this.chkCompleted = new CheckBox();
            this.SuspendLayout();

            this.txtComments.Size = new Size(420, 50);

            this.label10.AutoSize = true;
            this.label10.Location = new Point(450, 296);
            this.label10.Name = "label10";
            this.label10.Size = new Size(40, 17);
            this.label10.TabIndex = 22;
            this.label10.Text = "Staff";

            this.cmbStaff.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbStaff.FormattingEnabled = true;
            this.cmbStaff.Location = new Point(450, 318);
            this.cmbStaff.Name = "cmbStaff";
            this.cmbStaff.Size = new Size(220, 25);
            this.cmbStaff.TabIndex = 23;

            this.chkCompleted.AutoSize = true;
            this.chkCompleted.Location = new Point(450, 350);
            this.chkCompleted.Name = "chkCompleted";
            this.chkCompleted.Size = new Size(100, 21);
            this.chkCompleted.TabIndex = 24;
            this.chkCompleted.Text = "Completed";
            this.chkCompleted.UseVisualStyleBackColor = true;

            this.Controls.Add(this.label10);
            this.Controls.Add(this.cmbStaff);
            this.Controls.Add(this.chkCompleted);
            this.Name = "SMProductEdit";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
