using UnityEngine;
using uFrame.MVVM;
using UnityEngine.Events;

namespace Welravia
{
    public class ShowQuestPopupUICommand : ShowQuestPopupUICommandBase
	{
		
	}
}
