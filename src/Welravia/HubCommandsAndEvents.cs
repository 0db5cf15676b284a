/*
 * Commands and analytics event messages, each implementing the uFrame JSON contract so it can be
 * written to a JSON string and rebuilt from one. Every Serialize builds a JSONClass with one key
 * per serialized field, named exactly like the property, and returns its text. Deserialize parses
 * the text and assigns fields back. String, number, bool and vector fields are copied only when
 * their key is present, so absent keys leave the current value. Enum fields are stored as their
 * integer value and read without that check. Delegate, GameObject and game-data fields are never
 * written, so they do not survive a round trip.
 */
using System;
using uFrame.Json;
using UnityEngine.Events;
using uFrame.MVVM;
using uFrame.Kernel;
using uFrame.MVVM.Services;
using UnityEngine;

namespace Welravia{
    /// <summary>
    /// Holds one achievement identifier under the key "AchievementID". Serialize and Deserialize
    /// spell that key separately, so renaming it means changing both strings.
    /// </summary>
    public struct UnlockAchievementCommand : uFrame.MVVM.IJSonSerializable {
        
        private string _AchievementID;
        
        public string AchievementID {
            get {
                return this._AchievementID;
            }
            set {
                this._AchievementID = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass markie = new uFrame.Json.JSONClass();
            markie.Add("AchievementID", new uFrame.Json.JSONData(this.AchievementID));
            return markie.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode markie = uFrame.Json.JSON.Parse(json);
            // Because of this check, parsing "{}" leaves AchievementID unchanged instead of
            // clearing it. On a new struct it stays null.
            if ((markie["AchievementID"] != null)) {
                this.AchievementID = markie["AchievementID"].AsString;
            }
        }
    }
    
    /// <summary>
    /// Marker command with no payload. Serialize returns the text of an empty JSONClass, and
    /// Deserialize never parses its argument, so any string, even malformed text, is accepted
    /// without error.
    /// </summary>
    public struct ShowAchievementCommand : uFrame.MVVM.IJSonSerializable {
        
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
        }
    }
    
    /// <summary>
    /// Analytics record with an identifier and an integer Timespan. Example: EventID "Q1" and
    /// Timespan 30 produce an object with keys EventID and Timespan, and deserializing that text
    /// restores both values.
    /// </summary>
    public struct AnalyticsQuestStartEvent : uFrame.MVVM.IJSonSerializable {
        
        private string _EventID;
        
        private int _Timespan;
        
        public string EventID {
            get {
                return this._EventID;
            }
            set {
                this._EventID = value;
            }
        }
        
        public int Timespan {
            get {
                return this._Timespan;
            }
            set {
                this._Timespan = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass markie = new uFrame.Json.JSONClass();
            markie.Add("EventID", new uFrame.Json.JSONData(this.EventID));
            markie.Add("Timespan", new uFrame.Json.JSONData(this.Timespan));
            return markie.ToString();
        }
        
        /// <summary>
        /// Because this is a struct, Deserialize changes only the instance it runs on. Called
        /// through an IJSonSerializable reference, it updates the boxed copy, and the original
        /// variable keeps its old values.
        /// </summary>
        public void Deserialize(string json) {
            uFrame.Json.JSONNode markie = uFrame.Json.JSON.Parse(json);
            if ((markie["EventID"] != null)) {
                this.EventID = markie["EventID"].AsString;
            }
            if ((markie["Timespan"] != null)) {
                this.Timespan = markie["Timespan"].AsInt;
            }
        }
    }
    
    /// <summary>
    /// Three independent string fields, each written and read under its own key. A JSON object
    /// carrying only IllustID updates just IllustID and keeps QuestFullName and FlowChannel as they
    /// were.
    /// </summary>
    public struct AnalyticsIllustPurchaseEvent : uFrame.MVVM.IJSonSerializable {
        
        private string _QuestFullName;
        
        private string _IllustID;
        
        private string _FlowChannel;
        
        public string QuestFullName {
            get {
                return this._QuestFullName;
            }
            set {
                this._QuestFullName = value;
            }
        }
        
        public string IllustID {
            get {
                return this._IllustID;
            }
            set {
                this._IllustID = value;
            }
        }
        
