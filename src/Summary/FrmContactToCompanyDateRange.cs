/*
 * Shows a contact's company date ranges in an editable DevExpress grid and works on copies of
 * them. The constructor copies every incoming range into EditDateRanges, builds the controls, maps
 * the columns to properties and wires the event handlers. On Load the grid is bound to
 * EditDateRanges, so typing in cells and the New and Delete buttons all change that one list. OK
 * and Cancel only set DialogResult, and the caller reads EditDateRanges afterwards.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PELDEBEX.Client.Framework;
using PELDEBEX.ServerCluster.Module;

namespace PELDEBEX.Client.Entity.Summary
{
    public class FrmContactToCompanyDateRange : BaseForm
    {
        readonly string firstName;
        readonly string lastName;
        private IContainer components;
        private BindingSource BDSOriginal;
        private SimpleButton simpleButtonNew;
        private SimpleButton simpleButtonCancel;
        private SimpleButton simpleButtonOK;
        private SimpleButton simpleButtonDelete;
        private GridColumn DateRange_Comment;
        private GridColumn DateRange_EndDate;
        private GridColumn DateRange_StartDate;
        private GridControl GridControlOriginal;
        private GridView GridViewOriginal;
        private RepositoryItemDateEdit repositoryItemDateEditEnd;
        private RepositoryItemDateEdit repositoryItemDateEditStart;
        private RepositoryItemMemoExEdit repositoryItemMemoExEditComment;
        private GridColumn DateRange_ContactFirstName;
        private RepositoryItemTextEdit repositoryItemTextEditFirstName;
        private GridColumn DateRange_ContactLastName;
        private RepositoryItemTextEdit repositoryItemTextEditLastName;
        public IList<ContactToCompanyDateRange> EditDateRanges { get; set; }
        public FrmContactToCompanyDateRange(IList<ContactToCompanyDateRange> dateRanges, string firstName, string lastName)
        {
            InitializeComponent();
            this.firstName = firstName;
            this.lastName = lastName;
            // Each range is rebuilt field by field, so edits never reach the caller's objects. A
            // null dateRanges makes Select throw.
            this.EditDateRanges = dateRanges.Select((m) => new ContactToCompanyDateRange
            {
                ContactFirstName = m.ContactFirstName,
                ContactLastName = m.ContactLastName,
                StartDate = m.StartDate,
                EndDate = m.EndDate,
                Comment = m.Comment
            }).ToList();

            // InitializeComponent must run first, because the next two calls use the controls it
            // creates.
            this.FormLoad();
            this.InitializeComponents();
            this.GetEventAttach();
        }

        private void FormLoad()
        {
            this.SuspendLayout();
            this.ResumeLayout();
            this.PerformLayout();
        }

        private void InitializeComponents()
        {
            // This empty list is a placeholder until the Load handler swaps in EditDateRanges.
            this.BDSOriginal.DataSource = new List<ContactToCompanyDateRange>() { };
            // InitializeComponent sets no FieldName, so these lines are what bind each column.
            // Using nameof keeps the binding right if a property is renamed.
            this.DateRange_ContactFirstName.FieldName = nameof(ContactToCompanyDateRange.ContactFirstName);
            this.DateRange_ContactLastName.FieldName = nameof(ContactToCompanyDateRange.ContactLastName);
            this.DateRange_StartDate.FieldName = nameof(ContactToCompanyDateRange.StartDate);
            this.DateRange_EndDate.FieldName = nameof(ContactToCompanyDateRange.EndDate);
            this.DateRange_Comment.FieldName = nameof(ContactToCompanyDateRange.Comment);
        }

        private void GetEventAttach()
        {
            this.Load += FrmContactToCompanyDateRange_Load;
            this.simpleButtonNew.Click += SimpleButtonNew_Click;
            this.simpleButtonDelete.Click += SimpleButtonDelete_Click;
            this.simpleButtonOK.Click += SimpleButtonOK_Click;
            this.simpleButtonCancel.Click += SimpleButtonCancel_Click;
        }

        private void SimpleButtonCancel_Click(object sender, EventArgs e)
        {
            // On a modal form, setting DialogResult closes the form. The Cancel button's own
            // DialogResult property does the same.
            DialogResult = DialogResult.Cancel;
        }

        private void SimpleButtonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void FrmContactToCompanyDateRange_Load(object sender, EventArgs e)
        {
            // Binding this exact list instance means New and Delete can change EditDateRanges and
            // then only need RefreshData.
            this.BDSOriginal.DataSource = this.EditDateRanges;
        }

        private void SimpleButtonDelete_Click(object sender, EventArgs e)
        {
            // Row handles are read before anything is removed. Removing while reading would shift
            // the handles: with rows 0 and 1 selected, deleting row 0 first turns old row 1 into
            // row 0.
            int[] selectRows = this.GridViewOriginal.GetSelectedRows();
            // If the source is not a list of ranges, an empty list is used and nothing is removed.
            IList<ContactToCompanyDateRange> dateRanges = this.BDSOriginal.DataSource as IList<ContactToCompanyDateRange> ?? new List<ContactToCompanyDateRange>();
            List<ContactToCompanyDateRange> selectedDateRanges = new List<ContactToCompanyDateRange>();
            foreach (int selectRow in selectRows)
            {
                ContactToCompanyDateRange dateRange = this.GridViewOriginal.GetRow(selectRow) as ContactToCompanyDateRange;
                // Handles that do not resolve to a ContactToCompanyDateRange are skipped.
                if (dateRange != null)
                {
                    selectedDateRanges.Add(dateRange);
                }
            }
            foreach (ContactToCompanyDateRange dateRange in selectedDateRanges)
            {
                dateRanges.Remove(dateRange);
            }
            // A List<T> sends no change notifications, so the grid only shows the removal after
            // this refresh.
            this.GridViewOriginal.RefreshData();
        }

        private void SimpleButtonNew_Click(object sender, EventArgs e)
        {
            var newDateRange = new ContactToCompanyDateRange();
            newDateRange.ContactFirstName = this.firstName;
            newDateRange.ContactLastName = this.lastName;
            // The start date is today with no time part, and EndDate keeps its default value.
            newDateRange.StartDate = DateTime.Now.Date;
            this.EditDateRanges.Add(newDateRange);
            this.GridViewOriginal.RefreshData();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// MultiSelect is enabled on the view, which lets Delete remove several rows at once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmContactToCompanyDateRange));
            this.simpleButtonNew = new SimpleButton();
            this.simpleButtonDelete = new SimpleButton();
            this.GridControlOriginal = new GridControl();
            this.BDSOriginal = new BindingSource(this.components);
            this.GridViewOriginal = new GridView();
            this.DateRange_StartDate = new GridColumn();
            this.repositoryItemDateEditStart = new RepositoryItemDateEdit();
            this.DateRange_EndDate = new GridColumn();
            this.repositoryItemDateEditEnd = new RepositoryItemDateEdit();
            this.DateRange_Comment = new GridColumn();
            this.repositoryItemMemoExEditComment = new RepositoryItemMemoExEdit();
            this.simpleButtonOK = new SimpleButton();
            this.simpleButtonCancel = new SimpleButton();
            this.DateRange_ContactFirstName = new GridColumn();
            this.DateRange_ContactLastName = new GridColumn();
            this.repositoryItemTextEditFirstName = new RepositoryItemTextEdit();
            this.repositoryItemTextEditLastName = new RepositoryItemTextEdit();
            ((ISupportInitialize)this.GridControlOriginal).BeginInit();
            ((ISupportInitialize)this.BDSOriginal).BeginInit();
            ((ISupportInitialize)this.GridViewOriginal).BeginInit();
            ((ISupportInitialize)this.repositoryItemDateEditStart).BeginInit();
            ((ISupportInitialize)this.repositoryItemDateEditStart.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)this.repositoryItemDateEditEnd).BeginInit();
            ((ISupportInitialize)this.repositoryItemDateEditEnd.CalendarTimeProperties).BeginInit();
            ((ISupportInitialize)this.repositoryItemMemoExEditComment).BeginInit();
            ((ISupportInitialize)this.repositoryItemTextEditFirstName).BeginInit();
            ((ISupportInitialize)this.repositoryItemTextEditLastName).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonNew
            // 
            this.simpleButtonNew.ButtonStyle = BorderStyles.Flat;
            this.simpleButtonNew.ImageLocation = ImageLocation.TopCenter;
            this.simpleButtonNew.Location = new Point(12, 12);
            this.simpleButtonNew.Name = "simpleButtonNew";
            this.simpleButtonNew.Size = new Size(101, 20);
            this.simpleButtonNew.TabIndex = 29;
            this.simpleButtonNew.Text = "New";
            // 
            // simpleButtonDelete
            // 
            this.simpleButtonDelete.ButtonStyle = BorderStyles.Flat;
            this.simpleButtonDelete.Location = new Point(119, 12);
            this.simpleButtonDelete.Name = "simpleButtonDelete";
            this.simpleButtonDelete.Size = new Size(101, 20);
            this.simpleButtonDelete.TabIndex = 30;
            this.simpleButtonDelete.Text = "Delete";
            // 
            // GridControlOriginal
            // 
            this.GridControlOriginal.DataSource = this.BDSOriginal;
            this.GridControlOriginal.Location = new Point(12, 38);
            this.GridControlOriginal.MainView = this.GridViewOriginal;
            this.GridControlOriginal.Name = "GridControlOriginal";
            this.GridControlOriginal.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemDateEditStart,
            this.repositoryItemDateEditEnd,
            this.repositoryItemMemoExEditComment,
            this.repositoryItemTextEditFirstName,
            this.repositoryItemTextEditLastName});
            this.GridControlOriginal.Size = new Size(749, 383);
            this.GridControlOriginal.TabIndex = 31;
            this.GridControlOriginal.ViewCollection.AddRange(new BaseView[] {
            this.GridViewOriginal});
            // 
            // GridViewOriginal
            // 
            this.GridViewOriginal.Columns.AddRange(new GridColumn[] {
            this.DateRange_ContactFirstName,
            this.DateRange_ContactLastName,
            this.DateRange_StartDate,
            this.DateRange_EndDate,
            this.DateRange_Comment});
            this.GridViewOriginal.GridControl = this.GridControlOriginal;
            this.GridViewOriginal.Name = "GridViewOriginal";
            this.GridViewOriginal.OptionsCustomization.AllowColumnMoving = false;
            this.GridViewOriginal.OptionsCustomization.AllowFilter = false;
            this.GridViewOriginal.OptionsCustomization.AllowGroup = false;
            this.GridViewOriginal.OptionsCustomization.AllowQuickHideColumns = false;
            this.GridViewOriginal.OptionsDetail.AllowZoomDetail = false;
            this.GridViewOriginal.OptionsDetail.EnableMasterViewMode = false;
            this.GridViewOriginal.OptionsDetail.ShowDetailTabs = false;
            this.GridViewOriginal.OptionsDetail.SmartDetailExpand = false;
            this.GridViewOriginal.OptionsFilter.AllowColumnMRUFilterList = false;
            this.GridViewOriginal.OptionsFilter.AllowFilterEditor = false;
            this.GridViewOriginal.OptionsFilter.AllowFilterIncrementalSearch = false;
            this.GridViewOriginal.OptionsFilter.AllowMRUFilterList = false;
            this.GridViewOriginal.OptionsFind.AllowFindPanel = false;
            this.GridViewOriginal.OptionsLayout.StoreDataSettings = false;
            this.GridViewOriginal.OptionsMenu.EnableColumnMenu = false;
            this.GridViewOriginal.OptionsMenu.EnableFooterMenu = false;
            this.GridViewOriginal.OptionsMenu.EnableGroupPanelMenu = false;
            this.GridViewOriginal.OptionsSelection.MultiSelect = true;
            this.GridViewOriginal.OptionsView.ShowDetailButtons = false;
            this.GridViewOriginal.OptionsView.ShowGroupExpandCollapseButtons = false;
            this.GridViewOriginal.OptionsView.ShowGroupPanel = false;
            // 
            // DateRange_StartDate
            // 
            this.DateRange_StartDate.Caption = "Start date";
            this.DateRange_StartDate.ColumnEdit = this.repositoryItemDateEditStart;
            this.DateRange_StartDate.MaxWidth = 120;
            this.DateRange_StartDate.MinWidth = 120;
            this.DateRange_StartDate.Name = "DateRange_StartDate";
            this.DateRange_StartDate.Visible = true;
            this.DateRange_StartDate.VisibleIndex = 2;
            this.DateRange_StartDate.Width = 120;
            // 
            // repositoryItemDateEditStart
            // 
            this.repositoryItemDateEditStart.AutoHeight = false;
            this.repositoryItemDateEditStart.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.repositoryItemDateEditStart.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.repositoryItemDateEditStart.Name = "repositoryItemDateEditStart";
            // 
            // DateRange_EndDate
            // 
            this.DateRange_EndDate.Caption = "End date";
            this.DateRange_EndDate.ColumnEdit = this.repositoryItemDateEditEnd;
            this.DateRange_EndDate.MaxWidth = 120;
            this.DateRange_EndDate.MinWidth = 120;
            this.DateRange_EndDate.Name = "DateRange_EndDate";
            this.DateRange_EndDate.Visible = true;
            this.DateRange_EndDate.VisibleIndex = 3;
            this.DateRange_EndDate.Width = 120;
            // 
            // repositoryItemDateEditEnd
            // 
            this.repositoryItemDateEditEnd.AutoHeight = false;
            this.repositoryItemDateEditEnd.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.repositoryItemDateEditEnd.CalendarTimeProperties.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.repositoryItemDateEditEnd.Name = "repositoryItemDateEditEnd";
            // 
            // DateRange_Comment
            // 
            this.DateRange_Comment.Caption = "Comment";
            this.DateRange_Comment.ColumnEdit = this.repositoryItemMemoExEditComment;
            this.DateRange_Comment.Name = "DateRange_Comment";
            this.DateRange_Comment.Visible = true;
            this.DateRange_Comment.VisibleIndex = 4;
            // 
            // repositoryItemMemoExEditComment
            // 
            this.repositoryItemMemoExEditComment.AutoHeight = false;
            this.repositoryItemMemoExEditComment.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.repositoryItemMemoExEditComment.Name = "repositoryItemMemoExEditComment";
            this.repositoryItemMemoExEditComment.PopupFormSize = new Size(350, 0);
            this.repositoryItemMemoExEditComment.ShowIcon = false;
            // 
            // simpleButtonOK
            // 
            this.simpleButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.simpleButtonOK.Location = new Point(605, 428);
            this.simpleButtonOK.Name = "simpleButtonOK";
            this.simpleButtonOK.Size = new Size(75, 24);
            this.simpleButtonOK.TabIndex = 33;
            this.simpleButtonOK.Text = "OK";
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.simpleButtonCancel.DialogResult = DialogResult.Cancel;
            this.simpleButtonCancel.Location = new Point(686, 428);
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Size = new Size(75, 24);
            this.simpleButtonCancel.TabIndex = 32;
            this.simpleButtonCancel.Text = "Cancel";
            // 
            // DateRange_ContactFirstName
            // 
            this.DateRange_ContactFirstName.Caption = "First name";
            this.DateRange_ContactFirstName.ColumnEdit = this.repositoryItemTextEditFirstName;
            this.DateRange_ContactFirstName.MaxWidth = 160;
            this.DateRange_ContactFirstName.MinWidth = 160;
            this.DateRange_ContactFirstName.Name = "DateRange_ContactFirstName";
            this.DateRange_ContactFirstName.Visible = true;
            this.DateRange_ContactFirstName.VisibleIndex = 0;
            this.DateRange_ContactFirstName.Width = 160;
            // 
            // DateRange_ContactLastName
            // 
            this.DateRange_ContactLastName.Caption = "Last name";
            this.DateRange_ContactLastName.ColumnEdit = this.repositoryItemTextEditLastName;
            this.DateRange_ContactLastName.MaxWidth = 160;
            this.DateRange_ContactLastName.MinWidth = 160;
            this.DateRange_ContactLastName.Name = "DateRange_ContactLastName";
            this.DateRange_ContactLastName.Visible = true;
            this.DateRange_ContactLastName.VisibleIndex = 1;
            this.DateRange_ContactLastName.Width = 160;
            // 
            // repositoryItemTextEditFirstName
            // 
            this.repositoryItemTextEditFirstName.AutoHeight = false;
            this.repositoryItemTextEditFirstName.Name = "repositoryItemTextEditFirstName";
            // 
            // repositoryItemTextEditLastName
            // 
            this.repositoryItemTextEditLastName.AutoHeight = false;
            this.repositoryItemTextEditLastName.Name = "repositoryItemTextEditLastName";
            // 
            // FrmContactToCompanyDateRange
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(774, 466);
            this.Controls.Add(this.simpleButtonOK);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.GridControlOriginal);
            this.Controls.Add(this.simpleButtonNew);
            this.Controls.Add(this.simpleButtonDelete);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmContactToCompanyDateRange";
            this.Text = "Company membership periods";
            ((ISupportInitialize)this.GridControlOriginal).EndInit();
            ((ISupportInitialize)this.BDSOriginal).EndInit();
            ((ISupportInitialize)this.GridViewOriginal).EndInit();
            ((ISupportInitialize)this.repositoryItemDateEditStart.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)this.repositoryItemDateEditStart).EndInit();
            ((ISupportInitialize)this.repositoryItemDateEditEnd.CalendarTimeProperties).EndInit();
            ((ISupportInitialize)this.repositoryItemDateEditEnd).EndInit();
            ((ISupportInitialize)this.repositoryItemMemoExEditComment).EndInit();
            ((ISupportInitialize)this.repositoryItemTextEditFirstName).EndInit();
            ((ISupportInitialize)this.repositoryItemTextEditLastName).EndInit();
            this.ResumeLayout(false);
        }
    }
}
