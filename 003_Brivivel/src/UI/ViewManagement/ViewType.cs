/*
 * Identifies each pane and view kind. Values are implicit and count up from zero in declaration
 * order, so inserting a member shifts the number of every later one.
 */
namespace Brivivel.UI.ViewManagement
{
    public enum ViewType
    {
        /// <summary>
        /// Nothing is 0, the default value of an unassigned ViewType.
        /// </summary>
        Nothing,
        TitlePane,
        EventPane,
        GameFramePane,
        UserKoshienSettingPane,
        UserKoshienTeamEditPane,
        DefenseActionView,
        GameResultView,
        HighSpeedGameView,
        MatchUpView,
        MemberSelectView,
        PitchingView,
        PlayerBrowseView,
        PracticeSettingView,
        ReadmeView,
        SaveDataListView_Start,
        SaveDataListView_Load,
        StoryTextView,
        SystemView,
        TeamCustomizeView,
        TeamDataView,
        UserKoshienTeamEditView,
        VictoryImageView
    }
}
