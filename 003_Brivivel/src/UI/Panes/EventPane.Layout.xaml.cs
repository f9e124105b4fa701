/*
 * Builds the event pane entirely in code and starts it hidden. InitializeComponent creates every
 * element held in these fields and stacks them on one AbsoluteLayout: background and manager art,
 * the button panel, status boxes, the report panel, reward images, and four sub-views. It also
 * wires their click and close events to the pane's handlers.
 */
using Brivivel.UI.Controls;
using Brivivel.UI.Panes;
using Brivivel.UI.ViewManagement;
using Brivivel.UI.Views;
using Brivivel.Utilities;
using Xamarin.Forms;

namespace Brivivel.UI.Panes
{
    public partial class EventPane : ContentView, IPane
    {
        private AbsoluteLayout _LayoutRoot;
        private ImageControl _Back;
        private ImageControl _ManagerImage;
        /// <summary>
        /// The six costume images sit at the same offset as the manager image and all start hidden.
        /// </summary>
        private ImageControl _Cos01;
        private ImageControl _Cos02;
        private ImageControl _Cos03;
        private ImageControl _Cos04;
        private ImageControl _Cos05;
        private ImageControl _Cos06;
        /// <summary>
        /// _NextButton is added after the panel is already in the root, but it still ends up at the
        /// bottom of the panel.
        /// </summary>
        private StackLayout _ButtonPanel;
        private Label _TimeStatus;
        private Label _CupStatus;
        private SoundButton _TeamDataButton;
        private SoundButton _PracticeButton;
        private SoundButton _OrderButton;
        private SoundButton _SaveButton;
        private SoundButton _SystemButton;
        private SoundButton _CostumeButton;
        private SoundButton _SpecialButton;
        private SoundButton _NextButton;
        /// <summary>
        /// Drawn at 0.28 scale from the top-left corner.
        /// </summary>
        private CobwebChart _CurrentCobwebChart;
        private Grid _StatusTextGrid;
        private Label _SchoolGradeText;
        private Label _SchoolGradePointText;
        private Grid _NPGrid;
        private Label _NPText;
        private Grid _TweetGrid;
        private Label _TweetLabel;
        private SoundButton _TweetInfoButton;
        private SoundButton _NotificationButton;
        private SoundButton _InfoButton;
        /// <summary>
        /// A full-screen black layer that starts hidden at opacity 0.
        /// </summary>
        private Grid _ReportBorder;
        private StackLayout _ReportPanel;
        private GradientLabel _PracticeReportTitle;
        private GradientLabel _PracticeReport;
        /// <summary>
        /// Added in the order 03, 02, 01, so 01 draws on top.
        /// </summary>
        private ImageControl _SpecialImage03;
        private ImageControl _SpecialImage02;
        private ImageControl _SpecialImage01;
        /// <summary>
        /// The four sub-views are drawn at half scale from the top-left, and each raises Close to
        /// the same handler.
        /// </summary>
        private TeamDataView _TeamDataView;
        private StoryTextView _StoryTextView;
        private MemberSelectView _MemberSelectView;
        private PracticeSettingView _PracticeSettingView;

