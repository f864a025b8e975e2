/*
 * Holds one shop item parsed from a SimpleJSON node, as built from the ItemList array by
 * GameManager.
 */
using SimpleJSON;
using UnityEngine;

public class ItemModel  {

    /// <summary>
    /// Allows an item to be built without JSON.
    /// </summary>
    public ItemModel() { }

    public ItemModel(JSONNode N)
    {
        ID = N["_id"].Value;
        Cost = N["cost"].AsFloat;
        ItemIndex = N["itemIndex"].AsInt;
        TypeIndex = N["typeIndex"].AsInt;
        Name = N["name"].Value;
        IsPurchased = N["IsPurchased"].AsBool;
    }

    public string ID { get; set; }
    public float Cost { get; set; }
    public int ItemIndex { get; set; }
    public int TypeIndex { get; set; }
    /// <summary>
    /// Not read by the JSON constructor.
    /// </summary>
    public string TypeName { get; set; }
    public string Name { get; set; }
    public bool IsPurchased { get; set; }
}
