/*
 * Fills in and shows a face cut-in overlay for one game member, then returns how long its
 * animation runs. Execute picks one of three setup methods by cut-in kind. Each setup method binds
 * the face image to the member, builds a quoted line from one of the member's player properties,
 * and sets or clears the offset label. Execute then shows the control with the duration for that
 * kind and plays the cut-in sound effect. Every path sets all three child controls, so a reused
 * control keeps nothing from an earlier cut-in.
 */
using Model.Game.Data;
using Model.PlayerData.Enum;
using Brivivel.Utilities;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FaceCutInControl : ContentView
    {
        //--- 宣言 ---

        //改行付きスペース
        private static readonly string s_NewLine = Environment.NewLine + "\u3000";

        /// <summary>
        /// Chooses which setup method Execute runs and which animation span it uses.
        /// </summary>
        public enum CutInKind
        {
            Dream,
            GearChange,
            CaptainPowerUp,
        }

        //--- メソッド ---

        //コンストラクタ
        public FaceCutInControl()
        {
            // Loads the XAML-defined children (_FaceImage, _WordText, _OffsetText), which every
            // setup method writes to.
            this.InitializeComponent();
        }

        /// <summary>
        /// 顔カットインを表示する処理、起動時間を返す
        /// </summary>
        /// <param name="member">メンバー</param>
        public TimeSpan Execute(GameMember member, CutInKind kind = CutInKind.Dream)
        {
            // The setup runs before the control is shown, so the overlay appears with its new
            // texts already in place.
            switch (kind)
            {
                case CutInKind.Dream:
                    this.SetControlForDream(member);
                    break;

                case CutInKind.GearChange:
                    this.SetControlForGearChange(member);
                    break;

                case CutInKind.CaptainPowerUp:
                    this.SetControlForCaptainPowerUp(member);
                    break;

                default:
                    // Only reached for a CutInKind value cast from an integer outside the three
                    // named members.
                    throw new Exception("Invalid CutInKind");
            }
            // Dream uses its own span, while GearChange and CaptainPowerUp share the gear-change
            // span.
            var speed = kind == CutInKind.Dream ? UIConstants.FaceCutInAnimationSpan : UIConstants.FaceCutInAnimationSpanForGearChange;

            UIUtility.ShowControl(this, speed, 1.0);
            AudioLibrary.SoundManager.PlayEffect(AudioLibrary.SoundEffectKind.motion_cutin_005);

            // The same span passed to ShowControl is returned, so a caller can wait that long
            // before it continues.
            return speed;
        }

        /// <summary>
        /// 夢カットイン用のコントロールをセット
        /// </summary>
        /// <param name="member">メンバー</param>
        private void SetControlForDream(GameMember member)
        {
            // Setting the member as the binding context lets the image's XAML bindings resolve
            // against this member.
            _FaceImage.BindingContext = member;

            // Every case, including default, overwrites this value, so the empty start value is
            // never displayed.
            string word = "";

            switch (member.Player.DreamKind)
            {
                case DreamKind.Loved_Simple:
                    // s_NewLine is a line break followed by an ideographic space (U+3000), so the
                    // second line of the speech is indented under the text that follows the
                    // opening 「 bracket.
                    word = "ここで打てばモテモテのはず！" + s_NewLine + "モテようとする意思は何よりも強い！";
                    break;

                case DreamKind.Loved_Atetennoyo:
                    word = "ここで打てばモテモテになって" + s_NewLine + "女子にあててんのよって言われるはずだ！";
                    break;

                case DreamKind.Loved_Tsundere:
                    word = "ここで打ってモテモテになって" + s_NewLine + "女子に勘違いしないでよねって言われたい！";
                    break;

                case DreamKind.Loved_Beach:
                    word = "女子と浜辺で捕まえてごらんなさいがしたい！" + s_NewLine + "だからここで打ってモテモテになる！";
                    break;

                case DreamKind.Loved_Stationery:
                    word = "ここで打ってヒーローになったら" + s_NewLine + "女子と文房具を貸し借りできるはずだ！";
                    break;

                case DreamKind.Loved_Pool:
                    word = "女子と一緒にプールに行きたい！" + s_NewLine + "だからここで打ってモテモテになる！";
                    break;

                case DreamKind.Loved_PiggybackRide:
                    word = "ここで打ってモテモテになれば" + s_NewLine + "女子におんぶしてくださいって言われるはずだ！";
                    break;

                case DreamKind.Loved_Massage:
                    word = "ここで打ってモテモテになって" + s_NewLine + "女子にマッサージさせてもらえるようになりたい！";
                    break;

                case DreamKind.Loved_Stepped:
                    word = "女子に罵られながら踏まれたい！" + s_NewLine + "その夢を叶えるために打つ！";
                    break;

                case DreamKind.BePro_Simple:
                    word = "プロ野球選手になるんだ！" + s_NewLine + "苦しい時こそ集中だ！";
                    break;

                case DreamKind.BePro_ForFamily:
                    word = "貧乏だけど野球をやらせてくれた家族のために" + s_NewLine + "プロになって契約金を勝ち取るんだ！";
                    break;

                case DreamKind.BePro_Improve:
                    // This is the only dream line with no s_NewLine, so the whole text has two
                    // lines instead of three.
                    word = "プロになってもっとうまくなるんだ！";
                    break;

                case DreamKind.BePro_Major:
                    word = "全神経を集中！" + s_NewLine + "メジャーリーガーになるんだ！";
                    break;

                case DreamKind.BePro_NumberOne:
                    word = "野球で世界一の選手になる！" + s_NewLine + "その夢を叶えるために勝つ！";
                    break;

                case DreamKind.Koshien_Participation:
                    word = "絶対に甲子園に行くんだ！" + s_NewLine + "こんな所で負けられない！";
                    break;

                case DreamKind.Koshien_Victory:
                    word = "絶対に甲子園優勝するんだ！" + s_NewLine + "ここで負けるわけにはいかない！";
                    break;

                // Any DreamKind not listed, including values added later, falls back to this short
                // fallback text.
                default:
                    word = "！！";
                    break;
            }

            // For example, a member named A with BePro_Simple gives three lines: A, then 「 and the
            // first sentence, then a full-width-space-indented second sentence followed by 」.
            _WordText.Text = $"{member.Name}{Environment.NewLine}「{word}」";

            //オフセット数値表示
            switch (member.Player.DreamKindType)
            {
                // The bonus label depends on DreamKindType, the dream's category, not on the
                // specific DreamKind chosen above, so every kind in one category gets the same
                // label.
                case DreamKindType.LovedByGirls:
                    _OffsetText.Text = "(ミート＋7)";
                    break;

                case DreamKindType.BeProfessional:
                    _OffsetText.Text = "(守備力＋6)";
                    break;

                case DreamKindType.AimingKoshien:
                    _OffsetText.Text = "(ミート＋6)";
                    break;

                default:
                    // Cleared rather than left alone, so a label from an earlier cut-in on this
                    // reused control does not stay on screen.
                    _OffsetText.Text = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// ギアチェンジカットイン用のコントロールをセット
        /// </summary>
        /// <param name="member">メンバー</param>
        private void SetControlForGearChange(GameMember member)
        {
            // Same binding step as the dream cut-in, so the face follows the member passed to
            // Execute.
            _FaceImage.BindingContext = member;

            string word = "";

            // The gear-change line depends on the player's personality, and PersonalityKind values
            // not listed fall to the default text.
            switch (member.Player.PersonalityKind)
            {
                case PersonalityKind.Normal:
                    word = "フルパワーで行くぜ！";
                    break;

                case PersonalityKind.Dashing:
                    word = "コスモを燃やすぜぁぁぁぁぁぁぁぁぁぁぁ！";
                    break;

                case PersonalityKind.Serious:
                    word = "必ず抑えるのだ！";
                    break;

                case PersonalityKind.Jaunty:
                    word = "ギアチェーーーーーンジ！！";
                    break;

                case PersonalityKind.Blonde:
                    word = "やれやれだぜ";
                    break;

                case PersonalityKind.Merry:
                    word = "おおおおおおおおおおおおおおお！";
                    break;

                case PersonalityKind.Fool:
                    word = "全力全開の力を開放！";
                    break;

                case PersonalityKind.Genius:
                    word = "ギアを上げるぜ！";
                    break;

                case PersonalityKind.Freedom:
                    word = "心のブースト全開で行くぜぁぁぁぁぁ！";
                    break;

                default:
                    word = "ギアチェンジ！";
                    break;
            }

            // Uses the same name-newline-quoted format as the dream cut-in, but none of these
            // lines contain s_NewLine, so the text always has two lines.
            _WordText.Text = $"{member.Name}{Environment.NewLine}「{word}」";

            //スペシャル能力オフセット
            _OffsetText.Text = "(直球・変化球＋2)";
        }

        /// <summary>
        /// キャプテンパワーアップカットイン用のコントロールをセット
        /// </summary>
        /// <param name="member">メンバー</param>
        private void SetControlForCaptainPowerUp(GameMember member)
        {
            // The captain cut-in reuses the face binding and the personality switch, but with its
            // own set of lines.
            _FaceImage.BindingContext = member;

            string word = "";

            // The Merry and Genius lines here are the same as the default line.
            switch (member.Player.PersonalityKind)
            {
                case PersonalityKind.Normal:
                    word = "頑張るんだ！";
                    break;

                case PersonalityKind.Dashing:
                    word = "燃えるぜぁぁぁぁぁぁぁぁぁぁ！";
                    break;

                case PersonalityKind.Serious:
                    word = "ここがこの試合のクライマックスなのだ！";
                    break;

                case PersonalityKind.Jaunty:
                    word = "いっけぇぇぇぇぇぇぇぇぇ！！";
                    break;

                case PersonalityKind.Blonde:
                    word = "覚悟はいいか？オレはできてる！";
                    break;

                case PersonalityKind.Merry:
                    word = "おおおおおおおおおおおおおおお！";
                    break;

                case PersonalityKind.Fool:
                    word = "がんばれーーーーーーーーーーー！";
                    break;

                case PersonalityKind.Genius:
                    word = "おおおおおおおおおおおおおおお！";
                    break;

                case PersonalityKind.Freedom:
                    word = "魂の鳴動をフル回転だぜぁぁぁぁぁ！";
                    break;

                default:
                    word = "おおおおおおおおおおおおおおお！";
                    break;
            }

            // Two lines as in the gear-change cut-in: the member name, then the quoted personality
            // line.
            _WordText.Text = $"{member.Name}{Environment.NewLine}「{word}」";

            //スペシャル能力オフセットは非表示
            _OffsetText.Text = string.Empty;
        }
    }
}