        /// <summary>
        /// Builds the whole pane in code; child add order sets z-order, so later overlays cover
        /// earlier art.
        /// </summary>
        private void InitializeComponent()
        {
            var appResources = Application.Current.Resources;

            _LayoutRoot = new AbsoluteLayout();
            _Back = new ImageControl();
            _ManagerImage = new ImageControl();
            _Cos01 = new ImageControl();
            _Cos02 = new ImageControl();
            _Cos03 = new ImageControl();
            _Cos04 = new ImageControl();
            _Cos05 = new ImageControl();
            _Cos06 = new ImageControl();
            _ButtonPanel = new StackLayout();
            _TimeStatus = new Label();
            _CupStatus = new Label();
            _TeamDataButton = new SoundButton();
            _PracticeButton = new SoundButton();
            _OrderButton = new SoundButton();
            _SaveButton = new SoundButton();
            _SystemButton = new SoundButton();
            _CostumeButton = new SoundButton();
            _SpecialButton = new SoundButton();
            _NextButton = new SoundButton();
            _CurrentCobwebChart = new CobwebChart();
            _StatusTextGrid = new Grid();
            _SchoolGradeText = new Label();
            _SchoolGradePointText = new Label();
            _NPGrid = new Grid();
            _NPText = new Label();
            _TweetGrid = new Grid();
            _TweetLabel = new Label();
            _TweetInfoButton = new SoundButton();
            _NotificationButton = new SoundButton();
            _InfoButton = new SoundButton();
            _ReportBorder = new Grid();
            _ReportPanel = new StackLayout();
            _PracticeReportTitle = new GradientLabel();
            _PracticeReport = new GradientLabel();
            _SpecialImage03 = new ImageControl();
            _SpecialImage02 = new ImageControl();
            _SpecialImage01 = new ImageControl();
            _TeamDataView = new TeamDataView();
            _StoryTextView = new StoryTextView();
            _MemberSelectView = new MemberSelectView();
            _PracticeSettingView = new PracticeSettingView();

            WidthRequest = (double)appResources["ViewWidth"];
            HeightRequest = (double)appResources["ViewHeight"];
            IsVisible = false;

            var buttonStyle = new Style(typeof(SoundButton));
            buttonStyle.BasedOn = (Style)appResources["OKButtonStyleHalf"];
            Resources.Add("ButtonStyle", buttonStyle);

            var imageStyle = new Style(typeof(ImageControl));
            imageStyle.Setters.Add(new Setter { Property = VisualElement.ScaleProperty, Value = 0.5 });
            imageStyle.Setters.Add(new Setter { Property = VisualElement.AnchorXProperty, Value = 0.0 });
            imageStyle.Setters.Add(new Setter { Property = VisualElement.AnchorYProperty, Value = 0.0 });
            Resources.Add("ImageStyle", imageStyle);

            var labelFontSize = (double)appResources["DefaultLabelFontSizeHalf"];

            _Back.Source = "back01.jpg";
            _Back.Style = imageStyle;
            _LayoutRoot.Children.Add(_Back);

            _ManagerImage.Source = "mane01.png";
            _ManagerImage.Style = imageStyle;
            AbsoluteLayout.SetLayoutBounds(_ManagerImage, new Rectangle(100.0, 0.0, -1.0, -1.0));
            _LayoutRoot.Children.Add(_ManagerImage);

            _Cos01.Source = "cos01a.png";
            _Cos01.Style = imageStyle;
            AbsoluteLayout.SetLayoutBounds(_Cos01, new Rectangle(100.0, 0.0, -1.0, -1.0));
            _Cos01.IsVisible = false;
            _LayoutRoot.Children.Add(_Cos01);

            _Cos02.Source = "cos01c.png";
            _Cos02.Style = imageStyle;
            AbsoluteLayout.SetLayoutBounds(_Cos02, new Rectangle(100.0, 0.0, -1.0, -1.0));
            _Cos02.IsVisible = false;
            _LayoutRoot.Children.Add(_Cos02);

            _Cos03.Source = "cos01h.png";
            _Cos03.Style = imageStyle;
            AbsoluteLayout.SetLayoutBounds(_Cos03, new Rectangle(100.0, 0.0, -1.0, -1.0));
            _Cos03.IsVisible = false;
            _LayoutRoot.Children.Add(_Cos03);

            _Cos04.Source = "cos01g.png";
            _Cos04.Style = imageStyle;
            AbsoluteLayout.SetLayoutBounds(_Cos04, new Rectangle(100.0, 0.0, -1.0, -1.0));
            _Cos04.IsVisible = false;
            _LayoutRoot.Children.Add(_Cos04);

            _Cos05.Source = "cos01i.png";
            _Cos05.Style = imageStyle;
            AbsoluteLayout.SetLayoutBounds(_Cos05, new Rectangle(100.0, 0.0, -1.0, -1.0));
            _Cos05.IsVisible = false;
            _LayoutRoot.Children.Add(_Cos05);

            _Cos06.Source = "cos01f.png";
            _Cos06.Style = imageStyle;
            AbsoluteLayout.SetLayoutBounds(_Cos06, new Rectangle(100.0, 0.0, -1.0, -1.0));
            _Cos06.IsVisible = false;
            _LayoutRoot.Children.Add(_Cos06);

            var buttonPanelBack = new GradientRect();
            buttonPanelBack.WidthRequest = 132.5;
            buttonPanelBack.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: _ButtonPanel));
            buttonPanelBack.SetValue(GradientShape.BackGradientColorProperty, GradientColor.LightBlueBrush);
            buttonPanelBack.Opacity = 0.7;
            AbsoluteLayout.SetLayoutBounds(buttonPanelBack, new Rectangle(267.5, 0.0, -1.0, -1.0));
            _LayoutRoot.Children.Add(buttonPanelBack);

