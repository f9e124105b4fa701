/*
 * Holds UI-wide layout sizes, timing spans and fixed settings. The first five values are read from
 * Application.Current.Resources when the type is initialized. Application.Current must therefore
 * exist before any member is touched, and each key must hold a double, or type initialization
 * throws. The defense action view sizes scale the screen dimensions from Constants by
 * DefenseActionViewScale. Most spans are fixed millisecond counts, but HighSpeedGameSpanByOneBat
 * is worked out on every read.
 */
using System;
using Model;
using Model.Event;
using Xamarin.Forms;

namespace Brivivel.UI
{
    public class UIConstants
    {
        public static readonly double ViewWidth = (double)Application.Current.Resources["ViewWidth"];
        public static readonly double ViewHeight = (double)Application.Current.Resources["ViewHeight"];
        public static readonly double OriginalViewWidth = (double)Application.Current.Resources["OriginalViewWidth"];
        public static readonly double OriginalViewHeight = (double)Application.Current.Resources["OriginalViewHeight"];
        /// <summary>
        /// The resource is unboxed as a double and then truncated to int, so 63.9 becomes 63. A
        /// resource stored as an int would fail the unboxing.
        /// </summary>
        public static readonly int PlayerImageLength = (int)(double)Application.Current.Resources["PlayerImageLength"];
        /// <summary>
        /// DefenseActionViewScale is a const, so it can be used here even though it is declared
        /// further down. The width is screen width × 10 plus 100.
        /// </summary>
        public static readonly double DefenseActionViewWidth = Constants.ScreenWidth * DefenseActionViewScale + 100;
        public static readonly double DefenseActionViewHeight = Constants.ScreenHeight * DefenseActionViewScale;
        /// <summary>
        /// Half the view width, used as the horizontal offset.
        /// </summary>
        public static readonly double DefenseActionViewOffSetX = DefenseActionViewWidth / 2;
        /// <summary>
        /// The distance from home base to the largest screen Y, scaled by the same factor as the
        /// view.
        /// </summary>
        public static readonly double DefenseActionViewOffSetY = (Constants.MaxScreenPoint.Y - Constants.PointHomeBase.Y) * DefenseActionViewScale;
        public static readonly Color SelectColorForListView = Color.FromRgb(79, 156, 248);

        #region Interval・Delay

        /// <summary>
        /// Static readonly fields initialize in textual order. DefenseActionSpan reads
        /// TurnInterval, so it must stay below it: 14 + 14 = 28 ms.
        /// </summary>
        public static readonly TimeSpan TurnInterval = new TimeSpan(0, 0, 0, 0, 14);
        public static readonly TimeSpan DefenseActionSpan = TurnInterval + TurnInterval;
        /// <summary>
        /// A zero duration.
        /// </summary>
        public static readonly TimeSpan ShowAnimationDuration = new TimeSpan(0, 0, 0, 0, 0);
        public static readonly TimeSpan BattingStartSpan = new TimeSpan(0, 0, 0, 0, 330);
        public static readonly TimeSpan PitchingBallAnimationSpan = new TimeSpan(0, 0, 0, 0, 400);

        public static readonly TimeSpan SwingAnimationSpan = new TimeSpan(0, 0, 0, 0, 500);

        public static readonly TimeSpan PitchingIntervalSpan = new TimeSpan(0, 0, 0, 0, 100);

        public static readonly TimeSpan FadeOutAnimationSpan = new TimeSpan(0, 0, 0, 0, 200);

        public static readonly TimeSpan ShowTextAnimationSpan = new TimeSpan(0, 0, 0, 0, 1000);

        public static readonly TimeSpan ShowHighSpeedModeChangeTextAnimationSpan = new TimeSpan(0, 0, 0, 0, 1500);

        public static readonly TimeSpan ShowLongTextAnimationSpan = new TimeSpan(0, 0, 0, 0, 2000);

        public static readonly TimeSpan CutInAnimationSpan = new TimeSpan(0, 0, 0, 0, 2800);
        public static readonly TimeSpan FaceCutInAnimationSpan = new TimeSpan(0, 0, 0, 0, 2000);

        public static readonly TimeSpan FaceCutInAnimationSpanForGearChange = new TimeSpan(0, 0, 0, 0, 1000);

        public static readonly TimeSpan ChangeFrameInterval = new TimeSpan(0, 0, 0, 0, 100);

        public static readonly TimeSpan RemainingChangeDefenseAction = new TimeSpan(0, 0, 0, 0, 400);

        public static readonly TimeSpan RemainingFrameTime = new TimeSpan(0, 0, 0, 0, 700);

        public static readonly TimeSpan UserKoshienViewChangeWaitSpan = new TimeSpan(0, 0, 0, 0, 2200);

        public static readonly TimeSpan UserKoshienBatterChangeWaitSpan = new TimeSpan(0, 0, 0, 0, 700);

        public static readonly TimeSpan HighSpeedGameSpanByAddScore = new TimeSpan(0, 0, 0, 0, 1000);
        public static readonly TimeSpan ShowCatchAnimeDuration = new TimeSpan(0, 0, 0, 0, 600);
        /// <summary>
        /// The turn interval multiplied by Constants.TurnForThrowTime. A factor of 5 would give 14
        /// × 5 = 70 ms.
        /// </summary>
        public static readonly TimeSpan TurnForThrowAnimeDuration = TimeSpan.FromMilliseconds(TurnInterval.TotalMilliseconds * Constants.TurnForThrowTime);

        public static readonly TimeSpan CheeringAnimeDuration = new TimeSpan(0, 0, 0, 0, 7500);

        /// <summary>
        /// This is a property, not a field, so the debug flag is checked on each read: 50 ms in
        /// debug mode, otherwise 400 ms.
        /// </summary>
        public static TimeSpan HighSpeedGameSpanByOneBat
        {
            get
            {
                if (EVManager.Instance.IsDebugMode)
                {
                    return new TimeSpan(0, 0, 0, 0, 50);
                }
                else
                {
                    return new TimeSpan(0, 0, 0, 0, 400);
                }
            }
        }
        #endregion

        /// <summary>
        /// The factor applied to the screen sizes for the defense action view.
        /// </summary>
        public const double DefenseActionViewScale = 10;
        public const double LengthOfShowCatchAnime = 1;

        public const int WindowAnimationSpan = 200;
        public const double FlyHeightOffSet = 0.3;

        /// <summary>
        /// The sentinel for "nothing selected".
        /// </summary>
        public const int NoSelectedIndex = -1;

        public const int MaxSaveFileCount = 5;

        public const string TeamFileExtension = ".nyainteam";
        public const string UserKoshienFolderName = "UserKoshien";

        public const string TeamDataImageFolderName = "TeamDataImages";
    }
}
