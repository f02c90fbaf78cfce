/*
 * Shows a summary of one entity: the "Framework.Entity.EntitySummary.Load" action clears the
 * display and starts a background QueryWorker for the first entity in the request. When the worker
 * completes, the result is passed to the UI thread, where PopulateUI fills in the header name and
 * icon. PopulateViewBlocks then lays out the view blocks as columns of DevExpress panels, with a
 * ctrlItemsView grid below them when the content has items. The load handler, the worker callbacks
 * and ShareItem all share m_lastRequest and m_queryWorker. A new load detaches any earlier
 * worker's handlers, so only the latest request's result can reach the screen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using log4net;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Entity;

namespace PELDEBEX.Client.Entity.Summary {
	[Module("Entity.EntitySummary.Modules.ctrlEntitySummary")]
	public sealed class ctrlEntitySummary : BaseUserControl {
		#region Private variables

		/// <summary>
		/// The content on display, set by PopulateUI and PopulateViewBlocks and reset to null by
		/// ClearUI.
		/// </summary>
		private ViewContent m_content;
		/// <summary>
		/// The grid from the most recent population; ClearUI disposes it together with the other
		/// children of m_pnlFields.
		/// </summary>
		private ctrlItemsView m_itemsGrid;
		/// <summary>
		/// The latest load request, read by ShareItem and handed to the items grid, so it must be
		/// stored before a worker starts.
		/// </summary>
		private MultiEntityArgs m_lastRequest;
		/// <summary>
		/// Created on the first cross-thread completion and reused, so Invoke gets the same
		/// delegate each time.
		/// </summary>
		private PopulateUIDelegate m_populateUI;
		/// <summary>
		/// The worker serving the current request; null when idle or after it finishes or fails.
		/// </summary>
		private QueryWorker m_queryWorker;

		/// <summary>
		/// Our logger (a static one) that logs the events.
		/// </summary>
		private static readonly ILog m_logger = LogManager.GetLogger(
		   System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a newly created ctrlEntitySummary object.
		/// </summary>
		public ctrlEntitySummary() {
			InitializeComponent();
			InitControls();
			InitEvents();
			// Registering last means the Load action can only reach a control whose designer
			// children already exist.
			RegisterHandlers();
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Initializes the controls.
		/// </summary>
		private void InitControls() {
			SuspendLayout();
			ResumeLayout();
		}

		/// <summary>
		/// Initializes the control events.
		/// </summary>
		private void InitEvents() {
			// Block sizes come from m_pnlFields.Width only when PopulateViewBlocks runs; the
			// attached handler does no layout.
			Resize += ctrlEntitySummary_Resize;
		}

		void ctrlEntitySummary_Resize(object sender, EventArgs e)
		{
		}
		#endregion

		#region ModuleUtil methods

		/// <summary>
		/// Registers the handlers with controller.
		/// </summary>
		public override void RegisterHandlers() {
			// Base handlers are registered first, then this control's own action.
			base.RegisterHandlers();

			// The controller calls OnLoad with this key and a MultiEntityArgs instance.
			AddSupportedAction("Framework.Entity.EntitySummary.Load", OnLoad);
		}

		/// <summary>
		/// Clears up objects when another module was unregistered.
		/// </summary>
		protected override void DisposeModule() {
		}

		# endregion

		#region Event handlers

		/// <summary>
		/// Displays the summary of the requested entities.
		/// </summary>
		/// <param name="key">Requested handler.</param>
		/// <param name="sender">Requestor of the action.</param>
		/// <param name="e">Event arguments use to hold the passed parameters.</param>
		/// <returns>In most cases null, unless the event is expecting some return value.</returns>
		private EventArgs OnLoad(string key, object sender, EventArgs e) {
			// A direct cast, so arguments of any other type throw InvalidCastException.
			var request = (MultiEntityArgs)e;
			m_lastRequest = request;

			// An earlier worker still running is detached, so its late result is dropped.
			if (m_queryWorker != null) {
				m_queryWorker.WorkerCompleted -= m_queryWorker_WorkerCompleted;
				m_queryWorker.WorkerException -= m_queryWorker_WorkerException;
				m_queryWorker = null;
			}

			// With no entities the display is only cleared, no worker starts, and m_pnlFull stays
			// hidden.
			if (request.Entities.Count == 0) {
				// Show no entities summary.
				SuspendLayout();
				try {
					ClearUI();
				} finally {
					ResumeLayout();
				}
			}
			else {
				// Show the summary
				SuspendLayout();
				try {
					// Both branches clear first, so stale content is hidden while the new query
					// runs.
					ClearUI();
				} finally {
					ResumeLayout();
				}

				// Get the contents of the loaded item
				PELDEBEX.ServerCluster.Object.Entity parent = null;
				// A parent is passed only for a child relation whose parent project does not share
				// items; otherwise the worker gets null.
				if (m_lastRequest.ParentRelation == EntityRelationType.ChildEntity && !ShareItem)
					parent = m_lastRequest.ParentEntity.Entity;

				m_queryWorker = new QueryWorker(parent);
				m_queryWorker.WorkerCompleted += m_queryWorker_WorkerCompleted;
				m_queryWorker.WorkerException += m_queryWorker_WorkerException;
				// Only request.Entities[0] is queried, even when the request holds several
				// entities.
				m_queryWorker.BeginRun(request.Entities[0], false, false, Global.Global.FrmMain);
			}

			return null;
		}

		/// <summary>
		/// A failure is logged at debug level and the worker dropped; the display stays cleared.
		/// </summary>
		private void m_queryWorker_WorkerException(object sender, Exception ex) {
			m_logger.DebugFormat("Error in ctrlEntitySummary.m_queryWorker_WorkerException, message={0}, stack trace={1}", ex.Message, ex.StackTrace);
			m_queryWorker = null;
		}

		private void m_queryWorker_WorkerCompleted(object sender, bool ifSuccessful, ViewContent ret) {
			// A null result returns early, leaving the cleared display and m_queryWorker as they
			// are.
			if (ret == null)
				return;

			// The callback can arrive on a worker thread, and WinForms controls must be touched on
			// their own thread; Invoke blocks until PopulateUI finishes there.
			if (InvokeRequired) {
				if (m_populateUI == null)
					m_populateUI = PopulateUI;
				Invoke(m_populateUI, ret);
			}
			else
				PopulateUI(ret);

			m_queryWorker = null;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Clears the UI.
		/// </summary>
		private void ClearUI() {
			// Layout suspension nests, so calling this inside the caller's own Suspend/Resume pair
			// is harmless.
			SuspendLayout();
			try {
				// Hiding the outer panel hides header and fields together until PopulateUI shows
				// them again.
				m_pnlFull.Visible = false;

				m_content = null;

				// Picture box
				if (m_picEntity.Image != null) {
					// The displayed image is disposed here, so an Icon handed to PopulateUI is
					// treated as owned by this control once shown.
					m_picEntity.Image.Dispose();
					m_picEntity.Image = null;
				}

				// Name
				m_lblName.Text = "";

				// Fields
				foreach (Control control in m_pnlFields.Controls.Cast<Control>().ToList())
					control.Dispose();
				// The loop above iterates over a ToList snapshot because disposing a control
				// removes it from its parent's collection; Clear then empties whatever remains.
				m_pnlFields.Controls.Clear();

				// Header height is twice the picture's top offset plus its height: with the
				// designer values, 8 * 2 + 64 = 80.
				m_pnlHeader.Size = new Size(m_pnlHeader.Width, m_picEntity.Location.Y * 2 + m_picEntity.Size.Height);
			}
			catch (Exception ex) {
				// Errors are logged and swallowed so a load always continues to the worker.
				m_logger.Error("Failed to clear UI!", ex);
			}
			finally {
				ResumeLayout();
			}
		}

		/// <summary>
		/// Populates the UI.
		/// </summary>
		private void PopulateUI(ViewContent result) {
			SuspendLayout();
			try {
				m_content = result;

				// Name
				m_lblName.Text = m_content.Name;

				// Image
				m_picEntity.Image = m_content.Icon;

				// Blocks
				PopulateViewBlocks(m_content);

				// Set only after every block is built, so an exception above leaves the panel
				// hidden.
				m_pnlFull.Visible = true;
			}
			catch (Exception ex) {
				m_logger.DebugFormat("Error in ctrlEntitySummary.PopulateUI, message: {0}, stack trace: {1}", ex.Message, ex.StackTrace);
			}
			finally {
				ResumeLayout();
			}
		}

		private void PopulateViewBlocks(ViewContent content) {
			// Pixel constants; leftPadding is also the gap between columns and between stacked
			// blocks.
			var leftPadding = 12;
			var nameWidth = 100;
			var entryGap = 16;

			// Clear items
			m_content = content;
			m_pnlFields.Controls.Clear();
			m_pnlFields.BackColor = Color.Transparent;
			// Despite the name, blockTops holds each column's x position; columnLocation holds the
			// next free y in each column.
			var blockTops = new Dictionary<int, int>();
			var columnLocation = new Dictionary<int, int>();

			// Determine block positions
			int columns = 0;
			foreach (ViewBlock block in m_content.Blocks) {
				// The column count is the highest ColumnIndex plus one, e.g. indexes 0 and 2 give
				// 3 columns.
				columns = Math.Max(columns, block.ColumnIndex + 1);
			}

			int blockWidthPadding = 16;
			// Example: panel width 836 with 2 columns gives (836 - 12 * 3 - 16) / 2 = 392.
			int blockWidth = (int)((double)(m_pnlFields.Width - leftPadding * (columns + 1) - blockWidthPadding) / (double)columns);
			// Columns are never narrower than 200, so a narrow panel scrolls rather than squeezing
			// blocks.
			if (blockWidth < 200)
				blockWidth = 200;

			int contentHeight = 0;
			int contentWidth = 0;

			foreach (ViewBlock viewBlock in m_content.Blocks) {
				var block = viewBlock;
				if (!columnLocation.ContainsKey(block.ColumnIndex))
					columnLocation.Add(block.ColumnIndex, 0);
				var top = columnLocation[block.ColumnIndex];

				if (!blockTops.ContainsKey(block.ColumnIndex))
					blockTops.Add(block.ColumnIndex, leftPadding * (block.ColumnIndex + 1) + blockWidth * block.ColumnIndex);
				var x = blockTops[block.ColumnIndex];

				var blockPanel = new DevExpress.XtraEditors.PanelControl();
				blockPanel.Appearance.BackColor = Color.White;
				blockPanel.Appearance.Options.UseBackColor = true;

				blockPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
				blockPanel.Location = new Point(x, top);
				blockPanel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
				blockPanel.LookAndFeel.UseDefaultLookAndFeel = false;

				// The vertical cursor inside the block; each entry advances it by its height plus
				// 7.
				int valueTop = 7;

				// Go through each entry
				foreach (ViewEntry entry in block.Entries) {
					// An entry with no name or no lines adds nothing, not even its label.
					if (string.IsNullOrEmpty(entry.Name) || entry.Lines.Count == 0)
						continue;

					var label = new DevExpress.XtraEditors.LabelControl();
					label.Appearance.ForeColor = Color.DimGray;
					label.Appearance.Options.UseForeColor = true;
					label.Appearance.Options.UseTextOptions = true;
					label.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
					label.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
					label.Location = new Point(6, valueTop);
					label.Size = new Size(nameWidth, 13);
					label.Text = entry.Name;

					// The exact type is compared, so subclasses fail the check, as does an
					// IconIndex of 0 or less; both take the memo path.
					if (entry.GetType() == typeof(ProjectPropertyViewEntry) && ((ProjectPropertyViewEntry)entry).IconIndex > 0) {
						var lblValue = new DevExpress.XtraEditors.LabelControl();
						lblValue.Appearance.ImageList = PELDEBEX.Client.Icon.ControlIconList.ImageList;
						if (((ProjectPropertyViewEntry)entry).PropertyType == ProjectPropertyType.Priority)
							lblValue.Appearance.ImageIndex = PELDEBEX.Client.Icon.ControlIconList.GetPriorityIconIndex(((ProjectPropertyViewEntry)entry).IconIndex);
						else if (((ProjectPropertyViewEntry)entry).PropertyType == ProjectPropertyType.Status)
							lblValue.Appearance.ImageIndex = PELDEBEX.Client.Icon.ControlIconList.GetStatusIconIndex(((ProjectPropertyViewEntry)entry).IconIndex);
						else
							lblValue.Appearance.ImageIndex = PELDEBEX.Client.Icon.ControlIconList.GetProjectTypeIconIndex(((ProjectPropertyViewEntry)entry).IconIndex, false);

						lblValue.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftTop;
						// With block width 392: 392 - 116 - 6 = 270.
						var valueWidth = blockWidth - (nameWidth + entryGap) - 6;
						lblValue.Width = valueWidth;
						lblValue.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
						lblValue.Text = entry.Lines[0];
						lblValue.Location = new Point(nameWidth + entryGap, valueTop);
						lblValue.Appearance.BackColor = Color.White;
						lblValue.Appearance.Options.UseBackColor = true;
						lblValue.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
						blockPanel.Controls.Add(label);
						blockPanel.Controls.Add(lblValue);

						using (Graphics graphics = lblValue.CreateGraphics()) {
							// The measure width is 20 below the label width, so the height allows
							// for earlier wrapping.
							SizeF size = graphics.MeasureString(lblValue.Text, lblValue.Font, lblValue.Width - 20);
							valueTop += (int)size.Height + 7;
						}
					}
					else {
						if (entry.GetType() == typeof(ProjectPercentCompleteViewEntry)) {
							var entryValue = new DevExpress.XtraEditors.ProgressBarControl();
							entryValue.Properties.ShowTitle = true;
							entryValue.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
							entryValue.Text = ((ProjectPercentCompleteViewEntry)entry).PercentComplete.ToString();
							entryValue.Location = new Point(nameWidth + entryGap, valueTop);
							// A third of the free width, raised to 120 when it falls below, but
							// never beyond the free width: 392 gives 260 / 3 = 86, raised to 120.
							var valueWidth = (blockWidth - (nameWidth + entryGap) - 16) / 3;
							if (valueWidth < 120)
								valueWidth = Math.Min(120, blockWidth - (nameWidth + entryGap) - 16);
							entryValue.Size = new Size(valueWidth, entryValue.Size.Height);

							blockPanel.Controls.Add(label);
							blockPanel.Controls.Add(entryValue);
							valueTop += entryValue.Size.Height + 7;
						}
						else {
							var entryValue = new DevExpress.XtraEditors.MemoEdit();
							var valueWidth = blockWidth - (nameWidth + entryGap) - 6;

							// Calculate line count of all the lines.
							int totalHeight = 0;
							// The memo has no scrollbars, so its height is the sum of the
							// estimated height of each line.
							using (Graphics graphics = entryValue.CreateGraphics()) {
								foreach (var lineText in entry.Lines) {
									totalHeight += CalculateMemoHeight(graphics, entryValue, lineText, valueWidth);
								}
							}

							entryValue.EditValue = entry.Lines[0];
							entryValue.Location = new Point(nameWidth + entryGap, valueTop);
							entryValue.Properties.Appearance.BackColor = Color.White;
							entryValue.Properties.Appearance.Options.UseBackColor = true;
							entryValue.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
							entryValue.Properties.ScrollBars = System.Windows.Forms.ScrollBars.None;
							entryValue.Properties.ReadOnly = true;
							entryValue.Size = new Size(valueWidth, totalHeight);
							entryValue.Properties.WordWrap = true;
							// Assigns all lines, replacing the first-line EditValue set above.
							entryValue.Lines = entry.Lines.ToArray();

							blockPanel.Controls.Add(label);
							blockPanel.Controls.Add(entryValue);
							// Advances by whichever is taller, the name label or the memo.
							valueTop += Math.Max(label.Size.Height, totalHeight) + 7;
						}
					}

				}

				// Block height is the cursor plus a 5-pixel bottom margin.
				blockPanel.Size = new Size(blockWidth, valueTop + 5);
				m_pnlFields.Controls.Add(blockPanel);

				top += blockPanel.Height + leftPadding;

				// Tracks the bottom of the tallest column so the grid starts below every block.
				contentHeight = Math.Max(contentHeight, top);
				contentWidth = Math.Max(contentWidth, blockPanel.Location.X + blockPanel.Size.Width);
				columnLocation[block.ColumnIndex] = top;
			}

			// The grid
			if (content.Items.Count() > 0) {
				var grid = new ctrlItemsView(this, m_lastRequest, content);

				m_itemsGrid = grid;
				grid.Location = new Point(leftPadding, contentHeight);
				// The grid spans all columns: 836 - 24 - 16 = 796.
				var viewWidth = m_pnlFields.Width - leftPadding * 2 - blockWidthPadding;
				grid.Size = new Size(viewWidth, grid.Size.Height);

				m_pnlFields.Controls.Add(grid);
			}
		}

		/// <summary>
		/// One line is returned when the text fits; otherwise the line count is the width ratio
		/// plus one, plus one more under 200 px. Example: text 540 wide and 14 high at width 270
		/// gives 3 lines, so 42.
		/// </summary>
		private int CalculateMemoHeight(Graphics graphics, DevExpress.XtraEditors.MemoEdit entryValue, string lineText, int width) {
			SizeF size = graphics.MeasureString(lineText, entryValue.Font);
			if (size.Width < width)
				return (int)size.Height;

			double extraLines = (size.Width / width) + 1;
			if (width < 200)
				extraLines++;
			return (int)Math.Round(extraLines * size.Height);
		}

		private bool ShareItem {
			get {
				// Only a Project parent can share items; the flag comes from the project looked up
				// by its id.
				if (m_lastRequest != null && m_lastRequest.ParentEntity.EntityType == EntityType.Project) {
					Guid selectedProjectId = m_lastRequest.ParentEntity.Id;
					ProjectItem selectedProject = ProjectDB.ProjectFromProjectId(selectedProjectId);
					return selectedProject.ShareItems;
				}
				return false;
			}
		}
		#endregion

		#region Designer

		private System.Windows.Forms.PictureBox m_picEntity;
		private System.Windows.Forms.Label m_lblName;
		private System.Windows.Forms.Panel m_pnlHeader;
		/// <summary>
		/// Scrollable, so blocks kept at least 200 wide, or taller than the panel, can still be
		/// reached.
		/// </summary>
		private DevExpress.XtraEditors.XtraScrollableControl m_pnlFields;
		/// <summary>
		/// Holds the header and fields; hidden whenever no content is shown.
		/// </summary>
		private DevExpress.XtraEditors.PanelControl m_pnlFull;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">Indicates whether me.dispose() has been called.</param>
		protected override void Dispose(bool disposing) {
			// Child controls are disposed by the base Control.Dispose; only the designer component
			// container is handled here.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initializes the component.
		/// </summary>
		private void InitializeComponent() {
			this.m_picEntity = new System.Windows.Forms.PictureBox();
			this.m_lblName = new System.Windows.Forms.Label();
			this.m_pnlHeader = new System.Windows.Forms.Panel();
			this.m_pnlFields = new DevExpress.XtraEditors.XtraScrollableControl();
			this.m_pnlFull = new DevExpress.XtraEditors.PanelControl();
			((System.ComponentModel.ISupportInitialize)(this.m_picEntity)).BeginInit();
			this.m_pnlHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pnlFull)).BeginInit();
			this.m_pnlFull.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_picEntity
			// 
			this.m_picEntity.Location = new System.Drawing.Point(6, 8);
			this.m_picEntity.Name = "m_picEntity";
			this.m_picEntity.Size = new System.Drawing.Size(64, 64);
			this.m_picEntity.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.m_picEntity.TabIndex = 0;
			this.m_picEntity.TabStop = false;
			// 
			// m_lblName
			// 
			this.m_lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblName.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_lblName.Location = new System.Drawing.Point(90, 8);
			this.m_lblName.Margin = new System.Windows.Forms.Padding(16, 0, 3, 0);
			this.m_lblName.Name = "m_lblName";
			this.m_lblName.Size = new System.Drawing.Size(641, 64);
			this.m_lblName.TabIndex = 1;
			this.m_lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lblName.UseMnemonic = false;
			// 
			// m_pnlHeader
			// 
			this.m_pnlHeader.Controls.Add(this.m_picEntity);
			this.m_pnlHeader.Controls.Add(this.m_lblName);
			this.m_pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_pnlHeader.Location = new System.Drawing.Point(2, 2);
			this.m_pnlHeader.Name = "m_pnlHeader";
			this.m_pnlHeader.Size = new System.Drawing.Size(836, 88);
			this.m_pnlHeader.TabIndex = 2;
			// 
			// m_pnlFields
			// 
			this.m_pnlFields.AutoScrollMargin = new System.Drawing.Size(0, 16);
			this.m_pnlFields.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlFields.Location = new System.Drawing.Point(2, 90);
			this.m_pnlFields.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
			this.m_pnlFields.Name = "m_pnlFields";
			this.m_pnlFields.Size = new System.Drawing.Size(836, 668);
			this.m_pnlFields.TabIndex = 3;
			// 
			// m_pnlFull
			// 
			this.m_pnlFull.Controls.Add(this.m_pnlFields);
			this.m_pnlFull.Controls.Add(this.m_pnlHeader);
			this.m_pnlFull.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_pnlFull.Location = new System.Drawing.Point(0, 0);
			this.m_pnlFull.Name = "m_pnlFull";
			this.m_pnlFull.Size = new System.Drawing.Size(840, 760);
			this.m_pnlFull.TabIndex = 0;
			// 
			// ctrlEntitySummary
			// 
			this.Appearance.BackColor = System.Drawing.SystemColors.Window;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_pnlFull);
			this.Name = "ctrlEntitySummary";
			this.Size = new System.Drawing.Size(840, 760);
			((System.ComponentModel.ISupportInitialize)(this.m_picEntity)).EndInit();
			this.m_pnlHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_pnlFull)).EndInit();
			this.m_pnlFull.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Delegate called to populate the UI.
		/// </summary>
		private delegate void PopulateUIDelegate(ViewContent result);
	}

}
