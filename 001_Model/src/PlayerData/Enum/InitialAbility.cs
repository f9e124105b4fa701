/*
 * Ranks starting ability from G = 1, labelled all G, up to D = 4, labelled genius; Non = 0 has an
 * empty label.
 */
using Common;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// 初期能力値ランク
	/// </summary>
	public enum InitialAbility
	{
		[ResourceStringEnum("")]
		Non		= 0,
		[ResourceStringEnum("オールG", "AllG")]
		G		= 1,
		[ResourceStringEnum("努力型", "Effort")]
		F		= 2,
		[ResourceStringEnum("普通型", "Normal")]
		E		= 3,
		[ResourceStringEnum("天才", "Genius")]
		D		= 4,
	}
}
