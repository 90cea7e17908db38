using System;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Xml;
using System.Runtime.Serialization;

using SpeechMagic.InterActive.RemoteSMAPI;

namespace SpeechMagic.InterActive.Internal
{

    // ----------------------------------------------------------------------
    /// <summary>
    /// Custom Error Handler which propagates Session Tanager/Remote SMAPI exceptions
    /// </summary>
    // ----------------------------------------------------------------------
    public class ExtendedServiceErrorHandler : System.ServiceModel.Dispatcher.IErrorHandler
    {
        #region IErrorHandler Members

        bool IErrorHandler.HandleError(Exception error)
        {
            if (error is FaultException)
            {
                return false;
            }

            return true;
        }

        void IErrorHandler.ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            if (!(error is FaultException))
            {
                FaultCode code;
                FaultReason reason;

                // Do not wrap SM exceptions, propagate server-side exception directly to client.
                if (error is RemoteSMAPIException)
                {
                    code = new FaultCode(((RemoteSMAPIException)error).GetError().ToString());
                    reason = new FaultReason("RemoteSMAPIException");
                }
                else
                {
                    code = new FaultCode("Sender");
                    reason = new FaultReason(error.Message);
                }

                MessageFault faultMsg = MessageFault.CreateFault(code, reason, error, new NetDataContractSerializer());
                fault = Message.CreateMessage(version, faultMsg, null);
            }
        }

