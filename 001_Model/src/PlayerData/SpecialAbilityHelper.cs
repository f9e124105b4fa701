/*
 * Maps a resource string back to the SpecialFielderAbility or SpecialPitcherAbility whose default
 * string matches it. Each method tries an exact match first, then retries as a prefix match with
 * the last character dropped, and throws if both passes fail.
 */
using System;
using System.Xml.Serialization;

using Model.Game.Enum;
using Model.PlayerData.Enum;
using Common;

namespace Model.PlayerData
{
    /// <summary>
    /// SpecialAbilityに対するhelperクラス
    /// </summary>
    public class SpecialAbilityHelper
    {
		/// <summary>
		/// リソースの文字列からSpecialFielderAbilityを引っ張り出す処理
		/// 年度によって変更が加わりそう
		/// </summary>
		/// <param name="targetString">取り出したい文字列</param>
		/// <returns>特殊野手能力</returns>
		public static SpecialFielderAbility GetSpecialFielderAbility(string targetString)
		{
			// The exact pass checks values 0 through 40 in numeric order and returns the first
			// whose default string equals the input.
			for (int i = 0; i < 41; i++)
			{
				var ability = (SpecialFielderAbility)i;

				//完全一致
				if (ResourceStringEnumAttribute.GetDefaultStringValue(ability) == targetString)
				{
					return ability;
				}
			}

			//レベル違いの対応。レベル系の能力は髪の毛などの違いによるためエラーが発生しやすい
			var levelIrrevantString = targetString.Substring(0, targetString.Length - 1);//最後の1文字はLvを意味する数字なので

			// With the final level digit removed, the first value in numeric order whose string
			// starts with the rest wins, so an input at a level not in the resources still
			// resolves.
			for (int i = 0; i < 41; i++)
			{
				var ability = (SpecialFielderAbility)i;

				//レベル削除部分まで一致
				if (ResourceStringEnumAttribute.GetDefaultStringValue(ability).StartsWith(levelIrrevantString))
				{
					return ability;
				}
			}

			throw new Exception("Invalid SpecialFielderAbility=" + targetString);
		}

		/// <summary>
		/// リソースの文字列からSpecialPitcherAbilityを引っ張り出す処理
		/// 年度によって変更が加わりそう
		/// </summary>
		/// <param name="targetString">取り出したい文字列</param>
		/// <returns>特殊投手能力</returns>
		public static SpecialPitcherAbility GetSpecialPitcherAbility(string targetString)
		{
			// Same two passes as the fielder lookup, over values 0 through 24.
			for (int i = 0; i < 25; i++)
			{
				var ability = (SpecialPitcherAbility)i;

				//完全一致
				if (ResourceStringEnumAttribute.GetDefaultStringValue(ability) == targetString)
				{
					return ability;
				}
			}

			//レベル違いの対応。レベル系の能力は髪の毛などの違いによるためエラーが発生しやすい
			var levelIrrevantString = targetString.Substring(0, targetString.Length - 1);//最後の1文字はLvを意味する数字なので

			for (int i = 0; i < 25; i++)
			{
				var ability = (SpecialPitcherAbility)i;

				//レベル削除部分まで一致
				if (ResourceStringEnumAttribute.GetDefaultStringValue(ability).StartsWith(levelIrrevantString))
				{
					return ability;
				}
			}

			throw new Exception("Invalid SpecialPitcherAbility=" + targetString);
		}
    }
}
