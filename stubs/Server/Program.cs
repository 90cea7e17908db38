/*
 * The stand-in server's start: hosts RemoteSMAPIService on net.tcp://<host>:<port>/RemoteSMAPI.
 * Usage: RemoteSMAPI.StandInServer.exe [port (9070)] [data folder (./standin-data)] [host name (localhost)]
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

using SpeechMagic.InterActive.Internal;

namespace SpeechMagic.InterActive.RemoteSMAPI.StandIn
{
    public static class Program
    {
        /// <summary>Opens a host for a new stand-in server.</summary>
        public static ServiceHost Start(int iPort, string sDataFolder, string sHostName)
        {
            ServiceHost oHost = new ServiceHost(new RemoteSMAPIService(sHostName, sDataFolder));
            ServiceEndpoint oEndpoint = oHost.AddServiceEndpoint(typeof(IRemoteSMAPI), SharedTools.CreateBinding(false, false),
                String.Format("net.tcp://{0}:{1}/RemoteSMAPI", sHostName, iPort));
            oEndpoint.Behaviors.Add(new ExtendedServiceBehavior());
            foreach (OperationDescription oOperation in oEndpoint.Contract.Operations)
            {
                DataContractSerializerOperationBehavior oBehavior = oOperation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (oBehavior != null)
                {
                    oBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
                }
            }
            oHost.Open();
            return oHost;
        }

        public static void Main(string[] args)
        {
            int iPort = args.Length > 0 ? int.Parse(args[0]) : 9070;
            string sDataFolder = args.Length > 1 ? args[1] : "standin-data";
            string sHostName = args.Length > 2 ? args[2] : "localhost";
            using (ServiceHost oHost = Start(iPort, sDataFolder, sHostName))
            {
                Console.WriteLine("Stand-in Remote SMAPI server listening on net.tcp://{0}:{1}/RemoteSMAPI (data: {2}); press Enter to stop.", sHostName, iPort, sDataFolder);
                if (Console.ReadLine() == null)
                {
                    System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
                }
            }
        }
    }
}
