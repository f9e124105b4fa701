/*
 * Numbers the fielder special abilities, each member carrying a short label and a description that
 * states its effect in play. Nothing = 0 and Invalid = 41 frame the real abilities 1 to 40;
 * bonuses sit mainly at 1–24 and 35–40 and drawbacks at 25–34, though DefenseLength at 24 also
 * carries a −6 penalty.
 */
using Common;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 特殊能力のIDのenum
	/// </summary>
	public enum SpecialFielderAbility
	{
		/// <summary>
		/// Nothing and Invalid are the only members that pass two strings to DescriptionEnum; for
		/// Invalid both are empty.
		/// </summary>
		[ResourceStringEnum("特殊能力なし")]
		[DescriptionEnum("特殊能力なし", "Nothing")]
		Nothing				=  0,

		[ResourceStringEnum("連打○")]
		[DescriptionEnum("前の打者がヒットを打った場合にミートが＋3。")]
		ConsecutiveHits		=  1,

		[ResourceStringEnum("先頭打者○")]
		[DescriptionEnum("その回の先頭打者の場合にミートが＋3。")]
		FirstBatter			=  2,

		[ResourceStringEnum("チャンス○")]
		[DescriptionEnum("得点圏にランナーがいる場合にミートが＋3。")]
		Chance				=  3,

		[ResourceStringEnum("4番○")]
		[DescriptionEnum("打順が4番で[長打狙い]をした場合にパワーが＋4。")]
		BattingOrder4		=  4,

		[ResourceStringEnum("8番○")]
		[DescriptionEnum("打順が8番で[長打狙い]をした場合にパワーが＋6。")]
		BattingOrder8		=  5,

		[ResourceStringEnum("2ストライク○")]
		[DescriptionEnum("2ストライクに追い込まれた場合にパワーが＋6。")]
		TwoStrike			=  6,

		[ResourceStringEnum("逆境○")]
		[DescriptionEnum("7回以降に負けている場合にミートが＋6。")]
		Adversity			=  7,

		[ResourceStringEnum("決勝点男")]
		[DescriptionEnum("得点圏のランナーを返すと勝ち越しになる場合にミートが＋6。")]
		DecisiveRun			=  8,

		[ResourceStringEnum("決勝戦○")]
		[DescriptionEnum("予選決勝か甲子園決勝の場合にパワーが＋6。")]
		FinalMatch			=  9,

		[ResourceStringEnum("延長戦○")]
		[DescriptionEnum("延長戦の場合にパワーが＋12")]
		ExtraInnings		= 10,

		[ResourceStringEnum("サヨナラ男")]
		[DescriptionEnum("本塁打を打てばサヨナラ勝ちになる場合にパワーが＋12。")]
		WalkOff				= 11,

		/// <summary>
		/// FullBase gives by far the largest flat bonus among entries 1 to 11: +30 meet, against +3
		/// to +12 for the others.
		/// </summary>
		[ResourceStringEnum("満塁男")]
		[DescriptionEnum("満塁の場合にミートが＋30。")]
		FullBase			= 12,

		[ResourceStringEnum("右打ち○")]
		[DescriptionEnum("ゴロの打球を打った場合に一二塁間を抜く強い打球を打つ確率が上がる。")]
		HitTheOtherWay		= 13,

		[ResourceStringEnum("プルヒッター")]
		[DescriptionEnum("ゴロでもフライでもベース際に引っ張る強い打球が多くなる。")]
		PullHitter			= 14,

		[ResourceStringEnum("ｱﾍﾞﾚｰｼﾞﾋｯﾀｰ")]
		[DescriptionEnum("ミートが常に＋3。打球がゴロになりやすい([長打狙い]の場合もゴロになりやすい)。")]
		AverageHitter		= 15,

		[ResourceStringEnum("パワーヒッター")]
		[DescriptionEnum("パワーが常に＋2。打球がフライになりやすい([転がせ]の場合もフライになりやすい)。")]
		PowerHitter			= 16,

		[ResourceStringEnum("バント○")]
		[DescriptionEnum("バントの場合に智力が＋6。")]
		Bunt				= 17,

		[ResourceStringEnum("エンドラン○")]
		[DescriptionEnum("エンドランの場合にミートが＋8。")]
		HitAndRun			= 18,

		[ResourceStringEnum("キャッチャー○")]
		[DescriptionEnum("智力が低くても捕手としてのリードと守備シフトが智力Aと同じになる。")]
		Catcher				= 19,

		[ResourceStringEnum("送球○")]
		[DescriptionEnum("捕球から送球するまでの時間が早くなる。ただし捕手は対象外。")]
		Throwing			= 20,

		[ResourceStringEnum("レーザービーム")]
		[DescriptionEnum("外野からの送球速度アップ。守備力＋8相当。")]
		LaserBeam			= 21,

		[ResourceStringEnum("代打○")]
		[DescriptionEnum("代打で出場した場合にミートが＋4、パワーが＋4。")]
		PinchHitter			= 22,

		[ResourceStringEnum("盗塁○")]
		[DescriptionEnum("盗塁時のスタートが大幅に早くなり(7m分)、盗塁が成功しやすい。")]
		StolenBase			= 23,

		/// <summary>
		/// By the description, the 1.5 m range gain is tripled in the outfield to about 4.5 m, paid
		/// for with −6 meet and power.
		/// </summary>
		[ResourceStringEnum("守備範囲広い")]
		[DescriptionEnum("守備範囲が1.5mくらい広くなる(外野の場合は3倍の効果)。代わりにミート・パワーが－6。")]
		DefenseLength		= 24,

		/// <summary>
		/// From Rehabilitation through BadChance = 34 every entry is a drawback, such as a practice
		/// ban or a penalty; Rehabilitation bars both games and practice.
		/// </summary>
		[ResourceStringEnum("リハビリ中")]
		[DescriptionEnum("リハビリ中のため、試合と練習ができない。")]
		Rehabilitation		= 25,

		[ResourceStringEnum("終盤×")]
		[DescriptionEnum("7回以降に全ての野手能力が－1。")]
		BadLastStage		= 26,

		[ResourceStringEnum("打撃×")]
		[DescriptionEnum("打撃センスがなく打撃が上達しない。ミート・パワーの練習不可。")]
		BadBatting			= 27,

		[ResourceStringEnum("パワー×")]
		[DescriptionEnum("筋肉がつきにくい体質で長打が打てない。パワーの練習不可。")]
		BadPower			= 28,

		[ResourceStringEnum("智力×")]
		[DescriptionEnum("筋肉バカなので難しいことが理解できない。智力の練習不可。")]
		BadWisdom			= 29,

		[ResourceStringEnum("走力×")]
		[DescriptionEnum("中学時代に重い足のケガあり。走力の練習不可。")]
		BadRun				= 30,

		[ResourceStringEnum("捕球×")]
		[DescriptionEnum("イップスのため、守備の捕球時にエラーしやすい。")]
		BadCatch			= 31,

		[ResourceStringEnum("送球×")]
		[DescriptionEnum("過去のケガの影響で全力で送球できない(送球速度は-14)")]
		BadThrow			= 32,

		[ResourceStringEnum("スタメン×")]
		[DescriptionEnum("2打席目以降はミート・パワーが－10。守備力の練習不可。")]
		BadStartMember		= 33,

		[ResourceStringEnum("チャンス×")]
		[DescriptionEnum("イップスのため、得点圏でミート・パワーが－4。")]
		BadChance			= 34,

		/// <summary>
		/// LastStage mirrors BadLastStage = 26, with +1 instead of −1 from the seventh inning on,
		/// and opens the second run of bonuses up to 40.
		/// </summary>
		[ResourceStringEnum("終盤○")]
		[DescriptionEnum("7回以降に全ての野手能力が＋1。")]
		LastStage			= 35,

		[ResourceStringEnum("安打製造機")]
		[DescriptionEnum("打球がゴロか低弾道のライナーになりやすい([転がせ]でもライナーになる)。")]
		HitMachine			= 36,

		[ResourceStringEnum("走塁○")]
		[DescriptionEnum("ランナーとしての走塁時に、走力が＋2。")]
		BaseRunning			= 37,

		/// <summary>
		/// DefenseArtisan is a smaller, penalty-free form of DefenseLength: 0.7 m, or about 2.1 m
		/// in the outfield under the same tripling.
		/// </summary>
		[ResourceStringEnum("守備職人")]
		[DescriptionEnum("守備範囲が0.7mくらい広くなる(外野の場合は3倍の効果)。")]
		DefenseArtisan		= 38,

		/// <summary>
		/// The description holds a CRLF, so it shows as two lines; the second line describes a
		/// team-wide +3 meet and wisdom while this player waits as a pinch hitter late in a losing
		/// game.
		/// </summary>
		[ResourceStringEnum("代打の神")]
		[DescriptionEnum("代打の場合にミート・パワーが＋15、打ち損じが少ない。2打席目以降はミート・パワーが－10。\r\n7回以降で負けている場合、この選手が代打に控えていれば全員のミートと智力が＋3。")]
		PinchHitterGod		= 39,

		[ResourceStringEnum("終盤チャンス○")]
		[DescriptionEnum("7回以降で得点圏にランナーがいる場合にミートが＋10。")]
		LastStageChance		= 40,

		/// <summary>
		/// Values are explicit, so a new ability needs a number not already used; 41 is held by
		/// Invalid, whose description strings are empty.
		/// </summary>
		[ResourceStringEnum("無効な値")]
		[DescriptionEnum("", "")]
		Invalid				= 41,
	}
}
