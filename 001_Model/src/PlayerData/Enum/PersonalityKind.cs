/*
 * Lists personalities Normal = 1 to Freedom = 9 between Invalid = 0 and Other = 10, whose label is
 * just a dash.
 */
using Common;
using System;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 性格
	/// </summary>
	public enum PersonalityKind
	{
		/*--------------------------------------------------------
		 * ２重性格
		 *--------------------------------------------------------*/
		[ResourceStringEnum("無効値")]
		Invalid		= 0,		// 無効値
		[ResourceStringEnum("ふつう")]
		Normal		= 1,		// ふつう
		[ResourceStringEnum("熱血")]
		Dashing		= 2,		// 熱血
		[ResourceStringEnum("真面目")]
		Serious		= 3,		// 真面目
		[ResourceStringEnum("のんき")]
		Jaunty		= 4,		// のんき
		[ResourceStringEnum("やんちゃ")]
		Blonde		= 5,		// やんちゃ

		[ResourceStringEnum("陽気")]
		Merry		= 6,		// 陽気
		[ResourceStringEnum("ドジ")]
		Fool		= 7,		// ドジ
		/// <summary>
		/// Genius is the one real personality given a second, English string, Loneliness, which
		/// matches its label rather than its name.
		/// </summary>
		[ResourceStringEnum("孤高", "Loneliness")]
		Genius		= 8,		// 孤高
		[ResourceStringEnum("天衣無縫")]
		Freedom		= 9,		// 天衣無縫
		[ResourceStringEnum("-", "-")]
		Other		= 10,		// その他
	}
}
