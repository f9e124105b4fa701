/*
 * Names tournament bracket line pieces: five line kinds, each in plain, win and lose forms, fill
 * 1–15 in threes, with None = 0 and Victory = 16.
 */
namespace Model.UserKoshien.Enum
{
	public enum TournamentVisualKind
	{
		None				= 0,
		FirstTopLine		= 1,
		FirstTopLine_Win	= 2,
		FirstTopLine_Lose	= 3,
		FirstBottomLine		= 4,
		FirstBottomLine_Win	= 5,
		FirstBottomLine_Lose= 6,
		NextTopLine			= 7,
		NextTopLine_Win		= 8,
		NextTopLine_Lose	= 9,
		NextBottomLine		= 10,
		NextBottomLine_Win	= 11,
		NextBottomLine_Lose	= 12,
		VerticalLine		= 13,
		VerticalLine_Win	= 14,
		VerticalLine_Lose	= 15,
		Victory				= 16,
	}
}
