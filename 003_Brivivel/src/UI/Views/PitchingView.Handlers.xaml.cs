/*
 * Event handlers and drawing for a baseball pitching screen. Pitching and batting buttons record a
 * request on _GameManager, then ContinueGame saves the first requested batting mission to
 * AppSettings, hides the controls and awaits every ContinuingGame handler. Defense-shift check
 * boxes write GameData flags under a shared _InFielderPositionUpdating guard and call
 * UpdateDefenseShift. ClearCheck keeps the three target-ball boxes mutually exclusive, and
 * SetTargetBall reads them after a swing mission is added. UpdateControlInternal rebinds players
 * and the scoreboard from GameData before the pre-pitch animation, and PaintSurface draws the
 * field with SkiaSharp.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Common;
using Brivivel.Setting;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
	public partial class PitchingView : ContentView, ViewManagement.IView, IDisposable
    {
        /// <summary>
        /// A tap on the high-speed overlay hides it and sets _CancelAnimation. The mid-way canvas
        /// handler below sets the same flag, so either overlay leads to the same cancelled state.
        /// </summary>
        private void HighSpeedModeBorder_PreviewMouseDown(object sender, EventArgs e)
        {
            _HighSpeedModeBorder.IsVisible = false;
            _CancelAnimation = true;
        }

        private void CanvasForMidWay_OnPreviewMouseDown(object sender, EventArgs e)
        {
            _CanvasForMidWay.IsVisible = false;
            _CancelAnimation = true;
        }

        /// <summary>
        /// SetGearChange runs first, so the pitcher's offset text is rebuilt from GameData after
        /// the change. Only then is the face cut-in awaited.
        /// </summary>
        private async Task GearChangeButton_Click(object sender, EventArgs e)
        {
            _GameManager.SetGearChange();
            _PitcherOffset.Text = GameData.CurrentPitcher.GetCurrentPitcherOffsetInfo(GameData);
            await ShowFaceCutInForPitcher();
        }

        /// <summary>
        /// Each pitching button passes true for a fast ball or false for a breaking ball, paired
        /// with a course: button 1 is Sweet, 2 is Severe and 3 is ScantBall. It records the request
        /// and then hands control to ContinueGame.
        /// </summary>
        private async Task FastBallButton1_Click(object sender, EventArgs e)
        {
            _GameManager.SetRequestPitchingBallData(true, Model.Game.Enum.PitchingCourse.Sweet);
            await ContinueGame();
        }

        private async Task FastBallButton2_Click(object sender, EventArgs e)
        {
            _GameManager.SetRequestPitchingBallData(true, Model.Game.Enum.PitchingCourse.Severe);
            await ContinueGame();
        }

        private async Task FastBallButton3_Click(object sender, EventArgs e)
        {
            _GameManager.SetRequestPitchingBallData(true, Model.Game.Enum.PitchingCourse.ScantBall);
            await ContinueGame();
        }

        private async Task BreakingButton1_Click(object sender, EventArgs e)
        {
            _GameManager.SetRequestPitchingBallData(false, Model.Game.Enum.PitchingCourse.Sweet);
            await ContinueGame();
        }

        private async Task BreakingButton2_Click(object sender, EventArgs e)
        {
            _GameManager.SetRequestPitchingBallData(false, Model.Game.Enum.PitchingCourse.Severe);
            await ContinueGame();
        }

        private async Task BreakingButton3_Click(object sender, EventArgs e)
        {
            _GameManager.SetRequestPitchingBallData(false, Model.Game.Enum.PitchingCourse.ScantBall);
            await ContinueGame();
        }

        /// <summary>
        /// A pitch-out is sent as a fast ball (true) with the PitchOut course, so it takes the same
        /// request path as the six pitch buttons.
        /// </summary>
        private async Task PitchOutButton_Click(object sender, EventArgs e)
        {
            _GameManager.SetRequestPitchingBallData(true, Model.Game.Enum.PitchingCourse.PitchOut);
            await ContinueGame();
        }

        /// <summary>
        /// A null IsChecked (indeterminate) is ignored. All three defense check boxes share the
        /// _InFielderPositionUpdating guard, so a change one handler makes to another box does not
        /// run that box's handler in turn. The finally block clears the guard even if
        /// UpdateDefenseShift throws.
        /// </summary>
        private void OutFielderDrawInCheck_OnChecked(object sender, EventArgs e)
        {
            if (_OutFielderDrawInCheck.IsChecked != null && !_InFielderPositionUpdating)
            {
                _InFielderPositionUpdating = true;
                try
                {
                    _GameManager.GameData.OutFielderDrawIn = _OutFielderDrawInCheck.IsChecked.Value;
                    // The GameData flag is written before the shift is recomputed, and the info is
                    // refreshed last, so the display reflects the new shift.
                    _GameManager.UpdateDefenseShift(false);
                    UpdateDefenseShiftInfo();
                }
                finally
                {
                    _InFielderPositionUpdating = false;
                }
            }
        }

        /// <summary>
        /// In-field draw-in and bunt shift exclude each other. Turning draw-in on or off clears the
        /// bunt shift both in its check box and in GameData.
        /// </summary>
        private void InFielderDrawInCheck_OnChecked(object sender, EventArgs e)
        {
            if (_InFielderDrawInCheck.IsChecked != null && !_InFielderPositionUpdating)
            {
                _InFielderPositionUpdating = true;
                try
                {
                    // Setting the other box here can raise its Checked event. The guard set above
                    // makes that handler skip its body.
                    _BuntShiftCheck.IsChecked = false;
                    _GameManager.GameData.InFielderDrawIn = _InFielderDrawInCheck.IsChecked.Value;
                    _GameManager.GameData.BuntShift = false;
                    _GameManager.UpdateDefenseShift(false);
                    UpdateDefenseShiftInfo();
                }
                finally
                {
                    _InFielderPositionUpdating = false;
                }
            }
        }

        /// <summary>
        /// Bunt shift implies in-field draw-in, so InFielderDrawIn and BuntShift both take this
        /// box's value while the separate draw-in box is unchecked. Example: checking bunt shift
        /// gives InFielderDrawIn = true, BuntShift = true and an unchecked draw-in box; unchecking
        /// it sets both flags to false.
        /// </summary>
        private void BuntShiftCheck_OnChecked(object sender, EventArgs e)
        {
            if (_BuntShiftCheck.IsChecked != null && !_InFielderPositionUpdating)
            {
                _InFielderPositionUpdating = true;
                try
                {
                    _InFielderDrawInCheck.IsChecked = false;
                    bool IsChecked = _BuntShiftCheck.IsChecked.Value;
                    _GameManager.GameData.InFielderDrawIn = IsChecked;
                    _GameManager.GameData.BuntShift = IsChecked;
                    _GameManager.UpdateDefenseShift(false);
                    UpdateDefenseShiftInfo();
                }
                finally
                {
                    _InFielderPositionUpdating = false;
                }
            }
        }

        /// <summary>
        /// Each batting button sets IsClearMissionsByOnePitching before adding its mission. Wait,
        /// hit-and-run, squeeze and steal set it to true; normal, full swing, roll ball, safety
        /// bunt, gamble start and bunt set it to false.
        /// </summary>
        private async Task WaitButton_Click(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = true;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.WaitByUser);
            await ContinueGame();
        }

        private async Task NormalButton_Click(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = false;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.NormalSwingByUser);
            // Only the three swing buttons (normal, full swing, roll ball) read the target-ball
            // boxes. Bunt, squeeze, steal and the other batting buttons ignore them.
            SetTargetBall();
            await ContinueGame();
        }

        private async Task FullSwingButton_Click(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = false;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.FullSwingByUser);
            SetTargetBall();
            await ContinueGame();
        }

        private async Task RollBallButton_Click(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = false;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.RollBallByUser);
            SetTargetBall();
            await ContinueGame();
        }

        private async Task SafetyBuntButton_OnClick(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = false;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.SafetyBunt);
            await ContinueGame();
        }

        private async Task HitAndRunButton_Click(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = true;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.HitAndRun);
            await ContinueGame();
        }

        private async Task GambleStartButton_OnClick(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = false;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.GambleStart);
            await ContinueGame();
        }

        private async Task BuntButton_Click(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = false;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.Bunt);
            await ContinueGame();
        }

        private async Task SqueezeButton_Click(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = true;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.Squeeze);
            await ContinueGame();
        }

        private async Task StealButton_Click(object sender, EventArgs e)
        {
            _GameManager.IsClearMissionsByOnePitching = true;
            _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.Steal);
            await ContinueGame();
        }

        /// <summary>
        /// The three target-ball boxes share ClearCheck. The assertion guards the cast to
        /// SfCheckBox that follows.
        /// </summary>
        private void TargetSweetCourse_Checked(object sender, EventArgs e)
        {
            Assertion.Assert(sender is Syncfusion.XForms.Buttons.SfCheckBox, "sender is SfCheckBox");
            ClearCheck((Syncfusion.XForms.Buttons.SfCheckBox)sender);
        }

        private void TargetFastBall_Checked(object sender, EventArgs e)
        {
            Assertion.Assert(sender is Syncfusion.XForms.Buttons.SfCheckBox, "sender is SfCheckBox");
            ClearCheck((Syncfusion.XForms.Buttons.SfCheckBox)sender);
        }

        private void TargetBreakingBall_Checked(object sender, EventArgs e)
        {
            Assertion.Assert(sender is Syncfusion.XForms.Buttons.SfCheckBox, "sender is SfCheckBox");
            ClearCheck((Syncfusion.XForms.Buttons.SfCheckBox)sender);
        }

        /// <summary>
        /// Keeps at most one target box checked: when the box that raised the event is checked, the
        /// other two are set to false, and an unchecked or null box changes nothing. Example:
        /// checking _TargetFastBall while _TargetSweetCourse is checked leaves only _TargetFastBall
        /// checked. If unchecking the others raises their events, those calls arrive here with a
        /// false box and stop at the first test.
        /// </summary>
        private void ClearCheck(Syncfusion.XForms.Buttons.SfCheckBox excludeCheckBox)
        {
            if (excludeCheckBox.IsChecked != false)
            {
                if (excludeCheckBox.IsChecked == true)
                {
                    List<Syncfusion.XForms.Buttons.SfCheckBox> CheckBoxList = new List<Syncfusion.XForms.Buttons.SfCheckBox>();
                    CheckBoxList.Add(_TargetFastBall);
                    CheckBoxList.Add(_TargetBreakingBall);
                    CheckBoxList.Add(_TargetSweetCourse);

                    foreach (var CheckBox in CheckBoxList)
                    {
                        if (CheckBox != excludeCheckBox)
                        {
                            CheckBox.IsChecked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaving a control clears the hint text that the mouse-enter handlers below write.
        /// </summary>
        private void Button_OnMouseLeave(object sender, EventArgs e)
        {
            _ButtonInfo.Text = string.Empty;
            UpdateButtonInfo(true);
        }

        private void UpdateButtonInfo(bool visible)
        {
        }

        /// <summary>
        /// Each mouse-enter handler writes a fixed hint for its control into _ButtonInfo.
        /// </summary>
        private void OutFielderDrawInCheck_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "二塁ランナーをシングルヒットで返さないように外野前進します。";
            UpdateButtonInfo(false);
        }

        private void InFielderDrawInCheck_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "内野安打の防止や三塁ランナーを返さないように内野前進します。";
            UpdateButtonInfo(false);
        }

        private void BuntShiftCheck_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "セーフティバントやスクイズを防ぐために内野が超前進します。";
            UpdateButtonInfo(false);
        }

        private void PitchOutButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "盗塁やスクイズを警戒して一球外します。";
            UpdateButtonInfo(false);
        }

        private void GearChangeButton_OnMouseEnter(object sender, EventArgs e)
        {
            // The bonus is formatted from the literal 2d, so the hint shows +2 regardless of game
            // data.
            _ButtonInfo.Text = string.Format("この打席のみ直球・変化球が＋{0}、ただしスタミナ消費が3倍になります。", 2d);
            UpdateButtonInfo(false);
        }

        private void FastBallButton1_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "直球でストライクを取りに行きます。";
            UpdateButtonInfo(false);
        }

        private void BreakingButton1_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "変化球でストライクを取りに行きます。";
            UpdateButtonInfo(false);
        }

        private void FastBallButton2_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "直球でストライクぎりぎりを狙います。ボールになりやすいです。";
            UpdateButtonInfo(false);
        }

        private void BreakingButton2_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "変化球でストライクぎりぎりを狙います。ボールになりやすいです。";
            UpdateButtonInfo(false);
        }

        private void FastBallButton3_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "直球でボール球を振らせることを狙います。";
            UpdateButtonInfo(false);
        }

        private void BreakingButton3_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "変化球でボール球を振らせることを狙います。";
            UpdateButtonInfo(false);
        }

        private void FreeButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "球種もコースも選手に任せます。";
            UpdateButtonInfo(false);
        }

        private void FullSwingButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "長打を狙います。フライになりやすいです。(ミート:-2、パワー:+1)";
            UpdateButtonInfo(false);
        }

        /// <summary>
        /// The roll-ball hint depends on GameData.EnableRightBatting: off gives the single-hit
        /// wording and on gives the hit-to-the-right wording. Both state the same meet +1 and power
        /// -2.
        /// </summary>
        private void RollBallButton_OnMouseEnter(object sender, EventArgs e)
        {
            if (!GameData.EnableRightBatting)
            {
                _ButtonInfo.Text = "転がしてシングルヒットを狙います。(ミート:+1、パワー:-2)";
            }
            else
            {
                _ButtonInfo.Text = "右に転がして進塁打を狙います。(ミート:+1、パワー:-2)";
            }
            UpdateButtonInfo(false);
        }

        private void SqueezeButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "次の球をスクイズします。打者の智力とランナーの智力・走力が重要です。";
            UpdateButtonInfo(false);
        }

        private void BuntButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "バントでランナーを進めます。打者の智力が重要です。";
            UpdateButtonInfo(false);
        }

        private void SafetyBuntButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "自分も生きるバントなので送りバントよりファウルになりやすいです。";
            UpdateButtonInfo(false);
        }

        private void HitAndRunButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "次の球をエンドランします。(ミートに専念するためミート＋4)";
            UpdateButtonInfo(false);
        }

        private void GambleStartButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "打者はゴロを打ちます。三塁ランナーは打った瞬間本塁に突っ込みます。";
            UpdateButtonInfo(false);
        }

        private void WaitButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "一球待ちます。相手投手を疲れさせたり四球狙いに活用します。";
            UpdateButtonInfo(false);
        }

        /// <summary>
        /// The steal judgement is asked for one more than GameData.ThrowBallCountForSteal; for
        /// example, a stored 0 is judged as 1. Each of the four StealJudgeType cases sets a
        /// different hint.
        /// </summary>
        private void StealButton_OnMouseEnter(object sender, EventArgs e)
        {
            switch (Model.Game.Data.RunnerTactics.GetStealJudgeTypeForUI(GameData, GameData.ThrowBallCountForSteal + 1))
            {
                case Model.Game.Data.RunnerTactics.StealJudgeType.Impossible:
                    _ButtonInfo.Text = "盗塁しても絶対失敗します。ランナーの智力・走力が足りません。";
                    break;
                case Model.Game.Data.RunnerTactics.StealJudgeType.SuccessIfBreakingBall:
                    _ButtonInfo.Text = "変化球なら盗塁成功します。直球なら失敗します。";
                    break;
                case Model.Game.Data.RunnerTactics.StealJudgeType.SuccessIfFastBall:
                    _ButtonInfo.Text = "直球でも変化球でも盗塁成功します。外されると失敗します。";
                    break;
                case Model.Game.Data.RunnerTactics.StealJudgeType.Success:
                    _ButtonInfo.Text = "直球でも変化球でも外されても盗塁成功します。";
                    break;
            }
            UpdateButtonInfo(false);
        }


        private void NormalButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "伸び伸びと普通に打たせます。";
            UpdateButtonInfo(false);
        }

        private void BattingFreeButton_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "選手に任せます。智力の高い選手は状況に合わせてバントなどを行います。";
            UpdateButtonInfo(false);
        }

        private void TargetSweetCourse_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "甘い球を打ちます。甘い球が来るまでカットで粘ります。(甘い球はミート+5)";
            UpdateButtonInfo(false);
        }

        private void TargetFastBall_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "直球を打ちます。直球が来るまでカットで粘ります。(直球はミート+3)";
            UpdateButtonInfo(false);
        }

        private void TargetBreakingBall_OnMouseEnter(object sender, EventArgs e)
        {
            _ButtonInfo.Text = "変化球を打ちます。変化球が来るまでカットで粘ります。(変化球はミート+3)";
            UpdateButtonInfo(false);
        }

        /// <summary>
        /// Takes the canvas and image info from the SkiaSharp paint event and hands them to
        /// PaintSurface.
        /// </summary>
        private void SkCanvasView_OnPaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            SkiaSharp.SKImageInfo Info = e.Info;
            SkiaSharp.SKCanvas Canvas = e.Surface.Canvas;

            PaintSurface(Canvas, Info);
        }

        /// <summary>
        /// Redraws the whole field on every paint. The canvas is cleared first, then shapes are
        /// drawn in order, so later ones lie on top. All coordinates are fixed pixel values, so the
        /// drawing does not follow the size carried in info.
        /// </summary>
        private void PaintSurface(SkiaSharp.SKCanvas canvas, SkiaSharp.SKImageInfo info)
        {
            canvas.Clear();

            // A brown oval fills the rectangle from (240,250) to (442,336), which is 202 by 86.
            // AddArc over 360 degrees makes it a full ellipse.
            using (var Fill = UI.Control.SkiaSharpHelper.CreateSKPaint(Color.FromRgb(161, 107, 45).ToSKColor(), SkiaSharp.SKPaintStyle.Fill, 0f))
            {
                var Path = new SkiaSharp.SKPath();
                Path.AddArc(new SkiaSharp.SKRect(240, 250, 442, 336), 0, 360);
                canvas.DrawPath(Path, Fill);
            }

            // A white filled pentagon with its tip at (404.5,115), placed between the two box
            // outlines drawn next.
            using (var Fill = UI.Control.SkiaSharpHelper.CreateSKPaint(SkiaSharp.SKColors.White, SkiaSharp.SKPaintStyle.Fill, 0f))
            {
                var Path = new SkiaSharp.SKPath();
                Path.MoveTo(new SkiaSharp.SKPoint(373.5f, 160));
                Path.LineTo(new SkiaSharp.SKPoint(380f, 135));
                Path.LineTo(new SkiaSharp.SKPoint(404.5f, 115));
                Path.LineTo(new SkiaSharp.SKPoint(423f, 135));
                Path.LineTo(new SkiaSharp.SKPoint(416.5f, 160));

                canvas.DrawPath(Path, Fill);
            }

            // The left box outline is a parallelogram spanning x 304 to 379 and y 112 to 168, with
            // its top edge shifted 15 px right of its bottom edge. The final LineTo returns to the
            // start point to close the shape.
            using (var Stroke = UI.Control.SkiaSharpHelper.CreateSKPaint(SkiaSharp.SKColors.White, SkiaSharp.SKPaintStyle.Stroke, 4f))
            {
                var Path = new SkiaSharp.SKPath();
                Path.MoveTo(new SkiaSharp.SKPoint(319, 112));
                Path.LineTo(new SkiaSharp.SKPoint(379, 112));
                Path.LineTo(new SkiaSharp.SKPoint(364, 168));
                Path.LineTo(new SkiaSharp.SKPoint(304, 168));
                Path.LineTo(new SkiaSharp.SKPoint(319, 112));

                canvas.DrawPath(Path, Stroke);
            }

            // The right box has the same shape moved 117 px to the right (319 becomes 436).
            using (var Stroke = UI.Control.SkiaSharpHelper.CreateSKPaint(SkiaSharp.SKColors.White, SkiaSharp.SKPaintStyle.Stroke, 4f))
            {
                var Path = new SkiaSharp.SKPath();
                Path.MoveTo(new SkiaSharp.SKPoint(436, 112));
                Path.LineTo(new SkiaSharp.SKPoint(496, 112));
                Path.LineTo(new SkiaSharp.SKPoint(481, 168));
                Path.LineTo(new SkiaSharp.SKPoint(421, 168));
                Path.LineTo(new SkiaSharp.SKPoint(436, 112));

                canvas.DrawPath(Path, Stroke);
            }

            //ファウルライン
            using (var Stroke = UI.Control.SkiaSharpHelper.CreateSKPaint(SkiaSharp.SKColors.White, SkiaSharp.SKPaintStyle.Stroke, 4f))
            {
                // Each line runs from y 168 at the box row out to a canvas side, at x 0 or x 800,
                // where y is 250.
                canvas.DrawLine(340, 168, 0, 250, Stroke);
                canvas.DrawLine(440, 168, 800, 250, Stroke);
            }

            // A light gray diamond in the top-left, 120 wide (x 10 to 130) and 60 tall (y 10 to
            // 70), drawn as four lines through (70,10), (10,40), (130,40) and (70,70).
            using (var Stroke = UI.Control.SkiaSharpHelper.CreateSKPaint(Color.FromRgb(220, 220, 220).ToSKColor(), SkiaSharp.SKPaintStyle.Stroke, 4f))
            {
                canvas.DrawLine(10, 40, 70, 10, Stroke);
                canvas.DrawLine(10, 40, 70, 70, Stroke);
                canvas.DrawLine(130, 40, 70, 10, Stroke);
                canvas.DrawLine(130, 40, 70, 70, Stroke);
            }
        }

        /// <summary>
        /// Adds one target mission for each checked box, in the order sweet course, fast ball,
        /// breaking ball. Null and unchecked boxes add nothing. Because ClearCheck normally leaves
        /// only one box checked, at most one target mission is usually added.
        /// </summary>
        private void SetTargetBall()
        {
            if (_TargetSweetCourse.IsChecked != null)
            {
                if (_TargetSweetCourse.IsChecked == true)
                {
                    _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.TargetSweetCourseByUser);
                }
            }

            if (_TargetFastBall.IsChecked != null)
            {
                if (_TargetFastBall.IsChecked == true)
                {
                    _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.TargetFastBallByUser);
                }
            }

            if (_TargetBreakingBall.IsChecked != null)
            {
                if (_TargetBreakingBall.IsChecked == true)
                {
                    _GameManager.AddRequestedBattingMissions(Model.Game.Enum.BattingMissionKind.TargetBreakingBallByUser);
                }
            }
        }

        private async Task ContinueGame()
        {
            // Only the first requested mission is stored in settings; with no mission requested,
            // InvalidMissionKind is stored. With Normal plus TargetFastBall queued, Normal is stored because
            // SetTargetBall adds the targets after it.
            AppSettings.GameDataMissionKind = GameData.RequestedBattingMissions.Any() ? (int)GameData.RequestedBattingMissions.First().BattingMissionKind : AppSettings.InvalidMissionKind;
            // HideAllButtons also hides _CancelInfo, so making it visible has to come after this
            // call.
            HideAllButtons();
            _CancelInfo.IsVisible = true;
            // The invocation list is cast back to AsyncNoParameterVoidDelegate so each subscriber
            // can be started. All of them run concurrently, and this method completes only when
            // every one has finished.
            await Task.WhenAll(ContinuingGame?.GetInvocationList().OfType<Utilities.AsyncNoParameterVoidDelegate>().Select(async x => await x()));
        }

        /// <summary>
        /// Refreshes the screen from GameData before each pitch: players, count and scoreboard are
        /// rebound, every command control is hidden, and the pre-pitch animation is awaited last.
        /// </summary>
        private async Task UpdateControlInternal()
        {
            // A different batter clears _ShownFaceCutInWhenCurrentBatter, so the face cut-in flag
            // starts over for that batter.
            if (GameData.CurrentBatter != _PreviousBatter)
            {
                _ShownFaceCutInWhenCurrentBatter = false;
            }

            // The reset runs only when a previous inning text has been recorded and differs from
            // the current one.
            if (_PreviousInningInfo.Length > 0 && GameData.CurrentInningInfo != _PreviousInningInfo)
            {
                //上下裏が切り替わったらアニメーションまわりをリセットする
                InitializeAnimationElements();
            }

            // The pitcher is bound to only one of the two pitcher controls, chosen by throwing
            // hand, and the other is set to null. The batter controls below work the same way
            // using IsLeftBox.
            if (!GameData.CurrentPitcher.Player.IsLeftThrow)
            {
                _RightPitcher.BindingContext = GameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Pitcher);
                _LeftPitcher.BindingContext = null;
            }
            else
            {
                _RightPitcher.BindingContext = null;
                _LeftPitcher.BindingContext = GameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Pitcher);
            }

            _Catcher.BindingContext = GameData.GetDefenseMember(Model.Game.Enum.DefensePosition.Catcher);
            // The catcher's translation is zeroed before SetTranslationControlInCanvas places it
            // at _CatcherPoint, so placement starts from no offset.
            _Catcher.TranslationX = 0;
            _Catcher.TranslationY = 0;
            Utilities.UIUtility.SetTranslationControlInCanvas(_CatcherPoint, _Catcher);

            //打席コントロール
            if (!GameData.CurrentBatter.Player.IsLeftBox)
            {
                _RightBatter.BindingContext = GameData.CurrentBatter;
                _LeftBatter.BindingContext = null;
            }
            else
            {
                _RightBatter.BindingContext = null;
                _LeftBatter.BindingContext = GameData.CurrentBatter;
            }

            // For example, batting order 3 gives "3番 " followed by the position name.
            string BattingOrder = $"{GameData.CurrentBattingOrder}番 {GameData.CurrentBatter.DefensePositionName}";
            _BattingOrder.Text = BattingOrder;
            _BatterAbility.BindingContext = GameData.CurrentBatter;
            _BatterOffset.Text = GameData.CurrentBatter.GetCurrentBatterOffsetInfo(GameData);

            //投手コントロール
            _PitcherAbility.BindingContext = null;      //再描画させるためのおまじない
            _PitcherAbility.BindingContext = GameData.CurrentPitcher;
            _PitcherOffset.Text = GameData.CurrentPitcher.GetCurrentPitcherOffsetInfo(GameData);

            //スコアボードコントロール
            _InningInfo.Text = GameData.CurrentInningInfo;
            // The top/bottom marker sits at (16,74) in the top half of an inning and 36 px lower,
            // at (16,110), in the bottom half.
            Utilities.UIUtility.SetLayoutBoundsByTopLeft(_TopOrBottom, GameData.IsCurrentInningTop ? new Point(16, 74) : new Point(16, 110));
            // Each base shows s_RunnerColor when GameData holds a runner member there and
            // s_NoRunnerColor when that member is null.
            _FirstRunner.BackgroundColor = GameData.FirstRunnerMember != null ? s_RunnerColor : s_NoRunnerColor;
            _SecondRunner.BackgroundColor = GameData.SecondRunnerMember != null ? s_RunnerColor : s_NoRunnerColor;
            _ThirdRunner.BackgroundColor = GameData.ThirdRunnerMember != null ? s_RunnerColor : s_NoRunnerColor;
            _TopTeamScore.Text = GameData.TopTeamRunScore.ToString();
            _BottomTeamScore.Text = GameData.BottomTeamRunScore.ToString();
            _StrikeCount.Text = GameData.StrikeCount.ToString();
            _BallCount.Text = GameData.BallCount.ToString();
            _OutCount.Text = GameData.OutCount.ToString();

            //ボールコントロール
            Utilities.UIUtility.SetTranslationControlInCanvas(GameData.CurrentPitcher.Player.IsLeftThrow ? _BallInitialPointForLeft : _BallInitialPointForRight, _Ball);

            _ButtonInfo.Text = string.Empty;
            #region Set Visible Controls
            // Controls are hidden before the animation is awaited, so none stay visible while
            // ExecuteBeforePitchingAnimation runs.
            HideAllButtons();

            await ExecuteBeforePitchingAnimation();
            #endregion
        }

        /// <summary>
        /// Hides the command buttons, _CancelInfo, and the batter-mission, target-ball,
        /// pitcher-mission and defense-shift grids.
        /// </summary>
        private void HideAllButtons()
        {
            _TimeButton.IsVisible = false;
            _StealCheckButton.IsVisible = false;
            _CaptainPowerUpButton.IsVisible = false;
            _DebugButton.IsVisible = false;
            _CancelInfo.IsVisible = false;

            _BatterMissionGrid.IsVisible = false;

            _TargetBallGrid.IsVisible = false;
            _PitcherMissionGrid.IsVisible = false;
            _DefenseShiftGrid.IsVisible = false;
        }
    }
}
