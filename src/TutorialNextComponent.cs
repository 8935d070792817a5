/*
 * A game component carrying a string-to-string parameter dictionary.
 */
using System.Collections.Generic;

[Game]
public class TutorialNextComponent : Entitas.IComponent
{
    public Dictionary<string, string> Param;
}
