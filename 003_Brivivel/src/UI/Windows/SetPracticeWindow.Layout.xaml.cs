/*
 * Builds the practice-settings view in code: a half-opaque gray backdrop under a white bordered
 * frame, whose content grid stacks a title row, a member data grid and five star-sized rows of
 * buttons. The view starts hidden and takes its size from the application resources
 * OriginalViewWidth and OriginalViewHeight, which must hold doubles. InitializeComponent adds the
 * local size resources and styles first, because the label style, the cell style and the column
 * builders read ViewFontSize and ViewTextHeight back from Resources. Each button is created, kept
 * in a field, then placed and wired by AddButton; only Cancel gets its text here.
 */
namespace Brivivel.UI.Windows
{
    using System;

    using Brivivel.Resources.Styles;
    using Brivivel.UI.Behaviors;
    using Brivivel.UI.Controls;
    using Brivivel.Utilities;

    using Syncfusion.SfDataGrid.XForms;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// 練習設定画面 ウィンドウクラス。
    /// </summary>
    public partial class SetPracticeWindow : ContentView, IDisposable
    {
        /// <summary>
        /// Gray layer filling the root grid; it is added before _MainGrid, so it draws underneath
        /// it.
        /// </summary>
        private Grid _BackgroundGrid;

        /// <summary>
        /// Holds the white frame and the content grid, inset 40 units from every edge of the root
        /// grid.
        /// </summary>
        private Grid _MainGrid;

        private GradientLabel _TitleLabel;

        /// <summary>
        /// Sits in row 1, which is 80 units high. AutoGenerateColumns is off, so only the columns
        /// added below appear, and the four pitching columns start hidden.
        /// </summary>
        private SfDataGrid _MemberGrid;

        private GridTextColumn _GradeColumn;

        private GridTemplateColumn _DefenseTypeColumn;

        private SoundButton _MeetButton;

        private SoundButton _PowerButton;

        private SoundButton _RunButton;

        private SoundButton _DefenseButton;

        private SoundButton _WisdomButton;

        private SoundButton _CatcherButton;

        private SoundButton _FirstButton;

        private SoundButton _SecondButton;

        private SoundButton _ThirdButton;

        private SoundButton _ShortButton;

        private SoundButton _LeftButton;

        private SoundButton _CenterButton;

        private SoundButton _RightButton;

        private SoundButton _PitcherButton;

        /// <summary>
        /// Starts hidden and shares column 3 of the outfield row with _PitcherButton.
        /// </summary>
        private SoundButton _SubPosInButton;

        /// <summary>
        /// Starts hidden in column 4, the one outfield slot with no other button.
        /// </summary>
        private SoundButton _SubPosOutButton;

        private SoundButton _FastBallButton;

        private SoundButton _BreakingBallButton;

        private SoundButton _ControlButton;

        private SoundButton _StaminaButton;

        private SoundButton _CancelButton;

        /// <summary>
        /// Placed in footer column 2. The 2:1:2 star widths leave an empty middle column between it
        /// and Cancel.
        /// </summary>
        private SoundButton _RandomButton;

        /// <summary>
        /// 画面レイアウトを構築します。
        /// </summary>
        private void InitializeComponent()
        {
            this.WidthRequest = (double)GetApplicationResource("OriginalViewWidth");
            this.HeightRequest = (double)GetApplicationResource("OriginalViewHeight");
            this.IsVisible = false;

            // リソース
            this.Resources.Add("ViewFontSize", 18d);
            this.Resources.Add("ViewTextHeight", 40d);
            this.Resources.Add("MemberNameHeight", 39d);
            this.Resources.Add("SpecialAbilityFontSize", 16d);

            var gradientLabelStyle = new Style(typeof(GradientLabel));
            gradientLabelStyle.Setters.Add(new Setter { Property = GradientLabel.FontSizeProperty, Value = this.Resources["ViewFontSize"] });
            gradientLabelStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = this.Resources["ViewTextHeight"] });
            gradientLabelStyle.Setters.Add(new Setter { Property = GradientShape.BackGradientColorProperty, Value = GradientColor.UnderLineBlueBrush });
            gradientLabelStyle.Setters.Add(new Setter { Property = GradientShape.StrokeWidthProperty, Value = 0f });
            this.Resources.Add("GradientLabelStyle", gradientLabelStyle);

