/*
 * Stand-in for the SpeechMagic.Interop.SmIa interop assembly, which cannot be had here.
 * It holds only the enums and members that the library uses, with plain values of its own; each
 * enum has a member 0, so that a default struct can travel over WCF.
 */
namespace SpeechMagic.Interop.SmIa
{
    public enum LanguageId
    {
        UndefinedLanguageId = -1,
        NeutralLanguage = 0,
        English = 9,
        German = 7,
        EnglishUS = 11
    }

    public enum InputChannelId
    {
        UndefinedInputChannelId = -1,
        ALL_INPUT_CHANNELS = 0,
        Microphone = 1,
        Telephone = 2,
        DigitalRecorder = 3
    }

    public enum Bandwidth
    {
        UndefinedBandwidth = -1,
        DefaultBandwidth = 0,
        Narrowband = 8000,
        Wideband = 16000
    }

    public enum Resolution
    {
        UndefinedResolution = -1,
        DefaultResolution = 0,
        Bits8 = 8,
        Bits16 = 16
    }

    public enum KPIAttributeKey
    {
        UndefinedKPIAttributeKey = -1,
        NoKPIAttributeKey = 0,
        DictationTime = 1,
        CorrectionTime = 2,
        Department = 3
    }

    public enum ApplicationType
    {
        UndefinedApplicationType = -1,
        UnknownApplicationType = 0,
        RemoteSMAPISystemTask = 1,
        RecognitionServer = 2
    }
}
