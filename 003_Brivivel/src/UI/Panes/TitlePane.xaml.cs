/*
 * Runs the title screen: the constructor turns off Continue when there is no save data and starts
 * a background fetch of the latest version string, which reveals the update button on the main
 * thread if that version is not the latest. Start and Continue first pass through NotifyVersionUp,
 * which warns once and then lets the next press through. They then open a save-data list view
 * inside _LayoutRoot. When that view closes with a true result, the pane hides itself, raises
 * Close and awaits every CloseAsync handler.
 */
using Common;
using Model.Event;
using Brivivel.Setting;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.UI.Windows;
using Brivivel.Utilities;
using System;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Panes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TitlePane : IPane
    {
        private readonly BackgroundWorker _BackgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Empty means either no version has been fetched (not finished, or failed) or the warning
        /// was already shown. It is written by the worker thread and read by button handlers.
        /// </summary>
        private string _LatestVersion = string.Empty;

        public TitlePane()
        {
            InitializeComponent();
            _VersionText.Text = "Version 0.9.16 (ベータ版)";
            if (!SaveManager.HasSaveData) { _ContinueButton.IsEnabledForUserControl = false; }
            _BackgroundWorker.DoWork += BackgroundWorkerOnDoWork;
            _BackgroundWorker.RunWorkerAsync();
        }

        private void BackgroundWorkerOnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            try
            {
                HttpClient httpClient = new HttpClient();
                // The address comes from an environment variable when it is set, otherwise from
                // the fixed default. Result blocks only this worker thread, not the UI.
                _LatestVersion = httpClient.GetStringAsync(Environment.GetEnvironmentVariable("BRIVIVEL_VERSION_URL") ?? "https://updates.example/androidversion.txt").Result;
                if (VersionUtility.IsLatestVersion(_LatestVersion)) { return; }
                // DoWork runs off the UI thread, so the button change is posted to the main
                // thread.
                Device.BeginInvokeOnMainThread((() => { _UpdateButton.IsVisible = true; }));
            }
            catch { }
        }

        public event CloseViewDelegate Close;

        public event AsyncCloseViewDelegate CloseAsync;

        public ViewType GetViewType => ViewType.TitlePane;

        public IView CurrentView { get; private set; }

        /// <summary>
        /// The view type is read before disposal because DisposeCurrentView sets CurrentView to
        /// null. Only the two save-list views close the pane, and only on true. A false result
        /// leaves the title screen with no child view.
        /// </summary>
        private async void CurrentView_Close(bool result)
        {
            var lastView = CurrentView.GetViewType;
            DisposeCurrentView();
            switch (lastView)
            {
                case ViewType.SaveDataListView_Load:
                case ViewType.SaveDataListView_Start:
                    if (result) { await ClosePane(); }
                    break;
            }
        }

        private async Task CreateViewAsync(IView view)
        {
            using (var scope = new BusyIndicatorScope("TitlePane CreateViewAsync"))
            {
                await scope.ShowIndicator();
                CreateView(view);
                await scope.ShowIndicator();
            }
        }

        private void CreateView(IView view)
        {
            // Any previous view is detached first, so _LayoutRoot holds at most one child view and
            // CurrentView_Close stays registered only for the current one.
            DisposeCurrentView();
            UIUtility.CreateView(_LayoutRoot, CurrentView_Close, view);
            CurrentView = view;
        }

        private void DisposeCurrentView()
        {
            UIUtility.DisposeView(_LayoutRoot, CurrentView_Close, CurrentView);
            CurrentView = null;
        }

        private async Task ClosePane()
        {
            // The pane is hidden before any listener runs.
            IsVisible = false;
            Close?.Invoke(true);
            if (CloseAsync != null)
            {
                // Each CloseAsync subscriber is invoked separately and the tasks are awaited
                // together, so ClosePane completes only after all of them finish.
                await Task.WhenAll(
                    CloseAsync.GetInvocationList().OfType<AsyncCloseViewDelegate>()
                        .Select(async x => { await x(true); }));
            }
        }

        public void Initialize() { IsVisible = true; }

        bool IView.IsVisible
        {
            get { return base.IsVisible; }
            set { base.IsVisible = value; }
        }

        public void Dispose()
        {
            DisposeCurrentView();
            _BackgroundWorker.DoWork -= BackgroundWorkerOnDoWork;
        }

        private async void StartButton_Click(object sender, EventArgs e)
        {
            // The debug path skips the version check and the save list. It creates save slot 1,
            // sets the flags on EVManager.Instance, initializes members and closes the pane at
            // once.
            if (EVManager.Instance.IsDebugMode)
            {
                SaveManager.CreateEVManager(1);
                EVManager.Instance.IsDebugMode = true;
                EVManager.Instance.HasPlayingExperience = true;
                EVManager.Instance.IsEasyMode = true;
                EVManager.Instance.InitializeMembers();
                await ClosePane();
                return;
            }

            if (NotifyVersionUp()) { return; }

            // The welcome message appears only when both settings are still false.
            if (SystemSetting.Instance.PlayedTutorialGame == false &&
                SystemSetting.Instance.PlayedSeveralYears == false)
            {
                UIUtility.ShowMessageWindow("ダウンロードしていただき、ありがとうございます。\r\n" +
                    "このゲームは、高校野球の監督になって、選手を育成して甲子園優勝を目指すゲームです。\r\n" +
                    "最初にイージーモードかノーマルモードかどちらでプレイするか選択してください。\r\n" +
                    "このゲームは難易度が高いため、初めての場合はイージーモードがお勧めです。\r\n" +
                    "その後に、高校名と新入生の名前を決めるとゲーム開始です。");
                await Task.Delay(250);
            }
            await CreateViewAsync(ViewFactory.Instance.CreateView(ViewType.SaveDataListView_Start));
        }

        private async void ContinueButton_OnClick(object sender, EventArgs e)
        {
            if (NotifyVersionUp()) { return; }
            await CreateViewAsync(ViewFactory.Instance.CreateView(ViewType.SaveDataListView_Load));
        }

        private void UserKoshienButton_Click(object sender, EventArgs e)
        {
            UIUtility.ShowMessageWindow("ユーザー甲子園とは、自分や他の人が育成したチーム同士を対戦させるトーナメント大会を開催するモードです。\r\n" +
                "現在、このモードは開発中です。しばしお待ちください。");
        }

        private void UpdateButton_OnClicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://play.google.com/store/apps/details?id=com.companyname.Brivivel2019"));
        }

        /// <summary>
        /// The read-me view is shown in place rather than through CreateView, so CurrentView is
        /// unchanged.
        /// </summary>
        private void ReadMeButton_Click(object sender, EventArgs e)
        {
            _ReadMeView.Initialize();
        }

        /// <summary>
        /// Example: with a newer version fetched, the first press shows the message, clears
        /// _LatestVersion and returns true. A second press sees an empty string and returns false,
        /// so the game starts without updating.
        /// </summary>
        private bool NotifyVersionUp()
        {
            if (_LatestVersion == string.Empty) { return false; }
            if (VersionUtility.IsLatestVersion(_LatestVersion)) { return false; }
            UIUtility.ShowMessageWindow($"最新バージョンの {_LatestVersion} が公開されています。\r\n" +
                $"お手数おかけしますが、右下の[最新版に更新]ボタンを押して、最新版にアップデートをよろしくお願いします。\r\n" +
                $"(一応、再びゲーム開始ボタンを押せば、アップデートせずに開始できます。)");
            _LatestVersion = string.Empty;
            return true;
        }
    }
}