            _ButtonPanel.Orientation = StackOrientation.Vertical;
            _ButtonPanel.HorizontalOptions = LayoutOptions.Start;
            AbsoluteLayout.SetLayoutBounds(_ButtonPanel, new Rectangle(267.5, 0.0, -1.0, -1.0));

            _TimeStatus.Text = "1年目 4月";
            _TimeStatus.Margin = new Thickness(0.0, 2.5, 0.0, 0.0);
            _TimeStatus.FontSize = labelFontSize;
            _ButtonPanel.Children.Add(_TimeStatus);

            _CupStatus.Text = "夏の予選 1回戦";
            _CupStatus.FontSize = labelFontSize;
            _ButtonPanel.Children.Add(_CupStatus);

            _TeamDataButton.Text = "チームデータ";
            _TeamDataButton.AsyncClicked += TeamDataButton_OnClick;
            _TeamDataButton.IsHalf = true;
            _TeamDataButton.Style = buttonStyle;
            _ButtonPanel.Children.Add(_TeamDataButton);

            _PracticeButton.Text = "練習設定";
            _PracticeButton.AsyncClicked += PracticeButton_Click;
            _PracticeButton.IsHalf = true;
            _PracticeButton.Style = buttonStyle;
            _ButtonPanel.Children.Add(_PracticeButton);

            _OrderButton.Text = "オーダー設定";
            _OrderButton.AsyncClicked += OrderButton_Click;
            _OrderButton.IsHalf = true;
            _OrderButton.Style = buttonStyle;
            _ButtonPanel.Children.Add(_OrderButton);

            _SaveButton.Text = "セーブ";
            _SaveButton.Clicked += SaveButton_OnClick;
            _SaveButton.IsHalf = true;
            _SaveButton.Style = buttonStyle;
            _ButtonPanel.Children.Add(_SaveButton);

            _SystemButton.Text = "システム設定";
            _SystemButton.Clicked += SystemButton_OnClicked;
            _SystemButton.IsHalf = true;
            _SystemButton.Style = buttonStyle;
            _ButtonPanel.Children.Add(_SystemButton);

            _CostumeButton.Text = "コスプレ";
            _CostumeButton.Clicked += CostumeButton_OnClick;
            _CostumeButton.IsHalf = true;
            _CostumeButton.Style = buttonStyle;
            _ButtonPanel.Children.Add(_CostumeButton);

            _SpecialButton.Text = "ご褒美";
            _SpecialButton.Clicked += SpecialButton_Click;
            _SpecialButton.IsVisible = false;
            _SpecialButton.IsHalf = true;
            _SpecialButton.Style = buttonStyle;
            _ButtonPanel.Children.Add(_SpecialButton);
            _LayoutRoot.Children.Add(_ButtonPanel);

            _NextButton.Text = "翌月へ";
            _NextButton.AsyncClicked += NextButton_Click;
            _NextButton.IsHalf = true;
            _NextButton.Style = buttonStyle;
            _ButtonPanel.Children.Add(_NextButton);

