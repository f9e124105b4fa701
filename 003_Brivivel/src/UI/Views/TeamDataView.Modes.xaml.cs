/*
 * Part of TeamDataView that switches which members and which header controls are shown for the
 * current mode, builds a debug text summary, and finds the folder for saved team images.
 * UpdateControlByMode reads _ModeKind and _CaptureMode, then fills _SourceMembers, either from the
 * team setting or from EVManager's past-generation lists, before setting visibility and redrawing
 * the member canvases. The debug text and the past-generation data come from the shared
 * EVManager.Instance.
 */
using System;
using System.Linq;
using Brivivel.UI.ViewManagement;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Model.Game;
using Model.Event;
using Model.Game.Data;
using System.IO;
using System.Reflection;
using Brivivel.Utilities;
using Common;
using SkiaSharp;

namespace Brivivel.UI.Views
{
    public partial class TeamDataView : ContentView, IView
    {
        /// <summary>
        /// Joins the next grade point, the per-year policy history and every game result into one
        /// string, and shows it in a message window with an empty title.
        /// </summary>
        void ShowDebugInfo()
        {
            string str = "" +
                "【次への評判ポイント】：" + EVManager.Instance.NextSchoolGradePoint + Environment.NewLine;
           
            str += "【育成方針】" + Environment.NewLine;
            for (int i = 0; i < EVManager.Instance.TrainingPolicyKindHistories.Count; i++)
            {
                // Each history entry spans two consecutive years, so index 0 is labelled "1-2" and
                // index 1 is labelled "2-3".
                str += $"{i + 1}-{i + 2}年目:" + EVManager.Instance.TrainingPolicyKindHistories[i] + Environment.NewLine;
            }

            str += Environment.NewLine;
            str += "【試合結果】" + Environment.NewLine;
            foreach (var item in EVManager.Instance.GameResultList)
            {
                str += item + Environment.NewLine;
            }

            UIUtility.ShowMessageWindow(str, "");
        }

        /// <summary>
        /// Call this again after changing _ModeKind or _CaptureMode, because both the member source
        /// and the control visibility depend on them.
        /// </summary>
        void UpdateControlByMode()
        {
            switch (_ModeKind)
            {
                case ModeKind.TeamData:
                    _ModeName.Text = "チームデータ";
                    _SourceMembers = _TeamSetting.AllDefaultTeamMembers;
                    break;
                case ModeKind.FielderData:
                    _ModeName.Text = "野手成績";
                    _SourceMembers = _TeamSetting.AllDefaultTeamMembers;
                    break;
                case ModeKind.PitcherData:
                    _ModeName.Text = "投手成績";
                    // Only the pitcher mode filters by IsPitcher, while the fielder mode keeps the
                    // whole roster.
                    _SourceMembers = _TeamSetting.AllDefaultTeamMembers.Where(m => m.IsPitcher).ToList();
                    break;
                case ModeKind.SuccessiveGenerationsFielderData:
                    _ModeName.Text = "歴代野手(30人)";
                    // The list is sorted by the draft sort key first, and ties are broken by the
                    // higher scout evaluation.
                    _SourceMembers = EVManager.Instance.SuccessiveGenerationsFielderMembers
                        .OrderBy(m => m.Player.DraftForFielderSortByUI)
                        .ThenByDescending(m => m.Player.ScoutFielderEvaluation)
                        .ToList();
                    break;
                case ModeKind.SuccessiveGenerationsPitcherData:
                    _ModeName.Text = "歴代投手(30人)";
                    _SourceMembers = EVManager.Instance.SuccessiveGenerationsPitcherMembers
                        .OrderBy(m => m.Player.DraftForPitcherSortByUI)
                        .ThenByDescending(m => m.Player.ScoutPitcherEvaluation)
                        .ToList();
                    break;
                default:
                    // An unlisted mode throws here, before any visibility is changed.
                    throw new Exception("Invalid ModeKind");
            }

            //表示するコントロールを切り替え
            if (_ModeKind == ModeKind.TeamData && !_CaptureMode)
            {
                _TeamName.IsVisible = true;
                _HeaderPagePanel.IsVisible = false;

                _TeamSummary.IsVisible = true;
            }
            else
            {
                // In capture mode the team name replaces the header page panel, but the summary is
                // still shown only for TeamData.
                _TeamName.IsVisible = _ModeKind == ModeKind.TeamData || _CaptureMode;
                _HeaderPagePanel.IsVisible = !_TeamName.IsVisible;

                _TeamSummary.IsVisible = _ModeKind == ModeKind.TeamData;
            }

            // The canvases are redrawn only while the grid is visible.
            if (_MemberGrid.IsVisible)
            {
                _MembersHeaderCanvas.InvalidateSurface();
                _MembersCanvas.InvalidateSurface();
            }
        }

        void SaveImage(string fileName)
        {
        }

        public static string GetImageFolderPath()
        {
            // The folder is placed next to the executing assembly and is created if it does not
            // exist yet.
            var folderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Assertion.Assert(folderPath != null, "folderPath != null");

            string res = Path.Combine(folderPath, "TeamDataImages");
            if (!Directory.Exists(res))
            {
                Directory.CreateDirectory(res);
            }


            return res;
        }
    }
}
