/*
 * Groups obstacle logic into one feature, which holds only the hurt-cycle system.
 */
using UnityEngine;

public class ObstacleSystems:Feature
{
    public ObstacleSystems(Contexts contexts) : base()
    {
        Add(new ShapeHurtSystem(contexts.game));
    }
}
