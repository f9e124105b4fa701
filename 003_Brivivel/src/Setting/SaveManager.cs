/*
 * Keeps the system setting, one save file per slot and one mid-game file per slot in a "Brivivel"
 * folder under local application data. A save point ties these together through _GameData and the
 * IsSavingGameData flag. SaveEVManagerBeforeGame sets the flag, the game writes snapshots through
 * SaveGameData or SaveGameDataByBackground, and the first SaveEVManager after that game IsEnd
 * clears it. Background writes are chained on _Writing so they run in order, and reads and
 * synchronous writes wait on that chain first. SendSaveData uploads the current save and sends a
 * direct message before granting its reward.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brivivel.Services;
using Common;
using Brivivel.UI;
using Model.Event;
using Model.Game.Data;
using TwitterSync;

namespace Brivivel.Setting
{
    /// <summary>
    /// セーブデータ(スロット 1～UIConstants.MaxSaveFileCount)、試合の中断データ、システム設定を
    /// アプリのデータフォルダにファイルで保存する
    /// </summary>
    public static class SaveManager
    {
        /// <summary>
        /// Guards _GameData and the replacement of _Writing.
        /// </summary>
        private static readonly object _Lock = new object();

        // セーブポイントから続いている試合 (終わったらセーブポイントを外す)
        private static GameData _GameData;
        // 裏で書き込んでいる試合の中断データ
        private static Task _Writing = Task.CompletedTask;

        /// <summary>
        /// Recomputed on every access; Write creates the folder on demand.
        /// </summary>
        private static string Folder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Brivivel");

        private static string SystemSettingPath => Path.Combine(Folder, "SystemSetting.xml");

        /// <summary>
        /// For example, slot 2 uses SaveData2.xml here and GameData2.xml for its mid-game data.
        /// </summary>
        private static string GetEVManagerPath(int slot) => Path.Combine(Folder, $"SaveData{slot}.xml");

        private static string GetGameDataPath(int slot) => Path.Combine(Folder, $"GameData{slot}.xml");

        /// <summary>
        /// どれかのスロットにセーブデータがあるか
        /// </summary>
        public static bool HasSaveData => Enumerable.Range(1, UIConstants.MaxSaveFileCount).Any(slot => File.Exists(GetEVManagerPath(slot)));

        #region システム設定
        public static void SaveSystemSetting()
        {
            Write(SystemSettingPath, SystemSetting.Instance.Save());
        }

        /// <summary>
        /// 保存してあるシステム設定を読み込み、最終ロード日を今日にする
        /// </summary>
        public static void LoadSystemSetting()
        {
            if (File.Exists(SystemSettingPath))
            {
                // Without a file the current defaults stay in place, but LastLoadDate is still
                // set; it reaches disk only on the next SaveSystemSetting.
                SystemSetting.Load(File.ReadAllBytes(SystemSettingPath));
            }
            SystemSetting.Instance.LastLoadDate = DateTime.Now;
        }
        #endregion

        #region セーブデータ
        /// <summary>
        /// スロットに新しいセーブデータを作成する (保存は次のセーブで)
        /// </summary>
        public static void CreateEVManager(int slot)
        {
            // The new data is not written until SaveEVManager, and SaveDataNumber picks its file.
            var manager = EVManager.Instance.ChangeNewInstance();
            manager.SaveDataNumber = slot;
            // このバージョンで始めたデータか (GameResultView のセーブデータ送信の条件)
            manager.StartVersion = VersionUtility.CurrentVersion;
        }

        /// <summary>
        /// スロットのセーブデータを読み込まずに取得する (なければ null)
        /// </summary>
        public static EVManager GetEVManager(int slot)
        {
            var path = GetEVManagerPath(slot);
            // Parses the file without replacing the current data; returns null when the slot has
            // no file.
            return File.Exists(path) ? EVManager.Instance.GetEVManager(File.ReadAllBytes(path)) : null;
        }

        /// <summary>
        /// スロットのセーブデータを読み込んで現在のデータにする
        /// </summary>
        public static void LoadEVManager(int slot)
        {
            // ReadAllBytes throws if the slot has no file.
            EVManager.Instance.Load(File.ReadAllBytes(GetEVManagerPath(slot)));
            // Set after Load so the next SaveEVManager writes back to the slot just read.
            EVManager.Instance.SaveDataNumber = slot;
        }

        public static void SaveEVManager()
        {
            var manager = EVManager.Instance;
            // Only this check runs under the lock; the file write below happens outside it.
            lock (_Lock)
            {
                // 試合が終わっていればセーブポイントは不要
                if (_GameData != null && _GameData.IsEnd)
                {
                    manager.IsSavingGameData = false;
                    _GameData = null;
                }
            }
            Write(GetEVManagerPath(manager.SaveDataNumber), manager.Save());
        }

        public static void AutoSaveEVManager()
        {
            // IsAutoSave is true only while the save runs, and finally resets it even if the write
            // throws.
            EVManager.Instance.IsAutoSave = true;
            try
            {
                SaveEVManager();
            }
            finally
            {
                EVManager.Instance.IsAutoSave = false;
            }
        }

        /// <summary>
        /// 試合前のセーブポイント: 試合が終わるまでは、再起動すると試合の中断データから続ける
        /// </summary>
        public static void SaveEVManagerBeforeGame()
        {
            lock (_Lock)
            {
                // Forgets any earlier game so an ended one cannot clear the flag that is set next.
                _GameData = null;
            }
            EVManager.Instance.IsSavingGameData = true;
            AutoSaveEVManager();
        }
        #endregion

        #region 試合の中断データ
        /// <summary>
        /// スロットの試合の中断データを読み込む
        /// なければ(読めなければ)セーブポイントを外して null
        /// </summary>
        public static GameData LoadGameData(int slot)
        {
            GameData data = null;
            try
            {
                var path = GetGameDataPath(slot);
                // Waits for queued background writes so a half-written file is never read; any
                // exception, including bad data, leaves data null.
                _Writing.Wait();
                if (File.Exists(path))
                {
                    data = GameData.Load(File.ReadAllBytes(path));
                }
            }
            catch
            {
            }
            lock (_Lock)
            {
                _GameData = data;
            }
            if (data == null)
            {
                // Clears the flag only in memory; it is persisted by the next save.
                EVManager.Instance.IsSavingGameData = false;
            }
            return data;
        }

        public static void SaveGameData(GameData data)
        {
            lock (_Lock)
            {
                _GameData = data;
                // Waits and writes while holding the lock, so other lock users block until the
                // file is written, and write errors reach the caller.
                _Writing.Wait();
                Write(GetGameDataPath(EVManager.Instance.SaveDataNumber), data.Save());
            }
        }

        /// <summary>
        /// 試合の中断データのファイルを裏で書き込む (試合が進んでも書き込むのはこの時点のデータ)
        /// </summary>
        public static void SaveGameDataByBackground(GameData data)
        {
            // Serialized now, so moves made after this call are not in the file; the path uses the
            // slot current at this moment.
            var bytes = data.Save();
            var path = GetGameDataPath(EVManager.Instance.SaveDataNumber);
            lock (_Lock)
            {
                _GameData = data;
                // 書き込みは順番に (失敗したら前の中断データのまま)
                _Writing = _Writing.ContinueWith(_ =>
                {
                    try
                    {
                        // ContinueWith runs whatever the state of the previous task, and errors
                        // are swallowed so the chain keeps going.
                        Write(path, bytes);
                    }
                    catch
                    {
                    }
                });
            }
        }
        #endregion

        /// <summary>
        /// 現在のセーブデータを作者に送信する
        /// </summary>
        /// <param name="addsNP">送信できたらお礼のNP(20)を加算するか</param>
        public static async Task SendSaveData(bool addsNP)
        {
            // The key is local time to the second, so two sends in the same second share one
            // record.
            var key = DateTime.Now.ToString("yyyy-MM-dd-HH:mm:ss");
            // If the upload throws, no message is sent and no reward is given.
            await FirebaseService.Instance.UpdateEVRecord(key);

            var manager = EVManager.Instance;
            // The message holds the boss name, user ID, team and season, the two players'
            // abilities, a caption and the key; the null-conditional parts give empty text when a
            // player is missing.
            string text = SystemSetting.Instance.BossName + Environment.NewLine +
                          SystemSetting.Instance.UserId + Environment.NewLine +
                          string.Format("{0} ({1}年目)", manager.TeamSetting.Name, manager.SeasonCount) + Environment.NewLine +
                          manager.EpisodePlayerInHigherGrade?.SpecialAbilityString + " " + manager.AllGPlayerInHigherGrade?.Player.CreationTypeString + Environment.NewLine +
                          "セーブデータの送信" + Environment.NewLine + key;
            // A failed direct message ends the method with no NP and no SentSaveData, even though
            // the record was already uploaded.
            if (!await TweetService.Instance.SendDirectMessageForBot(text))
            {
                return;
            }

            if (addsNP)
            {
                SystemSetting.Instance.NP += 20;
            }
            SystemSetting.Instance.SentSaveData = true;
            // The setting is saved locally first, then uploaded to the database.
            SaveSystemSetting();
            await FirebaseService.Instance.UpdateSystemSetting();
        }

        private static void Write(string path, byte[] bytes)
        {
            // CreateDirectory does nothing when the folder exists, and WriteAllBytes replaces the
            // whole file.
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(path, bytes);
        }
    }
}
