// Replacement for the RestSharp.Serializers.NewtonsoftJson package, which the registry serves only
// at 108.0.3, without the SerializerConfig extension that RestSharp 112 takes. It holds the members
// the web-interface client calls: UseNewtonsoftJson(), and a serializer that hands the work on to
// Newtonsoft.Json.
using Newtonsoft.Json;

namespace RestSharp.Serializers.NewtonsoftJson
{
    public class JsonNetSerializer : IRestSerializer, ISerializer, IDeserializer
    {
        public ContentType ContentType { get; set; } = ContentType.Json;

        public string Serialize(object obj) => obj == null ? null : JsonConvert.SerializeObject(obj);

        public string Serialize(Parameter parameter) => Serialize(parameter.Value);

        public T Deserialize<T>(RestResponse response) => response.Content == null ? default(T) : JsonConvert.DeserializeObject<T>(response.Content);

        public ISerializer Serializer => this;

        public IDeserializer Deserializer => this;

        public string[] AcceptedContentTypes => ContentType.JsonAccept;

        public SupportsContentType SupportsContentType => contentType => contentType.Value.Contains("json");

        public DataFormat DataFormat => DataFormat.Json;
    }

    public static class RestClientExtensions
    {
        public static SerializerConfig UseNewtonsoftJson(this SerializerConfig config) => config.UseSerializer(() => new JsonNetSerializer());
    }
}
