using Newtonsoft.Json;

namespace fenmeLia.VeldaTia.Common
{
    public static class JsonSerializer<T>
    {
        public static string Serialize(T value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// An empty text gives default(T); malformed JSON throws.
        /// </summary>
        public static T DeSerialize(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
