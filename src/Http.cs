/*
 * Wraps one Unity WWW request in a chained builder. Create picks GET or POST, Param and AutoSign
 * fill a parameter dictionary, and Do stores the callback and hands DoLoadWWW to
 * Framework.Coroutine. The coroutine builds the query string, sends the request, and polls once
 * per frame until it finishes, Stop is called, or 15 seconds of unscaled time pass. The callback
 * then receives (true, body), (false, error text) or (false, "timeout"), and is skipped if Stop
 * was called before the wait ended.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Shell
{
    public class Http
    {
        // server api url
        private string _url;
        //是否需要进行编码URL
        private bool _needEncodeURL;
        // param
        private Dictionary<string, string> _dic;
        // is cancel?
        private bool _isStop;
        // callback
        private Action<bool, string> _cbk;

        // 是GET还是POST
        private bool _isGET = true;

        private Http(string url, bool isGet)
        {
            _dic = new Dictionary<string, string>();
            _url = url;
            _isGET = isGet;

            // URL encoding of values defaults to on for GET and off for POST; NeedEncodeURL can
            // override it before Do.
            _needEncodeURL = _isGET;
        }

        static public Http Create(string url, bool isGet)
        {
            return new Http(url, isGet);
        }

        /// <summary>
        /// 设置是否需要编码URL
        /// </summary>
        public Http NeedEncodeURL(bool need)
        {
            _needEncodeURL = need;
            return this;
        }
        
        // 不再接受结果
        public void Stop()
        {
            _isStop = true;
        }

        public Http Param(string k, string v)
        {
            // Setting an existing key replaces its value, so each key appears once in the query or
            // form.
            _dic[k] = v;
            return this;
        }

        public Http Param(string k, int v)
        {
            _dic[k] = string.Empty+v;
            return this;
        }

        /// <summary>
        /// Call after every other Param, because values added later are not covered by the
        /// signature. Keys are sorted and only their values are concatenated: for example, {b=2,
        /// a=1} signs the text "12". The needEncodeURL argument here is separate from the
        /// NeedEncodeURL setting, and a second call would include the earlier sign value in its
        /// text.
        /// </summary>
        public Http AutoSign(bool needEncodeURL)
        {
            List<string> lstKeys = new List<string>();
            foreach (var kv in _dic)
            {
                lstKeys.Add(kv.Key);
            }

            lstKeys.Sort();
            string strValues = string.Empty;
            for (int i = 0, iMax = lstKeys.Count; i < iMax; i ++)
            {
                var key = lstKeys[i];
                if (needEncodeURL)
                {
                    strValues += WWW.EscapeURL(_dic[key]);
                }
                else
                {
                    strValues += _dic[key];
                }
            }

            string sign = Md5.Sum(strValues);
            return Param("sign", sign);
        }

        public Http Do(Action<bool, string> cbk)
        {
            _cbk = cbk;
            Framework.Coroutine(DoLoadWWW());
            return this;
        }

        private IEnumerator DoLoadWWW()
        {
            WWW www = null;

            // The query string follows dictionary order, not the sorted order AutoSign uses. For
            // POST it only feeds the log, since the form is sent to the bare _url.
            string strGet = _url;
            if (_dic.Count > 0)
            {
                bool isFirst = true;
                foreach (var kv in _dic)
                {
                    if (isFirst)
                    {
                        isFirst = false;
                        strGet += "?";
                    }else
                    {
                        strGet += "&";
                    }

                    if (_needEncodeURL)
                        strGet += kv.Key + "=" + WWW.EscapeURL(kv.Value);
                    else
                        strGet += kv.Key + "=" + kv.Value;
                }
            }

            if (_isGET)
            {
                www = new WWW(strGet);
            }
            else
            {
                // POST
                WWWForm form = new WWWForm();
                foreach (var kv in _dic)
                {
                    form.AddField(kv.Key, kv.Value);
                }
                www = new WWW(_url, form);
            }

            var startTime = Time.unscaledTime;
            while (!www.isDone && !_isStop)
            {
                // The limit uses unscaled time, so a changed timeScale does not stretch it;
                // leaving the loop while the request is unfinished is reported as a timeout below.
                if (Time.unscaledTime > startTime + 15)
                {
                    break;
                }
                
                yield return null;
            }

            // Once Stop has been called, or when no callback was given, the outcome is only
            // logged.
            if (!_isStop 
                && _cbk != null)
            {
                Debug.Log((_isGET ? "GET," : "POST,") + strGet);

                if (!www.isDone)
                {
                    Debug.LogWarning(" --------timeout:");
                    _cbk(false, "timeout");
                }
                else if (www.error != null)
                {
                    Debug.LogWarning(" --------error:" + www.error);
                    _cbk(false, www.error);
                }
                else
                {
                    Debug.Log(" --------result:" + www.text);
                    _cbk(true, www.text);
                }
            }
            else
            {
                Debug.Log((_isGET ? "GET," : "POST,") + (www.isDone ? "done " : "not done ") + strGet);
            }
        }
    }
}
