/*
 * Provides random numbers from two shared generators. The primary one can be reseeded, or captured
 * and restored through PersistenceRandom so that a saved sequence can resume. The "NoSeed" methods
 * draw from a second generator that SetRandom leaves untouched.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace Common
{
    public static class RandomCreator
    {
        private static Random _Random;
        private static Random _RandomSecond;
        static RandomCreator()
        {
            _Random = new Random(DateTime.Now.Millisecond);
            _RandomSecond = new Random(DateTime.Now.Millisecond);
        }

        /// <summary>
        /// Seeds both generators with the same value, so each produces a repeatable sequence from
        /// this point.
        /// </summary>
        public static void SetSeed(int seed)
        {
            _Random = new Random(seed);
            _RandomSecond = new Random(seed);
        }

        /// <summary>
        /// A null argument is ignored and the current generator is kept.
        /// </summary>
        public static void SetRandom(PersistenceRandom persistenceRandom)
        {
            if (persistenceRandom == null)
                return;
            _Random = persistenceRandom.GetRandom();
        }

        public static PersistenceRandom GetPersistenceRandom()
        {
            return new PersistenceRandom(_Random);
        }

        public static int GetPercentValue()
            => _Random.Next(0, 99);

        public static int GetPercentValueByNoSeed()
            => _RandomSecond.Next(0, 99);

        /// <summary>
        /// Adding 1 makes max inclusive: min 1 and max 6 yield values from 1 to 6.
        /// </summary>
        public static int GetRandomValue(int min, int max)
            => _Random.Next(min, max + 1);

        public static int GetRandomValueByNoSeed(int min, int max)
            => _RandomSecond.Next(min, max + 1);

        public static bool GetBool()
            => _Random.Next(0, 99) < 50;

        public static bool GetBoolByNoSeed()
            => _RandomSecond.Next(0, 99) < 50;

        /// <summary>
        /// Captures the primary generator's internal state, read by reflection from private fields
        /// of Random, as data-contract members, so the state can be serialized and later restored
        /// into a new Random by GetRandom.
        /// </summary>
        [DataContract]
        public class PersistenceRandom
        {
            private static readonly FieldInfo _inextInfo = typeof(Random).GetField("_inext", BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance);
            private static readonly FieldInfo _inextpInfo = typeof(Random).GetField("_inextp", BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance);
            private static readonly FieldInfo _seedArrayInfo = typeof(Random).GetField("_seedArray", BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.Instance);

            public PersistenceRandom(Random random)
            {
                _inext = (int)_inextInfo.GetValue(random);
                _inextp = (int)_inextpInfo.GetValue(random);
                _seedArray = (int[])_seedArrayInfo.GetValue(random);
            }

            [DataMember]
            public int _inext { get; set; }

            [DataMember]
            public int _inextp { get; set; }

            [DataMember]
            public int[] _seedArray { get; set; }

            /// <summary>
            /// The new Random's time-based seed is discarded because all three state fields are
            /// overwritten, so the restored generator continues the captured sequence.
            /// </summary>
            public Random GetRandom()
            {
                var random = new Random();
                _inextInfo.SetValue(random, _inext);
                _inextpInfo.SetValue(random, _inextp);
                _seedArrayInfo.SetValue(random, _seedArray);
                return random;
            }
        }

    }
}
