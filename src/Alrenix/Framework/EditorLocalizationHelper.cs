/*
 * Static helpers over I2 Localization for editor code: getting the first language source
 * (reloading sources when none are loaded), adding, removing and reading terms, and collecting
 * terms whose names start with a prefix.
 */
namespace Alrenix.Framework
{
	using I2.Loc;
	using System.Collections.Generic;

	public class EditorLocalizationHelper
	{
		#region PUBLIC METHODS
		public static LanguageSource GetLanguageSource()
		{
			// Sources are reloaded only when the list is empty; the first loaded source is then
			// returned.
			if(LocalizationManager.Sources.Count == 0)
			{
				LocalizationManager.UpdateSources();
			}

			return LocalizationManager.Sources[0];
		}

		public static TermData AddTerm(LanguageSource source, string termName, string termText)
		{
			TermData term = source.AddTerm(termName, eTermType.Text, true);
			// The text is written only to the source's first language slot.
			term.Languages[0] = termText;

			return term;
		}

		public static void RemoveTerm(LanguageSource source, string termName)
		{
			source.RemoveTerm(termName);
		}

		public static TermData GetTerm(LanguageSource source, string termName)
		{
			return source.GetTermData(termName, false);
		}

		public static List<TermData> GetTerms(LanguageSource source, string startOfName)
		{
			List<string> keys = source.GetTermsList();
			List<TermData> terms = new List<TermData>();

			for(int i = 0;i < keys.Count;i++)
			{
				string termName = keys[i];
				// A plain StartsWith test on the term name, checked against every key.
				if(termName.StartsWith(startOfName))
				{
					terms.Add(source.GetTermData(termName, false));
				}
			}

			return terms;
		}
		#endregion
	}
}
