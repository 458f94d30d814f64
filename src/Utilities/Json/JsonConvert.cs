using Newtonsoft.Json;

namespace DeepL.Utilities.Json
{
    public class JsonConvert
    {
        private readonly JsonSerializerSettings settings;

        /// <summary>
        /// With ignoreNullValues, a null in the text leaves the target's default value in place.
        /// </summary>
        public JsonConvert(bool ignoreNullValues)
        {
            settings = new JsonSerializerSettings
            {
                NullValueHandling = ignoreNullValues ? NullValueHandling.Ignore : NullValueHandling.Include
            };
        }

        public T? Deserialize<T>(string json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json, settings);
        }
    }
}
