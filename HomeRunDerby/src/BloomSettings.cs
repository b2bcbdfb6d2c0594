/*
 * The values that shape the bloom: which pixels count as bright, how far their glow spreads, and
 * how strongly and how colourfully the glow and the original picture are mixed back together.
 * PresetSettings holds ready-made looks; the game uses one of them.
 */
namespace HomeRunDerby
{
    /// <summary>
    /// Class holds all the settings used to tweak the bloom effect.
    /// </summary>
    public class BloomSettings
    {
        #region Fields

        /// <summary>
        /// Brightness (0 to 1) below which a pixel gives no glow.
        /// </summary>
        public readonly float BloomThreshold;

        /// <summary>
        /// Standard deviation of the Gaussian blur, in half-size texels.
        /// </summary>
        public readonly float BlurAmount;

        /// <summary>
        /// How much of the glow and of the original picture go into the result.
        /// </summary>
        public readonly float BloomIntensity;
        public readonly float BaseIntensity;

        /// <summary>
        /// Colour saturation of the glow and of the original picture (0 = grey, 1 = unchanged).
        /// </summary>
        public readonly float BloomSaturation;
        public readonly float BaseSaturation;

        #endregion

        public BloomSettings(float bloomThreshold, float blurAmount,
                             float bloomIntensity, float baseIntensity,
                             float bloomSaturation, float baseSaturation)
        {
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
            BloomSaturation = bloomSaturation;
            BaseSaturation = baseSaturation;
        }

        /// <summary>
        /// Ready-made looks. The stadium uses Stadium (index 5): only the brightest lights and
        /// skies glow, with a short spread, over an unchanged picture.
        /// </summary>
        public static BloomSettings[] PresetSettings =
        {
            //                Thresh  Blur  Bloom  Base  BloomSat BaseSat
            new BloomSettings(0.3f,   4,    1.2f,  1,    1,       1), // Normal
            new BloomSettings(0.1f,   3,    0.8f,  1,    1,       1), // Gentle
            new BloomSettings(0.4f,   6,    1.8f,  1,    0.2f,    1), // Washed
            new BloomSettings(0.3f,   4,    1.6f,  0.9f, 1.8f,    0.4f), // Vivid
            new BloomSettings(0,      2.5f, 1,     0.3f, 1,       1), // Dreamy
            new BloomSettings(0.45f,  2.5f, 1,     1,    1,       1), // Stadium
        };
    }
}
