/*
 * The bloom's settings: which brightness counts as bright, how far the glow spreads, and how
 * strongly the glow and the scene are mixed. PresetSettings holds the looks the game uses.
 */
namespace Seltano.Graphics.Shaders
{
    public class BloomSettings
    {
        public readonly string Name;
        /// <summary>Brightness (0 to 1) below which nothing glows; 0 makes the whole scene glow.</summary>
        public readonly float BloomThreshold;
        /// <summary>Deviation of the gaussian blur, in half-size texels: how far the glow spreads.</summary>
        public readonly float BlurAmount;
        /// <summary>How strongly the glow is added.</summary>
        public readonly float BloomIntensity;
        /// <summary>How strongly the scene itself is kept.</summary>
        public readonly float BaseIntensity;
        /// <summary>Colour of the glow: 0 grey, 1 as drawn, more than 1 stronger colours.</summary>
        public readonly float BloomSaturation;
        /// <summary>Colour of the scene under the glow, as BloomSaturation.</summary>
        public readonly float BaseSaturation;

        public BloomSettings(string name, float bloomThreshold, float blurAmount,
                             float bloomIntensity, float baseIntensity,
                             float bloomSaturation, float baseSaturation)
        {
            Name = name;
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }

        /// <summary>
        /// The looks the game uses: 2 while playing, 4 while paused.
        /// </summary>
        public static BloomSettings[] PresetSettings =
        {
            //                Name           Thresh  Blur Bloom  Base  BloomSat BaseSat
            new BloomSettings("Default",     0.25f,  4,   1.25f, 1,    1,       1),
            new BloomSettings("Soft",        0,      3,   1,     1,    1,       1),
            new BloomSettings("Desaturated", 0.5f,   8,   2,     1,    0,       1),
            new BloomSettings("Saturated",   0.25f,  4,   2,     1,    2,       0),
            new BloomSettings("Blurry",      0,      2,   1,     0.1f, 1,       1),
            new BloomSettings("Subtle",      0.5f,   2,   1,     1,    1,       1),
        };
    }
}
