using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using iSlash;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's geometry on the Unity maths stand-ins: a slash cut through a level's main shape and
/// a dart bouncing off its border, each against values worked out by hand.
/// </summary>
[Collection("game")]
public class GeometryTests
{
    /// <summary>
    /// Level 2's main shape as the game reads it from its level XML: the square -3..3 x -3..3.
    /// </summary>
    private static ShapePoint[] LevelTwoShape()
    {
        string xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets/Game/Sources/Battle/Xml/Levels.xml"));
        return new GameBattleXmlController().ReadAllGameLevelXmlData(new XmlTextReader(new StringReader(xml)) { XmlResolver = null })
            .First(level => level.LevelId == 2).MainShape.ShapePoints.ToArray();
    }

    [Fact]
    public void ASlashAcrossACornerCutsTheAreasWorkedOutByHand()
    {
        // The slash (-4,1) -> (1,-4) runs along x + y = -3: it enters the square's left edge at
        // (-3,0) and leaves its bottom edge at (0,-3). The corner piece is the right triangle
        // (-3,0) (-3,-3) (0,-3) with legs 3 and 3: 3 * 3 / 2 = 4.5; the rest is 36 - 4.5 = 31.5.
        ShapePoint[] shape = LevelTwoShape();
        List<IntersectionPoint> crossings = new List<IntersectionPoint>();
        ShapeUtils.GetIntersections(shape, new Vector2(-4, 1), new Vector2(1, -4), ref crossings);

        Assert.Equal(2, crossings.Count);
        AssertNear(new Vector2(-3, 0), new Vector2(crossings[0].x, crossings[0].y));
        AssertNear(new Vector2(0, -3), new Vector2(crossings[1].x, crossings[1].y));
        Assert.True(ShapeUtils.CanPolySlice(crossings[0], crossings[1], shape, out ShapePoint[] first, out ShapePoint[] second, out _));
        float[] areas = { SlashMath.PolyArea(first), SlashMath.PolyArea(second) };
        Array.Sort(areas);
        Assert.Equal(4.5f, areas[0], 3);
        Assert.Equal(31.5f, areas[1], 3);
        Assert.True(ShapeUtils.IsValidPolygon(first) && ShapeUtils.IsValidPolygon(second));
    }

    [Fact]
    public void ADartBouncesOffTheBorderAsTheReflectionRuleSays()
    {
        UnityEngine.Engine.Reset();
        Contexts contexts = new Contexts();
        GameEntity main = contexts.game.CreateEntity();
        main.isMainInfo = true;
        ShapePoint[] shape = LevelTwoShape();
        main.AddShapeInfo(shape, shape, 36, 36);
        GameEntity right = Dart(contexts, new Vector2(2.6f, 1), new Vector2(10, -5));
        GameEntity top = Dart(contexts, new Vector2(-1, 2.6f), new Vector2(4, 10));
        DartMoveSystem move = new DartMoveSystem(contexts, new UnityTimeService());
        move.Initialize();

        // One step is Time.fixedDeltaTime = 0.02 s. The right dart (radius 0.3) would reach
        // (2.8, 0.9), 0.1 deep into the edge x = 3: it is pushed back to x = 3 - 0.3 = 2.7 and
        // the velocity's part along the edge's normal turns: (10,-5) -> (-10,-5). The top dart
        // would reach (-0.92, 2.8): back to y = 2.7, and (4,10) -> (4,-10).
        move.Execute();
        AssertNear(new Vector2(2.7f, 0.9f), right.position.Position);
        AssertNear(new Vector2(-10, -5), right.velocity.Value);
        AssertNear(new Vector2(-0.92f, 2.7f), top.position.Position);
        AssertNear(new Vector2(4, -10), top.velocity.Value);

        // Away from the border the darts fly on: (2.7,0.9) + 0.02 * (-10,-5) = (2.5, 0.8).
        move.Execute();
        AssertNear(new Vector2(2.5f, 0.8f), right.position.Position);
        AssertNear(new Vector2(-10, -5), right.velocity.Value);
    }

    [Fact]
    public void AnObstaclesMeshBevelsEachConvexCornerOnBothEdgesAndFindsItsOrigin()
    {
        // The rectangle x 1..3, y -1..3 on the mesh's own settings: each right angle is bevelled
        // 0.04 / sin 45° / 2 = 0.0283 along both its edges. Its top face lies 0.15 deep, so the
        // origin is at -0.5, 0.25 and 1 of the mesh's width, height and depth from their least.
        MeshCreator creator = new GameObject("Shape").AddComponent<MeshCreator>();
        Vector3[] corners = { new Vector3(1, 3, 0), new Vector3(3, 3, 0), new Vector3(3, -1, 0), new Vector3(1, -1, 0) };
        creator.Create((Vector3[])corners.Clone());
        float bevel = 0.04f / Mathf.Sin(Mathf.PI / 4) / 2;
        Assert.Equal(8, creator.subVertices.Count);
        foreach (Vector3 corner in corners)
        {
            Assert.Contains(creator.subVertices, v => (v.pos - corner - new Vector3(Mathf.Sign(2 - corner.x) * bevel, 0, 0)).magnitude < 1e-4f);
            Assert.Contains(creator.subVertices, v => (v.pos - corner - new Vector3(0, Mathf.Sign(1 - corner.y) * bevel, 0)).magnitude < 1e-4f);
        }

        AssyCompView assy = new AssyCompView();
        assy.Init(creator.GetComponent<MeshFilter>());
        AssertNear(new Vector2(-0.5f, 0.25f), assy.Pivot);
        Assert.Equal(1f, assy.Pivot.z, 4);

        // An iron edge's settings give a flat mesh: the origin lies in the middle of no depth.
        creator.settings = new MeshCreatorSettings(0, 0, 0, 0, 0, 0);
        creator.Create((Vector3[])corners.Clone());
        assy.Init(creator.GetComponent<MeshFilter>());
        Assert.Equal(0.5f, assy.Pivot.z, 4);
    }

    [Fact]
    public void MeshSettingsWithOnlyABaseHeightKeepItThroughTheirXml()
    {
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(new MeshCreatorSettings { baseHeight = 0.2f }.GetXMLString());
        Assert.Equal(0.2f, new MeshCreatorSettings(xml.DocumentElement.ChildNodes).baseHeight);
    }

    private static GameEntity Dart(Contexts contexts, Vector2 position, Vector2 velocity)
    {
        GameEntity dart = contexts.game.CreateEntity();
        dart.AddDartInfo(1, velocity.magnitude, 0.3f, 0);
        dart.isDartMove = true;
        dart.AddPosition(position);
        dart.AddVelocity(velocity);
        return dart;
    }

    private static void AssertNear(Vector2 expected, Vector2 actual)
    {
        Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + " but was " + actual);
    }
}
