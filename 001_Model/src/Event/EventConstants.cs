using Model.Event.Enum;
using System;

namespace Model.Event
{
    /// <summary>
    /// 定数
    /// </summary>
    public class EventConstants
    {
        public static readonly DateTime OfficialCupInfoDueDate = new DateTime(2018, 12, 23);

        public static readonly DateTime SendSaveDataLimit = new DateTime(2020, 3, 31);

        /// <summary>
        /// レベルアップに必要な経験値
        /// </summary>
        public const int ExpByLevelUp = 100;

        /// <summary>
        /// 練習経験値
        /// </summary>
        public const int MainPracticeExp = 40;

        /// <summary>
        /// 自主練獲得経験値
        /// </summary>
        public const int SelfPracticeExp = 10;

        /// <summary>
        /// トレーニング方針オフセット値
        /// </summary>
        public const int TrainingPolicyOffset = 6;

        /// <summary>
        /// トレーニング方針投手オフセット値
        /// </summary>
        public const int TrainingPolicyPitchingOffset = 4;

        /// <summary>
        /// 試合経験値 アウトによる獲得量 点を割っても1点
        /// </summary>
        public const int AddGameExpByOut = 1;
        /// <summary>
        /// 試合経験値 被安打による獲得量
        /// </summary>
        public const int AddGameExpByPitch = 2;
        /// <summary>
        /// 試合経験値 打席による獲得量
        /// </summary>
        public const int AddGameExpByBat = 5;
        /// <summary>
        /// 試合経験値 安打による獲得量
        /// </summary>
        public const int AddGameExpByBatSuccess = 5;
        /// <summary>
        /// 試合経験値 2塁打以上
        /// </summary>
        public const int AddGameExpByLongHit = 2;
        /// <summary>
        /// 試合経験値 ホームランによる獲得量
        /// </summary>
        public const int AddGameExpByHomeRun = 5;
        /// <summary>
        /// 試合経験値 盗塁
        /// </summary>
        public const int AddGameExpBySteal = 3;
        /// <summary>
        /// 通常練習の優先度 スタミナ練がこの値以上→差が開く
        /// </summary>
        public const int StaminaPracticePriorityValue = 5;
        /// <summary>
        /// 先発投手の時のスタミナ練のしきい値 スタミナ練がこの値以上 → さらに差が開く
        /// </summary>
        public const int StaminaPracticePriorityValueForStartingPitcher = 9;
        /// <summary>
        /// 特定のポジションのパーセンテージ
        /// </summary>
        public const int StrongPitcherExpRatio = 50;

        /// <summary>
        /// 対戦相手のスコアをいくら下げるか
        /// </summary>
        public const int ComTeamScoreForBonus = 2;

        /// <summary>
        /// 終了文字
        /// </summary>
        public const string EndOfPageString = "EOP";
        /// <summary>
        /// This is the separator character that ends a special command prefix such as the ★ markers
        /// below.
        /// </summary>
        public const string EndOfSpecialString = ":";
        /// <summary>
        /// 選択肢指定文字
        /// </summary>
        public const string SelectEventString = "★選択肢:";

        /// <summary>
        /// メンバーデータ表示文字
        /// </summary>
        public const string ShowMemberDataString = "★メンバ能力:";

        /// <summary>
        /// メンバーデータ表示文字 数字付き
        /// </summary>
        public const string ShowMemberDataStringByIndex = "★メンバ能力:{0}";

        /// <summary>
        /// メンバーデータクリア文字
        /// </summary>
        public const string ClearMemberDataString = "★メンバ能力クリア:";

        /// <summary> メンバーイメージ表示文字 </summary>
        public const string ShowMemberImageString = "★メンバ画像:";

        /// <summary> メンバーイメージクリア文字 </summary>
        public const string ClearMemberImageString = "★メンバ画像クリア:";

        /// <summary>
        /// ステータス初期値
        /// </summary>
        public const int StatusInitialValue = 50;
        /// <summary>
        /// ステータス最小値
        /// </summary>
        public const int StatusMinValue = 0;
        /// <summary>
        /// ステータス悪値
        /// </summary>
        public const int StatusBadThreshold = 20;
        /// <summary>
        /// ステータス通常値
        /// </summary>
        public const int StatusNormalThreshold = 40;
        /// <summary>
        /// ステータス良値
        /// </summary>
        public const int StatusGoodThreshold = 60;
        /// <summary>
        /// ステータス秀値
        /// </summary>
        public const int StatusGreateThreshold = 80;
        /// <summary>
        /// ステータス最大値
        /// </summary>
        public const int StatusMaxValue = 100;

        /// <summary>
        /// ボーダー 打者1人分の評価
        /// </summary>
        public const int SchoolGradePointClass_Modestly = 10;
        /// <summary>
        /// ボーダー チーム評価2桁
        /// </summary>
        public const int SchoolGradePointClass_MiddleRank = 40;
        /// <summary>
        /// ボーダー チーム評価3桁 経験値反映
        /// </summary>
        public const int SchoolGradePointClass_Powerful = 120;
        /// <summary>
        /// ボーダー Power アビリティアップ終了 里見同行
        /// </summary>
        public const int SchoolGradePointClass_Great = 320;
        /// <summary>
        /// 最大値
        /// </summary>
        public const int MaxSchoolGradePoint = SchoolGradePointClass_Great;

        /// <summary>
        /// アビリティを上げる最低レベル
        /// </summary>
        public const SchoolGradeKind MaxAbilityUpSchoolGrade = SchoolGradeKind.Powerful;

        /// <summary>
        /// 天才の機能オープン
        /// </summary>
        public const SchoolGradeKind GeniusConvertSchoolGrade = SchoolGradeKind.Great;

        /// <summary>
        /// 試合結果による評価
        /// </summary>
        public const int AddEvaluationByPitch = 1;
        /// <summary>
        /// Each run allowed costs 5 evaluation points.
        /// </summary>
        public const int AddEvaluationByRunsAllowed = -5;
        public const int AddEvaluationByDefenseOut = 1;
        public const int AddEvaluationByFail = -2;
        public const int AddEvaluationByBatSuccess = 5;
        public const int AddEvaluationByLongHit = 4;
        public const int AddEvaluationByHomeRun = 10;
        public const int AddEvaluationByRibby = 1;
        public const int AddEvaluationBySteal = 3;

        /// <summary>
        /// ドラフトの位置による値
        /// </summary>
        public const int DraftFirst_Value = 250;
        /// <summary>
        /// The values are listed in order of rising draft rank, so the first-round pick (Draft1) is
        /// worth the most at 2000.
        /// </summary>
        public const int Draft8_Value = 350;
        public const int Draft7_Value = 450;
        public const int Draft6_Value = 600;
        public const int Draft5_Value = 700;
        public const int Draft4_Value = 800;
        public const int Draft3_Value = 1000;
        public const int Draft2_Value = 1400;
        public const int Draft1_Value = 2000;

        /// <summary>
        /// 最低限 回復するスタミナ
        /// </summary>
        public const double MinRecoverStamina = 0.25;

        /// <summary>
        /// プレイ可能年齢
        /// </summary>
        public const int PlayableSeason = 16;

        /// <summary>
        /// 全ユーザーを指定する数字
        /// </summary>
        public const string AllUserIdString = "0";
    }
}
