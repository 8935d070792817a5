/*
 * Round-trips level data through GameBattleXmlController: one test saves a shipped level to a new
 * save folder and loads it back by id, the other loads the shipped levels under a comma-decimal
 * culture and checks that text written by XmlWriter reads back into levels that write the same
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Xunit;
using Level = BralaVik.GameBattleXmlData.GameLevelXmlData;

/// <summary>
/// The level XML controller reads and writes the file it is given, on any locale and with or
/// without whitespace between the elements.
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
        // The file holds only level 22, so asking it for level 21 gives null.
        Assert.Null(xml.LoadXml(file, 21));
    }

    [Fact]
    public void LevelsReadTheSameUnderACommaDecimalLocaleAndWithoutWhitespace()
    {
        // The culture is restored in finally so later tests in the process keep the original one.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // German formatting writes 0.3 as "0,3", so this passes only if parsing ignores the
            // current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            GameBattleXmlController xml = new GameBattleXmlController();
            List<Level> shipped = xml.LoadAll(Path.Combine(AppContext.BaseDirectory, "Assets/Game/Sources/Battle/Xml/Levels.xml"));
            Assert.Equal(0.3f, shipped.Find(level => level.LevelId == 24).Electrics[0].Head2.Radius);

            // XmlWriter's default output: no whitespace between the elements.
            string flat = Flat(shipped);
            // Writing, reading and writing again must give identical text, so reading loses
            // nothing the writer emits.
            Assert.Equal(flat, Flat(xml.ReadAllGameLevelXmlData(new XmlTextReader(new StringReader(flat)))));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// All levels go under one root element so the list forms a single XML document that compares
    /// as one string.
    /// </summary>
    private static string Flat(List<Level> levels)
    {
        StringBuilder text = new StringBuilder();
        using (XmlWriter writer = XmlWriter.Create(text))
        {
            writer.WriteStartElement("root");
            levels.ForEach(level => level.WriteToXml(writer));
            writer.WriteEndElement();
        }
        return text.ToString();
    }
}
