/*
 * Holds the content folder prefixes, each ending in a forward slash, that other classes put in
 * front of asset names when loading content; for example, MODELS_DIRECTORY + "star" gives
 * "Models/star". The values sit in private static fields behind read-only properties, so callers
 * can read them but never reassign them.
 */
namespace Seltano.HelperClasses
{
    public static class AssetsPaths
    {
        /// <summary>
        /// Each field is set once by its initializer and is only read through the property below
        /// it.
        /// </summary>
        private static string models_Directory = @"Models/";
        public static string MODELS_DIRECTORY
        {
            get
            {
                return models_Directory;
            }
        }

        private static string effects_Directory = @"Effects/";
        public static string EFFECTS_DIRECTORY
        {
            get
            {
                return effects_Directory;
            }
        }

        /// <summary>
        /// Credits and help screens append their own subfolder and file name to this prefix.
        /// </summary>
        private static string textures_Directory = @"Textures/";
        public static string TEXTURES_DIRECTORY
        {
            get
            {
                return textures_Directory;
            }
        }

        private static string hud_Directory = @"HUD/";
        public static string HUD_DIRECTORY
        {
            get
            {
                return hud_Directory;
            }
        }

        private static string fonts_Directory = @"Fonts/";
        public static string FONTS_DIRECTORY
        {
            get
            {
                return fonts_Directory;
            }
        }

        private static string settings_Directory = @"Settings/";
        public static string SETTINGS_DIRECTORY
        {
            get
            {
                return settings_Directory;
            }
        }

        private static string gameWorld_Directory = @"GameWorld/";
        public static string GAMEWORLD_DIRECTORY
        {
            get
            {
                return gameWorld_Directory;
            }
        }

        private static string audio_Directory = @"Audio/";
        public static string AUDIO_DIRECTORY
        {
            get
            {
                return audio_Directory;
            }
        }
    }
}
