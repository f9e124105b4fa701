/*
 * Builds a random name by joining one entry from each of two line-separated resource lists, loaded
 * once, then cuts it to the length the caller gives.
 */
using System;
using Common;
using Model.Resources;

namespace Model.Event
{
    public static class NameCreator
    {
        private static readonly string[] _Name1List;
        private static readonly string[] _Name2List;

        static NameCreator()
        {
            var name1 = Resource.ResourceManager.GetString(nameof(Resource.NameResource1));
            var name2 = Resource.ResourceManager.GetString(nameof(Resource.NameResource2));
            // A missing resource makes the static constructor throw, so every later use of the
            // class fails with a type initialization error.
            if (name1 == null)
            {
                throw new Exception("name1 == null");
            }
            if (name2 == null)
            {
                throw new Exception("name2 == null");
            }

            var stringList = new[] { "\r\n" };
            _Name1List = name1.Split(stringList, StringSplitOptions.RemoveEmptyEntries);
            _Name2List = name2.Split(stringList, StringSplitOptions.RemoveEmptyEntries);

            // Two or fewer entries means the text was not CRLF-separated, so both lists are
            // re-split on LF alone, this time keeping empty entries.
            if (_Name1List.Length <= 2 || _Name2List.Length <= 2)
            {
                _Name1List = name1.Split('\n');
                _Name2List = name2.Split('\n');
            }
        }

        public static string CreateName(int maxLength)
        {
            var index1 = RandomCreator.GetRandomValueByNoSeed(0, _Name1List.Length - 1);
            var name1 = _Name1List[index1];

            var index2 = RandomCreator.GetRandomValueByNoSeed(0, _Name2List.Length - 1);
            var name2 = _Name2List[index2];

            var name = name1 + name2;

            // Parts of 3 and 4 characters with maxLength 5 give the first 5 characters.
            if (name.Length > maxLength)
            {
                return name.Substring(0, maxLength);
            }

            return name;
        }
    }
}
