/*
 * Maps a chip's data type to the chip class to construct, passing the grade through; types without
 * a case become plain ChipBase. Only the henhouse receives the birth pattern id. Only conveyor
 * belts and fox paths receive the group info, and fox paths use the generic ChipPathBase class.
 */
using IxneLix.Common.Config;

namespace IxneLix.Common.Game
{
    public static class ChipFactory
    {
	    public static ICellChip New(PBChip data, int grade, uint birthPatternId = 0, PBGroupInfo groupInfo = null)
	    {
		    // data must be non-null, since its type is read directly.
		    switch (data.chip_type)
		    {
			    case EChipType.CT_Color:
				    return new ChipColor(data, grade);
			    case EChipType.CT_Bonus:
				    return new ChipBonus(data, grade);
			    case EChipType.CT_Block:
				    return new Block(data, grade);
			    case EChipType.CT_Wall:
				    return new ChipWall(data, grade);
			    case EChipType.CT_Leaves:
				    return new ChipLeaves(data, grade);
			    case EChipType.CT_Foam:
				    return new ChipFoam(data, grade);
			    case EChipType.CT_ConveyorBelt:
				    return new ChipConveyorBelt(data, grade, groupInfo);
			    case EChipType.CT_Jelly:
				    return new ChipJelly(data, grade);
			    case EChipType.CT_HairBall:
				    return new ChipHairBall(data, grade);
			    case EChipType.CT_Letter:
				    return new ChipLetter(data, grade);
			    case EChipType.CT_Henhouse:
				    return new ChipHenhouse(data, grade, birthPatternId);
			    case EChipType.CT_Fox:
				    return new ChipFox(data, grade);
			    case EChipType.CT_FoxPath:
				    return new ChipPathBase(data, grade, groupInfo);
			    case EChipType.CT_FoxEnergy:
				    return new ChipFoxEnergy(data, grade);
			    case EChipType.CT_Champagne:
				    return new ChipChampagne(data, grade);
			    case EChipType.CT_SuperHairBall:
				    return new ChipSuperHairBall(data, grade);
			    case EChipType.CT_Flip:
				    return new ChipFlipBoard(data, grade);
			    default:
				    return new ChipBase(data, grade);
		    }
	    }
    }
}
