/*
 * Where GlowShapes register at Start for the glow post-effect that draws their renderers in
 * CurrentColor; that effect is rendering, which is not rebuilt here, so nothing is kept.
 */
public static class GlowController
{
    public static void RegisterObject(GlowShape glowShape)
    {
    }
}
