/*
 * Animation helpers for the pitching screen, all driven by the latest pitch and batting results in
 * GameData, so those must be set before any call. MoveBall picks the ball's flight time from its
 * speed, or its spin and bounce from its breaking amount, and returns the time it used. The other
 * methods show count-call text, play face cut-ins, or return how long a pitch or batter-change
 * sequence takes. Methods that return a TimeSpan or await a delay let callers wait until the
 * animation they started is done.
 */
using System;
using System.Threading.Tasks;
using Brivivel.Utilities;
using Xamarin.Forms;
using Point = Xamarin.Forms.Point;

namespace Brivivel.UI.Views
{
    public partial class PitchingView : ContentView, UI.ViewManagement.IView, IDisposable
    {
        // ボールの移動
        private TimeSpan MoveBall(Point movePoint, TimeSpan duration)
        {
            var spin = 0.0;
            var bounce = 0.0;
            // A fastball only gets a shorter flight and keeps spin and bounce at 0; any other
            // pitch keeps the given duration and only gets spin and bounce.
            var ballData = this.GameData.LatestPitchingBallResult.PitchingBallData;

            if (ballData.IsFastBall)
            {
                var speed = ballData.BallSpeed;
                // Below 15 the duration stays as passed. Example: 1000 ms at speed 18 is scaled by
                // 80/100 to 800 ms; integer tick division drops any remainder.
                if (speed >= 15.0)
                {
                    if (speed < 17.0)
                    {
                        duration = new TimeSpan(duration.Ticks * 90 / 100);
                    }
                    else if (speed < 19.0)
                    {
                        duration = new TimeSpan(duration.Ticks * 80 / 100);
                    }
                    else if (speed < 21.0)
                    {
                        duration = new TimeSpan(duration.Ticks * 70 / 100);
                    }
                    else if (speed < 25.0)
                    {
                        duration = new TimeSpan(duration.Ticks * 60 / 100);
                    }
                    else
                    {
                        duration = new TimeSpan(duration.Ticks * 50 / 100);
                    }
                }
            }
            else
            {
                // A larger breaking amount gives more rotation in degrees. Example: 20 falls in
                // the band from 19 up to 21, giving 1080 degrees (three turns) and a bounce of 15.
                var breakingAmount = ballData.BreakingAmount;
                if (breakingAmount < 15.0)
                {
                    spin = 360.0;
                    bounce = 10.0;
                }
                else if (breakingAmount < 17.0)
                {
                    spin = 720.0;
                    bounce = 5.0;
                }
                else if (breakingAmount < 19.0)
                {
                    spin = 720.0;
                    bounce = 15.0;
                }
                else if (breakingAmount < 21.0)
                {
                    spin = 1080.0;
                    bounce = 15.0;
                }
                else if (breakingAmount < 25.0)
                {
                    spin = 1440.0;
                    bounce = 15.0;
                }
                else
                {
                    spin = 1800.0;
                    bounce = 15.0;
                }
            }

            UIUtility.MoveInCanvasAndRotateControl(this._Ball, movePoint, spin, 0, bounce, duration);
            // The caller gets the scaled duration back, so it waits for the real flight time and
            // not for the one it passed in.
            return duration;
        }

        // カウントコールテキスト表示
        private void ShowCountCallText(string callText)
        {
            this._CountCall.Text = callText;
            // The surface is redrawn so the new text is rendered before the control is shown.
            this._CountCall.InvalidateSurface();
            // The backing and the text are shown over the same span, the backing with 0.5 and the
            // text with 1.
            UIUtility.ShowControl(this._CountCallBack, UIConstants.ShowTextAnimationSpan, 0.5);
            UIUtility.ShowControl(this._CountCall, UIConstants.ShowTextAnimationSpan, 1);
        }

        // コントロールの移動
        private void MoveControl(Point point, View control, TimeSpan duration)
        {
            UIUtility.MoveControlInCanvas(point, control, duration);
        }

        // ピッチャーカットインの表示
        private async Task ShowFaceCutInForPitcher()
        {
            // Execute returns the delay that Task.Delay waits on, so the awaiting caller resumes
            // only after that time has passed.
            await Task.Delay(this._FaceCutInControl.Execute(this.GameData.CurrentPitcher, Controls.FaceCutInControl.CutInKind.GearChange));
        }

        // キャプテンカットインの表示
        private async Task ShowFaceCutInForCaptain(bool offenseOrDefense)
        {
            // True picks the attacking team's captain and false the defending team's.
            var captainMember = offenseOrDefense ? this.GameData.CurrentAttackTeam.CurrentCaptainMember : this.GameData.CurrentDefenseTeam.CurrentCaptainMember;

            await Task.Delay(this._FaceCutInControl.Execute(captainMember, Controls.FaceCutInControl.CutInKind.CaptainPowerUp));
        }

        // バッター交代後のアニメーション実行
        private TimeSpan ExecuteAnimationAfterEndBatter()
        {
            // Stays zero for any result other than the three below, so no text is shown and the
            // caller adds no wait.
            var animationSpan = TimeSpan.Zero;

            if (GameData.LatestBattingResult == Model.Game.Enum.BattingResultKind.FourBall)
            {
                ShowCountCallText("フォアボール");
                animationSpan += UIConstants.ShowTextAnimationSpan;
                AudioLibrary.SoundManager.PlayEffect(AudioLibrary.SoundEffectKind.FourBallsResult, false);
            }
            else if (GameData.LatestBattingResult == Model.Game.Enum.BattingResultKind.DeadBall)
            {
                ShowCountCallText("デッドボール");
                animationSpan += UIConstants.ShowTextAnimationSpan;
                AudioLibrary.SoundManager.PlayEffect(AudioLibrary.SoundEffectKind.DeadBall, false);
            }
            else if (GameData.LatestBattingResult == Model.Game.Enum.BattingResultKind.StrikeOut)
            {
                ShowCountCallText("バッターアウト");
                animationSpan += UIConstants.ShowTextAnimationSpan;
                AudioLibrary.SoundManager.PlayEffect(AudioLibrary.SoundEffectKind.BatterOut, false);
            }

            return animationSpan;
        }

        // アニメーションの時間を計算
        private TimeSpan GetAnimationTimeSpan()
        {
            var animationTime = UIConstants.PitchingBallAnimationSpan;
            // Every result except a swing-and-miss also shows a call text, so its span is added to
            // the pitch time.
            if (this.GameData.LatestPitchingBallResult.PitchingBallResultKind != Model.Game.Enum.PitchingBallResultKind.SwingMiss)
            {
                animationTime += UIConstants.ShowTextAnimationSpan;
            }

            return animationTime;
        }
    }
}
