/*
 * Shows a queue of story lines one tap at a time, with some lines acting as directives that drive
 * a choice control and a member image and ability panel. SetStoryText loads the lines and shows
 * the first. Each tap plays a sound and advances through UpdateText. A tap on an empty queue hides
 * the view, raises Close and auto-saves. Member directives skip past themselves through
 * ShowNextText, which re-enters UpdateText with _KeepHead set, so the text reached is shown once
 * and removed by the outermost call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AudioLibrary;
using Model.Event;
using Model.Game.Data;
using Brivivel.Setting;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Brivivel.Utilities;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoryTextView : ContentView, IView, IDisposable
    {
        /// <summary>
        /// Pending lines. Index 0 is the line UpdateText acts on next, and it is removed once
        /// handled, so an empty list means the last line is already on screen.
        /// </summary>
        private readonly List<string> _Texts = new List<string>();

        /// <summary>
        /// True only while ShowNextText re-enters UpdateText. It stops the nested call from
        /// removing the line it just showed.
        /// </summary>
        private bool _KeepHead;

        public StoryTextView()
        {
            InitializeComponent();
        }

        public void Dispose()
        {
        }

        public event CloseViewDelegate Close;

        /// <summary>
        ///     ビューの種別
        /// </summary>
        public ViewType GetViewType => ViewType.StoryTextView;

        /// <summary>
        ///     ビューを閉じる
        /// </summary>
        /// <param name="result">結果</param>
        private void CloseView(bool result = true)
        {
            // The auto-save runs only after the Close handlers have returned.
            IsVisible = false;

            // イベントを呼ぶ
            Close?.Invoke(result);

            // 自動保存
            SaveManager.AutoSaveEVManager();
        }

        /// <summary>
        ///     表示するデータをセットする
        /// </summary>
        /// <param name="texts">文章リスト</param>
        public void SetStoryText(List<string> texts)
        {
            _Texts.Clear();
            foreach (var text in texts)
            {
                var conv = text;
                // Tabs are stripped, and a literal backslash-n pair, as in "a\nb" typed in the
                // data, becomes a real line break.
                conv = conv.Replace("\t", string.Empty);
                conv = conv.Replace("\\n", System.Environment.NewLine);
                _Texts.Add(conv);
            }

            UpdateText();
        }

        /// <summary>
        ///     マウスダウン時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StoryText_PreviewMouseDown(object sender, EventArgs e)
        {
            SoundManager.PlayEffect(SoundEffectKind.Select, false);

            // The queue empties as soon as its last line is shown, so the tap after that closes
            // the view instead of advancing.
            if (_Texts.Count == 0)
            {
                // 無い場合は閉じる
                CloseView(true);
                return;
            }

            UpdateText();
        }

        /// <summary>
        ///     選択肢が選ばれた時
        /// </summary>
        /// <param name="result">選択結果</param>
        private void SelectItemControlOnClose(bool result = true)
        {
            // Replaces any lines still queued with the ones for after the choice, and shows the
            // first of them at once.
            SetStoryText(StoryTextCreator.GetTextsAfterSelectEvent());
        }

        /// <summary>
        ///     表示テキストを更新する
        /// </summary>
        private void UpdateText()
        {
            if (_Texts.Count == 0)
            {
                IsVisible = false;
                return;
            }

            var nextText = _Texts[0];

            // キーがあるときは取り出す
            var nextKey = string.Empty;
            var index = nextText.IndexOf(":", StringComparison.Ordinal);
            // The key keeps the colon and exists only if a colon comes after position 0. So
            // "★メンバ能力:2" gives "★メンバ能力:", while "A: hi" gives "A:", falls to default and is shown
            // whole.
            if (index > 0) nextKey = nextText.Substring(0, index + 1);

            switch (nextKey)
            {
                case "★選択肢:":
                {
                    _SelectItemControl.SetSelectItem(nextText);
                    break;
                }
                case "★メンバ能力:":
                {
                    ShowMemberData(nextText);
                    break;
                }
                case "★メンバ能力クリア:":
                {
                    ClearMemberData();
                    break;
                }
                case "★メンバ画像:":
                {
                    ShowMemberImage();
                    break;
                }
                case "★メンバ画像クリア:":
                {
                    ClearMemberImage();
                    break;
                }
                default:
                {
                    _StoryText.Text = nextText;
                    break;
                }
            }

            // A directive handler may already have removed the head and closed the view via
            // ShowNextText, leaving the list empty; this guard keeps RemoveAt(0) from throwing in
            // that case. When called from ShowNextText the head is left for the outermost call.
            if (_Texts.Count == 0 || _KeepHead) return;
            _Texts.RemoveAt(0);

            if (!IsVisible) IsVisible = true;
        }

        /// <summary>
        ///     メンバの情報を表示する
        /// </summary>
        /// <param name="targetText"></param>
        private void ShowMemberData(string targetText)
        {
            try
            {
                GameMember member;
                // "★メンバ能力:1" picks the second member, and empty or non-numeric text picks the
                // first. An out-of-range index throws into the catch, which skips ShowNextText, so
                // the directive is removed without advancing and the earlier text stays.
                if (int.TryParse(targetText.Remove(0, "★メンバ能力:".Length), out var memberIndex))
                    // 引数からデータを作る
                    member = EVManager.Instance.MembersForStoryText[memberIndex];
                else
                    // デフォルトの先頭の奴を設定する
                    member = EVManager.Instance.MembersForStoryText[0];

                // Clearing the context first makes the bindings refresh even when the same member
                // object is assigned again.
                _MemberAbility.BindingContext = null;
                _MemberAbility.BindingContext = member;
                _MemberAbility.IsPitcherAbility = member.IsPitcher;
                _MemberAbility.IsVisible = true;

                ShowNextText();
            }
            catch (Exception ex)
            {
                UIUtility.ShowErrorWindow(ex);
            }
        }

        /// <summary>
        ///     メンバの画像を表示する
        /// </summary>
        private void ShowMemberImage()
        {
            try
            {
                // First throws on an empty member list, and the catch below reports that in an
                // error window.
                var member = EVManager.Instance.MembersForStoryText.First();

                // 画像
                _MemberImage.BindingContext = member;
                _MemberImage.IsVisible = true;

                _MemberImageName.Text = member.Name;
                _MemberImageName.IsVisible = true;

                // 能力値
                _MemberAbility.BindingContext = null;
                _MemberAbility.BindingContext = member;
                _MemberAbility.IsPitcherAbility = member.IsPitcher;
                _MemberAbility.IsVisible = true;

                ShowNextText();
            }
            catch (Exception ex)
            {
                UIUtility.ShowErrorWindow(ex);
            }
        }

        /// <summary>
        ///     メンバの情報を非表示にする
        /// </summary>
        private void ClearMemberData()
        {
            _MemberAbility.BindingContext = null;
            _MemberAbility.IsVisible = false;

            _MemberImageName.IsVisible = false;

            ShowNextText();
        }

        /// <summary>
        ///     メンバの画像と情報を非表示にする
        /// </summary>
        private void ClearMemberImage()
        {
            _MemberImage.BindingContext = null;
            _MemberImage.IsVisible = false;

            // Advancing happens only inside ClearMemberData, so this directive uses up exactly one
            // line.
            ClearMemberData();
        }

        /// <summary>
        ///     次のテキストを表示する
        /// </summary>
        private void ShowNextText()
        {
            // Removes the directive line that the calling UpdateText is handling. If that was the
            // last line, the view closes here and the caller's guard skips its own removal.
            _Texts.RemoveAt(0);
            if (_Texts.Count == 0)
            {
                // 無い場合は閉じる
                CloseView(true);
                return;
            }

            // A directive immediately following another directive is executed in turn; the line
            // left at the head is the one shown.
            var keepHead = _KeepHead;
            // Saving and restoring the flag lets directives chain. For [image, ability:1, "Hi"],
            // each directive removes itself, the innermost UpdateText shows "Hi" and keeps it, and
            // once the flags unwind the outermost UpdateText removes "Hi".
            _KeepHead = true;
            UpdateText();
            _KeepHead = keepHead;
        }
    }
}
