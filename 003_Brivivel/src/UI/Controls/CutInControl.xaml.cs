/*
 * Shows a cut-in for one game member. Initialize binds the member to one of two player images,
 * chosen by the player's IsLeftBox flag. It then picks a shout based on the member's personality
 * kind and writes the name and the shout into the word text. Finally it plays the Deed sound
 * effect, makes the view visible and moves the line image toward (800, 200) over
 * UIConstants.CutInAnimationSpan. Reset clears the line image's translation and places it back at
 * (0, 200), so a later Initialize moves it from that same point.
 */
using AudioLibrary;
using Brivivel.Utilities;
using Model.PlayerData.Enum;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CutInControl : ContentView
    {
        public CutInControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 構築。
        /// </summary>
        /// <param name="member"></param>
        public void Initialize(
            Model.Game.Data.GameMember member)
        {
            // Both images are cleared first so that only the side chosen below shows the member;
            // otherwise the member from an earlier call could stay bound on the other side.
            _PlayerImage
                .BindingContext = null;

            _PlayerImageLeft
                .BindingContext = null;
            if (member.Player.IsLeftBox == false)
            {
                _PlayerImage
                    .BindingContext = member;
            }
            else
            {
                _PlayerImageLeft
                    .BindingContext = member;
            }

            var text = string.Empty;

            // Most kinds choose between two lines: a percent value below 50 from
            // GetPercentValueByNoSeed selects the first, anything else the second. Kinds not
            // listed here fall through to the short generic default line.
            switch (member.Player.PersonalityKind)
            {
                case PersonalityKind.Normal:
                    if (Common.RandomCreator.GetPercentValueByNoSeed() < 50)
                    {
                        text = "この一振りに全てを込める！";
                    }
                    else
                    {
                        text = "これが皆の想いを込めた絆の力だぁーっ！";
                    }
                    break;
                case PersonalityKind.Dashing:
                    if (Common.RandomCreator.GetPercentValueByNoSeed() < 50)
                    {
                        text = "ギャラクティカマグナム！";
                    }
                    else
                    {
                        text = "魂が燃えて血液が沸騰するぜぁぁぁぁ！";
                    }
                    break;
                case PersonalityKind.Serious:
                    if (Common.RandomCreator.GetPercentValueByNoSeed() < 50)
                    {
                        text = "ここで打つ確率100％！";
                    }
                    else
                    {
                        text = "完全に見切ったのだ！";
                    }
                    break;
                case PersonalityKind.Jaunty:
                    if (Common.RandomCreator.GetPercentValueByNoSeed() < 50)
                    {
                        text = "おいしい所は、もらっていくよーっ！";
                    }
                    else
                    {
                        text = "今日のヒーローは、いただいたぁーっ！";
                    }
                    break;
                case PersonalityKind.Blonde:
                    if (Common.RandomCreator.GetPercentValueByNoSeed() < 50)
                    {
                        text = "ここだ！ここできめるんだ！";
                    }
                    else
                    {
                        text = "くらいぃぃぃぃぃやがれぇぇぇぇぇ！！";
                    }
                    break;
                case PersonalityKind.Merry:
                    if (Common.RandomCreator.GetPercentValueByNoSeed() < 50)
                    {
                        text = "いっけぇぇぇぇぇぇぇーーーーっ！！";
                    }
                    else
                    {
                        text = "奇跡は起きるんじゃない！起こすんだ！";
                    }
                    break;
                // Fool and Freedom always get their single fixed shout.
                case PersonalityKind.Fool:
                    text = "今までのすべての努力は、この時のために！";
                    break;
                case PersonalityKind.Genius:
                    if (Common.RandomCreator.GetPercentValueByNoSeed() < 50)
                    {
                        text = "運命は、自分で切り開くものだ！";
                    }
                    else
                    {
                        text = "ここで打つことが、オレの使命なんだ！";
                    }
                    break;
                case PersonalityKind.Freedom:
                    text = "心の洗濯機をフルパワーで回すぜ！";
                    break;
                default:
                    text = "打つ！";
                    break;
            }

            // The name and the shout go on separate lines, with the shout wrapped in 「」; for a
            // member named A the text is A, a newline, then 「shout」.
            _WordText.Text = $"{member.Name}{System.Environment.NewLine}「{text}」";

            SoundManager
                .PlayEffect(
                SoundEffectKind.Deed, false);
            // The view is made visible before the move starts, so the line image's motion can be
            // seen from its first frame.
            base.IsVisible = true;
            UIUtility.MoveControlInCanvas(
                new Point(800, 200),
                _LineImage,
                UIConstants.CutInAnimationSpan);
        }
        /// <summary>
        /// リセット。
        /// </summary>
        public void Reset()
        {
            // Any translation left on the line image is cleared before it is placed back at (0,
            // 200).
            _LineImage.TranslationX = 0.0;
            _LineImage.TranslationY = 0.0;
            UIUtility.SetTranslationControlInCanvas(
                new Point(0.0, 200),
                _LineImage);
        }
    }
}
