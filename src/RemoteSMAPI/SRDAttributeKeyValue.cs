/*
 * Pairs one SRDAttribute key with a value typed as object, so the runtime type of Value must be
 * one the WCF serializer knows, such as string or int.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    [Serializable()]
    [Guid("B55AA1D5-EF20-4BFB-9550-6051D317C0D6")]
    [DataContractAttribute()]
    public struct SRDAttributeKeyValue
    {
        [DataMemberAttribute()]
        public SRDAttribute SRDAttributeKey;

        [DataMemberAttribute()]
        public object Value;

        [DataMemberAttribute()]
        public int Reserved;
    }
}
