/*
 * Names the model files of the game's items: the angels and men by their type enums' values, and
 * the pool buildings by SeltanoPoolType. Character models sit under Models/, pools under
 * GameWorld/.
 */
namespace Seltano.GameLogic
{
    public static class ItemTypes
    {
        /// <summary>
        /// Indexed by AngelType.
        /// </summary>
        public static readonly string[] AngelModelFileName = { "ArchAngel", "Angel" };

        /// <summary>
        /// Indexed by ManType.
        /// </summary>
        public static readonly string[] ManModelFileName =
        {
            "Adam", "Adam2", "Adam3", "Adam_Sleaveless_Bald", "Adam_Sleaveless_Hair",
            "Leprous", "Palsy", "Blind", "Demoniac", "Minor"
        };

        /// <summary>
        /// Indexed by SeltanoPoolType.
        /// </summary>
        public static readonly string[] PoolModelFileName = { "Seltano02", "Seltano03", "Seltano04" };

        public enum PlayerWeaponType
        {
            None
        }
    }
}
