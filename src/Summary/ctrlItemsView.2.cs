/*
 * Shows a list of items (notes, tasks, calendar entries, emails, opportunities) in a read-only
 * grid, with duplicates dropped and the control's height sized to the row count, and opens the
 * matching editor when a row is double-clicked. The constructor that takes arguments builds and
 * binds the table through InitControls and then wires the sort and double-click handlers. The
 * parameterless constructor only lays out the designer controls and leaves the grid without data.
 * When an editor action returns, most open helpers re-read the item from the server, write the new
 * subject and date into the same DataRow, and the double-click handler then refreshes the grid.
 * The Type column shows an icon but sorts by the integer ItemType stored beside it.
 */
#pragma warning disable 1591

using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;

using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;

namespace PELDEBEX.Client.Entity.Summary {
    public partial class ctrlItemsView : UserControl{
        private static readonly log4net.ILog m_logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #region Private Member Variables
        /// <summary>
        /// Passed as the parent module to every editor action launched from a double-click.
        /// </summary>
        private IModule m_parentModule;
        private MultiEntityArgs m_lastRequest;
        /// <summary>
        /// Source of the rows; InitControls does nothing when this is null or has no items.
        /// </summary>
        private ViewContent m_content;
        /// <summary>
        /// Table bound to the grid; its column names must match the designer FieldNames (Id,
        /// Subject, Date, Type, ItemType) or the grid columns show nothing.
        /// </summary>
        private System.Data.DataTable m_itemsData;
        /// <summary>
        /// Used as a set of item ids already added to the table; each key maps to itself.
        /// </summary>
        private System.Collections.Generic.IDictionary<Guid,Guid> m_itemIds;
        #endregion


        /// <summary>
        /// Designer-only path: no data, no sort handler and no double-click handling are set up.
        /// </summary>
        public ctrlItemsView() {
            InitializeComponent();
        }
         
        /// <summary>
        /// InitializeComponent must run first because InitControls reads the grid's row font and
        /// columns, and m_content must be assigned before InitControls reads it.
        /// </summary>
        public ctrlItemsView(IModule parentModule, MultiEntityArgs lastRequest, ViewContent content) {
            InitializeComponent();
            m_parentModule = parentModule;
            m_lastRequest = lastRequest;
            m_content = content;

            InitControls();
            InitEvents();
            RegisterHandlers();
        }

        #region Private Member Methods
        private void RegisterHandlers() {
        }
        /// <summary>
        /// CustomColumnSort fires only for columns whose SortMode is Custom, which InitControls
        /// sets for the Type column alone.
        /// </summary>
        private void InitEvents() {
            m_gvwItems.CustomColumnSort +=new CustomColumnSortEventHandler(m_gvwItems_CustomColumnSort);
            m_gvwItems.DoubleClick +=new EventHandler(m_gvwItems_DoubleClick);
        }

