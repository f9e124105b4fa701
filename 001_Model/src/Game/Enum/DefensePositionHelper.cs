using Model.PlayerData.Enum;

using System;
using System.Collections.Generic;
namespace Model.Game.Enum
{
    /// <summary>
    /// 守備位置Helper
    /// </summary>
    public static class DefensePositionHelper
    {
        /// <summary>
        /// Builds a new list on every access, so callers may modify it freely; it holds the nine
        /// fielding positions from Pitcher to Right in enum order and leaves out Sub.
        /// </summary>
        public static List<DefensePosition> GetEnums
        {
            get
            {
                var ret = new List<DefensePosition>();
                // Assumes Pitcher through Right are contiguous enum values.
                for (int i = (int)DefensePosition.Pitcher; i <= (int)DefensePosition.Right; ++i)
                {
                    var enm = (DefensePosition)i;
                    ret.Add(enm);
                }
                return ret;
            }
        }

        /// <summary>
        /// DefensePositionをDefenseTypeに変換する
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static DefenseType ConvertDefenseType(DefensePosition position)
        {
            switch (position)
            {
                case DefensePosition.Pitcher:
                    return DefenseType.Pitcher;
                case DefensePosition.Catcher:
                    return DefenseType.Catcher;
                case DefensePosition.First:
                    return DefenseType.First;
                case DefensePosition.Second:
                    return DefenseType.Second;
                case DefensePosition.Third:
                    return DefenseType.Third;
                case DefensePosition.Short:
                    return DefenseType.Short;
                case DefensePosition.Right:
                    return DefenseType.Right;
                case DefensePosition.Center:
                    return DefenseType.Center;
                case DefensePosition.Left:
                    return DefenseType.Left;
                // A substitute has no fielding type, so it maps to Nothing instead of throwing.
                case DefensePosition.Sub:
                    return DefenseType.Nothing;
                default:
                    // Any value outside the listed positions throws.
                    throw new Exception("Invalid DefensePosition");
            }
        }

        /// <summary>
        /// 内野かどうか
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static bool IsInFielder(this DefensePosition position)
        {
            // The catcher counts as an infielder here.
            return position == DefensePosition.Pitcher ||
                   position == DefensePosition.Catcher ||
                   position == DefensePosition.First ||
                   position == DefensePosition.Second ||
                   position == DefensePosition.Third ||
                   position == DefensePosition.Short;
        }

        /// <summary>
        /// 外野かどうか
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static bool IsOutFielder(this DefensePosition position)
        {
            return position == DefensePosition.Right ||
                   position == DefensePosition.Center ||
                   position == DefensePosition.Left;
        }

        /// <summary>
        /// 控えかどうか
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static bool IsSub(this DefensePosition position)
        {
            return position == DefensePosition.Sub;
        }

        /// <summary>
        /// DefensePosition を表す文字列を取得する（長い名前）
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static string GetPositionLongName(DefensePosition position)
        {
            // Sub converts to DefenseType.Nothing, so its name comes from whatever resource string
            // Nothing carries.
            return Common.ResourceStringEnumAttribute.GetStringValue(ConvertDefenseType(position));
        }
    }
}
