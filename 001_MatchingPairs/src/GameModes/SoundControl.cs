/*
 * Holds one shared master volume, which starts at half (0.5).
 */
namespace Matching_Pairs.GameModes
{
    public static class SoundControl
    {
        public static float MasterVolume { get; set; }

        static SoundControl()
        {
            MasterVolume = 0.5f;
        }
    }
}