        /// <summary>
        /// Acts only when exactly one row is selected, but reads the row through the focused
        /// handle. The stored int ItemType is cast back to the enum to pick an editor; Attachment,
        /// Contact and Unknown open nothing, yet the grid is still refreshed.
        /// </summary>
        private void m_gvwItems_DoubleClick(object sender, EventArgs e) {
            if (m_gvwItems.SelectedRowsCount == 1) {
                int selection = m_gvwItems.GetSelectedRows()[0];
                System.Data.DataRow selectedRow = m_gvwItems.GetDataRow(m_gvwItems.FocusedRowHandle);
                // GetDataRow gives null for handles with no underlying data row, so such a
                // double-click does nothing.
                if (selectedRow == null) return;
                Guid id = (Guid)selectedRow["Id"];
                PELDEBEX.ServerCluster.Object.ItemType type = (PELDEBEX.ServerCluster.Object.ItemType)selectedRow["ItemType"];

                if (selectedRow != null) {
                    switch (type) {
                        case PELDEBEX.ServerCluster.Object.ItemType.Note:
                            OpenNote(m_parentModule, ref selectedRow);
                            break;
                        case PELDEBEX.ServerCluster.Object.ItemType.Task:
                            OpenTask(m_parentModule, ref selectedRow);
                            break;
                        case PELDEBEX.ServerCluster.Object.ItemType.Calendar:
                            OpenCalendar(m_parentModule, ref selectedRow);
                            break;
                        case PELDEBEX.ServerCluster.Object.ItemType.Email:
                            OpenEmail(m_parentModule, ref selectedRow);
                            break;
                        case PELDEBEX.ServerCluster.Object.ItemType.Opportunity:
                            OpenOpportunity(m_parentModule, ref selectedRow);
                            break;
                        case PELDEBEX.ServerCluster.Object.ItemType.Unknown: break;
                        case PELDEBEX.ServerCluster.Object.ItemType.Attachment: break;
                        case PELDEBEX.ServerCluster.Object.ItemType.Contact: break;
                    }
                    // Repaints the grid so the Subject and Date written by the open helpers
                    // appear; with the default date sort the edited row may move.
                    m_gvwItems.RefreshData();
                }
            }
        }
        /// <summary>
        /// Orders Type cells by the ItemType integer instead of the image. The list-source indexes
        /// address the bound DataView directly. Any exception is swallowed, and if it is thrown
        /// before Handled is set, the grid uses its own comparison for that pair.
        /// </summary>
        private void m_gvwItems_CustomColumnSort(object sender, CustomColumnSortEventArgs e) {
            try {
                if (e.Column.FieldName == m_colType.FieldName) {
                    System.Data.DataRowView drvXX = (m_gvwItems.DataSource as System.Data.DataView)[e.ListSourceRowIndex1];
                    System.Data.DataRowView drvYY = (m_gvwItems.DataSource as System.Data.DataView)[e.ListSourceRowIndex2];

                    // Without Handled set to true the grid ignores Result.
                    e.Handled = true;
                    int paymentXX = (int)drvXX["ItemType"];
                    int paymentYY = (int)drvYY["ItemType"];
                    // For ItemType values 1 and 4 the comparer returns a negative number, so the
                    // row with 1 sorts first in ascending order.
                    e.Result = System.Collections.Comparer.Default.Compare(paymentXX, paymentYY);
                }
            } catch {
            }
        }

        /// <summary>
        /// On empty or null content it returns before creating the table and the id set, so both
        /// stay null, the grid stays unbound and the height is unchanged.
        /// </summary>
        private void InitControls() {
            if (m_content == null || m_content.Items == null || m_content.Items.Count() == 0) return;

            //Set Height dynamically 
            System.Drawing.SizeF stringSize;
            int rowHeight;
            // A Graphics object is needed to measure the row font; row height is at least 20
            // pixels. For 7 items with a font measuring 13 pixels high: rowHeight = 20, Height =
            // 20 × (7 + 3) = 200. Count() includes duplicates that the loop skips, so the height
            // can exceed the rows actually shown.
            using (System.Drawing.Graphics g = this.CreateGraphics()) {
                stringSize = g.MeasureString("Text",m_gvwItems.Appearance.Row.Font);
                rowHeight = (int)(Math.Max(20, stringSize.Height));
                this.Height = rowHeight * (m_content.Items.Count() + 3); //Start with column header height
            }



            m_itemIds = new System.Collections.Generic.Dictionary<Guid, Guid>();

            //Create/Populate DataSource
            m_itemsData = new System.Data.DataTable();
            // The Id and ItemType columns are not set visible in the designer; they back the
            // double-click lookup and the custom Type sort.
            m_itemsData.Columns.Add("Id", typeof(Guid));
            m_itemsData.Columns.Add("Subject",typeof(String));
            m_itemsData.Columns.Add("Date",typeof(DateTime));
            m_itemsData.Columns.Add("Type", typeof(System.Drawing.Image));
            m_itemsData.Columns.Add("ItemType", typeof(int));

            foreach (var item in m_content.Items) {
                // When two items share an id, the first one is kept and later ones are skipped.
                if (m_itemIds.ContainsKey(item.Id)) {
                    continue;
                }

                System.Data.DataRow row = m_itemsData.NewRow();
                row["Id"] = item.Id;
                row["Subject"] = item.Subject;
                // Stored as an int so the custom sort can compare it and the double-click handler
                // can cast it back to the enum.
                row["ItemType"] = (int)item.ItemType;
                #region Icons
                // Attachment, Unknown and Contact get no image, leaving their Type cell DBNull.
                switch (item.ItemType) {
                    case PELDEBEX.ServerCluster.Object.ItemType.Calendar:
                        row["Type"] = Icon.ControlIconList.ImageList.Images[Icon.ControlIconList.Calendar];
                        break;
                    case PELDEBEX.ServerCluster.Object.ItemType.Note:
                        row["Type"] = Icon.ControlIconList.ImageList.Images[Icon.ControlIconList.Note];
                        break;
                    case PELDEBEX.ServerCluster.Object.ItemType.Task:
                        row["Type"] = Icon.ControlIconList.ImageList.Images[Icon.ControlIconList.Task];
                        break;
                    case PELDEBEX.ServerCluster.Object.ItemType.Email:
                        row["Type"] = Icon.ControlIconList.ImageList.Images[Icon.ControlIconList.Email];
                        break;
                    case PELDEBEX.ServerCluster.Object.ItemType.Opportunity:
                        row["Type"] = Icon.ControlIconList.ImageList.Images[Icon.ControlIconList.Opportunity];
                        break;
                    case PELDEBEX.ServerCluster.Object.ItemType.Attachment: break;
                    case PELDEBEX.ServerCluster.Object.ItemType.Unknown: break;
                    case PELDEBEX.ServerCluster.Object.ItemType.Contact: break;
                }
                #endregion
                // Shown in local time; the open helpers also convert the refreshed timestamp to
                // local time, so edited rows stay comparable.
                row["Date"] = item.Date.ToLocalTime();
                m_itemsData.Rows.Add(row);

                //Keep track of unique content
                m_itemIds[item.Id] = item.Id;
            }
            gridControl1.DataSource = m_itemsData;

            //Set Default Sort 
            m_colDate.SortOrder = ColumnSortOrder.Descending;
            // Routes Type column sorting through m_gvwItems_CustomColumnSort.
            m_colType.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
        }

