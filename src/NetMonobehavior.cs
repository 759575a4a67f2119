/*
 * Unity component that declares a BestHTTP Socket.IO manager field and a server address string.
 */
using BestHTTP;
using BestHTTP.SocketIO;
using UnityEngine;
public class NetMonobehavior : MonoBehaviour
{
    private SocketManager manager;

    void Awake()
    {
      
    }
  
    private string uri = "https://203.0.113.10:10443/galaxydefender/";
}
