/*
 * Concrete system message command; all data and serialization come from its base.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;

namespace Welravia
{
    public class ShowSystemMessageCommand : ShowSystemMessageCommandBase
	{
		
	}
}