            _CurrentCobwebChart.Opacity = 0.9;
            _CurrentCobwebChart.Scale = 0.28;
            _CurrentCobwebChart.AnchorX = 0.0;
            _CurrentCobwebChart.AnchorY = 0.0;
            AbsoluteLayout.SetLayoutBounds(_CurrentCobwebChart, new Rectangle(0.0, 0.0, -1.0, -1.0));
            _LayoutRoot.Children.Add(_CurrentCobwebChart);

            var statusBack = new Grid();
            statusBack.BackgroundColor = Color.White;
            statusBack.Opacity = 0.5;
            statusBack.WidthRequest = 135.0;
            AbsoluteLayout.SetLayoutBounds(statusBack, new Rectangle(0.0, 109.0, -1.0, -1.0));
            statusBack.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", BindingMode.TwoWay, source: _StatusTextGrid));
            _LayoutRoot.Children.Add(statusBack);

            _StatusTextGrid.WidthRequest = 135.0;
            AbsoluteLayout.SetLayoutBounds(_StatusTextGrid, new Rectangle(0.0, 109.0, -1.0, -1.0));

            var statusStack = new StackLayout();
            statusStack.Orientation = StackOrientation.Vertical;

            var gradeRow = new StackLayout();
            gradeRow.Orientation = StackOrientation.Horizontal;
            gradeRow.HeightRequest = 14.0;

            var gradeCaption = new Label();
            gradeCaption.Text = "学校の評判：";
            gradeCaption.Margin = new Thickness(2.5, 0.0);
            gradeCaption.Opacity = 1.0;
            gradeCaption.FontSize = labelFontSize;
            gradeRow.Children.Add(gradeCaption);

            _SchoolGradeText.Text = "弱小";
            _SchoolGradeText.Margin = new Thickness(2.5, 0.0);
            _SchoolGradeText.FontSize = labelFontSize;
            gradeRow.Children.Add(_SchoolGradeText);
            statusStack.Children.Add(gradeRow);

            var gradePointRow = new StackLayout();
            gradePointRow.Orientation = StackOrientation.Horizontal;
            gradePointRow.HeightRequest = 14.0;

            var gradePointCaption = new Label();
            gradePointCaption.Text = "評判アップに必要なポイント：";
            gradePointCaption.FontSize = 8.0;
            gradePointCaption.Margin = new Thickness(2.5, 0.0, 0.0, 0.0);
            gradePointRow.Children.Add(gradePointCaption);

            _SchoolGradePointText.FontSize = 8.0;
            _SchoolGradePointText.Text = "(最大値)";
            _SchoolGradePointText.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            _SchoolGradePointText.HorizontalTextAlignment = TextAlignment.Start;
            gradePointRow.Children.Add(_SchoolGradePointText);
            statusStack.Children.Add(gradePointRow);
            _StatusTextGrid.Children.Add(statusStack);
            _LayoutRoot.Children.Add(_StatusTextGrid);

            AbsoluteLayout.SetLayoutBounds(_NPGrid, new Rectangle(0.0, 138.0, 135.0, 14.0));
            var npBack = new Grid();
            npBack.BackgroundColor = Color.White;
            npBack.Opacity = 0.3;
            _NPGrid.Children.Add(npBack);

            var npRow = new StackLayout();
            npRow.Orientation = StackOrientation.Horizontal;
            npRow.VerticalOptions = LayoutOptions.Center;

            var npCaption = new Label();
            npCaption.Text = "にゃいんポイント(NP)：";
            npCaption.FontSize = 8.0;
            npCaption.Margin = new Thickness(2.5, 0.0, 0.0, 0.0);
            npRow.Children.Add(npCaption);

            _NPText.FontSize = 8.0;
            _NPText.Text = "1000";
            _NPText.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
            _NPText.HorizontalTextAlignment = TextAlignment.Start;
            npRow.Children.Add(_NPText);
            _NPGrid.Children.Add(npRow);
            _LayoutRoot.Children.Add(_NPGrid);

