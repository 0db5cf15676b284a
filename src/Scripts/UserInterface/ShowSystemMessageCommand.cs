using UnityEngine;
using uFrame.MVVM;

namespace Welravia
{
    public class ShowSystemMessageCommand : ShowSystemMessageCommandBase
	{
		
	}
}
