/*
 * Keeps the GlowShapes that registered at Start; the glow post-effect that would draw their
 * renderers in CurrentColor is not rebuilt here.
 */
using System.Collections.Generic;

public static class GlowController
{
    private static readonly List<GlowShape> _objects = new List<GlowShape>();

    public static void RegisterObject(GlowShape glowShape)
    {
        _objects.Add(glowShape);
    }
}
