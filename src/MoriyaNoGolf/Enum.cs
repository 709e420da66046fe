/*
 * Enumerations used across the game: Move, YukkuriType and Side.
 */
namespace MoriyaNoGolf
{
	public enum Move : int { straight = 0 , zigzag };
	public enum YukkuriType : int { aa = 0 };
	public enum Side : int { left = 0 , right };
}
