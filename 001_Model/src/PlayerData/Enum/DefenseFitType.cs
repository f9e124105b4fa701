using System;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 術が適正であるかの判定結果
	/// </summary>
	public enum DefenseFitType
	{
		/// <summary>
		/// NoFit is 0, so an unset result means not fit.
		/// </summary>
		NoFit,		// 無効値
		MostFit,	// 術が適正である（守備練習２倍）
		Fit,		// 術が適正である（守備練習に適正補正）
	}
}