        public string FlowChannel {
            get {
                return this._FlowChannel;
            }
            set {
                this._FlowChannel = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass markie = new uFrame.Json.JSONClass();
            markie.Add("QuestFullName", new uFrame.Json.JSONData(this.QuestFullName));
            markie.Add("IllustID", new uFrame.Json.JSONData(this.IllustID));
            markie.Add("FlowChannel", new uFrame.Json.JSONData(this.FlowChannel));
            return markie.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode markie = uFrame.Json.JSON.Parse(json);
            if ((markie["QuestFullName"] != null)) {
                this.QuestFullName = markie["QuestFullName"].AsString;
            }
            if ((markie["IllustID"] != null)) {
                this.IllustID = markie["IllustID"].AsString;
            }
            if ((markie["FlowChannel"] != null)) {
                this.FlowChannel = markie["FlowChannel"].AsString;
            }
        }
    }
    
    /// <summary>
    /// Same empty-payload shape as ShowAchievementCommand. It holds no data, so its meaning lies
    /// entirely in its type.
    /// </summary>
    public struct ExecutePatchCommand : uFrame.MVVM.IJSonSerializable {
        
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
        }
    }
    
    /// <summary>
    /// PromotionEventState is written as its underlying integer. For example, a member whose value
    /// is 2 is stored as 2 and cast back to the enum on read.
    /// </summary>
    public struct PromotionEvent : uFrame.MVVM.IJSonSerializable {
        
        private PromotionEventState _PromotionEventState;
        
        public PromotionEventState PromotionEventState {
            get {
                return this._PromotionEventState;
            }
            set {
                this._PromotionEventState = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass wendys = new uFrame.Json.JSONClass();
            wendys.Add("PromotionEventState", new uFrame.Json.JSONData(((int)(this.PromotionEventState))));

            return wendys.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode wendys = uFrame.Json.JSON.Parse(json);
            // There is no presence check here, unlike the string fields. A C# enum cast accepts
            // any integer, so a number that matches no PromotionEventState member still yields a
            // value of that type without an error.
            this.PromotionEventState = ((PromotionEventState)(wendys["PromotionEventState"].AsInt));
        }
    }
    
    /// <summary>
    /// Bundles effect parameters (FxName, LoopDelay, Name, PlayOnAwake) with a TargetObject
    /// reference. Only the parameters are written to JSON.
    /// </summary>
    public struct GenerateFxToTargetCommand : uFrame.MVVM.IJSonSerializable {
        
        private string _FxName;
        
        private float _LoopDelay;
        
        private string _Name;
        
        private bool _PlayOnAwake;
        
        private GameObject _TargetObject;
        
        public string FxName {
            get {
                return this._FxName;
            }
            set {
                this._FxName = value;
            }
        }
        
        public float LoopDelay {
            get {
                return this._LoopDelay;
            }
            set {
                this._LoopDelay = value;
            }
        }
        
        public string Name {
            get {
                return this._Name;
            }
            set {
                this._Name = value;
            }
        }
        
        public bool PlayOnAwake {
            get {
                return this._PlayOnAwake;
            }
            set {
                this._PlayOnAwake = value;
            }
        }
        
        public GameObject TargetObject {
            get {
                return this._TargetObject;
            }
            set {
                this._TargetObject = value;
            }
        }
        
        /// <summary>
        /// TargetObject is not written. After deserializing into a new struct it is null and must
        /// be assigned again by whoever receives the command.
        /// </summary>
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();
            hershey.Add("FxName", new uFrame.Json.JSONData(this.FxName));
            hershey.Add("LoopDelay", new uFrame.Json.JSONData(this.LoopDelay));
            hershey.Add("Name", new uFrame.Json.JSONData(this.Name));
            hershey.Add("PlayOnAwake", new uFrame.Json.JSONData(this.PlayOnAwake));

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode hershey = uFrame.Json.JSON.Parse(json);
            if ((hershey["FxName"] != null)) {
                this.FxName = hershey["FxName"].AsString;
            }
            if ((hershey["LoopDelay"] != null)) {
                // LoopDelay round-trips through the float overload of JSONData and AsFloat, and
                // PlayOnAwake likewise through the bool overload and AsBool.
                this.LoopDelay = hershey["LoopDelay"].AsFloat;
            }
            if ((hershey["Name"] != null)) {
                this.Name = hershey["Name"].AsString;
            }
            if ((hershey["PlayOnAwake"] != null)) {
                this.PlayOnAwake = hershey["PlayOnAwake"].AsBool;
            }
        }
    }
    
