/*
 * Lists the game's language codes, numbered from Arabic = 0 in alphabetical order of their English
 * names.
 */
namespace Ixnelix
{
    /// <summary>
    /// default(IxnelixLanguage) is Arabic, not English (2). Turkish is 18, and inserting a
    /// language mid-list renumbers every one after it.
    /// </summary>
    public enum IxnelixLanguage
    {
        Arabic = 0,             // Arabic language
        Dutch,                  // Dutch language
        English,                // English language
        French,                 // French language
        German,                 // German language
        Indonesian,             // Indonesian language
        Italian,                // Italian language
        Japanese,               // Japanese language
        Korean,                 // Korean language
        Norwegian,              // Norwegian language
        Polish,                 // Polish language
        Portuguese,             // Portuguese language
        Russian,                // Russian language
        SimplifiedChinese,      // Simplified chinese language
        Spanish,                // Spanish language
        Swedish,                // Swedish language
        Thai,                   // Thai language
        TraditionalChinese,     // Traditional chinese language
        Turkish,                // Turkish language
    }
}
