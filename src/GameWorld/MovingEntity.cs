/*
 * Extends the base entity with motion state: an orientation basis, velocity, speed limits,
 * acceleration, force, drag, mass and gravity. It also carries the settings an AI routine reads:
 * whether AI drives the object, a target entity, a chase speed, a fallback location and a behavior
 * name. As a Sounds.IAudioEmitter it offers Position (inherited), Forward, Up and Velocity, the
 * four values Sound.Apply3D copies when it places a 3D cue on the object. The class only stores
 * these values; nothing here integrates velocity or force over time, so a subclass Update has to
 * advance them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Seltano.GameWorld
{
    public abstract class MovingEntity : BaseGameEntity, Sounds.IAudioEmitter
    {
        #region Fields

        /// <summary>
        /// The basis starts as XNA's unit axes, where Forward points down negative Z. The setters
        /// never keep forward, up and right at right angles to each other.
        /// </summary>
        private Vector3 forward = Vector3.Forward;

        private Vector3 up = Vector3.Up;

        private Vector3 right = Vector3.Right;

        /// <summary>
        /// Direction starts equal to forward but is stored apart from it, so turning one does not
        /// turn the other.
        /// </summary>
        private Vector3 direction = Vector3.Forward;

        private Vector3 velocity = Vector3.Zero;

        private float speed;

        private float maxSpeed;

        private Vector3 acceleration;

        private Vector3 force;

        /// <summary>
        /// Default drag multiplier, 0.98; subclasses read and change it through DragFactor.
        /// </summary>
        private float dragFactor = 0.98f;

        private float turnRate;

        /// <summary>
        /// Divisor for FreefallAcceleration; one by default so that gravity passes through
        /// unchanged.
        /// </summary>
        private float mass = 1.0f;

        /// <summary>
        /// Expressed as a force: with the default mass of 1 the free-fall acceleration is (0, -9.8,
        /// 0), and with mass 2 it becomes (0, -4.9, 0).
        /// </summary>
        private Vector3 gravitationalForce = new Vector3(0.0f, -9.8f, 0.0f);

        #region Artificial Intelligene Fields

        //If flag is true, than the object is controlled by AI
        private bool isAIControlled = false;

        //AI point of focus
        private BaseGameEntity currentTarget = null;

        /// <summary>
        /// Kept apart from Speed and MaxSpeed so AI routines can move at their own pace.
        /// </summary>
        private float chaseSpeed;

        /// <summary>
        /// Zero until set; only SetUpAI_Params leaves it untouched, so it must be assigned through
        /// its property.
        /// </summary>
        private Vector3 alternativeTargetLocation = Vector3.Zero;

        /// <summary>
        /// A free-form string that starts as "idle"; nothing here checks it against a fixed set of
        /// names.
        /// </summary>
        private string currentBehavior = "idle";
        #endregion Artificial Intelligene Fields
        #endregion Fields

        #region Properties

        public Vector3 Forward
        {
            get
            {
                return forward;
            }
            set
            {
                forward = value;
            }
        }

        public Vector3 Up
        {
            get
            {
                return up;
            }
            set
            {
                up = value;
            }
        }

        public Vector3 Right
        {
            get
            {
                return right;
            }
            set
            {
                right = value;
            }
        }

        public Vector3 Direction
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }
        public Vector3 Velocity
        {
            get
            {
                return velocity;
            }
            set
            {
                velocity = value;
            }
        }
        public float Speed
        {
            get
            {
                return speed;
            }
            set
            {
                speed = value;
            }
        }
        public float MaxSpeed
        {
            get
            {
                return maxSpeed;
            }
            set
            {
                maxSpeed = value;
            }
        }
        public Vector3 Acceleration
        {
            get
            {
                return acceleration;
            }
            set
            {
                acceleration = value;
            }
        }
        public Vector3 Force
        {
            get
            {
                return force;
            }
            set
            {
                force = value;
            }
        }
        public float DragFactor
        {
            get
            {
                return dragFactor;
            }
            set
            {
                dragFactor = value;
            }
        }
        public float TurnRate
        {
            get
            {
                return turnRate;
            }
            set
            {
                turnRate = value;
            }
        }
        public float Mass
        {
            get
            {
                return mass;
            }
            set
            {
                mass = value;
            }
        }
        public Vector3 GravitationalForce
        {
            get
            {
                return gravitationalForce;
            }
            set
            {
                gravitationalForce = value;
            }
        }
        /// <summary>
        /// Worked out on every read as gravity divided by mass, never cached. With mass 0 the float
        /// division gives NaN for the zero X and Z parts and negative infinity for Y.
        /// </summary>
        public Vector3 FreefallAcceleration
        {
            get
            {
                return gravitationalForce / mass;
            }
        }

        #region Artificial Intelligene Properties
        /// <summary>
        /// If true, the object is controlled by the AI
        /// instead of the user pad.
        /// </summary>
        public bool IsAIControlled
        {
            get
            {
                return isAIControlled;
            }
            set
            {
                isAIControlled = value;
            }
        }
        /// <summary>
        /// Store the current target that the AI pursues.
        /// </summary>
        public BaseGameEntity CurrentTarget
        {
            get
            {
                return currentTarget;
            }
            set
            {
                currentTarget = value;
            }
        }
        /// <summary>
        /// A custom character speed during the Artificial Intelligence Routines. 
        /// </summary>
        public float ChaseSpeed
        {
            get
            {
                return chaseSpeed;
            }
            set
            {
                chaseSpeed = value;
            }
        }
        /// <summary>
        /// Alternative Target is a third target Location where the AI may go in some circumstances.
        /// </summary>
        public Vector3 AlternativeTargetLocation
        {
            get
            {
                return alternativeTargetLocation;
            }
            set
            {
                alternativeTargetLocation = value;
            }
        }
        /// <summary>
        /// The name of the behavior the AI currently follows.
        /// </summary>
        public string CurrentBehavior
        {
            get
            {
                return currentBehavior;
            }
            set
            {
                currentBehavior = value;
            }
        }
        #endregion Artificial Intelligene Properties
        #endregion Properties

        #region Virtual Methods
        /// <summary>
        /// Define AI properties
        /// </summary>
        public virtual void SetUpAI_Params(bool isAI, BaseGameEntity target, float chasespeed, float turnRate, string behavior)
        {
            // Sets five AI fields in one call. The turn rate written here is the same field the
            // TurnRate property exposes, so it also affects non-AI steering that reads TurnRate.
            this.isAIControlled = isAI;
            this.currentTarget = target;
            this.chaseSpeed = chasespeed;
            this.turnRate = turnRate;
            this.currentBehavior = behavior;
        }

        #endregion Virtual Methods
    }
}
