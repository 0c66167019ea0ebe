// Stand-in for two XNA 3.1 enums that MonoGame does not have; CustomSpriteBatch turns them into
// MonoGame's BlendState and sort settings.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteBlendMode
    {
        AlphaBlend
    }

    public enum SaveStateMode
    {
        SaveState
    }
}
