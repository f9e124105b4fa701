/*
 * Runs save and load round trips through SaveManager against a throwaway data folder. xUnit builds
 * a new instance for each test, so the constructor points XDG_DATA_HOME at a fresh temporary
 * folder before any SaveManager call. Dispose restores the old value and removes the folder. Each
 * test starts with no save data, and nothing is left on the real data folder.
 */
using System;
using System.IO;
using Brivivel.Setting;
using Model.Event;
using Model.Game;
using Xunit;

namespace Tests.Services
{
    /// <summary>
    /// The app's data folder is Mono's LocalApplicationData, which follows XDG_DATA_HOME.
    /// </summary>
    public class AppServicesTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format makes the folder name unique, so tests never share save files.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "brivivel-save-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read at construction, before the constructor overrides it. It may be null, and setting
        /// null back removes the variable.
        /// </summary>
        private readonly string _DataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public AppServicesTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _Folder);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _DataHome);
            // The folder only exists if something was saved, hence the check.
            if (Directory.Exists(_Folder)) Directory.Delete(_Folder, true);
        }

        [Fact]
        public void CareerInSlotTwoIsListedLoadedAndContinuedAndSettingsAreKept()
        {
            Assert.False(SaveManager.HasSaveData);
            SaveManager.CreateEVManager(2);
            var team = EVManager.Instance.TeamName;
            // Each Run advances the career by one month, so the checks below expect month 5 after
            // one run and 6 after a second.
            EVManager.Instance.Run();
            SaveManager.AutoSaveEVManager();

            Assert.True(SaveManager.HasSaveData);
            // Slot 1 was never saved, so listing it gives null.
            Assert.Null(SaveManager.GetEVManager(1));
            Assert.Equal(5, SaveManager.GetEVManager(2).Month);

            SaveManager.CreateEVManager(1);
            // Loading replaces the instance created for slot 1, so the following save goes to slot
            // 2, as SaveDataNumber confirms.
            SaveManager.LoadEVManager(2);
            Assert.Equal(team, EVManager.Instance.TeamName);
            Assert.Equal(2, EVManager.Instance.SaveDataNumber);
            EVManager.Instance.Run();
            SaveManager.SaveEVManager();
            Assert.Equal(6, SaveManager.GetEVManager(2).Month);
            // Slot 2 is written as SaveData2.xml under the Brivivel folder inside the redirected
            // data home.
            Assert.True(File.Exists(Path.Combine(_Folder, "Brivivel", "SaveData2.xml")));

            SystemSetting.Instance.NP = 7;
            SaveManager.SaveSystemSetting();
            // Clearing NP proves the 7 read back came from the file and not from memory.
            SystemSetting.Instance.NP = 0;
            SaveManager.LoadSystemSetting();
            Assert.Equal(7, SystemSetting.Instance.NP);
        }

        [Fact]
        public void MatchSavePointHoldsUntilTheMatchHasEnded()
        {
            SaveManager.CreateEVManager(3);
            SaveManager.SaveEVManagerBeforeGame();
            var team = EVManager.Instance.TeamSetting;
            // Both teams are the same setting, so only the saved GameData matters here.
            SaveManager.SaveGameDataByBackground(new GameManager(team, team, true).GameData);

            // 再起動: セーブポイントから試合の中断データで続ける
            SaveManager.LoadEVManager(3);
            Assert.True(EVManager.Instance.IsSavingGameData);
            var data = SaveManager.LoadGameData(3);
            Assert.True(data.LoadBySavePoint);

            // タイトルに戻るなど、試合の途中のセーブではセーブポイントのまま
            SaveManager.AutoSaveEVManager();
            SaveManager.LoadEVManager(3);
            Assert.True(EVManager.Instance.IsSavingGameData);

            data = SaveManager.LoadGameData(3);
            // Once the match is marked ended, the next autosave is expected to drop the save
            // point.
            data.IsEnd = true;
            SaveManager.AutoSaveEVManager();
            SaveManager.LoadEVManager(3);
            Assert.False(EVManager.Instance.IsSavingGameData);

            // 中断データがなければセーブポイントを外す (次は新しい試合)
            EVManager.Instance.IsSavingGameData = true;
            // Slot 4 was never written in this folder, so no interrupted match can be found.
            Assert.Null(SaveManager.LoadGameData(4));
            Assert.False(EVManager.Instance.IsSavingGameData);
        }
    }
}
