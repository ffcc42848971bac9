// Stand-in for the I2 Localization plugin: a source of terms, each with its translations.

using System.Collections.Generic;

namespace I2.Loc
{
    public class TermData
    {
        public string Term;
        public eTermType TermType;
        public string[] Languages = new string[1];  // [0]: the translation shown
    }

    public class LanguageSource
    {
        public List<TermData> mTerms = new List<TermData>();

        public TermData AddTerm(string term, eTermType termType, bool saveSource = true)
        {
            TermData data = GetTermData(term, false);
            if (data == null)
            {
                data = new TermData { Term = term, TermType = termType };
                mTerms.Add(data);
            }
            return data;
        }

        public void RemoveTerm(string term)
        {
            mTerms.RemoveAll(t => t.Term == term);
        }

        /// <summary>
        /// The allowCategoryMistmatch argument is ignored, so only an exact term name matches.
        /// </summary>
        public TermData GetTermData(string term, bool allowCategoryMistmatch = false)
        {
            return mTerms.Find(t => t.Term == term);
        }

        public List<string> GetTermsList()
        {
            return mTerms.ConvertAll(t => t.Term);
        }
    }
}
