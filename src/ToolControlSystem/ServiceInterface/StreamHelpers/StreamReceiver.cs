/*
 * Turns a stream from the service into a typed object: it logs what it reads, then reads the
 * stream as UTF-8 JSON with Newtonsoft's default serializer.
 */
using System.IO;
using System.Text;
using Common;
using Newtonsoft.Json;
using ToolControlSystem.Wcf;

namespace ToolControlSystem.ServiceInterface.StreamHelpers
{
    /// <summary>
    /// Reads what the service wrote to a stream: the data as UTF-8 JSON.
    /// </summary>
    public class StreamReceiver
    {
        private readonly WcfServiceInfo mServiceInfo;

        public StreamReceiver(WcfServiceInfo serviceInfo)
        {
            mServiceInfo = serviceInfo;
        }

        public T ExtractData<T>(Stream stream)
        {
            // When the service info or its name is null, the log says "the service" instead of
            // failing.
            Log.Write($"Reading {typeof(T).Name} from {mServiceInfo?.ServiceName ?? "the service"}");
            using (var reader = new JsonTextReader(new StreamReader(stream, Encoding.UTF8)))
                return JsonSerializer.CreateDefault().Deserialize<T>(reader);
        }
    }
}
