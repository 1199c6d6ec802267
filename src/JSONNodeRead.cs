/*
 * Read-only wrapper around a LitJson JsonData node that navigates into child nodes and reads
 * scalar fields with defaults, plus arrays split out of strings. GetNode and GetList return new
 * wrappers around child nodes, so reads can be chained down a tree. The scalar readers fall back
 * to the given default when the key is missing, the value is null or its type is not handled.
 * Parse errors from the string constructor are not caught here.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Shell
{

    public class JsonNodeRead
    {
        private JsonData _node;

        public JsonNodeRead(JsonData node)
        {
            _node = node;
        }

        public JsonNodeRead(string str)
        {
            _node = JsonMapper.ToObject(str);
        }

        /// <summary>
        /// A missing key gives an empty array, an array gives one wrapper per element, and any
        /// other value is wrapped as a single-element list, so callers can treat one object and a
        /// list of objects alike.
        /// </summary>
        public JsonNodeRead[] GetList(string name = "")
        {
            List<JsonNodeRead> lst = new List<JsonNodeRead>();
            if (this.Contains(name))
            {
                JsonData j = _node[name];
                if (j.IsArray)
                {
                    for (int i = 0, iMax = j.Count; i < iMax; i ++)
                    {
                        JsonNodeRead it = new JsonNodeRead(j[i]);
                        lst.Add(it);
                    }
                }
                else
                {
                    JsonNodeRead it = new JsonNodeRead(j);
                    lst.Add(it);
                }
            }

            return lst.ToArray();
        }

        /// <summary>
        /// Indexes the key directly, with no Contains check and no default.
        /// </summary>
        public JsonNodeRead GetNode(string name)
        {
            return new JsonNodeRead(_node[name]);
        }

        public bool Contains(string key)
        {
            return ((IDictionary)_node).Contains(key);
        }

        #region Read
        /// <summary>
        /// Doubles are not converted here and return def, unlike Json.GetInt, which truncates them.
        /// </summary>
        public int Int(string name, int def)
        {
            if (!this.Contains(name)) return def;
            JsonData j = _node[name];
            if (j == null) return def;
            if (j.IsInt)
            {
                return (int)j;
            }
            else if(j.IsLong)
            {
                return (int)j;
            }
            else if (j.IsString)
            {
                int value = 0;
                if (int.TryParse((string)j, out value))
                {
                    return value;
                }
                return def;
            }
            return def;
        }



        public long Long(string name, long def)
        {
            if (!this.Contains(name)) return def;
            JsonData j = _node[name];
            if (j == null) return def;
            if (j.IsInt)
            {
                return (long)j;
            }
            else if (j.IsLong)
            {
                return (long)j;
            }
            else if (j.IsString)
            {
                long value = 0;
                if (long.TryParse((string)j, out value))
                {
                    return value;
                }
                return def;
            }
            return def;
        }



        /// <summary>
        /// Ints and longs widen to float; strings are parsed with the current culture.
        /// </summary>
        public float Float(string name, float def)
        {
            if (!this.Contains(name)) return def;
            JsonData j = _node[name];
            if (j == null) return def;
            if (j.IsDouble)
            {
                return (float)(double)j;
            }
            else if(j.IsLong)
            {
                return (long)j;
            }
            else if (j.IsInt)
            {
                return (int)j;
            }
            else if (j.IsString)
            {
                float value = 0;
                if (float.TryParse((string)j, out value))
                {
                    return value;
                }
                return def;
            }
            return def;
        }

        /// <summary>
        /// Values that are not strings are returned as their JsonData.ToString() text rather than
        /// def.
        /// </summary>
        public string Str(string name, string def)
        {
            if (!this.Contains(name)) return def;
            JsonData j = _node[name];
            if (j == null) return def;
            if (j.IsString)
            {
                return (string)j;
            }
            return j.ToString();
        }

        /// <summary>
        /// Only the first character of separator is used, and separator must not be empty: "3|5|8"
        /// with "|" gives {3,5,8}. Each piece goes through int.Parse, which throws, so an empty
        /// piece such as the one in "3||8" fails the whole call.
        /// </summary>
        public int[] IntArray(string name, string separator)
        {
            string str = this.Str(name, string.Empty);
            if (str == string.Empty)
            {
                return new int[0];
            }
            var arrs = str.Split(new char[] { separator[0] });
            List<int> lst = new List<int>();
            for (int i = 0; i < arrs.Length; i ++)
            {
                lst.Add(int.Parse(arrs[i]));
            }
            return lst.ToArray();
        }

        /// <summary>
        /// Same splitting rules as IntArray, with float.Parse applied to each piece.
        /// </summary>
        public float[] FloatArray(string name, string separator)
        {
            string str = this.Str(name, string.Empty);
            if (str == string.Empty)
            {
                return new float[0];
            }
            var arrs = str.Split(new char[] { separator[0] });
            List<float> lst = new List<float>();
            for (int i = 0; i < arrs.Length; i++)
            {
                lst.Add(float.Parse(arrs[i]));
            }
            return lst.ToArray();
        }

        /// <summary>
        /// Empty pieces are kept, so "a,,b" gives "a", "", "b". A missing or empty field gives an
        /// empty array.
        /// </summary>
        public string[] StrArray(string name, string separator)
        {
            string str = this.Str(name, string.Empty);
            if (str == string.Empty)
            {
                return new string[0];
            }
            var arrs = str.Split(new char[] { separator[0] });
            List<string> lst = new List<string>();
            for (int i = 0; i < arrs.Length; i++)
            {
                lst.Add(arrs[i]);
            }
            return lst.ToArray();
        }

        #endregion
    }
}
