/*
 * Builds the club's recruits. CreateFreshmen produces one season's intake, and
 * CreateInitialPlayers seeds a new club with one fixed third-year, a second-year class and a
 * first-year class. Every choice reads the shared EVManager.Instance state (season count, school
 * grade, cat-colour season flags, training policy, team roster) and draws from RandomCreator.
 * CreatePlayers sizes the intake, lays out position blocks and picks special slots, then calls
 * CreatePlayer once per slot. CreatePlayer layers breed, handedness, base stats, special ability,
 * episode goal, grade-based power-ups and favourite practices. The static NameIndex cursor and
 * EVManager's episode-type history persist between calls, so each batch depends on what earlier
 * batches did.
 */
using Common;
using Model.Event.Enum;
using Model.Game.Data;
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model.Event
{
    /// <summary>
    /// 新入部員の生成を行うクラスです。
    /// </summary>
    public static class MemberCreator
    {
        /// <summary>
        /// 次に入部する新入部員の名前のインデックス
        /// </summary>
        private static int NameIndex = 0;

        /// <summary>
        /// 名前の一覧
        /// </summary>
        private static readonly string[] NameBank =
        {
            "猪狩", "外藤", "東條", "猛田", "神楽坂",
            "矢部", "山口", "神童", "大西", "橘",
            "緋村", "斎藤", "相楽", "四乃森", "比古",
            "明神", "瀬田", "真実", "鵜堂", "石動",
            "沖田", "土方", "山崎", "永倉", "近藤",
            "原田", "藤堂", "井上", "山南", "松原",
            "坂本", "桂", "高杉", "西郷", "吉田",
            "大久保", "岩倉", "大村", "勝", "前原",
            "仙道", "牧", "藤真", "魚住", "神",
            "花形", "清田", "福田", "池上", "越野",
            "流川", "桜木", "赤木", "宮城", "三井",
            "小暮", "安田", "潮崎", "角田", "水戸",
            "沢北", "深津", "河田", "野辺", "松本",
            "一ノ倉", "美紀男", "諸星", "森重", "南",
            "越前", "手塚", "桃城", "海堂",
            "大石", "菊丸", "不二", "乾",
            "河村", "堀尾", "遠山", "真田", "幸村", "跡部",
            "阿久津", "千歳", "切原", "白石", "柳", "橘",
            "三浦", "井原", "川口", "名良橋", "中田",
            "中山", "名波", "秋田", "城", "岡野",
            "小野", "高原", "楢崎", "松田", "稲本",
            "柳沢", "宮本", "鈴木", "森島", "戸田",
            "本田", "長友", "川島", "岡崎", "香川",
            "内田", "長谷部", "吉田", "山口", "遠藤",
            "岩瀬", "山本", "谷繁", "荒木", "井端",
            "福留", "和田", "森野", "立浪", "宇野",
            "上原", "桑田", "阿部", "長嶋", "王",
            "二岡", "坂本", "松井", "高橋", "川相",
            "黒田", "前田", "西山", "新井", "野村",
            "菊池", "緒方", "山本", "丸", "江藤",
            "藤川", "江夏", "田淵", "岡田", "鳥谷",
            "金本", "赤星", "新庄", "今岡", "真弓",
            "高津", "伊藤", "古田", "池山", "宮本",
            "山田", "岩村", "青木", "飯田", "福地",
            "三浦", "佐々木", "戸柱", "村田", "内川",
            "多村", "筒香", "宮崎", "梶谷", "桑原",
            "斎藤", "杉内", "城島", "松中", "小久保",
            "川崎", "井口", "柳田", "松田", "門田",
            "大谷", "有", "高橋", "金子", "中田",
            "小笠原", "近藤", "森本", "稲葉", "陽",
            "松坂", "工藤", "細川", "片岡", "中島",
            "中村", "浅村", "秋山", "佐藤", "栗山",
            "田中", "則本", "嶋", "山崎", "藤田",
            "銀次", "高須", "磯辺", "鉄平", "聖澤",
            "金子", "平井", "中嶋", "岡田", "後藤",
            "谷", "鈴木", "糸井", "福本", "坂口",
            "渡辺", "小林", "里崎", "西岡", "今江",
            "小坂", "初芝", "角中", "大村", "清田",
        };

        /// <summary>
        /// 次に入部する新入部員を作成します。
        /// </summary>
        /// <returns>新入部員</returns>
        public static List<Player> CreateFreshmen()
        {
            // SetNameIndex has to run first. It moves the shared NameIndex cursor to the block for
            // the current SeasonCount, and each CreatePlayer call inside CreatePlayers then takes
            // the next name from there. Without it, naming would carry on from wherever the
            // previous batch stopped.
            SetNameIndex();
            // Returns a new list on every call. Its size (6 to 9) and position mix come from
            // SchoolGradeKindForThisYear, the cat-season flags and coin flips inside
            // CreatePlayers.
            return CreatePlayers();
        }

        /// <summary>
        /// Seeds a new club and returns it ordered by grade: the hero, then the second-year class,
        /// then the first-year class. It writes EVManager.Instance.SeasonCount as a side effect (0,
        /// then 1) and leaves it at 1, so whatever the caller set beforehand is lost. Each
        /// CreateFreshmen call also advances the shared name cursor.
        /// </summary>
        public static List<Player> CreateInitialPlayers()
        {
            var players = new List<Player>();

            // 3年生部員の初期パラメータ作成
            var hero = new Player()
            {
                Name = "友沢",
                BreedType = BreedType.Cat_Yellow_Genius,
                DreamKind = DreamKind.Koshien_Participation,
                FavoriteComic = TeamNumber.s016,

                FielderAbility =
                {
                    DefenseType = DefenseType.Short,
                    Meet = 8,
                    Power = 4,
                    Run = 14,
                    Defense = 14,
                    Wisdom = 14,

                    SpecialFielderAbility = SpecialFielderAbility.HitTheOtherWay,
                },
                PitcherAbility =
                {
                    Fastball = 8,
                    Breakingball = 8,
                    Control = 6,
                    Stamina = 6,

                    SpecialPitcherAbility = SpecialPitcherAbility.Nothing,
                },
                IsLeftThrow = false,
                IsLeftBox = false,
                Grade = 3,
                AdmissionSeason = -1,
                InitialAbility = InitialAbility.D,
            };
            // The hero has rarity D and type Nothing, so AddSelfPractices adds one entry for each
            // of two fielder kinds and two pitcher kinds. It has to run after InitialAbility is
            // set, because the rarity picks the copy count and the method asserts the rarity is
            // not G.
            AddSelfPractices(hero, PlayerCreationType.Nothing);
            players.Add(hero);

            // SeasonCount 0 makes CreatePlayers treat this intake as the opening roster. Every
            // member gets rarity E, and catchers get the DefenseAndWisdom type, the cyan serious
            // breed and Wisdom 12. Pitching stamina is capped at 6, and a six-member split gives
            // its open slot to an outfielder. It also selects name block 0.
            EVManager.Instance.SeasonCount = 0;

            // 2年生を作るための新入部員作成
            var thirdSenior = CreateFreshmen();
            // 上級生生成処理
            foreach (var player in thirdSenior)
            {
                // This batch was built as first-years and is relabelled here as second-years who
                // joined in season 0, the SeasonCount that was active while they were created.
                player.Grade = 2;
                player.AdmissionSeason = 0;

                // 練習経験値を80に
                int expValue = 80;

                // All nine practice kinds get the same 80 points, so none of the older class
                // starts with zero experience. Each line assigns through the indexer, replacing
                // any value the entry already held.
                player.PracticeExp[PracticeKind.Meet] = expValue;
                player.PracticeExp[PracticeKind.Power] = expValue;
                player.PracticeExp[PracticeKind.Run] = expValue;
                player.PracticeExp[PracticeKind.Defense] = expValue;
                player.PracticeExp[PracticeKind.Wisdom] = expValue;
                player.PracticeExp[PracticeKind.Fastball] = expValue;
                player.PracticeExp[PracticeKind.Breakingball] = expValue;
                player.PracticeExp[PracticeKind.Control] = expValue;
                player.PracticeExp[PracticeKind.Stamina] = expValue;
            }
            // Appending after the hero keeps the list ordered oldest grade first.
            players.AddRange(thirdSenior);

            // SeasonCount 1 gives the first-year intake name block 1 (index 10 onward) and still
            // caps pitching stamina at 6. It no longer forces rarity E or the catcher template.
            EVManager.Instance.SeasonCount = 1;

            // With SeasonCount above 0, a six-member split can now add a pitcher when at most one
            // second-year pitcher exists. That count reads EVManager's TeamSetting roster, not the
            // local players list built here.
            var secondSenior = CreateFreshmen();
            players.AddRange(secondSenior);

            // All three grades come back in one list; this method does not place them into
            // TeamSetting itself.
            return players;
        }

        /// <summary>
        /// 名前のインデックス（名前配列Index）をセットします。
        /// </summary>
        private static void SetNameIndex()
        {
            var seasonCount = EVManager.Instance.SeasonCount;
            // The bank is cut into blocks of ten names, and cycleCount is the number of whole
            // blocks. Integer division drops a partial last block from the possible start points,
            // though GetName can still run on into it. For a 240-name bank, cycleCount is 24.
            var cycleCount = NameBank.Length / 10;
            // Each season starts at the head of its own block, and the blocks wrap after
            // cycleCount seasons. Example with cycleCount 24: season 3 starts at 30, and season 25
            // wraps to (25 % 24) * 10 = 10. The cursor is overwritten rather than advanced, so two
            // batches in the same season start from the same name.
            NameIndex = (seasonCount % cycleCount) * 10;
        }

        /// <summary>
        /// 名前の一覧から名前を取得します。
        /// </summary>
        /// <returns>部員の名前</returns>
        private static string GetName()
        {
            // Wraps the cursor back to the first name once it runs past the end. A batch that
            // starts near the last block and needs more names than remain therefore continues from
            // index 0 instead of throwing.
            if (NameIndex >= NameBank.Length)
            {
                NameIndex = 0;
            }

            string name = NameBank[NameIndex];

            // The increment after the read means each call consumes one name, and the next call in
            // the batch gets the following entry.
            ++NameIndex;
            return name;
        }

        /// <summary>
        /// Builds one season's intake in slot order: pitchers, then the catcher, then infielders,
        /// then outfielders. Special slots are chosen up front as indices into that order: one or
        /// two episode recruits raised to rarity D, and at most one cat recruit at rarity G. Every
        /// slot then goes through CreatePlayer. The returned list keeps slot order, which the
        /// closing personality check relies on when it indexes players by episodeIndex0 and
        /// episodeIndex1.
        /// </summary>
        private static List<Player> CreatePlayers()
        {
            List<Player> players = new List<Player>();

            // These three counts start at zero and are raised by the grade switch and the season
            // flags below.
            int memberCount = 0;
            int episodePlayerCount = 0;
            int catPlayerCount = 0; // 猫パワー獲得プレイヤーの人数

            // Head count grows with this year's school grade: Week 6, Modestly 7, MiddleRank 8,
            // Powerful 8 with one episode recruit, and Great 9 with one episode recruit. Any other
            // grade value throws before anything is created.
            switch (EVManager.Instance.SchoolGradeKindForThisYear)
            {
                case SchoolGradeKind.Week:
                    memberCount = 6;
                    break;

                case SchoolGradeKind.Modestly:
                    memberCount = 7;
                    break;

                case SchoolGradeKind.MiddleRank:
                    memberCount = 8;
                    break;

                case SchoolGradeKind.Powerful:
                    memberCount = 8;
                    episodePlayerCount = 1;
                    break;

                case SchoolGradeKind.Great:
                    memberCount = 9;
                    episodePlayerCount = 1;
                    break;

                default:
                    throw new Exception("Invalid SchoolKind");
            }

            // A yellow-cat season adds both an extra episode recruit and a cat recruit, so a
            // Powerful or Great school reaches two episode slots. A white-cat season adds only the
            // cat recruit, and only from MiddleRank up. Because of the else, the white flag is not
            // consulted when yellow is set.
            if (EVManager.Instance.YellowCatSeason)
            {
                ++episodePlayerCount;
                catPlayerCount++;
            }
            else if (EVManager.Instance.WhiteCatSeason && EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.MiddleRank)
            {
                catPlayerCount++;
            }

            // 判断用にエピソードプレイヤーがなるべく出るようにします
            if (EVManager.Instance.EpisodePlayerSeason && episodePlayerCount == 0)
            {
                // Guarantees one episode slot in an episode-player season even at grades whose
                // switch case left the count at zero. It never lifts the count to two, because it
                // only fires at zero.
                ++episodePlayerCount;
            }

            // ポジションごとの人数を決めます。
            int pitcherCount;
            // The four block sizes must add up to memberCount. Each branch below sets fixed bases
            // and then hands the one remaining slot to a position.
            int catcherCount;
            int inFielderCount;
            int outFielderCount;
            if (memberCount == 6)
            {
                // Six members: a base of 1 pitcher, 1 catcher, 2 infielders and 1 outfielder, with
                // one slot still open.
                pitcherCount = 1;
                catcherCount = 1;
                inFielderCount = 2;
                outFielderCount = 1;
                // The open slot goes to a pitcher when the roster holds at most one second-year
                // pitcher; otherwise a coin flip chooses infield or outfield. Both tests also need
                // SeasonCount above 0, so the opening intake always ends as 1, 1, 2, 2.
                if (EVManager.Instance.SeasonCount > 0 && EVManager.Instance.TeamSetting.AllDefaultTeamMembers.Count(m => m.IsPitcher && m.Player.Grade == 2) <= 1)
                {
                    pitcherCount++;
                }
                else if (EVManager.Instance.SeasonCount > 0 && RandomCreator.GetBool())
                {
                    inFielderCount++;
                }
                else
                {
                    outFielderCount++;
                }
            }
            else if (memberCount == 7)
            {
                // Seven members: a base of 1, 1, 2, 2. The open slot becomes a pitcher on a coin
                // flip or whenever at most one second-year pitcher exists, so a second pitcher
                // appears at least half the time; otherwise it becomes an infielder.
                pitcherCount = 1;
                catcherCount = 1;
                inFielderCount = 2;
                outFielderCount = 2;
                if (RandomCreator.GetBool() || EVManager.Instance.TeamSetting.AllDefaultTeamMembers.Count(m => m.IsPitcher && m.Player.Grade == 2) <= 1)
                {
                    pitcherCount++;
                }
                else
                {
                    inFielderCount++;
                }
            }
            else if (memberCount == 8)
            {
                // Eight members: 2 pitchers, 1 catcher, 2 infielders and 2 outfielders, with a
                // coin flip adding the last player to the infield or the outfield.
                pitcherCount = 2;
                catcherCount = 1;
                inFielderCount = 2;
                outFielderCount = 2;
                if (RandomCreator.GetBool())
                {
                    inFielderCount++;
                }
                else
                {
                    outFielderCount++;
                }
            }
            else if (memberCount == 9)
            {
                // Nine members: 2 pitchers, 1 catcher, 3 infielders and 2 outfielders. A coin flip
                // then adds one more infielder or outfielder, giving 2+1+4+2 or 2+1+3+3.
                pitcherCount = 2;
                catcherCount = 1;
                inFielderCount = 3;
                outFielderCount = 2;
                if (RandomCreator.GetBool())
                {
                    inFielderCount++;
                }
                else
                {
                    outFielderCount++;
                }
            }
            else
            {
                pitcherCount = 3;
                catcherCount = 1;
                inFielderCount = 3;
                outFielderCount = 2;
                if (RandomCreator.GetBool())
                {
                    inFielderCount++;
                }
                else
                {
                    outFielderCount++;
                }
            }

            // Guards the layout that all the index arithmetic below depends on. Slot i is a
            // pitcher below pitcherCount, the catcher below pitcherCount + catcherCount, an
            // infielder below that plus inFielderCount, and an outfielder otherwise.
            Assertion.Assert(pitcherCount + catcherCount + inFielderCount + outFielderCount == memberCount, "==memberCount");

            // エピソード部員と猫パワー部員のIndex
            var episodeIndex0 = -1;
            // -1 marks an unused special slot. No member index equals it, so the comparisons below
            // stay false until a slot is assigned.
            var episodeIndex1 = -1;
            var catIndex = -1;

            // Holds the type drawn for the first episode slot only. A second episode slot, when
            // there is one, is created with type Nothing and only gets the raised rarity.
            var episodeCreationType = PlayerCreationType.Nothing;

            // 一人目のエピソード部員のIndexを決めます
            if (episodePlayerCount > 0)
            {
                // A random slot is drawn first. It is kept when the drawn type is not an episode
                // type, which is what happens outside episode-player seasons, where
                // GetEpisodeCreationType returns Nothing.
                episodeIndex0 = RandomCreator.GetRandomValue(0, memberCount - 1);

                // This call also records the returned type in EVManager's episode history, so
                // calling it more than once per intake would mark extra types as used.
                episodeCreationType = GetEpisodeCreationType();
                // 作成したいタイプがエピソードタイプならIndexをセットし直します
                if (episodeCreationType.IsEpisodeType())
                {
                    // IntEnumAttribute.GetValue reads an int from the creation type, cast here to
                    // FreshmenIndexType, and the slot moves to the head of the matching block.
                    // Example with 2 pitchers, 1 catcher and 3 infielders: Pitcher gives 0,
                    // Catcher 2, InFielder 3, OutFielder 6. The slot-derived position then matches
                    // the block the type names.
                    switch ((FreshmenIndexType)IntEnumAttribute.GetValue(episodeCreationType))
                    {
                        case FreshmenIndexType.Pitcher:
                            episodeIndex0 = 0;
                            break;
                        case FreshmenIndexType.Catcher:
                            // 捕手の先頭は投手の数になります。
                            episodeIndex0 = pitcherCount;
                            break;
                        case FreshmenIndexType.InFielder:
                            // 内野手の先頭をセットします。
                            episodeIndex0 = pitcherCount + catcherCount;
                            break;
                        case FreshmenIndexType.OutFielder:
                            // 外野手の先頭をセットします。
                            episodeIndex0 = pitcherCount + catcherCount + inFielderCount;
                            break;
                        default:
                            // An attribute value outside the four blocks aborts the whole intake.
                            throw new Exception("Invalid FreshmenIndexType");
                    }
                }
                // Two episode slots only arise in a yellow-cat season at Powerful or Great grade:
                // one slot comes from the grade and one from the season.
                if (episodePlayerCount > 1)
                {
                    while (true)
                    {
                        // Redraws until the second slot differs from the first and does not share
                        // the pitcher block or the infield block with it, and until the pair is
                        // not two outfielders. When the first slot is the catcher, any other slot
                        // is accepted.
                        episodeIndex1 = RandomCreator.GetRandomValue(0, memberCount - 1);
                        // 一人目と同じIndexなら再抽選
                        if (episodeIndex1 != episodeIndex0)
                        {
                            if (episodeIndex0 < pitcherCount)
                            {
                                // 1人目が投手の時は2人目の投手を許可しない
                                if (episodeIndex1 < pitcherCount)
                                {
                                    continue;
                                }
                            }
                            if (episodeIndex0 >= pitcherCount + catcherCount && episodeIndex0 < pitcherCount + catcherCount + inFielderCount)
                            {
                                // 1人目が内野手、2人目の内野手が出現しないようにする
                                if (episodeIndex1 >= pitcherCount + catcherCount && episodeIndex1 < pitcherCount + catcherCount + inFielderCount)
                                {
                                    continue;
                                }
                            }
                            // Breaking needs at least one of the pair to sit below the outfield
                            // start, so two outfielders fall through and the while loop draws
                            // again.
                            if (episodeIndex0 < pitcherCount + catcherCount + inFielderCount || episodeIndex1 < pitcherCount + catcherCount + inFielderCount)
                            {
                                // 二人とも外野手にならないようにする
                                break;
                            }
                        }
                    }
                }
            }
            // 猫持ちが居る場合の初期化
            if (catPlayerCount > 0)
            {
                // The cat recruit never overlaps an episode slot and is always an infielder or
                // outfielder.
                do
                {
                    // Rejection sampling over the whole slot range. Draws in the pitcher or
                    // catcher block, or on an episode slot, are thrown away. In every split above,
                    // the field blocks hold more slots than there are episode slots, so a usable
                    // slot always exists.
                    catIndex = RandomCreator.GetRandomValue(0, memberCount - 1);
                    // 上記でセットした値じゃなければ抜ける
                }
                while (catIndex == episodeIndex0 || catIndex == episodeIndex1 || catIndex < (pitcherCount + catcherCount));
            }

            for (int memberIndex = 0; memberIndex < memberCount; memberIndex++)
            {
                // Defaults for an ordinary slot: type Nothing and rarity E or F on a coin flip.
                // The branches below override both for special slots.
                PlayerCreationType creationType = PlayerCreationType.Nothing;

                InitialAbility initialAbility = RandomCreator.GetBool() ? InitialAbility.E : InitialAbility.F;

                // エピソードプレイヤーのIndexだったら
                if (memberIndex == episodeIndex0 || memberIndex == episodeIndex1)
                {
                    // Both episode slots are raised to rarity D. Only the first one carries the
                    // drawn type, and only when that type is a real episode type.
                    initialAbility = InitialAbility.D;
                    // 一人目でエピソードタイプなら
                    if (memberIndex == episodeIndex0 && episodeCreationType.IsEpisodeType())
                    {
                        // 変えたタイプにします
                        creationType = episodeCreationType;
                    }
                }
                else
                {
                    // 猫パワーを持っているキャラならGを生成
                    if (memberIndex == catIndex)
                    {
                        // The cat slot gets rarity G plus a G-only type. That type decides which
                        // fielder practice pair AddSelfPracticesForG stacks for this recruit.
                        initialAbility = InitialAbility.G;
                        // 初回プレイ時は、シーズンに応じて作成タイプを決めます
                        if (!EVManager.Instance.HasPlayingExperience && EVManager.Instance.YellowCatSeason && EVManager.Instance.SeasonCount <= 11)
                        {
                            // On a first playthrough in a yellow-cat season up to season 11, the
                            // type follows the season. Season 2 gives PowerAndMeet, 5 gives
                            // RunAndWisdom, 8 gives DefenseAndRun, and any other season gives
                            // WisdomAndMeet.
                            if (EVManager.Instance.SeasonCount == 2)
                            {
                                creationType = PlayerCreationType.PowerAndMeetForAllG;
                            }
                            else if (EVManager.Instance.SeasonCount == 5)
                            {
                                creationType = PlayerCreationType.RunAndWisdomForAllG;
                            }
                            else if (EVManager.Instance.SeasonCount == 8)
                            {
                                creationType = PlayerCreationType.DefenseAndRunForAllG;
                            }
                            else
                            {
                                creationType = PlayerCreationType.WisdomAndMeetForAllG;
                            }
                        }
                        else
                        {
                            // 練習方針が全体の場合はランダムに決めます
                            if (EVManager.Instance.TrainingPolicyKind == TrainingPolicyKind.Balance)
                            {
                                // Under the Balance policy the four G types are equally likely,
                                // one per quarter of the percent draw. Example: a draw of 60 gives
                                // DefenseAndRunForAllG.
                                var percentValue = RandomCreator.GetPercentValue();
                                if (percentValue < 25)
                                {
                                    creationType = PlayerCreationType.PowerAndMeetForAllG;
                                }
                                else if (percentValue < 50)
                                {
                                    creationType = PlayerCreationType.RunAndWisdomForAllG;
                                }
                                else if (percentValue < 75)
                                {
                                    creationType = PlayerCreationType.DefenseAndRunForAllG;
                                }
                                else
                                {
                                    creationType = PlayerCreationType.WisdomAndMeetForAllG;
                                }
                            }
                            else
                            {
                                // 25％の割合で、未生成の頭脳ミート型を作成します
                                if (RandomCreator.GetPercentValue() < 25
                                    && !EVManager.Instance.TeamSetting.AllDefaultTeamMembers.Any(m => m.Player.CreationType == PlayerCreationType.WisdomAndMeetForAllG))
                                {
                                    // Outside Balance, a quarter of draws give WisdomAndMeet, but
                                    // only while no roster member already has that type. Otherwise
                                    // the type follows the training policy.
                                    creationType = PlayerCreationType.WisdomAndMeetForAllG;
                                }
                                else
                                {
                                    // Batting, Running and Defense map to their G types. Any other
                                    // policy leaves Nothing, and AddSelfPracticesForG then draws
                                    // one of the four at random.
                                    switch (EVManager.Instance.TrainingPolicyKind)
                                    {
                                        case TrainingPolicyKind.Batting:
                                            creationType = PlayerCreationType.PowerAndMeetForAllG;
                                            break;
                                        case TrainingPolicyKind.Running:
                                            creationType = PlayerCreationType.RunAndWisdomForAllG;
                                            break;
                                        case TrainingPolicyKind.Defense:
                                            creationType = PlayerCreationType.DefenseAndRunForAllG;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    else if (EVManager.Instance.CyanCatSeason && initialAbility == InitialAbility.F)
                    {
                        // In a cyan-cat season an ordinary F slot gets a second coin flip. F drops
                        // from half of ordinary slots to a quarter, and E rises to three quarters.
                        initialAbility = RandomCreator.GetBool() ? InitialAbility.E : InitialAbility.F;
                    }
                }
                // Invalid means no sub-position; only a LimitedPitcher episode recruit gets one
                // below.
                var subPos = DefenseType.Invalid;
                DefenseType defenseType;
                // Position comes from the slot's block, following the layout asserted above.
                if (memberIndex < pitcherCount)
                {
                    defenseType = DefenseType.Pitcher;
                }
                else if (memberIndex < pitcherCount + catcherCount)
                {
                    defenseType = DefenseType.Catcher;
                }
                else if (memberIndex < pitcherCount + catcherCount + inFielderCount)
                {
                    // An infield slot picks first, second, third or short, each with a quarter
                    // chance.
                    int randomDefense = RandomCreator.GetPercentValue();
                    if (randomDefense < 25)
                    {
                        defenseType = DefenseType.First;
                    }
                    else if (randomDefense < 50)
                    {
                        defenseType = DefenseType.Second;
                    }
                    else if (randomDefense < 75)
                    {
                        defenseType = DefenseType.Third;
                    }
                    else
                    {
                        defenseType = DefenseType.Short;
                    }
                }
                else
                {
                    // An outfield slot picks right below 33, center below 66, and left for the
                    // rest of the percent draw.
                    int randomDefense = RandomCreator.GetPercentValue();
                    if (randomDefense < 33)
                    {
                        defenseType = DefenseType.Right;
                    }
                    else if (randomDefense < 66)
                    {
                        defenseType = DefenseType.Center;
                    }
                    else
                    {
                        defenseType = DefenseType.Left;
                    }
                }
                // An episode fielder type overrides the block-derived position. For example,
                // BadRunFielder becomes a catcher, BadStartMemberFielder gets DefenseType.Nothing,
                // and the bad-catch and bad-throw types get All. Pitcher episode types keep the
                // block-derived position.
                if (creationType.IsEpisodeType())
                {
                    switch (creationType)
                    {
                        case PlayerCreationType.RehabilitationPitcher:
                        case PlayerCreationType.BadControlPitcher:
                        case PlayerCreationType.CheckRunnerYipsPitcher:
                        case PlayerCreationType.BadFielderAbilityPitcher:
                        case PlayerCreationType.CloseGameYipsPitcher:
                        case PlayerCreationType.LimitedPitcher:
                            {
                                if (creationType == PlayerCreationType.LimitedPitcher)
                                {
                                    // LimitedPitcher also gets the Infielder sub-position, which
                                    // CreatePlayer stores as SubPos.
                                    subPos = DefenseType.Infielder;
                                }
                                break;
                            }
                        case PlayerCreationType.RehabilitationFielder:
                            defenseType = DefenseType.Short;
                            break;
                        case PlayerCreationType.BadBattingFielder:
                            defenseType = DefenseType.All;
                            break;
                        case PlayerCreationType.BadPowerFielder:
                            defenseType = DefenseType.Left;
                            break;
                        case PlayerCreationType.BadWisdomFielder:
                            defenseType = DefenseType.First;
                            break;
                        case PlayerCreationType.BadRunFielder:
                            defenseType = DefenseType.Catcher;
                            break;
                        case PlayerCreationType.BadCatchFielder:
                        case PlayerCreationType.BadThrowFielder:
                            defenseType = DefenseType.All;
                            break;
                        case PlayerCreationType.BadStartMemberFielder:
                            defenseType = DefenseType.Nothing;
                            break;
                        case PlayerCreationType.BadChanceFielder:
                            defenseType = DefenseType.Right;
                            break;
                    }
                }
                // 初期部員作成時はEにします
                if (EVManager.Instance.SeasonCount == 0)
                {
                    // Season 0 flattens every slot to rarity E, including the special slots chosen
                    // above. Catchers also get the DefenseAndWisdom type, which SetFielderAbility
                    // handles in its rarity-E templates.
                    initialAbility = InitialAbility.E;
                    if (defenseType == DefenseType.Catcher)
                    {
                        creationType = PlayerCreationType.DefenseAndWisdom;
                    }
                }
                // 最低ランク && 投手 && Fだったら
                else if (EVManager.Instance.SchoolGradeKind <= SchoolGradeKind.Week && defenseType == DefenseType.Pitcher && initialAbility == InitialAbility.F)
                {
                    // At the lowest school grade an F pitcher is lifted to E. This test reads
                    // SchoolGradeKind, while the head count above reads
                    // SchoolGradeKindForThisYear.
                    initialAbility = InitialAbility.E;
                }
                // Each CreatePlayer call consumes one name from the cursor, so names are handed
                // out in slot order.
                var player = CreatePlayer(initialAbility, defenseType, subPos, creationType);
                if (EVManager.Instance.SeasonCount == 0 && defenseType == DefenseType.Catcher)
                {
                    // Opening-roster catchers are overridden after creation. The breed becomes
                    // cyan serious whatever the season, and Wisdom is set to 12, replacing any
                    // Wisdom gained from the creation power-ups.
                    player.BreedType = BreedType.Cat_Cyan_Serious;
                    player.FielderAbility.Wisdom = 12;
                }
                // For seasons 0 and 1, pitching stamina is clamped to 6 after all power-ups. An
                // early recruit that ends creation with stamina 8 is therefore stored with 6,
                // while values of 6 or less are left alone.
                if (EVManager.Instance.SeasonCount <= 1 && player.PitcherAbility.Stamina > 6)
                {
                    player.PitcherAbility.Stamina = 6;
                }
                players.Add(player);
            }

            // 同性格のパワー獲得プレイヤーが入部してしまったら異なる猫キャラに変更します
            if (episodePlayerCount == 2 && players[episodeIndex0].PersonalityKind == players[episodeIndex1].PersonalityKind)
            {
                // When both episode recruits share a personality, the second one's breed switches
                // to the other personality in the season's colour. Two Freedom recruits make the
                // second one Genius; any other shared personality makes it Freedom. Yellow is
                // checked before cyan, and white is the fallback.
                if (players[episodeIndex0].PersonalityKind == PersonalityKind.Freedom)
                {
                    if (EVManager.Instance.YellowCatSeason)
                    {
                        players[episodeIndex1].BreedType = BreedType.Cat_Yellow_Genius;
                    }
                    else if (EVManager.Instance.CyanCatSeason)
                    {
                        players[episodeIndex1].BreedType = BreedType.Cat_Cyan_Genius;
                    }
                    else
                    {
                        players[episodeIndex1].BreedType = BreedType.Cat_White_Genius;
                    }
                }
                else
                {
                    if (EVManager.Instance.YellowCatSeason)
                    {
                        players[episodeIndex1].BreedType = BreedType.Cat_Yellow_Freedom;
                    }
                    else if (EVManager.Instance.CyanCatSeason)
                    {
                        players[episodeIndex1].BreedType = BreedType.Cat_Cyan_Freedom;
                    }
                    else
                    {
                        players[episodeIndex1].BreedType = BreedType.Cat_White_Freedom;
                    }
                }
            }

            // Returned in slot order, so index i is the same slot that the episode and cat indices
            // pointed at.
            return players;
        }

        /// <summary>
        /// 作成タイプに基づいて新入部員を作成します。
        /// </summary>
        /// <param name="initialAbility">初期レアリティ</param>
        /// <param name="defenseType">ポジション</param>
        /// <param name="subPos">サブポジション</param>
        /// <param name="creationType">作成タイプ</param>
        /// <returns>新入部員</returns>
        private static Player CreatePlayer(
            InitialAbility initialAbility, DefenseType defenseType, DefenseType subPos, PlayerCreationType creationType)
        {
            // Default breed when no season flag matches a branch below. Each rarity then picks a
            // breed family, and the active cat season picks the colour, checked in the order
            // white, yellow, cyan.
            BreedType breedType = BreedType.Cat_White_Normal;
            if (initialAbility == InitialAbility.D)
            {
                if (EVManager.Instance.WhiteCatSeason)
                {
                    // Rarity D splits evenly between the Genius and Freedom breeds.
                    breedType = RandomCreator.GetPercentValue() < 50
                        ? BreedType.Cat_White_Genius
                        : BreedType.Cat_White_Freedom;
                }
                else if (EVManager.Instance.YellowCatSeason)
                {
                    breedType = RandomCreator.GetPercentValue() < 50
                        ? BreedType.Cat_Yellow_Genius
                        : BreedType.Cat_Yellow_Freedom;
                }
                else if (EVManager.Instance.CyanCatSeason)
                {
                    breedType = RandomCreator.GetPercentValue() < 50
                        ? BreedType.Cat_Cyan_Genius
                        : BreedType.Cat_Cyan_Freedom;
                }
            }
            else if (initialAbility == InitialAbility.E)
            {
                // Rarity E uses two separate percent draws. Below 33 on the first gives Normal;
                // otherwise below 66 on the second gives Dashing; otherwise Serious. The shares
                // are therefore about 33%, 44% and 23%, not equal thirds.
                if (RandomCreator.GetPercentValue() < 33)
                {
                    if (EVManager.Instance.WhiteCatSeason)
                    {
                        breedType = BreedType.Cat_White_Normal;
                    }
                    else if (EVManager.Instance.YellowCatSeason)
                    {
                        breedType = BreedType.Cat_Yellow_Normal;
                    }
                    else if (EVManager.Instance.CyanCatSeason)
                    {
                        breedType = BreedType.Cat_Cyan_Normal;
                    }
                }
                else if (RandomCreator.GetPercentValue() < 66)
                {
                    if (EVManager.Instance.WhiteCatSeason)
                    {
                        breedType = BreedType.Cat_White_Dashing;
                    }
                    else if (EVManager.Instance.YellowCatSeason)
                    {
                        breedType = BreedType.Cat_Yellow_Dashing;
                    }
                    else if (EVManager.Instance.CyanCatSeason)
                    {
                        breedType = BreedType.Cat_Cyan_Dashing;
                    }
                }
                else
                {
                    if (EVManager.Instance.WhiteCatSeason)
                    {
                        breedType = BreedType.Cat_White_Serious;
                    }
                    else if (EVManager.Instance.YellowCatSeason)
                    {
                        breedType = BreedType.Cat_Yellow_Serious;
                    }
                    else if (EVManager.Instance.CyanCatSeason)
                    {
                        breedType = BreedType.Cat_Cyan_Serious;
                    }
                }
            }
            else if (initialAbility == InitialAbility.F)
            {
                // Rarity F uses the same two-draw pattern over Jaunty, Blonde and Merry, giving
                // roughly 33%, 44% and 23%.
                if (RandomCreator.GetPercentValue() < 33)
                {
                    if (EVManager.Instance.WhiteCatSeason)
                    {
                        breedType = BreedType.Cat_White_Jaunty;
                    }
                    else if (EVManager.Instance.YellowCatSeason)
                    {
                        breedType = BreedType.Cat_Yellow_Jaunty;
                    }
                    else if (EVManager.Instance.CyanCatSeason)
                    {
                        breedType = BreedType.Cat_Cyan_Jaunty;
                    }
                }
                else if (RandomCreator.GetPercentValue() < 66)
                {
                    if (EVManager.Instance.WhiteCatSeason)
                    {
                        breedType = BreedType.Cat_White_Blonde;
                    }
                    else if (EVManager.Instance.YellowCatSeason)
                    {
                        breedType = BreedType.Cat_Yellow_Blonde;
                    }
                    else if (EVManager.Instance.CyanCatSeason)
                    {
                        breedType = BreedType.Cat_Cyan_Blonde;
                    }
                }
                else
                {
                    if (EVManager.Instance.WhiteCatSeason)
                    {
                        breedType = BreedType.Cat_White_Merry;
                    }
                    else if (EVManager.Instance.YellowCatSeason)
                    {
                        breedType = BreedType.Cat_Yellow_Merry;
                    }
                    else if (EVManager.Instance.CyanCatSeason)
                    {
                        breedType = BreedType.Cat_Cyan_Merry;
                    }
                }
            }
            else if (initialAbility == InitialAbility.G)
            {
                // Rarity G always maps to the Fool breed of the season's colour.
                if (EVManager.Instance.WhiteCatSeason)
                {
                    breedType = BreedType.Cat_White_Fool;
                }
                else if (EVManager.Instance.YellowCatSeason)
                {
                    breedType = BreedType.Cat_Yellow_Fool;
                }
                else if (EVManager.Instance.CyanCatSeason)
                {
                    breedType = BreedType.Cat_Cyan_Fool;
                }
            }
            else
            {
                // Only D, E, F and G are handled; any other rarity throws before the stat draws.
                throw new Exception("Invalid InitialAbility");
            }

            if (creationType.IsEpisodeType())
            {
                // An episode type replaces the rarity breed with the Genius or Freedom breed tied
                // to that type. The draws above still consume random values but only decide the
                // breed of ordinary recruits.
                breedType = GetBreedTypeForEpisodeType(creationType);
            }
            bool isLeftThrow = false;
            // A quarter of recruits bat left. Throwing stays right-handed unless the position
            // switch below changes it.
            bool isLeftBox = (RandomCreator.GetPercentValue() < 25);

            switch (defenseType)
            {
                case DefenseType.Pitcher:
                case DefenseType.Left:
                case DefenseType.Center:
                case DefenseType.Right:
                    // Pitchers and outfielders throw left a quarter of the time, and a left
                    // thrower always bats left. Infielders and catchers always throw right.
                    isLeftThrow = (RandomCreator.GetPercentValue() < 25);
                    if (isLeftThrow)
                    {
                        isLeftBox = true;
                    }
                    break;
            }

            // Stats start at zero and the two helpers only add through ref. At construction each
            // stat therefore equals exactly its table entry.
            int meet = 0;
            int power = 0;
            int run = 0;
            int defense = 0;
            int wisdom = 0;

            int fastball = 0;
            int breakingball = 0;
            int control = 0;
            int stamina = 0;

            // Each helper returns early for the episode types it has a row for and otherwise falls
            // back to the rarity tables.
            SetPitcherAbility(initialAbility, creationType, ref fastball, ref breakingball, ref control, ref stamina);

            SetFielderAbility(initialAbility, creationType, ref meet, ref power, ref run, ref defense, ref wisdom);

            // GetName runs inside the initializer and consumes the next name. Grade is 1, and
            // AdmissionSeason records the current season.
            var player = new Player
            {
                Name = GetName(),
                BreedType = breedType,
                FielderAbility =
                {
                    DefenseType = defenseType,
                    SubPos = subPos,
                    Meet = meet,
                    Power = power,
                    Run = run,
                    Defense = defense,
                    Wisdom = wisdom,
                },
                PitcherAbility =
                {
                    Fastball = fastball,
                    Breakingball = breakingball,
                    Control = control,
                    Stamina = stamina,
                },
                IsLeftThrow = isLeftThrow,
                IsLeftBox = isLeftBox,
                Grade = 1,
                AdmissionSeason = EVManager.Instance.SeasonCount,
                InitialAbility = initialAbility,
                CreationType = creationType,
            };

            // Episode types get fixed special abilities; other recruits get ChangeSpecialAbility
            // on the new player.
            SetSpecialAbility(player, creationType);
            // Only episode types get a goal kind and count; every other type returns without
            // touching the player.
            SetRequiredResultForEpisodePlayer(player, creationType);

            // 学校のランクに応じた新入部員の強化
            int powerforNormal = 0;
            // powerForCreateTime is the number of power-up rounds, and powerforNormal is the
            // percent chance that the final single round fires. Each grade case sets both and then
            // jumps to Week, which adds the shared bonuses and runs the rounds.
            int powerForCreateTime = 0;

            // The cases fall into Week via goto. Example: Modestly gives 1 round at 75%,
            // MiddleRank 2 rounds at 50%, Powerful with rarity E or D 3 rounds, Great with E or D
            // 4 rounds. Week starts from 0 rounds with a 0% final round.
            switch (EVManager.Instance.SchoolGradeKindForThisYear)
            {
                case SchoolGradeKind.Modestly:
                    powerforNormal = 75;
                    powerForCreateTime = 1;
                    goto case SchoolGradeKind.Week;

                case SchoolGradeKind.MiddleRank:
                    powerforNormal = 50;
                    powerForCreateTime = 2;
                    goto case SchoolGradeKind.Week;

                case SchoolGradeKind.Powerful:
                case SchoolGradeKind.Great:
                    powerforNormal = 50;
                    powerForCreateTime = 2;
                    if (initialAbility == InitialAbility.E || initialAbility == InitialAbility.D)
                    {
                        powerForCreateTime++;

                        if (EVManager.Instance.SchoolGradeKindForThisYear == SchoolGradeKind.Great)
                        {
                            powerForCreateTime++;
                        }
                    }
                    goto case SchoolGradeKind.Week;

                case SchoolGradeKind.Week:
                    // Draft upgrades add rounds at every grade, and easy mode adds four more.
                    // Example: MiddleRank with one draft upgrade in easy mode runs 2 + 1 + 4 = 7
                    // rounds.
                    powerForCreateTime += EVManager.Instance.FreshmenUpCountByDraft;
                    if (EVManager.Instance.IsEasyMode)
                    {
                        powerForCreateTime += 4;
                    }

                    // G recruits never get creation power-ups. Each pass uses one round. While
                    // more than one round remains, the round always applies; the last round
                    // applies only on a powerforNormal draw or for rarity D. Example: a Modestly F
                    // recruit with 1 round gets it 75% of the time, and at Week the last round
                    // only applies to D recruits.
                    while (powerForCreateTime > 0 && initialAbility != InitialAbility.G)
                    {
                        if (powerForCreateTime > 1 || RandomCreator.GetPercentValue() < powerforNormal || initialAbility == InitialAbility.D)
                        {
                            bool doUpReset;

                            do
                            {
                                doUpReset = false;
                                // 野手能力が低い投手以外なら
                                if (player.CreationType != PlayerCreationType.BadFielderAbilityPitcher)
                                {
                                    // 作りながら野手部分のパワーアップを行います
                                    var pracKind = PracticeKind.Meet;
                                    // A round adds 2 to one fielding stat, each of the five chosen
                                    // 20% of the time, redrawing while CanAbilityUp refuses that
                                    // kind. BadFielderAbilityPitcher recruits skip this part, so
                                    // their fielding stays at the zeros from SetFielderAbility.
                                    var randomPracNum = RandomCreator.GetPercentValue();

                                    if (randomPracNum < 20)
                                    {
                                        pracKind = PracticeKind.Meet;
                                    }
                                    else if (randomPracNum < 40)
                                    {
                                        pracKind = PracticeKind.Power;
                                    }
                                    else if (randomPracNum < 60)
                                    {
                                        pracKind = PracticeKind.Run;
                                    }
                                    else if (randomPracNum < 80)
                                    {
                                        pracKind = PracticeKind.Defense;
                                    }
                                    else
                                    {
                                        pracKind = PracticeKind.Wisdom;
                                    }

                                    if (CanAbilityUp(player, pracKind))
                                    {
                                        player.AddAbilityValue(pracKind, 2);
                                    }
                                    else
                                    {
                                        doUpReset = true;
                                    }
                                }
                            }
                            while (doUpReset == true);

                            do
                            {
                                doUpReset = false;
                                // Then 2 is added to one pitching stat: fastball, breaking ball
                                // and control 30% each, stamina 10%, again redrawn while the stat
                                // cannot go up.
                                var pracKind = PracticeKind.Fastball;
                                var randomPracNum = RandomCreator.GetPercentValue();

                                if (randomPracNum < 30)
                                {
                                    pracKind = PracticeKind.Fastball;
                                }
                                else if (randomPracNum < 60)
                                {
                                    pracKind = PracticeKind.Breakingball;
                                }
                                else if (randomPracNum < 90)
                                {
                                    pracKind = PracticeKind.Control;
                                }
                                else
                                {
                                    pracKind = PracticeKind.Stamina;
                                }

                                // ノーコンは変化球とっくんしない
                                if (creationType == PlayerCreationType.BadControlPitcher &&
                                     pracKind == PracticeKind.Breakingball)
                                {
                                    // A BadControlPitcher recruit never gains breaking ball here;
                                    // drawing it just forces another draw.
                                    doUpReset = true;
                                }
                                else if (CanAbilityUp(player, pracKind))
                                {
                                    player.AddAbilityValue(pracKind, 2);
                                }
                                else
                                {
                                    doUpReset = true;
                                }
                            }
                            while (doUpReset == true);
                        }

                        powerForCreateTime--;
                    }
                    break;

                default:
                    // A grade outside the five cases throws before self practices, dream and comic
                    // are set.
                    throw new Exception("Invalid SchoolKind");
            }

            // 得意練習をセットします。
            if (player.InitialAbility != InitialAbility.G)
            {
                // AddSelfPractices checks CanAbilityUp, so it has to follow the power-up rounds
                // that raise the stats. G recruits take the fixed stacked pattern instead.
                AddSelfPractices(player, creationType);
            }
            else
            {
                AddSelfPracticesForG(player, creationType);
            }

            if (player.CreationType == PlayerCreationType.RehabilitationPitcher ||
                 player.CreationType == PlayerCreationType.RehabilitationFielder)
            {
                // Both rehabilitation types start with Rehabilitation as their main practice,
                // whatever self practices were added above.
                player.MainPractice = PracticeKind.Rehabilitation;
            }

            // 性格に合わせて将来の夢を作る
            player.DreamKind = DreamKindTypeHelper.GetDreamKindForPersonality(player.PersonalityKind);

            // 好きな漫画を決定
            // 甲子園未出場時
            if (EVManager.Instance.SumKoshienCount == 0)
            {
                // The favourite comic is a TeamNumber drawn from a range that moves upward with
                // the club's record: between 3 and 22 before any Koshien appearance, 9 and 27 at
                // Modestly grade or below, and 15 and 29 otherwise.
                player.FavoriteComic = (TeamNumber)RandomCreator.GetRandomValue(3, 22);
            }
            // そこそこ以下
            else if (EVManager.Instance.SchoolGradeKind <= SchoolGradeKind.Modestly)
            {
                player.FavoriteComic = (TeamNumber)RandomCreator.GetRandomValue(9, 27);
            }
            // それ以外
            else
            {
                player.FavoriteComic = (TeamNumber)RandomCreator.GetRandomValue(15, 29);
            }

            return player;
        }

        /// <summary>
        /// 作成タイプに基づいてエピソードプレイヤーの作成タイプを抽選します。
        /// </summary>
        /// <returns>作成タイプ</returns>
        private static PlayerCreationType GetEpisodeCreationType()
        {
            // エピソードプレイヤーシーズンでなければエピソードプレイヤーの作成タイプを返しません
            if (!EVManager.Instance.EpisodePlayerSeason)
            {
                // This return comes before the try block, so nothing is added to the episode
                // history outside episode-player seasons.
                return PlayerCreationType.Nothing;
            }

            // 作成タイプ
            PlayerCreationType type = PlayerCreationType.Nothing;
            // Every path inside the try assigns type before returning. The finally block then
            // appends that type to EVManager.Instance.EpisodePlayerTypes, so each call both picks
            // a type and marks it used.
            try
            {
                // 最初のプレイ専用の作成タイプを設定します
                if (EVManager.Instance.HasPlayingExperience == false && EVManager.Instance.SeasonCount <= 11)
                {
                    // A first playthrough follows a fixed sequence for seasons 2 to 11:
                    // check-runner-yips pitcher for 2 to 4, bad-wisdom fielder for 5 to 7, limited
                    // pitcher for 8 and 9, bad-throw fielder for 10 and 11. Seasons 0 and 1 fall
                    // out of the switch to the shuffled list below.
                    switch (EVManager.Instance.SeasonCount)
                    {
                        case 2:
                        case 3:
                        case 4:
                            type = PlayerCreationType.CheckRunnerYipsPitcher;
                            return type;
                        case 5:
                        case 6:
                        case 7:
                            type = PlayerCreationType.BadWisdomFielder;
                            return type;
                        case 8:
                        case 9:
                            type = PlayerCreationType.LimitedPitcher;
                            return type;
                        case 10:
                        case 11:
                            type = PlayerCreationType.BadThrowFielder;
                            return type;
                        default:
                            break;
                    }
                }
                else if (EVManager.Instance.HasPlayingExperience && EVManager.Instance.SeasonCount <= 8 && EVManager.Instance.SeasonCount == 2)
                {
                    // 7％の割合でスタメン不可野手、それ以外はスタメン不可野手以外から選びます
                    if (RandomCreator.GetPercentValue() < 7)
                    {
                        // With play experience, season 2 has its own rule, because SeasonCount <=
                        // 8 together with == 2 admits only season 2. A 7% draw picks the
                        // bad-start-member fielder.
                        type = PlayerCreationType.BadStartMemberFielder;
                        return type;
                    }
                    // Otherwise it returns a random episode type other than BadStartMemberFielder.
                    // This path does not consult the history, though the finally block still
                    // records the pick.
                    type = PlayerCreationTypeHelper.GetEpisodeTypeList()
                        .Where(t => t != PlayerCreationType.BadStartMemberFielder)
                        .OrderBy(t => Guid.NewGuid())
                        .ToList()
                        .First();
                    return type;
                }

                // タイプリストから未生成のもの、もしくは一周したら最初のタイプにする
                var list = PlayerCreationTypeHelper.GetEpisodeTypeList();
                // Ordering by a new Guid per element shuffles the list, so which unused type comes
                // first is random.
                list = list.OrderBy(t => Guid.NewGuid()).ToList();

                // 黄猫シーズン以外はスタメン不可野手を後回しにする
                if (EVManager.Instance.YellowCatSeason == false && list.Contains(PlayerCreationType.BadStartMemberFielder))
                {
                    // 最後尾に追加する
                    list.Remove(PlayerCreationType.BadStartMemberFielder);
                    // Outside yellow-cat seasons, BadStartMemberFielder is moved to the end, so it
                    // is only picked once every other type is in the history.
                    list.Add(PlayerCreationType.BadStartMemberFielder);
                }


                foreach (var t in list)
                {
                    // The first shuffled type not yet in the history wins, so each episode type
                    // appears once per cycle.
                    if (EVManager.Instance.EpisodePlayerTypes.Contains(t) == false)
                    {
                        type = t;
                        return type;
                    }
                }
                // When every type is used, the history is cleared and the first shuffled entry is
                // returned. The finally block then re-adds it, so the new cycle starts with that
                // type already marked.
                EVManager.Instance.EpisodePlayerTypes.Clear();
                type = list.First();
                return type;
            }
            finally
            {
                EVManager.Instance.EpisodePlayerTypes.Add(type);
            }
        }

        /// <summary>
        /// プレイヤーがその練習でパワーアップ出来るかを調べます。
        /// 但し、「リハビリ」の部員は常にパワーアップ出来ます。
        /// </summary>
        /// <param name="player">プレイヤー</param>
        /// <param name="kind">練習の種類</param>
        private static bool CanAbilityUp(Player player, PracticeKind kind)
        {
            // パワーアップ出来るか判定します。
            return player.CanAbilityUp(kind) ||
                // または「リハビリ」と判定された場合に上記関係無しで判定を通します。
                   player.CreationType == PlayerCreationType.RehabilitationPitcher ||
                   player.CreationType == PlayerCreationType.RehabilitationFielder;
        }

        /// <summary>
        /// エピソードタイプに応じたBreedTypeを取得します
        /// </summary>
        /// <param name="creationType">作成タイプ</param>
        private static BreedType GetBreedTypeForEpisodeType(PlayerCreationType creationType)
        {
            // Only episode types have a personality mapping; an ordinary type throws.
            if (creationType.IsEpisodeType() == false)
            {
                throw new Exception("IsEpisodeType(creationType) == false");
            }

            // 基本となる性格の初期化
            var status = PersonalityKind.Freedom;
            // Each episode type maps to Genius or Freedom. Freedom covers the bad-control and
            // bad-fielder-ability pitchers and the bad-wisdom, bad-run and bad-start-member
            // fielders; every other episode type is Genius. Because Freedom is the starting value,
            // a type left out of the switch would also get Freedom.
            switch (creationType)
            {
                case PlayerCreationType.RehabilitationPitcher:
                    status = PersonalityKind.Genius;
                    break;
                case PlayerCreationType.BadControlPitcher:
                    status = PersonalityKind.Freedom;
                    break;
                case PlayerCreationType.CheckRunnerYipsPitcher:
                    status = PersonalityKind.Genius;
                    break;
                case PlayerCreationType.BadFielderAbilityPitcher:
                    status = PersonalityKind.Freedom;
                    break;
                case PlayerCreationType.CloseGameYipsPitcher:
                    status = PersonalityKind.Genius;
                    break;
                case PlayerCreationType.LimitedPitcher:
                    status = PersonalityKind.Genius;
                    break;
                case PlayerCreationType.RehabilitationFielder:
                    status = PersonalityKind.Genius;
                    break;
                case PlayerCreationType.BadBattingFielder:
                    status = PersonalityKind.Genius;
                    break;
                case PlayerCreationType.BadPowerFielder:
                    status = PersonalityKind.Genius;
                    break;
                case PlayerCreationType.BadWisdomFielder:
                    status = PersonalityKind.Freedom;
                    break;
                case PlayerCreationType.BadRunFielder:
                    status = PersonalityKind.Freedom;
                    break;
                case PlayerCreationType.BadCatchFielder:
                case PlayerCreationType.BadThrowFielder:
                    status = PersonalityKind.Genius;
                    break;
                case PlayerCreationType.BadStartMemberFielder:
                    status = PersonalityKind.Freedom;
                    break;
                case PlayerCreationType.BadChanceFielder:
                    status = PersonalityKind.Genius;
                    break;
            }

            // The colour comes from the season flags in the order yellow, then cyan, with the
            // white breeds as the fallback when neither is set.
            if (EVManager.Instance.YellowCatSeason)
            {
                return status == PersonalityKind.Freedom
                    ? BreedType.Cat_Yellow_Freedom
                    : BreedType.Cat_Yellow_Genius;
            }
            else if (EVManager.Instance.CyanCatSeason)
            {
                return status == PersonalityKind.Freedom
                    ? BreedType.Cat_Cyan_Freedom
                    : BreedType.Cat_Cyan_Genius;
            }
            else
            {
                return status == PersonalityKind.Freedom
                    ? BreedType.Cat_White_Freedom
                    : BreedType.Cat_White_Genius;
            }
        }

        /// <summary>
        /// Adds base fielding stats to the five ref values. Episode types with a row return at once
        /// and skip the rarity tables; CloseGameYipsPitcher has no row and falls through to them.
        /// Rarity E with a set type uses three fixed templates, and G adds 2 to each stat.
        /// Everything else draws a random pattern whose five values total 20 for F, 30 for E and 40
        /// for D.
        /// </summary>
        private static void SetFielderAbility(
            InitialAbility initialAbility, PlayerCreationType creationType,
            ref int meet, ref int power, ref int run, ref int defense, ref int wisdom)
        {
            if (creationType.IsEpisodeType())
            {
                switch (creationType)
                {
                    case PlayerCreationType.RehabilitationPitcher:
                    case PlayerCreationType.RehabilitationFielder:
                        // Both rehabilitation types start with strong all-round fielding: 12, 12,
                        // 10, 10, 12.
                        meet += 12;
                        power += 12;
                        run += 10;
                        defense += 10;
                        wisdom += 12;
                        return;

                    case PlayerCreationType.BadControlPitcher:
                        meet += 2;
                        power += 2;
                        run += 2;
                        // BadControlPitcher starts with high defense (20) and wisdom (14) and
                        // little batting or running.
                        defense += 20;
                        wisdom += 14;
                        return;

                    case PlayerCreationType.CheckRunnerYipsPitcher:
                        meet += 6;
                        power += 2;
                        run += 16;
                        defense += 2;
                        wisdom += 14;
                        return;

                    case PlayerCreationType.BadFielderAbilityPitcher:
                        // BadFielderAbilityPitcher adds nothing. The creation rounds also skip its
                        // fielding, so its fielding stays at 0.
                        meet += 0;
                        power += 0;
                        run += 0;
                        defense += 0;
                        wisdom += 0;
                        return;

                    case PlayerCreationType.LimitedPitcher:
                        meet += 14;
                        power += 14;
                        run += 4;
                        defense += 2;
                        wisdom += 8;
                        return;

                    case PlayerCreationType.BadBattingFielder:
                        // BadBattingFielder starts with 0 meet and 0 power but solid run, defense
                        // and wisdom.
                        meet += 0;
                        power += 0;
                        run += 14;
                        defense += 12;
                        wisdom += 14;
                        return;

                    case PlayerCreationType.BadPowerFielder:
                        meet += 18;
                        power += 0;
                        run += 6;
                        defense += 4;
                        wisdom += 12;
                        return;

                    case PlayerCreationType.BadWisdomFielder:
                        meet += 2;
                        // BadWisdomFielder gets power 30, the largest single value in these
                        // tables, and 0 wisdom.
                        power += 30;
                        run += 6;
                        defense += 2;
                        wisdom += 0;
                        return;

                    case PlayerCreationType.BadRunFielder:
                        meet += 8;
                        power += 10;
                        run += 0;
                        defense += 10;
                        wisdom += 12;
                        return;

                    case PlayerCreationType.BadCatchFielder:
                    case PlayerCreationType.BadThrowFielder:
                        meet += 8;
                        power += 2;
                        run += 10;
                        defense += 14;
                        wisdom += 10;
                        return;

                    case PlayerCreationType.BadStartMemberFielder:
                        // BadStartMemberFielder pairs 20 meet and 20 power with 0 defense.
                        meet += 20;
                        power += 20;
                        run += 4;
                        defense += 0;
                        wisdom += 10;
                        return;

                    case PlayerCreationType.BadChanceFielder:
                        meet += 12;
                        power += 12;
                        run += 6;
                        defense += 6;
                        wisdom += 4;
                        return;
                }
            }

            // Only the three templates below are valid with rarity E and a set type. CreatePlayers
            // sets DefenseAndWisdom for opening-roster catchers, and any other type throws. Each
            // template totals 30, like the random E rows.
            if (initialAbility == InitialAbility.E && creationType != PlayerCreationType.Nothing)
            {
                switch (creationType)
                {
                    case PlayerCreationType.MeetAndPower:
                        meet += 10;
                        power += 10;
                        run += 2;
                        defense += 4;
                        wisdom += 4;
                        break;

                    case PlayerCreationType.DefenseAndWisdom:
                        meet += 2;
                        power += 4;
                        run += 4;
                        defense += 10;
                        wisdom += 10;
                        break;

                    case PlayerCreationType.RunAndWisdom:
                        meet += 2;
                        power += 4;
                        run += 10;
                        defense += 4;
                        wisdom += 10;
                        break;
                    default:
                        throw new Exception("Invalid PlayerCreationType For Type E");
                }
            }
            else if (initialAbility == InitialAbility.G)
            {
                // G recruits start flat at 2 in every fielding stat, and CreatePlayer also skips
                // their power-up rounds.
                meet += 2;
                power += 2;
                run += 2;
                defense += 2;
                wisdom += 2;
            }
            else
            {

                int randomPattern;

                // One percent draw picks the pattern family: below 30 a single-stat specialist, 30
                // to 93 a two-stat pair, and 94 or above a flat spread. Each family has F, E and D
                // rows with the same per-rank totals.
                randomPattern = RandomCreator.GetPercentValue();
                if (randomPattern < 30)
                {
                    // A second draw picks the lead stat, each with a 20% share: meet, power, run,
                    // defense, wisdom. Example: draws of 15 then 10 for rarity D give 18, 10, 4,
                    // 2, 6.
                    randomPattern = RandomCreator.GetPercentValue();
                    if (randomPattern < 20)
                    {
                        // The meet-led rows are 10,4,2,2,2 for F, 12,6,4,4,4 for E and 18,10,4,2,6
                        // for D, totals 20, 30 and 40. A row added to any table should keep those
                        // totals to stay in line with the others.
                        switch (initialAbility)
                        {
                            case InitialAbility.F:
                                meet += 10;
                                power += 4;
                                run += 2;
                                defense += 2;
                                wisdom += 2;
                                break;

                            case InitialAbility.E:
                                meet += 12;
                                power += 6;
                                run += 4;
                                defense += 4;
                                wisdom += 4;
                                break;

                            case InitialAbility.D:
                                meet += 18;
                                power += 10;
                                run += 4;
                                defense += 2;
                                wisdom += 6;
                                break;
                            default:
                                throw new Exception("Invalid InitialAbility");
                        }
                    }
                    else if (randomPattern < 40)
                    {
                        switch (initialAbility)
                        {
                            case InitialAbility.F:
                                meet += 2;
                                power += 10;
                                run += 4;
                                defense += 2;
                                wisdom += 2;
                                break;

                            case InitialAbility.E:
                                meet += 4;
                                power += 12;
                                run += 6;
                                defense += 4;
                                wisdom += 4;
                                break;

                            case InitialAbility.D:
                                meet += 10;
                                power += 18;
                                run += 2;
                                defense += 4;
                                wisdom += 6;
                                break;
                            default:
                                throw new Exception("Invalid InitialAbility");
                        }
                    }
                    else if (randomPattern < 60)
                    {
                        switch (initialAbility)
                        {
                            case InitialAbility.F:
                                meet += 2;
                                power += 2;
                                run += 10;
                                defense += 4;
                                wisdom += 2;
                                break;

                            case InitialAbility.E:
                                meet += 4;
                                power += 4;
                                run += 12;
                                defense += 6;
                                wisdom += 4;
                                break;

                            case InitialAbility.D:
                                meet += 6;
                                power += 2;
                                run += 18;
                                defense += 4;
                                wisdom += 10;
                                break;
                            default:
                                throw new Exception("Invalid InitialAbility");
                        }
                    }
                    else if (randomPattern < 80)
                    {
                        switch (initialAbility)
                        {
                            case InitialAbility.F:
                                meet += 2;
                                power += 2;
                                run += 2;
                                defense += 10;
                                wisdom += 4;
                                break;

                            case InitialAbility.E:
                                meet += 4;
                                power += 4;
                                run += 4;
                                defense += 12;
                                wisdom += 6;
                                break;

                            case InitialAbility.D:
                                meet += 4;
                                power += 2;
                                run += 6;
                                defense += 18;
                                wisdom += 10;
                                break;
                            default:
                                throw new Exception("Invalid InitialAbility");
                        }
                    }
                    else
                    {
                        switch (initialAbility)
                        {
                            case InitialAbility.F:
                                meet += 4;
                                power += 2;
                                run += 2;
                                defense += 2;
                                wisdom += 10;
                                break;

                            case InitialAbility.E:
                                meet += 6;
                                power += 4;
                                run += 4;
                                defense += 4;
                                wisdom += 12;
                                break;

                            case InitialAbility.D:
                                meet += 6;
                                power += 6;
                                run += 6;
                                defense += 8;
                                wisdom += 14;
                                break;
                            default:
                                throw new Exception("Invalid InitialAbility");
                        }
                    }
                }
                else if (randomPattern < 94)
                {
                    {
                        // A second draw picks one of ten stat pairs, 10% each, in this order:
                        // meet+power, meet+run, meet+defense, meet+wisdom, power+run,
                        // power+defense, power+wisdom, run+defense, run+wisdom, defense+wisdom.
                        // The two lead stats get the larger values.
                        randomPattern = RandomCreator.GetPercentValue();
                        if (randomPattern < 10)
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 8;
                                    power += 6;
                                    run += 2;
                                    defense += 2;
                                    wisdom += 2;
                                    break;

                                case InitialAbility.E:
                                    meet += 10;
                                    power += 10;
                                    run += 2;
                                    defense += 4;
                                    wisdom += 4;
                                    break;

                                case InitialAbility.D:
                                    meet += 12;
                                    power += 12;
                                    run += 4;
                                    defense += 6;
                                    wisdom += 6;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                        else if (randomPattern < 20)
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 6;
                                    power += 2;
                                    run += 8;
                                    defense += 2;
                                    wisdom += 2;
                                    break;

                                case InitialAbility.E:
                                    meet += 10;
                                    power += 4;
                                    run += 10;
                                    defense += 2;
                                    wisdom += 4;
                                    break;

                                case InitialAbility.D:
                                    meet += 12;
                                    power += 6;
                                    run += 12;
                                    defense += 4;
                                    wisdom += 6;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                        else if (randomPattern < 30)
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 8;
                                    power += 2;
                                    run += 2;
                                    defense += 6;
                                    wisdom += 2;
                                    break;

                                case InitialAbility.E:
                                    meet += 10;
                                    power += 4;
                                    run += 4;
                                    defense += 10;
                                    wisdom += 2;
                                    break;

                                case InitialAbility.D:
                                    meet += 12;
                                    power += 6;
                                    run += 6;
                                    defense += 12;
                                    wisdom += 4;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                        else if (randomPattern < 40)
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 6;
                                    power += 2;
                                    run += 2;
                                    defense += 2;
                                    wisdom += 8;
                                    break;

                                case InitialAbility.E:
                                    meet += 10;
                                    power += 2;
                                    run += 4;
                                    defense += 4;
                                    wisdom += 10;
                                    break;

                                case InitialAbility.D:
                                    meet += 12;
                                    power += 4;
                                    run += 6;
                                    defense += 6;
                                    wisdom += 12;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                        else if (randomPattern < 50)
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 2;
                                    power += 8;
                                    run += 6;
                                    defense += 2;
                                    wisdom += 2;
                                    break;

                                case InitialAbility.E:
                                    meet += 4;
                                    power += 10;
                                    run += 10;
                                    defense += 4;
                                    wisdom += 2;
                                    break;

                                case InitialAbility.D:
                                    meet += 6;
                                    power += 12;
                                    run += 12;
                                    defense += 6;
                                    wisdom += 4;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                        else if (randomPattern < 60)
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 2;
                                    power += 6;
                                    run += 2;
                                    defense += 8;
                                    wisdom += 2;
                                    break;

                                case InitialAbility.E:
                                    meet += 4;
                                    power += 10;
                                    run += 2;
                                    defense += 10;
                                    wisdom += 4;
                                    break;

                                case InitialAbility.D:
                                    meet += 6;
                                    power += 12;
                                    run += 4;
                                    defense += 12;
                                    wisdom += 6;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                        else if (randomPattern < 70)
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 2;
                                    power += 8;
                                    run += 2;
                                    defense += 2;
                                    wisdom += 6;
                                    break;

                                case InitialAbility.E:
                                    meet += 4;
                                    power += 10;
                                    run += 4;
                                    defense += 2;
                                    wisdom += 10;
                                    break;

                                case InitialAbility.D:
                                    meet += 6;
                                    power += 12;
                                    run += 6;
                                    defense += 4;
                                    wisdom += 12;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                        else if (randomPattern < 80)
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 2;
                                    power += 2;
                                    run += 6;
                                    defense += 8;
                                    wisdom += 2;
                                    break;

                                case InitialAbility.E:
                                    meet += 4;
                                    power += 2;
                                    run += 10;
                                    defense += 10;
                                    wisdom += 4;
                                    break;

                                case InitialAbility.D:
                                    meet += 6;
                                    power += 4;
                                    run += 12;
                                    defense += 12;
                                    wisdom += 6;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                        else if (randomPattern < 90)
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 2;
                                    power += 2;
                                    run += 8;
                                    defense += 2;
                                    wisdom += 6;
                                    break;

                                case InitialAbility.E:
                                    meet += 2;
                                    power += 4;
                                    run += 10;
                                    defense += 4;
                                    wisdom += 10;
                                    break;

                                case InitialAbility.D:
                                    meet += 4;
                                    power += 6;
                                    run += 12;
                                    defense += 6;
                                    wisdom += 12;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                        else
                        {
                            switch (initialAbility)
                            {
                                case InitialAbility.F:
                                    meet += 2;
                                    power += 2;
                                    run += 2;
                                    defense += 6;
                                    wisdom += 8;
                                    break;

                                case InitialAbility.E:
                                    meet += 2;
                                    power += 4;
                                    run += 4;
                                    defense += 10;
                                    wisdom += 10;
                                    break;

                                case InitialAbility.D:
                                    meet += 4;
                                    power += 6;
                                    run += 6;
                                    defense += 12;
                                    wisdom += 12;
                                    break;
                                default:
                                    throw new Exception("Invalid InitialAbility");
                            }
                        }
                    }
                }
                else
                {
                    // The flat spread gives all five stats 4 for F, 6 for E and 8 for D.
                    switch (initialAbility)
                    {
                        case InitialAbility.F:
                            meet += 4;
                            power += 4;
                            run += 4;
                            defense += 4;
                            wisdom += 4;
                            break;

                        case InitialAbility.E:
                            meet += 6;
                            power += 6;
                            run += 6;
                            defense += 6;
                            wisdom += 6;
                            break;

                        case InitialAbility.D:
                            meet += 8;
                            power += 8;
                            run += 8;
                            defense += 8;
                            wisdom += 8;
                            break;
                        default:
                            throw new Exception("Invalid InitialAbility");
                    }
                }
            }
        }

        /// <summary>
        /// <see cref="InitialAbility"/>と<see cref="PlayerCreationType"/>に基づいて、投手能力を設定します。
        /// </summary>
        /// <param name="initialAbility">初期レアリティ</param>
        /// <param name="creationType">作成タイプ</param>
        private static void SetPitcherAbility(
            InitialAbility initialAbility, PlayerCreationType creationType,
            ref int fastball, ref int breakingball, ref int control, ref int stamina)
        {
            //エピソードプレイヤー時はプレイヤーのタイプによって決定する
            if (creationType.IsEpisodeType())
            {
                // Only the five pitcher episode types have rows and return here. Fielder episode
                // types and CloseGameYipsPitcher hit default and continue into the rarity tables
                // using the recruit's rarity, which is D for episode slots outside season 0.
                switch (creationType)
                {
                    case PlayerCreationType.RehabilitationPitcher:
                    case PlayerCreationType.RehabilitationFielder:
                        fastball += 12;
                        breakingball += 14;
                        control += 12;
                        stamina += 8;
                        return;

                    case PlayerCreationType.BadControlPitcher:
                        // BadControlPitcher gets a strong fastball (17) and 0 control.
                        fastball += 17;
                        breakingball += 2;
                        control += 0;
                        stamina += 8;
                        return;

                    case PlayerCreationType.CheckRunnerYipsPitcher:
                        fastball += 8;
                        breakingball += 4;
                        control += 10;
                        stamina += 8;
                        return;

                    case PlayerCreationType.BadFielderAbilityPitcher:
                        fastball += 8;
                        breakingball += 12;
                        control += 8;
                        stamina += 8;
                        return;

                    case PlayerCreationType.LimitedPitcher:
                        // LimitedPitcher has good stuff (12 and 12) but only 2 stamina, before any
                        // power-ups.
                        fastball += 12;
                        breakingball += 12;
                        control += 8;
                        stamina += 2;
                        return;

                    default: break;
                }
            }

            //G作成時はすべてのパラメータに＋２にして返す
            if (initialAbility == InitialAbility.G)
            {
                fastball += 2;
                breakingball += 2;
                control += 2;
                stamina += 2;
                return;
            }

            // The first draw picks the family: below 45 a one-stat specialist, 45 to 89 a milder
            // lean, and 90 or above a flat row. Every row totals 16 for F, 24 for E and 28 for D,
            // so the families only move points between stats.
            var randomNum = RandomCreator.GetPercentValue();

            // 素質もとの各基本値は 4,6,8
            // 45%の確立で普通の作成を行う
            if (randomNum < 45)
            {
                // The second draw splits at 33 and 66: fastball-led, then breaking-ball-led, then
                // control-led. Example: rarity E with draws of 10 then 50 gives fastball 2,
                // breaking ball 12, control 6, stamina 4.
                randomNum = RandomCreator.GetPercentValue();
                if (randomNum < 33)
                {
                    switch (initialAbility)
                    {
                        case InitialAbility.F:
                            fastball += 10;
                            breakingball += 2;
                            control += 2;
                            stamina += 2;
                            break;
                        case InitialAbility.E:
                            fastball += 12;
                            breakingball += 2;
                            control += 6;
                            stamina += 4;
                            break;
                        case InitialAbility.D:
                            fastball += 14;
                            breakingball += 2;
                            control += 4;
                            stamina += 8;
                            break;
                        default:
                            throw new Exception("Invalid InitialAbility");
                    }
                    return;
                }
                else if (randomNum < 66)
                {
                    switch (initialAbility)
                    {
                        case InitialAbility.F:
                            fastball += 2;
                            breakingball += 10;
                            control += 2;
                            stamina += 2;
                            break;
                        case InitialAbility.E:
                            fastball += 2;
                            breakingball += 12;
                            control += 6;
                            stamina += 4;
                            break;
                        case InitialAbility.D:
                            fastball += 2;
                            breakingball += 14;
                            control += 4;
                            stamina += 8;
                            break;
                        default:
                            throw new Exception("Invalid InitialAbility");
                    }
                    return;
                }
                else if (randomNum < 100)
                {
                    switch (initialAbility)
                    {
                        case InitialAbility.F:
                            fastball += 2;
                            breakingball += 2;
                            control += 10;
                            stamina += 2;
                            break;
                        case InitialAbility.E:
                            fastball += 4;
                            breakingball += 4;
                            control += 12;
                            stamina += 4;
                            break;
                        case InitialAbility.D:
                            fastball += 4;
                            breakingball += 4;
                            control += 14;
                            stamina += 6;
                            break;
                        default:
                            throw new Exception("Invalid InitialAbility");
                    }
                    return;
                }
                else
                {
                    switch (initialAbility)
                    {
                        case InitialAbility.F:
                            fastball += 2;
                            breakingball += 2;
                            control += 2;
                            stamina += 10;
                            break;
                        case InitialAbility.E:
                            fastball += 4;
                            breakingball += 4;
                            control += 4;
                            stamina += 12;
                            break;
                        case InitialAbility.D:
                            fastball += 4;
                            breakingball += 4;
                            control += 6;
                            stamina += 14;
                            break;
                        default:
                            throw new Exception("Invalid InitialAbility");
                    }
                    return;
                }

            }
            // 各基本値は　6,8,10
            // 45%の確立で下増加した作成を行う
            else if (randomNum < 90)
            {
                // The same split applies to the milder lean, where the lead stat is only a few
                // points ahead. Example: D fastball-led gives 10, 4, 6, 8.
                randomNum = RandomCreator.GetPercentValue();
                if (randomNum < 33)
                {
                    switch (initialAbility)
                    {
                        case InitialAbility.F:
                            fastball += 6;
                            breakingball += 2;
                            control += 4;
                            stamina += 4;
                            break;
                        case InitialAbility.E:
                            fastball += 8;
                            breakingball += 4;
                            control += 6;
                            stamina += 6;
                            break;
                        case InitialAbility.D:
                            fastball += 10;
                            breakingball += 4;
                            control += 6;
                            stamina += 8;
                            break;
                        default:
                            throw new Exception("Invalid InitialAbility");
                    }
                    return;
                }
                else if (randomNum < 66)
                {
                    switch (initialAbility)
                    {
                        case InitialAbility.F:
                            fastball += 2;
                            breakingball += 6;
                            control += 4;
                            stamina += 4;
                            break;
                        case InitialAbility.E:
                            fastball += 4;
                            breakingball += 8;
                            control += 6;
                            stamina += 6;
                            break;
                        case InitialAbility.D:
                            fastball += 4;
                            breakingball += 10;
                            control += 6;
                            stamina += 8;
                            break;
                        default:
                            throw new Exception("Invalid InitialAbility");
                    }
                    return;
                }
                else if (randomNum < 100)
                {
                    switch (initialAbility)
                    {
                        case InitialAbility.F:
                            fastball += 4;
                            breakingball += 4;
                            control += 6;
                            stamina += 2;
                            break;
                        case InitialAbility.E:
                            fastball += 6;
                            breakingball += 6;
                            control += 8;
                            stamina += 4;
                            break;
                        case InitialAbility.D:
                            fastball += 6;
                            breakingball += 6;
                            control += 10;
                            stamina += 6;
                            break;
                        default:
                            throw new Exception("Invalid InitialAbility");
                    }
                    return;
                }
                else
                {
                    switch (initialAbility)
                    {
                        case InitialAbility.F:
                            fastball += 4;
                            breakingball += 4;
                            control += 2;
                            stamina += 6;
                            break;
                        case InitialAbility.E:
                            fastball += 6;
                            breakingball += 6;
                            control += 4;
                            stamina += 8;
                            break;
                        case InitialAbility.D:
                            fastball += 6;
                            breakingball += 6;
                            control += 6;
                            stamina += 10;
                            break;
                        default:
                            throw new Exception("Invalid InitialAbility");
                    }
                    return;
                }

            }

            //上記以外は横並び
            else
            {
                // Flat row: 4 each for F, 6 each for E, and 8, 8, 6, 6 for D.
                switch (initialAbility)
                {
                    case InitialAbility.F:
                        fastball += 4;
                        breakingball += 4;
                        control += 4;
                        stamina += 4;
                        break;
                    case InitialAbility.E:
                        fastball += 6;
                        breakingball += 6;
                        control += 6;
                        stamina += 6;
                        break;
                    case InitialAbility.D:
                        fastball += 8;
                        breakingball += 8;
                        control += 6;
                        stamina += 6;
                        break;
                    default:
                        throw new Exception("Invalid InitialAbility");
                }
                return;
            }
        }

        /// <summary>
        /// Episode types get a fixed pair that clears the unused side. Pitcher types set their
        /// SpecialPitcherAbility and Nothing on the fielder side, and fielder types do the reverse.
        /// Ordinary recruits go through ChangeSpecialAbility. An episode type without a case
        /// throws.
        /// </summary>
        private static void SetSpecialAbility(Player player, PlayerCreationType creationType)
        {
            if (creationType.IsEpisodeType())
            {
                switch (creationType)
                {
                    case PlayerCreationType.RehabilitationPitcher:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Rehabilitation;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.Nothing;
                        break;
                    case PlayerCreationType.BadControlPitcher:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.BadControl;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.Nothing;
                        break;
                    case PlayerCreationType.CheckRunnerYipsPitcher:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.CheckRunnerYips;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.Nothing;
                        break;
                    case PlayerCreationType.BadFielderAbilityPitcher:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.BadFielderAbility;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.Nothing;
                        break;
                    case PlayerCreationType.CloseGameYipsPitcher:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.CloseGameYips;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.Nothing;
                        break;
                    case PlayerCreationType.LimitedPitcher:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.LimitedPitch;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.Nothing;
                        break;
                    case PlayerCreationType.RehabilitationFielder:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.Rehabilitation;
                        break;
                    case PlayerCreationType.BadBattingFielder:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.BadBatting;
                        break;
                    case PlayerCreationType.BadPowerFielder:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.BadPower;
                        break;
                    case PlayerCreationType.BadWisdomFielder:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.BadWisdom;
                        break;
                    case PlayerCreationType.BadRunFielder:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.BadRun;
                        break;
                    case PlayerCreationType.BadCatchFielder:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.BadCatch;
                        break;
                    case PlayerCreationType.BadThrowFielder:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.BadThrow;
                        break;
                    case PlayerCreationType.BadStartMemberFielder:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.BadStartMember;
                        break;
                    case PlayerCreationType.BadChanceFielder:
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                        player.FielderAbility.SpecialFielderAbility = SpecialFielderAbility.BadChance;
                        break;
                    default:
                        throw new Exception("Invalid creationType");
                }
            }
            else
            {
                // 投手/野手特殊能力を決めます。
                player.ChangeSpecialAbility();
            }
        }

        // 引数で渡された作成タイプから、「条件」と「各学校ごとの成功回数」をセットします
        private static void SetRequiredResultForEpisodePlayer(Player player, PlayerCreationType creationType)
        {
            if (creationType.IsEpisodeType() == false)
            {
                // エピソードプレイヤーとして入部していない時は、何もしない
                return;
            }

            // Each type gets a result kind and a count in three tiers by this year's grade. The
            // checks run in order, so the MiddleRank check overwrites the Modestly one. Example:
            // BadWisdomFielder needs 6 HomeRun results at Week, 12 at Modestly, and 18 at
            // MiddleRank or above.
            switch (creationType)
            {
                case PlayerCreationType.BadControlPitcher:
                case PlayerCreationType.CheckRunnerYipsPitcher:
                case PlayerCreationType.BadFielderAbilityPitcher:
                case PlayerCreationType.CloseGameYipsPitcher:
                    {
                        // The four pitcher-problem types share one result kind, ThrowInning, with
                        // counts of 50, 90 or 140 by tier.
                        player.ResultKindForEpisodePlayer = ResultKindForEpisodePlayer.ThrowInning;

                        player.RequiredResultCountForEposodePlayer = 50;

                        //　そこそこ以上なら90
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.Modestly)
                        {
                            player.RequiredResultCountForEposodePlayer = 90;
                        }
                        //　中堅以上なら140
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.MiddleRank)
                        {
                            player.RequiredResultCountForEposodePlayer = 140;
                        }
                    }
                    break;

                case PlayerCreationType.LimitedPitcher:
                    {
                        // LimitedPitcher uses the same result kind with far lower counts.
                        player.ResultKindForEpisodePlayer = ResultKindForEpisodePlayer.ThrowInning;

                        player.RequiredResultCountForEposodePlayer = 15;

                        //　そこそこ以上なら30
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.Modestly)
                        {
                            player.RequiredResultCountForEposodePlayer = 30;
                        }
                        //　中堅以上なら45
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.MiddleRank)
                        {
                            player.RequiredResultCountForEposodePlayer = 45;
                        }
                    }
                    break;

                case PlayerCreationType.RehabilitationFielder:
                    {
                        player.ResultKindForEpisodePlayer = ResultKindForEpisodePlayer.Hit;

                        player.RequiredResultCountForEposodePlayer = 16;

                        //　そこそこ以上なら24
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.Modestly)
                        {
                            player.RequiredResultCountForEposodePlayer = 24;
                        }
                        //　中堅以上なら32
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.MiddleRank)
                        {
                            player.RequiredResultCountForEposodePlayer = 32;
                        }
                    }
                    break;

                case PlayerCreationType.BadBattingFielder:
                    {
                        player.ResultKindForEpisodePlayer = ResultKindForEpisodePlayer.DefenseInning;

                        player.RequiredResultCountForEposodePlayer = 100;

                        //　そこそこ以上なら150
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.Modestly)
                        {
                            player.RequiredResultCountForEposodePlayer = 150;
                        }
                        //　中堅以上なら200
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.MiddleRank)
                        {
                            player.RequiredResultCountForEposodePlayer = 200;
                        }
                    }
                    break;

                case PlayerCreationType.BadPowerFielder:
                    {
                        player.ResultKindForEpisodePlayer = ResultKindForEpisodePlayer.Hit;

                        player.RequiredResultCountForEposodePlayer = 20;

                        //　そこそこ以上なら40
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.Modestly)
                        {
                            player.RequiredResultCountForEposodePlayer = 40;
                        }
                        //　中堅以上なら60
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.MiddleRank)
                        {
                            player.RequiredResultCountForEposodePlayer = 60;
                        }
                    }
                    break;

                case PlayerCreationType.BadWisdomFielder:
                    {
                        // BadWisdomFielder is judged on HomeRun results, matching its high
                        // starting power.
                        player.ResultKindForEpisodePlayer = ResultKindForEpisodePlayer.HomeRun;

                        player.RequiredResultCountForEposodePlayer = 6;

                        //　そこそこ以上なら12
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.Modestly)
                        {
                            player.RequiredResultCountForEposodePlayer = 12;
                        }
                        //　中堅以上なら18
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.MiddleRank)
                        {
                            player.RequiredResultCountForEposodePlayer = 18;
                        }
                    }
                    break;

                case PlayerCreationType.BadThrowFielder:
                    {
                        player.ResultKindForEpisodePlayer = ResultKindForEpisodePlayer.AssistOut;

                        player.RequiredResultCountForEposodePlayer = 15;

                        //　そこそこ以上なら30
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.Modestly)
                        {
                            player.RequiredResultCountForEposodePlayer = 30;
                        }
                        //　中堅以上なら45
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.MiddleRank)
                        {
                            player.RequiredResultCountForEposodePlayer = 45;
                        }
                    }
                    break;

                case PlayerCreationType.BadStartMemberFielder:
                    {
                        // BadStartMemberFielder is judged on PinchHitterHit results and has the
                        // smallest counts of any type.
                        player.ResultKindForEpisodePlayer = ResultKindForEpisodePlayer.PinchHitterHit;

                        player.RequiredResultCountForEposodePlayer = 3;

                        //　そこそこ以上なら4
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.Modestly)
                        {
                            player.RequiredResultCountForEposodePlayer = 4;
                        }
                        //　中堅以上なら5
                        if (EVManager.Instance.SchoolGradeKindForThisYear >= SchoolGradeKind.MiddleRank)
                        {
                            player.RequiredResultCountForEposodePlayer = 5;
                        }
                    }
                    break;

                // These four episode types get no goal, so their result kind and required count
                // keep whatever the Player had before this call.
                case PlayerCreationType.RehabilitationPitcher:
                case PlayerCreationType.BadRunFielder:
                case PlayerCreationType.BadCatchFielder:
                case PlayerCreationType.BadChanceFielder:
                    // 上記のタイプは条件を設定しません
                    break;
                default:
                    // Any episode type not listed throws. A new episode type has to be added to
                    // this switch as well as to the other episode switches in this class.
                    throw new Exception("Invalid creationType");
            }
        }

        /// <summary>
        /// プレイヤーの得意練習を作成します。
        /// </summary>
        /// <param name="player">プレイヤー</param>
        /// <param name="creationType">作成タイプ</param>
        private static void AddSelfPractices(Player player, PlayerCreationType creationType)
        {
            // Non-G recruits only; G recruits go through AddSelfPracticesForG. The assertion and
            // the G case below both reject G.
            Assertion.Assert(player.InitialAbility != InitialAbility.G, "player.InitialAbility != InitialAbility.G");

            //＋何個練習指定するか
            int pracAddCount;

            // pracAddCount is how many copies of each chosen kind are added: two for F recruits,
            // one for E and D. F recruits therefore start with more entries despite lower stats.
            switch (player.InitialAbility)
            {
                case InitialAbility.G:
                    throw new Exception("Invalid InitialAbility");
                case InitialAbility.F:
                    pracAddCount = 2;
                    break;
                case InitialAbility.E:
                case InitialAbility.D:
                    pracAddCount = 1;
                    break;
                default:
                    throw new Exception("Invalid InitialAbility");
            }
            // Two fielder kinds are chosen, then two pitcher kinds. Example for rarity E: picks of
            // Run, Wisdom, Control and Fastball give one entry each. For F the same picks give two
            // entries each plus the extra entries added at the end.
            var pracCount = 2;
            PracticeKind pracKind;

            // 野手の得意練習を決めます
            for (int i = 0; i < pracCount; i++)
            {
                // 野手能力が低い投手は野手の得意練習を持たない
                if (creationType != PlayerCreationType.BadFielderAbilityPitcher)
                {
                    // Draws until it finds a kind not chosen before that CanAbilityUp allows.
                    // Values from 1 to 5 are cast to PracticeKind for the fielder kinds.
                    while (true)
                    {
                        // The episode override below may replace this draw, so for episode types
                        // only the override's two kinds can come out.
                        pracKind = (PracticeKind)RandomCreator.GetRandomValue(1, 5);

                        // エピソードタイプなら得意練習を決め直します
                        pracKind = SetFielderSelfPracticesForEpisodeType(creationType, pracKind);

                        // Repeats are allowed for BadThrowFielder and BadCatchFielder because
                        // their override always returns Defense. Rejecting the repeat would leave
                        // their second pick unable to finish.
                        if (player.SelfPractices.Contains(pracKind)
                             && creationType != PlayerCreationType.BadThrowFielder
                             && creationType != PlayerCreationType.BadCatchFielder) continue;

                        // CanAbilityUp always passes rehabilitation recruits, so their picks are
                        // never refused.
                        if (CanAbilityUp(player, pracKind)) break;
                    }

                    for (int j = 0; j < pracAddCount; j++)
                    {
                        player.SelfPractices.Add(pracKind);
                    }
                    continue;
                }
                // Only BadFielderAbilityPitcher reaches this break, which ends the fielder loop
                // with no fielder practices.
                break;
            }
            for (int i = 0; i < 2; i++)
            {
                // 投手の得意練習を決めます
                while (true)
                {
                    // Values from 6 to 9 are cast to the pitcher practice kinds and then replaced
                    // by the episode override, if any. A pick is rejected if it is stamina for an
                    // F recruit, a kind already chosen (except for BadControlPitcher, whose
                    // override is always Fastball), or a kind CanAbilityUp refuses.
                    pracKind = (PracticeKind)RandomCreator.GetRandomValue(6, 9);

                    // エピソードタイプなら得意練習を決め直します
                    pracKind = SetPitcherSelfPracticesForEpisodeType(creationType, pracKind);

                    // 配列にあるまたはFランクで体力育成が出力された場合は、変えます
                    if (player.InitialAbility == InitialAbility.F && pracKind == PracticeKind.Stamina ||
                         player.SelfPractices.Contains(pracKind) && creationType != PlayerCreationType.BadControlPitcher
                         || !CanAbilityUp(player, pracKind)) continue;

                    // An accepted kind is added pracAddCount times. BadControlPitcher therefore
                    // ends with Fastball from both picks.
                    for (int j = 0; j < pracAddCount; j++)
                    {
                        player.SelfPractices.Add(pracKind);
                    }
                    break;
                }
            }

            // Fであった場合のみ得意練習を追加する処置
            if (player.InitialAbility == InitialAbility.F)
            {
                // F recruits get one more copy of a fielder kind and of a pitcher kind, each the
                // first of its group in UniqueSelfPractices. Example: F picks of Run, Wisdom,
                // Control and Fastball end with 10 entries, two of those kinds listed three times.
                var fDiscriptor = player.UniqueSelfPractices.First(PracticeKindHelper.IsFielderPractice);
                player.SelfPractices.Add(fDiscriptor);
                var pDiscriptor = player.UniqueSelfPractices.First(PracticeKindHelper.IsPitcherPractice);
                player.SelfPractices.Add(pDiscriptor);
            }

            // 野手能力が低い投手は投手の得意練習を追加します
            if (creationType == PlayerCreationType.BadFielderAbilityPitcher)
            {
                // BadFielderAbilityPitcher has no fielder kinds, so it gets an extra pitcher copy
                // instead. With one copy per pick, that gives three entries, one kind listed
                // twice.
                var pDiscriptor = player.UniqueSelfPractices.First(PracticeKindHelper.IsPitcherPractice);
                player.SelfPractices.Add(pDiscriptor);
            }
        }

        /// <summary>
        /// エピソードタイプの値が入っていたら、野手の得意練習を作成タイプに合わせて決めます
        /// </summary>
        /// <param name="creationType">作成タイプ</param>
        /// <param name="kind">練習の種類</param>
        /// <returns>練習の種類</returns>
        private static PracticeKind SetFielderSelfPracticesForEpisodeType(PlayerCreationType creationType, PracticeKind kind)
        {

            // 野手専用の演算をここに書きます
            if (creationType.IsEpisodeType())
            {

                // Replaces the random draw with one of the type's favoured fielder kinds, chosen
                // by coin flip. Types not listed, such as CloseGameYipsPitcher, keep the random
                // kind.
                switch (creationType)
                {
                    case PlayerCreationType.RehabilitationPitcher:
                    case PlayerCreationType.RehabilitationFielder:
                        kind = RandomCreator.GetBool() ? PracticeKind.Meet : PracticeKind.Power;
                        break;
                    case PlayerCreationType.BadControlPitcher:
                        kind = RandomCreator.GetBool() ? PracticeKind.Defense : PracticeKind.Wisdom;
                        break;
                    case PlayerCreationType.CheckRunnerYipsPitcher:
                        kind = RandomCreator.GetBool() ? PracticeKind.Run : PracticeKind.Wisdom;
                        break;
                    case PlayerCreationType.LimitedPitcher:
                        kind = RandomCreator.GetBool() ? PracticeKind.Meet : PracticeKind.Power;
                        break;
                    case PlayerCreationType.BadBattingFielder:
                        kind = RandomCreator.GetBool() ? PracticeKind.Defense : PracticeKind.Run;
                        break;
                    case PlayerCreationType.BadPowerFielder:
                        kind = RandomCreator.GetBool() ? PracticeKind.Meet : PracticeKind.Run;
                        break;
                    case PlayerCreationType.BadWisdomFielder:
                        kind = RandomCreator.GetBool() ? PracticeKind.Meet : PracticeKind.Power;
                        break;
                    case PlayerCreationType.BadRunFielder:
                        kind = RandomCreator.GetBool() ? PracticeKind.Power : PracticeKind.Defense;
                        break;
                    case PlayerCreationType.BadCatchFielder:
                    case PlayerCreationType.BadThrowFielder:
                        // Bad-catch and bad-throw fielders always get Defense, which is why
                        // AddSelfPractices lets them repeat it.
                        kind = PracticeKind.Defense;
                        break;
                    case PlayerCreationType.BadStartMemberFielder:
                        kind = RandomCreator.GetBool() ? PracticeKind.Meet : PracticeKind.Power;
                        break;
                    case PlayerCreationType.BadChanceFielder:
                        kind = RandomCreator.GetBool() ? PracticeKind.Meet : PracticeKind.Power;
                        break;
                }
            }

            // Non-episode types get the input kind back unchanged.
            return kind;
        }

        /// <summary>
        /// 投手育成経験値用のエピソードプレイヤー専用の育成タイプを作成します
        /// </summary>
        /// <param name="creationType">作成タイプ</param>
        /// <param name="kind">練習の種類</param>
        /// <returns>練習の種類</returns>
        private static PracticeKind SetPitcherSelfPracticesForEpisodeType(PlayerCreationType creationType, PracticeKind kind)
        {
            // 投手専用の演算をここに書きます
            if (creationType.IsEpisodeType())
            {
                // Episode pitcher types pick from their favoured pitching kinds. Every fielder
                // episode type and CloseGameYipsPitcher keep the random draw.
                switch (creationType)
                {
                    case PlayerCreationType.RehabilitationPitcher:
                    case PlayerCreationType.RehabilitationFielder:
                        kind = RandomCreator.GetBool() ? PracticeKind.Fastball : PracticeKind.Breakingball;
                        break;
                    case PlayerCreationType.BadControlPitcher:
                        // BadControlPitcher always gets Fastball, which is why AddSelfPractices
                        // lets it repeat.
                        kind = PracticeKind.Fastball;
                        break;
                    case PlayerCreationType.CheckRunnerYipsPitcher:
                        kind = RandomCreator.GetBool() ? PracticeKind.Control : PracticeKind.Fastball;
                        break;
                    case PlayerCreationType.BadFielderAbilityPitcher:
                        kind = RandomCreator.GetBool() ? PracticeKind.Breakingball : PracticeKind.Control;
                        break;
                    case PlayerCreationType.LimitedPitcher:
                        kind = RandomCreator.GetBool() ? PracticeKind.Fastball : PracticeKind.Breakingball;
                        break;
                    case PlayerCreationType.BadBattingFielder:
                    case PlayerCreationType.BadPowerFielder:
                    case PlayerCreationType.BadWisdomFielder:
                    case PlayerCreationType.BadRunFielder:
                    case PlayerCreationType.BadCatchFielder:
                    case PlayerCreationType.BadThrowFielder:
                    case PlayerCreationType.BadStartMemberFielder:
                    case PlayerCreationType.BadChanceFielder:
                        break;
                }
            }
            return kind;
        }

        /// <summary>
        /// Gives a G recruit a heavily stacked practice list: one fielder pair repeated four times
        /// with extras, a pitcher pair five times each, and more at higher grades. Entry counts per
        /// kind matter here, because the same kind is added many times.
        /// </summary>
        private static void AddSelfPracticesForG(Player player, PlayerCreationType creationType)
        {
            // Only valid once CreatePlayer has set rarity G.
            Assertion.Assert(player.InitialAbility == InitialAbility.G, "player.InitialAbility == InitialAbility.G");

            // 作成タイプが未設定なら抽選します
            if (creationType == PlayerCreationType.Nothing)
            {
                // A missing G type is drawn here in equal quarters. The draw only changes the
                // local parameter, so player.CreationType keeps the value set at construction.
                int randomNum = RandomCreator.GetPercentValue();
                if (randomNum < 25)
                {
                    creationType = PlayerCreationType.PowerAndMeetForAllG;
                }
                else if (randomNum < 50)
                {
                    creationType = PlayerCreationType.RunAndWisdomForAllG;
                }
                else if (randomNum < 75)
                {
                    creationType = PlayerCreationType.DefenseAndRunForAllG;
                }
                else
                {
                    creationType = PlayerCreationType.WisdomAndMeetForAllG;
                }
            }

            // 入部タイプから育成タイプをセットします
            switch (creationType)
            {
                // Each G type adds its pair four times. Example: PowerAndMeet yields four Power
                // and four Meet entries.
                case PlayerCreationType.PowerAndMeetForAllG:
                    for (int i = 0; i < 4; i++)
                    {
                        player.SelfPractices.Add(PracticeKind.Power);
                        player.SelfPractices.Add(PracticeKind.Meet);
                    }
                    break;
                case PlayerCreationType.RunAndWisdomForAllG:
                    for (int i = 0; i < 4; i++)
                    {
                        player.SelfPractices.Add(PracticeKind.Run);
                        player.SelfPractices.Add(PracticeKind.Wisdom);
                    }
                    // RunAndWisdom adds one more Run, ending with five Run and four Wisdom
                    // entries.
                    player.SelfPractices.Add(PracticeKind.Run);
                    break;
                case PlayerCreationType.DefenseAndRunForAllG:
                    for (int i = 0; i < 4; i++)
                    {
                        player.SelfPractices.Add(PracticeKind.Defense);
                        player.SelfPractices.Add(PracticeKind.Run);
                    }
                    break;
                case PlayerCreationType.WisdomAndMeetForAllG:
                    for (int i = 0; i < 4; i++)
                    {
                        player.SelfPractices.Add(PracticeKind.Wisdom);
                        player.SelfPractices.Add(PracticeKind.Meet);
                    }
                    // WisdomAndMeet adds two more Wisdom, ending with six Wisdom and four Meet
                    // entries.
                    player.SelfPractices.Add(PracticeKind.Wisdom);
                    player.SelfPractices.Add(PracticeKind.Wisdom);
                    break;

                default:
                    throw new Exception("Invalid creationType for AllG");
            }

            //素質は一つの能力に５回です
            // 速球・コントロール型
            if (RandomCreator.GetBool())
            {
                // A coin flip picks the pitcher pair. Either way Control appears five times,
                // alongside five Fastball or five Breakingball entries.
                for (int i = 0; i < 4; i++)
                {
                    player.SelfPractices.Add(PracticeKind.Fastball);
                    player.SelfPractices.Add(PracticeKind.Control);
                }
                player.SelfPractices.Add(PracticeKind.Fastball);
                player.SelfPractices.Add(PracticeKind.Control);
            }
            // 変化球・コントロール型
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    player.SelfPractices.Add(PracticeKind.Breakingball);
                    player.SelfPractices.Add(PracticeKind.Control);
                }
                player.SelfPractices.Add(PracticeKind.Breakingball);
                player.SelfPractices.Add(PracticeKind.Control);
            }

            // そこそこ以上なら得意練習を追加
            if (EVManager.Instance.SchoolGradeKind >= SchoolGradeKind.Modestly)
            {
                // From Modestly grade up (read from SchoolGradeKind), one more copy of the first
                // fielder kind and the first pitcher kind in UniqueSelfPractices is added.
                var fDiscriptor = player.UniqueSelfPractices.First(PracticeKindHelper.IsFielderPractice);
                player.SelfPractices.Add(fDiscriptor);
                var pDiscriptor = player.UniqueSelfPractices.First(PracticeKindHelper.IsPitcherPractice);
                player.SelfPractices.Add(pDiscriptor);
            }

            // 名門時の初期値強化
            if (EVManager.Instance.SchoolGradeKindForThisYear == SchoolGradeKind.Great && player.InitialAbility == InitialAbility.G)
            {
                // At a Great grade this year, the first two distinct practice kinds each raise the
                // matching fielder stat by 1. Pitcher kinds have no case and change nothing.
                // Example: a list starting Power, Meet lifts power and meet from 2 to 3.
                foreach (var discriptor in player.UniqueSelfPractices.Take(2))
                {
                    switch (discriptor)
                    {
                        case PracticeKind.Meet:
                            player.FielderAbility.Meet += 1;
                            break;
                        case PracticeKind.Power:
                            player.FielderAbility.Power += 1;
                            break;
                        case PracticeKind.Run:
                            player.FielderAbility.Run += 1;
                            break;
                        case PracticeKind.Defense:
                            player.FielderAbility.Defense += 1;
                            break;
                        case PracticeKind.Wisdom:
                            player.FielderAbility.Wisdom += 1;
                            break;
                    }
                }
            }
        }
    }
}
