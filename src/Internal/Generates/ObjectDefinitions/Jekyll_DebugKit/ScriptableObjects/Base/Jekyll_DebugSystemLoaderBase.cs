using System.ComponentModel;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;
using uFrame.Kernel;
using uFrame.IOC;

namespace Welravia
{
    public class Jekyll_DebugSystemLoaderBase : SystemLoader
    {
        private BaseConvenienceDebugUIController _BaseConvenienceDebugUIController;
        private ConvenienceDebugUIController _ConvenienceDebugUIController;

        [Inject]
        public virtual BaseConvenienceDebugUIController BaseConvenienceDebugUIController
        {
            get
            {
                if (_BaseConvenienceDebugUIController == null)
                {
                    _BaseConvenienceDebugUIController = Container.CreateInstance(typeof(BaseConvenienceDebugUIController), null) as BaseConvenienceDebugUIController;
                }
                return _BaseConvenienceDebugUIController;
            }
            set
            {
                _BaseConvenienceDebugUIController = value;
            }
        }
        [Inject]
        public virtual ConvenienceDebugUIController ConvenienceDebugUIController
        {
            get
            {
                if (_ConvenienceDebugUIController == null)
                {
                    _ConvenienceDebugUIController = Container.CreateInstance(typeof(ConvenienceDebugUIController), null) as ConvenienceDebugUIController;
                }
                return _ConvenienceDebugUIController;
            }
            set
            {
                _ConvenienceDebugUIController = value;
            }
        }
        public override void Load()
        {
            Container.RegisterViewModelManager<BaseConvenienceDebugUIViewModel>(new ViewModelManager<BaseConvenienceDebugUIViewModel>());
            Container.RegisterController<BaseConvenienceDebugUIController>(BaseConvenienceDebugUIController);
            Container.RegisterViewModelManager<ConvenienceDebugUIViewModel>(new ViewModelManager<ConvenienceDebugUIViewModel>());
            Container.RegisterController<ConvenienceDebugUIController>(ConvenienceDebugUIController);
        }
    }
}
