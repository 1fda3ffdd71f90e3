/*
 * Lists the four phases a game screen can be in, numbered 0 to 3 in the declared order from
 * TransitionOn to Hidden.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Seltano
{
    /// <summary>
    /// The various states a game screen can transition between.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
