using System;
using System.Collections.Generic;
using AudioLibrary;
using Brivivel.UI.Controls;
using Brivivel.UI.TouchTracking;
using Brivivel.UI.ViewManagement;
using Brivivel.Utilities;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Views
{
    public partial class TeamDataView : ContentView, IView, IDisposable
    {
        #region 変数

        //ページ判別変数
        enum EDataPage
        {
            Team = 0,
            Members = 1
        }
        //Viewのモード
        enum EViewMode
        {
            Team = 0,
            Member = 1
        }

        /// <summary>
        /// The screen opens on the team page in team mode.
        /// </summary>
        private EDataPage _Page = EDataPage.Team;
        private EViewMode _ViewMode = EViewMode.Team;
        int memberDrawPosition = 0;

        /// <summary>
        /// The float casts keep the divisions from being integer divisions, which would turn 155 /
        /// 255 into 0; Color takes channels from 0 to 1, so 155 / 255 is about 0.61.
        /// </summary>
        Color _SkyBlue = new Color((float)155 / 255, (float)216 / 255, (float)1);
        Color _PaleGreen = new Color((float)198 / 255, (float)1, (float)190 / 255);


#if false // belongs to other code: TeamsData exists nowhere in this project
        private IReadOnlyList<TeamsData> _teamsData;
#endif

        private Grid _LayoutRoot;
        private Grid _GridGroup;
        private Label _TeamName;
        private Label _ModeName;
        private StackLayout _HeaderPagePanel;
        private SoundButton _LeftButton;
        private Label _HeaderPageLabel;
        private SoundButton _RightButton;
        private Grid _MemberGrid;
        private SKCanvasView _MembersHeaderCanvas;
        private ScrollView _ScrollView;
        private SKCanvasView _MembersCanvas;
        private StackLayout _TeamSummary;
        private CobwebChart _CurrentCobwebChart;
        private Label _BossNameText;
        private Label _SeasonCount;
        private Label _CaptainNameText;
        private Label _TrainingPolicyText;
        private Label _TrainingDescriptionText;
        private Label _WinCount;
        private Label _LoseCount;
        private Label _DrawCount;
        private Label _SpringKoshienCount;
        private Label _SummerKoshienCount;
        private Label _SpringKoshienVictoryCount;
        private Label _SummerKoshienVictoryCount;
        private Label _DraftCountText;
        private Label _DraftTopThreeText;
        private Label _DraftOneText;
        private SoundButton _DebugButton;
        private SoundButton _BackButton;
        private SoundButton _NextButton;
        private SoundButton _OKButton;

        #endregion


        public TeamDataView()
        {
            InitializeComponent();
        }

#if false // belongs to other code: DataWindow, ViewManager and GlyphDrawingParameter exist nowhere in this project
        /// <summary>
        /// Closes the DataWindow background when the view goes away.
        /// </summary>
        public void viewDisappeared()
        {
            DataWindow.AnimationBGClose();
        }

        public void viewAppearing()
        {
            // The width is taken as Right minus Left of the view area, so an area from 40 to 1320
            // gives a width of 1280.
            var width = (ViewManager.ViewArea.Right - ViewManager.ViewArea.Left);
            WidthRequest = width;
            HeightRequest = ViewManager.ViewArea.Height;
            var param = new GlyphDrawingParameter().GetValue(width,HeightRequest);

            var scale = width / param.OriginalViewWidth;
            // The indexer replaces the values that InitializeComponent added. Calling
            // Resources.Add again would throw on the duplicate key.
            Resources["ViewFontSize"] = param.ViewFontSize;
            Resources["ViewTextHeight"] = param.ViewTextHeight;
            Resources["SpecialAbilityFontSize"] = param.SpecialAbilityFontSize;
            
            //操作説明を起動
            DataWindow.Item = _OKButton;
            DataWindow.TargetLayout = _TeamSummary;
        }
#endif

        /// <summary>
        /// The layout is built in code. The view starts hidden. _MemberGrid and _TeamSummary both
        /// sit in row 1 of _GridGroup, so their IsVisible settings decide which of the two is
        /// shown.
        /// </summary>
        private void InitializeComponent()
        {
            WidthRequest = (double)Application.Current.Resources["OriginalViewWidth"];
            HeightRequest = (double)Application.Current.Resources["OriginalViewHeight"];
            IsVisible = false;

            // リソース
            double viewFontSize = 18d;
            double viewTextHeight = 28d;
            double specialAbilityFontSize = 16d;

            var smallText = new Style(typeof(Label));
            smallText.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            smallText.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(3, 0) });
            smallText.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start });
            smallText.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
            Resources.Add("SmallText", smallText);
            Resources.Add("ViewFontSize", viewFontSize);
            Resources.Add("ViewTextHeight", viewTextHeight);
            Resources.Add("SpecialAbilityFontSize", specialAbilityFontSize);
            Resources.Add("LineLabelStyle", CreateGradientLabelStyle(viewFontSize, viewTextHeight));
            Resources.Add("GradientLabelStyle", CreateGradientLabelStyle(viewFontSize, viewTextHeight));

            // ルート
            _LayoutRoot = new Grid { BackgroundColor = Color.White };
            _LayoutRoot.RowDefinitions.Add(new RowDefinition());
            _LayoutRoot.RowDefinitions.Add(new RowDefinition { Height = 50 });

            _GridGroup = new Grid();
            Grid.SetRow(_GridGroup, 0);
            _GridGroup.RowDefinitions.Add(new RowDefinition { Height = 40 });
            _GridGroup.RowDefinitions.Add(new RowDefinition());

            // ヘッダー
            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);

            var titlePanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            _TeamName = new Label { Text = "栄冠にゃいん高校", Margin = new Thickness(10, 0) };
            titlePanel.Children.Add(_TeamName);
            _ModeName = new Label { Text = "チームデータ", Margin = new Thickness(10, 0) };
            titlePanel.Children.Add(_ModeName);
            headerGrid.Children.Add(titlePanel);

            _HeaderPagePanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 10, 0)
            };
            _LeftButton = new SoundButton { Text = "←", Margin = new Thickness(5), WidthRequest = 200, HorizontalOptions = LayoutOptions.End };
            _LeftButton.Clicked += LeftButton_OnClicked;
            _HeaderPagePanel.Children.Add(_LeftButton);
            _HeaderPageLabel = new Label { Text = "(1 / 7)", Margin = new Thickness(5), WidthRequest = 60, HorizontalOptions = LayoutOptions.End };
            _HeaderPagePanel.Children.Add(_HeaderPageLabel);
            _RightButton = new SoundButton { Text = "→", Margin = new Thickness(5), WidthRequest = 200, HorizontalOptions = LayoutOptions.End };
            _RightButton.Clicked += RightButton_OnClicked;
            _HeaderPagePanel.Children.Add(_RightButton);
            headerGrid.Children.Add(_HeaderPagePanel);
            _GridGroup.Children.Add(headerGrid);

            // 部員一覧
            _MemberGrid = new Grid
            {
                WidthRequest = 790,
                Margin = new Thickness(5, 0),
                IsVisible = true,
                BackgroundColor = Color.White
            };
            Grid.SetRow(_MemberGrid, 1);
            _MemberGrid.RowDefinitions.Add(new RowDefinition { Height = 28 });
            _MemberGrid.RowDefinitions.Add(new RowDefinition());

            _MembersHeaderCanvas = new SKCanvasView { IgnorePixelScaling = true };
            Grid.SetRow(_MembersHeaderCanvas, 0);
            _MembersHeaderCanvas.PaintSurface += MembersHeaderCanvas_OnPaintSurface;
            var touchEffect = new TouchEffect { Capture = true };
            touchEffect.TouchAction += TouchEffect_OnTouchAction;
            _MembersHeaderCanvas.Effects.Add(touchEffect);
            _MemberGrid.Children.Add(_MembersHeaderCanvas);

            _ScrollView = new ScrollView { Orientation = ScrollOrientation.Both };
            Grid.SetRow(_ScrollView, 1);
            _MembersCanvas = new SKCanvasView { IgnorePixelScaling = true };
            _MembersCanvas.PaintSurface += MembersCanvas_OnPaintSurface;
            _ScrollView.Content = _MembersCanvas;
            _MemberGrid.Children.Add(_ScrollView);
            _GridGroup.Children.Add(_MemberGrid);

            // チーム概要
            _TeamSummary = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White
            };
            Grid.SetRow(_TeamSummary, 1);
            _CurrentCobwebChart = new CobwebChart();
            _TeamSummary.Children.Add(_CurrentCobwebChart);

            var summaryPanel = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(5, 0)
            };
            summaryPanel.Children.Add(CreateSmallText(smallText, "＜基本データ＞"));

            var bossPanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            _BossNameText = CreateSmallText(smallText, "好きです監督");
            bossPanel.Children.Add(_BossNameText);
            _SeasonCount = CreateSmallText(smallText, "1年目");
            _SeasonCount.Margin = new Thickness(12, 0);
            bossPanel.Children.Add(_SeasonCount);
            summaryPanel.Children.Add(bossPanel);

            var captainPanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            captainPanel.Children.Add(CreateSmallText(smallText, "キャプテン："));
            _CaptainNameText = CreateSmallText(smallText, "緋村(天衣無縫)");
            captainPanel.Children.Add(_CaptainNameText);
            summaryPanel.Children.Add(captainPanel);

            var trainingPanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            trainingPanel.Children.Add(CreateSmallText(smallText, "育成方針\u3000："));
            _TrainingPolicyText = CreateSmallText(smallText, "バランス重視タイプ");
            trainingPanel.Children.Add(_TrainingPolicyText);
            summaryPanel.Children.Add(trainingPanel);

            _TrainingDescriptionText = CreateSmallText(smallText, "(ミート・パワー↑\u3000走力・守備力↓)");
            summaryPanel.Children.Add(_TrainingDescriptionText);
            summaryPanel.Children.Add(CreateSmallText(smallText, ""));
            summaryPanel.Children.Add(CreateSmallText(smallText, "＜試合成績＞"));

            var recordPanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            recordPanel.Children.Add(CreateSmallText(smallText, "通算成績："));
            _WinCount = CreateSmallText(smallText, "10勝");
            recordPanel.Children.Add(_WinCount);
            _LoseCount = CreateSmallText(smallText, "10敗");
            recordPanel.Children.Add(_LoseCount);
            _DrawCount = CreateSmallText(smallText, "10分");
            recordPanel.Children.Add(_DrawCount);
            summaryPanel.Children.Add(recordPanel);

            var appearancePanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            appearancePanel.Children.Add(CreateSmallText(smallText, "甲子園出場："));
            var springAppearanceLabel = CreateSmallText(smallText, "春");
            springAppearanceLabel.Margin = new Thickness(0);
            appearancePanel.Children.Add(springAppearanceLabel);
            _SpringKoshienCount = CreateSmallText(smallText, "20回");
            _SpringKoshienCount.WidthRequest = 50;
            appearancePanel.Children.Add(_SpringKoshienCount);
            var summerAppearanceLabel = CreateSmallText(smallText, "夏");
            summerAppearanceLabel.Margin = new Thickness(0);
            appearancePanel.Children.Add(summerAppearanceLabel);
            _SummerKoshienCount = CreateSmallText(smallText, "10回");
            appearancePanel.Children.Add(_SummerKoshienCount);
            summaryPanel.Children.Add(appearancePanel);

            var victoryPanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            victoryPanel.Children.Add(CreateSmallText(smallText, "甲子園優勝："));
            var springVictoryLabel = CreateSmallText(smallText, "春");
            springVictoryLabel.Margin = new Thickness(0);
            victoryPanel.Children.Add(springVictoryLabel);
            _SpringKoshienVictoryCount = CreateSmallText(smallText, "20回");
            _SpringKoshienVictoryCount.WidthRequest = 50;
            victoryPanel.Children.Add(_SpringKoshienVictoryCount);
            var summerVictoryLabel = CreateSmallText(smallText, "夏");
            summerVictoryLabel.Margin = new Thickness(0);
            victoryPanel.Children.Add(summerVictoryLabel);
            _SummerKoshienVictoryCount = CreateSmallText(smallText, "10回");
            victoryPanel.Children.Add(_SummerKoshienVictoryCount);
            summaryPanel.Children.Add(victoryPanel);

            summaryPanel.Children.Add(CreateSmallText(smallText, ""));
            summaryPanel.Children.Add(CreateSmallText(smallText, "＜歴代ドラフト指名人数＞"));

            var draftPanel = new StackLayout { Orientation = StackOrientation.Horizontal };
            var draftTotalLabel = CreateSmallText(smallText, "合計：");
            draftTotalLabel.Margin = new Thickness(0);
            draftPanel.Children.Add(draftTotalLabel);
            _DraftCountText = CreateSmallText(smallText, "100人");
            draftPanel.Children.Add(_DraftCountText);
            var draftTopThreeLabel = CreateSmallText(smallText, "\u30003位以内：");
            draftTopThreeLabel.Margin = new Thickness(0);
            draftPanel.Children.Add(draftTopThreeLabel);
            _DraftTopThreeText = CreateSmallText(smallText, "100人");
            draftPanel.Children.Add(_DraftTopThreeText);
            var draftOneLabel = CreateSmallText(smallText, "\u30001位：");
            draftOneLabel.Margin = new Thickness(0);
            draftPanel.Children.Add(draftOneLabel);
            _DraftOneText = CreateSmallText(smallText, "100人");
            draftPanel.Children.Add(_DraftOneText);
            summaryPanel.Children.Add(draftPanel);

            _DebugButton = new SoundButton { Text = "Debug", HeightRequest = 30, WidthRequest = 80, IsVisible = false };
            _DebugButton.Clicked += DebugButton_OnClicked;
            summaryPanel.Children.Add(_DebugButton);

            _TeamSummary.Children.Add(summaryPanel);
            _GridGroup.Children.Add(_TeamSummary);
            _LayoutRoot.Children.Add(_GridGroup);

            // 下部ボタン
            var buttonGrid = new Grid();
            Grid.SetRow(buttonGrid, 1);
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition());
            buttonGrid.ColumnDefinitions.Add(new ColumnDefinition());

            _BackButton = new SoundButton { Text = "戻る", Margin = new Thickness(5) };
            Grid.SetColumn(_BackButton, 0);
            _BackButton.AsyncClicked += BackButton_OnClick;
            buttonGrid.Children.Add(_BackButton);

            _NextButton = new SoundButton { Text = "進む", Margin = new Thickness(5) };
            Grid.SetColumn(_NextButton, 1);
            _NextButton.AsyncClicked += NextButton_OnClick;
            buttonGrid.Children.Add(_NextButton);

            _OKButton = new SoundButton { Text = "OK", Margin = new Thickness(5) };
            Grid.SetColumn(_OKButton, 2);
            _OKButton.Clicked += OKButton_OnClick;
            buttonGrid.Children.Add(_OKButton);

            _LayoutRoot.Children.Add(buttonGrid);

            Content = _LayoutRoot;
        }

        /// <summary>
        /// Each call returns a new Style, so LineLabelStyle and GradientLabelStyle are separate
        /// instances that start with the same setters.
        /// </summary>
        private static Style CreateGradientLabelStyle(double fontSize, double textHeight)
        {
            var style = new Style(typeof(GradientLabel));
            style.Setters.Add(new Setter { Property = GradientLabel.FontSizeProperty, Value = fontSize });
            style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = textHeight });
            style.Setters.Add(new Setter { Property = GradientShape.BackGradientColorProperty, Value = GradientColor.UnderLineBlueBrush });
            style.Setters.Add(new Setter { Property = GradientShape.StrokeWidthProperty, Value = 0f });
            return style;
        }

        private static Label CreateSmallText(Style style, string text)
        {
            return new Label { Style = style, Text = text };
        }
       
    }
}
