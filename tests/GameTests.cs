using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests {

    static GameManager Game { get { return Singleton<GameManager>.Instance; } }
    static UIManager UI { get { return Singleton<UIManager>.Instance; } }

    /// <summary>
    /// Waits for the error canvas, then checks its text and that the waiting panel shown by the
    /// request is hidden again.
    /// </summary>
    static void ExpectError(string message)
    {
        Host.Until(() => UI.errorCanvas.gameObject.activeSelf);
        Assert.Equal(message, UI.errorCanvas.errorText.text);
        Assert.False(UI.waitingPanel.activeSelf);
    }

    static void EnterLevel()
    {
        Game.EnterLevel();
        Host.Until(() => SceneManager.activeSceneName == "CS_Game");
    }

    [Fact]
    public void PurchaseTakesTheCostAndMarksTheItemOrShowsWhyNot()
    {
        Host.LoginWithToken("token-alice");
        bool purchased = false;
        Game.OnItemPurchased += () => purchased = true;
        ItemModel item = Game.CharacterItems.First(x => !x.IsPurchased);
        float gold = Game.Gold;

        Game.PurchaseItem(item, 1);

        // Checked at once, before any frame runs, so the panel must appear when the request is
        // sent.
        Assert.True(UI.waitingPanel.activeSelf);
        // Gold is compared exactly: with 100 gold and a cost of 30, the wait ends only at 70.
        Host.Until(() => Game.Items.Single(x => x.ID == item.ID).IsPurchased && Game.Gold == gold - item.Cost);
        Assert.True(purchased);
        Assert.False(UI.waitingPanel.activeSelf);

        Game.PurchaseItem(item, 1);
        ExpectError("Item already purchased");
    }

    [Fact]
    public void SpendHidesTheWaitingPanelAndShowsWhyNot()
    {
        Host.LoginWithToken("token-alice");

        Game.SpendItems(Game.Items.Single(x => x.Name == "Jumper"), 2);

        Assert.True(UI.waitingPanel.activeSelf);
        Host.Until(() => !UI.waitingPanel.activeSelf);
        Assert.False(UI.errorCanvas.gameObject.activeSelf);

        Game.SpendItems(Game.Items.Single(x => x.Name == "Shield"), 1);
        ExpectError("Item not owned");
    }

    [Fact]
    public void EnterLevelStoresItsPickupsAndLoadsTheGameOrShowsWhyNot()
    {
        Host.LoginWithToken("token-alice");
        EnterLevel();

        Assert.Equal(new[] { 1, 0 }, Game.Pickups.Select(x => x.PickupIndex));
        Assert.Equal("coin", Game.Coin_Pickup.Type);
        Assert.False(UI.homePageCanvas.gameObject.activeSelf);
        Assert.False(UI.waitingPanel.activeSelf);

        Host.LoginWithToken("token-bob");
        Game.EnterLevel();
        ExpectError("Not enough gold");
    }

    [Fact]
    public void CollectAddsTheCoinOnceThenShowsAGameMessage()
    {
        Host.LoginWithToken("token-alice");
        EnterLevel();
        float gold = Game.Gold;

        Game.Collect(Game.Coin_Pickup);
        // Collecting a coin pickup is expected to add 25 gold; collecting it a second time is
        // refused.
        Host.Until(() => Game.Gold == gold + 25);

        Game.Collect(Game.Coin_Pickup);
        ExpectError("Pickup already collected or unknown");
    }

    [Fact]
    public void FinishingOrFailingALevelReturnsToTheHomePage()
    {
        Host.LoginWithToken("token-alice");
        EnterLevel();
        Game.LevelFinished();
        // Checked with no frames run, so the return to the start menu must happen inside the call
        // itself.
        Assert.Equal("CS_StartMenu", SceneManager.activeSceneName);
        Assert.True(UI.homePageCanvas.gameObject.activeSelf);

        EnterLevel();
        Game.GameFailed();
        Assert.Equal("CS_StartMenu", SceneManager.activeSceneName);
        Assert.True(UI.homePageCanvas.gameObject.activeSelf);
    }
}
