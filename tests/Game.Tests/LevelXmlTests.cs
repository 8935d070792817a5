using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using Level = BralaVik.GameBattleXmlData.GameLevelXmlData;

/// <summary>
/// The level XML controller reads and writes the file it is given.
/// </summary>
public class LevelXmlTests
{
    [Fact]
    public void ALevelSavedToAFileIsLoadedBackFromThatFile()
    {
        GameBattleXmlController xml = new GameBattleXmlController();
        List<Level> shipped = xml.LoadAll(Path.Combine(AppContext.BaseDirectory, "Assets/Game/Sources/Battle/Xml/Levels.xml"));
        Level rotating = shipped.Find(level => level.LevelId == 22);
        string file = Path.Combine(HostRun.NewSaveFolder(), "level.xml");

        Assert.True(xml.SaveXml(file, rotating));
        Level loaded = xml.LoadXml(file, 22);

        Assert.Equal(rotating.MainShape.ShapePoints, loaded.MainShape.ShapePoints);
        Assert.Equal(rotating.Darts.Count, loaded.Darts.Count);
        Assert.Equal(rotating.Obstacles[0].type, loaded.Obstacles[0].type);
        Assert.Null(xml.LoadXml(file, 21));
    }
}
