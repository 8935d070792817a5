/*
 * Declares a view that adds nothing to AbstractView and inherits all of its behaviour.
 */
using UnityEngine;
using Entitas;
using Entitas.Unity;
using iSlash;

public class PowerBladeView : AbstractView
{
}
