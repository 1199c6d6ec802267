/*
 * Holds one LitJson JsonData object and reads fields from it with type coercion and defaults. Init
 * parses text into it, the Set methods write fields, the Get methods convert whatever type is
 * stored, and Dump serializes it back. A missing key, a null value or a type that cannot be
 * converted yields the supplied default instead of an exception.
 */
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System;

namespace Shell
{
    public class Json
    {
        private JsonData _d = new JsonData();

        public Json()
        {
        }

        public bool Init(string str)
        {
            // Empty or null text resets to an empty JsonData and still counts as success.
            if (string.IsNullOrEmpty(str))
            {
                _d = new JsonData();
                return true;
            }

            try
            {
                // 过滤非法的前面部分,有时候服务器会吐出html请求
                int idx = str.IndexOf("{");
                // Only text before the first '{' is dropped. With no '{' at all (idx -1), the
                // whole string is parsed as it is.
                if (idx > 0)
                {
                    str = str.Substring(idx);
                }

                _d = JsonMapper.ToObject(str);
                return true;
            }
            catch (Exception e)
            {
                // On a parse failure, _d keeps its previous content and false is returned.
                Debug.LogWarning(str + "-----" + e.ToString());
            }
            return false;
        }


        public void SetStr(string key, string value)
        {
            _d[key] = value;
        }

        public void SetInt(string key, int value)
        {
            _d[key] = value;
        }

        public void SetFloat(string key, float value)
        {
            _d[key] = (double)value;
        }


        /// <summary>
        /// Strings must parse as whole integers ("12.5" gives def). Doubles are truncated toward
        /// zero (12.9 gives 12, -12.9 gives -12), and booleans, arrays and objects give def.
        /// </summary>
        public int GetInt(string key, int def = 0)
        {
            if (!this.Contains(key)) return def;

            JsonData jObj = _d[key];
            if (jObj == null) return def;
            if (jObj.IsString)
            {
                string str = (string)jObj;
                int result;
                if (int.TryParse(str, out result))
                {
                    return result;
                }
                return def;
            }
            else if (jObj.IsInt)
            {
                return (int)jObj;
            }
            else if(jObj.IsLong)
            {
                return (int)(long)jObj;
            }
            else if (jObj.IsDouble)
            {
                return (int)(double)jObj;
            }
            else
            {
                return def;
            }
        }

        public string GetStr(string key, string def = "")
        {

            if (!this.Contains(key)) return def;

            JsonData jObj = _d[key];
            if (jObj == null) return def;
            if (jObj.IsString)
            {
                return (string)jObj;
            }
            else if (jObj.IsInt)
            {
                // Numbers are turned into text, so GetStr also works on numeric fields.
                return string.Empty + (int)jObj;
            }
            else if(jObj.IsLong)
            {
                return string.Empty + (long)jObj;
            }
            else if (jObj.IsDouble)
            {
                return string.Empty + (double)jObj;
            }
            else
            {
                return def;
            }
        }

        /// <summary>
        /// Strings are parsed with float.TryParse, which follows the current culture's decimal
        /// separator.
        /// </summary>
        public float GetFloat(string key, float def = 0)
        {
            if (!this.Contains(key)) return def;

            JsonData jObj = _d[key];
            if (jObj == null) return def;
            if (jObj.IsString)
            {
                string str = (string)jObj;
                float result;
                if (float.TryParse(str, out result))
                {
                    return result;
                }
                return def;
            }
            else if (jObj.IsDouble)
            {
                return (float)(double)jObj;
            }
            else if (jObj.IsInt)
            {
                return (int)jObj;
            }
            else if(jObj.IsLong)
            {
                return (long)jObj;
            }
            else
            {
                return def;
            }
        }

        public bool Contains(string key)
        {
            return ((IDictionary)_d).Contains(key);
        }

        public string Dump()
        {
            return _d.ToJson();
        }

    }
}
