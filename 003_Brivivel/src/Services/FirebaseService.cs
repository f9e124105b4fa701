/*
 * Wraps one Firebase Realtime Database client in a process-wide singleton that reads and writes
 * five kinds of records, each under its own top-level node. Per-user system settings and
 * notifications are keyed by user ID, and the notification at ID "0" is shared by everyone.
 * Save-data records use a key chosen by the caller. Play and info logs are appended under keys the
 * database generates. Setting and log writes swallow every exception, while notification and
 * save-record calls let exceptions reach the caller. Active-user counts and inactive-user cleanup
 * both download the whole settings node and filter on LastLoadDate in the client.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Brivivel.Setting;
using Common;
using Firebase.Database;
using Firebase.Database.Query;
using Model.Event;

namespace Brivivel.Services
{
    /// <summary>
    /// 作者のデータベース(Firebase)とのやり取り
    /// ユーザーのシステム設定、作者からの通知、送ってもらったセーブデータ、ログを扱う
    /// </summary>
    public class FirebaseService
    {
        private const string DatabaseUrl = "https://YOUR_FIREBASE_PROJECT.firebaseio.com/";
        /// <summary>
        /// Each kind of record lives under one of these children of the database root, and every
        /// query starts from the root with Child(...).
        /// </summary>
        private const string SystemSettingsPath = "SystemSettings";
        private const string NotificationsPath = "Notifications";
        private const string EVRecordsPath = "EVRecords";
        private const string PlayLogsPath = "PlayLogs";
        private const string InfoLogsPath = "InfoLogs";

        // 全ユーザー向けの通知のユーザーID
        private const string AllUserIdString = "0";

        /// <summary>
        /// The only client; every method builds its query path from this root.
        /// </summary>
        private readonly FirebaseClient _Client = new FirebaseClient(DatabaseUrl);

        /// <summary>
        /// Created eagerly, and the private constructor stops other code from making a second
        /// instance.
        /// </summary>
        public static FirebaseService Instance { get; } = new FirebaseService();

        private FirebaseService()
        {
        }

        /// <summary>
        /// システム設定をユーザーIDで登録・更新する
        /// 通信できなくてもローカルの設定は保存済みなので何もしない
        /// </summary>
        public async Task UpdateSystemSetting()
        {
            try
            {
                // The current team name is copied into the setting first so the uploaded record
                // carries it.
                var setting = SystemSetting.Instance;
                setting.LatestTeamName = EVManager.Instance.TeamName;
                // PutAsync replaces the whole node at SystemSettings/<UserIdString> with the mini
                // data, so only what GetMiniData returns is stored there.
                await _Client.Child(SystemSettingsPath).Child(setting.UserIdString).PutAsync(setting.GetMiniData());
            }
            catch
            {
            }
        }

        /// <summary>
        /// 最後の起動から days 日を超えたユーザーのシステム設定を削除する
        /// </summary>
        public async Task DeleteNotActiveSystemSetting(int days)
        {
            // For example, with days = 90, every user whose LastLoadDate is more than 90 days
            // before now is deleted.
            var limit = DateTime.Now.AddDays(-days);
            foreach (var setting in await GetSystemSettings())
            {
                if (setting.Object.LastLoadDate < limit)
                {
                    // Deletes run one at a time with no try, so a failure throws and leaves the
                    // remaining entries unchecked.
                    await _Client.Child(SystemSettingsPath).Child(setting.Key).DeleteAsync();
                }
            }
        }

        /// <summary>
        /// The three windows are 7, 30 and 180 days, each counted back from the current local time.
        /// </summary>
        public Task<int> GetActiveUserCountForWeek()
        {
            return GetActiveUserCount(7);
        }

        public Task<int> GetActiveUserCountForMonth()
        {
            return GetActiveUserCount(30);
        }

        public Task<int> GetActiveUserCountForHalfYear()
        {
            return GetActiveUserCount(180);
        }

        /// <summary>
        /// プレイログを追加する
        /// </summary>
        /// <returns>追加できたか</returns>
        public async Task<bool> AddPlayLog()
        {
            try
            {
                // PostAsync adds a new child under a generated key, so every call adds one more
                // entry; any exception turns into false.
                await _Client.Child(PlayLogsPath).PostAsync(CreateLog(string.Empty));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ログを追加する (結果は待たない)
        /// </summary>
        public void WriteInfoLog(string message)
        {
            // Runs on the thread pool and is not awaited, so the caller returns at once, errors
            // are discarded and entries from separate calls may arrive in any order.
            Task.Run(async () =>
            {
                try
                {
                    await _Client.Child(InfoLogsPath).PostAsync(CreateLog(message));
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// 全ユーザー向けの通知を取得する (なければ null)
        /// </summary>
        public Task<Notification> GetAllUserNotification()
        {
            // Reads the shared node "0" that UpdateNotification writes when given the all-users
            // ID.
            return _Client.Child(NotificationsPath).Child(AllUserIdString).OnceSingleAsync<Notification>();
        }

        /// <summary>
        /// このユーザー向けの通知を取得する (なければ null)
        /// </summary>
        public Task<Notification> GetNotification()
        {
            return _Client.Child(NotificationsPath).Child(SystemSetting.Instance.UserIdString).OnceSingleAsync<Notification>();
        }

        /// <summary>
        /// ユーザー向けの通知を削除する
        /// </summary>
        /// <returns>削除できたか</returns>
        public async Task<bool> DeleteNotification(string userIdString)
        {
            try
            {
                await _Client.Child(NotificationsPath).Child(userIdString).DeleteAsync();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// ユーザー向けの通知を作成する (userIdString が "0" なら全ユーザー向け)
        /// </summary>
        public Task UpdateNotification(string userIdString, string message, int addedNP, string url, DateTime endDate)
        {
            // The user ID is stored inside the record as well as being used as its key.
            var notification = new Notification
            {
                UserIdString = userIdString,
                Message = message,
                AddedNP = addedNP,
                Url = url,
                EndDate = endDate
            };
            // PutAsync overwrites any earlier notification at this key, so each user ID holds at
            // most one notification.
            return _Client.Child(NotificationsPath).Child(userIdString).PutAsync(notification);
        }

        /// <summary>
        /// 現在のセーブデータを key で送信する
        /// </summary>
        public Task UpdateEVRecord(string key)
        {
            // The save bytes are stored as a UTF-8 string; LoadEVRecord turns them back into bytes
            // with the same encoding.
            var record = new EVRecord
            {
                UserIdString = SystemSetting.Instance.UserIdString,
                BossName = SystemSetting.Instance.BossName,
                SaveData = Encoding.UTF8.GetString(EVManager.Instance.Save())
            };
            // A second send with the same key overwrites the earlier record.
            return _Client.Child(EVRecordsPath).Child(key).PutAsync(record);
        }

        /// <summary>
        /// key で送信されたセーブデータを読み込む
        /// </summary>
        public async Task LoadEVRecord(string key)
        {
            var record = await _Client.Child(EVRecordsPath).Child(key).OnceSingleAsync<EVRecord>();
            // A missing record raises KeyNotFoundException naming the key, and the current game is
            // left unchanged.
            if (record == null)
            {
                throw new KeyNotFoundException($"セーブデータ({key})がありません。");
            }
            // Replaces the current save data with the downloaded record.
            EVManager.Instance.Load(Encoding.UTF8.GetBytes(record.SaveData));
        }

        private async Task<int> GetActiveUserCount(int days)
        {
            var limit = DateTime.Now.AddDays(-days);
            // Uses >= where DeleteNotActiveSystemSetting uses <, so for the same days a user is
            // either counted here or deleted there, never both.
            return (await GetSystemSettings()).Count(s => s.Object.LastLoadDate >= limit);
        }

        private Task<IReadOnlyCollection<FirebaseObject<SystemSettingMini>>> GetSystemSettings()
        {
            // Downloads every child of SystemSettings, so the cost grows with the number of users.
            return _Client.Child(SystemSettingsPath).OnceAsync<SystemSettingMini>();
        }

        private static object CreateLog(string message)
        {
            // Serialized as a JSON object; CreatedDate is the device's local time.
            return new
            {
                UserIdString = SystemSetting.Instance.UserIdString,
                Message = message,
                Version = VersionUtility.CurrentVersion,
                UserInfo.Instance.OS,
                UserInfo.Instance.Device,
                CreatedDate = DateTime.Now
            };
        }
    }
}