            AbsoluteLayout.SetLayoutBounds(_TweetGrid, new Rectangle(0.0, 153.0, 135.0, 87.0));
            var tweetBack = new Grid();
            tweetBack.BackgroundColor = Color.White;
            tweetBack.Opacity = 0.3;
            _TweetGrid.Children.Add(tweetBack);

            _TweetLabel.Text = "";
            _TweetLabel.Margin = new Thickness(2.5, 0.0, 0.0, 0.0);
            _TweetLabel.FontSize = 8.0;
            _TweetLabel.LineBreakMode = LineBreakMode.CharacterWrap;
            _TweetLabel.TextColor = Color.Black;
            _TweetLabel.HorizontalTextAlignment = TextAlignment.Start;
            _TweetLabel.VerticalTextAlignment = TextAlignment.Start;
            _TweetLabel.WidthRequest = 132.5;
            _TweetLabel.HeightRequest = 87.0;
            _TweetGrid.Children.Add(_TweetLabel);

            _TweetInfoButton.Text = "詳細表示";
            _TweetInfoButton.Clicked += TweetInfoButton_OnClicked;
            _TweetInfoButton.IsHalf = true;
            _TweetInfoButton.Style = buttonStyle;
            _TweetInfoButton.IsVisible = false;
            _TweetInfoButton.FontSize = 9.0;
            _TweetInfoButton.HorizontalOptions = LayoutOptions.End;
            _TweetInfoButton.VerticalOptions = LayoutOptions.Start;
            _TweetInfoButton.Margin = new Thickness(2.5);
            _TweetInfoButton.WidthRequest = 40.0;
            _TweetInfoButton.HeightRequest = 16.0;
            _TweetGrid.Children.Add(_TweetInfoButton);
            _LayoutRoot.Children.Add(_TweetGrid);

            _NotificationButton.Text = "作者から通知";
            _NotificationButton.Clicked += NotificationButton_OnClicked;
            _NotificationButton.IsHalf = true;
            _NotificationButton.Style = buttonStyle;
            _NotificationButton.IsVisible = false;
            AbsoluteLayout.SetLayoutBounds(_NotificationButton, new Rectangle(0.0, 215.0, -1.0, -1.0));
            _LayoutRoot.Children.Add(_NotificationButton);

            _InfoButton.Text = "大事なお知らせ";
            _InfoButton.Clicked += InfoButton_OnClicked;
            _InfoButton.IsHalf = true;
            _InfoButton.Style = buttonStyle;
            _InfoButton.IsVisible = false;
            AbsoluteLayout.SetLayoutBounds(_InfoButton, new Rectangle(0.0, 215.0, -1.0, -1.0));
            _LayoutRoot.Children.Add(_InfoButton);

            _ReportBorder.HeightRequest = (double)appResources["ViewHeight"];
            _ReportBorder.WidthRequest = (double)appResources["ViewWidth"];
            _ReportBorder.BackgroundColor = Color.Black;
            _ReportBorder.Opacity = 0.0;
            _ReportBorder.IsVisible = false;
            _LayoutRoot.Children.Add(_ReportBorder);

            _ReportPanel.Orientation = StackOrientation.Vertical;
            _ReportPanel.IsVisible = false;
            AbsoluteLayout.SetLayoutBounds(_ReportPanel, new Rectangle(5.0, 5.0, -1.0, -1.0));

            _PracticeReportTitle.SetValue(GradientShape.BackGradientColorProperty, GradientColor.LightBlueBrush);
            _PracticeReportTitle.HorizontalTextAlignment = TextAlignment.Start;
            _PracticeReportTitle.LabelMargin = new Thickness(2.5, 0.0);
            _PracticeReportTitle.FontSize = labelFontSize;
            _PracticeReportTitle.SetValue(GradientLabel.TextProperty, "成長レポート");
            _PracticeReportTitle.WidthRequest = 390.0;
            _PracticeReportTitle.HeightRequest = 16.5;
            _PracticeReportTitle.EnabledClicked = true;
            _PracticeReportTitle.Clicked += ReportPanel_OnClicked;
            _ReportPanel.Children.Add(_PracticeReportTitle);

