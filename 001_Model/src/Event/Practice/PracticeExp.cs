/*
 * Holds accumulated practice experience per PracticeKind in a serialized dictionary that starts at
 * zero for every kind from Meet through Stamina. GetMostExpKind then picks the kind with the
 * highest experience, searching either the pitching kinds or the batting and fielding kinds.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

using Model.Event.Enum;

namespace Model.Event.Practice
{
    [DataContract]
    public class PracticeExp
    {
        [DataMember]
        public readonly Dictionary<PracticeKind, int> Exp = new Dictionary<PracticeKind, int>();

        public PracticeExp()
        {
            for
                (var kind=PracticeKind.Meet; kind<=PracticeKind.Stamina; ++kind)
                    Exp[kind] = 0;
        }

        /// <summary>
        /// パフォーマンスが悪いので使用に適さない
        /// </summary>
        public int this[PracticeKind kind]
        {
            // A missing key reads as 0; the setter adds any kind, including kinds outside the
            // constructor's range.
            get { return Exp.ContainsKey(kind) ? Exp[kind] : 0; }
            set { Exp[kind] = value; }
        }

        public PracticeKind GetMostExpKind(bool isPitcher)
        {
            if (isPitcher)
            {
                // OrderByDescending is stable, so on a tie the key the dictionary enumerates first
                // wins. First throws if no key of the requested range is present.
                return Exp.Where(e => e.Key >= PracticeKind.Fastball 
                                        && e.Key <= PracticeKind.Stamina)
                          .OrderByDescending(e => e.Value)
                          .First()
                          .Key;
            }
            else
            {
                return Exp.Where(e => e.Key >= PracticeKind.Meet 
                                        && e.Key <= PracticeKind.Wisdom)
                          .OrderByDescending(e => e.Value)
                          .First()
                          .Key;
            }
        }
    }
}
