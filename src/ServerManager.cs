/*
 * Keeps one persistent object that owns the CustomNetwork and calls its Update every frame, so
 * pending requests are polled. Other code reaches the network through the static Network property.
 */
using UnityEngine;
using System;
using LitJson;

public class ServerManager : MonoBehaviour
{
    public const int version = 12;

    public static ServerManager Instance;
    public bool m_DevServer;

    private CustomNetwork network = new CustomNetwork();

    // ====================================================
    // Singleton!!!!!
    private ServerManager()
    {
        network.SetBaseUrl(m_baseUrl);
    }

    static int awakeCount = 0;

#pragma warning disable 0414
    public static string m_Domain = String.Format("http://{0}/", "ofdpapp.example");
#pragma warning restore 0414

    /// <summary>
    /// Static fields initialize in text order, so m_Domain is already set here; with version 12
    /// this is the domain followed by "v12/".
    /// </summary>
    static string m_baseUrl = String.Format("{0}v{1}/", m_Domain, version);

    public static CustomNetwork Network
    {
        get
        {
            return Instance.network;
        }
    }

    // ====================================================

    void Awake()
    {
        // The first Awake keeps its object across scene loads. Any later copy destroys itself, so
        // Instance stays the first.
        if (awakeCount++ == 0)
        {
            //서버연결 유지를 위해 첫번째 객체가 아닌 이상 종료
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        network.Update();
    }
}
