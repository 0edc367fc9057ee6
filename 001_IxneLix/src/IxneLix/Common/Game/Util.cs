/*
 * Integer square root, plus the width and height of multi-cell chip grids.
 */
namespace IxneLix.Common.Game
{
	using IxneLix.Common.Config;

	public class Util
	{
		/// <summary>
		/// Floor of the square root, computed bit by bit: each of the 16 rounds brings down the
		/// next two bits of val and sets a result bit when the remainder allows. Example: val 10
		/// gives 3.
		/// </summary>
		public static uint SqrtInt(uint val)
		{
			uint _fsqrt_a = 0, wr = 0, i;
			for (i = 0; i < 16; i++)
			{
				wr <<= 1;
				_fsqrt_a <<= 2;                       //_fsqrt_a是a偏移一位
				_fsqrt_a |= (uint)(val >> 30);
				val <<= 2;
				var testdiv = ((wr << 1) + 1);
				if (testdiv <= _fsqrt_a)        // r^2 + 2*r + 1 <= a  比如开始计算时，r = 0，r = 1.
				{
					_fsqrt_a -= testdiv;
					wr++;
				}
			}
			return wr;
		}

		/// <summary>
		/// Width is the first number in the grid's name; any unlisted grid counts as 1 wide.
		/// </summary>
		public static uint GetWidth(PBChipGrid eGrid)
		{
			switch (eGrid)
			{
				case PBChipGrid.e_1x2:
					return 1;
				case PBChipGrid.e_2x1:
					return 2;
				case PBChipGrid.e_2x3:
					return 2;
				case PBChipGrid.e_3x2:
					return 3;
				case PBChipGrid.e_3x3:
					return 3;
			}
			return 1;
		}

		/// <summary>
		/// Height is the second number in the grid's name; any unlisted grid counts as 1 high.
		/// </summary>
		public static uint GetHeight(PBChipGrid eGrid)
		{
			switch (eGrid)
			{
				case PBChipGrid.e_1x2:
					return 2;
				case PBChipGrid.e_2x1:
					return 1;
				case PBChipGrid.e_2x3:
					return 3;
				case PBChipGrid.e_3x2:
					return 2;
				case PBChipGrid.e_3x3:
					return 3;
			}
			return 1;
		}
	}
}
