#pragma warning disable 1591

namespace PELDEBEX.Client.Entity.Summary {
    partial class ctrlItemsView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.m_gvwItems = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_colType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemPictureEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit();
            this.m_colSubject = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_colDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.m_colId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.repositoryItemCalcEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemMRUEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMRUEdit();
            this.m_repImageEdit = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.m_colItemType = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gvwItems)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMRUEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repImageEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.EmbeddedNavigator.Buttons.CancelEdit.Visible = false;
            this.gridControl1.EmbeddedNavigator.Buttons.Edit.ImageIndex = 0;
            this.gridControl1.EmbeddedNavigator.Buttons.EndEdit.Visible = false;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.m_gvwItems;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemLookUpEdit1,
            this.repositoryItemCalcEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemTextEdit1,
            this.repositoryItemMRUEdit1,
            this.repositoryItemPictureEdit1,
            this.repositoryItemDateEdit1,
            this.m_repImageEdit});
            this.gridControl1.Size = new System.Drawing.Size(721, 446);
            this.gridControl1.TabIndex = 5;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_gvwItems});
            // 
            // m_gvwItems
            // 
            this.m_gvwItems.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_colType,
            this.m_colSubject,
            this.m_colDate,
            this.m_colId,
            this.m_colItemType});
            this.m_gvwItems.GridControl = this.gridControl1;
            this.m_gvwItems.GroupSummary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Count, "OrderID", null, "")});
            this.m_gvwItems.Name = "m_gvwItems";
            this.m_gvwItems.OptionsDetail.AllowZoomDetail = false;
            this.m_gvwItems.OptionsDetail.EnableMasterViewMode = false;
            this.m_gvwItems.OptionsDetail.ShowDetailTabs = false;
            this.m_gvwItems.OptionsDetail.SmartDetailExpand = false;
            this.m_gvwItems.OptionsView.ShowDetailButtons = false;
            this.m_gvwItems.OptionsView.ShowGroupPanel = false;
            this.m_gvwItems.OptionsView.ShowIndicator = false;
            // 
            // m_colType
            // 
            this.m_colType.Caption = "Type";
            this.m_colType.ColumnEdit = this.repositoryItemPictureEdit1;
            this.m_colType.FieldName = "Type";
            this.m_colType.Name = "m_colType";
            this.m_colType.OptionsColumn.AllowEdit = false;
            this.m_colType.OptionsColumn.AllowFocus = false;
            this.m_colType.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.m_colType.OptionsColumn.AllowIncrementalSearch = false;
            this.m_colType.OptionsColumn.AllowMove = false;
            this.m_colType.OptionsColumn.AllowShowHide = false;
            this.m_colType.OptionsColumn.AllowSize = false;
            this.m_colType.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.m_colType.OptionsColumn.FixedWidth = true;
            this.m_colType.OptionsColumn.TabStop = false;
            this.m_colType.Visible = true;
            this.m_colType.VisibleIndex = 0;
            this.m_colType.Width = 35;
            // 
            // repositoryItemPictureEdit1
            // 
            this.repositoryItemPictureEdit1.Name = "repositoryItemPictureEdit1";
            // 
            // m_colSubject
            // 
            this.m_colSubject.Caption = "Subject";
            this.m_colSubject.FieldName = "Subject";
            this.m_colSubject.Name = "m_colSubject";
            this.m_colSubject.OptionsColumn.AllowEdit = false;
            this.m_colSubject.OptionsColumn.AllowFocus = false;
            this.m_colSubject.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
            this.m_colSubject.OptionsColumn.AllowIncrementalSearch = false;
            this.m_colSubject.OptionsColumn.AllowMove = false;
            this.m_colSubject.OptionsColumn.AllowShowHide = false;
            this.m_colSubject.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.m_colSubject.OptionsColumn.TabStop = false;
            this.m_colSubject.Visible = true;
            this.m_colSubject.VisibleIndex = 1;
            this.m_colSubject.Width = 468;
            // 
            // m_colDate
            // 
            this.m_colDate.Caption = "Date";
            this.m_colDate.ColumnEdit = this.repositoryItemDateEdit1;
            this.m_colDate.FieldName = "Date";
            this.m_colDate.Name = "m_colDate";
            this.m_colDate.OptionsColumn.AllowEdit = false;
            this.m_colDate.OptionsColumn.AllowFocus = false;
            this.m_colDate.OptionsColumn.AllowMove = false;
            this.m_colDate.OptionsColumn.AllowShowHide = false;
            this.m_colDate.Visible = true;
            this.m_colDate.VisibleIndex = 2;
            this.m_colDate.Width = 100;
            // 
            // repositoryItemDateEdit1
            // 
            this.repositoryItemDateEdit1.AutoHeight = false;
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            this.repositoryItemDateEdit1.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            // 
            // m_colId
            // 
            this.m_colId.Caption = "Id";
            this.m_colId.FieldName = "Id";
            this.m_colId.Name = "m_colId";
            this.m_colId.Width = 127;
            // 
            // repositoryItemLookUpEdit1
            // 
            this.repositoryItemLookUpEdit1.AutoHeight = false;
            this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEdit1.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ProductName", "Product Name")});
            this.repositoryItemLookUpEdit1.DisplayMember = "ProductName";
            this.repositoryItemLookUpEdit1.DropDownRows = 10;
            this.repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
            this.repositoryItemLookUpEdit1.PopupWidth = 220;
            this.repositoryItemLookUpEdit1.ValueMember = "ProductID";
            // 
            // repositoryItemCalcEdit1
            // 
            this.repositoryItemCalcEdit1.AutoHeight = false;
            this.repositoryItemCalcEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCalcEdit1.Mask.EditMask = "c";
            this.repositoryItemCalcEdit1.Name = "repositoryItemCalcEdit1";
            // 
            // repositoryItemSpinEdit1
            // 
            this.repositoryItemSpinEdit1.AutoHeight = false;
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = "N00";
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.Mask.EditMask = "p";
            this.repositoryItemTextEdit1.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemMRUEdit1
            // 
            this.repositoryItemMRUEdit1.AutoHeight = false;
            this.repositoryItemMRUEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemMRUEdit1.Name = "repositoryItemMRUEdit1";
            // 
            // m_repImageEdit
            // 
            this.m_repImageEdit.AutoHeight = false;
            this.m_repImageEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.m_repImageEdit.Name = "m_repImageEdit";
            // 
            // m_colItemType
            // 
            this.m_colItemType.Caption = "gridColumn1";
            this.m_colItemType.FieldName = "ItemType";
            this.m_colItemType.Name = "m_colItemType";
            // 
            // ctrlItemsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Name = "ctrlItemsView";
            this.Size = new System.Drawing.Size(721, 446);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_gvwItems)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPictureEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCalcEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMRUEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_repImageEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView m_gvwItems;
        private DevExpress.XtraGrid.Columns.GridColumn m_colType;
        private DevExpress.XtraGrid.Columns.GridColumn m_colSubject;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn m_colDate;
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn m_colId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemMRUEdit repositoryItemMRUEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit m_repImageEdit;
        private DevExpress.XtraGrid.Columns.GridColumn m_colItemType;
    }
}

#pragma warning restore 1591
