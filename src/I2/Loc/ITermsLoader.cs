using UnityEngine;

namespace I2.Loc
{
    public enum eSpreadsheetUpdateMode { None, Replace, Merge, AddNewTerms }

    public enum eTermType { Text, Font, Texture, AudioClip, GameObject, Sprite, Material, Object }

    /// <summary>
    /// Bit flags: one byte, so they can be combined; All sets every bit.
    /// </summary>
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal   = 0x01 , // Indicates the translation was automatically translated using Google translator service.
        AutoTranslated_Touch    = 0x02 , // Indicates the translation was automatically translated using Google translator service and the result was a bad translation, requiring a human to process the translation in a later stage.
        AutoTranslated_All      = 0xFF   // 11111111 
    }

    /// <summary>
    /// One translation job: source text and language, target languages, and one result for each
    /// target.
    /// </summary>
    public struct TranslationRequest
    {
        public string   Term;
        public string   Text;
        public string   LanguageCode;
        public string[] TargetLanguagesCode;
        public string[] Results;
    }
}
