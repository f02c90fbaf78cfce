/*
 * Shows a contact's or company's date ranges as a two-column table: a first name on the left, and
 * that name's ranges on the right with the newest first. When there are no ranges it shows a
 * single prompt label instead. The constructor sorts the list, then sizes the control and builds
 * the labels, so InitializeComponent must run first because the later steps use flowLayoutPanel1.
 * Clicking the panel or any label opens an edit dialog. On OK the edited ranges go to the server,
 * replace the stored list, and the owning contact or company is selected again through its module.
 */
namespace PELDEBEX.Client.Entity.Summary
{
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Action;
using PELDEBEX.Client.Framework.Business;

using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.CRMSystem.Shared;
using PELDEBEX.Client.Access.Cache;

public class CtrlDataRanges : PELDEBEX.Client.Framework.BaseUserControl
{
    readonly Guid contactId;
    readonly Guid companyId;
    /// <summary>
    /// Not readonly because OnClick replaces it with the dialog's edited list after OK.
    /// </summary>
    IList<ContactToCompanyDateRange> dataRanges;
    readonly int width;
    readonly EntityType entityType;
    /// <summary>
    /// Created only when the first tooltip is needed, and disposed in Dispose.
    /// </summary>
    global::System.ComponentModel.IContainer components = null;
    private FlowLayoutPanel flowLayoutPanel1;

    public CtrlDataRanges(EntityType entityType, Guid contactId, Guid companyId, IList<ContactToCompanyDateRange> dataRanges, int width)
    {
        this.contactId = contactId;
        this.companyId = companyId;
        // Sorts by last name, then first name, then start date with the newest first, and ToList
        // builds a new list so the caller's list keeps its order. A null argument stays null, and
        // ReCreatContent treats it as empty.
        this.dataRanges = dataRanges == null
                              ? null
                              : dataRanges
                                    .OrderBy(m => m.ContactLastName)
                                    .ThenBy(m => m.ContactFirstName)
                                    .ThenByDescending(m => m.StartDate)
                                    .ToList();
        this.width = width;
        this.entityType = entityType;
        this.InitializeComponent();
        this.InitializeLayout();
        this.InitializeBindings();
        this.InitializeEventBinding();
    }

    void InitializeLayout()
    {
        SuspendLayout();
        // Height is 17 per range, not per name group. For example, 3 ranges give 51; null or 0
        // ranges count as 1 and give 17 for the prompt label; 10 or more give a fixed 170 with
        // scrolling.
        var dataRangeCount = this.dataRanges?.Count ?? 0;
        if (dataRangeCount <= 0)
        {
            dataRangeCount = 1;
        }
        if (dataRangeCount < 10)
        {
            this.flowLayoutPanel1.AutoScroll = false;
            this.Size = new System.Drawing.Size(width, 17 * dataRangeCount);
        }
        else
        {
            this.flowLayoutPanel1.AutoScroll = true;
            this.Size = new System.Drawing.Size(width, 170);
        }
        // Labels are added while layout is suspended, so they are arranged in one pass by
        // ResumeLayout and PerformLayout.
        this.ReCreatContent();
        ResumeLayout();
        PerformLayout();
    }

    void InitializeBindings()
    {
        
    }

    void InitializeEventBinding()
    {
        // Clicks on the panel's empty area go to the same handler that ReCreatContent attaches to
        // every label.
        flowLayoutPanel1.Click += new System.EventHandler(this.OnClick);
    }


    void OnClick(object sender, System.EventArgs e)
    {
        // The dialog gets the names from the cache by contactId; if no contact is found, both
        // names are null.
        var contact = PELDEBEX.Client.Access.Cache.Shared.ContactDB.ContactFromContactId(contactId);
        var firstName = contact?.FirstName;
        var lastName = contact?.LastName;

        var dateRangeDialog = new FrmContactToCompanyDateRange(this.dataRanges, firstName, lastName);
        if (dateRangeDialog.ShowDialog() == DialogResult.OK)
        {
            // Sends the edited ranges to the server before the local list is replaced.
            ServerProvider.Server.ContactToCompanyDateRangeDB.Refresh(contactId, companyId, dateRangeDialog.EditDateRanges);
            this.dataRanges = dateRangeDialog.EditDateRanges;
            // The reselect runs only for Contact or Company; for other entity types the new list
            // is only stored.
            if (entityType == EntityType.Contact)
            {
                var item = PELDEBEX.Client.Access.Cache.Shared.ContactDB.ContactFromContactId(contactId);
                if (item != null)
                    ModuleInfoCollection.InstanceOf()[ModuleInfo.Contact].PrimaryModule.PerformAction(AppActionType.Select, this,
                                                   new SelectItemsArgs(EntityType.Contact, new IEntityItem[] { item }));
            }
            if (entityType == EntityType.Company)
            {
                var item = PELDEBEX.Client.Access.Cache.Shared.CompanyDB.CompanyFromCompanyId(companyId);
                if (item != null)
                    ModuleInfoCollection.InstanceOf()[ModuleInfo.Company].PrimaryModule.PerformAction(AppActionType.Select, this,
                                                   new SelectItemsArgs(EntityType.Company, new IEntityItem[] { item }));
            }
        }
        // Runs whether the dialog returned OK or not.
        dateRangeDialog.Dispose();
    }

