/*
 * Item initialization here adds nothing and passes each view model straight to the base class.
 */
using UniRx;
using UnityEngine;

namespace Welravia
{
	public class AchievementItemController : AchievementItemControllerBase
	{
		public AchievementItemController()
		{
		}
		
		public override void InitializeAchievementItem(AchievementItemViewModel viewModel)
		{
			base.InitializeAchievementItem(viewModel); 
		}

	}
}
