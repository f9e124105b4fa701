/*
 * Builds a TeamSetting, either from a tab-separated text resource named after a TeamNumber or as
 * an 18-player test team with one uniform ability value. In a resource, the first line holds the
 * team's base value, colour and name, the second line is skipped, and each later line describes
 * one player. Every numeric ability read from a player line is offset by the base value. After the
 * default members are filled in, the current members are derived from them and CheckTeamSetting
 * validates the lineup. That check requires 9 to 18 members, each field position filled exactly
 * once, bench rows marked Sub, and no member listed twice.
 */
using Model.Game.Enum;
using Model.PlayerData;
using Model.PlayerData.Enum;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Model.Game.Data
{
    /// <summary>
    /// チーム強さ設定クラス
    /// </summary>
    public class TeamSettingBuilder
    {
        /// <summary>
        /// 文章分割文字
        /// </summary>
        private const char TextSeparator = '\t';

        /// <summary>
        /// Teamからの作成
        /// </summary>
        /// <param name="teamNumber"></param>
        /// <returns></returns>
        public TeamSetting CreateTeamSetting(TeamNumber teamNumber)
        {
            //リソース
            string text = Resources.Resource.ResourceManager.GetString(teamNumber.ToString());

            TeamSetting teamSetting = null;
            // Base value from the header line; it is added to every numeric ability read from the
            // player lines below.
            int basicValue = 0;

            System.IO.StringReader reader = new System.IO.StringReader(text);
            string line;
            int i = 0;
            // i counts resource lines: 0 is the header, 1 is a title that is ignored, and 2 onward
            // are players.
            while ((line = reader.ReadLine()) != null)
            {
                if (i == 0)
                {
                    //値
                    string[] texts = line.Split(TextSeparator);
                    // Header columns are base value, colour, then team name; the TeamSetting is
                    // created here, so player lines depend on the header coming first.
                    basicValue = int.Parse(texts[0]);
                    string color = texts[1];
                    //teamSettingに代入
                    teamSetting = new TeamSetting(texts[2], color, teamNumber);
                }
                else if (i == 1)
                {
                    //タイトル
                }
                else
                {
                    // Player lines run from i = 2 to 19, which maps to indices 0–17 of
                    // _PlayerIdDefinitions, so at most 18 players are read.
                    if (i >= 20)
                    {
                        //想定外
                        break;
                    }

                    string[] texts = line.Split(TextSeparator);

                    //もし最後の行――空白行の場合 処理を抜ける
                    if (texts[0] == string.Empty)
                    {
                        // A blank first column marks the end of the player list, which allows
                        // rosters shorter than 18.
                        break;
                    }

                    // The ID comes from the row position, so the player on the same row of any
                    // team resource gets the same fixed ID.
                    Model.PlayerData.Player player = new Model.PlayerData.Player
                    {
                        PlayerId = _PlayerIdDefinitions[i - 2]
                    };
                    // k tracks the column being read; column 0 is used only for the blank-line
                    // test.
                    int k = 1;

                    //守備位置(textsは0から、kは1から)
                    DefensePosition defensePosition = (DefensePosition)System.Enum.Parse(typeof(DefensePosition), texts[k], true);

                    k = 2;
                    //名前
                    player.Name = texts[k];
                    k = 3;
                    //Grade
                    player.Grade = int.Parse(texts[k]);

                    k = 4;
                    //左投
                    if (texts[k] != string.Empty)
                    {
                        player.IsLeftThrow = bool.Parse(texts[k]);
                    }

                    k = 5;
                    //左打
                    if (texts[k] != string.Empty)
                    {
                        player.IsLeftBox = bool.Parse(texts[k]);
                    }

                    k = 6;
                    //体
                    player.BreedType = (BreedType)System.Enum.Parse(typeof(BreedType), texts[k], true);

                    // Example: with a base value of 30, a meet column of 15 gives Meet 45. The
                    // same offset applies to power, run, defense and wisdom.
                    k = 7;
                    //ミート
                    player.FielderAbility.Meet = int.Parse(texts[k]) + basicValue;

                    k = 8;
                    //パワー
                    player.FielderAbility.Power = int.Parse(texts[k]) + basicValue;

                    k = 9;
                    //走り
                    player.FielderAbility.Run = int.Parse(texts[k]) + basicValue;

                    k = 10;
                    //守備
                    player.FielderAbility.Defense = int.Parse(texts[k]) + basicValue;

                    k = 11;
                    //野球理論
                    player.FielderAbility.Wisdom = int.Parse(texts[k]) + basicValue;

                    // Column 12 is not read.
                    k = 12;
                    //守備範囲

                    k = 13;//守備可能
                    if (texts[k] != string.Empty)
                    {
                        player.FielderAbility.DefenseType = (DefenseType)System.Enum.Parse(typeof(DefenseType), texts[k], true);
                    }
                    else
                    {
                        // An empty column 13 falls back to the defense type implied by the
                        // player's listed position.
                        player.FielderAbility.DefenseType = DefensePositionHelper.ConvertDefenseType(defensePosition);
                    }

                    k = 14;
                    //使い方 UseKind
                    UseKind useKind;
                    if (texts[k] != string.Empty)
                    {
                        useKind = (UseKind)System.Enum.Parse(typeof(UseKind), texts[k], true);
                    }
                    else
                    {
                        // An empty column 14 means the member is used as Normal.
                        useKind = UseKind.Normal;
                    }

                    k = 15;
                    //特殊能力
                    if (texts[k] != string.Empty)
                    {
                        player.FielderAbility.SpecialFielderAbility = SpecialAbilityHelper.GetSpecialFielderAbility(texts[k]);
                    }

                    k = 16;
                    //球速
                    if (texts[k] != string.Empty)
                    {
                        // A non-empty column 16 marks the player as a pitcher. Only then are
                        // columns 17–22 read, and each pitching number gets the same base offset.
                        player.PitcherAbility.Fastball = int.Parse(texts[k]) + basicValue;




                        k = 17;
                        //変化球
                        player.PitcherAbility.Breakingball = int.Parse(texts[k]) + basicValue;

                        k = 18;
                        //コントロール
                        player.PitcherAbility.Control = int.Parse(texts[k]) + basicValue;

                        k = 19;
                        //スタミナ
                        player.PitcherAbility.Stamina = int.Parse(texts[k]) + basicValue;

                        // Column 20 is not read.
                        k = 20;
                        //球質  PitchingStyle

                        k = 21;
                        //始動の仕方 PitchingStyle
                        if (texts[k] != string.Empty)
                        {
                            // Enum names in the resource are matched ignoring case, here and in
                            // the other Enum.Parse calls.
                            player.PitcherAbility.PitchingStyle = (Model.PlayerData.Enum.PitchingStyle)System.Enum.Parse(typeof(Model.PlayerData.Enum.PitchingStyle), texts[k], true);
                        }

                        k = 22;
                        //特殊能力
                        if (texts[k] != string.Empty)
                        {
                            player.PitcherAbility.SpecialPitcherAbility = SpecialAbilityHelper.GetSpecialPitcherAbility(texts[k]);
                        }
                    }
                    else
                    {
                        //野手である
                        player.PitcherAbility.Fastball = 0;
                        // For fielders, every pitching ability is set to zero and the pitcher
                        // special ability to Nothing, instead of being left at whatever Player
                        // starts with.
                        player.PitcherAbility.Breakingball = 0;
                        player.PitcherAbility.Control = 0;
                        player.PitcherAbility.Stamina = 0;
                        player.PitcherAbility.SpecialPitcherAbility = SpecialPitcherAbility.Nothing;
                    }

                    // The listed position and UseKind go onto the GameMember wrapper rather than
                    // onto the Player itself.
                    GameMember member = new GameMember(player, defensePosition)
                    {
                        UseKind = useKind
                    };

                    teamSetting.DefaultGameMembers.Add(member);
                }

                i++;
            }

            // The current member lists must be built from the defaults before the check, because
            // CheckTeamSetting inspects only the current lists.
            teamSetting.CreateCurrentMembersFromDefault();

            //チェック
            CheckTeamSetting(teamSetting);
            return teamSetting;
        }

        /// <summary>
        /// 全知全能の数値でテストチームを作る
        /// </summary>
        /// <param name="teamName"></param>
        /// <param name="basicValue"></param>
        /// <returns></returns>
        public TeamSetting CreateTeamSetting(string teamName, int basicValue)
        {
            // The test team uses the first character of the name where the resource path uses the
            // colour column, and it takes team number s000.
            TeamSetting teamSetting = new TeamSetting(teamName, teamName.Substring(0, 1), TeamNumber.s000);
            //追加設定
            for (int i = 1; i <= 18; i++)
            {
                // Members 1–9 take the field positions and 10–18 become bench players, giving the
                // 18-member maximum that CheckTeamSetting allows.
                SetBasicAbility(i, basicValue, BreedType.Cat_White_Normal, teamSetting);
            }
            // The test team is not passed through CheckTeamSetting.
            teamSetting.CreateCurrentMembersFromDefault();

            return teamSetting;
        }

        /// <summary>
        /// チーム設定チェック
        /// </summary>
        /// <param name="teamSetting"></param>
        public static void CheckTeamSetting(TeamSetting teamSetting)
        {
            // A null setting, or fewer than 9 or more than 18 current members, is rejected before
            // any other rule is checked.
            if (teamSetting == null
                || teamSetting.CurrentGameMembers.Count < 9
                || teamSetting.CurrentGameMembers.Count > 18)
            {
                throw new Exception("teamSetting == null || teamSetting.CurrentGameMembers.Count < 9 || teamSetting.CurrentGameMembers.Count > 18");
            }

            //試合に重複するポジションがあるか、不足するポジションが存在する
            foreach (var position in DefensePositionHelper.GetEnums)
            {
                // Every position from DefensePositionHelper.GetEnums must appear exactly once
                // among the playing members; a missing or duplicated position throws.
                if (teamSetting.CurrentPlayingMembers.Count(m => m.DefensePosition == position) != 1)
                {
                    throw new Exception("重複するポジションがあるか、不足するポジションが存在する");
                }
            }

            //ベンチメンバが控えのポジションになっていない
            for (int i = 9; i < teamSetting.CurrentGameMembers.Count; i++)
            {
                // Members from index 9 onward are the bench, so each one must have the Sub
                // position.
                if (teamSetting.CurrentGameMembers[i].DefensePosition != DefensePosition.Sub)
                {
                    throw new Exception("ベンチメンバが控えのポジションになっていない");
                }
            }

            //試合に登録されているメンバに重複がある
            foreach (var member in teamSetting.AllCurrentGameMembers)
            {
                // Every member must occur exactly once across all current game members, compared
                // with ==.
                if (teamSetting.AllCurrentGameMembers.Count(m => m == member) != 1)
                {
                    throw new Exception("試合に登録されているメンバに重複がある");
                }
            }
        }

        /// <summary>
        /// 能力値のセット
        /// </summary>
        /// <param name="i"></param>
        /// <param name="basecValue"></param>
        /// <param name="breedType"></param>
        /// <param name="teamSetting"></param>
        private GameMember SetBasicAbility(int i, int basecValue, BreedType breedType, TeamSetting teamSetting)
        {
            // Builds one test player with every fielding and pitching ability set to the same
            // value and both throwing and batting hands set to right.
            Model.PlayerData.Player player = new Model.PlayerData.Player();
            player.Name = i.ToString();
            player.BreedType = breedType;
            player.FielderAbility.Meet = basecValue;
            player.FielderAbility.Power = basecValue;
            player.FielderAbility.Run = basecValue;
            player.FielderAbility.Defense = basecValue;
            player.FielderAbility.Wisdom = basecValue;
            player.PitcherAbility.Fastball = basecValue;
            player.PitcherAbility.Breakingball = basecValue;
            player.PitcherAbility.Control = basecValue;
            player.PitcherAbility.Stamina = basecValue;
            player.IsLeftThrow = false;
            player.IsLeftBox = false;
            int defensePositionNumber = i;
            // Numbers above 9 become Sub, so i from 1 to 9 is cast directly to a field position;
            // any value that matches no case in the switch throws.
            if (defensePositionNumber > 9)
            {
                defensePositionNumber = (int)DefensePosition.Sub;
            }
            DefensePosition defensePosition = (DefensePosition)defensePositionNumber;

            switch (defensePosition)
            {
                case DefensePosition.Pitcher:
                    player.FielderAbility.DefenseType = DefenseType.Pitcher;
                    break;
                case DefensePosition.Catcher:
                    player.FielderAbility.DefenseType = DefenseType.Catcher;
                    break;
                case DefensePosition.First:
                case DefensePosition.Second:
                case DefensePosition.Third:
                case DefensePosition.Short:
                    player.FielderAbility.DefenseType = DefenseType.Infielder;
                    break;
                case DefensePosition.Left:
                case DefensePosition.Center:
                case DefensePosition.Right:
                    player.FielderAbility.DefenseType = DefenseType.Outfielder;
                    break;
                case DefensePosition.Sub:
                    // Bench roles split by number: 10–12 are pitchers, 13 a catcher, 14–16
                    // infielders and 17–18 outfielders.
                    if (i <= 12)
                    {
                        player.FielderAbility.DefenseType = DefenseType.Pitcher;
                    }
                    else if (i == 13)
                    {
                        player.FielderAbility.DefenseType = DefenseType.Catcher;
                    }
                    else if (i <= 16)
                    {
                        player.FielderAbility.DefenseType = DefenseType.Infielder;
                    }
                    else
                    {
                        player.FielderAbility.DefenseType = DefenseType.Outfielder;
                    }
                    break;

                default:
                    throw new Exception("不明な守備位置");
            }

            // The member is added to the team's default list as well as returned, so callers can
            // ignore the return value.
            GameMember member = new GameMember(player, defensePosition);
            teamSetting.DefaultGameMembers.Add(member);
            return member;
        }

        /// <summary>
        /// Fixed player IDs, one per possible player row; the list holds 18 entries to match rows
        /// 2–19 of a team resource.
        /// </summary>
        private static List<Guid> _PlayerIdDefinitions = new List<Guid>
        {
            new Guid("{62B9FE7E-A66C-4DCC-B311-F9BF56EFBA50}"),
            new Guid("{CC1513F2-E2AE-4B2C-8103-B339F4B20243}"),
            new Guid("{0C6AC630-9CE6-4DF1-8D8C-6133A03587F8}"),
            new Guid("{C5E96F77-55D0-4AEB-BA99-54E4C4204701}"),
            new Guid("{F65FD25B-DA03-47FA-B20C-453C45ABF23B}"),
            new Guid("{A25CF9E6-6C27-48E6-BF47-DD2E60DEF9F0}"),
            new Guid("{E084A141-D76E-4169-88DD-2DEEA67D013D}"),
            new Guid("{2EE10D3A-3FFC-46D2-883C-7DA2B21ED406}"),
            new Guid("{16AD2598-8C0C-4C7C-84A6-48B53868A714}"),
            new Guid("{B7E35185-8D83-4A18-9082-6A87CC7CE931}"),
            new Guid("{056DF75A-4AEF-43F6-BA2E-B136C503EF1B}"),
            new Guid("{0472AA52-FCC7-4652-A745-CCB9E7344209}"),
            new Guid("{14AD8703-BC41-491C-8335-031DD8CF3EB8}"),
            new Guid("{3947EE8B-941F-4A48-AA89-6B23A3F60BBA}"),
            new Guid("{AB75F325-9AB5-4434-AB2E-23BF5CB92397}"),
            new Guid("{5AE92633-0E42-45C8-AD4B-F912224B5317}"),
            new Guid("{D42C0F9C-458E-4088-B9E1-9CDBC37DB127}"),
            new Guid("{6F7B0A32-35D1-443B-A360-3607D3F11B0B}"),
        };
    }
}
