/*
 * Reads and writes level definitions stored as XML: a root element with one child per level, in
 * which a depth-2 id element starts the level record. Optional levelcolor, mainShape, darts,
 * obstacles and electrics sections follow the id. Levels are loaded from a file path or from a
 * TextAsset fetched through BattleResource. Parsing is one forward XmlReader pass that hands each
 * entry to the data classes' own read methods. Saving reads the whole file, replaces or appends
 * the level by LevelId, sorts by id and rewrites the file through ReplaceXml.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using static BralaVik.GameBattleResource;
using static BralaVik.GameBattleXmlData;

public class GameBattleXmlController
{
    public GameBattleXmlController()
    {
    }

    /// <summary>
    /// Returns the level whose id equals levelId, or null for an empty path, a missing file or no
    /// matching id.
    /// </summary>
    public GameLevelXmlData LoadXml(string xmlReadpath, int levelId)
    {
        if (!string.IsNullOrEmpty(xmlReadpath) && File.Exists(xmlReadpath))
        {
            XmlReader xmlReader = new XmlTextReader(xmlReadpath);
            var levelData = ReadLevelXmlData(xmlReader, levelId);
            xmlReader.Close();
            return levelData;
        }

        return null;
    }
    
    /// <summary>
    /// Returns every level in document order, or null when the path is empty or the file is
    /// missing; a file without depth-2 id elements yields an empty list.
    /// </summary>
    public List<GameLevelXmlData> LoadAll(string xmlPath)
    {
        if (!string.IsNullOrEmpty(xmlPath) && File.Exists(xmlPath))
        {
            // A null XmlResolver keeps the reader from fetching external resources the document
            // refers to.
            XmlReader xmlReader = new XmlTextReader(xmlPath) { XmlResolver = null };
            var dataList = ReadAllGameLevelXmlData(xmlReader);
            xmlReader.Close();
            return dataList;
        }

        return null;
    }

    /// <summary>
    /// Upserts one level: existing records are read and the file is deleted, and the level replaces
    /// every record with the same LevelId or is appended. The list is then sorted and written back.
    /// If ReplaceXml fails after the delete, false is returned and the deleted file is not
    /// rewritten.
    /// </summary>
    public bool SaveXml(string savePath, GameLevelXmlData levelData)
    {
        List<GameLevelXmlData> dataList = null;
        if (File.Exists(savePath))
        {
            XmlReader xmlReader = new XmlTextReader(savePath) { XmlResolver = null };
            dataList = ReadAllGameLevelXmlData(xmlReader);
            xmlReader.Close();
            File.Delete(savePath);
        }

        if (dataList == null)
        {
            dataList = new List<GameLevelXmlData>();
        }

        bool add = true;
        // The loop does not stop at the first match, so if the file holds ids 3, 5, 5 and
        // levelData has id 5, both entries with id 5 are replaced.
        for (var i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].LevelId == levelData.LevelId)
            {
                dataList[i] = levelData;
                add = false;
            }
        }

        if (add)
        {
            dataList.Add(levelData);
        }
        
        // Keeps the saved file in ascending id order, e.g. saving id 2 into ids 1, 4 gives 1, 2,
        // 4.
        dataList.Sort(CompareLevels);

        return ReplaceXml(savePath, dataList);
    }
    
    /// <summary>
    /// Overwrites savePath with a root element whose children each record writes through
    /// WriteToXml, in list order; any exception during creation or writing returns false instead of
    /// propagating.
    /// </summary>
    public bool ReplaceXml(string savePath, List<GameLevelXmlData> datas)
    {
        try
        {
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            // With Indent on, this puts each attribute on its own line.
            settings.NewLineOnAttributes = true;
            var xmlWriter = XmlWriter.Create(savePath, settings);
            xmlWriter.WriteStartElement("root");
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].WriteToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
            xmlWriter.Flush();
            xmlWriter.Close();
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Negative, zero or positive as x's id is below, equal to or above y's, which gives ascending
    /// order in List.Sort.
    /// </summary>
    private int CompareLevels(GameLevelXmlData x, GameLevelXmlData y)
    {
        return x.LevelId - y.LevelId;
    }

    /// <summary>
    /// Parses the text of the TextAsset named xmlName for levelId; returns null when the asset is
    /// not found.
    /// </summary>
    public GameLevelXmlData ReadLevelXmlData(string xmlName, int levelId)
    {
        XmlReader xmlReader = null;
        var levelRes = (TextAsset) BattleResource.GetAsset(xmlName);
        if (levelRes == null)
        {
            return null;
        }

        xmlReader = new XmlTextReader(new StringReader(levelRes.text)) { XmlResolver = null };
        return ReadLevelXmlData(xmlReader, levelId);
    }

    /// <summary>
    /// Depth-2 id elements mark the start of each level, and elements are ignored until the id
    /// equal to levelId appears. The next depth-2 id after that ends the scan. The sections of the
    /// matched level fill result; with no match the reader runs to the end and null is returned.
    /// </summary>
    private GameLevelXmlData ReadLevelXmlData(XmlReader xmlReader, int levelId)
    {
        GameLevelXmlData result = null;
        while (xmlReader.Read())
        {
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
                if (xmlReader.Name == "id" && xmlReader.IsStartElement() && xmlReader.Depth == 2)
                {
                    if (result != null)
                    {
                        break;
                    }

                    // ReadElementString moves the reader past the id element; a non-numeric id
                    // throws FormatException from int.Parse.
                    var id = int.Parse(xmlReader.ReadElementString());
                    if (id == levelId)
                    {
                        result = new GameLevelXmlData();
                        result.LevelId = id;
                    }
                }

                // Everything belonging to levels before the match is skipped here.
                if (result == null)
                {
                    continue;
                }

                if (xmlReader.Name == "levelcolor")
                {
                    var tempLevelColorData = new GameLevelColorXmlData();
                    // An empty levelcolor element leaves levelColorData unset.
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    tempLevelColorData.ReadLevelColorXml(xmlReader);
                    result.levelColorData = tempLevelColorData;
                }

                if (xmlReader.Name == "mainShape" && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    var tempMainShapeXmlData = new MainShapePointXmlData();
                    // Reads forward to the first shape start tag and hands the reader to
                    // ReadToMainShapePointXmlData, then consumes one end element and keeps only
                    // that first shape. Without any shape element, this inner loop reads to the
                    // end of the document.
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "shape" && xmlReader.IsStartElement())
                        {
                            tempMainShapeXmlData.ReadToMainShapePointXmlData(xmlReader);
                            xmlReader.ReadEndElement();
                            result.MainShape = tempMainShapeXmlData;
                            break;
                        }
                    }
                }
                else if (xmlReader.Name == "darts" && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    var dartsXmlDatas = new List<DartXmlData>();
                    // Collects each dart entry until a node named darts is reached, which is the
                    // closing tag because the opening one was already passed, then stores the
                    // list.
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "dart" && xmlReader.IsStartElement())
                        {
                            var tempDartXmlData = new DartXmlData();
                            tempDartXmlData.ReadToDartXmlData(xmlReader);
                            dartsXmlDatas.Add(tempDartXmlData);
                        }

                        if (xmlReader.Name == "darts")
                        {
                            result.Darts = dartsXmlDatas;
                            break;
                        }
                    }
                }
                else if (xmlReader.Name == "obstacles" && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    var obstacleXmlDatas = new List<ObstacleXmlData>();
                    // Same pattern as darts, for obstacle entries closed by the obstacles end tag.
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "obstacle" && xmlReader.IsStartElement())
                        {
                            var tempObstacleXmlData = new ObstacleXmlData();
                            tempObstacleXmlData.ReadToObstacleXmlData(xmlReader);
                            obstacleXmlDatas.Add(tempObstacleXmlData);
                        }

                        if (xmlReader.Name == "obstacles")
                        {
                            result.Obstacles = obstacleXmlDatas;
                            break;
                        }
                    }
                }
                else if (xmlReader.Name == "electrics" && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    var electricObstacleXmlDatas = new List<ElectricObstacleXmlData>();
                    // Same pattern, for electric entries closed by the electrics end tag.
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "electric" && xmlReader.IsStartElement())
                        {
                            var tempObstacleXmlData = new ElectricObstacleXmlData();
                            tempObstacleXmlData.ReadToElectricObsXml(xmlReader);
                            electricObstacleXmlDatas.Add(tempObstacleXmlData);
                        }

                        if (xmlReader.Name == "electrics")
                        {
                            result.Electrics = electricObstacleXmlDatas;
                            break;
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Uses the same section rules as the single-level reader, but each depth-2 id appends a new
    /// record and the sections after it fill that last record. Duplicate ids become separate
    /// entries. A section element before any id makes result[result.Count - 1] throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public List<GameLevelXmlData> ReadAllGameLevelXmlData(XmlReader xmlReader)
    {
        var result = new List<GameLevelXmlData>();

        while (xmlReader.Read())
        {
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
                if (xmlReader.Name == "id" && xmlReader.IsStartElement() && xmlReader.Depth == 2)
                {
                    result.Add(new GameLevelXmlData());
                    result[result.Count - 1].LevelId = int.Parse(xmlReader.ReadElementString());
                }

                if (xmlReader.Name == "levelcolor" && xmlReader.IsStartElement())
                {
                    var tempLevelColorData = new GameLevelColorXmlData();
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    tempLevelColorData.ReadLevelColorXml(xmlReader);
                    result[result.Count - 1].levelColorData = tempLevelColorData;
                }

                if (xmlReader.Name == "mainShape" && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    var tempMainShapeXmlData = new MainShapePointXmlData();
                    // As in the single-level reader, only the first shape inside mainShape is
                    // kept.
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "shape" && xmlReader.IsStartElement())
                        {
                            tempMainShapeXmlData.ReadToMainShapePointXmlData(xmlReader);
                            xmlReader.ReadEndElement();
                            result[result.Count - 1].MainShape = tempMainShapeXmlData;
                            break;
                        }
                    }
                }
                else if (xmlReader.Name == "darts" && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    var dartsXmlDatas = new List<DartXmlData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "dart" && xmlReader.IsStartElement())
                        {
                            var tempDartXmlData = new DartXmlData();
                            tempDartXmlData.ReadToDartXmlData(xmlReader);
                            dartsXmlDatas.Add(tempDartXmlData);
                        }

                        // The list is assigned only when the closing darts node is reached.
                        if (xmlReader.Name == "darts")
                        {
                            result[result.Count - 1].Darts = dartsXmlDatas;
                            break;
                        }
                    }
                }
                else if (xmlReader.Name == "obstacles" && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    var obstacleXmlDatas = new List<ObstacleXmlData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "obstacle" && xmlReader.IsStartElement())
                        {
                            var tempObstacleXmlData = new ObstacleXmlData();
                            tempObstacleXmlData.ReadToObstacleXmlData(xmlReader);
                            obstacleXmlDatas.Add(tempObstacleXmlData);
                        }

                        if (xmlReader.Name == "obstacles")
                        {
                            result[result.Count - 1].Obstacles = obstacleXmlDatas;
                            break;
                        }
                    }
                }
                else if (xmlReader.Name == "electrics" && xmlReader.IsStartElement())
                {
                    if (xmlReader.IsEmptyElement)
                    {
                        continue;
                    }

                    var electricObstacleXmlDatas = new List<ElectricObstacleXmlData>();
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "electric" && xmlReader.IsStartElement())
                        {
                            var tempObstacleXmlData = new ElectricObstacleXmlData();
                            tempObstacleXmlData.ReadToElectricObsXml(xmlReader);
                            electricObstacleXmlDatas.Add(tempObstacleXmlData);
                        }

                        if (xmlReader.Name == "electrics")
                        {
                            result[result.Count - 1].Electrics = electricObstacleXmlDatas;
                            break;
                        }
                    }
                }
            }
        }

        return result;
    }
}
