/*
 * Shows or hides one game message piece whenever its view model's IsActive changes, and brings a
 * newly shown piece in front of the others.
 */
namespace Welravia
{
    using System.Linq.Expressions;
    using System.Xml.Serialization;
    using UnityEngine;
    using uFrame.IOC;
    using uFrame.MVVM;
    using uFrame.Kernel;
    using uFrame.Kernel.Serialization;
    using uFrame.MVVM.ViewModels;
    using uFrame.MVVM.Bindings;
    using uFrame.MVVM.Views;
    
    public class BaseGameMessagePieceView : BaseGameMessagePieceViewBase
    {
        
        public virtual void Initialize()
        {
        }

        public override void IsActiveChanged(bool active)
        {
            Debug.Log("BaseGameMessagePiece - IsActiveChanged : " + active);

            if (active == true)
            {
                // The last sibling draws over the earlier ones in Unity UI, so a newly shown piece
                // covers the pieces beside it.
                this.transform.rectTransform().SetAsLastSibling();
            }

            gameObject.SetActive(active);
        }
    }
}
