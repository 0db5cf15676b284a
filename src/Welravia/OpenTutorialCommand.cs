/*
 * Describes which tutorial to open with an open mode, a main category and a list of further
 * categories, and converts the mode and main category to and from a flat uFrame JSON object. The
 * list lives only in the struct: Serialize writes just the two keys TutorialOpenType and Category,
 * and Deserialize reads just those two back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Welravia
{
    public struct OpenTutorialCommand : uFrame.MVVM.IJSonSerializable
    {
        //********************************************************************//
        //vars
        //********************************************************************//
        private TutorialOpenType _TutorialOpenType;
        private System.Collections.Generic.List<string> _AddtionalCategories;
        private string _Category;

        //********************************************************************//
        //properties
        //********************************************************************//
        public TutorialOpenType TutorialOpenType { get { return _TutorialOpenType; } set { _TutorialOpenType = value; } }
        public System.Collections.Generic.List<string> AddtionalCategories { get { return _AddtionalCategories; } set { _AddtionalCategories = value; } }
        public string Category { get { return _Category; } set { _Category = value; } }

        //********************************************************************//
        //functions
        //********************************************************************//

        /// <summary>
        /// Serializes all the properties inside this Command
        /// </summary>
        /// <returns>The serialize.</returns>
        public string Serialize()
        {
            // The enum goes into JSON as its integer value, so renumbering TutorialOpenType
            // members changes what earlier stored text maps back to; for example, a member worth 2
            // is written as 2 and cast back from 2.
            var jsonObject = new uFrame.Json.JSONClass();
            //Field
            jsonObject.Add("TutorialOpenType", new uFrame.Json.JSONData((int)TutorialOpenType));
            jsonObject.Add("Category", new uFrame.Json.JSONData(Category));
            return jsonObject.ToString();
        }

        /// <summary>
        /// Assigns the values from the Json Serialized string passed in
        /// Assumes that the string that passed in was serialized using 
        /// the OpenTutorialCommand.Serialize method.
        /// </summary>
        /// <param name="json">Json.</param>
        public void Deserialize(string json)
        {
            // Unlike Category, the mode is read and cast without first checking that its key is
            // present.
            var jsonObject = uFrame.Json.JSON.Parse(json);
            //Field
            this.TutorialOpenType = (TutorialOpenType)jsonObject["TutorialOpenType"].AsInt;
            if (jsonObject["Category"] != null)
            {
                this.Category = jsonObject["Category"].AsString;
            }
        }
    }
}
