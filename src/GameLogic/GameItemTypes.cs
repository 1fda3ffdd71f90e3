/*
 * Declares the pool, angel and man type enums. Each numbers from 0, and its values index the
 * ItemTypes file-name tables.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Seltano.GameLogic
{
	public enum SeltanoPoolType
	{
		Seltano02,
		Seltano03,
		Seltano04,
	};

	public enum AngelType
	{
		Arch_Angel,
		Angel,
	};

	public enum ManType
	{
		Adam,
		Adam2,
		Adam3,
		Adam_Sleaveless_Bald,
		Adam_Sleaveless_Hair,
		Leprous,
		Palsy,
		Blind,
		Demoniac,
		Minor
	};
}
