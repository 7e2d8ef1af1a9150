using System;

/// <summary>
/// The stats and position that a save point writes to the save file.
/// </summary>
[Serializable]
public class SaveData {

    public int currentPlayerHP;
    public int maxPlayerHP;
    public int levelIndex;
    public int floor;
    public int curXP;
    public int nextXP;
    public string playerName;
    public float playerPosX;
    public float playerPosY;
    public float playerPosZ;
}
