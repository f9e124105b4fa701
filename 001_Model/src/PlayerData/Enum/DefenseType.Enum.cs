/*
 * Numbers the fielding positions with the usual scorebook numbers, Pitcher = 1 to Right = 9, each
 * tagged with a Japanese label and a short code such as 1B.
 */
using Common;
using System;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 術の種類
	/// </summary>
	public enum DefenseType
	{
		[ResourceStringEnum("無効値")]
		Invalid		= 0,	//無効値
		[ResourceStringEnum("投手", "P")]
		Pitcher		= 1,	//投手
		[ResourceStringEnum("捕手", "C")]
		Catcher		= 2,	//捕手
		[ResourceStringEnum("一塁手", "1B")]
		First		= 3,	//一塁手
		[ResourceStringEnum("二塁手", "2B")]
		Second		= 4,	//二塁手
		[ResourceStringEnum("三塁手", "3B")]
		Third		= 5,	//三塁手
		[ResourceStringEnum("遊撃手", "SS")]
		Short		= 6,	//遊撃手
		[ResourceStringEnum("左翼手", "LF")]
		Left		= 7,	//左翼手
		[ResourceStringEnum("中堅手", "CF")]
		Center		= 8,	//中堅手
		[ResourceStringEnum("右翼手", "RF")]
		Right		= 9,	//右翼手
		/// <summary>
		/// Infielder and Outfielder stand for groups of positions rather than single places, so
		/// they come after the nine scorebook numbers.
		/// </summary>
		[ResourceStringEnum("内野手", "IF")]
		Infielder	= 10,	//内野手
		[ResourceStringEnum("外野手", "OF")]
		Outfielder	= 11,	//外野手
		[ResourceStringEnum("すべて", "All")]
		All			= 12,	// どのポジションにも適正がないことを防ぐために作成
		[ResourceStringEnum("なし", "Non")]
		Nothing		= 13,   // ポジションチェンジがない
	}
}
