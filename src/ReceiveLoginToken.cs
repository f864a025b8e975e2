/*
 * Calls the hosting page's SendToken function when the socket is not yet connected, and passes a
 * received token JSON on to ServerManager.
 */
using UnityEngine;

public class ReceiveLoginToken : MonoBehaviour {

    public void LoginWithToken(string jsonVlaue)
    {
        Singleton<ServerManager>.Instance.LoginWithToken(jsonVlaue);
    }

    void Start()
    {
        if(Singleton<GameSocket>.Instance.Ready == false)
        {
            Application.ExternalCall("SendToken");
        }
    }
}
