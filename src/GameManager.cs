/*
 * Keeps the player's client-side game state (gold, cash, the item catalog, levels and per-level
 * pickups) and drives it over the Socket.IO connection owned by GameSocket. GameSocket calls
 * SocketReady once to register the response handlers, then SocketAuthenticated after login to
 * request the world, items and levels. Each reply replaces its data and sets a flag, and Ready
 * combines the three flags. PurchaseItem, SpendItems and EnterLevel show the UIManager waiting
 * panel; their reply handlers hide it and report failures. Entering a level chains
 * player:enterLevel, LoadUserLevelPickups and a scene load.
 */
using BestHTTP.SocketIO;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager> {

    /// <summary>
    /// Item TypeIndex that marks character items; CharacterItems filters on it.
    /// </summary>
    public const int characterTypeIndex = 0;
    /// <summary>
    /// PickupIndex of the coin within a level, used by Coin_Pickup.
    /// </summary>
    public const int coin_PickupIndex = 0;

    /// <summary>
    /// Set only by the handlers of the three initial requests, and never reset in this class, so
    /// Ready stays true once all three have arrived.
    /// </summary>
    bool gameWorldReceived;
    bool allItemsReceived;
    bool allLevelsReceived;

    public event System.Action OnItemPurchased;
    public event System.Action OnItemListRefreshed;

    public float Gold { get; private set; }
    public float Cash { get; private set; }

    public List<ItemModel> Items { get; private set; }
    public List<LevelModel> Levels { get; private set; }
    public List<UserLevelPickupModel> UserLevelPickups { get; private set; }

    /// <summary>
    /// Pickups of the selected level only, built as a new list on each read, so adding to or
    /// removing from it leaves UserLevelPickups unchanged.
    /// </summary>
    public List<UserLevelPickupModel> Pickups {
        get {
            if(selectedLevel == null)
            {
                return new List<UserLevelPickupModel>();
            }
            return UserLevelPickups.Where(x => x.LevelID == selectedLevel.ID).ToList();
        }
    }

    /// <summary>
    /// Always the level with LevelIndex 0; First throws InvalidOperationException if Levels has no
    /// such entry, for example before the level list arrives.
    /// </summary>
    public LevelModel selectedLevel {
        get {
            return Levels.First(x => x.LevelIndex == 0); // use this because we have only 1 level
        }
    }
    /// <summary>
    /// First pickup of the selected level whose PickupIndex is 0; throws if there is none.
    /// </summary>
    public UserLevelPickupModel Coin_Pickup {
        get {
            return Pickups.First(x => x.PickupIndex == coin_PickupIndex);
        }
    }

    /// <summary>
    /// Items of type 0 ordered by ItemIndex and rebuilt on each read; items with indices 2, 0, 1
    /// come out as 0, 1, 2.
    /// </summary>
    public List<ItemModel> CharacterItems { get { return Items.Where(x => x.TypeIndex == characterTypeIndex).OrderBy(x => x.ItemIndex).ToList(); } }

    /// <summary>
    /// The non-short-circuit &amp; still needs all three flags to be true.
    /// </summary>
    public bool Ready {
        get {
            return gameWorldReceived & allItemsReceived & allLevelsReceived;
        }
    }

    /// <summary>
    /// Creates the lists before any socket handler can fill them, and keeps the app running when it
    /// loses focus so socket traffic keeps being processed.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        Items = new List<ItemModel>();
        Levels = new List<LevelModel>();
        UserLevelPickups = new List<UserLevelPickupModel>();
        Application.runInBackground = true;
    }

    void Start () {

	}

    /// <summary>
    /// Must run before SocketAuthenticated sends its requests, so the replies have handlers;
    /// GameSocket.Connect calls it.
    /// </summary>
    public void SocketReady()
    {
        Singleton<GameSocket>.Instance.socketManager.Socket.On("game:gameWorld", OnGameworldReceived);
        Singleton<GameSocket>.Instance.socketManager.Socket.On("player:moneyChange", OnMoneyChangeReceived);
        Singleton<GameSocket>.Instance.socketManager.Socket.On("game:getAllItems", OnAllItemsReceived);
        Singleton<GameSocket>.Instance.socketManager.Socket.On("player:getAllLevels", OnAllLevelsReceived);
        Singleton<GameSocket>.Instance.socketManager.Socket.On("player:purchaseItem", OnPurchaseItemResponse);
        Singleton<GameSocket>.Instance.socketManager.Socket.On("player:spendItem", OnSpendItemResponse);
        Singleton<GameSocket>.Instance.socketManager.Socket.On("player:enterLevel", OnEnterLevelResponse);
        Singleton<GameSocket>.Instance.socketManager.Socket.On("LoadUserLevelPickups", OnUserLevelPickupsReceived);
    }

    /// <summary>
    /// Replies arrive at OnGameworldReceived, OnAllItemsReceived and OnAllLevelsReceived, each
    /// setting one of the Ready flags.
    /// </summary>
    public void SocketAuthenticated()
    {
        Singleton<GameSocket>.Instance.socketManager.Socket.Emit("game:gameWorld");
        Singleton<GameSocket>.Instance.socketManager.Socket.Emit("game:getAllItems");
        Singleton<GameSocket>.Instance.socketManager.Socket.Emit("player:getAllLevels");
    }

    /// <summary>
    /// Reads gold and cash from the user object of the first argument.
    /// </summary>
    void OnGameworldReceived(Socket socket, Packet packet, params object[] args)
    {
        var jsonObject = JSONNode.Parse(args[0].ToString());

        Gold = jsonObject["user"]["gold"].AsFloat;
        Cash = jsonObject["user"]["cash"].AsFloat;
        gameWorldReceived = true;
    }

    /// <summary>
    /// Parses the same user object as the world reply, so a money change alone also sets
    /// gameWorldReceived.
    /// </summary>
    void OnMoneyChangeReceived(Socket socket, Packet packet, params object[] args)
    {
        var jsonObject = JSONNode.Parse(args[0].ToString());
        Gold = jsonObject["user"]["gold"].AsFloat;
        Cash = jsonObject["user"]["cash"].AsFloat;
        gameWorldReceived = true;
    }

    /// <summary>
    /// Clearing first means a repeated reply replaces the catalog instead of duplicating it;
    /// listeners are notified only after the whole list is rebuilt.
    /// </summary>
    void OnAllItemsReceived(Socket socket, Packet packet, params object[] args)
    {
        Items.Clear();
        var jsonObject = JSONNode.Parse(args[0].ToString());

        for (int i = 0; i < jsonObject["ItemList"].Count; i++)
        {
            Items.Add(new ItemModel(jsonObject["ItemList"][i]));
        }
        allItemsReceived = true;
        if(OnItemListRefreshed != null)
        {
            OnItemListRefreshed();
        }
    }

    /// <summary>
    /// selectedLevel, Pickups and EnterLevel depend on this list having arrived.
    /// </summary>
    void OnAllLevelsReceived(Socket socket, Packet packet, params object[] args)
    {
        Levels.Clear();
        var jsonObject = JSONNode.Parse(args[0].ToString());

        for (int i = 0; i < jsonObject["levelList"].Count; i++)
        {
            Levels.Add(new LevelModel(jsonObject["levelList"][i]));
        }
        allLevelsReceived = true;
    }

    /// <summary>
    /// Last step of entering a level: hides the waiting panel shown by EnterLevel, replaces the
    /// pickups, then loads the game scene.
    /// </summary>
    void OnUserLevelPickupsReceived(Socket socket, Packet packet, params object[] args)
    {
        Singleton<UIManager>.Instance.HideWaitingPanel();
        UserLevelPickups.Clear();
        var jsonObject = JSONNode.Parse(args[0].ToString());

        for (int i = 0; i < jsonObject["userLevelPickups"].Count; i++)
        {
            UserLevelPickups.Add(new UserLevelPickupModel(jsonObject["userLevelPickups"][i]));
        }
        OpenLevel();
    }

    /// <summary>
    /// On success it raises OnItemPurchased; otherwise it shows the server's message.
    /// </summary>
    void OnPurchaseItemResponse(Socket socket, Packet packet, params object[] args)
    {
        Singleton<UIManager>.Instance.HideWaitingPanel();
        var jsonObject = JSONNode.Parse(args[0].ToString());
        if (jsonObject["success"].AsBool == true)
        {
            if (OnItemPurchased != null)
            {
                OnItemPurchased();
            }
        }
        else
        {
            Singleton<UIManager>.Instance.ShowError(jsonObject["message"]);
        }
    }

    /// <summary>
    /// Only a failure is shown; a successful spend just hides the waiting panel.
    /// </summary>
    void OnSpendItemResponse(Socket socket, Packet packet, params object[] args)
    {
        Singleton<UIManager>.Instance.HideWaitingPanel();
        var jsonObject = JSONNode.Parse(args[0].ToString());
        if (jsonObject["success"].AsBool == false)
        {
            Singleton<UIManager>.Instance.ShowError(jsonObject["message"]);
        }
    }

    /// <summary>
    /// When entry is allowed the waiting panel stays up until the pickups arrive; when it is denied
    /// the panel is hidden and the message shown.
    /// </summary>
    void OnEnterLevelResponse(Socket socket, Packet packet, params object[] args)
    {
        var jsonObject = JSONNode.Parse(args[0].ToString());
        if (jsonObject["allowEnter"].AsBool == true)
        {
            Singleton<GameSocket>.Instance.socketManager.Socket.Emit("LoadUserLevelPickups");
        }
        else
        {
            Singleton<UIManager>.Instance.HideWaitingPanel();
            Singleton<UIManager>.Instance.ShowError(jsonObject["message"]);
        }
    }

    /// <summary>
    /// Hides every menu canvas before the game scene loads.
    /// </summary>
    public void OpenLevel()
    {
        Singleton<UIManager>.Instance.SwitchCanvas(CanvasType.None);
        Application.LoadLevel("CS_Game");
    }

    public void LevelFinished()
    {
        LoadMainMenu();
    }

    /// <summary>
    /// Loads the start menu scene, then shows the home page canvas; finishing and failing a level
    /// both end here.
    /// </summary>
    public void LoadMainMenu()
    {
        SceneManager.LoadScene("CS_StartMenu");
        Singleton<UIManager>.Instance.SwitchCanvas(CanvasType.HomePage);
    }

    public void GameFailed()
    {
        LoadMainMenu();
    }

    /// <summary>
    /// Sends only the item id; OnPurchaseItemResponse hides the waiting panel shown here.
    /// </summary>
    public void PurchaseItem(ItemModel item, int quantity)
    {
        Dictionary<string, string> jsonFields = new Dictionary<string, string>();
        jsonFields.Add("itemId", item.ID);
        Singleton<GameSocket>.Instance.socketManager.Socket.Emit("player:purchaseItem", jsonFields);
        Singleton<UIManager>.Instance.ShowWaitingPanel();
    }

    /// <summary>
    /// Id and quantity are sent as strings, so a quantity of 3 goes out as "3".
    /// </summary>
    public void SpendItems(ItemModel item, int quantity)
    {
        Dictionary<string, string> jsonFields = new Dictionary<string, string>();
        jsonFields.Add("itemId", item.ID);
        jsonFields.Add("quantity", quantity.ToString());
        Singleton<GameSocket>.Instance.socketManager.Socket.Emit("player:spendItem", jsonFields);
        Singleton<UIManager>.Instance.ShowWaitingPanel();
    }

    /// <summary>
    /// Sends the selected level's index, which is 0, as "0"; the reply goes to
    /// OnEnterLevelResponse.
    /// </summary>
    public void EnterLevel()
    {
        Dictionary<string, string> jsonFields = new Dictionary<string, string>();
        jsonFields.Add("levelIndex", selectedLevel.LevelIndex.ToString());
        Singleton<GameSocket>.Instance.socketManager.Socket.Emit("player:enterLevel", jsonFields);
        Singleton<UIManager>.Instance.ShowWaitingPanel();
    }

    /// <summary>
    /// Sends the pickup's validation key without showing the waiting panel.
    /// </summary>
    public void Collect(UserLevelPickupModel pickup)
    {
        Dictionary<string, string> jsonFields = new Dictionary<string, string>();
        jsonFields.Add("key", pickup.ValidationKey);
        Singleton<GameSocket>.Instance.socketManager.Socket.Emit("collect:pickup", jsonFields);
    }

    /// <summary>
    /// Application.Quit is ignored in the Unity editor.
    /// </summary>
    public void Exit()
    {
        Application.Quit();
    }

}
