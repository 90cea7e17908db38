/*
 * The exception that every Remote SMAPI call throws. It carries one Errors code, which travels
 * from the server to the client inside a WCF fault (serialized) or as the fault code's name.
 */
namespace SpeechMagic.InterActive.RemoteSMAPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization;

    [Serializable()]
    [ComVisible(false)]
    public class RemoteSMAPIException : Exception
    {
        private readonly Errors m_enError;

        public RemoteSMAPIException(Errors enError)
            : base(enError.ToString())
        {
            m_enError = enError;
            HResult = unchecked((int)enError);
        }

        protected RemoteSMAPIException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            m_enError = (Errors)info.GetUInt32("Error");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Error", (uint)m_enError);
        }

        public Errors GetError()
        {
            return m_enError;
        }
    }
}
