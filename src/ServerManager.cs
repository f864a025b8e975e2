/*
 * Logs a player in, either by posting credentials to the REST login endpoint or by accepting a
 * token and key directly, and then starts the socket connection through GameSocket. The stored
 * sessionToken is what GameSocket sends as a query parameter. Credential logins report their
 * outcome through OnRequestStatusHandler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using BestHTTP.SocketIO;

public class ServerManager : Singleton<ServerManager>
{

    public const string CURRENT_API_VERSION = "1.0/";
    public const string BASE_URL = "https://backend.example/";
    /// <summary>
    /// Environment variables override the default endpoints when they are set.
    /// </summary>
    public static readonly string API_URL = System.Environment.GetEnvironmentVariable("API_URL") ?? "https://backend.example:8082/api/";
    public static readonly string SOCKET_SERVER_URI = System.Environment.GetEnvironmentVariable("SOCKET_SERVER_URI") ?? "https://backend.example:3035/socket.io/";

    public delegate void RequestStatusHandler(ApiCallType callType, bool success);
    public event RequestStatusHandler OnRequestStatusHandler;

    public SocketManager socketManager;
    public string sessionToken;
    public string sessionKey;

    public LoginResponseModel loginResponse;

    /// <summary>
    /// An API_URL ending in api/ gives api/1.0/auth/login/.
    /// </summary>
    public static string LoginUrl { get { return API_URL + CURRENT_API_VERSION + "auth/login/"; } }

    /// <summary>
    /// Expects JSON with Token and Key; it skips the HTTP login and connects the socket directly.
    /// </summary>
    public void LoginWithToken(string jsonVlaue)
    {
        LoginWIthTokenModel model = JsonUtility.FromJson<LoginWIthTokenModel>(jsonVlaue);
        sessionKey = model.Key;
        sessionToken = model.Token;
        Singleton<UIManager>.Instance.SwitchCanvas(CanvasType.ServerConnect);
        Singleton<GameSocket>.Instance.Connect();
    }

    public void Login(string username, string password)
    {
        StartCoroutine(LoginCorroutine(username, password));
    }

    IEnumerator LoginCorroutine(string username, string password)
    {
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);

        using UnityWebRequest download = UnityWebRequest.Post(LoginUrl, form);

        yield return download.SendWebRequest();
        // Needs no network or HTTP error and a 200 status; the reply's own success flag then
        // decides the final result.
        bool success = (!download.isNetworkError && !download.isHttpError && download.responseCode == 200);
        if (success)
        {
            loginResponse = JsonUtility.FromJson<LoginResponseModel>(download.downloadHandler.text);
            // The token is stored even when the reply reports failure.
            sessionToken = loginResponse.token;
            if (loginResponse.success)
            {
                Singleton<UIManager>.Instance.SwitchCanvas(CanvasType.ServerConnect);
                Singleton<GameSocket>.Instance.Connect();
            }
            success = loginResponse.success;
        }
        else
        {
            success = false;
        }
        // Listeners hear the outcome after any socket connection has already been started.
        if (OnRequestStatusHandler != null) OnRequestStatusHandler(ApiCallType.Login, success);
    }
}
