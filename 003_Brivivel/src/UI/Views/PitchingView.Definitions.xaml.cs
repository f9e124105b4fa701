/*
 * Holds this view's shared constants: the colors for bases with and without runners and for
 * pitcher-mistake indicators, the IView visibility bridge, and the kinds of substitution.
 */
namespace Brivivel.UI.Views {
    using Brivivel.UI.ViewManagement;
    using Xamarin.Forms;

    /// <summary>
    /// 試合時に表示されるメインビュー
    /// </summary>
    public partial class PitchingView : ContentView, IView, System.IDisposable {
        /// <summary>
        /// ランナーがいない時のランナー表示の色
        /// </summary>
        private static readonly Color s_NoRunnerColor = Color.White;

        /// <summary>
        /// ランナーがいる時のランナー表示の色
        /// </summary>
        private static readonly Color s_RunnerColor = Color.Red;

        /// <summary>
        /// 投手ミス時の色
        /// </summary>
        private static readonly Xamarin.Forms.Color s_MistakeInColor = Xamarin.Forms.Color.Red;

        /// <summary>
        /// 投手ミスじゃない時の色
        /// </summary>
        private static readonly Xamarin.Forms.Color s_MistakeOutColor = Xamarin.Forms.Color.Blue;

        /// <summary>
        /// Reads and writes the inherited VisualElement property, so code that holds this view only
        /// as IView shows or hides the element that is actually rendered.
        /// </summary>
        bool IView.IsVisible {
            get => base.IsVisible;
            set => base.IsVisible = value;
        }

        /// <summary>
        /// 交代種類
        /// </summary>
        private enum ChangeKind {
            /// <summary>
            /// Each substitution kind carries its display label through the ResourceStringEnum
            /// attribute.
            /// </summary>
            [Common.ResourceStringEnum("代打")]
            PinchHitter,
            [Common.ResourceStringEnum("代走")]
            PinchRunner,
            [Common.ResourceStringEnum("投手交代")]
            Relief,
            [Common.ResourceStringEnum("守備交代")]
            PinchDefender
        }
    }
}
