/*
 * A two-tab category editor: the first tab lists every category in a grid, the second edits one
 * category's name and parent. LoadCategories fills both the grid and the parent combo box from
 * Category.GetCategory(0), then shows the list tab. CreateNew and Edit call ClearControls first,
 * which reloads and selects the list tab, and only then switch to the editor tab. SelectedID is
 * shared state: Save sends it as the record ID, and Delete acts only when it is nonzero.
 */
using MetroFramework;
using MetroFramework.Controls;
using MetroFramework.Forms;
using MeltaNor.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MeltaNor.MasterForms
{
    public class CategoryMaster : MetroForm
    {
        /// <summary>
        /// Holds the categories from the last load, including the appended "SELECT CATEGORY"
        /// placeholder.
        /// </summary>
        private List<MeltaNor.Common.Category> list;
        /// <summary>
        /// Refers to the same list object as list, not a copy, and serves as the combo box data
        /// source.
        /// </summary>
        List<MeltaNor.Common.Category> parentList;

        /// <summary>
        /// ClearControls sets it to 0 and Edit sets it to the loaded category's ID; Save and Delete
        /// send it as the record ID.
        /// </summary>
        public int SelectedID = 0;
        private DataGridView dataGridView1;
        private MetroButton metroButton1;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private MetroTabControl metroTabControl1;
        private MetroTabPage metroTabPage1;
        private MetroTabPage metroTabPage2;
        private MetroTextBox metroTextBox1;
        private MetroLabel metroLabel1;
        private MetroButton metroButton4;
        private MetroButton metroButton3;
        private MetroButton metroButton2;
        private MetroLabel metroLabel2;
        private MetroComboBox metroComboBox1;
        private IContainer components = null;

        public CategoryMaster()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// ClearControls also calls LoadCategories, so the data is fetched twice on load.
        /// </summary>
        private void CategoryMaster_Load(object sender, EventArgs e)
        {
            this.LoadCategories();
            this.ClearControls();
        }

        /// <summary>
        /// The combo box is rebound only when at least one category exists; on an empty result it
        /// keeps its earlier binding, and the grid shows a single row with ID 0.
        /// </summary>
        public void LoadCategories()
        {
            this.list = MeltaNor.Common.Category.GetCategory(0);
            this.dataGridView1.Rows.Clear();
            if (this.list.Count > 0)
            {
                foreach (MeltaNor.Common.Category category in this.list)
                {
                    this.dataGridView1.Rows.Add(category.ID, category.CNAME, category.PARENTNAME);
                }
                this.parentList = this.list;
                // The placeholder has ID 0, so setting SelectedValue to 0 shows it as the "no
                // parent" choice.
                this.parentList.Add(new MeltaNor.Common.Category()
                {
                    CNAME = "SELECT CATEGORY",
                    ID = 0
                });
                this.metroComboBox1.DataSource = this.parentList;
                this.metroComboBox1.DisplayMember = "CNAME";
                this.metroComboBox1.ValueMember = "ID";
                this.metroComboBox1.SelectedValue = 0;
            }
            else
                this.dataGridView1.Rows.Add(0, "No Record Found", "");
            // Callers that want the editor tab must switch to it after this call, because this
            // line selects the list tab.
            this.metroTabControl1.SelectedIndex = 0;
        }

        private void metroButton1_Click(object sender, EventArgs e)
        {
            this.CreateNew();
        }

        /// <summary>
        /// An empty name is rejected; otherwise the name is upper-cased and the parent ID comes
        /// from the combo value, which is 0 for the placeholder.
        /// </summary>
        private void metroButton4_Click(object sender, EventArgs e)
        {
            if (this.metroTextBox1.Text == "")
            {
                MessageBox.Show("Please Enter Category Name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else if (MeltaNor.Common.Category.InsertUpdateDeleteCategory(new MeltaNor.Common.Category()
            {
                CNAME = MeltaNor.Common.Common.ConvertToUpperCaseString(this.metroTextBox1.Text),
                PARENTID = MeltaNor.Common.Common.ConvertToInteger(this.metroComboBox1.SelectedValue),
                ID = this.SelectedID
            }) == -100)
            {
                // Only the return value -100 is treated as failure; any other result reloads the
                // lists.
                MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
                this.LoadCategories();
        }

        public void ClearControls()
        {
            this.SelectedID = 0;
            this.metroTextBox1.Text = "";
            this.metroComboBox1.Text = "";
            this.metroComboBox1.SelectedValue = 0;
            this.LoadCategories();
        }

        public void CreateNew()
        {
            this.ClearControls();
            // Must follow ClearControls, whose reload selects tab 0.
            this.metroTabControl1.SelectedIndex = 1;
            this.metroTextBox1.Focus();
        }

        /// <summary>
        /// If GetCategory(CID) returns several rows, the last one sets the fields; if it returns
        /// none, the editor opens blank with SelectedID 0.
        /// </summary>
        public void Edit(int CID)
        {
            this.ClearControls();
            foreach (MeltaNor.Common.Category category in MeltaNor.Common.Category.GetCategory(CID))
            {
                this.metroTextBox1.Text = category.CNAME;
                this.metroComboBox1.SelectedValue = category.PARENTID;
                this.SelectedID = MeltaNor.Common.Common.ConvertToInteger(category.ID);
            }
            this.metroTabControl1.SelectedIndex = 1;
        }

        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void metroButton2_Click(object sender, EventArgs e)
        {
            this.ClearControls();
        }

        private void metroButton3_Click(object sender, EventArgs e)
        {
            // Choosing No or Cancel, or having no category loaded, ends the handler without a
            // server call.
            if (MessageBox.Show("Do you want to delete?", "Confirmation", MessageBoxButtons.YesNoCancel) != DialogResult.Yes || this.SelectedID == 0)
                return;
            if (MeltaNor.Common.Category.InsertUpdateDeleteCategory(new MeltaNor.Common.Category()
            {
                ID = this.SelectedID,
                TASK = (int)enum_TASKS.DELETE
            }) == -100)
                MessageBox.Show("Internal System Error Please Contact Support Team", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            else
                this.LoadCategories();
        }

        private void dataGridView1_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // The ID is read from the hidden Column1 of the row holding the first selected cell.
            // The "No Record Found" row carries ID 0. A header click (row -1) opens nothing.
            if (e.RowIndex < 0)
                return;
            this.Edit(MeltaNor.Common.Common.ConvertToInteger(this.dataGridView1["Column1", this.dataGridView1.SelectedCells[0].RowIndex].Value));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column1 is hidden and holds each row's ID. metroTextBox1 forces upper case as the user
        /// types, and each button's Click is wired to its handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGridView1 = new DataGridView();
            this.metroButton1 = new MetroButton();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.metroTabControl1 = new MetroTabControl();
            this.metroTabPage1 = new MetroTabPage();
            this.metroTabPage2 = new MetroTabPage();
            this.metroTextBox1 = new MetroTextBox();
            this.metroLabel1 = new MetroLabel();
            this.metroLabel2 = new MetroLabel();
            this.metroComboBox1 = new MetroComboBox();
            this.metroButton2 = new MetroButton();
            this.metroButton3 = new MetroButton();
            this.metroButton4 = new MetroButton();
            ((ISupportInitialize)this.dataGridView1).BeginInit();
            ((Control)this.metroTabControl1).SuspendLayout();
            ((Control)this.metroTabPage1).SuspendLayout();
            ((Control)this.metroTabPage2).SuspendLayout();
            this.SuspendLayout();
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(this.Column1, this.Column2, this.Column3);
            this.dataGridView1.Location = new Point(3, 13);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersWidth = 51;
            this.dataGridView1.RowTemplate.Height = 24;
            this.dataGridView1.Size = new Size(927, 440);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellContentClick += new DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            this.dataGridView1.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseClick);
            ((Control)this.metroButton1).Location = new Point(23, 72);
            ((Control)this.metroButton1).Name = "metroButton1";
            ((Control)this.metroButton1).Size = new Size(148, 31);
            ((Control)this.metroButton1).TabIndex = 1;
            ((Control)this.metroButton1).Text = "New Category";
            this.metroButton1.UseSelectable = true;
            ((Control)this.metroButton1).Click += new EventHandler(this.metroButton1_Click);
            this.Column1.HeaderText = "Column1";
            this.Column1.MinimumWidth = 6;
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            this.Column1.Visible = false;
            this.Column2.HeaderText = "Category Name";
            this.Column2.MinimumWidth = 6;
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            this.Column3.HeaderText = "Parent Name";
            this.Column3.MinimumWidth = 6;
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            ((Control)this.metroTabControl1).Controls.Add((Control)this.metroTabPage1);
            ((Control)this.metroTabControl1).Controls.Add((Control)this.metroTabPage2);
            ((Control)this.metroTabControl1).Location = new Point(23, 109);
            ((Control)this.metroTabControl1).Name = "metroTabControl1";
            ((TabControl)this.metroTabControl1).SelectedIndex = 0;
            ((Control)this.metroTabControl1).Size = new Size(957, 491);
            ((Control)this.metroTabControl1).TabIndex = 2;
            this.metroTabControl1.UseSelectable = true;
            ((Control)this.metroTabPage1).Controls.Add((Control)this.dataGridView1);
            this.metroTabPage1.HorizontalScrollbarBarColor = true;
            this.metroTabPage1.HorizontalScrollbarHighlightOnWheel = false;
            this.metroTabPage1.HorizontalScrollbarSize = 10;
            ((TabPage)this.metroTabPage1).Location = new Point(4, 38);
            ((Control)this.metroTabPage1).Name = "metroTabPage1";
            ((Control)this.metroTabPage1).Size = new Size(949, 449);
            ((TabPage)this.metroTabPage1).TabIndex = 0;
            ((Control)this.metroTabPage1).Text = "Category List";
            this.metroTabPage1.VerticalScrollbarBarColor = true;
            this.metroTabPage1.VerticalScrollbarHighlightOnWheel = false;
            this.metroTabPage1.VerticalScrollbarSize = 10;
            ((Control)this.metroTabPage2).Controls.Add((Control)this.metroButton4);
            ((Control)this.metroTabPage2).Controls.Add((Control)this.metroButton3);
            ((Control)this.metroTabPage2).Controls.Add((Control)this.metroButton2);
            ((Control)this.metroTabPage2).Controls.Add((Control)this.metroLabel2);
            ((Control)this.metroTabPage2).Controls.Add((Control)this.metroComboBox1);
            ((Control)this.metroTabPage2).Controls.Add((Control)this.metroTextBox1);
            ((Control)this.metroTabPage2).Controls.Add((Control)this.metroLabel1);
            this.metroTabPage2.HorizontalScrollbarBarColor = true;
            this.metroTabPage2.HorizontalScrollbarHighlightOnWheel = false;
            this.metroTabPage2.HorizontalScrollbarSize = 10;
            ((TabPage)this.metroTabPage2).Location = new Point(4, 38);
            ((Control)this.metroTabPage2).Name = "metroTabPage2";
            ((Control)this.metroTabPage2).Size = new Size(949, 449);
            ((TabPage)this.metroTabPage2).TabIndex = 1;
            ((Control)this.metroTabPage2).Text = "Category Master";
            this.metroTabPage2.VerticalScrollbarBarColor = true;
            this.metroTabPage2.VerticalScrollbarHighlightOnWheel = false;
            this.metroTabPage2.VerticalScrollbarSize = 10;
            this.metroTextBox1.CharacterCasing = CharacterCasing.Upper;
            this.metroTextBox1.CustomButton.Image = null;
            ((Control)this.metroTextBox1.CustomButton).Location = new Point(497, 2);
            ((Control)this.metroTextBox1.CustomButton).Name = "";
            ((Control)this.metroTextBox1.CustomButton).Size = new Size(25, 25);
            this.metroTextBox1.CustomButton.Style = MetroColorStyle.Blue;
            ((Control)this.metroTextBox1.CustomButton).TabIndex = 1;
            this.metroTextBox1.CustomButton.Theme = MetroThemeStyle.Light;
            this.metroTextBox1.CustomButton.UseSelectable = true;
            ((Control)this.metroTextBox1.CustomButton).Visible = false;
            this.metroTextBox1.FontSize = MetroTextBoxSize.Medium;
            this.metroTextBox1.Lines = new string[0];
            ((Control)this.metroTextBox1).Location = new Point(3, 47);
            this.metroTextBox1.MaxLength = 32767;
            ((Control)this.metroTextBox1).Name = "metroTextBox1";
            this.metroTextBox1.PasswordChar = char.MinValue;
            this.metroTextBox1.ScrollBars = ScrollBars.None;
            this.metroTextBox1.SelectedText = "";
            this.metroTextBox1.SelectionLength = 0;
            this.metroTextBox1.SelectionStart = 0;
            this.metroTextBox1.ShortcutsEnabled = true;
            ((Control)this.metroTextBox1).Size = new Size(525, 30);
            ((Control)this.metroTextBox1).TabIndex = 26;
            this.metroTextBox1.UseSelectable = true;
            this.metroTextBox1.WaterMarkColor = Color.FromArgb(109, 109, 109);
            this.metroTextBox1.WaterMarkFont = new Font("Segoe UI", 12f, FontStyle.Italic, GraphicsUnit.Pixel);
            ((Control)this.metroLabel1).AutoSize = true;
            this.metroLabel1.FontWeight = MetroLabelWeight.Regular;
            ((Control)this.metroLabel1).Location = new Point(3, 24);
            ((Control)this.metroLabel1).Name = "metroLabel1";
            ((Control)this.metroLabel1).Size = new Size(113, 20);
            ((Control)this.metroLabel1).TabIndex = 25;
            ((Control)this.metroLabel1).Text = "Category Name";
            ((Control)this.metroLabel2).AutoSize = true;
            this.metroLabel2.FontWeight = MetroLabelWeight.Regular;
            ((Control)this.metroLabel2).Location = new Point(3, 95);
            ((Control)this.metroLabel2).Name = "metroLabel2";
            ((Control)this.metroLabel2).Size = new Size(114, 20);
            ((Control)this.metroLabel2).TabIndex = 28;
            ((Control)this.metroLabel2).Text = "Parent Category";
            this.metroComboBox1.FormattingEnabled = true;
            this.metroComboBox1.ItemHeight = 24;
            ((Control)this.metroComboBox1).Location = new Point(3, 128);
            ((Control)this.metroComboBox1).Name = "metroComboBox1";
            ((Control)this.metroComboBox1).Size = new Size(525, 30);
            ((Control)this.metroComboBox1).TabIndex = 27;
            this.metroComboBox1.UseSelectable = true;
            ((Control)this.metroButton2).Location = new Point(3, 201);
            ((Control)this.metroButton2).Name = "metroButton2";
            ((Control)this.metroButton2).Size = new Size(148, 31);
            ((Control)this.metroButton2).TabIndex = 29;
            ((Control)this.metroButton2).Text = "Refresh";
            this.metroButton2.UseSelectable = true;
            ((Control)this.metroButton2).Click += new EventHandler(this.metroButton2_Click);
            ((Control)this.metroButton3).Location = new Point(157, 201);
            ((Control)this.metroButton3).Name = "metroButton3";
            ((Control)this.metroButton3).Size = new Size(148, 31);
            ((Control)this.metroButton3).TabIndex = 30;
            ((Control)this.metroButton3).Text = "Delete ";
            this.metroButton3.UseSelectable = true;
            ((Control)this.metroButton3).Click += new EventHandler(this.metroButton3_Click);
            ((Control)this.metroButton4).Location = new Point(311, 201);
            ((Control)this.metroButton4).Name = "metroButton4";
            ((Control)this.metroButton4).Size = new Size(217, 31);
            ((Control)this.metroButton4).TabIndex = 31;
            ((Control)this.metroButton4).Text = "Save ";
            this.metroButton4.UseSelectable = true;
            ((Control)this.metroButton4).Click += new EventHandler(this.metroButton4_Click);
            this.AutoScaleDimensions = new SizeF(8f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1003, 623);
            this.Controls.Add((Control)this.metroTabControl1);
            this.Controls.Add((Control)this.metroButton1);
            this.Name = "CategoryMaster";
            this.Text = "CategoryMaster";
            this.Load += new EventHandler(this.CategoryMaster_Load);
            ((ISupportInitialize)this.dataGridView1).EndInit();
            ((Control)this.metroTabControl1).ResumeLayout(false);
            ((Control)this.metroTabPage1).ResumeLayout(false);
            ((Control)this.metroTabPage2).ResumeLayout(false);
            ((Control)this.metroTabPage2).PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
