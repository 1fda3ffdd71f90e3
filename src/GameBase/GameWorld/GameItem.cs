/*
 * A concrete MovingEntity that adds nothing, used wherever a plain positioned entity is needed,
 * such as NewSeltano2's building location.
 */
using Seltano.GameWorld;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano.GameBase.GameWorld
{
    public class GameItem : MovingEntity
    {
        public GameItem()
            : base()
        {

        }

    }
}
