/*
 * Part of GameResultView. It sends the player's save data record and a summary direct message, and
 * gives a one-time reward once the message goes through. It also builds the controls for result
 * cells. Styles, converters and sizes for those controls are looked up first in this view's
 * resources and then in the application's. The cell labels bind to OrderNumber and IsMidway on
 * their binding context.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brivivel.Utilities;
using Model.Event;
using Model;
using Brivivel.Setting;
using Brivivel.Resources.Strings;
using Brivivel.Services;
using TwitterSync;
using Brivivel.UI.Controls;

namespace Brivivel.UI.Views
{
    public partial class GameResultView : ContentView, UI.ViewManagement.IView, IDisposable
    {
        /// <summary>
        /// Forwards to the Xamarin.Forms IsVisible property, so view management shows and hides the
        /// real control rather than keeping separate state.
        /// </summary>
        bool UI.ViewManagement.IView.IsVisible
        {
            set { this.IsVisible = value; }
            get { return this.IsVisible; }
        }

        private async Task SendSaveDataToAuthor()
        {
            try
            {
                // The scope is disposed when the using block ends, whether the send succeeds or an
                // exception leaves it.
                using (var scope = new BusyIndicatorScope("SendSaveData"))
                {
                    await scope.ShowIndicator();
                    // The same second-precision local timestamp is the Firebase record key and the
                    // message's last line, so the two can be matched.
                    var key = DateTime.Now.ToString("yyyy-MM-dd-HH:mm:ss");
                    await FirebaseService.Instance.UpdateEVRecord(key);

                    // The null-conditional operators turn a missing player into an empty segment
                    // instead of an exception.
                    string text = SystemSetting.Instance.BossName + Environment.NewLine +
                        SystemSetting.Instance.UserId + Environment.NewLine +
                        string.Format("{0} ({1}年目)", EVManager.Instance.TeamSetting.Name, EVManager.Instance.SeasonCount) + Environment.NewLine +
                        EVManager.Instance.EpisodePlayerInHigherGrade?.SpecialAbilityString + " " + EVManager.Instance.AllGPlayerInHigherGrade?.Player.CreationTypeString + Environment.NewLine +
                        "セーブデータの送信" + Environment.NewLine + key;

                    // A false result becomes an exception, so it reaches the same error window as
                    // a network failure and skips the reward.
                    if (!(await TweetService.Instance.SendDirectMessageForBot(text)))
                    {
                        throw new Common.CustomNetworkException();
                    }
                    // The reward is applied only after the message succeeds. It is saved locally
                    // before being pushed to Firebase.
                    SystemSetting.Instance.NP += 20;
                    SystemSetting.Instance.SentSaveData = true;
                    SaveManager.SaveSystemSetting();
                    await FirebaseService.Instance.UpdateSystemSetting();
                    
                    // This flag is cleared last, so a failure at any earlier step leaves the send
                    // pending.
                    _NeedSendingSaveData = false;
                }
            }
            catch
            {
                // Every exception from the steps above ends here. Nothing is rethrown.
                UIUtility.ShowMessageWindow("ネットワーク接続時にエラーが発生しました。お手数ですが、インターネットに接続されていることを確認して再実行をお願いします。", "エラー");
            }
        }

        /// <summary>
        /// Returns null when neither the view nor the application has the key.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            Application.Current.Resources.TryGetValue(key, out value);
            return value;
        }

        private GradientLabel CreateOrderNumberLabel()
        {
            var label = new GradientLabel();
            label.Style = (Style)FindTemplateResource("GradientLabelStyle");
            label.SetBinding(GradientLabel.TextProperty, new Binding("OrderNumber", BindingMode.OneWay));
            label.SetBinding(GradientShape.BackGradientColorProperty,
                new Binding("IsMidway", BindingMode.OneWay, (IValueConverter)FindTemplateResource("BoolToGrayBrushConverter"), "Transparent"));
            return label;
        }

        private MemberNameControl CreateMemberNameControl()
        {
            var control = new MemberNameControl();
            // These keys must resolve to boxed doubles, because the unboxing cast throws on null
            // or on any other type.
            control.TextFontSize = (double)FindTemplateResource("ViewFontSize");
            control.StrokeWidth = 0f;
            control.TextWidth = 139d;
            control.TextHeight = (double)FindTemplateResource("MemberNameHeight");
            return control;
        }
    }
}
