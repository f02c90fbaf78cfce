/*
 * Shows a formatted phone number as a read-only text box beside its label, optionally followed by
 * a call button and an SMS button. Whether each button appears depends on global line settings,
 * whether the number supports SMS, and the SMS client feature. RenderViewEntry places the buttons
 * left to right and returns the next row's y. The call handler builds a dialable string from the
 * PhoneNumber parts and passes it to the line manager, and the SMS handler opens a new SMS
 * template for EntityItem and this number. Both handlers run their work in a background task.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.Client.Config;
using PELDEBEX.Client.Framework;
using PELDEBEX.Client.Framework.Phone.LineManager.EventArgs;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.License;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Entity.Summary
{
    public class PhoneNumberViewEntry : ViewEntry
    {
        public Framework.Business.IEntityItem EntityItem { get; set; }
        public string FormatPhoneNumber { get; set; }
        public PhoneNumber PhoneNumber { get; set; }

        public override int RenderViewEntry(int blockWidth, PanelControl panel, int entryY)
        {
            // FormatPhoneNumber is only the displayed text; when it is empty no row is drawn, even
            // if PhoneNumber is set.
            if (string.IsNullOrEmpty(FormatPhoneNumber))
            {
                return entryY;
            }

            var lbl = RenderName(entryY, 100);
            var txt = new TextEdit { Text = FormatPhoneNumber, ReadOnly = true, Location = new Point(116, entryY - 2), BorderStyle = BorderStyles.NoBorder, TabIndex = 0 };
            txt.Properties.AppearanceReadOnly.BackColor = panel.BackColor;
            txt.Size = txt.CalcBestSize();
            panel.Controls.Add(lbl);
            panel.Controls.Add(txt);

            // x and imageWidth hold where the SMS button goes: without a call button it follows
            // the text box directly, at x plus the text width.
            var x = txt.Location.X;
            var imageWidth = txt.Width;

            // A call button appears only when a line account is configured and the line is
            // enabled.
            if (!string.IsNullOrWhiteSpace(Global.Global.LineAccount) && Global.Global.IfLineEnabled)
            {
                var phoneCallImageButton = new DevExpress.XtraBars.Ribbon.Customization.UI.ImageButton()
                {
                    ToolTip = LanguageService.GetString("LB_PHONE_CALL"),
                    ImageList = ControlIconList.ImageList,
                    ImageIndex = ControlIconList.PhoneCall,
                    Location = new Point(txt.Location.X + txt.Width, txt.Location.Y),
                    AutoSize = true,
                    BorderStyle = BorderStyles.NoBorder,
                    Cursor = Cursors.Hand
                };

                phoneCallImageButton.Size = phoneCallImageButton.CalcBestSize();
                phoneCallImageButton.Click += this.PhoneCallImageButtonClick;
                panel.Controls.Add(phoneCallImageButton);
                // After a call button, the SMS button moves to the call button's x plus its width
                // and 5 pixels of spacing.
                x = phoneCallImageButton.Location.X;
                imageWidth = phoneCallImageButton.Width + 5;
            }

            // SMS needs either the global allow-all switch or a number marked as SMS-capable, and
            // in both cases the SMS client feature must be enabled.
            if (Global.Global.AllowSendSMSToAllPhoneNumbers || PhoneNumber.IsSupportSMS)
            {
                if (Global.Global.IsEnabled(ClientFeatureType.SMS))
                {
                    var sMSImageButton = new DevExpress.XtraBars.Ribbon.Customization.UI.ImageButton()
                    {
                        ToolTip = LanguageService.GetString("LABEL_SendSMS"), 
                        ImageList = ControlIconList.ImageList,
                        ImageIndex = ControlIconList.SMS,
                        Location = new Point(x + imageWidth, txt.Location.Y),
                        AutoSize = true,
                        BorderStyle = BorderStyles.NoBorder,
                        Cursor = Cursors.Hand
                    };

                    sMSImageButton.Click += this.SMSImageButtonClick;
                    panel.Controls.Add(sMSImageButton);
                }
            }
            // The row advance ignores button heights and uses only the label and text box plus 7
            // pixels.
            entryY += System.Math.Max(lbl.Size.Height, txt.Size.Height) + 7;
            return entryY;
        }

        void PhoneCallImageButtonClick(object sender, System.EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                if(this.PhoneNumber != null)
                {
                    // Builds the number as prefix, country code and dash, then (area), then local:
                    // country code 44 against a current code of 1 adds the international prefix
                    // and 44-, area 020 gives (020), and a 7-digit local 5551234 becomes 555-1234.
                    // Any other length is appended unchanged.
                    var builder = new StringBuilder();
                    if (!string.IsNullOrWhiteSpace(this.PhoneNumber.CountryCode))
                    {
                        var countryCode = this.PhoneNumber.CountryCode.Trim();
                        // Only the stored country code is trimmed, and the exact string comparison
                        // with the configured current code means a match adds no prefix or country
                        // code.
                        if (!countryCode.Equals(SoftPhoneConfig.InstanceOf().CurrentCountryCode))
                        {
                            builder.Append(SoftPhoneConfig.InstanceOf().InternationalCallPrefix);
                            builder.Append(countryCode);
                            builder.Append("-");
                        }
                    }

                    if (!string.IsNullOrWhiteSpace(this.PhoneNumber.AreaCode))
                    {
                        builder.Append("(");
                        builder.Append(this.PhoneNumber.AreaCode);
                        builder.Append(")");
                    }

                    if (!string.IsNullOrWhiteSpace(this.PhoneNumber.LocalNumber))
                    {
                        if (this.PhoneNumber.LocalNumber.Length == 7)
                        {
                            builder.Append(this.PhoneNumber.LocalNumber.Substring(0, 3));
                            builder.Append("-");
                            builder.Append(this.PhoneNumber.LocalNumber.Substring(3, 4));
                        }
                        else
                        {
                            builder.Append(this.PhoneNumber.LocalNumber);
                        }
                    }

                    // Blank parts are skipped, so a number with every part blank still sends an
                    // empty string to the line manager.
                    var args = new PhoneNumberLoadArgs(builder.ToString());
                    Framework.Actions.PerformAction(Actions.LineManager_PhoneCall, Actions.LineManager_PhoneNumberLoad, Global.Global.FrmMain, args);
                }
            });
        }

        void SMSImageButtonClick(object sender, System.EventArgs e)
        {
            Task.Factory.StartNew(() =>
            {
                // The list passed holds exactly this one number, together with EntityItem.
                var e1 = new PELDEBEX.Client.Framework.SMS.NewSMSFromEntityItemEventArgs(EntityItem, new List<PhoneNumber>() { PhoneNumber });
                PELDEBEX.Client.Framework.Actions.PerformAction(PELDEBEX.Client.Framework.Actions.SMS, PELDEBEX.Client.Framework.Actions.SMSTemplate_New, PELDEBEX.Client.Global.Global.FrmMain, e1);
            });
        }
    }
}
