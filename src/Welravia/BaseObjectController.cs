using System;
using PixelCrushers.DialogueSystem;
using uFrame.MVVM;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace Welravia
{
    public class BaseObjectController : BaseObjectControllerBase
    {
        private GameManagerViewModel _GameManager;

        public BaseObjectController()
        {
        }

        [uFrame.IOC.Inject("GameManager")]
        public GameManagerViewModel GameManager
        {
            get { return _GameManager; }
            set { _GameManager = value; }
        }

        /// <summary>
        /// The view hands over its GameObject once it is bound (and again after the game data is loaded): the object
        /// gets its name and type, joins the game manager's collection of its kind, and reads its state from the
        /// dialogue database.
        /// </summary>
        public override void SetupObject(BaseObjectViewModel viewModel, GameObject arg)
        {
            base.SetupObject(viewModel, arg);

            // A name is only filled in when empty. Unity's "(Clone)" suffix is removed, so
            // "Tree(Clone)" becomes "Tree".
            if (string.IsNullOrEmpty(viewModel.Name) && arg != null)
            {
                viewModel.Name = arg.name.Replace("(Clone)", string.Empty);
            }

            // The type stays None when the actor field is missing or unreadable.
            if (viewModel.ObjectType == ObjectType.None)
            {
                viewModel.ObjectType = GetObjectType(viewModel);
            }

            // Objects of type None, or of a type without a collection, are not added. An object
            // already in its collection is not added twice.
            AddToGameManagerCollection(viewModel.ObjectType, arg);

            Refresh(viewModel);
        }

        /// <summary>
        /// Reads the object's state from its actor in the dialogue database: the field "Status".
        /// </summary>
        public override void Refresh(BaseObjectViewModel viewModel)
        {
            base.Refresh(viewModel);

            ObjectStatus status;
            // The status is left unchanged when the field is missing or not a defined
            // ObjectStatus.
            if (TryGetActorField(GetNameInDB(viewModel), "Status", out status))
            {
                viewModel.ObjectStatus = status;
            }
        }

        public override void SetObjectStatus(BaseObjectViewModel viewModel, ObjectStatus arg)
        {
            base.SetObjectStatus(viewModel, arg);

            viewModel.ObjectStatus = arg;
        }

        /// <summary>
        /// The name of the object's actor in the dialogue database.
        /// </summary>
        protected virtual string GetNameInDB(BaseObjectViewModel viewModel)
        {
            return viewModel.Name;
        }

        /// <summary>
        /// The kind of an object whose view does not tell it: the actor field "ObjectType".
        /// </summary>
        protected virtual ObjectType GetObjectType(BaseObjectViewModel viewModel)
        {
            ObjectType objectType;
            return TryGetActorField(GetNameInDB(viewModel), "ObjectType", out objectType) ? objectType : ObjectType.None;
        }

        /// <summary>
        /// Returns false for an empty actor name, a missing field, or text that is not a defined
        /// member. Enum.TryParse also accepts numbers such as "42" and comma-joined names, which
        /// IsDefined rejects. After a false return, value may hold that parsed number rather than
        /// the default.
        /// </summary>
        protected static bool TryGetActorField<TEnum>(string actorName, string fieldName, out TEnum value) where TEnum : struct
        {
            value = default(TEnum);

            if (string.IsNullOrEmpty(actorName))
            {
                return false;
            }

            var field = DialogueLua.GetActorField(actorName, fieldName);

            return field.HasReturnValue && Enum.TryParse(field.AsString, out value) && Enum.IsDefined(typeof(TEnum), value);
        }

        private void AddToGameManagerCollection(ObjectType objectType, GameObject obj)
        {
            if (GameManager == null || obj == null)
            {
                return;
            }

            ModelCollection<GameObject> collection = null;
            switch (objectType)
            {
                case ObjectType.Character:
                    collection = GameManager.CharacterCollection;
                    break;
                case ObjectType.Item:
                    collection = GameManager.ItemCollection;
                    break;
                case ObjectType.Portal:
                    collection = GameManager.PortalCollection;
                    break;
            }

            if (collection != null && !collection.Contains(obj))
            {
                collection.Add(obj);
            }
        }
    }
}
