/*
 * Tests the login flow end to end by building a new scene through Host and reading the shared
 * Singleton managers afterwards. Each test starts with Host.NewScene, then calls into the
 * ReceiveLoginToken receiver or ServerManager. Host.Until is given a condition on the canvases or
 * results, and the asserts after it rely on that condition holding.
 */
using System.Linq;
using Xunit;

public class LoginTests {

    [Fact]
    public void StartAsksThePageForATokenOnTheLoginCanvas()
    {
        Host.NewScene();

        // Right after a new scene, the only external call expected is the one asking the page for
        // a token.
        Assert.Equal(new[] { "SendToken" }, Host.ExternalCalls);
        Assert.True(Singleton<UIManager>.Instance.loginCanvas.gameObject.activeSelf);
        Assert.Empty(Singleton<GameManager>.Instance.Items);
        Assert.True(UnityEngine.Application.runInBackground);
    }

    [Fact]
    public void TokenLoginReachesHomePageWithTheUsersBalanceItemsAndLevels()
    {
        bool refreshed = false;
        ReceiveLoginToken receiver = Host.NewScene();
        GameManager game = Singleton<GameManager>.Instance;
        game.OnItemListRefreshed += () => refreshed = true;

        // The token JSON carries both Token and Key, and the Key is expected to end up as the
        // session key.
        receiver.LoginWithToken("{\"Token\":\"token-bob\",\"Key\":\"key-bob\"}");

        // This is checked before any Host.Until, so the connect canvas must already be showing
        // right after LoginWithToken returns.
        Assert.True(Singleton<UIManager>.Instance.serverConnectCanvas.gameObject.activeSelf);
        Host.Until(() => Singleton<UIManager>.Instance.homePageCanvas.gameObject.activeSelf);
        Assert.Equal("key-bob", Singleton<ServerManager>.Instance.sessionKey);
        Assert.Equal(5, game.Gold);
        Assert.Equal(1, game.Cash);
        Assert.Equal(4, game.Items.Count);
        // Only three of the four items count as character items here.
        Assert.Equal(new[] { "Hopper", "Jumper", "Runner" }, game.CharacterItems.Select(x => x.Name));
        Assert.True(refreshed);
        Assert.Equal("Meadow", game.selectedLevel.Name);
    }

    [Fact]
    public void PasswordLoginStoresTheTokenAndConnectsOnlyWhenRight()
    {
        Host.NewScene();
        ServerManager server = Singleton<ServerManager>.Instance;
        bool? result = null;
        server.OnRequestStatusHandler += (callType, success) => result = success;

        // With a wrong password, the status result should be false, no socket manager should be
        // created, and the login canvas should stay up.
        server.Login("alice", "wrong");
        Host.Until(() => result.HasValue);

        Assert.False(result);
        Assert.Null(Singleton<GameSocket>.Instance.socketManager);
        Assert.True(Singleton<UIManager>.Instance.loginCanvas.gameObject.activeSelf);

        // Reset so that the status seen next comes from the second Login, not the first.
        result = null;
        server.Login("alice", "alice-pass");
        Host.Until(() => Singleton<UIManager>.Instance.homePageCanvas.gameObject.activeSelf);

        Assert.True(result);
        Assert.Equal("token-alice", server.sessionToken);
    }

    [Fact]
    public void RefusedTokenShowsTheReasonOnTheServerErrorCanvas()
    {
        // This token JSON has no Key field, and the refusal reason is expected as the error text.
        Host.NewScene().LoginWithToken("{\"Token\":\"nobody\"}");

        Host.Until(() => Singleton<UIManager>.Instance.serverErrorCanvas.gameObject.activeSelf);
        Assert.Equal("Unknown token", Singleton<UIManager>.Instance.serverErrorCanvas.errorText.text);
    }
}