            var practiceAbilityCellStyle = new Style(typeof(PracticeAbilityCell));
            practiceAbilityCellStyle.Setters.Add(new Setter { Property = GradientShape.AutoUpdateProperty, Value = true });
            practiceAbilityCellStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            practiceAbilityCellStyle.Setters.Add(new Setter { Property = GradientLabel.FontSizeProperty, Value = this.Resources["ViewFontSize"] });
            practiceAbilityCellStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = this.Resources["ViewTextHeight"] });
            practiceAbilityCellStyle.Setters.Add(new Setter { Property = GradientShape.BackGradientColorProperty, Value = GradientColor.UnderLineBlueBrush });
            practiceAbilityCellStyle.Setters.Add(new Setter { Property = GradientShape.StrokeWidthProperty, Value = 0f });
            this.Resources.Add(practiceAbilityCellStyle);

            var soundButtonStyle = new Style(typeof(SoundButton));
            soundButtonStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(2.5) });
            this.Resources.Add(soundButtonStyle);

            // 背景
            var rootGrid = new Grid();

            this._BackgroundGrid = new Grid
            {
                BackgroundColor = Color.Gray,
                Opacity = 0.5,
            };
            rootGrid.Children.Add(this._BackgroundGrid);

            this._MainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(40, 40),
            };

            var frame = new GradientRect { BackgroundColor = Color.White };
            frame.SetValue(GradientShape.BorderColorProperty, Color.Black);
            frame.SetValue(GradientShape.StrokeWidthProperty, 1f);
            this._MainGrid.Children.Add(frame);

            var contentGrid = new Grid();
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // タイトル
            this._TitleLabel = new GradientLabel
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
            };
            Grid.SetRow(this._TitleLabel, 0);
            this._TitleLabel.SetValue(GradientLabel.TextProperty, "練習設定");
            this._TitleLabel.SetValue(GradientLabel.FontSizeProperty, 22d);
            this._TitleLabel.SetValue(GradientShape.BackGradientColorProperty, GradientColor.WhiteBlueBrush);
            this._TitleLabel.SetValue(GradientShape.StrokeWidthProperty, 0.5f);
            this._TitleLabel.SetValue(GradientShape.BorderColorProperty, Color.Black);
            contentGrid.Children.Add(this._TitleLabel);

            // 選手一覧
            this._MemberGrid = new SfDataGrid
            {
                Margin = new Thickness(25, 5),
                AllowSorting = false,
                AutoGenerateColumns = false,
                GridStyle = new DefaultDataGridStyle(),
                HeaderRowHeight = 30,
                ScrollingMode = Syncfusion.SfDataGrid.XForms.ScrollingMode.PixelLine,
                RowHeight = (double)this.Resources["ViewTextHeight"],
                SelectionMode = Syncfusion.SfDataGrid.XForms.SelectionMode.SingleDeselect,
                VerticalOverScrollMode = VerticalOverScrollMode.None,
                EnableDataVirtualization = true,
            };
            Grid.SetRow(this._MemberGrid, 1);
            this._MemberGrid.Behaviors.Add(new SfDataGridBehavior());

            this._GradeColumn = new GridTextColumn
            {
                HeaderText = Translate("TeamDataView_Grade"),
                RecordFont = UIUtility.GetFontFamily(),
                CellTextSize = (double)this.Resources["ViewFontSize"],
                LineBreakMode = LineBreakMode.TailTruncation,
                HeaderFont = UIUtility.GetFontFamily(),
                HeaderFontAttribute = FontAttributes.Bold,
                HeaderCellTextSize = (double)this.Resources["ViewFontSize"],
                Width = 45,
                MappingName = "GradeString",
            };
            this._MemberGrid.Columns.Add(this._GradeColumn);

            this._DefenseTypeColumn = this.CreateTemplateColumn("DefenseType", 85, "DefenseTypeString", false, this.CreateDefenseTypeCellTemplate());
            this._MemberGrid.Columns.Add(this._DefenseTypeColumn);

            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Name", 140, "Name", false, this.CreateMemberNameCellTemplate()));
            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Meet", 80, "Meet", false, this.CreateMeetCellTemplate()));
            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Power", 80, "Power", false, this.CreatePowerCellTemplate()));
            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Run", 80, "Run", false, this.CreateRunAbilityCellTemplate()));
            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Defense", 80, "Defense", false, this.CreateDefenseAbilityCellTemplate()));
            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Wisdom", 80, "Wisdom", false, this.CreateWisdomCellTemplate()));
            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Fastball", 100, "Fastball", true, this.CreateFastballCellTemplate()));
            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Breakingball", 100, "Breakingball", true, this.CreateBreakingballCellTemplate()));
            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Control", 100, "Control", true, this.CreateControlCellTemplate()));
            this._MemberGrid.Columns.Add(this.CreateTemplateColumn("Stamina", 100, "Stamina", true, this.CreateStaminaCellTemplate()));

            contentGrid.Children.Add(this._MemberGrid);

            // 対校戦・パワー・ランニング・ディフェンス・ウィズダム
            this._MeetButton = new SoundButton();
            this._PowerButton = new SoundButton();
            this._RunButton = new SoundButton();
            this._DefenseButton = new SoundButton();
            this._WisdomButton = new SoundButton();

            Grid basicGrid = CreateButtonRow(2);
            AddButton(basicGrid, this._MeetButton, 0, this.MeetButton_OnClicked);
            AddButton(basicGrid, this._PowerButton, 1, this.PowerButton_OnClicked);
            AddButton(basicGrid, this._RunButton, 2, this.RunButton_OnClicked);
            AddButton(basicGrid, this._DefenseButton, 3, this.DefenseButton_OnClicked);
            AddButton(basicGrid, this._WisdomButton, 4, this.WisdomButton_OnClicked);
            contentGrid.Children.Add(basicGrid);

            // キャッチャー・ファースト・セカンド・サード・ショート
            this._CatcherButton = new SoundButton();
            this._FirstButton = new SoundButton();
            this._SecondButton = new SoundButton();
            this._ThirdButton = new SoundButton();
            this._ShortButton = new SoundButton();

            Grid infieldGrid = CreateButtonRow(3);
            AddButton(infieldGrid, this._CatcherButton, 0, this.CatcherButton_OnClicked);
            AddButton(infieldGrid, this._FirstButton, 1, this.FirstButton_OnClicked);
            AddButton(infieldGrid, this._SecondButton, 2, this.SecondButton_OnClicked);
            AddButton(infieldGrid, this._ThirdButton, 3, this.ThirdButton_OnClicked);
            AddButton(infieldGrid, this._ShortButton, 4, this.ShortButton_OnClicked);
            contentGrid.Children.Add(infieldGrid);

            // レフト・センター・ライト・ピッチャー・途中出場・途中退場
            this._LeftButton = new SoundButton();
            this._CenterButton = new SoundButton();
            this._RightButton = new SoundButton();
            this._PitcherButton = new SoundButton();
            this._SubPosInButton = new SoundButton { IsVisible = false };
            this._SubPosOutButton = new SoundButton { IsVisible = false };

            Grid outfieldGrid = CreateButtonRow(4);
            AddButton(outfieldGrid, this._LeftButton, 0, this.LeftButton_OnClicked);
            AddButton(outfieldGrid, this._CenterButton, 1, this.CenterButton_OnClicked);
            AddButton(outfieldGrid, this._RightButton, 2, this.RightButton_OnClicked);
            AddButton(outfieldGrid, this._PitcherButton, 3, this.PitcherButton_OnClicked);
            AddButton(outfieldGrid, this._SubPosInButton, 3, this.SubPosInButton_OnClicked);
            AddButton(outfieldGrid, this._SubPosOutButton, 4, this.SubPosOutButton_OnClicked);
            contentGrid.Children.Add(outfieldGrid);

            // ストレート・変化球・コントロール・スタミナ
            this._FastBallButton = new SoundButton();
            this._BreakingBallButton = new SoundButton();
            this._ControlButton = new SoundButton();
            this._StaminaButton = new SoundButton();

            Grid pitchingGrid = CreateButtonRow(5);
            AddButton(pitchingGrid, this._FastBallButton, 0, this.FastBallButton_OnClicked);
            AddButton(pitchingGrid, this._BreakingBallButton, 1, this.BreakingBallButton_OnClicked);
            AddButton(pitchingGrid, this._ControlButton, 2, this.ControlButton_OnClicked);
            AddButton(pitchingGrid, this._StaminaButton, 3, this.StaminaButton_OnClicked);
            contentGrid.Children.Add(pitchingGrid);

            // キャンセル・ランダム
            var footerGrid = new Grid();
            Grid.SetRow(footerGrid, 6);
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            footerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            this._CancelButton = new SoundButton
            {
                Text = Translate("Cancel"),
                IsCancelButton = true,
            };
            AddButton(footerGrid, this._CancelButton, 0, this.CancelButton_OnClicked);

            this._RandomButton = new SoundButton();
            AddButton(footerGrid, this._RandomButton, 2, this.RandomButton_OnClicked);

            contentGrid.Children.Add(footerGrid);

            this._MainGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(this._MainGrid);

            this.Content = rootGrid;
        }

        /// <summary>
        /// テンプレート列を作成します。
        /// </summary>
        /// <param name="headerKey">見出しの翻訳キー</param>
        /// <param name="width">列幅</param>
        /// <param name="mappingName">対応するプロパティ名</param>
        /// <param name="isHidden">非表示にする場合は<see langword="true"/></param>
        /// <param name="cellTemplate">セルのテンプレート</param>
        /// <returns>作成した列</returns>
        private GridTemplateColumn CreateTemplateColumn(string headerKey, double width, string mappingName, bool isHidden, DataTemplate cellTemplate)
        {
            // Grid template columns share one header font and size, and cells always truncate at
            // the tail. Only the cell template, width, mapping name and hidden flag vary between
            // columns.
            return new GridTemplateColumn
            {
                HeaderText = Translate(headerKey),
                IsHidden = isHidden,
                LineBreakMode = LineBreakMode.TailTruncation,
                HeaderFont = UIUtility.GetFontFamily(),
                HeaderFontAttribute = FontAttributes.Bold,
                HeaderCellTextSize = (double)this.Resources["ViewFontSize"],
                Width = width,
                MappingName = mappingName,
                CellTemplate = cellTemplate,
            };
        }

        /// <summary>
        /// 5列のボタン行を作成します。
        /// </summary>
        /// <param name="row">配置する行</param>
        /// <returns>作成したグリッド</returns>
        private static Grid CreateButtonRow(int row)
        {
            // Rows 2 to 5 of the content grid each get one of these grids; the caller passes the
            // row index and the grid places itself there.
            var grid = new Grid();
            Grid.SetRow(grid, row);

            // There are always five equal star columns, so a row with fewer buttons, such as the
            // four pitching buttons, keeps the same button width as full rows.
            for (int i = 0; i < 5; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            return grid;
        }

        /// <summary>
        /// ボタンをグリッドに配置します。
        /// </summary>
        /// <param name="grid">配置先</param>
        /// <param name="button">ボタン</param>
        /// <param name="column">配置する列</param>
        /// <param name="clicked">押された場合の処理</param>
        private static void AddButton(Grid grid, SoundButton button, int column, EventHandler clicked)
        {
            // Two buttons may share a column, like the pitcher and the hidden substitute-in button
            // in column 3; their visibility decides which one shows.
            Grid.SetColumn(button, column);
            // The handler is attached here and never detached in this method, so each button must
            // be passed in only once.
            button.Clicked += clicked;
            // With Fill on both axes, each button takes its whole cell, so its size follows the
            // star rows and columns rather than its text.
            button.HorizontalOptions = LayoutOptions.Fill;
            button.VerticalOptions = LayoutOptions.Fill;
            grid.Children.Add(button);
        }

        /// <summary>
        /// アプリケーションのリソースを取得します。
        /// </summary>
        /// <param name="key">リソースのキー</param>
        /// <returns>リソースの値</returns>
        private static object GetApplicationResource(string key)
        {
            // This throws if the key is absent, and callers cast the result directly, so each key
            // must exist with the expected type.
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// 翻訳された文字列を取得します。
        /// </summary>
        /// <param name="key">翻訳キー</param>
        /// <returns>翻訳された文字列</returns>
        private static string Translate(string key)
        {
            // ProvideValue is called with a null service provider, so the translate extension must
            // not depend on one.
            return (string)((IMarkupExtension)new TranslateExtension { Key = key }).ProvideValue(null);
        }
    }
}
