/*
 * Deterministic 32-bit pseudo-random generator following the Mersenne Twister. A 624-word state
 * array is seeded from one value and regenerated in full every 624 outputs, and each output is
 * tempered. nextInt, next and nextDouble all draw from randomInt32, so any call advances the same
 * sequence, and setSeed restarts it.
 */
namespace IxneLix.Common.Game
{
	using System;
	using IxneLix.Common.Config;

	public class MtRandom
	{
		public static int N = 624;
		public static int M = 397;
		private static UInt32 MATRIX_A = 0x9908b0dfU;
		private static UInt32 UPPER_MASK = 0x80000000U;
		private static UInt32 LOWER_MASK = 0x7fffffffU;
		private UInt32[] mt;
		private UInt32 mti;
		private UInt32 _seed;

		public MtRandom(UInt32 seed = 0)
		{
			// N + 1 marks the state as unseeded; the setSeed call below overwrites it.
			mti = (UInt32) (N + 1);
			mt = new UInt32[N];
			// A zero seed is replaced by the current millisecond (0 to 999), so an unseeded
			// generator does not repeat its sequence between runs.
			if (seed == 0)
			{
				seed = (UInt32)DateTime.Now.Millisecond;
			}
			setSeed(seed);
		}

		public UInt32 getSeed()
		{
			return _seed;
		}

		public void setSeed(UInt32 val)
		{
			_seed = val;
			randomSeed(val);
		}

		public UInt32 nextInt(UInt32 val)
		{
			// The top bit is dropped and the result reduced modulo val; a val of 0 throws
			// DivideByZeroException.
			return (UInt32)(randomInt32() & LOWER_MASK) % val;
		}

		public double nextDouble()
		{
			// 24 random bits divided by 2^24 give a value in [0, 1).
			return ((float) next(24)) / (1 << 24);
		}

		public UInt32 next(int val)
		{
			return (UInt32) ((UInt32) randomInt32() & ((1 << val) - 1));
		}

		public void randomSeed(UInt32 seed)
		{
			mti = 0;
			mt[0] = seed & (UInt32) (0xffffffff);
			mti = 1;
			while (mti < N)
			{
				mt[mti] = _multi(1812433253, mt[mti - 1] ^ (mt[mti - 1] >> 30)) + mti;
				mt[mti] &= (UInt32) (0xffffffff);
				mti++;
			}
			return;
		}

		/// <summary>
		/// Returns the low 32 bits of a * b, built from 16-bit halves. The high-times-high term
		/// only affects bits above 32, so it is left out.
		/// </summary>
		private UInt32 _multi(UInt32 a, UInt32 b)
		{
			UInt32 al = a & 0xFFFF;
			UInt32 ah = a >> 16;
			UInt32 bl = b & 0xFFFF;
			UInt32 bh = b >> 16;
			UInt32 result = (((al * bl >> 16) + al * bh & 0xFFFF) + ah * bl & 0xFFFF) << 16 | al * bl & 0xFFFF;
			return result;
		}

		public UInt32 randomInt32() 
		{
			UInt32 x;
			// Every N outputs the whole state array is regenerated before the next word is read.
			if (mti >= N) 
			{
				if (mti == N + 1)
				{
					/* if randomSeed() has not been called, */
					randomSeed(5489);/* a default initial seed is used   */
				}

				int kk;
				for (kk = 0; kk < N - M; kk++) 
				{
					x = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
					mt[kk] = mt[kk + M] ^ (x >> 1) ^ ((x & 1) * MATRIX_A);
				}
				for (; kk < N - 1; kk++) 
				{
					x = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
					mt[kk] = mt[kk + (M - N)] ^ (x >> 1) ^ ((x & 1) * MATRIX_A);
				}
				x = (mt[N - 1] & UPPER_MASK) | (mt[0] & LOWER_MASK);
				mt[N - 1] = mt[M - 1] ^ (x >> 1) ^ ((x & 1) * MATRIX_A);

				mti = 0;
			}
		
			x = mt[mti++];
			x ^= (x >> 11);
			x ^= (x << 7) & 0x9d2c5680U;
			x ^= (x << 15) & 0xefc60000U;
			x ^= (x >> 18);

			return x;
		}
	}
}
