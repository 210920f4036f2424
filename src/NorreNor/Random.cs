namespace NorreNor
{
	/// <summary>
	/// The duel's shared random numbers. Both clients seed it with the duel's random_seed and draw
	/// in the same order, so they draw the same numbers; sync_count_ counts the draws, so a client
	/// that rejoins can catch up by drawing until it matches the server's count. (SplitMix64.)
	/// </summary>
	public class Random
	{
		public int sync_count_;

		ulong _state;

		public void SetSeed(ulong seed)
		{
			_state = seed;
			sync_count_ = 0;
		}

		/// <summary>
		/// A number from 0 up to, not including, max (0 when max is 0).
		/// </summary>
		public uint NextRand(uint max)
		{
			sync_count_++;
			_state += 0x9E3779B97F4A7C15UL;
			ulong z = _state;
			z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
			z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
			z ^= z >> 31;
			return max == 0 ? 0 : (uint)(z % max);
		}

		/// <summary>
		/// A number from min up to, not including, max (min when max is not above it).
		/// </summary>
		public uint NextRand(uint min, uint max)
		{
			return min + NextRand(max > min ? max - min : 0);
		}
	}
}
