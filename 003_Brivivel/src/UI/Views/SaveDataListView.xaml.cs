/*
 * Shows the save slots so the player can either load one or start a new game in one, depending on
 * the mode passed to the constructor or Initialize. Initialize sets the texts for the mode and
 * fills each slot label from SaveManager. It also preselects slot 1. Tapping a label moves the
 * selection, which is kept as a slot number in _SaveDataNumber. Execute acts on that number: it
 * loads the slot, or creates new data in it after confirming any overwrite. It then records the
 * slot in AppSettings.LoadDataNo and raises Close with true, while Cancel raises it with false.
 */
using Model.Event;
using Brivivel.Setting;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.Utilities;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SaveDataListView : ContentView, IView, IDisposable
    {
        #region メンバー

        private static readonly GradientColor s_SelectedBrush = GradientColor.SelectionBrush;
        private static readonly GradientColor s_NoSelectedBrush = GradientColor.Transparent;

        /// <summary>
        /// Selected slot number, from 1 to MaxSaveFileCount; 0 means nothing is selected, which
        /// Execute rejects with a message.
        /// </summary>
        private int _SaveDataNumber;

        /// <summary>
        /// True for loading a saved game, false for starting a new game in a slot; it decides the
        /// view type, the button texts and what Execute does.
        /// </summary>
        private bool _LoadGame = true;
        /// <summary>
        /// Index 0 holds null so that a slot number can be used directly as the index; loops
        /// therefore run from 1.
        /// </summary>
        private readonly List<GradientLabel> _SaveDataTextBoxes = new List<GradientLabel>();

        private const string NoDataText = "データがありません。";
        private const string DataTextFormat = "[No.{0}]  {1} {2}年目 {3}月 {4} {5}";

        #endregion

        public SaveDataListView(bool load = true)
        {
            InitializeComponent();

            // Placeholder at index 0, so _SaveText1 sits at index 1 and IndexOf on a tapped label
            // gives its slot number.
            _SaveDataTextBoxes.Add(null);
            _SaveDataTextBoxes.Add(_SaveText1);
            _SaveDataTextBoxes.Add(_SaveText2);
            _SaveDataTextBoxes.Add(_SaveText3);
            _SaveDataTextBoxes.Add(_SaveText4);
            _SaveDataTextBoxes.Add(_SaveText5);


            // Checks that the five labels match the configured slot count, because every loop runs
            // up to MaxSaveFileCount.
            Common.Assertion.Assert(UIConstants.MaxSaveFileCount == _SaveDataTextBoxes.Count - 1, "UIConstants.MaxSaveFileCount == _SaveDataTextBoxes.Count - 1");
            Initialize(load);
        }

        public void Dispose()
        {
        }

        #region IView

        public event CloseViewDelegate Close;

        public ViewType GetViewType
        {
            get
            {
                // The same class is reported as two view types, one for the new-game flow and one
                // for the load flow.
                if (!_LoadGame)
                {
                    return ViewType.SaveDataListView_Start;
                }
                return ViewType.SaveDataListView_Load;
            }
        }

        #endregion

        #region 描画処理

        private void CloseView(bool result)
        {
            // Hides the view before notifying listeners; result is true when a slot was chosen and
            // false on cancel.
            IsVisible = false;
            Close?.Invoke(result);
        }

        public void Initialize(bool load = true)
        {
            ClearSelect();

            _LoadGame = load;

            _DescriptionText.Text = _LoadGame
                ? "ロードするセーブデータをタップしてからOKボタンを押してください。"
                : "始めからプレイするセーブデータをタップしてから開始ボタンを押してください。";

            _NormalStartButton.Text = _LoadGame
                ? "OK"
                : "ノーマルモードで開始";

            // The easy-mode text and button are shown only when starting a new game.
            _EasyModeText.IsVisible = !load;
            _EasyModeButton.IsVisible = !load;

            for (int i = 1; i <= UIConstants.MaxSaveFileCount; i++)
            {
                try
                {
                    var eventManager = SaveManager.GetEVManager(i);
                    // A null manager means the slot holds no save; the label then shows
                    // NoDataText, which Execute later compares against.
                    if (eventManager is null)
                    {
                        _SaveDataTextBoxes[i].Text = NoDataText;
                    }
                    else
                    {
                        _SaveDataTextBoxes[i].Text = string.Format(
                            DataTextFormat,
                            i,
                            eventManager.TeamSetting.OriginName,
                            eventManager.SeasonCount,
                            eventManager.Month,
                            eventManager.SchoolGradeString,
                            eventManager.EasyModeString);
                    }
                }
                catch
                {
                    // A slot that throws while reading is shown as empty, so in new-game mode it
                    // is overwritten without the confirmation prompt.
                    _SaveDataTextBoxes[i].Text = NoDataText;
                    UIUtility.ShowMessageWindow($"申し訳ありません。No.{i}のセーブデータが読み込ませんでした。", "");
                }
            }

            _SaveDataNumber = 1;
            // Slot 1 is preselected after ClearSelect has reset every label, so OK works without a
            // tap.
            _SaveDataTextBoxes[_SaveDataNumber].BackGradientColor = s_SelectedBrush;

            IsVisible = true;
        }


        private void CancelButton_Click(object sender, EventArgs e)
        {
            CloseView(false);
        }

        private void EasyModeButton_OnClicked(object sender, EventArgs e)
        {
            Execute(true);
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            Execute();
        }

        private void SaveText_PreviewMouseDown(object sender, EventArgs e)
        {
            // セーブデータ選択中にクリックされた場合

            GradientLabel clickTextBox = (GradientLabel)sender;
            var sel = _SaveDataTextBoxes.IndexOf(clickTextBox);
            // A tap on a different slot only moves the highlight; a second tap on the same slot
            // runs Execute in load mode and does nothing in new-game mode.
            if (sel != _SaveDataNumber)
            {
                ClearSelect();

                clickTextBox.BackGradientColor = s_SelectedBrush;
                // The labels are redrawn so that the change of background colour shows at once.
                InvalidateLabels();
                _SaveDataNumber = sel;
            }
            else
            {
                // 同じものをクリック

                // ロードの場合即座に実行
                if (_LoadGame)
                {
                    AudioLibrary.SoundManager.PlayEffect(AudioLibrary.SoundEffectKind.Click);
                    Execute();
                }
            }
        }

        private void ClearSelect()
        {
            // Resets the selection to "none" and clears every highlight; callers set a new
            // selection afterwards.
            _SaveDataNumber = 0;
            for (int i = 1; i <= UIConstants.MaxSaveFileCount; i++)
            {
                _SaveDataTextBoxes[i].BackGradientColor = s_NoSelectedBrush;
            }
        }

        private void InvalidateLabels()
        {
            for (int i = 1; i <= UIConstants.MaxSaveFileCount; i++)
            {
                _SaveDataTextBoxes[i].InvalidateSurface();
            }
        }

        private async void Execute(bool isEasyMode = false)
        {
            if (_SaveDataNumber == 0)
            {
                UIUtility.ShowMessageWindow("利用するセーブデータをクリックしてからOKボタンを押してください。", "");
            }
            else
            {
                // OKを押した時の処理
                if (_LoadGame)
                {
                    // Emptiness is judged from the label text set by Initialize, not by asking
                    // SaveManager again.
                    if (_SaveDataTextBoxes[_SaveDataNumber].Text == NoDataText)
                    {
                        UIUtility.ShowMessageWindow(NoDataText, "");
                        return;
                    }
                    else
                    {
                        SaveManager.LoadEVManager(_SaveDataNumber);
                    }
                }
                else
                {
                    if (_SaveDataTextBoxes[_SaveDataNumber].Text != NoDataText)
                    {
                        var mes = "始めからプレイすると選択しているセーブデータは消えてしまいます。" + Environment.NewLine +
                                  "よろしいですか？";
                        // Declining the overwrite returns without creating data or closing the
                        // view.
                        if (!await Application.Current.MainPage.DisplayAlert("", mes, "はい", "いいえ"))
                        {
                            return;
                        }
                    }


                    SaveManager.CreateEVManager(_SaveDataNumber);

                    // These flags are set on EVManager.Instance after CreateEVManager, based on
                    // the system setting PlayedSeveralYears.
                    if (SystemSetting.Instance.PlayedSeveralYears == false)
                    {
                        // 旧バージョンを遊んでいない場合

                        string mes = "栄冠にゃいんのプレイは初めてですか？" + Environment.NewLine +
                            "[はい]の場合、最初の数年間は扱いやすい天才が入学します。" + Environment.NewLine +
                            "[いいえ]の場合、最初から扱いにくい天才も含めてランダムで入学します。";

                        EVManager.Instance.HasPlayingExperience = false;
                    }
                    else
                    {
                        EVManager.Instance.HasPlayingExperience = true;
                    }

                    // Easy mode needs InitializeMembers to run again after the flag is set; normal
                    // mode keeps the members as created.
                    if (isEasyMode)
                    {
                        EVManager.Instance.IsEasyMode = true;
                        EVManager.Instance.InitializeMembers();
                    }
                }

                // Records the chosen slot for later use before closing with a positive result.
                AppSettings.LoadDataNo = _SaveDataNumber;

                CloseView(true);
            }
        }
        #endregion
    }
}
