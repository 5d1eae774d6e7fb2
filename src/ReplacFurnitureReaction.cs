using System;

/// <summary>
/// Lists the items that can replace one another in one dress-up part (hair, face, body, tie or
/// feet). Each item is saved under its furniture_save_name ("IsBuy", "IsSelect").
/// </summary>
public class ReplacFurnitureReaction : Reaction {

    public FurnitureData[] furnituredatas = new FurnitureData[0];
}

/// <summary>
/// One item of a dress-up part.
/// </summary>
[Serializable]
public class FurnitureData {

    public string furniture_save_name = "";
}
