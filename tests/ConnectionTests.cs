using System;
using System.Collections.Specialized;
using SocketIOClient;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ConnectionTests {

    static UIManager UI { get { return Singleton<UIManager>.Instance; } }

    [Fact]
    public void SameUserElsewhereDisconnectsWithTheMessageAndErrorScene()
    {
        Host.LoginWithToken("token-bob");
        // Cleared so that the wait below sees only the message caused by the second client.
        GameSocket.authenticationErrorMessage = string.Empty;
        using (SocketIO elsewhere = new SocketIO(new Uri("http://127.0.0.1:" + Host.Port + "/"),
            new SocketIOOptions { Path = "/socket.io", Query = new NameValueCollection { { "token", "token-bob" } }, Reconnection = false }))
        {
            elsewhere.ConnectAsync().Wait();
            elsewhere.EmitAsync("user:authenticate").Wait();

            Host.Until(() => GameSocket.authenticationErrorMessage != string.Empty);
        }
        Assert.Contains("another device", GameSocket.authenticationErrorMessage);
        Assert.Equal("ServerConnectionError", SceneManager.activeSceneName);
        Assert.False(UI.serverConnectCanvas.gameObject.activeSelf);
    }

    [Fact]
    public void LostConnectionWaitsOnServerConnectThenShowsServerError()
    {
        Host.LoginWithToken("token-alice");
        Host.StopServer();
        try
        {
            Host.Until(() => UI.serverConnectCanvas.gameObject.activeSelf);
            // The game is expected to be paused, with timeScale 0, while the connect canvas waits.
            Assert.Equal(0, Time.timeScale);
            Host.Until(() => UI.serverConnectCanvas.progressSlider.value > 0.25f);
            // Sockets of earlier tests fail alongside, so either may show ServerError a frame first.
            Host.Until(() => UI.serverErrorCanvas.gameObject.activeSelf && Singleton<GameSocket>.Instance.progressAmount > 0.75f, 45);
        }
        finally
        {
            Host.StartServer();
        }
    }

    [Fact]
    public void ExitQuitsTheApplication()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        Host.NewScene();
        Application.quitting += onQuit;

        Singleton<GameManager>.Instance.Exit();

        // Unsubscribed before the assert because the event is static and outlives this test.
        Application.quitting -= onQuit;
        Assert.True(quit);
    }
}
