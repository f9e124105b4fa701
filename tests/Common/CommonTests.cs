/*
 * Checks shared helpers on their own, without the running program. A random generator's state,
 * serialized in the middle of a sequence, must go on with that same sequence. The version check
 * must answer correctly for a given latest-version string. Enum attributes must give their
 * per-culture text and the numbers attached to them. The tests change static state (the seed and
 * ResourceSetting.IsEnCulture), so the order of steps inside each test matters, and the culture
 * flag is put back in a finally block.
 */
using System.IO;
using System.Runtime.Serialization;
using Common;
using Xunit;

namespace Tests.Common
{
    public class CommonTests
    {
        [Fact]
        public void PersistenceRandomGoesOnAsTheOriginalSequence()
        {
            // A seed and one draw made before saving leave the saved state in the middle of a
            // sequence, not just after a seed.
            RandomCreator.SetSeed(1234);
            RandomCreator.GetRandomValue(0, 100);
            var serializer = new DataContractSerializer(typeof(RandomCreator.PersistenceRandom));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, RandomCreator.GetPersistenceRandom());
            var expected = new int[5];
            for (int i = 0; i < expected.Length; i++)
                expected[i] = RandomCreator.GetRandomValue(0, 1000);

            // Reseeding with another value first proves that the five matching draws come from the
            // restored state and not from the generator as it was left.
            RandomCreator.SetSeed(99);
            // WriteObject left the stream at its end, so it is rewound before ReadObject.
            stream.Position = 0;
            RandomCreator.SetRandom((RandomCreator.PersistenceRandom)serializer.ReadObject(stream));
            for (int i = 0; i < expected.Length; i++)
                Assert.Equal(expected[i], RandomCreator.GetRandomValue(0, 1000));
        }

        /// <summary>
        /// An unparsable answer counts as latest, so it is treated as no newer version.
        /// </summary>
        [Theory]
        [InlineData("0.9.16", true)]
        [InlineData("0.9.17", false)]
        [InlineData("broken", true)]
        public void IsLatestVersionComparesWithTheCurrentVersion(string latest, bool isLatest)
            => Assert.Equal(isLatest, VersionUtility.IsLatestVersion(latest));

        private enum Sample
        {
            [ResourceStringEnum("投手", "P")] Pitcher,
            [ResourceStringEnum("捕手")] [IntEnum(7)] [DoubleEnum(1.5)] Catcher,
            NoText,
        }

        [Fact]
        public void EnumAttributesGiveTheirTextsPerCulture()
        {
            try
            {
                Assert.Equal("投手", ResourceStringEnumAttribute.GetStringValue(Sample.Pitcher));
                // A member with no attribute gives an empty string, not its member name.
                Assert.Equal(string.Empty, ResourceStringEnumAttribute.GetStringValue(Sample.NoText));
                ResourceSetting.IsEnCulture = true;
                Assert.Equal("P", ResourceStringEnumAttribute.GetStringValue(Sample.Pitcher));
                // In English culture, an attribute with a single text falls back to the member's
                // name.
                Assert.Equal("Catcher", ResourceStringEnumAttribute.GetStringValue(Sample.Catcher));
                // GetDefaultStringValue ignores the culture flag.
                Assert.Equal("投手", ResourceStringEnumAttribute.GetDefaultStringValue(Sample.Pitcher));
            }
            finally
            {
                ResourceSetting.IsEnCulture = false;
            }
            Assert.Equal(7, IntEnumAttribute.GetValue(Sample.Catcher));
            // A member without IntEnum gives 0.
            Assert.Equal(0, IntEnumAttribute.GetValue(Sample.Pitcher));
            Assert.Equal(1.5, DoubleEnumAttribute.GetDoubleValue(Sample.Catcher));
        }
    }
}
