/*
 * Keeps app-wide user settings and tutorial flags in one shared instance and persists them as
 * indented XML through DataContractSerializer. Save serializes the object it is called on to
 * bytes. Load parses bytes into a new object and replaces Instance, so references taken earlier
 * keep pointing at the old object. Only DataMember properties round-trip, and UserId travels
 * through its string form. GetMiniData copies a subset into SystemSettingMini for summary display.
 */
using System.Runtime.Serialization;
using System.IO;
using System;
using System.Xml;

namespace Model.Event
{
    [DataContract]
    public class SystemSetting
    {
        /// <summary>
        /// The setter is private, so only Load replaces the instance, and the private constructor
        /// keeps other code from creating more.
        /// </summary>
        public static SystemSetting Instance { get; private set; } = new SystemSetting();
        public Guid UserId { get; set; } = Guid.NewGuid();
        /// <summary>
        /// シリアライズ, デシリアライズ用のプロパティ
        /// </summary>
        [DataMember]
        public string UserIdString 
        { 
            get => UserId.ToString();
            // Throws if the stored text is not a valid Guid, which makes the whole Load fail.
            set => UserId = new Guid(value);
        }

        [DataMember]
        public string BossName { get; set; } = "好きです";
        [DataMember]
        public int NP { get; set; }
        /// <summary>
        /// This is not a DataMember, so Save does not write it and Load does not restore it; a
        /// newly constructed instance starts at TweetNPByBot.
        /// </summary>
        public int TweetNP { get; set; } = TweetNPByBot;

        public const int TweetNPByBot = 2;
        public const int TweetNPByUser = 6;

        [DataMember]
        public string LatestTeamName { get; set; } = string.Empty;
        [DataMember]
        public DateTime LastLoadDate { get; set; } = DateTime.Now;
        [DataMember]
        public int RewardCount { get; set; }

        /// <summary>
        /// 最初のプレイを行ったらtrueに設定, チュートリアルイベント発生に使用する
        /// </summary>
        [DataMember]
        public bool PlayedTutorialGame { get; set; }
        /// <summary>
        /// 数年経過の演出で操作をわかりやすくしてからtrueに設定
        /// </summary>
        [DataMember]
        public bool PlayedSeveralYears { get; set; }


        /// <summary>
        /// メンバー設定画面に画像を表示して説明したら立てるフラグ
        /// </summary>
        [DataMember]
        public bool DescribedForMemberSetting { get; set; }
        /// <summary>
        /// 適正ポジション画面に画像を表示して説明したら立てるフラグ
        /// </summary>
        [DataMember]
        public bool DescribedForDefensePosition { get; set; }
        /// <summary>
        /// 統計データを送信したかどうか
        /// </summary>
        [DataMember]
        public bool SentSaveData { get; set; }


        private SystemSetting()
        {
        }

        public byte[] Save()
        {
            using (var stream = new MemoryStream())
            using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true }))
            {
                new DataContractSerializer(typeof(SystemSetting)).WriteObject(writer, this);
                // Flush pushes the XmlWriter's buffered output into the stream before ToArray;
                // without it the returned bytes could be cut short.
                writer.Flush();
                return stream.ToArray();
            }
        }

        public static void Load(byte[] bytes)
        {
            SystemSetting loadedSetting;
            using (var stream = new MemoryStream(bytes))
                loadedSetting = (SystemSetting)new DataContractSerializer(typeof(SystemSetting)).ReadObject(stream);

            // Instance is assigned only after ReadObject succeeds, so malformed bytes throw and
            // leave the current Instance in place.
            Instance = loadedSetting;
        }

        /// <summary>
        /// ミニ表示用のデータを取得する
        /// </summary>
        /// <returns>ミニ表示用のデータ</returns>
        public SystemSettingMini GetMiniData()
        {
            // Takes a snapshot of six display fields. The tutorial flags, the description flags
            // and SentSaveData are not included, and later changes to the setting do not reach the
            // copy.
            return new SystemSettingMini()
            {
                BossName = BossName,
                LastLoadDate = LastLoadDate,
                LatestTeamName = LatestTeamName,
                NP = NP,
                UserIdString = UserIdString,
                RewardCount = RewardCount
            };
        }
    }

    /// <summary>
    /// ミニ表示用のデータのクラス
    /// </summary>
    public class SystemSettingMini
    {
        /// <summary>
        /// This is a plain holder with no DataContract attributes; like SystemSetting,
        /// LatestTeamName defaults to empty.
        /// </summary>
        public string UserIdString { get; set; }
        public string BossName { get; set; }
        public int NP { get; set; }
        public string LatestTeamName { get; set; } = string.Empty;
        public DateTime LastLoadDate { get; set; }
        public int RewardCount { get; set; }
    }

}
