/*
 * The water and camera of the third pool, Seltano04, which PoolArea reads through this class.
 */
using Microsoft.Xna.Framework;

namespace Seltano.GameWorld
{
    public class PoolWater4 : PoolWater
    {
        public PoolWater4(Game game, SeltanoGame seltanoGame)
            : base(game, seltanoGame)
        {
        }
    }
}
