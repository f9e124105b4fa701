using System;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 今回の試合はどの用途で使いたいか
	/// </summary>
	public enum UseKind
	{
		/// <summary>
		/// Normal is 0, the value when no use is set.
		/// </summary>
		Normal,				// 通常
		NoChange,			// 変更なし
		PosChange,			// ポジション固定
		Hitter,				// 打順固定
		Runner,				// 走順固定
		Defense,			// 主守備固定
		NoChangeForPitcher,	// 投手である事以外の変更なし
	}
}
