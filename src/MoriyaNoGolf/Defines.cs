/*
 * Game-wide constants, such as the starting score of 100000.
 */
namespace MoriyaNoGolf
{
	public class Defines
	{
		public const int StartScore = 100000;
	}
}
