using Common;
using System;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// ステータス
	/// </summary>
	public enum StatusKind
	{
		/// <summary>
		/// 0 is the best condition, and each higher value is worse, up to Worst at 4.
		/// </summary>
		[ResourceStringEnum("超バッチリ")]
		Greate	= 0,	// 超バッチリ
		[ResourceStringEnum("バッチリ")]
		Good	= 1,	// バッチリ
		[ResourceStringEnum("普通")]
		Normal	= 2,	// 普通
		[ResourceStringEnum("少し低下")]
		Bad		= 3,	// 少し低下
		[ResourceStringEnum("最悪")]
		Worst	= 4,	// 最悪
	}
}
