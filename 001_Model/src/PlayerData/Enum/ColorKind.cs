using System;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 色
	/// </summary>
	public enum ColorKind
	{
		/// <summary>
		/// Transparent is 0, so an unset ColorKind reads as transparent.
		/// </summary>
		Transparent,	// 透明
		White,			// 白
		Silver,			// 銀
		Gray,			// 灰
		Black,			// 黒
		Red,			// 赤
		Maroon,			// 栗
		Yellow,			// 黄
		Olive,			// オリーブ
		Lime,			// ライム
		Green,			// 緑
		Aqua,			// 水
		Teal,			// 青緑
		Blue,			// 青
		Navy,			// 紺色
		Fuchsia,		// フーシャ
		Purple,			// 紫
	}
}
