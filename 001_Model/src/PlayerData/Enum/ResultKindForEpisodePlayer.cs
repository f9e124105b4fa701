/*
 * Kinds of per-player game results an episode can count; every label but Invalid's, which has
 * none, holds a {0} slot for the count in .NET composite-format style.
 */
using Common;
using System;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 試合の成績の種類　- エピソードのプレイヤー結果
	/// </summary>
	public enum ResultKindForEpisodePlayer
	{
		Invalid = 0,			// 無効値

		[ResourceStringEnum("安打が{0}本")]
		Hit = 1,				// 安打{0}本

		[ResourceStringEnum("本塁打が{0}本")]
		HomeRun = 2,			// 本塁打{0}本

		[ResourceStringEnum("代打での安打が{0}本")]
		PinchHitterHit = 3,		// 代打での安打{0}本

		[ResourceStringEnum("補殺(ゴロをアウトにした数)が{0}回")]
		AssistOut = 4,			// 補殺(ゴロをアウトにした数){0}回

		[ResourceStringEnum("守備イニングが{0}回")]
		DefenseInning = 5,		// 守備イニング{0}回

		[ResourceStringEnum("投球回が{0}イニング")]
		ThrowInning = 6,		// 投球回{0}イニング
	}
}
