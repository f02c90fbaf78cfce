using System;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Utils.Common
{
    public static class StringUtils
    {
        public static bool EqualsInvariant(string a, string b)
        {
            return string.Equals(a, b, StringComparison.InvariantCultureIgnoreCase);
        }
    }

    public static class AppLogger
    {
        private static readonly ILoggerFactory s_factory = LoggerFactory.Create(builder => builder.AddConsole());

        public static ILogger CreateLogger(Type type)
        {
            return s_factory.CreateLogger(type?.FullName ?? "PELDEBEX");
        }
    }
}

namespace PELDEBEX.Utils.Mail
{
    public class EmailRecipient
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }
}
