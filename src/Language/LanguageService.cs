/*
 * Looks up user-visible texts by key in a dictionary read from an embedded text resource, and lets
 * the language be switched while running. The static initializer loads the English table.
 * ChangeLanguage swaps in the new table before it records the language and raises LanguageChanged,
 * so a handler that calls GetString already sees the new texts. LanguageConstant and EntityName
 * hold string constants and nothing else.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PELDEBEX.Client.Language
{
    // Texts come from the embedded "<language>.txt" files (key=text lines); an unknown key is its
    // own text.
    public static class LanguageService
    {
        private static Dictionary<string, string> s_texts = Load("en");

        public static event EventHandler<string> LanguageChanged;

        public static string Language { get; private set; } = "en";

        public static string GetString(string key)
        {
            return s_texts.TryGetValue(key, out var text) ? text : key;
        }

        /// <summary>
        /// string.Format throws FormatException if the looked-up text has unbalanced braces or
        /// refers to more arguments than are passed.
        /// </summary>
        public static string GetString(string key, params object[] args)
        {
            return string.Format(GetString(key), args);
        }

        public static void ChangeLanguage(string language)
        {
            // An unknown language still succeeds: Load returns an empty table, so every key is
            // shown as itself.
            s_texts = Load(language);
            Language = language;
            // The event is raised with a null sender; the new language code is its argument.
            LanguageChanged?.Invoke(null, language);
        }

        private static Dictionary<string, string> Load(string language)
        {
            var texts = new Dictionary<string, string>();
            var assembly = typeof(LanguageService).Assembly;
            // Takes the first resource whose name ends in ".<language>.txt", ignoring case, so
            // "EN" also finds "….en.txt".
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + language + ".txt", StringComparison.OrdinalIgnoreCase));
            if (name == null)
            {
                return texts;
            }
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(name)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var pos = line.IndexOf('=');
                    // Splits at the first '=', so the text may itself contain '='. Lines without
                    // '=', or starting with it, are skipped. Keys are not trimmed, so "a = b"
                    // stores key "a ".
                    if (pos > 0)
                    {
                        // A repeated key overwrites the earlier line's text.
                        texts[line.Substring(0, pos)] = line.Substring(pos + 1);
                    }
                }
            }
            return texts;
        }
    }

    public static class LanguageConstant
    {
        public const string C015 = "C015";
        public const string C031 = "C031";
        public const string C060 = "C060";
        public const string C93 = "C93";
        public const string C197 = "C197";
        public const string C198 = "C198";
        public const string C232 = "C232";
        public const string C261 = "C261";
        public const string C288 = "C288";
        public const string C358 = "C358";
        public const string C394 = "C394";
        public const string C528 = "C528";
        public const string C599 = "C599";
        public const string C706 = "C706";
        public const string C813 = "C813";
        public const string C879 = "C879";
        public const string C880 = "C880";
        public const string C881 = "C881";
    }

    public static class EntityName
    {
        public const string Category = "Category";
        public const string CategoryPlural = "Categories";
        public const string Company = "Company";
        public const string CompanyPlural = "Companies";
        public const string Contact = "Contact";
        public const string ContactPlural = "Contacts";
        public const string Project = "Project";
        public const string ProjectPlural = "Projects";
    }
}
