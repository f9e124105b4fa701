/*
 * Builds the data template for player-name cells in the game result view. Each created control
 * takes its font size and height from a resource lookup that checks the view's own dictionary
 * before the application-wide one.
 */
using Model;
using Brivivel.Resources.Styles;
using Brivivel.UI.Controls;
using Brivivel.UI.ViewManagement;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.Utilities;

namespace Brivivel.UI.Views
{
    /// <summary>
    /// 試合結果表示ビュー
    /// </summary>
    public partial class GameResultView : ContentView, IView, IDisposable
    {
        /// <summary>
        /// 表示モード
        /// </summary>
        private enum ModeKind
        {
            /// <summary>
            /// スコアボード
            /// </summary>
            Score,
            /// <summary>
            /// 自チーム打者成績
            /// </summary>
            UserTeamFielder,
            /// <summary>
            /// 自チーム投手成績
            /// </summary>
            UserTeamPitcher,
            /// <summary>
            /// 相手チーム打者成績
            /// </summary>
            ComTeamFileder,
            /// <summary>
            /// 相手チーム投手成績
            /// </summary>
            ComTeamPitcher
        }

        /// <summary>
        /// 選手名表示用のデータテンプレートを作成する
        /// </summary>
        /// <returns>データテンプレート</returns>
        private DataTemplate CreateMemberNameTemplate()
        {
            // The factory runs once per created control, so both resources are looked up again
            // each time, and the double casts fail if a resource holds another type. Only the
            // width is fixed, at 139.
            return new DataTemplate(() => new MemberNameControl
            {
                TextFontSize = (double)FindStaticResource("ViewFontSize"),
                StrokeWidth = 0f,
                TextWidth = 139d,
                TextHeight = (double)FindStaticResource("MemberNameHeight"),
            });
        }

        /// <summary>
        /// リソースを検索する
        /// </summary>
        /// <param name="key">リソースキー</param>
        /// <returns>リソース</returns>
        private object FindStaticResource(string key)
        {
            // Resources can be null when the view defines no local dictionary, so it is checked
            // before TryGetValue.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // The dictionary indexer throws KeyNotFoundException when neither dictionary has the
            // key.
            return Application.Current.Resources[key];
        }
    }
}
