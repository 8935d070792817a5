/*
 * Reads level shape and XML data, and looks up item, dart and obstacle settings by numeric id,
 * with string keys for extra parameters.
 */
using BralaVik;

public interface ILevelDataService
{
    LevelSharpData GetLevelSharpesData();

    GameBattleXmlData.GameLevelXmlData GetLevelXmlData();

    string GetItemName(int id);

    int GetItemTime(int id);

    string GetItemEffect(int id);

    string GetItemParam(int id, string key);

    bool GetDartCanSlash(int id);

    bool GetDartIgnoreObstacle(int id);

    string GetDartParam(int id, string key);

    DRObstacle GetObstacle(int tableId);
}
