/*
 * Keeps three pools of cut-line visuals under one parent: dashed warning lines, normal slash rays
 * and power slash rays. Init has to run first, because it sets the material, parent and depth that
 * every later creation uses, and it prewarms each pool with two inactive items. Each Show call
 * takes the first inactive item in its pool and activates it, or creates and adds a new one when
 * all are busy, then hands it the two points. An item counts as free again once its GameObject is
 * inactive, which DotLine does to itself when its warning animation ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Vectrosity;
using BralaVik;
using static BralaVik.GameBattleResource;

public class LineCompView {
    public GameInfoView ViewContaier;
    public Material DotLineMaterial;
    private Transform _lineParent;
    public float ZValue;
    public List<DotLine> Lines = new List<DotLine>();
    public List<FlashLine> FlashLines = new List<FlashLine>();
    public List<FlashLine> PowerFlashLines = new List<FlashLine>();
  

    public void Init(Material material, GameInfoView parent, float z)
    {
        DotLineMaterial = material;
        ViewContaier = parent;
        // Every created line is parented to the container's transform, so the lines move with it
        // and are destroyed with it.
        _lineParent = ViewContaier.gameObject.transform;
        ZValue = z;

        // Two of each kind are built up front and deactivated, so the first uses need no
        // instantiation.
        for (int i = 0; i < 2; i++)
        {
            var dotLine = CreateDotline(); 
            dotLine.gameObject.SetActive(false);
            Lines.Add(dotLine);
        }

        for (int i = 0; i < 2; i++)
        {
            var line = CreateFlashLine();
            line.gameObject.SetActive(false);
            FlashLines.Add(line);
        }

        for (int i = 0; i < 2; i++)
        {
            var line = CreatePowerFlashLine();
            line.gameObject.SetActive(false);
            PowerFlashLines.Add(line);
        }

       
    }


    public void ShowDotLine(Vector2 point1, Vector2 point2)
    {
        DotLine line = GetDotline(); 
        line.Warning(point1, point2);
    }

    public void ShowSlashLine(Vector2 point1,Vector2 point2)
    {
        FlashLine line = GetSlashLine();
        line.Show(point1, point2);
    }

    public void ShowPowerLine(Vector2 point1, Vector2 point2)
    {
        FlashLine line = GetPowerSlashLine();
        line.Show(point1, point2);
    }

    private DotLine GetDotline()
    {
        // Free means the line's own object is inactive (activeSelf), whatever its parents' state.
        // With both prewarmed lines busy, a third call grows Lines to three, and the pools never
        // shrink.
        foreach (var dotLine in Lines)
        {
            var obj = dotLine.gameObject; 
            if (!obj.activeSelf)
            {
                obj.SetActive(true);
                return dotLine;
            }
        }
        // A freshly created line is already active, so it is returned without a SetActive call.
        var newLine = CreateDotline();
        Lines.Add(newLine);
        return newLine;
    }

    private DotLine CreateDotline()
    {  
        DotLine dotLine = new DotLine(ZValue, DotLineMaterial);
        var lineObj = dotLine.gameObject; 
        lineObj.name = "Dashline";
        lineObj.transform.SetParent(_lineParent);
        return dotLine;
    }

    private FlashLine GetSlashLine()
    {
        foreach (var line in FlashLines)
        {
            var obj = line.gameObject;
            if (!obj.activeSelf)
            {
                obj.SetActive(true);
                return line;
            }
        }
        var newLine = CreateFlashLine();
        FlashLines.Add(newLine);
        return newLine;
    }


    private FlashLine CreateFlashLine()
    {
        GameObject prefab = (GameObject)BattleResource.GetAsset("P_SlashRay");
        GameObject tmpGameObject = GameObject.Instantiate(prefab);
        tmpGameObject.name = "Slash-Ray ";
        tmpGameObject.transform.parent = _lineParent;
        // The prefab has to carry FlashLine on its root object, since GetComponent returns null
        // otherwise.
        FlashLine flashline = tmpGameObject.GetComponent<FlashLine>();
        return flashline;  
    }

    private FlashLine GetPowerSlashLine()
    {
        foreach (var line in PowerFlashLines)
        {
            var obj = line.gameObject;
            if (!obj.activeSelf)
            {
                obj.SetActive(true);
                return line;
            }
        }
        // Power rays have their own pool, so a normal ray is never handed out as a power ray or
        // the other way round.
        var newLine = CreatePowerFlashLine();
        PowerFlashLines.Add(newLine);
        return newLine;
    }


    private FlashLine CreatePowerFlashLine()
    {
        // Same as CreateFlashLine, but from the fire prefab.
        GameObject prefab = (GameObject)BattleResource.GetAsset("P_SlashRay_Fire");
        GameObject tmpGameObject = GameObject.Instantiate(prefab);
        tmpGameObject.name = "Slash-Ray_Power ";
        tmpGameObject.transform.parent = _lineParent;
        FlashLine flashline = tmpGameObject.GetComponent<FlashLine>();
        return flashline;  
    }


}
