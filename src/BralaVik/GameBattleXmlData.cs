/*
 * Converts a battle level's layout to and from XML through XmlWriter and XmlReader: darts, a
 * central shape, obstacles, two-headed electric obstacles and background colors. Each nested data
 * class writes its own element. It reads its children by looping reader.Read() until it reaches a
 * node with the name of its enclosing element, so the caller positions the reader on that
 * element's opening tag and hands it over. Numbers are written and parsed with the invariant
 * culture, and coordinate lists are packed into text separated by commas or semicolons.
 * GameLevelXmlData writes a whole level by delegating to each part in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Text;

using UnityEngine;

namespace BralaVik
{
    /// <summary>
    /// Has no members of its own and only groups the nested data classes.
    /// </summary>
    public class GameBattleXmlData
    {
        /// <summary>
        /// 飞镖数据
        /// </summary>
        public class DartXmlData
        {
            /// <summary>
            /// Leaves every property at its default (Id 0, zero vector, null Param), so
            /// ReadToDartXmlData sets only the values the XML contains and everything else stays at
            /// these defaults.
            /// </summary>
            public DartXmlData()
            {
            }

            public DartXmlData(int id, float angle, float rotateSpeed, Vector2 pos, string param)
            {
                Id = id;
                Angle = angle;
                RotateSpeed = rotateSpeed;
                Position = pos;
                Param = param;
            }

            /// <summary>
            /// 飞镖类型
            /// </summary>
            public int Id { get; set; }
            /// <summary>
            /// 角度
            /// </summary>
            public float Angle { get; set; }
            /// <summary>
            /// 旋转速度
            /// </summary>
            public float RotateSpeed { get; set; }
            /// <summary>
            /// 位置
            /// </summary>
            public Vector2 Position { get; set; }

            /// <summary>
            /// Free text kept as is; it is written only when non-empty, so null and "" both read
            /// back as null on a fresh instance.
            /// </summary>
            public string Param { get; set; }

            /// <summary>
            /// Writes one &lt;dart&gt; element. Id is written only when above zero and RotateSpeed
            /// only when above zero, so a zero or negative speed is left out and reads back as 0 on
            /// a fresh instance. Angle and pos are always written.
            /// </summary>
            public void WriteToXml(XmlWriter writer)
            {
                //开始writer飞镖 Start写入dart
                writer.WriteStartElement("dart");

                //写入飞镖类型
                if (Id > 0)
                    writer.WriteElementString("id", Id.ToString());
                //写入飞镖的角度
                writer.WriteElementString("angle", Angle.ToString(CultureInfo.InvariantCulture));
                //写入旋转速度
                if (RotateSpeed > 0.0f)
                    writer.WriteElementString("rotateSpeed", RotateSpeed.ToString(CultureInfo.InvariantCulture));

                // The invariant culture keeps the decimal separator a period, so the comma
                // separates only x from y. For example, (1.5, -2) becomes "1.5,-2", which the
                // reader splits back into exactly two parts.
                string pos = string.Format(CultureInfo.InvariantCulture, "{0},{1}", Position.x, Position.y);
                writer.WriteElementString("pos", pos); //写入位置

                if(!string.IsNullOrEmpty(Param))
                    writer.WriteElementString("param", Param);


                //结束writer飞镖
                writer.WriteEndElement();
            }

            /// <summary>
            /// 拿到一个飞镖数据
            /// </summary>
            public void ReadToDartXmlData(XmlReader reader)
            {
                // Steps through nodes until one is named "dart", which is the closing tag when the
                // caller left the reader on the opening tag. ReadString leaves the reader on each
                // child's end tag, and unknown names fall through. Children may come in any order,
                // and missing ones keep their current values.
                while (reader.Read())
                {
                    if (reader.Name == "id")
                    {
                        Id = int.Parse(reader.ReadString());
                    }
                    else if (reader.Name == "angle")
                    {
                        Angle = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    }
                    else if (reader.Name == "rotateSpeed")
                    {
                        RotateSpeed = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    }
                    else if (reader.Name == "pos")
                    {
                        string str = reader.ReadString();
                        // Only the first two parts are used. Fewer than two parts throws on the
                        // index, and non-numeric text throws from float.Parse.
                        string[] array = str.Split(new string[] { "," }, StringSplitOptions.None);
                        Position = new Vector2(float.Parse(array[0], CultureInfo.InvariantCulture), float.Parse(array[1], CultureInfo.InvariantCulture));
                    }
                    else if(reader.Name == "param")
                    {
                        Param = reader.ReadString();
                    }

                    // This check sits outside the else-if chain, so it runs on every node, and
                    // reaching the "dart" end tag stops the loop.
                    if (reader.Name == "dart")
                        break;
                }
            }
        }
        /// <summary>
        /// 中心点形状数据
        /// </summary>
        public class MainShapePointXmlData
        {
            /// <summary>
            /// ShapePoints stays null here, so WriteToXml writes nothing for this instance until
            /// points are assigned.
            /// </summary>
            public MainShapePointXmlData()
            {
            }

            public MainShapePointXmlData(List<iSlash.ShapePoint> points, float delayTime, float intervalTime)
            {
                ShapePoints = points;
                HurtDelayTime = delayTime;
                HurtIntervalTime = intervalTime;
            }

            /// <summary>
            /// 数组点
            /// </summary>
            public List<iSlash.ShapePoint> ShapePoints { get; set; }

            /// <summary>
            /// 首次延迟时间
            /// </summary>
            public float HurtDelayTime { get; set; }

            /// <summary>
            /// 伤害间隔
            /// </summary>
            public float HurtIntervalTime { get; set; }

            /// <summary>
            /// Writes a &lt;shape&gt; element only when there is at least one point. Otherwise it
            /// writes nothing, so an enclosing element opened by the caller stays empty. All points
            /// are flattened into one "points" text of x,y,type triples.
            /// </summary>
            public void WriteToXml(XmlWriter writer)
            {
                if (ShapePoints != null && ShapePoints.Count > 0)
                {
                    writer.WriteStartElement("shape");
                    StringBuilder sb = new StringBuilder();
                    int i = 0;
                    foreach (var point in ShapePoints)
                    {
                        // The point type is written as its integer enum value. For example, points
                        // (0,1) and (2.5,3) with type values 0 and 1 give "0,1,0,2.5,3,1".
                        int v = (int)point.type;
                        sb.Append(point.x.ToString(CultureInfo.InvariantCulture)).Append(",").Append(point.y.ToString(CultureInfo.InvariantCulture)).Append(",").Append(v);
                        // A comma goes between triples but not after the last one, so splitting on
                        // commas yields exactly three parts per point.
                        if (i < ShapePoints.Count - 1)
                        {
                            sb.Append(",");
                        }

                        ++i;
                    }

                    writer.WriteElementString("points", sb.ToString());
                    // The hurt timings are optional: each is written only when positive and
                    // otherwise reads back as 0 on a fresh instance.
                    if (HurtDelayTime > 0.0f)
                    {
                        writer.WriteElementString("hurtDelay", HurtDelayTime.ToString(CultureInfo.InvariantCulture));
                    }

                    if (HurtIntervalTime > 0.0f)
                    {
                        writer.WriteElementString("hurtInterval", HurtIntervalTime.ToString(CultureInfo.InvariantCulture));
                    }

                    writer.WriteEndElement();
                }
            }

            /// <summary>
            /// Reads until a node named "shape", so it is called with the reader on the
            /// &lt;shape&gt; opening tag. hurtDelay and hurtInterval keep their current values when
            /// absent.
            /// </summary>
            public void ReadToMainShapePointXmlData(XmlReader reader)
            {
                while (reader.Read())
                {
                    if (reader.Name == "points")
                    {
                        string str = reader.ReadString();
                        string[] array = str.Split(new string[] { "," }, StringSplitOptions.None);
                        // Every point takes three parts, so six parts produce two points.
                        iSlash.ShapePoint[] pointArray = new iSlash.ShapePoint[array.Length / 3];
                        int i = 0;

                        for (int a = 0; a < array.Length; a += 3)
                        {
                            iSlash.ShapePointType type = (iSlash.ShapePointType)int.Parse(array[a + 2]);
                            // x and y come from the first two parts of the triple and the type
                            // from the third, cast to ShapePointType. The running index i and a
                            // zero are passed as the last two constructor arguments.
                            pointArray[i] = new iSlash.ShapePoint(float.Parse(array[a + 0], CultureInfo.InvariantCulture), float.Parse(array[a + 1], CultureInfo.InvariantCulture), type, i, 0);
                            i++;
                        }
                        // Replaces any earlier list rather than appending to it.
                        ShapePoints = pointArray.ToList();
                    }
                    else if (reader.Name == "hurtDelay")
                    {
                        HurtDelayTime = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    }
                    else if (reader.Name == "hurtInterval")
                    {
                        HurtIntervalTime = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    }

                    if (reader.Name == "shape")
                        break;
                }
            }
        }

        /// <summary>
        /// 障碍数据
        /// </summary>
        public class ObstacleXmlData
        {
            /// <summary>
            /// Leaves ShapePoints null and the numbers at zero, so the reader fills only what is
            /// present.
            /// </summary>
            public ObstacleXmlData()
            {
            }

            /// <summary>
            /// Keeps the given list itself, so later changes by the caller to that list show up
            /// here.
            /// </summary>
            public ObstacleXmlData(
                int id//ID
                , Vector2 pos//位置
                , float angle//角度
                , RotateType type//旋转方式
                , float hurtDelay//首次延迟时间
                , float hurtInterval//伤害间隔
                , List<iSlash.ShapePoint> points//形状
                , int unBind //是否绑定形状 默认绑定
            )
            {
                Id = id;
                Position = pos;
                Angle = angle;
                this.type = type;
                HurtDelayTime = hurtDelay;
                HurtIntervalTime = hurtInterval;
                ShapePoints = points;
                UnBind = unBind;
            }

            /// <summary>
            /// ID
            /// </summary>
            public int Id { get; set; }

            /// <summary>
            /// 位置
            /// </summary>
            public Vector2 Position { get; set; }

            /// <summary>
            /// 角度
            /// </summary>
            public float Angle { get; set; }

            /// <summary>
            /// 旋转码方式
            /// </summary>
            public RotateType type { get; set; }

            /// <summary>
            /// 首次延迟时间
            /// </summary>
            public float HurtDelayTime { get; set; }

            /// <summary>
            /// 伤害间隔
            /// </summary>
            public float HurtIntervalTime { get; set; }

            /// <summary>
            /// 形状
            /// </summary>
            public List<iSlash.ShapePoint> ShapePoints { get; set; }

            /// <summary>
            /// 点与中心点是否绑定
            /// </summary>
            public int UnBind { get; set; }

            /// <summary>
            /// Writes one &lt;obstacle&gt; element. Id is written only when above zero. pos, angle,
            /// type and unBind are always written, points only when the list is non-empty, and the
            /// hurt timings only when positive. The rotation type is written as its integer value.
            /// </summary>
            public void WriteToXml(XmlWriter writer)
            {
                writer.WriteStartElement("obstacle");
                if (Id > 0)
                    writer.WriteElementString("id", Id.ToString());
                string pos = string.Format(CultureInfo.InvariantCulture, "{0},{1}", Position.x, Position.y);
                writer.WriteElementString("pos", pos);
                writer.WriteElementString("angle", Angle.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("type", ((int)type).ToString());
                writer.WriteElementString("unBind", UnBind.ToString());

                // Only x,y pairs are written, with no point type, so reading back gives every
                // point ShapePointType.Normal. For example, (0,0) and (1,2) become "0,0,1,2".
                if (ShapePoints != null && ShapePoints.Count > 0)
                {
                    int i = 0;
                    StringBuilder sb = new StringBuilder();

                    foreach (var point in ShapePoints)
                    {
                        sb.Append(point.x.ToString(CultureInfo.InvariantCulture)).Append(",").Append(point.y.ToString(CultureInfo.InvariantCulture));
                        if (i < ShapePoints.Count - 1)
                        {
                            sb.Append(",");
                        }
                        ++i;
                    }

                    writer.WriteElementString("points", sb.ToString());
                }

                if (HurtDelayTime > 0.0f)
                {
                    writer.WriteElementString("hurtDelay", HurtDelayTime.ToString(CultureInfo.InvariantCulture));
                }

                if (HurtIntervalTime > 0.0f)
                {
                    writer.WriteElementString("hurtInterval", HurtIntervalTime.ToString(CultureInfo.InvariantCulture));
                }

                writer.WriteEndElement();
            }

            //将xml数据转成ObstacleXmlData
            public void ReadToObstacleXmlData(XmlReader reader)
            {
                // Reads children until a node named "obstacle", taking each child's text with
                // ReadString. A missing child keeps its current value, and names it does not know
                // are ignored.
                while (reader.Read())
                {
                    string str = reader.Name;
                    if (str == "id")
                    {
                        Id = int.Parse(reader.ReadString());
                    }
                    else if (str == "pos")
                    {
                        string pos = reader.ReadString();
                        string[] array = pos.Split(new string[] { "," }, StringSplitOptions.None);
                        Position = new Vector2(float.Parse(array[0], CultureInfo.InvariantCulture), float.Parse(array[1], CultureInfo.InvariantCulture));
                    }
                    else if (str == "angle")
                    {
                        Angle = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    }
                    else if (str == "type")
                    {
                        // Enum.Parse accepts the integer text that WriteToXml produces as well as
                        // a member name.
                        type = (RotateType)Enum.Parse(typeof(RotateType), reader.ReadString());
                    }
                    else if (str == "unBind")
                    {
                        UnBind = int.Parse(reader.ReadString());
                    }
                    else if (str == "points")
                    {
                        string points = reader.ReadString();
                        string[] pointArray = points.Split(new string[] { "," }, StringSplitOptions.None);
                        ShapePoints = new List<iSlash.ShapePoint>();
                        int i = 0;
                        // Parts are consumed two at a time, and each point gets its running index
                        // i. For example, "0,0,1,2" gives two points with indexes 0 and 1.
                        for (int a = 0; a < pointArray.Length; a += 2)
                        {
                            ShapePoints.Add(new iSlash.ShapePoint(float.Parse(pointArray[a + 0], CultureInfo.InvariantCulture), float.Parse(pointArray[a + 1], CultureInfo.InvariantCulture), iSlash.ShapePointType.Normal, i, 0));
                            i++;
                        }
                    }
                    else if (str == "hurtDelay")
                    {
                        HurtDelayTime = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    }
                    else if (str == "hurtInterval")
                    {
                        HurtIntervalTime = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    }
                    else if(str == "obstacle")
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 闪电头数据
        /// </summary>
        [Serializable]
        public class ElectricHead
        {
            public string AssetName;                                       //头图形头资源文件
            public int PathIndex;//移动路径
            public float Radius;//球半径
            public float Speed;//物体运动速度  这个速度跟AngleVeclocity中的速度含义一致 不会进行再次转换
            public int IgnoreObstruct;//物体与障碍碰撞
            public MoveFromToStatus Status;                                //状态
            public ElectricHead()
            {
            }

            /// <summary>
            /// Reads one head until a node named "node". It must be called while the reader is on a
            /// &lt;node&gt; opening tag, because leaving the loop depends on reaching that
            /// element's end tag.
            /// </summary>
            public void ReadToElectricHeadXml(XmlReader reader)
            {
                while (reader.Read())
                {
                    string str = reader.Name;
                    if (str == "asset")
                    {
                        AssetName = reader.ReadString();
                    }
                    else if (str == "status")
                    {
                        // Status is written as an integer, and Enum.Parse turns that numeric text
                        // back into the enum value.
                        Status = (MoveFromToStatus)Enum.Parse(typeof(MoveFromToStatus), reader.ReadString());
                    }
                    else if (str == "radius")
                    {
                        Radius = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    }
                    else if (str == "speed")
                    {
                        Speed = float.Parse(reader.ReadString(), CultureInfo.InvariantCulture);
                    }
                    else if (str == "index")
                    {
                        PathIndex = int.Parse(reader.ReadString());
                    }
                    else if (str == "ignoreObs")
                    {
                        IgnoreObstruct = int.Parse(reader.ReadString());
                    }
                    else if (str == "node")
                    {
                        break;
                    }
                }
            }

            /// <summary>
            /// Writes the head's values as bare child elements and then calls WriteEndElement,
            /// which closes an element opened by the caller. WriteToElectricXml opens &lt;node&gt;
            /// right before each call to keep the pair balanced. AssetName must be non-null here.
            /// </summary>
            public void WriteToXml(XmlWriter writer)
            {
                writer.WriteElementString("asset", AssetName.ToString());
                writer.WriteElementString("status", ((int)Status).ToString());
                writer.WriteElementString("radius", Radius.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("speed", Speed.ToString(CultureInfo.InvariantCulture));
                writer.WriteElementString("index", PathIndex.ToString());
                writer.WriteElementString("ignoreObs", IgnoreObstruct.ToString());
                writer.WriteEndElement();
            }
        }


        /// <summary>
        /// 闪电障碍数据
        /// </summary>
        [Serializable]
        public class ElectricObstacleXmlData
        {
            /// <summary>
            /// One list of points for each head, stored under separate "paths" elements.
            /// </summary>
            public Vector2[] PathsHead1;                                   //路径head1             
            public Vector2[] PathsHead2;                                   //路径head2

            public ElectricHead Head1;
            public ElectricHead Head2;

            public ElectricObstacleXmlData()
            {
            }

            /// <summary>
            /// Keeps the given arrays and heads themselves rather than copies.
            /// </summary>
            public ElectricObstacleXmlData(Vector2[] paths1, Vector2[] path2, ElectricHead head1, ElectricHead head2)
            {
                PathsHead1 = paths1;
                PathsHead2 = path2;
                Head1 = head1;
                Head2 = head2;
            }

            /// <summary>
            /// Assigns by order of appearance. The first "node" goes to Head1 and any later one to
            /// Head2; the first "paths" goes to PathsHead1 and later ones to PathsHead2. Slots are
            /// chosen by null checks, so this is meant for a fresh instance. Reading stops at a
            /// node named "electric".
            /// </summary>
            public void ReadToElectricObsXml(XmlReader reader)
            {
                while (reader.Read())
                {
                    string str = reader.Name;
                    if (str == "node")
                    {
                        if (Head1 == null)
                        {
                            Head1 = new ElectricHead();
                            Head1.ReadToElectricHeadXml(reader);
                        }
                        else
                        {
                            Head2 = new ElectricHead();
                            Head2.ReadToElectricHeadXml(reader);
                        }
                    }
                    else if (str == "paths")
                    {
                        string pos = reader.ReadString();
                        // Points are separated by ';' and coordinates by ','. For example,
                        // "1,2;3.5,4" gives two points, (1,2) and (3.5,4).
                        string[] pathsStr = pos.Split(new char[] { ';' });
                        Vector2[] path = new Vector2[pathsStr.Length];
                        for (int i = 0; i < pathsStr.Length; i++)
                        {
                            string[] array = pathsStr[i].Split(new char[] { ',' });
                            path[i] = new Vector2(float.Parse(array[0], CultureInfo.InvariantCulture), float.Parse(array[1], CultureInfo.InvariantCulture));
                        }
                        if (PathsHead1 == null)
                        {
                            PathsHead1 = (Vector2[])path.Clone();
                        }
                        else
                        {
                            PathsHead2 = (Vector2[])path.Clone();
                        }
                    }

                    if (str == "electric")
                    {
                        break;
                    }
                }
            }

            /// <summary>
            /// Joins points as "x,y" pairs separated by ';' with no trailing separator, so
            /// [(1,2),(3.5,4)] gives "1,2;3.5,4". An empty array gives an empty string.
            /// </summary>
            public string ArrayToString(Vector2[] path)
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < path.Length; i++)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0},{1}", path[i].x, path[i].y);
                    if (i < path.Length - 1)
                    {
                        sb.Append(";");
                    }
                }

                return sb.ToString();
            }

            /// <summary>
            /// Writes &lt;electric&gt; with up to two "paths" and then two "node" children, and
            /// both heads must be non-null. Empty paths are skipped and the reader fills slots by
            /// order, so when only PathsHead2 has points it is read back into PathsHead1.
            /// </summary>
            public void WriteToElectricXml(XmlWriter writer)
            {
                writer.WriteStartElement("electric");
                if (PathsHead1 != null && PathsHead1.Length > 0)
                {
                    writer.WriteElementString("paths", ArrayToString(PathsHead1));
                }

                if (PathsHead2 != null && PathsHead2.Length > 0)
                {
                    writer.WriteElementString("paths", ArrayToString(PathsHead2));
                }

                // No matching WriteEndElement here, because Head1.WriteToXml closes this <node>
                // itself; the same holds for Head2 below.
                writer.WriteStartElement("node");
                Head1.WriteToXml(writer);

                writer.WriteStartElement("node");
                Head2.WriteToXml(writer);


                // Closes <electric>, since each head has already closed its own <node>.
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Holds the three colors of a level, written together under one &lt;levelcolor&gt;
        /// element. Each starts as Color.clear, with all four components zero.
        /// </summary>
        public class GameLevelColorXmlData
        {
            public Color BackgroundTopColor = Color.clear;               //背景顶部颜色
            public Color BackgroundBottomColor = Color.clear;            //背景底部颜色
            public Color BackgroundMainShapeColor = Color.clear;         //主形状颜色
            public GameLevelColorXmlData()
            {
            }

            public GameLevelColorXmlData(Color bTop, Color bBottom, Color bMainShape)
            {
                BackgroundTopColor = bTop;
                BackgroundBottomColor = bBottom;
                BackgroundMainShapeColor = bMainShape;
            }


            /// <summary>
            /// Writes r,g,b,a as invariant floats. For example, a color of (1,0.5,0,1) becomes
            /// "1,0.5,0,1".
            /// </summary>
            public string ColorToString(Color c)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", c.r, c.g, c.b, c.a);
            }

            /// <summary>
            /// Needs at least four comma-separated parts. Extra parts are ignored, and fewer parts
            /// throw on the index.
            /// </summary>
            public Color StringToColor(string color)
            {
                string[] array = color.Split(new char[] { ',' });
                float r = float.Parse(array[0], CultureInfo.InvariantCulture);
                float g = float.Parse(array[1], CultureInfo.InvariantCulture);
                float b = float.Parse(array[2], CultureInfo.InvariantCulture);
                float a = float.Parse(array[3], CultureInfo.InvariantCulture);
                return new Color(r, g, b, a);
            }

            /// <summary>
            /// Reads until a node named "levelcolor". A missing color keeps its current value,
            /// which is Color.clear on a fresh instance.
            /// </summary>
            public void ReadLevelColorXml(XmlReader reader)
            {
                while (reader.Read())
                {
                    if (reader.Name == "btop")
                    {
                        BackgroundTopColor = StringToColor(reader.ReadString());
                    }
                    else if (reader.Name == "bbottom")
                    {
                        BackgroundBottomColor = StringToColor(reader.ReadString());
                    }
                    else if (reader.Name == "bmain")
                    {
                        BackgroundMainShapeColor = StringToColor(reader.ReadString());
                    }

                    if (reader.Name == "levelcolor")
                    {
                        break;
                    }
                }
            }

            /// <summary>
            /// Always writes all three colors, including ones still at Color.clear.
            /// </summary>
            public void WriteToLevelColorXml(XmlWriter writer)
            {
                writer.WriteStartElement("levelcolor");

                writer.WriteElementString("btop", ColorToString(BackgroundTopColor));
                writer.WriteElementString("bbottom", ColorToString(BackgroundBottomColor));
                writer.WriteElementString("bmain", ColorToString(BackgroundMainShapeColor));

                writer.WriteEndElement();
            }

        }

        /// <summary>
        /// 关卡数据
        /// </summary>
        public class GameLevelXmlData
        {
            /// <summary>
            /// Creates empty parts so a new level can be filled and written without null checks.
            /// LevelId starts at 0.
            /// </summary>
            public GameLevelXmlData()
            {
                LevelId = 0;
                MainShape = new MainShapePointXmlData();
                Darts = new List<DartXmlData>();
                Obstacles = new List<ObstacleXmlData>();
                Electrics = new List<ElectricObstacleXmlData>();
                levelColorData = new GameLevelColorXmlData();
            }

            /// <summary>
            /// Keeps the given objects and lists themselves, and any of them may be null, which
            /// WriteToXml handles by leaving that part out.
            /// </summary>
            public GameLevelXmlData(int levelId, MainShapePointXmlData mainShape, List<DartXmlData> darts,
              List<ObstacleXmlData> obstacles, List<ElectricObstacleXmlData> electrics, GameLevelColorXmlData levelColor)
            {
                LevelId = levelId;
                MainShape = mainShape;
                Darts = darts;
                Obstacles = obstacles;
                Electrics = electrics;
                levelColorData = levelColor;
            }

            public int LevelId { get; set; }

            /// <summary>
            /// 主形状
            /// </summary>
            public MainShapePointXmlData MainShape { get; set; }

            /// <summary>
            /// 飞镖数据
            /// </summary>
            public List<DartXmlData> Darts { get; set; }

            /// <summary>
            /// 障碍物
            /// </summary>
            public List<ObstacleXmlData> Obstacles { get; set; }

            /// <summary>
            /// 电障碍物
            /// </summary>
            public List<ElectricObstacleXmlData> Electrics { get; set; }

            public GameLevelColorXmlData levelColorData { get; set; }

            /// <summary>
            /// Writes &lt;level&gt; in a fixed order: id, levelcolor, mainShape, darts, obstacles,
            /// electrics. The id is always written, even when 0. A null color, a null shape, or a
            /// null or empty list leaves that section out.
            /// </summary>
            public void WriteToXml(XmlWriter writer)
            {
                writer.WriteStartElement("level");
                writer.WriteElementString("id", LevelId.ToString());

                if (levelColorData != null)
                {
                    levelColorData.WriteToLevelColorXml(writer);
                }

                if (MainShape != null)
                {
                    // MainShape.WriteToXml writes only the inner <shape>, so this method opens and
                    // closes <mainShape> itself. A shape with no points therefore still produces
                    // an empty <mainShape>.
                    writer.WriteStartElement("mainShape");
                    MainShape.WriteToXml(writer);
                    writer.WriteEndElement();
                }

                if (Darts != null && Darts.Count > 0)
                {
                    writer.WriteStartElement("darts");
                    foreach (var d in Darts)
                    {
                        d.WriteToXml(writer);
                    }

                    writer.WriteEndElement();
                }

                if (Obstacles != null && Obstacles.Count > 0)
                {
                    writer.WriteStartElement("obstacles");
                    foreach (var d in Obstacles)
                    {
                        d.WriteToXml(writer);
                    }

                    writer.WriteEndElement();
                }

                if (Electrics != null && Electrics.Count > 0)
                {
                    // Each entry writes its own complete <electric> element inside <electrics>,
                    // which is closed after the loop.
                    writer.WriteStartElement("electrics");
                    for(int i = 0; i < Electrics.Count; i++)
                    {
                        var v = Electrics[i];
                        v.WriteToElectricXml(writer);
                    }
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
        }
    }
}
