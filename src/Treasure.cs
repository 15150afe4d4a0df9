using PelbeLor.Library;

/// <summary>
/// A treasure the user owns, kept in save data by its data id with the level of its passive.
/// </summary>
public class Treasure
{
    public int id;
    public int passiveLevel;
    public TreasureData data;

    public Treasure(DSClientData.TreasureInfo info)
    {
        id = info.dataId;
        passiveLevel = info.passiveLevel;
        data = TMonoSingleton<LogicDataManager>.Instance.TreasureDataStorage.TreasureDataDict[id];
    }

    public void SaveTreasureData()
    {
        var list = ClientSaveData.LoadTreasureInfoList(true);
        var info = list.treasureInfoList.Find(x => x.dataId == id);
        if (info == null)
        {
            info = new DSClientData.TreasureInfo();
            info.dataId = id;
            list.treasureInfoList.Add(info);
        }
        info.passiveLevel = passiveLevel;
        ClientSaveData.SaveTreasureInfoList(list);
    }
}
