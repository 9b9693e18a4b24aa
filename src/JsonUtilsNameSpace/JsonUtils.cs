/*
 * Converts objects to and from indented JSON with Json.NET, embedding .NET type names so that
 * polymorphic members come back as their concrete types. Reading always honours those type names,
 * but resolves each one through the nested binder. The binder accepts only primitives, string,
 * object, types from this assembly, and arrays or System.Collections.Generic types built from
 * these. Exceptions from Json.NET are rethrown to the caller.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonUtilsNameSpace
{
    public class JsonUtils
    {
        public JsonUtils() { }

        /// <summary>
        /// With the default TypeNameHandling.All, every object and collection gets a "$type" entry,
        /// which the readers below use to restore derived types; passing None gives plain JSON.
        /// </summary>
        public static string GetJsonString(object input, TypeNameHandling naming = TypeNameHandling.All)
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

        /// <summary>
        /// Fails with a JsonSerializationException when any "$type" in the text names a type the
        /// binder rejects, for example System.Uri.
        /// </summary>
        public static T GetObjectFromJson<T>(String input)
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                SerializationBinder = new GameTypesBinder()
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

        /// <summary>
        /// Non-generic form for when the target type is only known at run time; it uses the same
        /// settings and binder.
        /// </summary>
        public static object GetObjectFromJson(String input, Type type)
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                SerializationBinder = new GameTypesBinder()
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

        /// <summary>
        /// Lets the type names in the text build only this game's types, primitives, strings and
        /// objects, and the arrays and generic collections of them.
        /// </summary>
        class GameTypesBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                if (!IsGameType(type))
                    throw new JsonSerializationException("Type " + typeName + " is not a game type");
                return type;
            }

            /// <summary>
            /// Recurses into array elements and generic arguments: List&lt;int&gt; passes because
            /// int is primitive and List lives in System.Collections.Generic, while
            /// Dictionary&lt;string, Uri&gt; fails on Uri. Non-primitive framework structs such as
            /// DateTime or decimal are rejected as well.
            /// </summary>
            static bool IsGameType(Type type)
            {
                if (type.IsArray)
                    return IsGameType(type.GetElementType());
                if (type.IsGenericType && !Array.TrueForAll(type.GetGenericArguments(), IsGameType))
                    return false;
                return type.IsPrimitive || type == typeof(string) || type == typeof(object) || type.Assembly == typeof(JsonUtils).Assembly
                    || (type.IsGenericType && type.Namespace == "System.Collections.Generic");
            }
        }
    }
}
