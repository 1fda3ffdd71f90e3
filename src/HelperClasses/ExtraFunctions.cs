/*
 * Small static helpers shared by the screens: the Xbox 360 title-safe area simulated on any
 * display, and conversions between object, world and screen space.
 */
using Microsoft.Xna.Framework;

namespace Seltano.HelperClasses
{
    public static class ExtraFunctions
    {
        /// <summary>
        /// Insets the area by 5% on each side, the Xbox 360 title-safe area; Windows reports the
        /// whole screen as safe. A 1280x720 area gives (64, 36, 1152, 648).
        /// </summary>
        public static Rectangle SimulateSafeArea(Rectangle titleSafeArea)
        {
            int x = titleSafeArea.Width / 20;
            int y = titleSafeArea.Height / 20;
            return new Rectangle(titleSafeArea.X + x, titleSafeArea.Y + y,
                titleSafeArea.Width - 2 * x, titleSafeArea.Height - 2 * y);
        }

        /// <summary>
        /// Projects a world point to screen pixels with the game's current view and projection.
        /// </summary>
        public static Point Convert3DPointTo2D(Vector3 position)
        {
            Vector4 clip = Vector4.Transform(new Vector4(position, 1),
                SeltanoGame.ViewMatrix * SeltanoGame.ProjectionMatrix);
            return new Point((int)((clip.X / clip.W + 1) * 0.5f * SeltanoGame.ScreenWidth),
                             (int)((1 - clip.Y / clip.W) * 0.5f * SeltanoGame.ScreenHeight));
        }

        public static Vector3 ConvertFromObjectSpaceToWorldSpace(Vector3 position, Matrix world)
        {
            return Vector3.Transform(position, world);
        }
    }
}
