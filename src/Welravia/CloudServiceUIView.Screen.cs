using uFrame.Kernel;
using uFrame.MVVM.Bindings;
using UniRx;
using UnityEngine.UI;

namespace Welravia
{
    /// <summary>
    /// The cloud backup window of the main menu: opened by the menu's cloud button (OpenCloudServiceUICommand); it
    /// synchronises with the cloud store when it opens, and its buttons back up, restore and delete the cloud data.
    /// </summary>
    public class CloudServiceUIView : CloudServiceUIViewBase
    {
        private Button _closeButton;
        private Button _backupButton;
        private Button _restoreButton;
        private Button _deleteButton;

        protected override void Awake()
        {
            base.Awake();

            // Paths are relative to uiContainer. If a child is renamed, Find returns null and
            // GetComponent throws here, in Awake.
            _closeButton = uiContainer.transform.Find("Panel/ButtonClose").GetComponent<Button>();
            _backupButton = uiContainer.transform.Find("Panel/ButtonBackup").GetComponent<Button>();
            _restoreButton = uiContainer.transform.Find("Panel/ButtonRestore").GetComponent<Button>();
            _deleteButton = uiContainer.transform.Find("Panel/ButtonDelete").GetComponent<Button>();
        }

        public override void Bind()
        {
            base.Bind();

            this.BindButtonToHandler(_closeButton, ExecuteClose);
            this.BindButtonToHandler(_backupButton, ExecuteBackupToCloud);
            this.BindButtonToHandler(_restoreButton, ExecuteRestoreFromCloud);
            this.BindButtonToHandler(_deleteButton, ExecuteDeleteInCloud);
        }

        protected override void SubscribeEvent()
        {
            base.SubscribeEvent();

            // DisposeWith ties the subscription to this view, so it ends with the view.
            this.OnEvent<OpenCloudServiceUICommand>()
                .Subscribe(_ => ExecuteShow())
                .DisposeWith(this);
        }

        protected override void OnActive()
        {
            base.OnActive();

            // This runs on every activation, so each reopening of the window syncs again with
            // SyncMode.None.
            ExecuteSynchronise(SyncMode.None);
        }
    }
}
