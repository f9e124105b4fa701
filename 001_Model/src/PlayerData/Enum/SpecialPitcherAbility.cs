/*
 * Numbers the pitcher special abilities in the same way as the fielder list, each with a short
 * label and a description of its effect. Nothing = 0 and Invalid = 25 frame abilities 1 to 24,
 * with drawbacks at 14–20 between two runs of bonuses.
 */
using Common;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 特殊能力のIDのenum
	/// </summary>
	public enum SpecialPitcherAbility
	{
		[ResourceStringEnum("特殊能力なし")]
		[DescriptionEnum("特殊能力なし", "Nothing")]
		Nothing					= 0,

		[ResourceStringEnum("ピンチ○")]
		[DescriptionEnum("ランナーが得点圏にいる場合に制球が＋1。")]
		Pinch					= 1,

		[ResourceStringEnum("奪三振")]
		[DescriptionEnum("2ストライクに追い込んだ場合に直球が＋1、変化球が＋1。")]
		GetStrikeOut			= 2,

		[ResourceStringEnum("3ボール○")]
		[DescriptionEnum("3ボールの場合に失投しなくなる。")]
		ThreeBall				= 3,

		[ResourceStringEnum("三塁ランナー○")]
		[DescriptionEnum("三塁ランナーがいる場合に制球が＋3。")]
		ThirdRunner				= 4,

		[ResourceStringEnum("逆境○")]
		[DescriptionEnum("7回以降に負けている場合に直球が＋3、変化球が＋3。")]
		Adversity				= 5,

		[ResourceStringEnum("延長戦○")]
		[DescriptionEnum("延長戦の場合に直球が＋3、変化球が＋3。")]
		ExtraInnings			= 6,

		[ResourceStringEnum("最終回○")]
		[DescriptionEnum("9回の場合に直球が＋5、変化球が＋5。")]
		LastInning				= 7,

		[ResourceStringEnum("決勝戦○")]
		[DescriptionEnum("予選決勝と甲子園決勝の場合に直球が＋2、変化球が＋2。")]
		FinalMatch				= 8,

		[ResourceStringEnum("フルカウント○")]
		[DescriptionEnum("フルカウントの場合に制球が＋10。")]
		FullCount				= 9,

		/// <summary>
		/// The bonus steps with innings pitched, +1 from the fifth, +2 from the seventh and +3 from
		/// the ninth; the second line counts a reliever from entry, so a reliever's fifth inning
		/// pitched earns +1 whatever the game inning.
		/// </summary>
		[ResourceStringEnum("尻上がり")]
		[DescriptionEnum("尻上がりに直球と変化球がアップ。5回から＋1、7回から＋2、9回から＋3。\r\n(先発でなくリリーフの場合でも、登板時点からの投球回で判定して同じ効果あり)")]
		Rising					= 10,

		[ResourceStringEnum("クイック○")]
		[DescriptionEnum("ランナーの盗塁時のリード距離が2m小さくなり、盗塁されにくくなる。")]
		QuickThrow				= 11,

		[ResourceStringEnum("回復○")]
		[DescriptionEnum("試合後のスタミナの回復量が通常よりも10%多く回復する。")]
		Recovery				= 12,

		/// <summary>
		/// SoulPitch trades stamina for stuff: four times the usual stamina use for +3 to both
		/// fastball and breaking balls.
		/// </summary>
		[ResourceStringEnum("一球入魂")]
		[DescriptionEnum("スタミナ4倍消費で直球・変化球が＋3。")]
		SoulPitch				= 13,

		/// <summary>
		/// Rehabilitation repeats the fielder entry's label and text but is 14 here, not 25, so the
		/// two enums cannot be matched by number.
		/// </summary>
		[ResourceStringEnum("リハビリ中")]
		[DescriptionEnum("リハビリ中のため、試合と練習ができない。")]
		Rehabilitation			= 14,

		[ResourceStringEnum("終盤×")]
		[DescriptionEnum("7回以降に直球・変化球・制球が－1。")]
		BadLastStage			= 15,

		[ResourceStringEnum("制球×")]
		[DescriptionEnum("過去のケガの影響で細かな制球ができない。制球の練習不可。")]
		BadControl				= 16,

		/// <summary>
		/// Lead distances are in meters: CheckRunnerYips adds 4 to the first-base runner's lead,
		/// ClutchPitcher adds 2, and QuickThrow takes 2 off the lead on a steal.
		/// </summary>
		[ResourceStringEnum("一塁牽制×")]
		[DescriptionEnum("イップスのため一塁牽制ができない。一塁ランナーのリード距離が4m大きくなる。")]
		CheckRunnerYips			= 17,

		[ResourceStringEnum("野手能力×")]
		[DescriptionEnum("投手としての成長に全てを費やす。野手能力の練習不可。")]
		BadFielderAbility		= 18,

		[ResourceStringEnum("接戦×")]
		[DescriptionEnum("イップスのため、7回以降で2点差以内の接戦時に、直球・変化球が－4。")]
		CloseGameYips			= 19,

		[ResourceStringEnum("30球限定")]
		[DescriptionEnum("1試合で30球までしか投球できない。スタミナ練習不可。")]
		LimitedPitch			= 20,

		[ResourceStringEnum("終盤○")]
		[DescriptionEnum("7回以降に直球・変化球・制球が＋1。")]
		LastStage				= 21,

		/// <summary>
		/// ClutchPitcher mixes a drawback with a late-inning bonus; its description holds a CRLF
		/// and shows as two lines.
		/// </summary>
		[ResourceStringEnum("ｸﾗｯﾁﾋﾟｯﾁｬｰ")]
		[DescriptionEnum("一塁牽制がワンバンなので一塁ランナーのリード距離が2m大きくなる。\r\n7回以降で得点圏の場合に直球・変化球が＋2。")]
		ClutchPitcher			= 22,

		[ResourceStringEnum("全回復")]
		[DescriptionEnum("試合後のスタミナが全回復する。")]
		FullRecovery			= 23,

		[ResourceStringEnum("接戦○")]
		[DescriptionEnum("7回以降で2点差以内の接戦時に、直球が＋2、変化球が＋2。")]
		CloseGame				= 24,

		/// <summary>
		/// Invalid closes the list at 25 with empty description strings.
		/// </summary>
		[ResourceStringEnum("無効な値")]
		[DescriptionEnum("", "")]
		Invalid					= 25,
	}
}
