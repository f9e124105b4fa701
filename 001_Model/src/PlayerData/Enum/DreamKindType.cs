/*
 * Sorts DreamKind values into four broad DreamKindType groups and picks a random DreamKind from a
 * personality. GetDreamKindType splits DreamKind by hundreds. GetDreamKindForPersonality uses the
 * same bands: it first rolls a group from per-personality percentages, then draws a concrete
 * DreamKind from that group's numeric range. The concrete draw also reads
 * EVManager.Instance.SumKoshienCount, so the result depends on that shared game state as well as
 * on RandomCreator.
 */
using System;
using Common;
using Model.Event;

namespace Model.PlayerData.Enum
{
	/// <summary>
	/// DreamKindの種類タイプ
	/// </summary>
	public enum DreamKindType
	{
		[ResourceStringEnumAttribute("st163")] //一般職
		NormalJob = 0,
		[ResourceStringEnumAttribute("st164")] //異性にもてたい
		LovedByGirls,
		[ResourceStringEnumAttribute("st165")] //プロ選手になりたい
		BeProfessional,
		[ResourceStringEnumAttribute("st166")] //甲子園出場を目指す
		AimingKoshien,
	}

    public static class DreamKindTypeHelper
    {
        /// <summary>
        /// DreamKindに対応したDreamKindTypeを返す
        /// </summary>
        /// <param name="dreamKind">夢のパターン</param>
        /// <returns>夢タイプ</returns>
        public static DreamKindType GetDreamKindType(DreamKind dreamKind)
        {
            //一般職
            if ((int)dreamKind < 100)
            {
                // Bands run in hundreds: below 100 (negatives included) is NormalJob, 100–199 is
                // LovedByGirls, 200–299 is BeProfessional, and 300 or more falls through to
                // AimingKoshien; for example 150 fails this test and returns at the next one.
                return DreamKindType.NormalJob;
            }
            //異性にモテる
            if ((int)dreamKind < 200)
            {
                return DreamKindType.LovedByGirls;
            }
            //プロ選手
            if ((int)dreamKind < 300)
            {
                return DreamKindType.BeProfessional;
            }
            //甲子園
            return DreamKindType.AimingKoshien;
        }

        /// <summary>
        /// PersonalityKindに対応したDreamKindを返す
        /// 乱数による判定
        /// </summary>
        public static DreamKind GetDreamKindForPersonality(PersonalityKind personalityKind)
        {
            //結婚、プロ野球、甲子園
            int marryPercent = 0;
            int probaPercent = 0;
            int koushiPercent = 0;
            // Each personality sets three percentages, and any roll at or above their sum goes to
            // NormalJob; Genius puts all 100 on pro, so a roll below 100 lands on BeProfessional.
            switch (personalityKind)
            {
                case PersonalityKind.Normal:
                    marryPercent = 20;
                    probaPercent = 10;
                    koushiPercent = 20;
                    break;

                case PersonalityKind.Dashing:
                    marryPercent = 40;
                    probaPercent = 20;
                    koushiPercent = 40;
                    break;

                case PersonalityKind.Jaunty:
                case PersonalityKind.Blonde:
                case PersonalityKind.Merry:
                    marryPercent = 25;
                    probaPercent = 0;
                    koushiPercent = 25;
                    break;

                case PersonalityKind.Fool:
                    marryPercent = 40;
                    probaPercent = 20;
                    koushiPercent = 40;
                    break;

                case PersonalityKind.Genius:
                    marryPercent = 0;
                    probaPercent = 100;
                    koushiPercent = 0;
                    break;

                case PersonalityKind.Freedom:
                    marryPercent = 20;
                    probaPercent = 50;
                    koushiPercent = 20;
                    break;

                // Serious keeps all three at zero, so any roll of zero or more ends in NormalJob.
                case PersonalityKind.Serious:
                    break;

                // Personalities not listed above stop with an exception instead of falling back to
                // a dream.
                default:
                    throw new System.Exception("Invalid PersonalityKind");
            }

            //乱数で判定
            DreamKindType dreamKindType;
            int randomValue = RandomCreator.GetPercentValue();
            // The percentages stack into cumulative thresholds; for Normal (20, 10, 20) these are
            // 20, 30 and 50, so a roll of 25 gives BeProfessional and a roll of 50 or more gives
            // NormalJob.
            if (randomValue < marryPercent)
            {
                //結婚
                dreamKindType = DreamKindType.LovedByGirls;
            }
            else if (randomValue < marryPercent + probaPercent)
            {
                //プロ
                dreamKindType = DreamKindType.BeProfessional;
            }
            else if (randomValue < marryPercent + probaPercent + koushiPercent)
            {
                //甲子園
                dreamKindType = DreamKindType.AimingKoshien;
            }
            else
            {
                //一般職
                dreamKindType = DreamKindType.NormalJob;
            }
            
            //確定したDreamKindTypeからDreamKindを設定する
            DreamKind dreamKind;
            // Each group becomes a concrete DreamKind drawn from the same hundreds band that
            // GetDreamKindType reads back, so the two methods agree only while these start values
            // stay inside their bands.
            switch (dreamKindType)
            {
                case DreamKindType.NormalJob:
                    dreamKind = (DreamKind)RandomCreator.GetRandomValue(0, 0 + 15);
                    break;

                case DreamKindType.LovedByGirls:
                    // When SumKoshienCount is zero the draw starts at 100, otherwise at 101 with a
                    // wider span; the BeProfessional draw below shifts the same way.
                    dreamKind = ((EVManager.Instance.SumKoshienCount == 0)
                        ? (DreamKind)RandomCreator.GetRandomValue(100, 100 + 4)
                        : (DreamKind)RandomCreator.GetRandomValue(101, 101 + 7));
                    break;

                case DreamKindType.BeProfessional:
                    dreamKind = ((EVManager.Instance.SumKoshienCount == 0)
                        ? (DreamKind)RandomCreator.GetRandomValue(200, 200 + 2)
                        : (DreamKind)RandomCreator.GetRandomValue(201, 201 + 3));
                    break;

                case DreamKindType.AimingKoshien:
                    // AimingKoshien takes a fixed DreamKind instead of a random draw, chosen by
                    // whether SumKoshienCount is zero.
                    dreamKind = ((EVManager.Instance.SumKoshienCount == 0)
                        ? DreamKind.Koshien_Participation
                        : DreamKind.Koshien_Victory);
                    break;

                default:
                    throw new System.Exception("Invalid DreamKindype");
            }

            return dreamKind;
        }
    }
}