    void ReCreatContent()
    {
        if (dataRanges != null && dataRanges.Count > 0)
        {
            // Groups by the (first, last) name tuple, which compares by value, so rows with the
            // same name share one group. Names that differ only in letter case make separate
            // groups.
            var groups = new Dictionary<(string, string), IList<ContactToCompanyDateRange>>();

            foreach (var item in dataRanges)
            {
                if (!groups.TryGetValue((item.ContactFirstName, item.ContactLastName), out var group))
                {
                    group = new List<ContactToCompanyDateRange>();
                    groups[(item.ContactFirstName, item.ContactLastName)] = group;
                }
                group.Add(item);
            }
            foreach (var name in groups.Keys.ToList())
            {
                // Puts each group's ranges newest first; ranges with no StartDate sort as lowest,
                // so they come last.
                groups[name] = groups[name].OrderByDescending(m => m.StartDate).ToList();
            }
            // Dictionary order is not defined, so rows are ordered explicitly by last name, then
            // first name.
            var keys = groups.OrderBy(m => m.Key.Item2).ThenBy(m => m.Key.Item1).ToList();

            var panel = new TableLayoutPanel();
            this.flowLayoutPanel1.Controls.Add(panel);
            panel.AutoSize = true;
            panel.Margin = new Padding(0);
            panel.ColumnCount = 2;
            panel.BorderStyle = BorderStyle.None;
            panel.CellBorderStyle = TableLayoutPanelCellBorderStyle.None;
            // One row per name group: column 0 holds the name, column 1 holds that group's stacked
            // range labels.
            panel.RowCount = keys.Count;

            for (int i = 0; i < keys.Count; i++)
            {
                var dataRangeGroup = keys[i];

                var name = UserString(dataRangeGroup.Key.Item1, dataRangeGroup.Key.Item2);
                var label1 = new Label();
                label1.Margin = new Padding(0, 2, 0, 2);
                label1.AutoSize = true;
                label1.Text = name;
                label1.Click += new System.EventHandler(this.OnClick);
                panel.Controls.Add(label1, 0, i);

                var bodyPanel = new FlowLayoutPanel();
                bodyPanel.AutoSize = true;
                bodyPanel.BorderStyle = BorderStyle.None;
                bodyPanel.Margin = new Padding(0);
                bodyPanel.FlowDirection = FlowDirection.TopDown;
                bodyPanel.WrapContents = false;
                panel.Controls.Add(bodyPanel, 1, i);
                foreach (var dateRange in dataRangeGroup.Value)
                {
                    var label = new Label();
                    label.Margin = new Padding(0, 2, 0, 2);
                    label.AutoSize = true;
                    label.Text = DateRangeString(dateRange);
                    label.Click += new System.EventHandler(this.OnClick);
                    bodyPanel.Controls.Add(label);
                    if (!string.IsNullOrWhiteSpace(dateRange.Comment))
                    {
                        // Added only for non-blank comments and shows the full comment, while the
                        // label shows only its first line. Each ToolTip goes into components, so
                        // it is disposed with the control.
                        new ToolTip(components ??= new System.ComponentModel.Container()).SetToolTip(label, dateRange.Comment);
                    }
                }
            }
        }
        else
        {
            var label = new Label();
            label.Margin = new Padding(0, 2, 0, 2);
            label.AutoSize = true;
            // The prompt is also clickable, so a new range can be added even when the list is
            // empty.
            label.Text = PELDEBEX.CRMSystem.Shared.SharedString.SET_UP;
            label.Click += new System.EventHandler(this.OnClick);
            flowLayoutPanel1.Controls.Add(label);
        }
    }

    /// <summary>
    /// Builds the name label from the first name only; a blank or null first name gives an empty
    /// label.
    /// </summary>
    string UserString(string firstName, string lastName)
    {
        var item = new StringBuilder();
        if (!string.IsNullOrWhiteSpace(firstName))
        {
            item.Append(firstName);
        }
        return item.ToString();
    }

    /// <summary>
    /// For example, a start date, no end date and the comment "Note" followed by a line break and
    /// more text give "&lt;start&gt; - &lt;UN_LIMITED&gt;(Note...)"; a missing start date shows
    /// UN_DEFINED instead.
    /// </summary>
    string DateRangeString(ContactToCompanyDateRange item)
    {
        var user = new StringBuilder();

        if (!item.StartDate.HasValue)
        {
            user.Append(SharedString.UN_DEFINED);
        }
        else
        {
            user.Append(item.StartDate.Value.ToString(Default.StandardDateFormat));
        }

        user.Append(" - ");

        if (!item.EndDate.HasValue)
        {
            user.Append(SharedString.UN_LIMITED);
        }
        else
        {
            user.Append(item.EndDate.Value.ToString(Default.StandardDateFormat));
        }

        if (!string.IsNullOrWhiteSpace(item.Comment))
        {
            // Looks only for Environment.NewLine; a comment broken by some other line ending is
            // appended in full.
            var i = item.Comment.IndexOf(Environment.NewLine, StringComparison.InvariantCultureIgnoreCase);
            if (i == -1)
            {
                user.Append("(" + item.Comment + ")");
            }
            else
            {
                user.Append("(" + item.Comment.Substring(0, i) + "...)");
            }
        }
        return user.ToString();
    }

    /// <summary>
    /// Disposing components also disposes every tooltip that ReCreatContent created.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #region 组件设计器代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(548, 448);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // CtrlDataRanges
            // 
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "CtrlDataRanges";
            this.Size = new System.Drawing.Size(548, 448);
            this.ResumeLayout(false);

        }
    #endregion
    }
}
