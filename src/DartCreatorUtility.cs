/*
 * Builds dart entities from table data, optionally overridden by a level XML entry, and adds
 * components that depend on the dart's type. CreateStandardDart gives a dart a position, a
 * velocity derived from an angle, its table info, asset and an ID, then branches on the table's
 * DartType. CreateDartChild calls it for a child table and then ties the new entity to a mother
 * through the mother's ID. A mother therefore needs position, velocity, dartInfo and iD before any
 * child is made, and CreateStandardDart adds all of them before its switch.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using BralaVik;
using static BralaVik.Logic;

public static class DartCreatorUtility {
    /// <summary>
    /// 创建普通Dart，只设置怎样创建，不设置怎样运动
    /// </summary>
    public static GameEntity CreateStandardDart(int tableID, GameBattleXmlData.DartXmlData dartXmlData = null) {
        var dardData = Sharpes.GetDardData(tableID);
        var entity = Contexts.sharedInstance.game.CreateEntity();
        //设置位置
        if (dartXmlData != null) {
            entity.AddPosition(dartXmlData.Position);
        }
        else {
            //random
            entity.AddPosition(dardData.DartPosition);
        }

        // Angle 0-360
        var randomService = Services.Singleton.RandomService;
        // An XML Angle of 0 or less counts as unset and falls back to a random angle from
        // RandomService between 0 and 360 degrees.
        var randomAngle = 0f;
        if (dartXmlData != null && dartXmlData.Angle > 0) {
            randomAngle = dartXmlData.Angle;
        }
        else {
            randomAngle = randomService.GetFloat(0, 360);
        }
        // The degree angle becomes a unit direction: 90 degrees gives (cos, sin) = (0, 1), so a
        // DartSpeed of 5 yields a velocity of (0, 5).
        var angleRad = Mathf.Deg2Rad * randomAngle;
        var direction = Vector2.zero;
        direction.x = Mathf.Cos(angleRad);
        direction.y = Mathf.Sin(angleRad);
        direction.Normalize();
        var speed = dardData.DartSpeed;
        entity.AddVelocity(direction * speed);
        //创建dart，这些信息都不会变所以放到dart创建里面创建
        entity.AddDartInfo(dardData.Id, speed, dardData.DartRadius, 1); //添加dart属性，data中的
        entity.AddAsset(dardData.DartIcon);
        entity.isDartMove = true;
        entity.AddDartSlash(dardData.CanSlash); //添加dart是否能被切

        entity.isDartIgnoreObstacle = dardData.IgnoreObstacle;

        // The creation index serves as the dart's ID. CreateDartChild stores this ID in a child's
        // Dragon or Fission component so the child can refer back to its mother.
        entity.AddID(entity.creationIndex);
        switch ((DartType) dardData.DartType) {
            case DartType.Doom:
                // The explosion time is absolute: with CurTime 10 and ExplodeTime 3, the first
                // argument is 13.
                var time = Services.Singleton.TimeService.CurTime();
                entity.AddDartDoom(time + dardData.GetFloatParam("ExplodeTime"), dardData.GetFloatParam("ElapsedExplodeTime"), DoomDartStatus.Normal);
                break;
            case DartType.Dragon:
                // Builds a chain three long: this dart, a child at hierarchy 2 following it, and a
                // grandchild at hierarchy 3 following that child.
                var child1 = CreateDartChild(entity, dardData.GetIntParam("ChildTableID"), 2);
                CreateDartChild(child1, dardData.GetIntParam("ChildTableID2"), 3);
                break;
            case DartType.Path:
                if (dartXmlData == null) {
                    throw new System.Exception("表没配置路径");
                }
                var path = new List<Vector2>();
                {
                    // Param holds "x,y" pairs separated by semicolons and is parsed with invariant
                    // culture, so "1.5,2;3,-1" yields (1.5, 2) then (3, -1). A pair without a
                    // comma, or a bad number, throws.
                    var pathArray = dartXmlData.Param.Split(';');
                    foreach (var pointString in pathArray) {
                        var pointPathArray = pointString.Split(',');
                        var x = float.Parse(pointPathArray[0], CultureInfo.InvariantCulture);
                        var y = float.Parse(pointPathArray[1], CultureInfo.InvariantCulture);
                        path.Add(new Vector2(x, y));
                    }
                }
                // Clearing isDartMove hands movement to the path component, which runs at the
                // table speed already stored in dartInfo.
                entity.isDartMove = false;
                entity.AddPathMove(entity.dartInfo.Speed, path ,1, MoveFromToStatus.From);
                break;
            case DartType.Fession:
                // The fission deadline is CurTime plus FissionTime, and the int array is sized by
                // ChildCount; for example, 4 gives four zero entries.
                entity.AddDartFission(Services.Singleton.TimeService.CurTime() + dardData.GetFloatParam("FissionTime"), dardData.GetFloatParam("FissionTime"), 
                    dardData.GetFloatParam("RecoveryTime"), 0, 0, dardData.GetFloatParam("FissionIntervalTime"), 
                    dardData.GetFloatParam("RecoveryIntervalTime"), new int[dardData.GetIntParam("ChildCount")], FissionDartStatus.Normal);
                break;
        }

        return entity;
    }

    /// <summary>
    /// 创建分裂弹的子弹。要设置跟随位置
    /// </summary>
    public static GameEntity CreateDartChild(GameEntity motherEntity, int tableID, int hierarchy) {
        var dardData = Sharpes.GetDardData(tableID);
        GameEntity child = null;
        // Only the three child types are accepted; any other table type throws
        // ArgumentOutOfRangeException. Each child is first made by CreateStandardDart without XML,
        // so it gets a random angle and the table position, which the following lines overwrite.
        switch (dardData.DartType) {
            case (int) DartType.DoomChild:
                child = CreateStandardDart(dardData.Id);
                child.dartInfo.Hierarchy = hierarchy;
                child.ReplacePosition(motherEntity.position.Position);
                break;
            case (int) DartType.DragonChild:
                child = CreateStandardDart(dardData.Id);
                child.dartInfo.Hierarchy = hierarchy;
                child.ReplaceVelocity(motherEntity.velocity.Value);
                child.ReplacePosition(motherEntity.position.Position);
                // The follow distance keeps the two circles touching: radii of 0.5 and 0.3 give
                // 0.8.
                var distance = motherEntity.dartInfo.Radius + child.dartInfo.Radius;
                child.AddDartDragonChild(motherEntity.iD.ID, distance);
                break;
            case (int) DartType.FessionChild:
                child = CreateStandardDart(dardData.Id);
                child.dartInfo.Hierarchy = hierarchy;
                child.ReplacePosition(motherEntity.position.Position);
                child.AddDartFissionChild(dardData.GetFloatParam("Speed"), motherEntity.iD.ID);
                break;
            default:
                throw new System.ArgumentOutOfRangeException();
        }

        return child;
    }
}
