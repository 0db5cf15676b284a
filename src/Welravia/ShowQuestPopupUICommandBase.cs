/*
 * Defines several UI command payloads that implement the JSON-serializable contract. The quest
 * popup command and the three field-less structs serialize to an empty JSON object and ignore
 * input when deserializing, so none of their state survives a round trip. ShowModalPopupCommand is
 * the only one with a real format. It writes its texts, its ForceYes flag and four enums as
 * integers, while its three button callbacks and Margins stay in memory only.
 */
using UnityEngine;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using UnityEngine.Events;

namespace Welravia
{
    /// <summary>
    /// Pairs quest details with an OK callback; both exist only in memory, since Serialize writes
    /// neither of them.
    /// </summary>
    public class ShowQuestPopupUICommandBase : uFrame.MVVM.IJSonSerializable
    {
        private EventDetailInfo _QuestInfo;

        public EventDetailInfo QuestInfo
        {
            get { return _QuestInfo; }
            set { _QuestInfo = value; }
        }

        private UnityAction _OkCallback;

        public UnityAction OkCallback
        {
            get { return _OkCallback; }
            set { _OkCallback = value; }
        }

        /// <summary>
        /// Returns an empty JSON object; being virtual, a subclass can add fields.
        /// </summary>
        public virtual string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            return jsonObject.ToString();
        }

