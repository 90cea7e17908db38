/*
 * Identifies each server option by a fixed number: 2003 for the acoustic adaptation state, and
 * 2020 to 2029 for unknown-word, purge and skip-list settings.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    /// <summary>
    ///   <para>The class  SetAction  contains constants that are used as the last parameter of method  SpeechMagic.InterActive.RemoteSMAPI.ISystem.SetOptions .</para>
    /// </summary>
    [Guid("B55AA1BB-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public enum SetAction
    {
        /// <summary>
        /// The numbers pass unchanged over COM. No member lies between 2003 and 2020, so a value in
        /// that gap is no defined option and fails WCF serialization.
        /// </summary>
        [EnumMember()]
        AcousticAdaptationSystemState = 2003,

        [EnumMember()]
        AddUnknownWordsFromCacheLexiconToConTextAutomatically = 2020,

        [EnumMember()]
        AddUnknownWordsFromBackgroundLexiconToConTextAutomatically = 2021,

        [EnumMember()]
        AddUnknownWordsToCacheLexicon = 2022,

        [EnumMember()]
        CascadeUnknownWordAdd = 2023,

        [EnumMember()]
        UnknownWordHideThreshold = 2024,

        [EnumMember()]
        UnknownGrammarItemHideThreshold = 2025,

        [EnumMember()]
        PurgeDelay = 2026,

        [EnumMember()]
        PurgePollingInterval = 2027,

        [EnumMember()]
        UseSkipList = 2028,

        [EnumMember()]
        PurgeKPIMaxRecordAmount = 2029,
    }
}
