/*
 * Shows a home page address as a read-only text box next to a label that can widen for long names,
 * with an image button that opens the address in the default browser. HomePageUrl normalizes the
 * stored text by adding an http scheme when none is given, and rendering shows that normalized
 * form. The click handler checks the address again through GetBrowserUrl before it starts the
 * browser process on a background task.
 */
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using PELDEBEX.Client.Icon;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Entity.Summary
{
    public class HomePageViewEntry : ViewEntry
    {
        public string HomePage { get; set; }
        string HomePageUrl
        {
            get
            {
                if (string.IsNullOrEmpty(HomePage))
                {
                    return null;
                }

                if (HomePage.StartsWith("http://", System.StringComparison.InvariantCultureIgnoreCase)
                    || HomePage.StartsWith("https://", System.StringComparison.InvariantCultureIgnoreCase))
                {
                    return HomePage;
                }

                return "http://" + HomePage;
            }
        }

        public override int RenderViewEntry(int blockWidth, PanelControl panel, int entryY)
        {
            if (string.IsNullOrEmpty(HomePageUrl))
            {
                return entryY;
            }

            // The label width grows with LabelMaxLength at 5.5 pixels per unit, capped at half the
            // block: LabelMaxLength 30 gives 165, and blockWidth 300 caps that to 150. Results
            // below 100 keep 100.
            int w = (int)(LabelMaxLength * 5.5f);
            int labelWidth = 100;
            if (labelWidth < w)
            {
                labelWidth = w;
                if (labelWidth > blockWidth / 2)
                {
                    labelWidth = blockWidth / 2;
                }
            }
            var lbl = RenderName(entryY, labelWidth);

            var linkButton = new DevExpress.XtraBars.Ribbon.Customization.UI.ImageButton()
            {

                ToolTip = LanguageService.GetString("LB_OPEN"),
                ImageList = ControlIconList.ImageList,
                ImageIndex = ControlIconList.Internet,
                AutoSize = true,
                BorderStyle = BorderStyles.NoBorder,
                Cursor = Cursors.Hand
            };

            var txt = new TextEdit
            {
                Text = HomePageUrl,
                ReadOnly = true,
                Location = new Point(labelWidth + 16, entryY - 2),
                BorderStyle = BorderStyles.NoBorder,
                TabIndex = 0

            };

            var s = txt.CalcBestSize();
            // The text box is cut down so that it, the label width and the button's current width
            // fit within blockWidth.
            txt.Size = new Size(System.Math.Min(s.Width, blockWidth - linkButton.Width - labelWidth), s.Height);
            txt.Properties.AppearanceReadOnly.BackColor = panel.BackColor;

            panel.Controls.Add(lbl);
            panel.Controls.Add(txt);

            // The button is placed only after the text box is sized, so it follows the text's
            // final right edge.
            linkButton.Location = new Point(txt.Location.X + txt.Width, txt.Location.Y);
            linkButton.Click += LinkButton_Click;

            panel.Controls.Add(linkButton);

            entryY += System.Math.Max(lbl.Size.Height, txt.Size.Height) + 7;
            return entryY;
        }

        private void LinkButton_Click(object sender, System.EventArgs e)
        {
            var url = GetBrowserUrl();
            // A null URL means neither candidate parsed as an absolute http or https address, so
            // the click is ignored.
            if (url == null)
            {
                return;
            }

            Task.Factory.StartNew(() =>
            {
                Process.Start(url);
            });
        }

        private string GetBrowserUrl()
        {
            foreach (var candidate in new[] { HomePage, HomePageUrl })
            {
                System.Uri uri;
                if (System.Uri.TryCreate(candidate, System.UriKind.Absolute, out uri)
                    && (uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps))
                {
                    return uri.AbsoluteUri;
                }
            }

            return null;
        }
    }
}