        #endregion
    }





    // ----------------------------------------------------------------------
    /// <summary>
    /// Endpoint behavior which installs the custom client inspector on a proxy
    /// and the custom error handler on a service endpoint
    /// </summary>
    // ----------------------------------------------------------------------
    public class ExtendedServiceBehavior : System.ServiceModel.Description.IEndpointBehavior
    {
        #region IEndpointBehavior Members

        void System.ServiceModel.Description.IEndpointBehavior.AddBindingParameters(System.ServiceModel.Description.ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
            // Mono creates no serializer behavior of its own and then passes no known types to the serializer
            foreach (System.ServiceModel.Description.OperationDescription operation in endpoint.Contract.Operations)
            {
                if (operation.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>() == null)
                {
                    operation.Behaviors.Add(new KnownTypesSerializerOperationBehavior(operation));
                }
            }
        }

        void System.ServiceModel.Description.IEndpointBehavior.ApplyClientBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            clientRuntime.MessageInspectors.Add(new ExtendedClientMessageInspector());

            // Mono reads the detail of an undeclared fault as ExceptionDetail: let it keep the serialized exception as XML
            foreach (ClientOperation operation in clientRuntime.Operations)
            {
                operation.FaultContractInfos.Add(new FaultContractInfo(operation.Action + "Fault", typeof(XmlElement)));
            }
        }

        void System.ServiceModel.Description.IEndpointBehavior.ApplyDispatchBehavior(System.ServiceModel.Description.ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new ExtendedServiceErrorHandler());
        }

        void System.ServiceModel.Description.IEndpointBehavior.Validate(System.ServiceModel.Description.ServiceEndpoint endpoint)
        {
        }

        #endregion
    }



    // ----------------------------------------------------------------------
    /// <summary>
    /// Serializer behavior which hands the operation's known types to the serializer
    /// </summary>
    // ----------------------------------------------------------------------
    public class KnownTypesSerializerOperationBehavior : System.ServiceModel.Description.DataContractSerializerOperationBehavior
    {
        private readonly System.ServiceModel.Description.OperationDescription m_oOperation;

        public KnownTypesSerializerOperationBehavior(System.ServiceModel.Description.OperationDescription operation)
            : base(operation)
        {
            m_oOperation = operation;
            MaxItemsInObjectGraph = Int32.MaxValue;
        }

        public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, System.Collections.Generic.IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, System.Linq.Enumerable.ToList(System.Linq.Enumerable.Union(knownTypes, m_oOperation.KnownTypes)));
        }

        public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, System.Collections.Generic.IList<Type> knownTypes)
        {
            return base.CreateSerializer(type, name, ns, System.Linq.Enumerable.ToList(System.Linq.Enumerable.Union(knownTypes, m_oOperation.KnownTypes)));
        }
    }



    // ----------------------------------------------------------------------
    /// <summary>
    /// Proxy around a client channel which hands a fault to the custom client inspector,
    /// as Mono throws the fault before its inspectors see the reply
    /// </summary>
    // ----------------------------------------------------------------------
    public class ExtendedClientProxy : System.Runtime.Remoting.Proxies.RealProxy, System.Runtime.Remoting.IRemotingTypeInfo
    {
        private readonly object m_oChannel;

        private ExtendedClientProxy(Type type, object channel)
            : base(type)
        {
            m_oChannel = channel;
        }

        public static T Create<T>(T channel)
        {
            return (T)new ExtendedClientProxy(typeof(T), channel).GetTransparentProxy();
        }

        public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage msg)
        {
            System.Runtime.Remoting.Messaging.IMethodCallMessage call = (System.Runtime.Remoting.Messaging.IMethodCallMessage)msg;
            object[] args = call.Args;

            try
            {
                object result = call.MethodBase.Invoke(m_oChannel, args);
                return new System.Runtime.Remoting.Messaging.ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                Exception error = ex.InnerException;

                if (error is FaultException)
                {
                    Message reply = Message.CreateMessage(MessageVersion.Default, ((FaultException)error).CreateMessageFault(), ((FaultException)error).Action);
                    try
                    {
                        ((IClientMessageInspector)new ExtendedClientMessageInspector()).AfterReceiveReply(ref reply, null);
                    }
                    catch (Exception mapped)
                    {
                        error = mapped;
                    }
                }

                return new System.Runtime.Remoting.Messaging.ReturnMessage(error, call);
            }
        }

        bool System.Runtime.Remoting.IRemotingTypeInfo.CanCastTo(Type fromType, object o)
        {
            return fromType.IsInstanceOfType(m_oChannel);
        }

        string System.Runtime.Remoting.IRemotingTypeInfo.TypeName { get; set; }
    }



    // ----------------------------------------------------------------------
    /// <summary>
    /// Custom Client Inspector which propagates session tanager/SMAPI exceptions
    /// </summary>
    // ----------------------------------------------------------------------
    public class ExtendedClientMessageInspector : System.ServiceModel.Dispatcher.IClientMessageInspector
    {
        // -------------------------------------
        /// <summary>
        /// Lets the serializer create only exceptions and the plain values they carry.
        /// </summary>
        // -------------------------------------
        private class ExceptionSerializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // "0" stands for the core library
                Type type = Type.GetType(typeName + ", " + (assemblyName == "0" ? typeof(object).Assembly.FullName : assemblyName), false);

                if (type == null || !(typeof(Exception).IsAssignableFrom(type) || type.IsPrimitive || type == typeof(string) || type == typeof(byte[])))
                    throw new SerializationException(String.Format("Type {0} is not expected in a fault detail", typeName));

                return type;
            }
        }

        // -------------------------------------
        /// <summary>
        /// Restores a previously serialized exception from a detail element.
        /// </summary>
        // ------------------------------------- 
        private static object ReadFaultDetail(System.ServiceModel.Channels.Message reply)
        {
            using (XmlDictionaryReader bodyReader = reply.GetReaderAtBodyContents())
            {
                while (bodyReader.Read())
                {
                    if (bodyReader.NodeType == XmlNodeType.Element && bodyReader.LocalName == "Detail")
                        break;
                }

                if (bodyReader.NodeType != XmlNodeType.Element || bodyReader.LocalName != "Detail")
                    return null; // Not a SOAP fault message, or no details

                if (!bodyReader.Read())
                    return null;

                NetDataContractSerializer serializer = new NetDataContractSerializer();
                serializer.Binder = new ExceptionSerializationBinder();

                try
                {
                    return serializer.ReadObject(bodyReader);
                }
                catch (System.IO.FileNotFoundException)
                {
                    // Details couldn't be deserialized, as we don't have the assemblies the custom 
                    // exceptions the server sent us are placed in.

                    // Try to find cause of fault
                    return null;
                }
            }
        }

        #region IClientMessageInspector Members
        void IClientMessageInspector.AfterReceiveReply(ref Message reply, object correlationState)
        {
            if (reply.IsFault)
            {
                Exception result = null;

                // Try to propagate original exception that was thrown on server side
                try
                {
                    MessageBuffer buffer = reply.CreateBufferedCopy(int.MaxValue);

                    // The following is used to get fault reason
                    reply = buffer.CreateMessage();

                    // The following is used to deserialize exception
                    Message cleanFaultMessage = buffer.CreateMessage();
                    result = ReadFaultDetail(cleanFaultMessage) as Exception;
                }
                catch (Exception)
                {
                    // Use below code to locate error reason
                }

                if (result == null)
                {
                    // As the exception we want to throw was not serializable through WCF,
                    // we use the fault reason to re-create it

                    try
                    {
                        FaultException ex = new FaultException(MessageFault.CreateFault(reply, int.MaxValue));

                        // Custom exceptions.
                        if (ex.Reason.ToString() == "RemoteSMAPIException")
                        {
                            RemoteSMAPIException exx = new RemoteSMAPIException
                                ((Errors)Enum.Parse(typeof(Errors), ex.Code.Name));
                            result = exx;
                        }
                        // Built-in (security).
                        else if (ex.Reason.ToString() == "Access is denied.")
                        {
                            // Only one authorization occurance currently in Session Tanager,
                            // can safely use INSUFFICIENT_RIGHTS.
                            RemoteSMAPIException exx = new RemoteSMAPIException(Errors.INSUFFICIENT_RIGHTS);
                            result = exx;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                if (result == null)
                {
                    // If this point is reached we don't have information on error, hence we cannot throw
                    // a descriptive error.                     
                    result = new RemoteSMAPIException(Errors.INTERNAL);
                }

                throw result;
            }
        }

        object IClientMessageInspector.BeforeSendRequest(ref Message request, System.ServiceModel.IClientChannel channel)
        {
            return null;
        }
        #endregion
    }



    // ======================================================================
    /// <summary>
    /// This class defines helper methods which are commonly used by the
    /// logging implementation.
    /// </summary>
    // ======================================================================
    [System.Runtime.InteropServices.ComVisible(false)]
    public class SharedLogging
    {

        // ------------------------------------------------------------------
        /// <summary>
        /// Writes the details of an exception to a string.
        /// </summary>
        // ------------------------------------------------------------------
        public static string FormatException(Exception ex)
        {
            string result = "";

            try
            {
                if (ex.GetType() == typeof(SpeechMagic.InterActive.RemoteSMAPI.RemoteSMAPIException))
                {
                    SpeechMagic.InterActive.RemoteSMAPI.RemoteSMAPIException smEx = (SpeechMagic.InterActive.RemoteSMAPI.RemoteSMAPIException)ex;
                    result += "=== Remote SMAPI exception details ===\n";
                    result += string.Format("Remote SMAPI error {0} ({1})\n",
                        smEx.GetError().ToString(),
                        smEx.ToString());
                }
                else
                {
                    result += "=== Exception details ===\n";
                }
                result += "Message:\n";
                result += ex.Message + "\n\n";
                result += "Stack trace:\n";
                result += ex.StackTrace + "\n";
                result += "=========================\n";
            }
            catch
            {
                result += "<error>";
            }

            return result;
        }


        // ------------------------------------------------------------------
        /// <summary>
        /// Converts a list of arguments to a string.
        /// <br></br>
        ///
        /// The following formats are used:
        /// <ul>
        ///      <li> a string will by surrounded by &lt; &gt; if it follows another entry</li>
        /// <li> If the following entry is a string, then the entries are
        ///      seperated by ':'
        /// </li>
        /// </ul>
        /// </summary>
        // ------------------------------------------------------------------
        public static string FormatArgs(params object[] args)
        {
            string result = "";
            bool beginOfEntry = true;
            bool firstEntry = true;

            foreach (object arg in args)
            {
                if (beginOfEntry)
                {
                    beginOfEntry = false;
                    if (arg.GetType() != typeof(string)) { break; }
                    else
                    {
                        if (firstEntry)
                        {
                            firstEntry = false;
                        }
                        else
                        {
                            result += ", ";
                        }
                        result += (string)arg + ": ";
                    }
                }
                else
                {
                    beginOfEntry = true;
                    if (arg == null)
                        result += "null";
                    else if (arg.GetType() == typeof(string))
                    {
                        result += "<" + (string)arg + ">";
                    }
                    else
                    {
                        result += arg.ToString();
                    }
                }
            }
            return result;
        }




    }
}
