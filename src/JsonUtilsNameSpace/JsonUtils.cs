using System;
using Newtonsoft.Json;

namespace JsonUtilsNameSpace
{
    public class JsonUtils
    {
        public JsonUtils() { }

        public static string GetJsonString(object input, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue(TypeNameHandling.All)] TypeNameHandling naming)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                TypeNameHandling = naming
            };

            string jsonString = string.Empty;

            try
            {
                jsonString = JsonConvert.SerializeObject(input, Formatting.Indented, settings);
            }
            catch (System.Exception e)
            {
                throw e;
            }

            return jsonString;
        }

        public static T GetObjectFromJson<T>(String input)
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            };

            T result = default(T);

            try
            {
                result = JsonConvert.DeserializeObject<T>(input, settings);
            }
            catch (System.Exception e)
            {
                throw e;
            }

            return result;
        }

        public static object GetObjectFromJson(String input, Type type)
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All
            };

            object result = null;

            try
            {
                result = JsonConvert.DeserializeObject(input, type, settings);
            }
            catch (System.Exception e)
            {
                throw e;
            }

            return result;
        }
    }
}
