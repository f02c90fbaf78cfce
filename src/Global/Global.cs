/*
 * Holds process-wide settings and the main window. The settings are read once from appSettings
 * when the class is first used and can be reassigned afterwards. A missing or unreadable flag is
 * false, and an unreadable login id becomes Guid.Empty. IsEnabled asks the connected server's
 * licence, so it needs ServerProvider.Connect to have run first.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.License;

namespace PELDEBEX.Client.Global
{
    // Settings come from the program's App.config appSettings.
    public static class Global
    {
        /// <summary>
        /// Post falls back to this window's thread when a call has no control of its own.
        /// </summary>
        public static Form FrmMain { get; set; }
        public static string LineAccount { get; set; } = ConfigurationManager.AppSettings["LineAccount"];
        public static bool IfLineEnabled { get; set; } = Flag("IfLineEnabled");
        public static bool AllowSendSMSToAllPhoneNumbers { get; set; } = Flag("AllowSendSMSToAllPhoneNumbers");
        public static bool ShowContactToCompanyDateRange { get; set; } = Flag("ShowContactToCompanyDateRange");
        public static bool ShowPriority { get; set; } = Flag("ShowPriority");
        public static bool ContactDisplayFirstLast { get; set; } = Flag("ContactDisplayFirstLast");
        /// <summary>
        /// Passed to the server by ServerProvider.Connect.
        /// </summary>
        public static Guid LoginUserId { get; set; } = Guid.TryParse(ConfigurationManager.AppSettings["LoginUserId"], out var id) ? id : Guid.Empty;

        // The licence decides; the program grants nothing itself.
        public static bool IsEnabled(ClientFeatureType feature)
        {
            return ServerProvider.Server.LicenseDB.IsEnabled(feature);
        }

        private static bool Flag(string key)
        {
            // Only a value that bool.TryParse accepts as true, such as "true" in any letter case,
            // counts; "1" or "yes" gives false.
            return bool.TryParse(ConfigurationManager.AppSettings[key], out var value) && value;
        }
    }
}
