/*
 * Shows an e-mail address as a read-only, borderless text box next to the entry label, followed by
 * two image buttons. One starts a new e-mail to the address, and the other opens the part after
 * '@' in a browser as an http address. RenderViewEntry lays the controls out left to right on one
 * row and returns the next row's y. The click handlers read ToName and Email when they run, and
 * each does its work in a background task so the UI thread returns at once.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Email;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.Utils.Mail;

namespace PELDEBEX.Client.Entity.Summary
{
    public class EmailViewEntry : ViewEntry
    {
        public string ToName { get; set; }
        public string Email { get; set; }

        public override int RenderViewEntry(int blockWidth, PanelControl panel, int entryY)
        {
            // With no address no row is drawn: nothing is added and entryY is returned as given.
            if (string.IsNullOrEmpty(Email))
            {
                return entryY;
            }

            var lbl = RenderName(entryY, 100);
            var txt = new TextEdit { Text = Email, ReadOnly = true, Location = new Point(116, entryY - 2), BorderStyle = BorderStyles.NoBorder, TabIndex = 0 };
            txt.Properties.AppearanceReadOnly.BackColor = panel.BackColor;
            txt.Size = txt.CalcBestSize();
            panel.Controls.Add(lbl);
            panel.Controls.Add(txt);

            // The send button sits directly against the right edge of the text box, which was
            // sized to its text first so this position is known.
            var imageButton = new DevExpress.XtraBars.Ribbon.Customization.UI.ImageButton()
            {
                ToolTip = LanguageService.GetString("LB_EMAIL_TIP"),
                ImageList = ControlIconList.ImageList,
                ImageIndex = ControlIconList.Send,
                Location = new Point(txt.Location.X + txt.Width, txt.Location.Y),
                AutoSize = true,
                BorderStyle = BorderStyles.NoBorder,
                Cursor = Cursors.Hand
            };

            imageButton.Size = imageButton.CalcBestSize();

            imageButton.Click += new System.EventHandler(this.ImageButtonClick);

            panel.Controls.Add(imageButton);
            // The browser button goes 5 pixels after the send button, whose width comes from its
            // CalcBestSize call.
            var internetImageButton = new DevExpress.XtraBars.Ribbon.Customization.UI.ImageButton()
            {
                ToolTip = LanguageService.GetString("LB_OPEN"),
                ImageList = ControlIconList.ImageList,
                ImageIndex = ControlIconList.Internet,
                Location = new Point(imageButton.Location.X + imageButton.Width + 5, txt.Location.Y),
                AutoSize = true,
                BorderStyle = BorderStyles.NoBorder,
                Cursor = Cursors.Hand
            };
            internetImageButton.Click += new System.EventHandler(this.InternetImageButtonClick);

            panel.Controls.Add(internetImageButton);

            // The row advance uses only the label and text box heights plus 7 pixels of spacing.
            entryY += System.Math.Max(lbl.Size.Height, txt.Size.Height) + 7;
            return entryY;

        }

        void ImageButtonClick(object sender, System.EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                var list = new List<EmailRecipient>();
                var emailRecipient = new EmailRecipient()
                {
                    Name = ToName,
                    Address = Email
                };
                list.Add(emailRecipient);
                // The new e-mail gets a single recipient built from ToName and Email.
                Framework.Actions.PerformAction(Actions.Shell_Ribbon, Actions.Email_New, Global.Global.FrmMain, new Framework.Email.Editor.EventArgs.ComposeNewEmailEventArgs(list));
            });
        }

        void InternetImageButtonClick(object sender, System.EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                var emailPos = Email.IndexOf('@');
                if (emailPos > -1)
                {
                    System.Diagnostics.Process.Start("http://" + Email.Substring(emailPos + 1));
                }
            });
        }
    }
}
