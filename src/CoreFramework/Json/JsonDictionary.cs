/*
 * A string-keyed object dictionary type that adds only an empty constructor.
 */
using System.Collections.Generic;

namespace CoreFramework.Json
{
    public class JsonDictionary : Dictionary<string, object>
    {
        public JsonDictionary()
        {
        }
    }
}
