/*
 * Holds one collectible in a level, parsed from a JSON node. LevelID links it to a level for
 * GameManager.Pickups, PickupIndex 0 marks the coin, and ValidationKey is what Collect sends to
 * the server.
 */
using SimpleJSON;

public class UserLevelPickupModel {

    public UserLevelPickupModel(JSONNode N)
    {
        ID = N["_id"].Value;
        Value = N["value"].AsFloat;
        Type = N["type"].Value;
        ValidationKey = N["validationKey"].Value;
        Used = N["used"].AsBool;
        LevelID = N["levelId"].Value;
        Index = N["index"].AsInt;
        PickupIndex = N["pickupIndex"].AsInt;
    }

    public string ID { get; set; }
    public float Value { get; set; }
    public string Type { get; set; }
    public string ValidationKey { get; set; }
    public bool Used { get; set; }
    public string LevelID { get; set; }
    public int Index { get; set; }
    public int PickupIndex { get; set; }
}
