/*
 * Unique tutorial state for the game context: a list of steps plus a cursor advanced by Next.
 */
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;

[Game, Unique]
public class TutorialComponent : Entitas.IComponent
{
    public int LevelID;
    public int TutorialIndex;
    public List<TutorialInfo> TutorialLists;

    public TutorialInfo GetInfo()
    {
        return TutorialLists[TutorialIndex];
    }

    public void Next()
    {
        TutorialIndex++;
    }

    public bool IsDone()
    {
        // True at the last step: with three steps, at index 2.
        return TutorialLists.Count - 1 == TutorialIndex;
    }
}
