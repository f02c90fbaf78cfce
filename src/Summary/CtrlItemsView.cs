/*
 * Shows a list of summary items in a grid and opens the chosen item in the module that owns its
 * type. The main constructor turns each distinct item of the ViewContent into a DataTable row: id,
 * subject, owner name, local date, an icon picked from the item type, direction and flags, and the
 * type as an int. It binds the table to the grid, sorts by date descending and sorts the icon
 * column by the stored type number. A double-click on a single selected row is routed by that type
 * number to one of the View methods, then the grid is refreshed. Column captions come from
 * LanguageService and are reloaded on the UI thread whenever the language changes; Dispose removes
 * that handler.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Guid = System.Guid;
using Convert = System.Convert;
using Console = System.Console;
using Environment = System.Environment;
using Task = System.Threading.Tasks.Task;
using DateTime = System.DateTime;
using PELDEBEX.ServerCluster.Calendar;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Calendar.Editor.EventArgs;
using PELDEBEX.Client.Framework.Default.EventArgs;
using PELDEBEX.Client.Framework.Email;
using PELDEBEX.Client.Framework.Email.Editor.EventArgs;
using PELDEBEX.Client.Framework.Note;
using PELDEBEX.Client.Framework.Note.Editor;
using PELDEBEX.Client.Framework.Note.Editor.EventArgs;
using PELDEBEX.Client.Framework.Phone;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Access.Proxy;
using UserDB = PELDEBEX.Client.Access.Cache.Shared.UserDB;
using PELDEBEX.Client.Framework.SMS;
using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Common;

#endregion

namespace PELDEBEX.Client.Entity.Summary
{
    public partial class CtrlItemsView : UserControl
    {
        #region Fields

        /// <summary>
        /// The logger is named after the declaring type of the running method, found by reflection,
        /// so it is set up once per class, not per instance.
        /// </summary>
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Passed as the "current" module to every View call; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private readonly IModule m_parentModule;
        private readonly ViewContent m_content;
        /// <summary>
        /// Stays null when the content has no items, and in that case no data source is bound.
        /// </summary>
        private DataTable m_datatable;
        /// <summary>
        /// Each id maps to itself; the dictionary only records which ids already have a row, so a
        /// later entry with a repeated id is skipped.
        /// </summary>
        private IDictionary<Guid, Guid> m_documents;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Builds only the controls. No rows are loaded, no sort, double-click or language handlers
        /// are attached, and LoadLanguage is not called.
        /// </summary>
        public CtrlItemsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Layout, data loading and event registration all happen here, in that order. The content
        /// may be null or have no items, which leaves the grid empty.
        /// </summary>
        public CtrlItemsView(IModule parentModule, ViewContent content)
        {
            InitializeComponent();

            m_parentModule = parentModule;
            m_content = content;

            #region Setup layout

            // Comment out to make sure you preserve GridView settings after resetting user profile
            m_gvwItems.OptionsLayout.StoreDataSettings = false;

            // With null content, null Items or no items, the height and data steps are skipped,
            // but GridViewCustomEvent still runs below.
            if (m_content != null && m_content.Items != null && m_content.Items.Any())
            {
                // The Graphics object is only needed to measure text and is disposed right after.
                using (var tempGraphics = CreateGraphics())
                {
                    var charSize = tempGraphics.MeasureString(s_, m_gvwItems.Appearance.Row.Font);
                    // Row height is at least 20 pixels, and a measured height is cut to a whole
                    // number. For example, 15.3 gives 20 and 22.6 gives 22.
                    var rowHeight = (int)Math.Max(20, charSize.Height);

                    // Three extra rows are added on top of the items. For example, 5 items at 20
                    // pixels gives a height of 160. Count() includes entries whose ids repeat,
                    // which are skipped below.
                    Height = rowHeight * (m_content.Items.Count() + 3);
                }

                #region Load the size of document

                m_documents = new Dictionary<Guid, Guid>();
                m_datatable = new DataTable();
                { // Grap the table content.
                    // These six column names match the FieldName values of the grid columns: s_1
                    // for colId, s_2 for colSubject, s_3 for colOwner, s_4 for colDate, s_5 for
                    // colImage and s_6 for colItemType. A change on one side must be made on the
                    // other.
                    m_datatable.Columns.Add(s_1, typeof(Guid));
                    m_datatable.Columns.Add(s_2, typeof(string));
                    m_datatable.Columns.Add(s_3, typeof(string));
                    m_datatable.Columns.Add(s_4, typeof(DateTime));
                    m_datatable.Columns.Add(s_5, typeof(Image));
                    m_datatable.Columns.Add(s_6, typeof(int));

                    foreach (var entry in m_content.Items)
                    {
                        // A repeated id keeps only the first entry's row. For example, ids A, B, A
                        // give two rows.
                        if (!m_documents.ContainsKey(entry.Id))
                        {
                            DataRow newDataRow = m_datatable.NewRow();

                            newDataRow[s_1] = entry.Id;
                            newDataRow[s_2] = entry.Subject;
                            // if no owner,
                            if (entry.OwnerId == Guid.Empty)
                            {
                                // An empty owner id shows the text looked up by s_7. An id with no
                                // matching user shows the text for s_8 instead.
                                newDataRow[s_3] = LanguageService.GetString(s_7);
                            }
                            else
                            {
                                var user = UserDB.UserFromUserId(entry.OwnerId);
                                newDataRow[s_3] = user != null ? user.Name : LanguageService.GetString(s_8);
                            }
                            // switch between module types to get specific images
                            newDataRow[s_6] = (int)entry.ItemType;

                            // The type is stored as an int in column s_6 before this switch, and
                            // both sorting and double-click dispatch read it back. Types without a
                            // case here get no image, so that cell is left empty.
                            switch (entry.ItemType)
                            {
                                case ItemType.Calendar:
                                    newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Calendar];
                                    break;

                                case ItemType.Note:
                                    newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Note];
                                    break;

                                case ItemType.Task:
                                    newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Task];
                                    break;

                                case ItemType.Waybill:
                                    newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Waybill];
                                    break;

                                case ItemType.Ticket:
                                    newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Ticket];
                                    break;

                                case ItemType.Sales:
                                    // A sales item uses the estimate icon when IsEstimate is set
                                    // and the invoice icon otherwise.
                                    if (entry.IsEstimate)
                                    {
                                        newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Estimate];
                                    }
                                    else
                                    {
                                        newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Invoice];
                                    }
                                    break;

                                case ItemType.Email:
                                    // An email with neither Incoming nor Outgoing direction falls
                                    // to the generic email icon.
                                    switch (entry.ItemDirection)
                                    {
                                        case ItemDirection.Incoming:
                                            newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.EmailIncoming];
                                            break;
                                        case ItemDirection.Outgoing:
                                            newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.EmailOutgoing];
                                            break;
                                        default:
                                            newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Email];
                                            break;
                                    }

                                    break;

                                case ItemType.Opportunity:
                                    // An opportunity flagged IsSales gets the sales icon in place
                                    // of the opportunity icon.
                                    if (entry.IsSales)
                                    {
                                        newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Sales];
                                    }
                                    else
                                    {
                                        newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.Opportunity];
                                    }

                                    break;

                                case ItemType.PhoneCall:
                                    // Voicemail takes precedence over recording in both
                                    // directions. A phone call with any other direction has no
                                    // default branch, so it gets no image.
                                    switch (entry.ItemDirection)
                                    {
                                        case ItemDirection.Incoming:
                                            if (entry.HasVoicemail)
                                            {
                                                newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.VoicemailList];
                                            }
                                            else if (entry.HasRecording)
                                            {
                                                newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.CallIncomingRecording];
                                            }
                                            else
                                            {
                                                newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.CallIncoming];
                                            }
                                            break;
                                        case ItemDirection.Outgoing:
                                            if (entry.HasVoicemail)
                                            {
                                                newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.VoicemailList];
                                            }
                                            else if (entry.HasRecording)
                                            {
                                                newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.CallOutgoingRecording];
                                            }
                                            else
                                            {
                                                newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.CallOutgoing];
                                            }
                                            break;
                                    }

                                    break;

                                case ItemType.SMS:
                                    newDataRow[s_5] = ControlIconList.ImageList.Images[ControlIconList.SMS];
                                    break;
                            }

                            // ToLocalTime treats a DateTime of Unspecified kind as UTC and leaves
                            // one already marked Local unchanged.
                            newDataRow[s_4] = entry.Date.ToLocalTime();
                            m_datatable.Rows.Add(newDataRow);

                            // Marks the id as seen only after its row has been added.
                            m_documents[entry.Id] = entry.Id;
                        }
                    }
                    // Bind it to the GridControl
                    m_gvwGridControl.DataSource = m_datatable;

                    // Sort the content
                    colDate.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                    // With Custom sort mode, the grid raises CustomColumnSort for the icon column,
                    // so icons sort by type number rather than by image. The date column is set to
                    // sort descending just above.
                    colImage.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;

                    // Captions are set after binding, which replaces the designer's captions with
                    // localized text.
                    LoadLanguage();
                }

                #endregion
            }

            #endregion Setup layout

            #region Register events

            // Handlers are registered even when no rows were loaded.
            GridViewCustomEvent();

            #endregion
        }

        /// <summary>
        /// Registers events
        /// </summary>
        private void GridViewCustomEvent()
        {
            // Only the icon column is handled; for other columns e.Handled stays false and the
            // grid sorts them the usual way. The handler assumes the view's DataSource is a
            // DataView and reads the s_6 type number of the two rows by their list-source index.
            m_gvwItems.CustomColumnSort
                += (s, e) =>
                {
                    try
                    {
                        if (e.Column.FieldName == colImage.FieldName)
                        {
                            DataRowView d1 = ((DataView)m_gvwItems.DataSource) [e.ListSourceRowIndex1];
                            DataRowView d2 = ((DataView)m_gvwItems.DataSource) [e.ListSourceRowIndex2];

                            // Handled is set before the casts, so if a cast throws, the comparison
                            // is still marked as handled with whatever Result already holds. The
                            // exception is only logged.
                            e.Handled = true;
                            var i1 = (int)d1 [s_6];
                            var i2 = (int)d2 [s_6];

                            // Comparer.Default on the two ints orders by type number. For example,
                            // 2 against 5 gives a negative result, so the type-2 row sorts first
                            // when ascending.
                            e.Result = Comparer.Default.Compare(i1, i2);
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.LogError(exc, s_9);
                    }
                }
            ;

            // PerformAction reacts to any double-click on the view, including one that does not
            // land on a row, and relies on its own selection check.
            m_gvwItems.DoubleClick += PerformAction;

            // Dispose removes this subscription, so the static event does not keep this control
            // alive.
            LanguageService.LanguageChanged += LanguageService_LanguageChanged;
        }

        /// <summary>
        /// Performs default action when item is double clicked.
        /// </summary>
        ///
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// Event information for the select event.
        /// </param>
        private void PerformAction(object sender, EventArgs e)
        {
            // Nothing happens when no rows or several rows are selected.
            if (m_gvwItems.SelectedRowsCount != 1)
            {
                return;
            }

            // The previous cursor is restored in the finally block, even when a View method
            // throws.
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // The focused row is read, not the selection itself; a null row, such as for a
                // focused group row, skips everything below.
                var currentRow = m_gvwItems.GetDataRow(m_gvwItems.FocusedRowHandle);

                if (currentRow != null)
                {
                    // The stored int is unboxed straight to ItemType. A type with no case does
                    // nothing but still reaches RefreshData.
                    switch ((ItemType)currentRow [s_6])
                    {
                        case ItemType.Note:
                            ViewNote(m_parentModule, ref currentRow);
                            break;

                        case ItemType.Task:
                            ViewTask(m_parentModule, ref currentRow);
                            break;

                        case ItemType.Waybill:
                            ViewWayBill(m_parentModule, ref currentRow);
                            break;

                        case ItemType.Ticket:
                            ViewTicket(m_parentModule, ref currentRow);
                            break;

                        case ItemType.Calendar:
                            ViewCalendar(m_parentModule, ref currentRow);
                            break;

                        case ItemType.Email:
                            ViewEMail(m_parentModule, ref currentRow);
                            break;

                        case ItemType.Sales:
                            ViewSales(m_parentModule, ref currentRow);
                            break;

                        case ItemType.PhoneCall:
                            ViewPhoneCall(m_parentModule, ref currentRow);
                            break;

                        case ItemType.Opportunity:
                            ViewOpportunity(m_parentModule, ref currentRow);
                            break;

                        case ItemType.SMS:
                            ViewSMS(m_parentModule, ref currentRow);
                            break;
                    }

                    // Redraws the grid so values written into the row, as ViewCalendar does,
                    // become visible.
                    m_gvwItems.RefreshData();
                }
            }
            finally
            {
                Cursor.Current = previousCursor;
            }
        }

        /// <summary>
        /// The id is read from the s_1 column, the module under s_10 is fetched from
        /// ModuleInfoCollection, and action s_11 is run with the id. Here, as in the other View
        /// methods, the row passed by ref is never reassigned.
        /// </summary>
        private void ViewPhoneCall(IModule current, ref DataRow dataRow)
        {
            var itemId = (Guid)dataRow [s_1];

            // Get the phone module to load this item
            IModule phoneModule = ModuleInfoCollection.InstanceOf() [s_10].PrimaryModule;
            phoneModule.PerformAction(s_11, current, new IdEventArgs(itemId));
        }

        private void ViewNote(IModule current, ref DataRow dataRow)
        {
            var itemId = (Guid)dataRow [s_1];

            // Get the note module to load this item
            IModule noteModule = ModuleInfoCollection.InstanceOf() [s_12].PrimaryModule;
            noteModule.PerformAction(s_11, current, new IdEventArgs(itemId));
        }

        /// <summary>
        /// Unlike the other module lookups, a missing PrimaryModule is replaced by one made with
        /// CreateModule(true) before the action runs.
        /// </summary>
        private void ViewOpportunity(IModule current, ref DataRow dataRow)
        {
            var itemId = (Guid)dataRow [s_1];

            // Get the opportunity module to load this item, creating it if needed
            IModule module = ModuleInfoCollection.InstanceOf() [s_29].PrimaryModule
                ?? ModuleInfoCollection.InstanceOf() [s_29].CreateModule(true);
            module.PerformAction(s_11, current, new IdEventArgs(itemId));
        }

        /// <summary>
        /// Uses the action named s_30 instead of the s_11 used by the other module lookups.
        /// </summary>
        private void ViewSMS(IModule current, ref DataRow dataRow)
        {
            var itemId = (Guid)dataRow [s_1];

            // Get the SMS module to load this item
            IModule smsModule = ModuleInfoCollection.InstanceOf() [s_14].PrimaryModule;
            smsModule.PerformAction(s_30, current, new IdEventArgs(itemId));
        }

        /// <summary>
        /// Email does not look up a module. It goes through Actions.PerformAction with the s_15 and
        /// s_16 keys, and the second argument of the event args is null.
        /// </summary>
        private void ViewEMail(IModule current, ref DataRow dataRow)
        {
            var mail = new ViewEmailEventArgs((Guid)dataRow [s_1], null);
            Actions.PerformAction(s_15, s_16, current, mail);
        }

        private void ViewCalendar(IModule current, ref DataRow dataRow)
        {
            var itemId = (Guid)dataRow [s_1];
            // The first read passes true and feeds the appointment view. The second read, with
            // false, happens only after PerformAction returns, so the subject and start time
            // written back reflect the item's state at that time.
            var calendar = ServerProvider.Server.CalendarDB.Read(itemId, true);
            Actions.PerformAction(s_17, s_18, current, new ViewAppointmentArgs(calendar.Calendar, calendar.TempLoc));
            calendar = ServerProvider.Server.CalendarDB.Read(itemId, false);

            dataRow [s_2] = calendar.Calendar.Subject;
            dataRow [s_4] = calendar.Calendar.StartTime.ToLocalTime();
        }

        private void ViewTicket(IModule current, ref DataRow dataRow)
        {
            var itemId = (Guid)dataRow [s_1];

            // Get the ticket module to load this item
            IModule ticketModule = ModuleInfoCollection.InstanceOf() [s_19].PrimaryModule;
            ticketModule.PerformAction(s_11, current, new IdEventArgs(itemId));
        }

        private void ViewSales(IModule current, ref DataRow dataRow)
        {
            var itemId = (Guid)dataRow [s_1];

            // Get the sales module to load this item
            IModule salesModule = ModuleInfoCollection.InstanceOf() [s_20].PrimaryModule;
            salesModule.PerformAction(s_11, current, new IdEventArgs(itemId));
        }

        private void ViewWayBill(IModule current, ref DataRow dataRow)
        {
            var itemId = (Guid)dataRow [s_1];

            // Get the waybill module to load this item
            IModule noteModule = ModuleInfoCollection.InstanceOf() [s_21].PrimaryModule;
            noteModule.PerformAction(s_11, current, new IdEventArgs(itemId));
        }

        private void ViewTask(IModule current, ref DataRow dataRow)
        {
            var itemId = (Guid)dataRow [s_1];

            // Get the task module to load this item
            IModule taskModule = ModuleInfoCollection.InstanceOf() [s_22].PrimaryModule;
            taskModule.PerformAction(s_11, current, new IdEventArgs(itemId));
        }

        /// <summary>
        /// Handles language changes from global language service.
        /// </summary>
        ///
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="newLanguage">
        /// The new language.
        /// </param>
        private void LanguageService_LanguageChanged(object sender, string newLanguage)
        {
            // The event can be raised on another thread. BeginInvoke queues LoadLanguage on the
            // control's thread without waiting for it.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(LoadLanguage));
            }
            else
            {
                LoadLanguage();
            }
        }

        /// <summary>
        /// Sets the caption of all six columns from LanguageService, overwriting the designer
        /// captions; it is called at construction when there are items and on every language
        /// change.
        /// </summary>
        private void LoadLanguage()
        {
            colImage.Caption = LanguageService.GetString(s_23);
            colSubject.Caption = LanguageService.GetString(s_24);
            colOwner.Caption = LanguageService.GetString(s_25);
            colDate.Caption = LanguageService.GetString(s_26);
            colId.Caption = LanguageService.GetString(s_27);
            colItemType.Caption = LanguageService.GetString(s_28);
        }

        #endregion Constructors
    }
}
