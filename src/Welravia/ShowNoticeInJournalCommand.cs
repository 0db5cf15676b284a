/*
 * Bundles three flags saying whether the character, London and quest notices in the journal should
 * show, and moves them through a flat uFrame JSON object. Serialize writes one key per flag, named
 * after its property, and Deserialize reads the same three names back, so renaming a key on only
 * one side stops that flag from loading and leaves its earlier value.
 */
using System.Linq;
using UnityEngine;

namespace Welravia
{
    /// <summary>
    /// Being a struct, the flags default to false, and Deserialize fills only the variable it is
    /// invoked on.
    /// </summary>
    public struct ShowNoticeInJournalCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private bool _ShouldShowCharacterNotice;
        private bool _ShouldShowLondonNotice;
        private bool _ShouldShowQuestNotice;

        //********************************************************************//
        //properties
        //********************************************************************//
        public bool ShouldShowCharacterNotice { get { return _ShouldShowCharacterNotice; } set { _ShouldShowCharacterNotice = value; } }
        public bool ShouldShowLondonNotice { get { return _ShouldShowLondonNotice; } set { _ShouldShowLondonNotice = value; } }
        public bool ShouldShowQuestNotice { get { return _ShouldShowQuestNotice; } set { _ShouldShowQuestNotice = value; } }

        //********************************************************************//
        //functions
        //********************************************************************//

        /// <summary>
        /// Serializes all the properties inside this Command
        /// </summary>
        /// <returns>The serialize.</returns>
        public string Serialize()
        {
            // Each flag goes through JSONData's bool overload and comes back through AsBool;
            // Deserialize looks keys up by name, so the order of these Add calls does not matter
            // to it.
            var jsonObject = new uFrame.Json.JSONClass();
            //Field
            jsonObject.Add("ShouldShowCharacterNotice", new uFrame.Json.JSONData(ShouldShowCharacterNotice));
            jsonObject.Add("ShouldShowLondonNotice", new uFrame.Json.JSONData(ShouldShowLondonNotice));
            jsonObject.Add("ShouldShowQuestNotice", new uFrame.Json.JSONData(ShouldShowQuestNotice));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the ShowNoticeInJournalCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // A flag whose key reads as null keeps its earlier value, which is false on a fresh
            // struct.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            if (jsonObject["ShouldShowCharacterNotice"] != null)
            {
                this.ShouldShowCharacterNotice = jsonObject["ShouldShowCharacterNotice"].AsBool;
            }
            if (jsonObject["ShouldShowLondonNotice"] != null)
            {
                this.ShouldShowLondonNotice = jsonObject["ShouldShowLondonNotice"].AsBool;
            }
            if (jsonObject["ShouldShowQuestNotice"] != null)
            {
                this.ShouldShowQuestNotice = jsonObject["ShouldShowQuestNotice"].AsBool;
            }
        }
    }
}