        /// <summary>
        /// Reads the note with the first flag set, checks it out, and opens the note dialog. If the
        /// id returned by CheckOut equals the login user, the dialog is opened without the extra
        /// flag; otherwise it gets an extra true argument. Afterwards the note is read again with
        /// the flag cleared, and its subject and modification time are copied into the row.
        /// </summary>
        private void OpenNote(IModule parentModule, ref System.Data.DataRow row) {
            Guid id = (Guid)row["Id"];
            var noteDB = PELDEBEX.Client.Access.Proxy.ServerProvider.Server.NoteDB;
            PELDEBEX.ServerCluster.Note.NoteLong info = noteDB.Read(id,true);
            Guid checkoutId = noteDB.CheckOut(info.Note.Id);
            info.Note.CheckoutUserId = checkoutId;
            if (info.Note.CheckoutUserId == Global.Global.LoginUserId) {
                Actions.PerformAction("Note.Editor.Modules.NoteEditor", "Note.Editor.SupportedKeys.ViewNoteDialog", parentModule, new Framework.Note.Editor.EventArgs.ViewNoteArgs(info.Note.Id, info.Note.CommentId, info.TempLoc, info.Note.CreatedOn, info.Note.Subject));
            } 
            else { 
                Actions.PerformAction("Note.Editor.Modules.NoteEditor", "Note.Editor.SupportedKeys.ViewNoteDialog", parentModule, new Framework.Note.Editor.EventArgs.ViewNoteArgs(info.Note.Id, info.Note.CommentId, info.TempLoc, info.Note.CreatedOn, true, info.Note.Subject));
            }

            //Refresh row
            info = noteDB.Read(id, false);
            row["Subject"] = info.Note.Subject;
            row["Date"] = info.Note.ModifiedOn.ToLocalTime();
        }
        /// <summary>
        /// Uses the primary task viewer module, or creates one when none exists, opens the task
        /// with the login user and a true flag, then re-reads it to update the row's subject and
        /// timestamp.
        /// </summary>
        private void OpenTask(IModule parentModule, ref System.Data.DataRow row) {
            Guid id = (Guid)row["Id"];
            var info = PELDEBEX.Client.Access.Proxy.ServerProvider.Server.TaskDB.Read(id);
            IModule taskModule = Framework.ModuleInfoCollection.InstanceOf()["Task.Module.Viewer"].PrimaryModule;
            if (taskModule == null) taskModule = Framework.ModuleInfoCollection.InstanceOf()["Task.Module.Viewer"].CreateModule(true);
            Framework.Generic.NewEventArgs<PELDEBEX.ServerCluster.Task.Task> args = new Framework.Generic.NewEventArgs<PELDEBEX.ServerCluster.Task.Task>(info, Global.Global.LoginUserId, true);
            taskModule.PerformAction<PELDEBEX.ServerCluster.Task.Task, Framework.Generic.StandardKeys>(Framework.Generic.StandardKeys.Open, parentModule, args);

            //Refresh row
            info = PELDEBEX.Client.Access.Proxy.ServerProvider.Server.TaskDB.Read(id);
            row["Subject"] = info.Subject;
            row["Date"] = info.Timestamp.ToLocalTime();
        }
        /// <summary>
        /// Same steps as OpenTask, using the opportunity editor module; the row's Subject takes the
        /// opportunity Name.
        /// </summary>
        private void OpenOpportunity(IModule parentModule, ref System.Data.DataRow row) {
            Guid id = (Guid)row["Id"];
            var info = PELDEBEX.Client.Access.Proxy.ServerProvider.Server.OpportunityDB.Read(id);
            IModule taskModule = Framework.ModuleInfoCollection.InstanceOf()["Opportunity.Editor.Modules.OpportunityEditor"].PrimaryModule;
            if (taskModule == null) taskModule = Framework.ModuleInfoCollection.InstanceOf()["Opportunity.Editor.Modules.OpportunityEditor"].CreateModule(true);
            Framework.Generic.NewEventArgs<PELDEBEX.ServerCluster.Opportunity.Opportunity> args = new Framework.Generic.NewEventArgs<PELDEBEX.ServerCluster.Opportunity.Opportunity>(info, Global.Global.LoginUserId, true);
            taskModule.PerformAction<PELDEBEX.ServerCluster.Opportunity.Opportunity, Framework.Generic.StandardKeys>(Framework.Generic.StandardKeys.Open, parentModule, args);
       
            //Refresh row
            info = PELDEBEX.Client.Access.Proxy.ServerProvider.Server.OpportunityDB.Read(id);
            row["Subject"] = info.Name;
            row["Date"] = info.Timestamp.ToLocalTime();
        }
        /// <summary>
        /// Opens the appointment with the data read using the true flag, then re-reads with false
        /// and copies the calendar subject and modification time into the row.
        /// </summary>
        private void OpenCalendar(IModule parentModule, ref System.Data.DataRow row) {
            Guid id = (Guid)row["Id"];
            var info = PELDEBEX.Client.Access.Proxy.ServerProvider.Server.CalendarDB.Read(id, true);
            Actions.PerformAction("Calendar.Editor.Modules.CalendarEditor", "Calendar.Editor.SupportedKeys.ViewAppointment", parentModule, new Framework.Calendar.Editor.EventArgs.ViewAppointmentArgs(info.Calendar,info.TempLoc));
        
            //Refresh row
            info = PELDEBEX.Client.Access.Proxy.ServerProvider.Server.CalendarDB.Read(id, false);
            row["Subject"] = info.Calendar.Subject;
            row["Date"] = info.Calendar.ModifiedOn.ToLocalTime();
        }
        /// <summary>
        /// The direction comes from the first ItemNews entry, or Outgoing when there is none. It
        /// does not re-read the email, so the row keeps its old subject and date.
        /// </summary>
        private void OpenEmail(IModule parentModule, ref System.Data.DataRow row) {
            Guid id = (Guid)row["Id"];
            var info = PELDEBEX.Client.Access.Proxy.ServerProvider.Server.EmailDB.Read(id,true,false);
            
            Framework.Email.Action.EventArgs.NewEmailEventArgs newEmailArgs = new Framework.Email.Action.EventArgs.NewEmailEventArgs((info.ItemNews.Count == 0 ? PELDEBEX.ServerCluster.Object.ItemDirection.Outgoing : info.ItemNews[0].Direction), info.Email);
            Framework.Email.Editor.EventArgs.ViewEmailEventArgs args = new Framework.Email.Editor.EventArgs.ViewEmailEventArgs(newEmailArgs.ItemId,newEmailArgs.Email.MessageId, newEmailArgs.BinaryFilePath);
            Actions.PerformAction("Email.Editor.Modules.EmailEditor", "Email.Editor.SupportedKeys.ViewEmail", parentModule, args);
        }

        private void ResizeHeight() {
            this.Height += 25;
        }
        #endregion
    }
}

#pragma warning restore 1591