    /// <summary>
    /// Purchase analytics record. The price is stored as a float next to a separate Currency
    /// string, and nothing here converts or checks the pair.
    /// </summary>
    public struct AnalyticsStoreProductPurchaseEvent : uFrame.MVVM.IJSonSerializable {
        
        private string _Currency;
        
        private string _QuestFullName;
        
        private float _LocalizedPrice;
        
        private string _ProductID;
        
        public string Currency {
            get {
                return this._Currency;
            }
            set {
                this._Currency = value;
            }
        }
        
        public string QuestFullName {
            get {
                return this._QuestFullName;
            }
            set {
                this._QuestFullName = value;
            }
        }
        
        public float LocalizedPrice {
            get {
                return this._LocalizedPrice;
            }
            set {
                this._LocalizedPrice = value;
            }
        }
        
        public string ProductID {
            get {
                return this._ProductID;
            }
            set {
                this._ProductID = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass markie = new uFrame.Json.JSONClass();
            markie.Add("Currency", new uFrame.Json.JSONData(this.Currency));
            markie.Add("QuestFullName", new uFrame.Json.JSONData(this.QuestFullName));
            markie.Add("LocalizedPrice", new uFrame.Json.JSONData(this.LocalizedPrice));
            markie.Add("ProductID", new uFrame.Json.JSONData(this.ProductID));
            return markie.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode markie = uFrame.Json.JSON.Parse(json);
            if ((markie["Currency"] != null)) {
                this.Currency = markie["Currency"].AsString;
            }
            if ((markie["QuestFullName"] != null)) {
                this.QuestFullName = markie["QuestFullName"].AsString;
            }
            if ((markie["LocalizedPrice"] != null)) {
                this.LocalizedPrice = markie["LocalizedPrice"].AsFloat;
            }
            if ((markie["ProductID"] != null)) {
                this.ProductID = markie["ProductID"].AsString;
            }
        }
    }
    
    /// <summary>
    /// No-payload command that serializes to an empty object, like the other marker commands in
    /// this file.
    /// </summary>
    public struct ShowFieldAdsCommand : uFrame.MVVM.IJSonSerializable {
        
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
        }
    }
    
    /// <summary>
    /// Only CrownEventState is serialized, as an integer. CrownEventGDEData is never written, so
    /// after Deserialize it keeps whatever it held before, which is the default value on a new
    /// struct.
    /// </summary>
    public struct CrownEventEvent : uFrame.MVVM.IJSonSerializable {
        
        private CrownEventState _CrownEventState;
        
        private GameDataEditor.GDEGame_CrownEventData _CrownEventGDEData;
        
        public CrownEventState CrownEventState {
            get {
                return this._CrownEventState;
            }
            set {
                this._CrownEventState = value;
            }
        }
        
        public GameDataEditor.GDEGame_CrownEventData CrownEventGDEData {
            get {
                return this._CrownEventGDEData;
            }
            set {
                this._CrownEventGDEData = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();
            hershey.Add("CrownEventState", new uFrame.Json.JSONData(((int)(this.CrownEventState))));

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode hershey = uFrame.Json.JSON.Parse(json);
            // Same unchecked integer-to-enum cast as in PromotionEvent. A missing or unexpected
            // value is not rejected here.
            this.CrownEventState = ((CrownEventState)(hershey["CrownEventState"].AsInt));
        }
    }
    
    /// <summary>
    /// Pairs an AdsType with two callbacks. Only AdsType reaches JSON, so the success and fail
    /// delegates exist only on the in-memory instance. Either delegate may be null, and nothing in
    /// this struct checks them before use.
    /// </summary>
    public struct ShowAdsPopupCommand : uFrame.MVVM.IJSonSerializable {
        
