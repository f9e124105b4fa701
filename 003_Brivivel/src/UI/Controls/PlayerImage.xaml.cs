/*
 * Draws a layered player sprite with SkiaSharp: a body bitmap chosen by BreedType, then uniform,
 * arm and leg overlays chosen by ColorKind values. Each layer is cut from the same ClippingRect
 * source area and stretched to the ClippingRect size times Magnification. Bitmaps come from
 * SKBitmapFactory.Instance by resource keys built from enum names. The first paint sets
 * Initialized; after that, binding-context changes request a repaint, but only while AutoUpdate is
 * true.
 */
using System;
using Model.PlayerData.Enum;
using Brivivel.Utilities;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerImage : ContentView
    {
        /// <summary>
        /// These bindable properties are read only while painting, and nothing here redraws the
        /// canvas when they change.
        /// </summary>
        public static readonly BindableProperty FlippingProperty =
            BindableProperty.Create("Flipping", typeof(bool), typeof(PlayerImage), false, BindingMode.TwoWay);

        public static readonly BindableProperty BreedTypeProperty =
            BindableProperty.Create("BreedType", typeof(BreedType), typeof(PlayerImage), BreedType.Cat_White_Normal, BindingMode.TwoWay);

        public static readonly BindableProperty UniformColorProperty =
            BindableProperty.Create("UniformColor", typeof(ColorKind), typeof(PlayerImage), ColorKind.White, BindingMode.TwoWay);

        public static readonly BindableProperty ArmColorProperty =
            BindableProperty.Create("ArmColor", typeof(ColorKind), typeof(PlayerImage), ColorKind.White, BindingMode.TwoWay);

        public static readonly BindableProperty LegColorProperty =
            BindableProperty.Create("LegColor", typeof(ColorKind), typeof(PlayerImage), ColorKind.White, BindingMode.TwoWay);

        public static readonly BindableProperty AutoUpdateProperty =
            BindableProperty.Create("AutoUpdate", typeof(bool), typeof(PlayerImage), true, BindingMode.TwoWay);

        /// <summary>
        /// Prefix for bitmap keys, so ColorKind.White under the uniform layer gives
        /// "Brivivel.Resources.Images.Cat_uni_White.png".
        /// </summary>
        private const string ResourcePath = "Brivivel.Resources.Images.";
        /// <summary>
        /// Starts at 1 without going through the setter, so WidthRequest and HeightRequest stay
        /// unset until Magnification is assigned.
        /// </summary>
        private int _Magnification = 1;

        public PlayerImage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Source region read from every layer bitmap; its width and height, times Magnification,
        /// also give the drawn size.
        /// </summary>
        public Rectangle ClippingRect { get; set; } = new Rectangle(0, 0, 48, 48);

        public bool Flipping
        {
            get => (bool)GetValue(FlippingProperty);
            set => SetValue(FlippingProperty, value);
        }

        public int Magnification
        {
            get => _Magnification;
            set
            {
                // Values outside 1 to 10 throw and leave the old magnification and size requests
                // unchanged.
                if (value < 1 || 10 < value) throw new Exception("value < 1 || value > 10");
                _Magnification = value;
                // The requested size is square, for example PlayerImageLength times 3 when
                // Magnification is 3.
                int v = UIConstants.PlayerImageLength * _Magnification;
                WidthRequest = v;
                HeightRequest = v;
            }
        }

        public BreedType BreedType
        {
            get => (BreedType)GetValue(BreedTypeProperty);
            set => SetValue(BreedTypeProperty, value);
        }

        public ColorKind UniformColor
        {
            get => (ColorKind)GetValue(UniformColorProperty);
            set => SetValue(UniformColorProperty, value);
        }

        public ColorKind ArmColor
        {
            get => (ColorKind)GetValue(ArmColorProperty);
            set => SetValue(ArmColorProperty, value);
        }

        public ColorKind LegColor
        {
            get => (ColorKind)GetValue(LegColorProperty);
            set => SetValue(LegColorProperty, value);
        }

        public bool AutoUpdate
        {
            get => (bool)GetValue(AutoUpdateProperty);
            set => SetValue(AutoUpdateProperty, value);
        }

        public bool Initialized { get; private set; }

        private void PlayerImage_OnBindingContextChanged(object sender, EventArgs e)
        {
            // Before the first paint, Initialized is false, so no repaint is requested here.
            if (!Initialized || !AutoUpdate) return;
            _SkCanvasView.InvalidateSurface();
        }

        private void SkCanvasView_OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKImageInfo info = e.Info;
            SKCanvas canvas = e.Surface.Canvas;

            DrawBitmap(canvas);
        }

        private void DrawBitmap(SKCanvas canvas)
        {
            // Set before the null check, so a paint with no binding context still counts as
            // initialized.
            Initialized = true;
            // Clearing first removes the previous frame, which also leaves the view blank when
            // there is no binding context.
            canvas.Clear();

            // With no binding context, the breed and color properties are never read and no
            // bitmaps are fetched.
            if (BindingContext == null) return;

            // With the default 48 by 48 clip and Magnification 2, every layer is drawn into a 96
            // by 96 area.
            double width = ClippingRect.Width * Magnification;
            double height = ClippingRect.Height * Magnification;

            // Mirrors around x = width / 2, so with width 96 the point x = 0 lands at 96; all four
            // layers are drawn after this, so all are flipped.
            if (Flipping) canvas.Scale(-1, 1, (float)width / 2, 0);

            //体
            SKBitmap bitmap = GetPlayerImage(BreedType);
            // Layers are drawn in order, so the uniform, arm and leg bitmaps paint over the body
            // and over each other.
            canvas.DrawBitmap(bitmap,
                ClippingRect.ToSKRect(),
                SKRect.Create(0, 0, (float)width, (float)height));

            //お揃い
            bitmap = GetUniformImage(UniformColor);
            canvas.DrawBitmap(bitmap,
                ClippingRect.ToSKRect(),
                SKRect.Create(0, 0, (float)width, (float)height));

            //腕
            bitmap = GetArmImage(ArmColor);
            canvas.DrawBitmap(bitmap,
                ClippingRect.ToSKRect(),
                SKRect.Create(0, 0, (float)width, (float)height));

            //足
            bitmap = GetLegImage(LegColor);
            canvas.DrawBitmap(bitmap,
                ClippingRect.ToSKRect(),
                SKRect.Create(0, 0, (float)width, (float)height));
        }

        /// <summary>
        /// The key is the enum name itself, so BreedType.Cat_White_Normal looks up
        /// "Cat_White_Normal.png" under ResourcePath.
        /// </summary>
        private static SKBitmap GetPlayerImage(BreedType type)
        {
            string key = ResourcePath + $"{type}.png";
            return SKBitmapFactory.Instance.GetSKBitmap(key);
        }

        private static SKBitmap GetUniformImage(ColorKind colorKind)
        {
            string key = ResourcePath + $"Cat_uni_{colorKind}.png";
            return SKBitmapFactory.Instance.GetSKBitmap(key);
        }

        private static SKBitmap GetArmImage(ColorKind colorKind)
        {
            string key = ResourcePath + $"Cat_arm_{colorKind}.png";
            return SKBitmapFactory.Instance.GetSKBitmap(key);
        }

        private static SKBitmap GetLegImage(ColorKind colorKind)
        {
            string key = ResourcePath + $"Cat_leg_{colorKind}.png";
            return SKBitmapFactory.Instance.GetSKBitmap(key);
        }
    }
}
