/*
 * Sends JSON requests over HTTP, AES-encrypted and URL-escaped, and hands each decrypted answer
 * back to a callback. A caller gives a Packet, a callback and alternating key/value arguments.
 * Send builds a JSON object, stores it and the callback on the packet, starts a WWW request and
 * keeps the packet in a pending list. Update must run every frame: it polls pending requests, maps
 * each finished answer onto its packet and then runs the callback. A failed request opens a
 * retry-or-quit popup, and retry puts the same packet back in the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class HttpNetwork
{
    /// <summary>
    /// Receives the same Packet that was sent, after its answer has been applied, or at once in
    /// offline mode.
    /// </summary>
    public delegate void Callback(Packet p);

    /// <summary>
    /// Static, so it holds for every HttpNetwork: while set, Send skips the network and runs the
    /// callback at once with no answer applied.
    /// </summary>
    public static bool offlineMode = false;
    public int m_packetCount { get { return m_packets.Count; } }

    // ====================================================
    // Packet Class!!

    public class Packet
    {
        /// <summary>
        /// LOCALIZED_ERROR_MESSAGE uses this code's decimal text as the locale key, e.g. 3 looks up
        /// "3".
        /// </summary>
        public int ERROR;

        public string ERROR_MESSAGE;

        /// <summary>
        /// Undoes URL escaping of ERROR_MESSAGE, e.g. %20 becomes a space.
        /// </summary>
        public string DECODED_ERROR_MESSAGE
        {
            get { return WWW.UnEscapeURL(ERROR_MESSAGE); }
        }

        public string LOCALIZED_ERROR_MESSAGE
        {
            get { return Locale.Get(ERROR.ToString()); }
        }

        private WWW www;
        private float sendTime;
        private object objectToSend;
        private Callback callback;

        string m_url;
        byte[] m_bytes;

        /// <summary>
        /// Counters shared by all packets: sended rises on every Send including retries, and
        /// received on every OnReceive including offline ones.
        /// </summary>
        public static int sended = 0;
        public static int received = 0;
        public static int error = 0;

        //================================

        public void Set(object o, Callback cb)
        {
            // Send later casts this payload to string, so it must be the JSON text.
            objectToSend = o;
            callback = cb;
        }

        public object GetSendingObject()
        {
            return objectToSend;
        }

        /// <summary>
        /// Stores url and body and starts the request at once; giving WWW a body makes it a POST.
        /// </summary>
        public void BuildWWW(string url, byte[] bytes)
        {
            Set(url, bytes);
            Send();
        }

        public void Set(string url, byte[] bytes)
        {
            m_bytes = bytes;
            m_url = url;
        }

        /// <summary>
        /// The retry in OnError also calls this directly, resending the stored url and bytes
        /// without serializing again.
        /// </summary>
        public void Send()
        {
            sended++;
            sendTime = Time.time;
            www = new WWW(m_url, m_bytes);
        }

        public WWW GetWWW()
        {
            return www;
        }

        /// <summary>
        /// Reached from Update after a parsed answer, or from Send in offline mode.
        /// </summary>
        public void OnReceive()
        {
            received++;
            if (callback != null)
                callback(this);
        }

        /// <summary>
        /// The strings are read as alternating keys and values, and the string array passes as
        /// object[].
        /// </summary>
        public void Request(HttpNetwork network, string url, string[] args, Callback cb)
        {
            network.Send(url, cb, this, args);
        }
    }

    // ====================================================
    // 
    private string m_baseUrl;
    private List<Packet> m_packets = new List<Packet>();
    /// <summary>
    /// Serialize and Deserialize use this same key and IV, so answers must be encrypted with this
    /// pair.
    /// </summary>
    string SerializeKey = "YOUR_SERIALIZE_KEY";
    string SerializeIV = "YOUR_SERIALIZE_IV";

    public HttpNetwork()
    {
    }

    /// <summary>
    /// Encrypts first, then URL-escapes the cipher text so it travels as plain text in the body;
    /// Encoding.Default turns it into bytes.
    /// </summary>
    protected byte[] Serialize(string t)
    {
        string escaped = WWW.EscapeURL(AES.EncryptRJ256(SerializeKey, SerializeIV, t));
        return System.Text.Encoding.Default.GetBytes(escaped);
    }

    protected string Deserialize(string t)
    {
        // Answers are decrypted directly, with no unescaping step as on the request side.
        return AES.DecryptRJ256(SerializeKey, SerializeIV, t);
    }

    public void SetBaseUrl(string url)
    {
        m_baseUrl = url;
    }

    //
    // ====================================================

    protected void Send(Packet p, string addr)
    {
        // The callback runs synchronously here, and nothing is added to the pending list.
        if (offlineMode)
        {
            p.OnReceive();
        }
        else
        {

            // SetBaseUrl must have been called first; addr is appended as is.
            string url = m_baseUrl + addr;

            Util.DebugLog("Sendurl: " + url + "\nJSON:" + (String)p.GetSendingObject());

            p.BuildWWW(url, Serialize((string)p.GetSendingObject()));
            // Added only after BuildWWW, because Update reads the WWW of every pending packet.
            m_packets.Add(p);
        }
    }

    //================================

    private void Send(string url, Callback cb, Packet p, object[] args)
    {
        JsonData json = new JsonData();

        // Keys sit at even indexes with their values right after. An odd count throws
        // IndexOutOfRangeException before anything is sent. A repeated key overwrites the earlier
        // value.
        for (int i = 0; i < args.Length; i += 2)
        {
            var value = args[i + 1];

            if (value is JsonData)
            {
                json[args[i].ToString()] = value as JsonData;
            }
            else if (value is Array)
            {
                // Any array, e.g. new int[]{1,2}, becomes the JSON array [1,2]; other collections
                // such as a List fall through to the last branch.
                json[args[i].ToString()] = BuildJsonFromEnumerable(value as System.Collections.IEnumerable);
            }
            else
            {
                json[args[i].ToString()] = new JsonData(value);
            }
        }

        p.Set(json.ToJson(), cb);
        Send(p, url);
    }

    public void SendWithParams(string url, Callback cb, Packet p, params object[] args)
    {
        Send(url, cb, p, args);
    }

    /// <summary>
    /// Setting the type first makes an empty sequence still give [] rather than an untyped value.
    /// </summary>
    public static JsonData BuildJsonFromEnumerable(System.Collections.IEnumerable enumerable)
    {
        JsonData jsonArgArray = new JsonData();
        jsonArgArray.SetJsonType(JsonType.Array);
        foreach (var element in enumerable)
        {
            jsonArgArray.Add(element);
        }

        return jsonArgArray;
    }

    //================================
    // Callback!!

    public void Update()
    {
        // Iterates over a copy because finished packets are removed inside the loop.
        foreach (Packet p in new List<Packet>(m_packets))
        {
            WWW www = p.GetWWW();
            if (www.isDone)
            {
                if (www.error == null)
                {
                    bool parsed = false;
                    try
                    {
                        // If the text has no '}', LastIndexOf returns -1 and the trimmed text
                        // below becomes empty.
                        string text = Deserialize(www.text);

                        // 맨뒤 } 다음 문자 다 제거
                        text = text.Substring(0, text.LastIndexOf('}') + 1);

                        Util.DebugLog(String.Format("URL:{0} Error:{1}\nResponse:{2}", www.url, www.error, text));
                        // Any throw from decryption or from this mapping counts as a bad answer
                        // and leads to OnError.
                        JsonMapper.ToObject(p, text);
                        parsed = true;
                        p.OnReceive();
                    }
                    catch (Exception e)
                    {
                        // A fault in the caller's callback is not a bad answer: no retry of a request that succeeded.
                        if (parsed) Debug.LogException(e);
                        else OnError(p);
                    }
                }
                else
                {
                    // 서버 에러 발생
                    //Err 1. 인터넷 접속끊김
                    //Err 2. 서버가 이상함.
                    OnError(p);
                }

                // Disposing the old WWW is harmless after a retry, since Send gave the packet a
                // new one.
                m_packets.Remove(p);
                www.Dispose();
            }
        }
    }


    /// <summary>
    /// If neither UIManager nor UILogin exists, no popup opens and Update drops the packet.
    /// </summary>
    private void OnError(Packet p)
    {
        WWW www = p.GetWWW();
        Debug.LogWarning(www.url);
        if (www.error != null)
            Debug.LogWarning(www.error);

        UI_Popup popup = null;

        // UIManager is chosen over UILogin when both exist.
        if (UIManager.Instance != null)
        {
            popup = UIManager.PopupDialog;
        }
        else if (UILogin.Instance != null)
        {
            popup = UILogin.Instance.PopupDialog;
        }

        if (popup != null)
        {
            // The retry shows the wait message again only if it was up (the request's caller hides it on the answer).
            bool waiting = UIManager.Instance != null && UIManager.Instance.m_WaitPopup.gameObject.activeSelf;
            UIManager.ShowWaitMessage(false);

            string error = (www.error != null) ? Locale.Get("~NetworkError", www.error) : Locale.Get("~PacketError");

            popup.OpenTwoBtnPopup(error, delegate(bool ok)
            {
                if (ok == true)
                {
                    UIManager.ShowWaitMessage(waiting);
                    // Resends the same url and bytes and puts the packet back for Update to poll.
                    p.Send();
                    m_packets.Add(p);
                }
                else
                {
                    // Declining the retry ends the application.
                    Application.Quit();
                }
            }
            );
        }
    }
}
