/*
 * Read-only access to level, item, dart and obstacle data. Level lookups use the controller's
 * CurrentLvId at call time, so they follow whichever level is current. Item and dart lookups go by
 * id through Logic.Items and Logic.Dart, and obstacle rows come from the GameFramework data table.
 */
using BralaVik;
using static BralaVik.GameBattleXmlData;
using GameFramework;

public class LevelDataService : ILevelDataService
{
    private GameController controller;

    public LevelDataService(GameController controller) {
        this.controller = controller;
    }

    public LevelSharpData GetLevelSharpesData()
    {
        // The level data is resolved again on every call, not cached.
        return Logic.Sharpes.GetLevelMapData(controller.CurrentLvId);
    }

    public GameLevelXmlData GetLevelXmlData()
    {
        return Logic.Common.GetLevelXmlData(controller.CurrentLvId);
    }


    /// <summary>
    /// 获得同时存在的道具
    /// </summary>
    /// <returns></returns>
    public DRItems[] GetItems() {
        // The overload without an id returns the array of item rows.
        return Logic.Items.GetDrItems();
    }

    public DRItems GetItemByID(int id)
    {
        return Logic.Items.GetDrItems(id);
    }

    public string GetItemName(int id) {
        return Logic.Items.GetItemName(id);
    }

    public int GetItemTime(int id)
    {
        return Logic.Items.GetTime(id);
    }

    public string GetItemEffect(int id)
    {
        return Logic.Items.GetDrItems(id).Animation;
    }

    /// <summary>
    /// Params is indexed directly by the given key.
    /// </summary>
    public string GetItemParam(int id, string key)
    {
        return Logic.Items.GetDrItems(id).Params[key];
    }

    public bool GetDartCanSlash(int id) {
        return Logic.Dart.GetDart(id).CanSlash;
    }

    /// <summary>
    /// 追踪飞镖是否可以不受障碍物阻挡
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool GetDartIgnoreObstacle(int id) {
        return Logic.Dart.GetDart(id).IgnoreObstacle;
    }

    public string GetDartParam(int id, string key)
    {
        return Logic.Dart.GetDart(id).GetStringParam(key);
    }

    public DRObstacle GetObstacle(int tableId)
    {
        // Looks up the row with this table id in the DRObstacle data table.
        return GameEntry.DataTable.GetDataTable<DRObstacle>().GetDataRow(tableId);
    }

}
