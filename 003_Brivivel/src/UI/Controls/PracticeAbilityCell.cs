/*
 * Draws a gradient label that, when EnabledSelfPractice is true, adds a solid LightSeaGreen
 * underline along its bottom edge. Setting the bindable property triggers a repaint through its
 * change callback, and PaintSurface reads the current value on every draw.
 */
using Brivivel.Utilities;
using SkiaSharp;
using Xamarin.Forms;

namespace Brivivel.UI.Controls
{
    /// <summary>
    /// 練習能力値セル.
    /// </summary>
    public class PracticeAbilityCell : GradientLabel
    {
        #region BindableProperty

#pragma warning disable SA1600 // Elements should be documented
        /// <summary>
        /// EnabledSelfPractice のためのバッキングストアを識別します.
        /// </summary>
        /// <value>バッキングストア.</value>
        public static readonly BindableProperty EnabledSelfPracticeProperty =
            BindableProperty.Create(
                nameof(EnabledSelfPractice), typeof(bool), typeof(PracticeAbilityCell),
                false, BindingMode.OneWay, null,
                EnabledSelfPracticePropertyChanged, null, null, null);

        private static void EnabledSelfPracticePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Ignores null or non-bool values, since ReturnType is typeof(bool) here.
            if (bindable == null ||
                newValue == null ||
                newValue.GetType() != EnabledSelfPracticeProperty.ReturnType)
            {
                return;
            }

            var control = (GradientShape)bindable;
            // Before initialization, or with AutoUpdate off, no repaint is requested. The stored
            // value still applies at the next PaintSurface.
            if (!control.Initialized || !control.AutoUpdate)
            {
                return;
            }

            control.InvalidateSurface();
        }
#pragma warning restore SA1600 // Elements should be documented

        /// <summary>
        /// EnabledSelfPractice を取得、設定します.
        /// </summary>
        /// <value>EnabledSelfPractice.</value>
        public bool EnabledSelfPractice
        {
            get
            {
                return (bool)GetValue(EnabledSelfPracticeProperty);
            }

            set
            {
                SetValue(EnabledSelfPracticeProperty, value);
            }
        }
        #endregion

        #region Paint
        /// <inheritdoc/>
        protected override void PaintSurface(SKCanvas canvas, SKImageInfo info)
        {
            // Base content is painted first so the underline is drawn on top of it rather than
            // covered.
            base.PaintSurface(canvas, info);
            if (!EnabledSelfPractice)
            {
                return;
            }

            // 下線
            var rect = new SKRect(0, info.Height - 4, info.Width, info.Height);

            // The underline is a 4-pixel strip across the full width: for a 100×40 surface it
            // covers x 0–100, y 36–40. The paint is disposed once the rectangle is drawn.
            using (var paint = Brivivel.UI.Control.SkiaSharpHelper.CreateSKPaint(
                SKColors.LightSeaGreen, SKPaintStyle.Fill))
            {
                canvas.DrawRect(rect, paint);
            }
        }
        #endregion
    }
}
