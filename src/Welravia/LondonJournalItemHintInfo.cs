/*
 * Carries a hint's level, trigger, extra text, timeline quest name and a show-hint flag as a value
 * type, and round-trips them through a flat uFrame JSON object. Serialize writes each of the five
 * properties under a key equal to its property name. Deserialize parses that text and copies back
 * only the keys it finds, so key names and property types must stay in step between the two
 * methods.
 */
using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Because this is a struct, Deserialize changes only the variable it is called on; calling it
    /// on a copy, such as a value read from a property, discards the parsed fields.
    /// </summary>
    public struct LondonJournalItemHintInfo : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private string _LevelName;
        private string _TriggerName;
        private string _AdditionalInfo;
        private string _TimelineQuestMainName;
        private bool _ShouldShowTimelineHint;

        //********************************************************************//
        //properties
        //********************************************************************//
        public string LevelName { get { return _LevelName; } set { _LevelName = value; } }
        public string TriggerName { get { return _TriggerName; } set { _TriggerName = value; } }
        public string AdditionalInfo { get { return _AdditionalInfo; } set { _AdditionalInfo = value; } }
        public string TimelineQuestMainName { get { return _TimelineQuestMainName; } set { _TimelineQuestMainName = value; } }
        public bool ShouldShowTimelineHint { get { return _ShouldShowTimelineHint; } set { _ShouldShowTimelineHint = value; } }

        //********************************************************************//
        //functions
        //********************************************************************//

        /// <summary>
        /// Serializes all the properties inside this Command
        /// </summary>
        /// <returns>The serialize.</returns>
        public string Serialize()
        {
            var jsonObject = new uFrame.Json.JSONClass();
            //Field
            jsonObject.Add("LevelName", new uFrame.Json.JSONData(LevelName));
            jsonObject.Add("TriggerName", new uFrame.Json.JSONData(TriggerName));
            jsonObject.Add("AdditionalInfo", new uFrame.Json.JSONData(AdditionalInfo));
            jsonObject.Add("TimelineQuestMainName", new uFrame.Json.JSONData(TimelineQuestMainName));
            // The bool goes in through JSONData's bool overload and comes back with AsBool in
            // Deserialize, so both sides must change together if the property's type changes.
            jsonObject.Add("ShouldShowTimelineHint", new uFrame.Json.JSONData(ShouldShowTimelineHint));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the LondonJournalItemHintInfo.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // Parse builds the node tree, and each key below is checked before it is read, so a
            // key missing from the text leaves that field's earlier value; on a default struct,
            // absent strings stay null and the flag stays false.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["LevelName"] != null)
            {
                this.LevelName = jsonObject["LevelName"].AsString;
            }
            if (jsonObject["TriggerName"] != null)
            {
                this.TriggerName = jsonObject["TriggerName"].AsString;
            }
            if (jsonObject["AdditionalInfo"] != null)
            {
                this.AdditionalInfo = jsonObject["AdditionalInfo"].AsString;
            }
            if (jsonObject["TimelineQuestMainName"] != null)
            {
                this.TimelineQuestMainName = jsonObject["TimelineQuestMainName"].AsString;
            }
            if (jsonObject["ShouldShowTimelineHint"] != null)
            {
                this.ShouldShowTimelineHint = jsonObject["ShouldShowTimelineHint"].AsBool;
            }
        }
    }
}
