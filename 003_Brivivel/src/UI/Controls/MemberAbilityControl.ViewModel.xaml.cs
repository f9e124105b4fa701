/*
 * A compiled XAML view that takes its binding context from the locator's member ability view
 * model, with the embedded special ability label's effect button and detail popup switched off.
 */
using Model.ApplicationService.Query;
using Brivivel.UI.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brivivel.UI.Controls
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class MemberAbilityControl : ContentView
  {
    public MemberAbilityControl()
    {
      InitializeComponent();
      BindingContext = ViewModelLocator.MemberAbilityViewModel;
      _SpecialAbilityLabel.VisibleSpecialEffectButton = false;
      _SpecialAbilityLabel.AllowAbilityDetailPopup = false;
    }

    /// <summary>
    /// Nothing is stored here; the read model and the unit both pass straight through to
    /// MemberAbilityViewModel.
    /// </summary>
    public IMemberAbilityReadModel ReadModel { get => MemberAbilityViewModel.ReadModel; set => MemberAbilityViewModel.ReadModel = value; }

    public void SetUnit(IRosterMember unit) => MemberAbilityViewModel.SetUnit(unit);
  }
}
