using System;

/// <summary>
/// One outfit as ClownSelectControl reads it: its price, the save name of the whole outfit and of
/// each part, and the Resources paths of the face, body and feet materials and of the tie and hair
/// models.
/// </summary>
[Serializable]
public class ClownDressItems {

    /// <summary>
    /// Coins needed to buy it; 0 means it is free.
    /// </summary>
    public int Price;

    /// <summary>
    /// Save name of the whole outfit ("HaveBuy" + it, and the "ClownFullDress" choice).
    /// </summary>
    public string ItemSaveName = "";

    public string HairSaveName = "";
    public string FaceSaveName = "";
    public string BodySaveName = "";
    public string TieSaveName = "";
    public string FeetSaveName = "";

    public string HairPath = "";
    public string FacePath = "";
    public string BodyPath = "";
    public string TiePath = "";
    public string FeetPath = "";
}