            _PracticeReport.SetValue(GradientShape.BackGradientColorProperty, GradientColor.WhiteBlueBrush);
            _PracticeReport.Opacity = 1.0;
            _PracticeReport.SetValue(GradientLabel.FontSizeProperty, 10.5);
            _PracticeReport.Margin = new Thickness(0.0, -0.5);
            _PracticeReport.HorizontalTextAlignment = TextAlignment.Start;
            _PracticeReport.LabelMargin = new Thickness(2.5, 0.0);
            _PracticeReport.VerticalTextAlignment = TextAlignment.Start;
            _PracticeReport.VerticalOptions = LayoutOptions.Start;
            _PracticeReport.LineBreakMode = LineBreakMode.CharacterWrap;
            _PracticeReport.SetValue(GradientLabel.TextProperty, "3年 宮本 の ミート が 3 から 4 にアップ！");
            _PracticeReport.WidthRequest = 390.0;
            _PracticeReport.HeightRequest = 215.0;
            _PracticeReport.EnabledClicked = true;
            _PracticeReport.Clicked += ReportPanel_OnClicked;
            _ReportPanel.Children.Add(_PracticeReport);
            _LayoutRoot.Children.Add(_ReportPanel);

            _SpecialImage03.Source = "pic01a.png";
            _SpecialImage03.IsVisible = false;
            _SpecialImage03.EnabledClicked = true;
            _SpecialImage03.Clicked += SpecialImage_OnClicked;
            _SpecialImage03.Style = imageStyle;
            _LayoutRoot.Children.Add(_SpecialImage03);

            _SpecialImage02.Source = "pic01g.png";
            _SpecialImage02.IsVisible = false;
            _SpecialImage02.EnabledClicked = true;
            _SpecialImage02.Clicked += SpecialImage_OnClicked;
            _SpecialImage02.Style = imageStyle;
            _LayoutRoot.Children.Add(_SpecialImage02);

            _SpecialImage01.Source = "pic01c.png";
            _SpecialImage01.IsVisible = false;
            _SpecialImage01.EnabledClicked = true;
            _SpecialImage01.Clicked += SpecialImage_OnClicked;
            _SpecialImage01.Style = imageStyle;
            _LayoutRoot.Children.Add(_SpecialImage01);

            _TeamDataView.IsVisible = false;
            _TeamDataView.Close += CurrentView_Close;
            _TeamDataView.Scale = 0.5;
            _TeamDataView.AnchorX = 0.0;
            _TeamDataView.AnchorY = 0.0;
            _LayoutRoot.Children.Add(_TeamDataView);

            _StoryTextView.IsVisible = false;
            _StoryTextView.Close += CurrentView_Close;
            _StoryTextView.Scale = 0.5;
            _StoryTextView.AnchorX = 0.0;
            _StoryTextView.AnchorY = 0.0;
            _LayoutRoot.Children.Add(_StoryTextView);

            _MemberSelectView.IsVisible = false;
            _MemberSelectView.Close += CurrentView_Close;
            _MemberSelectView.Scale = 0.5;
            _MemberSelectView.AnchorX = 0.0;
            _MemberSelectView.AnchorY = 0.0;
            _LayoutRoot.Children.Add(_MemberSelectView);

            _PracticeSettingView.IsVisible = false;
            _PracticeSettingView.Close += CurrentView_Close;
            _PracticeSettingView.Scale = 0.5;
            _PracticeSettingView.AnchorX = 0.0;
            _PracticeSettingView.AnchorY = 0.0;
            _LayoutRoot.Children.Add(_PracticeSettingView);

            Content = _LayoutRoot;
        }
    }
}
