using Common;
using System;

namespace Model.Game.Enum
{
	/// <summary>
	/// 1Pから3P、2Pから3P、3Pから1P、CPU対2P・3P、4Pを敵とした時の5人、5Pを敵とした時の5人、それ以外のチームに分けられる
	/// CPUが操作するのは、CPU対2P・3Pと通信の時は5Pを敵とした時の5人 と それ以外のチーム
	/// </summary>
	public enum TeamNumber
	{
		/// <summary>
		/// 無効値
		/// </summary>
		s000,

		/// <summary>
		/// 1P選手から見た自チーム
		/// </summary>
		s001,

		/// <summary>
		/// 1P選手から見た敵チーム
		/// </summary>
		s002,

		/// <summary>
		/// 2P選手から見た自チーム
		/// </summary>
		[ResourceStringEnum("マンキン")]
		s003,

		/// <summary>
		/// 2P選手から見た敵チーム
		/// </summary>
		[ResourceStringEnum("たれぞう")]
		s004,

		/// <summary>
		/// 3P選手から見た自チーム
		/// </summary>
		[ResourceStringEnum("ろくブル")]
		s005,

		/// <summary>
		/// 3P選手から見た敵チーム
		/// </summary>
		[ResourceStringEnum("ヒカ碁")]
		s006,

		/// <summary>
		/// available:4P選手から見た自チーム, CPU:CPU対2P・3Pの時の自チームと通信時の3番目に見ているチーム
		/// </summary>
		[ResourceStringEnum("封神演義")]
		s007,

		/// <summary>
		/// available:4P選手から見た敵チーム, CPU:CPU対2P・3Pの時の敵チームと通信時の3番目に見ているチーム
		/// </summary>
		[ResourceStringEnum("青眼の白龍")]
		s008,

		/// <summary>
		/// 対2Pの時に2P,3P側のチームになる。通信では3P以外の立場によって使用する番目がかわる
		/// </summary>
		[ResourceStringEnum("キャプツバ")]
		s011,

		/// <summary>
		/// 対2Pの時にCPU,1P側のチームになる。通信では他PCの最後に見ているチームになる
		/// </summary>
		[ResourceStringEnum("デスノ")]
		s012,

		/// <summary>
		/// 通信と4人が敵同士の時は5P側のチーム
		/// </summary>
		[ResourceStringEnum("小松")]
		s013,

		/// <summary>
		/// From s014 on there is no summary; the value is still its position in the list, not the
		/// digits in the name, so s014 is 12.
		/// </summary>
		[ResourceStringEnum("ぬーぼー")]
		s014,

		[ResourceStringEnum("北斗")]
		s015,

		[ResourceStringEnum("ニコガク")]
		s016,

		/// <summary>
		/// 通信と対2Pの時に3Pが最初に見るチーム
		/// </summary>
		[ResourceStringEnum("黒バス")]
		s021,

		/// <summary>
		/// 対2Pの時にCPUが最初に見るチーム
		/// </summary>
		[ResourceStringEnum("テニプリ")]
		s022,

		/// <summary>
		/// Values keep counting on from s022 (16), so sk021 is 17 and sk042 is 29; inserting or
		/// reordering any member shifts every value after it.
		/// </summary>
		[ResourceStringEnum("ジョジョ 2部")]
		sk021,

		[ResourceStringEnum("ジョジョ 6部")]
		sk022,

		[ResourceStringEnum("銀さん")]
		sk023,

		[ResourceStringEnum("ハンター")]
		sk024,

		[ResourceStringEnum("星矢")]
		sk025,

		[ResourceStringEnum("ブリーチ")]
		sk026,

		[ResourceStringEnum("スグル")]
		sk031,

		[ResourceStringEnum("ナルト")]
		sk032,

		[ResourceStringEnum("ジョジョ 4部")]
		sk033,

		[ResourceStringEnum("ジョジョ 5部")]
		sk034,

		[ResourceStringEnum("るろ剣")]
		sk035,

		[ResourceStringEnum("ドラゴボ")]
		sk041,

		[ResourceStringEnum("ジョジョ 3部")]
		sk042,

		/// <summary>
		/// v001 is 30 and v022 is 43, continuing straight on from sk042 with no gap.
		/// </summary>
		[ResourceStringEnum("おれフィー")]
		v001,

		[ResourceStringEnum("メジャー")]
		v002,

		[ResourceStringEnum("ふしぎ遊戯")]
		v003,

		[ResourceStringEnum("進撃")]
		v004,

		[ResourceStringEnum("CLAMP")]
		v005,

		[ResourceStringEnum("らんま")]
		v006,

		[ResourceStringEnum("コナン")]
		v011,

		[ResourceStringEnum("タッチ")]
		v012,

		[ResourceStringEnum("弱ペダ")]
		v013,

		[ResourceStringEnum("ダイヤ")]
		v014,

		[ResourceStringEnum("バキ")]
		v015,

		[ResourceStringEnum("一歩")]
		v016,

		[ResourceStringEnum("ドカベン")]
		v021,

		[ResourceStringEnum("はがれん")]
		v022,

		/// <summary>
		/// セーラームーンの全員の能力の良い所を考えた勇気チーム
		/// </summary>
		[ResourceStringEnum("セーラー")]
		vk021,

		/// <summary>
		/// 対SAOの対戦相手チーム
		/// </summary>
		[ResourceStringEnum("SAO")]
		vk022,

		/// <summary>
		/// 対とあるの対戦相手チーム
		/// </summary>
		[ResourceStringEnum("とある")]
		vk023,

		/// <summary>
		/// 対物語の対戦相手チーム
		/// </summary>
		[ResourceStringEnum("物語")]
		vk024,

		/// <summary>
		/// 対まどかの対戦相手チーム
		/// </summary>
		[ResourceStringEnum("まどか")]
		vk025,

		/// <summary>
		/// 対フェイトの対戦相手チーム
		/// </summary>
		[ResourceStringEnum("フェイト")]
		vk031,

		/// <summary>
		/// 対なのはの対戦相手チーム
		/// </summary>
		[ResourceStringEnum("なのは")]
		vk032,

		/// <summary>
		/// 対アイアンの対戦相手チーム
		/// </summary>
		[ResourceStringEnum("アイアン")]
		vk033,

		/// <summary>
		/// 対エヴァの対戦相手チーム
		/// </summary>
		[ResourceStringEnum("エヴァ")]
		vk034,

		/// <summary>
		/// 対ガンダムの対戦相手チーム
		/// </summary>
		[ResourceStringEnum("ガンダム")]
		vk035,

		/// <summary>
		/// チュートリアル試合(イージーモード)の対戦相手チーム
		/// Appended after vk035 so the stored values of the members above do not shift.
		/// </summary>
		s010,

		/// <summary>
		/// ユーザー甲子園の組み合わせを埋めるチーム
		/// </summary>
		sk028,

		/// <summary>
		/// ユーザー甲子園の組み合わせを埋めるチーム(sk041の後)
		/// </summary>
		sk029,
	}
}
