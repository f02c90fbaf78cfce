using Microsoft.Extensions.Logging;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Entity.Summary
{
    public partial class QueryWorker
    {
        private static readonly ILogger m_logger = AppLogger.CreateLogger(typeof(QueryWorker));

        // The text shown as the name of the "N more" entry.
        private const string Ellipsis = "...";

        // The original texts of these two fields are hidden; each holds only its own name as a placeholder.
        private static readonly string Habitat = nameof(Habitat);
        private static readonly string _prefix = nameof(_prefix);
    }
}