        private System.Action _CallbackOnSuccess;
        
        private System.Action _CallbackOnFail;
        
        private AdsType _AdsType;
        
        public System.Action CallbackOnSuccess {
            get {
                return this._CallbackOnSuccess;
            }
            set {
                this._CallbackOnSuccess = value;
            }
        }
        
        public System.Action CallbackOnFail {
            get {
                return this._CallbackOnFail;
            }
            set {
                this._CallbackOnFail = value;
            }
        }
        
        public AdsType AdsType {
            get {
                return this._AdsType;
            }
            set {
                this._AdsType = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass cheeseburger = new uFrame.Json.JSONClass();
            cheeseburger.Add("AdsType", new uFrame.Json.JSONData(((int)(this.AdsType))));

            return cheeseburger.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode cheeseburger = uFrame.Json.JSON.Parse(json);
            this.AdsType = ((AdsType)(cheeseburger["AdsType"].AsInt));
        }
    }
    
    /// <summary>
    /// Single-field analytics record keyed by the quest's full name, written under the key
    /// "QuestFullName".
    /// </summary>
    public struct AnalyticsHintUseEvent : uFrame.MVVM.IJSonSerializable {
        
        private string _QuestFullName;
        
        public string QuestFullName {
            get {
                return this._QuestFullName;
            }
            set {
                this._QuestFullName = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass markie = new uFrame.Json.JSONClass();
            markie.Add("QuestFullName", new uFrame.Json.JSONData(this.QuestFullName));
            return markie.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode markie = uFrame.Json.JSON.Parse(json);
            if ((markie["QuestFullName"] != null)) {
                this.QuestFullName = markie["QuestFullName"].AsString;
            }
        }
    }
    
    /// <summary>
    /// A class rather than a struct, with virtual Serialize and Deserialize so a subclass can
    /// extend the JSON. AnalyticsQuestEntryEndEvent below derives from it without adding fields.
    /// Because it is a reference type, Deserialize updates the one instance that every holder sees.
    /// </summary>
    public class AnalyticsQuestEntryEndEventBase : uFrame.MVVM.IJSonSerializable {
        
        private string _QuestFullName;
        
        public AnalyticsQuestEntryEndEventBase() {
        }
        
        public string QuestFullName {
            get {
                return this._QuestFullName;
            }
            set {
                this._QuestFullName = value;
            }
        }
        
        public virtual string Serialize() {
            uFrame.Json.JSONClass markie = new uFrame.Json.JSONClass();
            markie.Add("QuestFullName", new uFrame.Json.JSONData(this.QuestFullName));
            return markie.ToString();
        }
        
        public virtual void Deserialize(string json) {
            uFrame.Json.JSONNode markie = uFrame.Json.JSON.Parse(json);
            if ((markie["QuestFullName"] != null)) {
                this.QuestFullName = markie["QuestFullName"].AsString;
            }
        }
    }
    
    /// <summary>
    /// Base for UIDepthChangedEvent: a depth-change kind plus an optional UnityAction. Serialize
    /// writes only the enum's integer value, so Callback is never part of the JSON.
    /// </summary>
    public class UIDepthChangedEventBase : uFrame.MVVM.IJSonSerializable {
        
        private UIDepthChangeType _UIDepthChangeType;
        
        private UnityAction _Callback;
        
        public UIDepthChangedEventBase() {
        }
        
        public UIDepthChangeType UIDepthChangeType {
            get {
                return this._UIDepthChangeType;
            }
            set {
                this._UIDepthChangeType = value;
            }
        }
        
        public UnityAction Callback {
            get {
                return this._Callback;
            }
            set {
                this._Callback = value;
            }
        }
        
        public virtual string Serialize() {
            uFrame.Json.JSONClass ashpak = new uFrame.Json.JSONClass();
            ashpak.Add("UIDepthChangeType", new uFrame.Json.JSONData(((int)(this.UIDepthChangeType))));

            return ashpak.ToString();
        }
        
        public virtual void Deserialize(string json) {
            uFrame.Json.JSONNode ashpak = uFrame.Json.JSON.Parse(json);
            // Only the enum is restored. Callback is left untouched, so a callback assigned before
            // Deserialize remains afterwards.
            this.UIDepthChangeType = ((UIDepthChangeType)(ashpak["UIDepthChangeType"].AsInt));
        }
    }
    
