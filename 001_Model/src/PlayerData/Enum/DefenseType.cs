using System;
using System.Collections.Generic;

using Model.Game.Enum;
using Common;

namespace Model.PlayerData.Enum
{
#if DEFENSETYPE_REPEAT // the enum is built from DefenseType.Enum.cs (Invalid = 0 ... Nothing = 13); this repeat stays out of the build
    /// <summary>
    /// DefenseTypeに割り当てられているenum
    /// </summary>
    public enum DefenseType
    {
        [ResourceStringEnum("ev027")]
        Pitcher = 1,                //投手
        [ResourceStringEnum("ev028")]
        Catcher,                    //捕手
        [ResourceStringEnum("ev029")]
        First,                      //一塁手
        [ResourceStringEnum("ev030")]
        Second,                     //二塁手
        [ResourceStringEnum("ev031")]
        Third,                      //三塁手
        [ResourceStringEnum("ev032")]
        Short,                      //遊撃手
        [ResourceStringEnum("ev033")]
        Left,                       //左翼手
        [ResourceStringEnum("ev034")]
        Center,                    //中堅手
        [ResourceStringEnum("ev035")]
        Right,                      //右翼手
        [ResourceStringEnum("ev025")]
        Infielder,                  //内野手
        [ResourceStringEnum("ev026")]
        Outfielder,                 //外野手
        [ResourceStringEnum("ev036")]
        All,                        //すべて
        [ResourceStringEnum("ev045")]
        OffensiveSubstitute,        //攻撃代走
        [ResourceStringEnum("ev046")]
        DefensiveSuchstitute,       //守備代走
        [ResourceStringEnum("ev038")]
        Invalid,					//無効な値none

    }

#endif
    public static class DefenseTypeHelper
    {
        /// <summary>
        /// Infielder,Outfielderを除く、DefenseTypeリストを返します
        /// </summary>
        public static List<DefenseType> GetEnums
        {
            get
            {
                List<DefenseType> enumList = new List<DefenseType>();
                // Starts at 1 because Pitcher is the first member; stops at Right, so Infielder,
                // Outfielder, All and the substitute kinds are left out.
                for (var type = 1; type <= (int)DefenseType.Right; ++type)
                {
                    DefenseType defenseType = (DefenseType)type;
                    enumList.Add(defenseType);
                }
                return enumList;
            }
        }

        /// <summary>
        /// 指定したDefenseTypeが、指定したDefensePositionを許容しているかどうかを返します。
        /// </summary>
        /// <param name="position">DefensePosition</param>
        /// <param name="type">DefenseType</param>
        /// <returns>指定DefensePositionを許容しているかどうか</returns>
        public static bool FitDefensePosition(DefensePosition position, DefenseType type)
        {
            // A single position matches only its own DefenseType; the group types below widen
            // this.
            bool bFit = DefensePositionHelper.ConvertDefenseType(position) == type;

            // Infielder accepts any of the four infield positions, but not Pitcher or Catcher.
            if (type == DefenseType.Infielder)
            {
                if (position == DefensePosition.First ||
                    position == DefensePosition.Second ||
                    position == DefensePosition.Third ||
                    position == DefensePosition.Short)
                {
                    bFit = true;
                }
            }
            if (type == DefenseType.Outfielder)
            {
                if (position == DefensePosition.Right ||
                    position == DefensePosition.Center ||
                    position == DefensePosition.Left)
                {
                    bFit = true;
                }
            }
            // All fits every position, including Pitcher and Catcher.
            if (type == DefenseType.All)
            {
                bFit = true;
            }

            return bFit;
        }

        /// <summary>
        /// 指定の守備ポジションに最も適したDefenseTypeかどうか
        /// </summary>
        /// <param name="position">守備ポジション</param>
        /// <param name="type">器用さタイプ</param>
        /// <param name="subPos">補助ポジション(無くても可)</param>
        /// <returns>適役ならtrue</returns>
        public static bool MostFitDefensePosition(DefensePosition position, DefenseType type, DefenseType subPos = DefenseType.Invalid)
        {
            // Unlike FitDefensePosition, any infield type (for example Second) counts as best fit
            // for every infield position, not just its own.
            if (IsInFielder(type))
            {
                if (position == DefensePosition.First ||
                    position == DefensePosition.Second ||
                    position == DefensePosition.Third ||
                    position == DefensePosition.Short)
                {
                    return true;
                }
            }
            if (IsOutFielder(type))
            {
                if (position == DefensePosition.Right ||
                    position == DefensePosition.Center ||
                    position == DefensePosition.Left)
                {
                    return true;
                }
            }
            // Pitcher and Catcher never match the checks above, so they only pass through All or
            // return false.
            if (type == DefenseType.All)
            {
                return true;
            }

            // The sub-position is used only as a group; a single-position subPos such as Short is
            // ignored.
            if (subPos == DefenseType.Infielder)
            {
                if (position == DefensePosition.First ||
                    position == DefensePosition.Second ||
                    position == DefensePosition.Third ||
                    position == DefensePosition.Short)
                {
                    return true;
                }
            }
            if (subPos == DefenseType.Outfielder)
            {
                if (position == DefensePosition.Right ||
                    position == DefensePosition.Center ||
                    position == DefensePosition.Left)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsInFielder(DefenseType type)
        {
            return type == DefenseType.First || type == DefenseType.Second || type == DefenseType.Third
                || type == DefenseType.Short || type == DefenseType.Infielder;
        }

        public static bool IsOutFielder(DefenseType type)
        {
            return type == DefenseType.Right || type == DefenseType.Center || type == DefenseType.Left
                || type == DefenseType.Outfielder;
        }
    }
}
