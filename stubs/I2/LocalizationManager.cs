// Stand-in for the I2 Localization plugin: the registered sources and the term lookup.

using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static List<LanguageSource> Sources = new List<LanguageSource>();

        // There are no source assets to find: makes sure one source exists.
        public static void UpdateSources()
        {
            if (Sources.Count == 0)
                Sources.Add(new LanguageSource());
        }

        // The first non-empty translation of the term, else the term itself.
        public static string GetTranslation(string term)
        {
            foreach (LanguageSource source in Sources)
            {
                TermData data = source.GetTermData(term, false);
                if (data != null && data.Languages.Length > 0 && !string.IsNullOrEmpty(data.Languages[0]))
                    return data.Languages[0];
            }
            return term;
        }
    }
}
