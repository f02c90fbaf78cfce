namespace PELDEBEX.Client.Entity.Summary
{
    partial class CtrlItemsView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PELDEBEX.Client.Language.LanguageService.LanguageChanged -= LanguageService_LanguageChanged;
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_gvwGridControl = new DevExpress.XtraGrid.GridControl();
            this.m_gvwItems = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colImage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPictureEdit = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.colSubject = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colOwner = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemDateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.colId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colItemType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.repositoryItemCalcEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.repositoryItemSpinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemMRUEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMRUEdit();
            this.repositoryItemImageEdit = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gvwGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gvwItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMRUEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // m_gvwGridControl
            // 
            this.m_gvwGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gvwGridControl.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            this.m_gvwGridControl.EmbeddedNavigator.Buttons.Edit.ImageIndex = 0;
            this.m_gvwGridControl.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            this.m_gvwGridControl.Location = new System.Drawing.Point(0, 0);
            this.m_gvwGridControl.MainView = this.m_gvwItems;
            this.m_gvwGridControl.Name = s_31;
            this.m_gvwGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemLookUpEdit,
            this.repositoryItemCalcEdit,
            this.repositoryItemSpinEdit,
            this.repositoryItemTextEdit,
            this.repositoryItemMRUEdit,
            this.repositoryItemPictureEdit,
            this.repositoryItemDateEdit,
            this.repositoryItemImageEdit});
            this.m_gvwGridControl.Size = new System.Drawing.Size(721, 446);
            this.m_gvwGridControl.TabIndex = 5;
            this.m_gvwGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_gvwItems});
            // 
            // m_gvwItems
            // 
            this.m_gvwItems.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colImage,
            this.colSubject,
            this.colOwner,
            this.colDate,
            this.colId,
            this.colItemType});
            this.m_gvwItems.GridControl = this.m_gvwGridControl;
            this.m_gvwItems.GroupSummary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Count, s_32, null, "")});
            this.m_gvwItems.Name = s_33;
            this.m_gvwItems.OptionsDetail.AllowZoomDetail = false;
            this.m_gvwItems.OptionsDetail.EnableMasterViewMode = false;
            this.m_gvwItems.OptionsDetail.ShowDetailTabs = false;
            this.m_gvwItems.OptionsDetail.SmartDetailExpand = false;
            this.m_gvwItems.OptionsView.ShowDetailButtons = false;
            this.m_gvwItems.OptionsView.ShowGroupPanel = false;
            this.m_gvwItems.OptionsView.ShowIndicator = false;
            // 
            // colImage
            // 
            this.colImage.Caption = s_5;
            this.colImage.ColumnEdit = this.repositoryItemPictureEdit;
            this.colImage.FieldName = s_5;
            this.colImage.Name = s_34;
            this.colImage.OptionsColumn.AllowEdit = false;
            this.colImage.OptionsColumn.AllowFocus = false;
            this.colImage.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colImage.OptionsColumn.AllowIncrementalSearch = false;
            this.colImage.OptionsColumn.AllowMove = false;
            this.colImage.OptionsColumn.AllowShowHide = false;
            this.colImage.OptionsColumn.AllowSize = false;
            this.colImage.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colImage.OptionsColumn.FixedWidth = true;
            this.colImage.OptionsColumn.TabStop = false;
            this.colImage.Visible = true;
            this.colImage.VisibleIndex = 0;
            this.colImage.Width = 35;
            // 
            // repositoryItemPictureEdit
            // 
            this.repositoryItemPictureEdit.Name = s_35;
            // 
            // colSubject
            // 
            this.colSubject.Caption = s_2;
            this.colSubject.FieldName = s_2;
            this.colSubject.Name = s_36;
            this.colSubject.OptionsColumn.AllowEdit = false;
            this.colSubject.OptionsColumn.AllowFocus = false;
            this.colSubject.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.colSubject.OptionsColumn.AllowIncrementalSearch = false;
            this.colSubject.OptionsColumn.AllowMove = false;
            this.colSubject.OptionsColumn.AllowShowHide = false;
            this.colSubject.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colSubject.OptionsColumn.TabStop = false;
            this.colSubject.Visible = true;
            this.colSubject.VisibleIndex = 1;
            this.colSubject.Width = 497;
            // 
            // colOwner
            // 
            this.colOwner.Caption = s_3;
            this.colOwner.FieldName = s_3;
            this.colOwner.Name = s_37;
            this.colOwner.OptionsColumn.AllowEdit = false;
            this.colOwner.OptionsColumn.AllowFocus = false;
            this.colOwner.OptionsColumn.AllowMove = false;
            this.colOwner.OptionsColumn.AllowShowHide = false;
            this.colOwner.Visible = true;
            this.colOwner.VisibleIndex = 2;
            this.colOwner.Width = 90;
            // 
            // colDate
            // 
            this.colDate.Caption = s_4;
            this.colDate.ColumnEdit = this.repositoryItemDateEdit;
            this.colDate.FieldName = s_4;
            this.colDate.Name = s_38;
            this.colDate.OptionsColumn.AllowEdit = false;
            this.colDate.OptionsColumn.AllowFocus = false;
            this.colDate.OptionsColumn.AllowMove = false;
            this.colDate.OptionsColumn.AllowShowHide = false;
            this.colDate.Visible = true;
            this.colDate.VisibleIndex = 3;
            this.colDate.Width = 97;
            // 
            // repositoryItemDateEdit
            // 
            this.repositoryItemDateEdit.AutoHeight = false;
            this.repositoryItemDateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemDateEdit.Name = s_39;
            // 
            // colId
            // 
            this.colId.Caption = s_1;
            this.colId.FieldName = s_1;
            this.colId.Name = s_40;
            this.colId.Width = 127;
            // 
            // colItemType
            // 
            this.colItemType.Caption = s_41;
            this.colItemType.FieldName = s_6;
            this.colItemType.Name = s_42;
            // 
            // repositoryItemLookUpEdit
            // 
            this.repositoryItemLookUpEdit.AutoHeight = false;
            this.repositoryItemLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo(s_43, s_44)});
            this.repositoryItemLookUpEdit.DisplayMember = s_43;
            this.repositoryItemLookUpEdit.DropDownRows = 10;
            this.repositoryItemLookUpEdit.Name = s_45;
            this.repositoryItemLookUpEdit.PopupWidth = 220;
            this.repositoryItemLookUpEdit.ValueMember = s_46;
            // 
            // repositoryItemCalcEdit
            // 
            this.repositoryItemCalcEdit.AutoHeight = false;
            this.repositoryItemCalcEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCalcEdit.Mask.EditMask = s_47;
            this.repositoryItemCalcEdit.Name = s_48;
            // 
            // repositoryItemSpinEdit
            // 
            this.repositoryItemSpinEdit.AutoHeight = false;
            this.repositoryItemSpinEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit.IsFloatValue = false;
            this.repositoryItemSpinEdit.Mask.EditMask = s_49;
            this.repositoryItemSpinEdit.Name = s_50;
            // 
            // repositoryItemTextEdit
            // 
            this.repositoryItemTextEdit.AutoHeight = false;
            this.repositoryItemTextEdit.Mask.EditMask = s_51;
            this.repositoryItemTextEdit.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.repositoryItemTextEdit.Name = s_52;
            // 
            // repositoryItemMRUEdit
            // 
            this.repositoryItemMRUEdit.AutoHeight = false;
            this.repositoryItemMRUEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemMRUEdit.Name = s_53;
            // 
            // repositoryItemImageEdit
            // 
            this.repositoryItemImageEdit.AutoHeight = false;
            this.repositoryItemImageEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageEdit.Name = s_54;
            // 
            // CtrlItemsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_gvwGridControl);
            this.Name = s_55;
            this.Size = new System.Drawing.Size(721, 446);
            ((System.ComponentModel.ISupportInitialize)(this.m_gvwGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gvwItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMRUEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraGrid.GridControl m_gvwGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView m_gvwItems;
        private DevExpress.XtraGrid.Columns.GridColumn colImage;
        private DevExpress.XtraGrid.Columns.GridColumn colSubject;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemMRUEdit repositoryItemMRUEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colItemType;
        private DevExpress.XtraGrid.Columns.GridColumn colOwner;
    }
}
