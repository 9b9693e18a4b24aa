/*
 * Packs objects to JSON text and reads them back with Json.NET, logging any failure and returning
 * null instead of throwing. The ReadJSON overloads turn a holder instance or a type name into a
 * Type. They then call the generic Deserialize<T> through reflection, so reading ends in
 * Deserialize with its wider member settings.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Reflection;
using Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Common
{
public class JSONHelper
{
    public JSONHelper()
    {
    }

    public static string PackJSON(System.Object data)
    {
        try
        {
            return JsonConvert.SerializeObject(data);
        }
        catch (Exception ex)
        {
            Logger.Error("Can't pack JSON data: \n" + ex.Message + "\n" + ex.StackTrace);
        }

        // Packing uses Json.NET's default settings, unlike Deserialize.
        return null;
    }

    public static object ReadJSON(string data, object holder)
    {
        return ReadJSON(data, holder.GetType());
    }

    public static object ReadJSON(string data, string type)
    {
        // Type.GetType returns null for a name it cannot resolve; MakeGenericMethod then throws,
        // and the catch below returns null.
        return ReadJSON(data, Type.GetType(type));
    }

    public static object ReadJSON(string data, Type type)
    {
        try
        {
            MethodInfo deserializer = typeof (JSONHelper).GetMethod("Deserialize");
            // Deserialize is constrained to classes, so a value type makes MakeGenericMethod
            // throw, which is caught and gives null.
            MethodInfo generic = deserializer.MakeGenericMethod(type);
            return generic.Invoke(null, new object[] {data});
        }
        catch (Exception ex)
        {
            Logger.Error("Can't parse JSON data: \n" + ex.Message + "\n" + ex.StackTrace);
        }

        return null;
    }

    public static T Deserialize<T>(string data) where T : class
    {
        try
        {
            var settings = new JsonSerializerSettings();
            var resolver = new DefaultContractResolver();
            // The added binding flags let the resolver find non-public members, so private fields
            // or properties can be filled from the JSON.
            resolver.DefaultMembersSearchFlags |= BindingFlags.NonPublic;
            resolver.DefaultMembersSearchFlags |= BindingFlags.GetProperty;
            resolver.DefaultMembersSearchFlags |= BindingFlags.SetProperty;
            settings.ContractResolver = resolver;
            return JsonConvert.DeserializeObject<T>(data, settings);
        }
        catch (Exception ex)
        {
            Debug.LogError("Can't parse JSON data: \n" + ex.Message + "\n" + ex.StackTrace);
        }

        return null;
    }
}
}
