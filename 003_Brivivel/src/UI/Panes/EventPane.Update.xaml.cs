/*
 * Refreshes the event pane from the EVManager singleton and SystemSetting, and drives its
 * sub-views. UpdateControlInternal rebuilds the status labels and chart, may open the story text
 * view, then calls UpdateButton and UpdateManagerVisible and starts the event music. The player
 * browse and system views are created on first use, kept in fields, and shown through
 * SetCurrentView. While any sub-view is current, UpdateButton disables the main buttons.
 * SetPracticeReport shows the pending practice report one page at a time and removes each page
 * from the stored text, and BackTitle autosaves before closing the pane.
 */
#pragma warning disable CS4014
#pragma warning disable CS1998
#pragma warning disable CS0219
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using AudioLibrary;
using Model.Event;
using Model.Event.Enum;
using Brivivel.Setting;
using Brivivel.UI.ViewManagement;
using Brivivel.UI.Views;
using Xamarin.Forms;

namespace Brivivel.UI.Panes
{
    public partial class EventPane : ContentView, IPane
    {
        /// <summary>
        /// Reuses the tweet label and info button for the update notice; this method only ever
        /// makes the button visible, never hides it.
        /// </summary>
        private void ShowVersionUpButton()
        {
            _TweetLabel.Text = "【栄冠にゃいん2020】" + Environment.NewLine + "【アプリの更新情報】" + Environment.NewLine +
                               "アプリの最新版が公開されました。" + Environment.NewLine + "[最新版に]ボタンを押してバージョンアップをお願いします。";
            _TweetInfoButton.Text = "最新版に";
            if (!_TweetInfoButton.IsVisible)
            {
                _TweetInfoButton.IsVisible = true;
            }
        }

        private void UpdateControlInternal(bool updateStoryTextView)
        {
            UpdateNPText();
            _CurrentCobwebChart.Initialize(EVManager.Instance.TeamSetting, false, false);
            _SchoolGradeText.Text = EVManager.Instance.SchoolGradeString;
            _SchoolGradePointText.Text = EVManager.Instance.NextSchoolGradePoint.ToString();
            // The Great grade overwrites the numeric point text set just above with a maximum
            // marker, so this check must stay after that assignment.
            if (EVManager.Instance.SchoolGradeKind == SchoolGradeKind.Great)
            {
                _SchoolGradePointText.Text = "(最大値)";
            }

            // Story text plays only on a normal refresh, not right after loading from a save
            // point, so a loaded game does not replay it. It comes before the labels below, as
            // the story may start the month's cup (the tutorial match).
            if (!EVManager.Instance.LoadBySavePoint && updateStoryTextView)
            {
                List<string> texts = StoryTextCreator.GetTexts();
                if (texts.Count > 0)
                {
                    SetCurrentView(_StoryTextView);
                    CurrentStoryTextView.SetStoryText(texts);
                }
            }

            _TimeStatus.Text = EVManager.Instance.YearAndMonth;
            if (EVManager.Instance.IsEasyMode)
            {
                _TimeStatus.Text += "(EasyMode)";
            }

            // An active cup decides both the next button's label and whether the cup status is
            // shown; otherwise the status is set to a single space.
            if (EVManager.Instance.IsActiveCup)
            {
                _NextButton.Text = "試合へ";
                _CupStatus.Text = EVManager.Instance.CurrentCupStatus;
            }
            else
            {
                _NextButton.Text = "翌月へ";
                _CupStatus.Text = " ";
            }

            // Runs after the story view may have been made current, so the buttons are disabled
            // while the story plays.
            UpdateButton();
            UpdateManagerVisible();
            SoundManager.PlayEventPartBGM();
        }

        private void UpdateNPText()
        {
            // The NP grid is hidden when NP is zero or below, but the text is still updated.
            _NPGrid.IsVisible = SystemSetting.Instance.NP > 0;
            _NPText.Text = SystemSetting.Instance.NP.ToString();
        }

