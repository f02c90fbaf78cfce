using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Entity.Summary
{
    partial class CtrlEntitySummary: BaseUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.IContainer components=null;

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.textCaption = new DevExpress.XtraEditors.TextEdit();
            this.m_pnlHeader = new System.Windows.Forms.Panel();
            this.m_pnlBlocks = new DevExpress.XtraEditors.XtraScrollableControl();
            this.m_pnlFull = new DevExpress.XtraEditors.PanelControl();
            this.m_pnlHeaderContainer = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textCaption.Properties)).BeginInit();
            this.m_pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlFull)).BeginInit();
            this.m_pnlFull.SuspendLayout();
            this.m_pnlHeaderContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.picLogo.Location = new System.Drawing.Point(8, 8);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(64, 64);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLogo.TabIndex = 0;
            this.picLogo.TabStop = false;
            // 
            // textCaption
            // 
            this.textCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textCaption.Location = new System.Drawing.Point(96, 26);
            this.textCaption.Margin = new System.Windows.Forms.Padding(16, 0, 3, 0);
            this.textCaption.Name = "textCaption";
            this.textCaption.Properties.Appearance.Font = new System.Drawing.Font("Times New Roman", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textCaption.Properties.Appearance.Options.UseFont = true;
            this.textCaption.Properties.BorderStyle = BorderStyles.NoBorder;
            this.textCaption.Properties.ReadOnly = true;
            this.textCaption.Size = new System.Drawing.Size(737, 28);
            this.textCaption.TabIndex = 1;
            // 
            // m_pnlHeader
            // 
            this.m_pnlHeader.Controls.Add(this.m_pnlHeaderContainer);
            this.m_pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlHeader.Location = new System.Drawing.Point(2, 2);
            this.m_pnlHeader.Name = "m_pnlHeader";
            this.m_pnlHeader.Size = new System.Drawing.Size(836, 88);
            this.m_pnlHeader.TabIndex = 2;
            // 
            // m_pnlBlocks
            // 
            this.m_pnlBlocks.AlwaysScrollActiveControlIntoView = false;
            this.m_pnlBlocks.AutoScrollMargin = new System.Drawing.Size(0, 16);
            this.m_pnlBlocks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlBlocks.Location = new System.Drawing.Point(2, 90);
            this.m_pnlBlocks.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.m_pnlBlocks.Name = "m_pnlBlocks";
            this.m_pnlBlocks.Size = new System.Drawing.Size(836, 668);
            this.m_pnlBlocks.TabIndex = 3;
            // 
            // m_pnlFull
            // 
            this.m_pnlFull.Controls.Add(this.m_pnlBlocks);
            this.m_pnlFull.Controls.Add(this.m_pnlHeader);
            this.m_pnlFull.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlFull.Location = new System.Drawing.Point(0, 0);
            this.m_pnlFull.Name = "m_pnlFull";
            this.m_pnlFull.Size = new System.Drawing.Size(840, 760);
            this.m_pnlFull.TabIndex = 0;
            // 
            // m_pnlHeaderContainer
            // 
            this.m_pnlHeaderContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnlHeaderContainer.ColumnCount = 2;
            this.m_pnlHeaderContainer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.m_pnlHeaderContainer.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_pnlHeaderContainer.Controls.Add(this.textCaption, 1, 0);
            this.m_pnlHeaderContainer.Controls.Add(this.picLogo, 0, 0);
            this.m_pnlHeaderContainer.Location = new System.Drawing.Point(0, 0);
            this.m_pnlHeaderContainer.Name = "m_pnlHeaderContainer";
            this.m_pnlHeaderContainer.RowCount = 1;
            this.m_pnlHeaderContainer.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_pnlHeaderContainer.Size = new System.Drawing.Size(836, 80);
            this.m_pnlHeaderContainer.TabIndex = 4;
            // 
            // CtrlEntitySummary
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_pnlFull);
            this.Name = "CtrlEntitySummary";
            this.Size = new System.Drawing.Size(840, 760);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textCaption.Properties)).EndInit();
            this.m_pnlHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_pnlFull)).EndInit();
            this.m_pnlFull.ResumeLayout(false);
            this.m_pnlHeaderContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // unregister language changed event
                LanguageService.LanguageChanged -= this.LanguageService_LanguageChanged;
                
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private System.Windows.Forms.TableLayoutPanel m_pnlHeaderContainer;
    }
}
