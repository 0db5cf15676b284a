/*
 * Concrete quest popup command; fields and serialization are inherited from its base.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine.Events;

namespace Welravia
{
    public class ShowQuestPopupUICommand : ShowQuestPopupUICommandBase
	{
		
	}
}
