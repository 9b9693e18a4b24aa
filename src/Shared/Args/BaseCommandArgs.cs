/*
 * Carries named command arguments in a string-keyed object map; subclasses add typed fields next
 * to it, and the typed getters convert stored values when they are read.
 */
using System.Collections.Generic;

namespace Shared.Args
{
    public class BaseCommandArgs
    {
        public Dictionary<string, object> baseArgs;

        public BaseCommandArgs()
        {
            baseArgs = new Dictionary<string, object>();
        }

        public object Get(string name)
        {
            // A missing name throws KeyNotFoundException from the dictionary indexer, here and in
            // every getter below.
            return baseArgs[name];
        }

        public void Set(string name, object value)
        {
            baseArgs[name] = value;
        }

        public string GetString(string name)
        {
            return (string)baseArgs[name];
        }

        public int GetInt(string name)
        {
            // Parsing the ToString form accepts both boxed numbers and numeric strings, e.g. 5 and
            // "5" both give 5.
            return int.Parse(baseArgs[name].ToString());
        }

        public long GetLong(string name)
        {
            return long.Parse(baseArgs[name].ToString());
        }

        public float GetFloat(string name)
        {
            return float.Parse(baseArgs[name].ToString());
        }

        public bool GetBool(string name)
        {
            return bool.Parse(baseArgs[name].ToString());
        }

        public bool ContainsKey(string name)
        {
            return baseArgs.ContainsKey(name);
        }
    }
}
