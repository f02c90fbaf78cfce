/*
 * Shared constants: one date format string and the captions for set-up, undefined and unlimited
 * values.
 */
namespace PELDEBEX.CRMSystem.Shared
{
    public static class Default
    {
        public const string StandardDateFormat = "yyyy-MM-dd";
    }

    public static class SharedString
    {
        public const string SET_UP = "Set up...";
        public const string UN_DEFINED = "Undefined";
        public const string UN_LIMITED = "Unlimited";
    }
}
