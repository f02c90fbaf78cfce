/*
 * Shows a summary of one entity. A show action starts a background QueryWorker for the first
 * entity in the request, and when the worker hands back a ViewContent the control rebuilds its
 * header (caption and icon) and lays out the content's blocks as white panels in columns, with an
 * items view below them. The last request is kept in _multiEntity so that entity-refresh events
 * and language changes can run it again. _qw holds the worker whose result will be shown, and
 * results that arrive off the UI thread are marshalled over with Invoke.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Cache.Shared;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Attributes;
using PELDEBEX.Client.Framework.Business;
using PELDEBEX.Client.Framework.Main.BusinessPanel.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.Library.FormLibrary;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Utils.Common;
using IModule = PELDEBEX.Client.Framework.IModule;

namespace PELDEBEX.Client.Entity.Summary
{
    [Module("Entity.EntitySummary.Modules.ctrlEntitySummary")]
    public sealed partial class CtrlEntitySummary : BaseUserControl
    {
        /// <summary>
        /// Set once in the static constructor and shared by every instance.
        /// </summary>
        private static readonly ILogger Logger;

        private ViewContent _viewContent;
        private MultiEntityArgs _multiEntity;

        private delegate void UpdateUiDelegate(ViewContent result);

        private UpdateUiDelegate _uiDelegate;

        /// <summary>
        /// Null when no query is pending, and reset to null after a worker completes with a result
        /// or reports an exception.
        /// </summary>
        private QueryWorker _qw;

        private PictureBox picLogo;
        private TextEdit textCaption;
        private Panel m_pnlHeader;
        private XtraScrollableControl m_pnlBlocks;
        private PanelControl m_pnlFull;

        static CtrlEntitySummary()
        {
            Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        }

        public CtrlEntitySummary()
        {
            InitializeComponent();
            // _multiEntity is still null here, so SetLanguageText shows nothing yet and this step
            // only hooks mouse-wheel scrolling onto the block panel.
            InitializeComplement();
            RegisterEvents();
            RegisterHandlers();
        }
        private void InitializeComplement()
        {
            SuspendLayout();
            SetLanguageText();
            ResumeLayout();
            new ScrollHelper(m_pnlBlocks).EnableScrollOnMouseWheel();
        }
        private void RegisterEvents()
        {
            Resize += CtrlEntitySummary_Resize;
            // LanguageService.LanguageChanged is static, so Dispose in the designer part removes
            // this handler again.
            LanguageService.LanguageChanged += LanguageService_LanguageChanged;
        }
        public override void RegisterHandlers()
        {
            base.RegisterHandlers();

            AddSupportedAction(ActionGUIDs.ACTION_ENTITY_SUMMARY_SHOW, ShowEntitySummary);
            AddSupportedAction(ActionGUIDs.ACTION_ENTITY_SUMMARY_SETFONT, UpdateFontSetting);

            ModuleInfoCollection.DefaultModule.AddSupportedEvent(EventGUIDs.GUID_EVENT_MODULE_ENTITY_REFRESH, ModuleEntityRefresh);
        }
        /// <summary>
        /// occur the event by Entity action
        /// </summary>
        /// <param name="e"></param>
        /// <param name="m"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        private EventArgs ModuleEntityRefresh(string e, object m, EventArgs o)
        {
            // A refresh only applies when one of the refreshed entities has the same Id as the
            // first entity currently shown, and the shown request is then run again unchanged.
            RefreshEntityArgs args = o as RefreshEntityArgs;
            if (args == null || _multiEntity == null || _multiEntity.Entities.Count == 0)
            {
                return EventArgs.Empty;
            }
            foreach (PELDEBEX.ServerCluster.Object.Entity entity in args.Entities)
            {
                if (_multiEntity.Entities[0].Entity.Id.Equals(entity.Id))
                {
                    // Refresh
                    ShowEntitySummary(e, m, _multiEntity);
                }
            }
            return EventArgs.Empty;
        }
        private EventArgs UpdateFontSetting(string e, object m, EventArgs o)
        {
            SuspendLayout();
            try
            {
                // The font action only empties the summary and does not rebuild it, so it stays
                // blank until the next show or refresh.
                ClearSummary();
            }
            finally
            {
                ResumeLayout();
            }
            return EventArgs.Empty;
        }
        protected override void DisposeModule()
        {
        }


        private EventArgs ShowEntitySummary(string e, object m, EventArgs o)
        {
            // o must be a MultiEntityArgs, because any other type makes this cast throw.
            MultiEntityArgs entity = (MultiEntityArgs)o;
            _multiEntity = entity;    // Remember fot refreshing

            // An earlier worker still running is detached, so its late result does not replace
            // what this request shows.
            if (_qw != null)
            {
                _qw.WorkerCompleted -= QueryWorkerCompleted;
                _qw.WorkerException -= QueryWorkerException;
                _qw = null;
            }

            // An empty request clears the display. It stays remembered, so a later entity refresh
            // exits early on the Count check, while a language change replays the clear.
            if (entity.Entities.Count == 0)
            {
                SuspendLayout();
                try
                {
                    ClearSummary();
                }
                finally
                {
                    ResumeLayout();
                }
                return null;
            }

            PELDEBEX.ServerCluster.Object.Entity parentEntity = null;

            // A parent entity is handed to the worker only when it is a Project and
            // UserOwnsParentProject returns false.
            if (_multiEntity?.ParentEntity?.Entity?.EntityType == EntityType.Project && !UserOwnsParentProject())
            {
                parentEntity = _multiEntity.ParentEntity.Entity;
            }

            // A new worker is created for every request.
            _qw = new QueryWorker(parentEntity);
            _qw.WorkerCompleted += QueryWorkerCompleted;
            _qw.WorkerException += QueryWorkerException;
            // Only the first entity of the request is queried.
            _qw.BeginRun(entity.Entities[0], false, false, Global.Global.FrmMain);

            return null;
        }

        private void QueryWorkerException(object sender, Exception args)
        {
            // The exception is only logged, so the previous summary stays on screen.
            Logger.LogError(args, "Queryworker-Exception", Array.Empty<object>());
            _qw = null;
        }

        private void QueryWorkerCompleted(object sender, bool arg2, ViewContent result)
        {
            // A null result leaves both the display and _qw as they are.
            if (result == null) return;
            if (InvokeRequired)
            {
                // The delegate is created on the first cross-thread completion and reused after
                // that.
                _uiDelegate ??= UpdateUi;

                // Invoke blocks the worker's thread until UpdateUi has finished on the UI thread.
                Invoke(_uiDelegate, result);
            }
            else
            {
                UpdateUi(result);
            }
            _qw = null;
        }

        private void ClearSummary()
        {
            try
            {
                _viewContent = null;

                // The icon taken from ViewContent.Icon is disposed here, so the control owns it
                // once it has been shown.
                if (picLogo.Image != null)
                {
                    picLogo.Image.Dispose();
                    picLogo.Image = null;
                }

                textCaption.Text = String.Empty;

                // A copy is enumerated because disposing a child removes it from Controls, which
                // would change the collection during the loop.
                foreach (Control c in m_pnlBlocks.Controls.Cast<Control>().ToList())
                {
                    c.Dispose();
                }

                m_pnlBlocks.Controls.Clear();
                // The header shrinks to the logo's top offset on both sides plus its height: 8 * 2
                // + 64 = 80.
                m_pnlHeader.Size = new Size(m_pnlHeader.Width, picLogo.Location.Y*2 + picLogo.Size.Height);
            }
            catch (Exception ex)
            {
                // Any failure is logged and swallowed, and the steps after it are then skipped.
                Logger.LogError(ex, "UpdateFont", Array.Empty<object>());
            }
        }

        private void UpdateUi(ViewContent content)
        {
            SuspendLayout();
            try
            {
                // Hidden while rebuilt: showing it again lets ScrollHelper hook the new entries.
                m_pnlBlocks.Visible = false;
                ClearSummary();
                _viewContent = content;

                textCaption.Text = _viewContent.Name;
                picLogo.Image = _viewContent.Icon;

                // Errors are logged, and the finally block still makes the block panel visible
                // again and resumes layout.
                UpdateViewContent(_viewContent);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "UiUidate", Array.Empty<object>());
            }
            finally
            {
                m_pnlBlocks.Visible = true;
                ResumeLayout();
            }

        }


        private void UpdateViewContent(ViewContent content)
        {
            // Gap in pixels between blocks, between the columns and at the panel's edges.
            const int margin = 12;

            _viewContent = content;
            m_pnlBlocks.Controls.Clear();
            m_pnlBlocks.BackColor = Color.Transparent;

            var colBeginPos = new Dictionary<int, int>();
            var colEndPos = new Dictionary<int, int>();
            var cols = 0;
            // The column count is the highest ColumnIndex plus one, so a column index that has no
            // blocks still reserves its width.
            foreach (var block in _viewContent.Blocks)
            {
                cols = Math.Max(cols, block.ColumnIndex + 1);
            }

            var scrollBarWidth = 16;

            // The width is shared equally after the margins and the scroll bar are taken off. For
            // example, with a panel width of 836 and 2 columns: (836 - (12 * 3 + 16)) / 2 = 392.
            var blockWidth =
                (int)((m_pnlBlocks.Width - (margin * (cols + 1) + scrollBarWidth)) /
                (double)cols);

            // Every column is at least 200 wide, so with many columns the blocks can reach past
            // the panel's visible width.
            if (blockWidth < 200)
            {
                blockWidth = 200;
            }

            var endPos = 0;
            var horizontalEnd = 0;

            foreach (var block in _viewContent.Blocks)
            {
                if (!colEndPos.ContainsKey(block.ColumnIndex))
                {
                    colEndPos.Add(block.ColumnIndex, 0);
                }
                // Each column stacks its blocks from top to bottom in the order they appear in
                // Blocks, starting at y = 0.
                var verticalBegin = colEndPos[block.ColumnIndex];

                if (!colBeginPos.ContainsKey(block.ColumnIndex))
                {
                    // x = margin * (index + 1) + blockWidth * index. For column 1 with a width of
                    // 392 that gives 24 + 392 = 416.
                    colBeginPos.Add(block.ColumnIndex, (margin * (block.ColumnIndex + 1) +
                        blockWidth * (block.ColumnIndex)));
                }
                var horizontalBegin = colBeginPos[block.ColumnIndex];

                var ctrlPanel = new PanelControl();
                ctrlPanel.Appearance.BackColor = Color.White;
                ctrlPanel.Appearance.Options.UseBackColor = true;
                ctrlPanel.BorderStyle = BorderStyles.HotFlat;
                ctrlPanel.Location = new Point(horizontalBegin, verticalBegin);
                ctrlPanel.LookAndFeel.Style = LookAndFeelStyle.UltraFlat;
                ctrlPanel.LookAndFeel.UseDefaultLookAndFeel = false;
                int verticalSpacing = 7;
                // Each entry draws itself into the panel at the current y and returns the y where
                // the next entry starts. The first entry starts at 7.
                foreach (var entry in block.Entries)
                {
                    verticalSpacing = entry.RenderViewEntry(blockWidth, ctrlPanel,
                        verticalSpacing);
                }

                // The panel's height is the last returned y plus 5 pixels of bottom padding.
                ctrlPanel.Size = new Size(blockWidth, verticalSpacing + 5);
                m_pnlBlocks.Controls.Add(ctrlPanel);

                // The next block in this column starts one margin below this one.
                verticalBegin += ctrlPanel.Height + margin;

                // endPos records the lowest bottom edge over all columns, so the items view is
                // placed below every block.
                endPos = Math.Max(endPos, verticalBegin);
                horizontalEnd = Math.Max(horizontalEnd,
                    ctrlPanel.Location.X + ctrlPanel.Size.Width);

                colEndPos[block.ColumnIndex] = verticalBegin;
            }

            if (content.Items.Any())
            {
                var ctrlItems = new CtrlItemsView(this, content)
                {
                    Location = new Point(margin, endPos)
                };

                // The items view spans the panel minus both margins and the scroll bar. For
                // example, 836 - (24 + 16) = 796.
                var w = m_pnlBlocks.Width - (margin * 2 + scrollBarWidth);
                ctrlItems.Size = new Size(w, ctrlItems.Size.Height);

                m_pnlBlocks.Controls.Add(ctrlItems);
            }
        }



        private bool UserOwnsParentProject()
        {
            // This checks ParentEntity.EntityType, while the caller checks
            // ParentEntity.Entity.EntityType.
            if (_multiEntity?.ParentEntity?.EntityType == EntityType.Project)
            {

                var id = _multiEntity.ParentEntity.Id;
                var project = ProjectDB.ProjectFromProjectId(id);

                // The result is the project's ShareItems flag as read from ProjectDB.
                return project.ShareItems;
            }

            return false;
        }


        private void CtrlEntitySummary_Resize(object sender, EventArgs e)
        {
        }
        private void LanguageService_LanguageChanged(object sender, string languageMode)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the rebuild without waiting, unlike the blocking Invoke used
                // when a worker completes.
                BeginInvoke(new MethodInvoker(SetLanguageText));
            }
            else
            {
                SetLanguageText();
            }
        }

        /// <summary>
        /// update the desired text by the given language
        /// </summary>
        private void SetLanguageText()
        {
            if (_multiEntity != null)
            {
                // Runs the last request again, which starts a new query and rebuilds the whole
                // summary.
                ShowEntitySummary(null, null, _multiEntity);
            }
        }
    }
}
