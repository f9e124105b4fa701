namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 夢の種類のタイプ
	/// </summary>
	public enum DreamKindType
	{
		/// <summary>
		/// The order matches DreamKind in steps of 100: a DreamKind value divided by 100 gives this
		/// index, for example 203 / 100 = 2, BeProfessional.
		/// </summary>
		NormalJob,			// 通常の仕事
		LovedByGirls,		// 女子に愛されたい
		BeProfessional,		// プロになりたい
		AimingKoshien,		// 甲子園を目指す
	}
}
