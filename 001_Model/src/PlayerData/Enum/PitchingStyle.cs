using Common;
using System;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 投法
	/// </summary>
	public enum PitchingStyle
	{
		/// <summary>
		/// OverThrow is 0, so an unset style reads as overhand.
		/// </summary>
		[ResourceStringEnum("上投", "Over")]
		OverThrow	= 0,		// 上投げ
		[ResourceStringEnum("横投", "Side")]
		SideThrow	= 1,		// 横投げ
		[ResourceStringEnum("下投", "Under")]
		UnderThrow	= 2,		// 下投げ
	}
}
