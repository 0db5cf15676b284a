/*
 * Sub-menu view whose two overrides only call their base versions and add no behavior.
 */
using UnityEngine;

namespace Welravia
{
    public class SubMainMenuScreenView : SubMainMenuScreenViewBase
    {
        protected override void InitializeViewModel(uFrame.MVVM.ViewModels.ViewModel model)
        {
            base.InitializeViewModel(model);
        }

        public override void Bind()
        {
            base.Bind();
        }
    }
}