        private void ShowPlayerBrowseView()
        {
            // Created only once and kept in the field; later calls reuse it and only re-initialize
            // it.
            if (_PlayerBrowseView == null)
            {
                _PlayerBrowseView =
                    (PlayerBrowseView)ViewManagement.ViewFactory.Instance.CreateView(ViewManagement.ViewType
                        .PlayerBrowseView);
                CreateView(_PlayerBrowseView);
            }

            SetCurrentView(_PlayerBrowseView);
            CurrentPlayerBrowseView?.Initialize(UserTeamSetting, true);
            SoundManager.PlayBGM(SoundBGMKind.番外編);
        }

        private void ShowSystemView()
        {
            if (_SystemView == null)
            {
                _SystemView =
                    (SystemView)ViewManagement.ViewFactory.Instance.CreateView(ViewManagement.ViewType.SystemView);
                CreateView(_SystemView);
            }

            SetCurrentView(_SystemView);
            CurrentSystemView?.Initialize();
        }

        private void UpdateButton()
        {
            // Any open sub-view disables every button and hides the tweet grid. Saving, or a
            // pending tutorial game, disables only the six game-action buttons, so the system and
            // next buttons stay usable.
            bool noSubViewOpen = CurrentView == null;
            bool gameActionsAllowed = !EVManager.Instance.IsSavingGameData && !EVManager.Instance.NeedTutorialGame;
            _TeamDataButton.IsEnabledForUserControl = noSubViewOpen && gameActionsAllowed;
            _PracticeButton.IsEnabledForUserControl = noSubViewOpen && gameActionsAllowed;
            _OrderButton.IsEnabledForUserControl = noSubViewOpen && gameActionsAllowed;
            _SaveButton.IsEnabledForUserControl = noSubViewOpen && gameActionsAllowed;
            _CostumeButton.IsEnabledForUserControl = noSubViewOpen && gameActionsAllowed;
            _SpecialButton.IsEnabledForUserControl = noSubViewOpen && gameActionsAllowed;
            _SystemButton.IsEnabledForUserControl = noSubViewOpen;
            _NextButton.IsEnabledForUserControl = noSubViewOpen;
            _TweetGrid.IsVisible = noSubViewOpen;
        }

        private void SetPracticeReport()
        {
            StringBuilder sb = new StringBuilder();
            // Takes at most 13 lines per call, consuming them from _PracticeReportText. For
            // "a\nb", the first pass appends "a\n" and leaves "b". The second pass finds no
            // newline, so it appends "b" and empties the text. A text ending in a newline with
            // nothing after it is also taken whole by the final branch.
            for (int i = 0; i < 13; i++)
            {
                int pos = _PracticeReportText.IndexOf('\n');
                if (pos >= 0 && _PracticeReportText.Length > pos + 1)
                {
                    sb.Append(_PracticeReportText.Substring(0, pos + 1));
                    _PracticeReportText = _PracticeReportText.Substring(pos + 1);
                    // An end-of-page marker ends the page early and is stripped, so the next call
                    // starts after it.
                    if (_PracticeReportText.StartsWith(EventConstants.EndOfPageString))
                    {
                        _PracticeReportText = _PracticeReportText.Substring(EventConstants.EndOfPageString.Length);
                        break;
                    }

                    continue;
                }

                sb.Append(_PracticeReportText);
                _PracticeReportText = string.Empty;
                break;
            }

            _PracticeReport.Text = sb.ToString();
        }

        private async Task BackTitle()
        {
            // Autosaves before the AfterAddExp handler is detached and _Initialized is cleared, so
            // a later open must set the pane up again.
            SaveManager.AutoSaveEVManager();
            EVManager.Instance.AfterAddExp -= EVManager_AfterAddExp;
            _Initialized = false;
            SoundManager.PlayBGM(SoundBGMKind.タイトル);
            await ClosePane(false);
        }
    }
}
