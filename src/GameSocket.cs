/*
 * Opens and watches the Socket.IO connection the game uses, identifying the session through query
 * parameters taken from ServerManager. Connect builds the SocketManager, registers lifecycle
 * handlers and then lets GameManager register its own through SocketReady. On connect it emits
 * user:authenticate, and a successful reply starts GameManager's initial requests. progressAmount
 * rises as connection stages pass, and Ready tracks the connected state. A server-initiated
 * disconnect turns off the reconnect screen and loads the error scene instead.
 */
using BestHTTP.SocketIO;
using PlatformSupport.Collections.ObjectModel;
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSocket : Singleton<GameSocket> {

    /// <summary>
    /// Set on a failed authentication; the message is also set by a server-initiated disconnect.
    /// </summary>
    public static bool authenticationError;
    public static string authenticationErrorMessage = string.Empty;

    public SocketManager socketManager;
    /// <summary>
    /// Cleared by a server-initiated disconnect, so the Disconnect handler then no longer shows the
    /// reconnect canvas or pauses the game.
    /// </summary>
    bool autoReconnect = true;

    /// <summary>
    /// Also used by the Error handler to recognise the last attempt.
    /// </summary>
    const int reconnectionAttempts = 6;

    /// <summary>
    /// 0.1 after opening, 0.2 once connected, plus 0.1 per reconnect attempt; opening and then two
    /// failed attempts give 0.3.
    /// </summary>
    public float progressAmount;

    public bool Ready { get; private set; }

    /// <summary>
    /// Creates a new SocketManager on every call; the session token and the game name travel as
    /// query parameters.
    /// </summary>
    public void Connect()
    {
        progressAmount = 0;
        SocketOptions options = new SocketOptions();
        options.ReconnectionAttempts = reconnectionAttempts;
        // With AutoConnect off, the connection starts only at the explicit Open call; each retry
        // waits 5 seconds.
        options.AutoConnect = false;
        options.ReconnectionDelay = TimeSpan.FromMilliseconds(5000);
        ObservableDictionary<string, string> additionalData = new ObservableDictionary<string, string>();
        additionalData.Add("token", Singleton<ServerManager>.Instance.sessionToken);
        additionalData.Add("game", "hopper");
        options.AdditionalQueryParams = additionalData;
        socketManager = new SocketManager(new Uri(ServerManager.SOCKET_SERVER_URI), options);

        socketManager.Open();


        progressAmount = 0.1f;
        socketManager.Socket.On(SocketIOEventTypes.Connecting, (socket, packet, args) =>
        {
            Debug.Log("Attempting to connect to socket server...");
        });

        socketManager.Socket.On(SocketIOEventTypes.Connect, (socket, packet, args) =>
        {
            Debug.Log("Connected to socket server!");
            progressAmount = 0.2f;
            Ready = true;
            Authenticate();
        });

        socketManager.Socket.On(SocketIOEventTypes.Error, (socket, packet, args) =>
        {
            // Logs error details only once the attempt counter has reached 6, so errors during
            // earlier retries are not logged.
            if (socketManager.ReconnectAttempts == reconnectionAttempts)
            {
                Error error = args[0] as BestHTTP.SocketIO.Error;

                switch (error.Code)
                {
                    case SocketIOErrors.User:
                        Debug.Log("Exception in an event handler!");
                        break;
                    case SocketIOErrors.Internal:
                        Debug.Log("Internal error!");
                        break;
                    default:
                        Debug.Log("Server error!");
                        break;
                }
                Debug.Log(error.ToString());
            }

        });

        socketManager.Socket.On(SocketIOEventTypes.ReconnectAttempt, (socket, packet, args) =>
        {
            Debug.Log("Reconnection attempt: #" + socket.Manager.ReconnectAttempts + " failed");
            if (socketManager.ReconnectAttempts < reconnectionAttempts)
            {
                Debug.Log("Trying again...");
            }
            // Six attempts add 0.6 to the progress value.
            progressAmount += 0.1f;
        });

        socketManager.Socket.On(SocketIOEventTypes.Reconnecting, (socket, packet, args) =>
        {
            Debug.Log("Reconnection attempt: #" + socket.Manager.ReconnectAttempts + " started");
        });

        // Once every attempt has failed, the server error canvas is shown.
        socketManager.Socket.On(SocketIOEventTypes.ReconnectFailed, (socket, packet, args) =>
        {
            Debug.Log("Max connection attempts reached... Error!");
            Singleton<UIManager>.Instance.SwitchCanvas(CanvasType.ServerError);
        });

        socketManager.Socket.On(SocketIOEventTypes.Reconnect, (socket, packet, args) =>
        {
            Debug.Log("Reconnecting successful");
        });

        // A timeScale of 0 freezes time-based updates while the reconnect screen is up.
        socketManager.Socket.On(SocketIOEventTypes.Disconnect, (socket, packet, args) =>
        {
            Debug.Log("Socket Disconnected!");
            Ready = false;

            if (autoReconnect)
            {
                Singleton<UIManager>.Instance.SwitchCanvas(CanvasType.ServerConnect);
                Time.timeScale = 0;
            }
        }
        );

        socketManager.Socket.On("user:authenticate", OnAuthenticationResponse);
        socketManager.Socket.On("game:message", OnGameMessage);
        socketManager.Socket.On("user:disconnect", OnDisonnectedByServer);
        // Lets GameManager register its event handlers on this new socket.
        SocketReady();
    }

    /// <summary>
    /// Called from the Connect handler; the reply goes to OnAuthenticationResponse.
    /// </summary>
    void Authenticate()
    {
        socketManager.Socket.Emit("user:authenticate");
    }

    /// <summary>
    /// On success it starts GameManager's data requests; on failure it stores the reason and shows
    /// the server error canvas.
    /// </summary>
    void OnAuthenticationResponse(Socket socket, Packet packet, params object[] args)
    {
        var jsonObject = JSONNode.Parse(args[0].ToString());
        if (jsonObject["success"].AsBool == true)
        {
            SocketAuthenticated();
        }
        else
        {
            authenticationError = true;
            authenticationErrorMessage = jsonObject["reason"];
            Singleton<UIManager>.Instance.SwitchCanvas(CanvasType.ServerError);
        }
    }

    /// <summary>
    /// Logs every game message and shows an error only when success is false.
    /// </summary>
    void OnGameMessage(Socket socket, Packet packet, params object[] args)
    {
        Debug.Log(args[0].ToString());
        var jsonObject = JSON.Parse(args[0].ToString());
        if (jsonObject["success"].AsBool == false)
        {
            Singleton<UIManager>.Instance.ShowError(jsonObject["message"]);
        }
    }

    public void SocketReady()
    {
        Singleton<GameManager>.Instance.SocketReady();
    }

    public void SocketAuthenticated()
    {
        Singleton<GameManager>.Instance.SocketAuthenticated();
    }

    /// <summary>
    /// Disables the reconnect screen first, then picks a message by errorCode. A missing or
    /// non-numeric code leaves errorCode at 0 and gives the generic text; both branches load the
    /// same scene.
    /// </summary>
    public void OnDisonnectedByServer(Socket socket, Packet packet, params object[] args)
    {
        autoReconnect = false;
        var jsonObject = JSONNode.Parse(args[0].ToString());
        int errorCode = 0;

        int.TryParse(jsonObject["errorCode"].Value, out errorCode);
        if (errorCode == 409)
        {
            authenticationErrorMessage = "You have been disconneccted due to a login attempt to your account from another device";
            SceneManager.LoadScene("ServerConnectionError");
        }
        else
        {
            authenticationErrorMessage = "Disconnected by server. Reason: Unknown";
            SceneManager.LoadScene("ServerConnectionError");
        }
    }
}