        /// <summary>
        /// Reads nothing, leaving both properties as they were.
        /// </summary>
        public virtual void Deserialize(string json)
        {

        }
    }
    /// <summary>
    /// Payload-free request that serializes to an empty JSON object.
    /// </summary>
    public struct OpenStoryReviewUICommand : uFrame.MVVM.IJSonSerializable
    {

        public string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            return jsonObject.ToString();
        }

        public void Deserialize(string json)
        {

        }
    }
    /// <summary>
    /// Payload-free request; its JSON form is an empty object.
    /// </summary>
    public struct CloseModalPopupCommand : uFrame.MVVM.IJSonSerializable
    {

        public string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            return jsonObject.ToString();
        }

        public void Deserialize(string json)
        {

        }
    }

    /// <summary>
    /// Payload-free request; its JSON form is an empty object.
    /// </summary>
    public struct ShowSaveMessageCommand : uFrame.MVVM.IJSonSerializable
    {

        public string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            return jsonObject.ToString();
        }

        public void Deserialize(string json)
        {

        }
    }
    /// <summary>
    /// Describes one modal popup: header text and header sprite key, a description, two footers,
    /// three button labels with callbacks, alignments for the description and footers, margins and
    /// a popup type. Being a struct, all of this is copied whenever the command is passed by value.
    /// </summary>
    public struct ShowModalPopupCommand : uFrame.MVVM.IJSonSerializable
    {

        private string _Header;
        public string Header
        {
            get { return _Header; }
            set { _Header = value; }
        }
        private string _HeaderImgSpriteKey;
        public string HeaderImgSpriteKey
        {
            get { return _HeaderImgSpriteKey; }
            set { _HeaderImgSpriteKey = value; }
        }
        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        private string _Footer1;
        public string Footer1
        {
            get { return _Footer1; }
            set { _Footer1 = value; }
        }
        private string _Footer2;
        public string Footer2
        {
            get { return _Footer2; }
            set { _Footer2 = value; }
        }

        /// <summary>
        /// Labels pair by number with Button1Callback through Button3Callback; nothing in the
        /// struct itself links a label to its callback.
        /// </summary>
        private string _Button1Description;

        public string Button1Description
        {
            get { return _Button1Description; }
            set { _Button1Description = value; }
        }

        private string _Button2Description;

        public string Button2Description
        {
            get { return _Button2Description; }
            set { _Button2Description = value; }
        }

        private string _Button3Description;

        public string Button3Description
        {
            get { return _Button3Description; }
            set { _Button3Description = value; }
        }


        /// <summary>
        /// Callbacks are delegates with no JSON form, so Serialize omits all three and they hold
        /// only on the in-memory instance.
        /// </summary>
        private UnityEngine.Events.UnityAction _Button1Callback;

        public UnityEngine.Events.UnityAction Button1Callback
        {
            get { return _Button1Callback; }
            set { _Button1Callback = value; }
        }
        private UnityEngine.Events.UnityAction _Button2Callback;

        public UnityEngine.Events.UnityAction Button2Callback
        {
            get { return _Button2Callback; }
            set { _Button2Callback = value; }
        }
        private UnityEngine.Events.UnityAction _Button3Callback;

        public UnityEngine.Events.UnityAction Button3Callback
        {
            get { return _Button3Callback; }
            set { _Button3Callback = value; }
        }

        private bool _ForceYes;

        public bool ForceYes
        {
            get { return _ForceYes; }
            set { _ForceYes = value; }
        }

        /// <summary>
        /// Alignment and popup type enums are stored as integers in JSON, so reordering
        /// AlignmentType or ModalPopupType members changes what previously saved data means.
        /// </summary>
        private AlignmentType _DescAlignmentType;

        public AlignmentType DescAlignmentType
        {
            get { return _DescAlignmentType; }
            set { _DescAlignmentType = value; }
        }
        private AlignmentType _Footer1AlignmentType;

        public AlignmentType Footer1AlignmentType
        {
            get { return _Footer1AlignmentType; }
            set { _Footer1AlignmentType = value; }
        }
        private AlignmentType _Footer2AlignmentType;

        public AlignmentType Footer2AlignmentType
        {
            get { return _Footer2AlignmentType; }
            set { _Footer2AlignmentType = value; }
        }

        /// <summary>
        /// Margins is never serialized, so its value exists only on the instance built in code.
        /// </summary>
        private UnityEngine.Vector4 _Margins;

        public UnityEngine.Vector4 Margins
        {
            get { return _Margins; }
            set { _Margins = value; }
        }

        private ModalPopupType _ModalPopupType;
        public ModalPopupType ModalPopupType
        {
            get { return _ModalPopupType; }
            set { _ModalPopupType = value; }
        }

        /// <summary>
        /// Writes thirteen keys: eight strings, ForceYes as a JSON boolean, and the three
        /// alignments plus ModalPopupType as their integer values.
        /// </summary>
        public string Serialize()
        {
            uFrame.Json.JSONClass jsonObject = new uFrame.Json.JSONClass();
            {
                jsonObject.Add("Header", new uFrame.Json.JSONData(this.Header));
            }
            {
                jsonObject.Add("HeaderImgSpriteKey", new uFrame.Json.JSONData(this.HeaderImgSpriteKey));
            }
            {
                jsonObject.Add("Description", new uFrame.Json.JSONData(this.Description));
            }
            {
                jsonObject.Add("Footer1", new uFrame.Json.JSONData(this.Footer1));
            }
            {
                jsonObject.Add("Footer2", new uFrame.Json.JSONData(this.Footer2));
            }
            {
                jsonObject.Add("Button1Description", new uFrame.Json.JSONData(this.Button1Description));
            }
            {
                jsonObject.Add("Button2Description", new uFrame.Json.JSONData(this.Button2Description));
            }
            {
                jsonObject.Add("Button3Description", new uFrame.Json.JSONData(this.Button3Description));
            }
            {
                jsonObject.Add("ForceYes", new uFrame.Json.JSONData(this.ForceYes));
            }
            {
                jsonObject.Add("DescAlignmentType", new uFrame.Json.JSONData((int)this.DescAlignmentType));
            }
            {
                jsonObject.Add("Footer1AlignmentType", new uFrame.Json.JSONData((int)this.Footer1AlignmentType));
            }
            {
                jsonObject.Add("Footer2AlignmentType", new uFrame.Json.JSONData((int)this.Footer2AlignmentType));
            }
            {
                jsonObject.Add("ModalPopupType", new uFrame.Json.JSONData((int)this.ModalPopupType));
            }
            return jsonObject.ToString();
        }

        /// <summary>
        /// The strings and ForceYes are assigned only when their keys exist, keeping prior values
        /// otherwise; the four enum fields follow without any check.
        /// </summary>
        public void Deserialize(string json)
        {
            uFrame.Json.JSONNode jsonObject = uFrame.Json.JSON.Parse(json);
            if (jsonObject["Header"] != null)
            {
                this.Header = jsonObject["Header"].AsString;
            }

            if (jsonObject["HeaderImgSpriteKey"] != null)
            {
                this.HeaderImgSpriteKey = jsonObject["HeaderImgSpriteKey"].AsString;
            }

            if (jsonObject["Description"] != null)
            {
                this.Description = jsonObject["Description"].AsString;
            }

            if (jsonObject["Footer1"] != null)
            {
                this.Footer1 = jsonObject["Footer1"].AsString;
            }

            if (jsonObject["Footer2"] != null)
            {
                this.Footer2 = jsonObject["Footer2"].AsString;
            }

            if (jsonObject["Button1Description"] != null)
            {
                this.Button1Description = jsonObject["Button1Description"].AsString;
            }

            if (jsonObject["Button2Description"] != null)
            {
                this.Button2Description = jsonObject["Button2Description"].AsString;
            }

            if (jsonObject["Button3Description"] != null)
            {
                this.Button3Description = jsonObject["Button3Description"].AsString;
            }

            if (jsonObject["ForceYes"] != null)
            {
                this.ForceYes = jsonObject["ForceYes"].AsBool;
            }

            // With no presence check, a missing alignment or type key still overwrites the field
            // with whatever AsInt returns for that key.
            this.DescAlignmentType = (AlignmentType)jsonObject["DescAlignmentType"].AsInt;

            this.Footer1AlignmentType = (AlignmentType)jsonObject["Footer1AlignmentType"].AsInt;

            this.Footer2AlignmentType = (AlignmentType)jsonObject["Footer2AlignmentType"].AsInt;

            this.ModalPopupType = (ModalPopupType)jsonObject["ModalPopupType"].AsInt;
        }
    }
}
