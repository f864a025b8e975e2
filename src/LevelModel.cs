/*
 * Holds one level parsed from a JSON node; GameManager picks the selected level by LevelIndex.
 */
using SimpleJSON;

public class LevelModel {

    public LevelModel(JSONNode N)
    {
        ID = N["_id"].Value;
        LevelIndex = N["levelIndex"].AsInt;
        Cost = N["cost"].AsFloat;
        Name = N["name"].Value;
    }

    public string ID { get; set; }
    public int LevelIndex { get; set; }
    public float Cost { get; set; }
    public string Name { get; set; }
}
