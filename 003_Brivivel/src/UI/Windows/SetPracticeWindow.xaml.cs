/*
 * Shows a popup for choosing one practice kind for a single game member. Initialize loads that
 * member into a one-row grid, hides either the fielder or the pitcher stat columns, and shows only
 * the buttons whose kinds are in the player's enabled list. Every click handler passes its kind to
 * Execute, which stores it as the member's main practice and hides the popup. The cancel button
 * re-applies the player's own main practice instead. Initialize must run before any click, because
 * Execute reads the member it set.
 */
namespace Brivivel.UI.Windows
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Common;
    using Controls;
    using Model.Event;
    using Model.Event.Enum;
    using Model.Game.Data;
    using Brivivel.Resources.Strings;
    using Brivivel.Utilities;
    using Syncfusion.SfDataGrid.XForms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetPracticeWindow : ContentView, IDisposable
    {
        /// <summary>
        /// Holds the grid's rows: at most one member at a time. The same instance is kept across
        /// Initialize calls so the grid never needs a new ItemsSource.
        /// </summary>
        private readonly ObservableCollection<GameMember> _SourceMembers = new ObservableCollection<GameMember>();
        /// <summary>
        /// Lets the constructor and Initialize set labels and visibility in loops instead of button
        /// by button. Add throws if the same kind is registered twice.
        /// </summary>
        private readonly Dictionary<PracticeKind, SoundButton> _PracticeButtonMap = new Dictionary<PracticeKind, SoundButton>();

        /// <summary>
        /// Grid columns 0 to 2 are never shown or hidden by Initialize; fielder columns run from
        /// index 3 up to index 7.
        /// </summary>
        private const int FielderStartColumnIndex = 3;
        /// <summary>
        /// Every column at this index or later counts as a pitcher column.
        /// </summary>
        private const int PitcherStartColumnIndex = 8;

        /// <summary>
        /// Null until Initialize runs, so a click before that throws when Execute or the cancel
        /// handler dereferences it.
        /// </summary>
        private GameMember _TargetMember;

        public SetPracticeWindow()
        {
            InitializeComponent();

            this._PracticeButtonMap.Add(PracticeKind.Meet, this._MeetButton);
            this._PracticeButtonMap.Add(PracticeKind.Power, this._PowerButton);
            this._PracticeButtonMap.Add(PracticeKind.Run, this._RunButton);
            this._PracticeButtonMap.Add(PracticeKind.Defense, this._DefenseButton);
            this._PracticeButtonMap.Add(PracticeKind.Wisdom, this._WisdomButton);

            this._PracticeButtonMap.Add(PracticeKind.Fastball, this._FastBallButton);
            this._PracticeButtonMap.Add(PracticeKind.Breakingball, this._BreakingBallButton);
            this._PracticeButtonMap.Add(PracticeKind.Control, this._ControlButton);
            this._PracticeButtonMap.Add(PracticeKind.Stamina, this._StaminaButton);
            this._PracticeButtonMap.Add(PracticeKind.ChangePitcher, this._PitcherButton);

            this._PracticeButtonMap.Add(PracticeKind.ChangeCatcher, this._CatcherButton);
            this._PracticeButtonMap.Add(PracticeKind.ChangeFirst, this._FirstButton);
            this._PracticeButtonMap.Add(PracticeKind.ChangeSecond, this._SecondButton);
            this._PracticeButtonMap.Add(PracticeKind.ChangeThird, this._ThirdButton);
            this._PracticeButtonMap.Add(PracticeKind.ChangeShort, this._ShortButton);
            this._PracticeButtonMap.Add(PracticeKind.ChangeLeft, this._LeftButton);
            this._PracticeButtonMap.Add(PracticeKind.ChangeCenter, this._CenterButton);
            this._PracticeButtonMap.Add(PracticeKind.ChangeRight, this._RightButton);

            this._PracticeButtonMap.Add(PracticeKind.SubPosInFielder, this._SubPosInButton);
            this._PracticeButtonMap.Add(PracticeKind.SubPosOutFielder, this._SubPosOutButton);

            this._PracticeButtonMap.Add(PracticeKind.Random, this._RandomButton);

            // Button captions come from the resource string attached to each kind, not from the
            // XAML.
            foreach (var item in this._PracticeButtonMap)
                item.Value.Text = ResourceStringEnumAttribute.GetStringValue(item.Key);
        }

        public void Dispose()
        {
            // Only empties the row collection; the grid keeps its reference to the same
            // collection.
            this._SourceMembers.Clear();
        }

        public void Initialize(GameMember member, bool isFielderMode)
        {
            this._TargetMember = member;

            // Clearing before adding keeps exactly one row, even when the popup is reopened for
            // another member.
            this._SourceMembers.Clear();
            this._SourceMembers.Add(member);

            // ItemsSource is assigned only on the first call. Later calls refill the same
            // observable collection, and the grid picks up the change.
            if (null == this._MemberGrid.ItemsSource)
                this._MemberGrid.ItemsSource = this._SourceMembers;

            for (var index = FielderStartColumnIndex; index < this._MemberGrid.Columns.Count; index++)
            {
                var isPitcherColumn = index >= PitcherStartColumnIndex;

                // A column is hidden when the mode and the column type match. For example, in
                // fielder mode index 5 gives true == false, so it stays visible, while index 9
                // gives true == true, so it is hidden. In pitcher mode the two results swap.
                this._MemberGrid.Columns[index].IsHidden = isFielderMode == isPitcherColumn;
            }

            var kindList = member.Player.EnablePracticeList;

            // Buttons whose kind is missing from the enabled list are hidden, so only allowed
            // practices can be clicked.
            foreach (var item in this._PracticeButtonMap)
                item.Value.IsVisible = kindList.Contains(item.Key);

            this.IsVisible = true;
        }

        private void MeetButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Meet);
        }

        private void PowerButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Power);
        }

        private void RunButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Run);
        }

        private void DefenseButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Defense);
        }

        private void WisdomButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Wisdom);
        }

        private void CatcherButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.ChangeCatcher);
        }

        private void FirstButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.ChangeFirst);
        }

        private void SecondButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.ChangeSecond);
        }

        private void ThirdButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.ChangeThird);
        }

        private void ShortButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.ChangeShort);
        }

        private void LeftButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.ChangeLeft);
        }

        private void CenterButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.ChangeCenter);
        }

        private void RightButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.ChangeRight);
        }

        private void PitcherButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.ChangePitcher);
        }

        private void SubPosInButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.SubPosInFielder);
        }

        private void SubPosOutButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.SubPosOutFielder);
        }

        private void FastBallButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Fastball);
        }

        private void BreakingBallButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Breakingball);
        }

        private void ControlButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Control);
        }

        private void StaminaButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Stamina);
        }

        private void CancelButton_OnClicked(object sender, EventArgs e)
        {
            // Writes the player's own MainPractice back onto the member, replacing any earlier
            // choice, and passes cancel so the explanation message is skipped.
            this.Execute(this._TargetMember.Player.MainPractice, true);
        }

        private void RandomButton_OnClicked(object sender, EventArgs e)
        {
            this.Execute(PracticeKind.Random);
        }

        private void Execute(PracticeKind kind, bool cancel = false)
        {
            // The choice is stored on the member only; nothing else here applies it.
            this._TargetMember.MainPractice = kind;

            this.IsVisible = false;

            // The explanation is shown at most once. The shared flag is set before the message
            // appears, so later clicks skip it. Debug mode and cancel also skip it, and they leave
            // the flag unset, so a later real choice still shows it.
            if (!EVManager.Instance.DescribedForPracticeClick && !EVManager.Instance.IsDebugMode && !cancel)
            {
                EVManager.Instance.DescribedForPracticeClick = true;

                UIUtility.ShowMessageWindow(App.GetString(nameof(AppResources.PracticeSettingView_DescribedForPracticeClick)), "");
            }
        }
    }
}