    /// <summary>
    /// Like GenerateFxToTargetCommand but with a Position vector instead of a target object. Here
    /// every field, including the position, is serialized.
    /// </summary>
    public struct GenerateFxCommand : uFrame.MVVM.IJSonSerializable {
        
        private string _FxName;
        
        private UnityEngine.Vector3 _Position;
        
        private string _Name;
        
        private float _LoopDelay;
        
        private bool _PlayOnAwake;
        
        public string FxName {
            get {
                return this._FxName;
            }
            set {
                this._FxName = value;
            }
        }
        
        public UnityEngine.Vector3 Position {
            get {
                return this._Position;
            }
            set {
                this._Position = value;
            }
        }
        
        public string Name {
            get {
                return this._Name;
            }
            set {
                this._Name = value;
            }
        }
        
        public float LoopDelay {
            get {
                return this._LoopDelay;
            }
            set {
                this._LoopDelay = value;
            }
        }
        
        public bool PlayOnAwake {
            get {
                return this._PlayOnAwake;
            }
            set {
                this._PlayOnAwake = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();
            hershey.Add("FxName", new uFrame.Json.JSONData(this.FxName));
            // Position goes through the Vector3 overload of JSONData and comes back through
            // AsVector3, so writer and reader must both use this library's vector handling.
            hershey.Add("Position", new uFrame.Json.JSONData(this.Position));
            hershey.Add("Name", new uFrame.Json.JSONData(this.Name));
            hershey.Add("LoopDelay", new uFrame.Json.JSONData(this.LoopDelay));
            hershey.Add("PlayOnAwake", new uFrame.Json.JSONData(this.PlayOnAwake));

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode hershey = uFrame.Json.JSON.Parse(json);
            if ((hershey["FxName"] != null)) {
                this.FxName = hershey["FxName"].AsString;
            }
            if ((hershey["Position"] != null)) {
                this.Position = hershey["Position"].AsVector3;
            }
            if ((hershey["Name"] != null)) {
                this.Name = hershey["Name"].AsString;
            }
            if ((hershey["LoopDelay"] != null)) {
                this.LoopDelay = hershey["LoopDelay"].AsFloat;
            }
            if ((hershey["PlayOnAwake"] != null)) {
                this.PlayOnAwake = hershey["PlayOnAwake"].AsBool;
            }
        }
    }
    
    /// <summary>
    /// Two free-text fields. Nothing here restricts which ControlCommand values are valid or checks
    /// that ObjectName matches any object.
    /// </summary>
    public struct ControlFxCommand : uFrame.MVVM.IJSonSerializable {
        
        private string _ControlCommand;
        
        private string _ObjectName;
        
        public string ControlCommand {
            get {
                return this._ControlCommand;
            }
            set {
                this._ControlCommand = value;
            }
        }
        
        public string ObjectName {
            get {
                return this._ObjectName;
            }
            set {
                this._ObjectName = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass pizza = new uFrame.Json.JSONClass();
            pizza.Add("ControlCommand", new uFrame.Json.JSONData(this.ControlCommand));
            pizza.Add("ObjectName", new uFrame.Json.JSONData(this.ObjectName));
            return pizza.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode pizza = uFrame.Json.JSON.Parse(json);
            if ((pizza["ControlCommand"] != null)) {
                this.ControlCommand = pizza["ControlCommand"].AsString;
            }
            if ((pizza["ObjectName"] != null)) {
                this.ObjectName = pizza["ObjectName"].AsString;
            }
        }
    }
    
    /// <summary>
    /// Analytics record holding only the ad type, stored as its integer value and read back with
    /// the same unchecked cast as the other enum fields.
    /// </summary>
    public struct AnalyticsWatchAdsEvent : uFrame.MVVM.IJSonSerializable {
        
        private AdsType _AdsType;
        
        public AdsType AdsType {
            get {
                return this._AdsType;
            }
            set {
                this._AdsType = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();
            hershey.Add("AdsType", new uFrame.Json.JSONData(((int)(this.AdsType))));

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode hershey = uFrame.Json.JSON.Parse(json);
            this.AdsType = ((AdsType)(hershey["AdsType"].AsInt));
        }
    }
    
