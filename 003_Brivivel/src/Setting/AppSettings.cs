/*
 * Keeps the app's settings as typed static properties over the Xamarin.Forms
 * Application.Current.Properties dictionary, which the framework persists between launches. Each
 * getter checks whether its key exists and returns a fixed default if it does not; otherwise it
 * unboxes the stored value to the property's type. Each setter writes under the same key.
 * Application.Current must be set before any member is used. Most keys are the property name via
 * nameof, so renaming such a property leaves earlier saved values unread.
 */
using Common;
using Xamarin.Forms;

namespace Brivivel.Setting
{
    public static class AppSettings
    {
        // ミッション種類：存在しない
        public const int InvalidMissionKind = -1;

        // ミッション種類：指定なし
        public const int DefaultMissionKind = 0;

        // プレイログが追加されているのか
        private static readonly string _PlayLogKey = "PlayLog" + VersionUtility.CurrentVersionNumber;
        public static bool PlayLogAdded
        {
            get
            {
                // False when the key is absent; a stored value that is not a bool makes the
                // unboxing cast throw InvalidCastException.
                return Xamarin.Forms.Application.Current.Properties.ContainsKey(_PlayLogKey) && (bool)Xamarin.Forms.Application.Current.Properties[_PlayLogKey];
            }
            set
            {
                // Only updates the in-memory dictionary; nothing here calls SavePropertiesAsync,
                // so the value reaches storage when the framework next saves.
                Xamarin.Forms.Application.Current.Properties[_PlayLogKey] = value;
            }
        }

        // 曲が再生中なのか
        public static bool PlayingSound
        {
            get
            {
                // Unlike the false-by-default flags, a missing key yields true, so sound counts as
                // playing until it is explicitly set to false.
                return !Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(PlayingSound)) ? true : (bool)Application.Current.Properties[nameof(PlayingSound)];
            }
            set
            {
                Application.Current.Properties[nameof(PlayingSound)] = value;
            }
        }

        // 常に高速モードで再生するのか
        public static bool AlwaysHighSpeedGameMode
        {
            get
            {
                return Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(AlwaysHighSpeedGameMode)) && (bool)Application.Current.Properties[nameof(AlwaysHighSpeedGameMode)];
            }
            set
            {
                Application.Current.Properties[nameof(AlwaysHighSpeedGameMode)] = value;
            }
        }

        // 応援メッセージを表示するのか
        public static bool ShowCheeringMessage
        {
            get
            {
                // Defaults to true like PlayingSound, so the message is shown until it is turned
                // off.
                return !Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(ShowCheeringMessage)) ? true : (bool)Application.Current.Properties[nameof(ShowCheeringMessage)];
            }
            set
            {
                Application.Current.Properties[nameof(ShowCheeringMessage)] = value;
            }
        }

        // デバッグモードか
        public static bool IsDebugMode
        {
            get
            {
                return Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(IsDebugMode)) && (bool)Application.Current.Properties[nameof(IsDebugMode)];
            }
            set
            {
                Application.Current.Properties[nameof(IsDebugMode)] = value;
            }
        }

        // マネージャーメニューが表示されているか
        public static bool IsManagerVisible
        {
            get
            {
                // Also true when never set.
                return !Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(IsManagerVisible)) ? true : (bool)Application.Current.Properties[nameof(IsManagerVisible)];
            }
            set
            {
                Application.Current.Properties[nameof(IsManagerVisible)] = value;
            }
        }
        // ゲームデータの番号
        public static int LoadDataNo
        {
            get
            {
                // An unset slot reads as 0; the cast needs a boxed int, so storing any other
                // numeric type makes this throw.
                if (!Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(LoadDataNo)))
                    return 0;
                else
                    return (int)Xamarin.Forms.Application.Current.Properties[nameof(LoadDataNo)];
            }
            set
            {
                Application.Current.Properties[nameof(LoadDataNo)] = value;
            }
        }

        // ミッション種類
        public static int GameDataMissionKind
        {
            get
            {
                // A missing key gives InvalidMissionKind (-1), not DefaultMissionKind (0).
                if (!Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(GameDataMissionKind)))
                    return InvalidMissionKind;
                else
                    return (int)Application.Current.Properties[nameof(GameDataMissionKind)];
            }
            set
            {
                Application.Current.Properties[nameof(GameDataMissionKind)] = value;
            }
        }

        // ソサエティ情報
        public static bool ShowInfo
        {
            get
            {
                // Uses a fixed literal key rather than nameof, so the stored flag does not follow
                // the property name.
                return Xamarin.Forms.Application.Current.Properties.ContainsKey("ShowInfo0911") && (bool)Xamarin.Forms.Application.Current.Properties["ShowInfo0911"];
            }
            set
            {
                Application.Current.Properties["ShowInfo0911"] = value;
            }
        }

        // 個人情報に関する同意書
        public static bool ShownPersonalInformationAgreement
        {
            get
            {
                return Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(ShownPersonalInformationAgreement)) && (bool)Application.Current.Properties[nameof(ShownPersonalInformationAgreement)];
            }
            set
            {
                Application.Current.Properties[nameof(ShownPersonalInformationAgreement)] = value;
            }
        }

        // アクセストークン
        public static string AccessToken
        {
            get
            {
                // Empty only when the key is absent; if null was stored, the cast returns null, so
                // callers can also get null.
                if (!Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(AccessToken)))
                    return string.Empty;
                else
                    return (string)Application.Current.Properties[nameof(AccessToken)];
            }
            set
            {
                Application.Current.Properties[nameof(AccessToken)] = value;
            }
        }

        // アクセストークンシークレット
        public static string AccessTokenSecret
        {
            get
            {
                // Same rule as AccessToken: a missing key gives an empty string, and a stored null
                // comes back as null.
                if (!Xamarin.Forms.Application.Current.Properties.ContainsKey(nameof(AccessTokenSecret)))
                    return string.Empty;
                else
                    return (string)Application.Current.Properties[nameof(AccessTokenSecret)];
            }
            set
            {
                Application.Current.Properties[nameof(AccessTokenSecret)] = value;
            }
        }

        /// <summary>
        /// 全ユーザー向けの通知を取得済みか
        /// </summary>
        /// <param name="id">基幹サーバーユーザーID</param>
        public static bool GotAllUserNotification(string id)
        {
            // Keys are per id; for example, id "42" uses "GotAllUserNotification:42", and an id
            // never set reads false.
            return Application.Current.Properties.ContainsKey("GotAllUserNotification:" + id) && (bool)Application.Current.Properties["GotAllUserNotification:" + id];
        }

        /// <summary>
        /// 全ユーザー向けの通知を取得済みに設定
        /// </summary>
        /// <param name="id">基幹サーバーユーザーID</param>
        public static void SetGotAllUserNotification(string id, bool value)
        {
            // Creates or overwrites the per-id entry; nothing here removes entries, so one remains
            // for each distinct id written.
            Application.Current.Properties["GotAllUserNotification:" + id] = value;
        }
    }
}
