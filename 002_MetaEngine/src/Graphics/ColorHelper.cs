using Microsoft.Xna.Framework;

namespace MetaEngine.Graphics
{
    /// <summary>
    /// Tints for non-premultiplied drawing: transparent, and white at half, 90% and three-quarter
    /// alpha.
    /// </summary>
    public static class ColorHelper
    {
        public static readonly Color Empty = new Color(0, 0, 0, 0);
        public static readonly Color HalfAlpha = new Color(255, 255, 255, 128);
        public static readonly Color NinetyAlpha = new Color(255, 255, 255, 230);
        public static readonly Color ThreeQuarterAlpha = new Color(255, 255, 255, 191);
    }
}