    /// <summary>
    /// Minigame result made of two integers and a name. Example: GameName "Puzzle", ClearTimespan
    /// 45 and FailCount 2 write three keys. Parsing JSON that contains only FailCount sets
    /// FailCount and leaves the other two unchanged.
    /// </summary>
    public struct AnalyticsMinigameClearEvent : uFrame.MVVM.IJSonSerializable {
        
        private int _ClearTimespan;
        
        private string _GameName;
        
        private int _FailCount;
        
        public int ClearTimespan {
            get {
                return this._ClearTimespan;
            }
            set {
                this._ClearTimespan = value;
            }
        }

        public string GameName {
            get {
                return this._GameName;
            }
            set {
                this._GameName = value;
            }
        }

        public int FailCount {
            get {
                return this._FailCount;
            }
            set {
                this._FailCount = value;
            }
        }

        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();
            hershey.Add("ClearTimespan", new uFrame.Json.JSONData(this.ClearTimespan));
            hershey.Add("GameName", new uFrame.Json.JSONData(this.GameName));
            hershey.Add("FailCount", new uFrame.Json.JSONData(this.FailCount));

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode hershey = uFrame.Json.JSON.Parse(json);
            if ((hershey["ClearTimespan"] != null)) {
                this.ClearTimespan = hershey["ClearTimespan"].AsInt;
            }
            if ((hershey["GameName"] != null)) {
                this.GameName = hershey["GameName"].AsString;
            }
            if ((hershey["FailCount"] != null)) {
                this.FailCount = hershey["FailCount"].AsInt;
            }
        }
    }
    
    /// <summary>
    /// Marker command with no fields. It serializes to an empty JSON object and ignores input on
    /// Deserialize.
    /// </summary>
    public struct SetAdsCountBadgeCommand : uFrame.MVVM.IJSonSerializable {
        
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
        }
    }
    
    /// <summary>
    /// Most quest analytics records in this file carry QuestFullName, but this one carries
    /// QuestMainName under its own key.
    /// </summary>
    public struct AnalyticsQuestEndEvent : uFrame.MVVM.IJSonSerializable {
        
        private string _QuestMainName;
        
        public string QuestMainName {
            get {
                return this._QuestMainName;
            }
            set {
                this._QuestMainName = value;
            }
        }
        
        public string Serialize() {
            uFrame.Json.JSONClass markie = new uFrame.Json.JSONClass();
            markie.Add("QuestMainName", new uFrame.Json.JSONData(this.QuestMainName));
            return markie.ToString();
        }
        
        public void Deserialize(string json) {
            uFrame.Json.JSONNode markie = uFrame.Json.JSON.Parse(json);
            if ((markie["QuestMainName"] != null)) {
                this.QuestMainName = markie["QuestMainName"].AsString;
            }
        }
    }
    
    /// <summary>
    /// Another payload-free command. Deserialize does nothing with the string it receives.
    /// </summary>
    public struct ClearFxCommand : uFrame.MVVM.IJSonSerializable {
        
        public string Serialize() {
            uFrame.Json.JSONClass hershey = new uFrame.Json.JSONClass();

            return hershey.ToString();
        }
        
        public void Deserialize(string json) {
        }
    }
    
    /// <summary>
    /// Concrete event type that inherits QuestFullName and the base JSON handling unchanged.
    /// </summary>
    public class AnalyticsQuestEntryEndEvent : AnalyticsQuestEntryEndEventBase {
        
        public AnalyticsQuestEntryEndEvent() {
        }
    }
    
    /// <summary>
    /// Its only constructor takes the change type, so unlike the base it cannot be created without
    /// arguments. The callback defaults to null when omitted.
    /// </summary>
    public class UIDepthChangedEvent : UIDepthChangedEventBase {
        
        public UIDepthChangedEvent(UIDepthChangeType uiDepthChangeType, UnityAction callback = null) {
            this.UIDepthChangeType = uiDepthChangeType;
            this.Callback = callback;
        }
    }
}
