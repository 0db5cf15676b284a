/*
 * Static helpers for a Unity game that tie scene objects, the dialogue system's Lua actor data and
 * stored game data together. Four properties lazily find and cache the game manager, conversation
 * manager, player view and dialogue UI. The object lookup and creation methods read the game
 * manager's character, item and portal collections through that cache, and add newly created
 * characters and items back into them. Scene lookups depend on a fixed hierarchy under
 * _GameSceneRoot/Field, with one container per object type, and on each object being named after
 * its dialogue actor or prefab. The remaining helpers convert strings, compare version strings,
 * read and write text files under a platform folder, and read or update save-data records.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Linq;
using System.Xml.Serialization;
using System.Globalization;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameDataEditor;
using PixelCrushers.DialogueSystem;
using Welravia;

public static class MMTools
{
    #region variable

    /// <summary>
    /// Cached view model taken from the scene's GameManagerView; stays null until GameManager is
    /// first read successfully.
    /// </summary>
    private static GameManagerViewModel _gameManager;
    /// <summary>
    /// Cached view model taken from the scene's ConversationManagerView; filled on the first
    /// successful read of ConversationManager.
    /// </summary>
    private static ConversationManagerViewModel _conversationManager;
    /// <summary>
    /// Cached component of the object tagged "Player". As a Unity component it compares equal to
    /// null once destroyed, which makes Player search the scene again.
    /// </summary>
    private static BasePlayerView _player;
    /// <summary>
    /// Cached dialogue UI found in the scene; like the player cache, a destroyed instance compares
    /// equal to null and is looked up again.
    /// </summary>
    private static MMDialogueUI _mmDialogueUI;

    #endregion //variable



    #region public

    /// <summary>
    /// Return GameManagerViewModel. (! Get and Cache)
    /// </summary>
    public static GameManagerViewModel GameManager {
        get
        {
            // The scene is searched only while the cache is null. A failed search logs an error,
            // returns null and leaves the cache empty, so the next read searches again.
            if (_gameManager == null) {
                GameManagerView gameManagerView = UnityEngine.Object.FindObjectOfType<GameManagerView>();

                if (gameManagerView == null)
                {
                    Debug.LogError("could not find gameManagerView");
                    return _gameManager;
                }

                // Only the view model is cached, not the view, so later reads skip
                // FindObjectOfType entirely.
                _gameManager = gameManagerView.GameManager;
            }

            return _gameManager;
        }
    }

    /// <summary>
    /// Return ConversationManagerViewModel. (! Get and Cache)
    /// </summary>
    public static ConversationManagerViewModel ConversationManager {
        get {
            // Same lazy lookup as GameManager: a miss logs, returns null and retries on the next
            // access.
            if (_conversationManager == null) {
                ConversationManagerView conversationManagerView = UnityEngine.Object.FindObjectOfType<ConversationManagerView>();

                if (conversationManagerView == null) {
                    Debug.LogError("could not find conversationManagerView");
                    return _conversationManager;
                }

                _conversationManager = conversationManagerView.ConversationManager;
            }

            return _conversationManager;
        }
    }

    /// <summary>
    /// Return player's BasePlayerView. (! Get and cache)
    /// </summary>
    public static BasePlayerView Player
    {
        get
        {
            if (_player == null) {
                // FindWithTag returns one active object carrying the tag; if several carry it,
                // this code does not fix which one gets cached.
                GameObject playerObj = GameObject.FindWithTag("Player");

                if (playerObj == null)
                {
                    Debug.LogError("could not find tag player");
                    return _player;
                }

                // A tagged object without a BasePlayerView also leaves the cache null, so either
                // failure causes a fresh search on the next read.
                _player = playerObj.GetComponent<BasePlayerView>();

                if (_player == null)
                {
                    Debug.LogError("could not find BasePlayerView Component");
                    return _player;
                }
            }

            return _player;
        }
    }

    /// <summary>
    /// Return MMDialogueUI. (! Get and cache)
    /// </summary>
    public static MMDialogueUI MMDialogueUI {
        get
        {
            if (_mmDialogueUI == null) {
                // FindObjectOfType searches active objects only, so an inactive dialogue UI is not
                // found and the error is logged.
                _mmDialogueUI = UnityEngine.Object.FindObjectOfType<MMDialogueUI>();

                if (_mmDialogueUI == null)
                {
                    Debug.LogError("Could not find MMDialogueUI type object");
                    return _mmDialogueUI;
                }
            }

            return _mmDialogueUI;
        }
    }


    /// <summary>
    /// Convert string value -> Enum Value.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value"> The value camare from dialogue system lua ( its string format )</param>
    /// <returns></returns>
    public static T ConvertStringToEnum<T>(this string value) {

        // Empty input is only logged; Enum.Parse still runs below and throws for null or empty
        // text.
        if (string.IsNullOrEmpty(value)) {
            Debug.LogError("value is null or empty : " + value);
        }
            
        // Parsing is case-sensitive and also accepts numeric text; a name that is not in T throws
        // ArgumentException. Example: "Character" parsed as ObjectType gives ObjectType.Character.
        return (T)Enum.Parse(typeof(T), value);
    }

    public static string ToTitleCase(string str) {
        // Casing follows the current thread's culture. TextInfo.ToTitleCase leaves words that are
        // entirely upper case unchanged, so "hello WORLD" becomes "Hello WORLD".
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        TextInfo textInfo = culture.TextInfo;

        return textInfo.ToTitleCase(str);
    }


    /// <summary>
    /// The regular c# string.Replace() replaces ALL occurrences. This is how I replace the First Occurrences Only.
    /// </summary>
    /// <param name="Source"></param>
    /// <param name="Find"></param>
    /// <param name="Replace"></param>
    /// <returns></returns>
    public static string ReplaceFirstOccurrence(string Source, string Find, string Replace) {
        // IndexOf returns -1 when Find is absent, and Remove then throws
        // ArgumentOutOfRangeException. Example: ("a-b-c", "-", "+") finds index 1 and returns
        // "a+b-c".
        int Place = Source.IndexOf(Find);
        string result = Source.Remove(Place, Find.Length).Insert(Place, Replace);
        return result;
    }

    /// <summary>
    /// Just like the Replace_First_Occurrence but this method is for replacing the Last Occurrence of a string.
    /// </summary>
    /// <param name="Source"></param>
    /// <param name="Find"></param>
    /// <param name="Replace"></param>
    /// <returns></returns>
    public static string ReplaceLastOccurrence(this string Source, string Find, string Replace) {
        // Mirror of ReplaceFirstOccurrence using the last index. Example: ("a-b-c", "-", "+")
        // finds index 3 and returns "a-b+c"; an absent Find throws here in the same way.
        int Place = Source.LastIndexOf(Find);
        string result = Source.Remove(Place, Find.Length).Insert(Place, Replace);
        return result;
    }


    public static T CopyComponent<T>(T original, GameObject destination) where T : Component {
        // The runtime type is used, so a subclass instance passed as its base T still yields a
        // component of the subclass.
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);

        // Only public instance fields are copied; properties and non-public fields keep the new
        // component's defaults. Reference-type fields end up pointing at the same objects as the
        // original's.
        var fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
        foreach (var field in fields) {
            Debug.Log("field : "+ field.Name);
            field.SetValue(copy, field.GetValue(original));
        }

        // The added component has the same runtime type as original, so the cast to T succeeds
        // unless AddComponent returned null.
        return copy as T;
    }


    public static bool IsNullOrEmptyOrNil(this string str) {
        // "nil" is how an empty Lua value reads as text. The check is case-sensitive, so "Nil"
        // counts as a real value.
        return string.IsNullOrEmpty(str) || string.Equals(str,"nil");
    }

    public static Color HexToColorRGBA(string hex) {
        // Null, empty or a single space mean no color and give fully transparent black without
        // logging.
        if (hex == null || hex == string.Empty || hex == " ") {
            return Color.clear;
        }

        try {
            // Expects RRGGBBAA hex digits with no leading '#'. Example: "FF000080" gives r=255,
            // g=0, b=0, a=128, a half-transparent red. Text shorter than eight characters or with
            // non-hex digits throws inside the try and ends in Color.clear; anything after the
            // eighth character is ignored.
            byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);

            Color c = new Color32(r, g, b, a);
            return c;
        }
        catch (Exception e) {
            Debug.LogErrorFormat("Hex string convert Exception : {0} / from : {1}", e.ToString(), hex);
            return Color.clear;
        }
    }

    /// <summary>
    /// It check that param(text) is "true" or "false".
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool IsStringBoolean(string str) {
        // Comparison ignores case but not whitespace, so " true" is not treated as a boolean here.
        return string.Equals(str, "true", StringComparison.OrdinalIgnoreCase) || string.Equals(str, "false", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// It convert string to bool. if the string is not "true" or "false", It returns false.
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool StringToBoolean(string str) {
        // Matching is case-insensitive, as in IsStringBoolean. Anything else is logged and treated
        // as false, so the return value alone cannot tell bad input from "false".
        if (string.Equals(str, "true", StringComparison.OrdinalIgnoreCase)) {
            return true;
        }
        else if (string.Equals(str, "false", StringComparison.OrdinalIgnoreCase)) {
            return false;
        }
        else {
            Debug.LogErrorFormat("{0} is not \'true\' or \'false\'. plz check again.",str);
            return false;
        }
    }

    public static List<bool> StringToListBoolean(this string str ,char seperator = ',') {
        List<bool> valueList = new List<bool>();

        // A null string throws here. Empty segments from doubled or trailing separators are
        // skipped below, so "true,,False," yields [true, false]; an unrecognised segment still
        // adds false.
        string[] arr = str.Split(seperator);

        for (int i = 0; i < arr.Length; i++) {

            if (string.IsNullOrEmpty(arr[i])) {
                continue;
            }

            valueList.Add(StringToBoolean(arr[i]));
        }

        return valueList;
    }

    public static string ListBooleanToString(this List<bool> boolList) {

        // Inverse of StringToListBoolean: bool.ToString gives "True"/"False", which that method
        // reads back because it ignores case. Example: [true, false] becomes "True,False". An
        // empty list throws on this index.
        string str = boolList[0].ToString();

        for (int i = 1; i < boolList.Count; i++) {
            str = string.Format("{0},{1}", str, boolList[i]);
        }

        return str;
    }


    public static bool IsScreenPositionOverUI(Vector2 position) {
        // With no EventSystem in the scene there is nothing to raycast against, so the position
        // counts as not over UI.
        EventSystem eventSystem = EventSystem.current;

        if (eventSystem != null) {
            PointerEventData pointerEventData = new PointerEventData(eventSystem);
            List<RaycastResult> results = new List<RaycastResult>();

            pointerEventData.position = position;

            // RaycastAll queries every active raycaster registered with the event system, so a hit
            // from any of them, not only from UI graphics, makes this return true.
            eventSystem.RaycastAll(pointerEventData, results);

            if (results.Count > 0) {
                return true;
            }
            return false;
        }
        return false;
    }


    private static string GetHtmlFromUri(string resource) {
        string html = string.Empty;

        // Fetches only a short head of a page as a reachability probe. It uses no proxy and a 5000
        // ms timeout, and any exception ends in an empty string.
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        req.Proxy = null;
        req.Timeout = 5000;

        try {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse()) {
                // Status codes 200 through 298 count as success; any other status leaves html
                // empty. Error statuses normally already raise a WebException from GetResponse,
                // and the catch turns that into an empty string.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;

                UnityEngine.Debug.Log("resp.StatusCode : " + resp.StatusCode);

                if (isSuccess) {
                    using (var reader = new System.IO.StreamReader(resp.GetResponseStream())) {
                        // Reads at most 80 characters in one Read call. Unfilled slots keep '\0'
                        // and are still appended, so every successful read returns a string of
                        // exactly 80 characters, even from a shorter response.
                        char[] cs = new char[80];

                        reader.Read(cs, 0, cs.Length);

                        foreach (char ch in cs) {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch {
            return string.Empty;
        }

        return html;

    }

    public static bool IsInternetConnected() {
        // Connectivity is judged only by whether a fixed public site returns a non-empty head from
        // GetHtmlFromUri. The request is synchronous, so the caller waits up to the timeout.
        string html = GetHtmlFromUri("http://www.baidu.com/");

        UnityEngine.Debug.Log("HtmlText : " + html);

        if (html == string.Empty) {
            return false;
        }
        else {
            return true;
        }
    }

    public static TimeSpan GetTimeRemainingTimespan(DateTime dateTime, double periodMinute) {

        // The remaining time is the start plus the period, minus the local clock now. Example: a
        // start of 10:00 with 30 minutes, called at 10:20, gives 10 minutes; after 10:30 the span
        // is negative.
        return (dateTime.AddMinutes(periodMinute).Subtract(DateTime.Now));

    }

    public static bool IsTimeOver(DateTime dateTime, double periodMinute) {

        // double.Epsilon is the smallest positive double, so this is true once the remaining span
        // is zero or negative.
        return (GetTimeRemainingTimespan(dateTime, periodMinute).TotalSeconds <= double.Epsilon);

    }

    public static void SaveTextToFile(string filePath, string fileName, string data) {
        Debug.Log("[SaveTextToFile]");
        Debug.LogFormat("filePath : {0}, fileName : {1}, data : {2}"
            , filePath
            , fileName
            , data);

        // The folder and the file are both built by appending text to the base folder, so filePath
        // needs leading and trailing separators. Example: filePath "/Saves/" and fileName
        // "slot.txt" give the folder base + "/Saves/" and the file base + "/Saves/slot.txt".
        string path = GetPathForDocumentsFile(filePath);

        var info = new System.IO.DirectoryInfo(path);
        if (!info.Exists) {
            Debug.LogFormat("this file {0} does not exists", filePath + fileName);

            // DirectoryInfo.Create also creates any missing parent folders.
            info.Create();
        }

        // FileMode.Create truncates an existing file, so each save replaces all of the previous
        // content.
        var stream = new System.IO.FileStream(GetPathForDocumentsFile(filePath + fileName), System.IO.FileMode.Create);

        var writer = new System.IO.StreamWriter(stream);

        writer.Write(data);
        // Closing the writer flushes the buffered text and also closes the underlying stream.
        writer.Close();
    }

    public static void LoadTextFromFile(string filePath, string fileName, out string result) {
        Debug.Log("[LoadTextFromFile]");
        // The path is built the same way as in SaveTextToFile, so a file saved under a filePath
        // and fileName pair is found again with the same pair.
        if (System.IO.File.Exists(GetPathForDocumentsFile(filePath + fileName))) {
            var stream = new System.IO.FileStream(GetPathForDocumentsFile(filePath + fileName), System.IO.FileMode.Open);

            var reader = new System.IO.StreamReader(stream);

            result = reader.ReadToEnd();
            reader.Close();
        }

        else {
            Debug.LogWarning("File doesn't exist. filepath : " + filePath + fileName);
            // A missing file yields null, not an empty string, so callers must check for null.
            result = null;
        }
    }



    public static bool IsFileExist(string filePath, string fileName) {

        if (System.IO.File.Exists(GetPathForDocumentsFile(filePath + fileName))) {
            return true;
        }

        return false;
    }

    public static bool IsSaveFileNonExistantOrEmpty(string filePath, string fileName) {

        var info = new System.IO.FileInfo(MMTools.GetPathForDocumentsFile(filePath + fileName));
        // A zero-length file is treated the same as a missing one, so an empty save counts as no
        // save.
        if (!info.Exists || info.Length == 0) {
            return true;
        }

        return false;
    }


    public static string GetPathForDocumentsFile(string filename) {

        // iOS and Android use persistentDataPath. Every other platform uses Application.dataPath,
        // which in the editor is the project's Assets folder. The name is appended directly, with
        // no separator inserted.
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            // in user's document folder.
            var path = new StringBuilder(Application.persistentDataPath);

            return path.Append(filename).ToString();
        }
        else if (Application.platform == RuntimePlatform.Android) {
            var path = new StringBuilder(Application.persistentDataPath);
            return path.Append(filename).ToString();
        }
        else {

            var path = new StringBuilder(Application.dataPath);
            return path.Append (filename).ToString();
        }
    }

    #endregion //public



    #region private
    public static GameObject CreateObject(ObjectType objType, string objName, ObjectType posType, string posName, bool isFadeIn, ObjectDirection direction){

        // The position comes from the IsoObject of an existing scene object found by type and
        // name. If that lookup fails, GetIsoPosition returns Vector3.zero and the object is still
        // created there.
        return CreateObject(objType, objName, GetIsoPosition(posType,posName), isFadeIn, direction);

    }

    public static GameObject CreateObject(ObjectType objType, string objName, Vector3 objPos, bool isFadeIn, ObjectDirection direction) {
        Debug.Log("[CreateObject]");

        var instancedGo = default(GameObject);
        // Only Character, Item and Setting can be created; any other type logs an error and
        // returns null. Items and settings get the direction as its integer value, and values
        // above 4 mirror them.
        switch (objType) {
            case ObjectType.Character:
                instancedGo = CreateCharacter(objName, objPos, GetObjectParent(objType) , isFadeIn, direction);
                break;
            case ObjectType.Item:
                instancedGo = CreateItem(objType, objName, objPos, GetObjectParent(objType),  isFadeIn, (int)direction);
                break;
            case ObjectType.Setting:
                instancedGo = CreateSetting(objType, objName, objPos, GetObjectParent(objType), isFadeIn, (int)direction);
                break;
            default:
                Debug.LogError("Should not occur!!. objType is not valid");
                break;
        }

        return instancedGo;
    }

    public static GameObject GetObject(ObjectType objType, string objName) {
        Debug.Log("[GetObject]");
        Debug.LogFormat("objType : {0}, objName : {1}"
            ,objType
            ,objName);

        var go = default(GameObject);

        GameObject parentObj = null;
        // When no type is given, GetObjectType resolves it from the dialogue database or from the
        // scene containers.
        if (objType == ObjectType.None) {
            objType = MMTools.GetObjectType(objName);
        }

        switch (objType) {
            case ObjectType.Character:

                // players character does not have unique name. IT will be deceided dynamically. so check it again.
                if (string.Equals("Player", objName) || string.Equals(DialogueLua.GetActorField("Player", "CharacterType").AsString, objName)) {
                    objName = "Player";
                }

                // Characters, items and portals are looked up in the game manager's collections by
                // exact object name, and the first match wins.
                go = GameManager.CharacterCollection.FirstOrDefault(a => { return string.Equals(a.name, objName); });

                break;
            case ObjectType.Item:
                go = GameManager.ItemCollection.FirstOrDefault(a => { return string.Equals(a.name, objName); });

                break;
            case ObjectType.Portal:
                go = GameManager.PortalCollection.FirstOrDefault(a => { return string.Equals(a.name, objName); });

                break;
            case ObjectType.Dummy:
            case ObjectType.Setting:
            case ObjectType.Tile:
            case ObjectType.Position:
            case ObjectType.Minigame:
            case ObjectType.Position_Entrance:
            case ObjectType.Position_QuestCancel:
            case ObjectType.Trigger:
            case ObjectType.Tutorial:
                // Other types are looked up as a direct child of their fixed container; Dummy uses
                // the Characters container. A missing container or child leaves go null, and None
                // returns null through the default case.
                parentObj = GameObject.Find(MMTools.GetObjectParentPath(objType));
                Transform objTransform = parentObj != null ? parentObj.transform.Find(objName) : null;
                go = objTransform != null ? objTransform.gameObject : null;

                break;
            case ObjectType.None:
            default:
                break;
        }

        if (go == null) {
            Debug.Log("could not be found object : " + objName);
        }

        return go;
    }

    /// <summary>
    /// Find target object from scene. (from Characters ,Items or etc) and return target object type.
    /// </summary>
    /// <param name="objName"></param>
    /// <returns></returns>
    public static ObjectType GetObjectType(string objName) {
        Debug.Log("[GetObjectType] " + objName);

        // first. ask actor instance to dialog manager. 
        var actor = DialogueManager.MasterDatabase.GetActor(objName);
        if (actor != null) {
            ObjectType objectType = MMTools.ConvertStringToEnum<ObjectType>(actor.AssignedField("ObjectType").value);
            Debug.Log("objectType : " + objectType);
            return objectType;
        }

        Transform objectTranform = null;
        GameObject objContainer = null;

        // Containers are tried in a fixed order, and the first with a direct child of that name
        // decides the type. Positions is tried before its Entrances and QuestCancels
        // sub-containers, so a name found in both resolves to Position.
        objContainer = GameObject.Find("_GameSceneRoot/Field/Characters/");
        objectTranform = objContainer ? objContainer.transform.Find(objName) : null;
        if (objectTranform != null) {
            return ObjectType.Character;
        }

        objContainer = GameObject.Find("_GameSceneRoot/Field/Items/");
        objectTranform = objContainer ? objContainer.transform.Find(objName) : null;
        if (objectTranform != null) {
            return ObjectType.Item;
        }

        objContainer = GameObject.Find("_GameSceneRoot/Field/Settings/");
        objectTranform = objContainer ? objContainer.transform.Find(objName) : null;
        if (objectTranform != null) {
            return ObjectType.Setting;
        }

        objContainer = GameObject.Find("_GameSceneRoot/Field/Positions/");
        objectTranform = objContainer ? objContainer.transform.Find(objName) : null;
        if (objectTranform != null) {
            return ObjectType.Position;
        }

        objContainer = GameObject.Find("_GameSceneRoot/Field/Positions/Entrances/");
        objectTranform = objContainer ? objContainer.transform.Find(objName) : null;
        if (objectTranform != null) {
            return ObjectType.Position_Entrance;
        }

        objContainer = GameObject.Find("_GameSceneRoot/Field/Positions/QuestCancels/");
        objectTranform = objContainer ? objContainer.transform.Find(objName) : null;
        if (objectTranform != null) {
            return ObjectType.Position_QuestCancel;
        }

        objContainer = GameObject.Find("_GameSceneRoot/Field/Triggers/");
        objectTranform = objContainer ? objContainer.transform.Find(objName) : null;
        if (objectTranform != null) {
            return ObjectType.Trigger;
        }

        objContainer = GameObject.Find("_GameSceneRoot/Field/Tiles/");
        objectTranform = objContainer ? objContainer.transform.Find(objName) : null;
        if (objectTranform != null) {
            return ObjectType.Tile;
        }

        // Reaching this point means no container had the name, so the error is always logged here
        // and None is returned.
        if (objectTranform == null) {
            Debug.LogError("Could not find object : " + objName);
        }

        return ObjectType.None;
    }

    public static ObjectType GetObjectType(GameObject goObj) {
        // The type is decided only from the immediate parent's name, so the object must have a
        // parent. Children of Entrances, QuestCancels, Tutorials or Minigame return None.
        string parentName = goObj.transform.parent.name;

        switch (parentName) {
            case "Characters":
                return ObjectType.Character;
            case "Items":
                return ObjectType.Item;
            case "Settings":
                return ObjectType.Setting;
            case "Positions":
                return ObjectType.Position;
            case "Tiles":
                return ObjectType.Tile;
            case "Triggers":
                return ObjectType.Trigger;
        }

        return ObjectType.None;
    }

    public static Vector3 GetIsoPosition(ObjectType posType, string posName) {

        var pos = Vector3.zero;

        try {
            // Any failure, such as a missing object or a missing IsoObject, is caught and logged,
            // and the position stays Vector3.zero.
            pos = MMTools.GetObject(posType, posName).GetComponent<IsoObject>().Position;
        }
        catch (Exception e) {
            Debug.LogErrorFormat("error : {0}, PosType : {1}, PosName : {2}", e.Message,posType,posName);
        }

        return pos;
    }

    public static void SwapCharacter(GameObject goChar1, GameObject goChar2) {
        Debug.Log("SwapCharacter]");
        Debug.LogFormat("char1 : {0}, char2 : {1}"
            ,goChar1.name
            ,goChar2.name);
        var character1 = goChar1.GetComponent<BaseCharacterView>();
        var character2 = goChar2.GetComponent<BaseCharacterView>();

        // Both snapshots are taken before either character changes, so the second swap applies
        // character1's original state rather than the state it has just received.
        var info = new SwapCharacterInfo(character1);
        var info2 = new SwapCharacterInfo(character2);

        character1.SwapCharacter(info2);
        character2.SwapCharacter(info);
    }


    public static bool IsPlayer(string charName) {

        // The player's identity is the CharacterType field of the dialogue actor "Player", so this
        // compares against whichever character the player currently uses.
        var playerName = DialogueLua.GetActorField("Player", "CharacterType").AsString;

        return string.Equals(charName, playerName);
    }


    public static bool DidSeeFirstEnding() {

        // Each ending check builds a fresh record from the stored save-data key and reads its
        // endingCount; nothing is cached between calls.
        var saveData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
        var endingCount = saveData.endingCount;

        return endingCount > 0;
    }

    public static int GetEndingCount() {
        var saveData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
        var endingCount = saveData.endingCount;


        return endingCount;
    }

    public static bool DidNotSeeFirstEnding() {

        var saveData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
        var endingCount = saveData.endingCount;

        return endingCount == 0;
    }

    public static bool DidSeeSecondEnding() {

        var saveData = new GDEGame_SaveDataData(GDEItemKeys.Game_SaveData_SaveData);
        var endingCount = saveData.endingCount;

        // True once two or more endings are recorded. DidSeeFirstEnding and DidNotSeeFirstEnding
        // are exact complements of each other.
        return endingCount > 1;

    }

    /// <summary>
    /// It can check if character is in exist in field.
    /// </summary>
    public static bool IsCharacterInField(string characterName) {

        var isInField = false;

        if (GameManager.CharacterCollection.Count > 0) {
            // Matching uses the GameObject name. Player characters made by CreateCharacter carry
            // the name "Player", not their character type.
            isInField = GameManager.CharacterCollection.FirstOrDefault(a => { return string.Equals(characterName, a.name); }) != null;
        }

        return isInField;
    }

    /// <summary>
    /// It returns whether the player is on a quest.
    /// </summary>
    /// <returns></returns>
    public static bool IsOnQuest() {

        return MMTools.ConversationManager.QuestManager.IsOnQuest;

    }


    /// <summary>
    /// Returns game version from text file
    /// </summary>
    /// <returns></returns>
    public static string GetGameVersion() {
        // Loads the text asset named Version from a Resources folder and returns its whole text
        // unchanged.
        var version = Resources.Load<TextAsset>("Version");

        return version.text;
    }

    /// <summary>
    /// return : 1 if v1 >v2
    /// return : 0 if v1 ==v2
    /// return : -1 if v1 <v2
    /// </summary>
    /// <param name="version1"></param>
    /// <param name="version2"></param>
    /// <returns></returns>
    public static int CompareVersion(string version1, string version2)
    {
        Debug.Log("[CompareVersion]");
        Debug.LogFormat("v1 :{0}, v2 : {1}"
            , version1
            , version2);

        // Parts are compared as integers from left to right, so "1.10.0" is greater than "1.9.0".
        // A non-numeric part makes int.Parse throw.
        string[] v1_Data = version1.Split('.');
        string[] v2_Data = version2.Split('.');

        if (v1_Data.Length == 4 && v2_Data.Length == 4) {
            if (
                int.Parse(v1_Data[0]) > int.Parse(v2_Data[0]) ||
                (int.Parse(v1_Data[0]) == int.Parse(v2_Data[0]) && int.Parse(v1_Data[1]) > int.Parse(v2_Data[1])) ||
                ((int.Parse(v1_Data[0]) == int.Parse(v2_Data[0]) && int.Parse(v1_Data[1]) == int.Parse(v2_Data[1]) && int.Parse(v1_Data[2]) > int.Parse(v2_Data[2]))) ||
                (int.Parse(v1_Data[0]) == int.Parse(v2_Data[0]) && int.Parse(v1_Data[1]) == int.Parse(v2_Data[1]) && int.Parse(v1_Data[2]) == int.Parse(v2_Data[2]) && int.Parse(v1_Data[3]) > int.Parse(v2_Data[3]))
                ) {
                return 1;
            }
            else if (int.Parse(v1_Data[0]) == int.Parse(v2_Data[0]) && int.Parse(v1_Data[1]) == int.Parse(v2_Data[1]) && int.Parse(v1_Data[2]) == int.Parse(v2_Data[2]) && int.Parse(v1_Data[3]) == int.Parse(v2_Data[3])) {
                return 0;
            }
            else {
                return -1;
            }
        }

        if (v1_Data.Length >= 3 && v2_Data.Length >= 3) {
            if (
                int.Parse(v1_Data[0]) > int.Parse(v2_Data[0]) ||
                (int.Parse(v1_Data[0]) == int.Parse(v2_Data[0]) && int.Parse(v1_Data[1]) > int.Parse(v2_Data[1])) ||
                (int.Parse(v1_Data[0]) == int.Parse(v2_Data[0]) && int.Parse(v1_Data[1]) == int.Parse(v2_Data[1]) && int.Parse(v1_Data[2]) > int.Parse(v2_Data[2]))
                ) {
                return 1;
            }
            else if (int.Parse(v1_Data[0]) == int.Parse(v2_Data[0]) && int.Parse(v1_Data[1]) == int.Parse(v2_Data[1]) && int.Parse(v1_Data[2]) == int.Parse(v2_Data[2])) {
                return 0;
            }
            else {
                return -1;
            }
        }

        // Fewer than three parts on either side is logged and reported as equal.
        Debug.LogError("sholud not occur!!. verson1 or verson2's length is less than 3");
        return 0;

    }


    /// <summary>
    /// Check game version and update.
    /// </summary>
    public static void CheckAndUpdateVersion() {
        Debug.Log("CheckAndUpdateVersion");

        // The stored version is the one written on the previous run; the version text bundled with
        // the running build is the current one.
        var userdata = new GDEUser_InfoData(GDEItemKeys.User_Info_User);

        var gdeCurVersion = userdata.version;
        var soueceVersion = MMTools.GetGameVersion();

        Debug.LogFormat("gdeLastVersion : {0}, gdeCurVersion : {1}, sourceVersion : {2}"
            ,userdata.prevVersion
            ,gdeCurVersion
            ,soueceVersion);

        // A build newer than the stored version marks a patch and keeps the old version in
        // prevVersion. Example: stored "1.0.2" and build "1.0.3" set prevVersion to "1.0.2" and
        // shouldPatch to true. An empty stored version, as on a first run, never sets shouldPatch.
        if (!string.IsNullOrEmpty(gdeCurVersion) && MMTools.CompareVersion(soueceVersion,gdeCurVersion) > 0) {
            Debug.LogFormat("version changed {0} -> {1}", gdeCurVersion , soueceVersion);

            userdata.prevVersion = gdeCurVersion;
            userdata.shouldPatch = true;
        }

        // The stored version is overwritten every time, even when the build is equal or older, and
        // is then written out by GDEDataManager.Save.
        userdata.version = soueceVersion;

        GDEDataManager.Save();
    }

    public static void GoToRateApp() {
        // Opens the store page for the running mobile platform; other platforms open no page.
        if (Application.platform == RuntimePlatform.Android) {
            Application.OpenURL("market://details?id=YOUR_PACKAGE_NAME"); //go to google play console link
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Application.OpenURL("itms-apps://itunes.apple.com/app/idYOUR_APP_ID"); // go to apple app appstore link
        }

        // The rated flag is set and saved on every call, whichever platform is running.
        var userdata = new GDEUser_InfoData(GDEItemKeys.User_Info_User);

        userdata.didRateApp = true;

        GDEDataManager.Save();
    }

    private static Transform GetObjectParent(ObjectType objType) {
        // Resolves the scene container for a type through GetObjectParentPath; CreateObject
        // parents each new object to it.
        var objectParent = GameObject.Find(MMTools.GetObjectParentPath(objType)).transform;

        if (objectParent == null) {
            Debug.LogError("Could not find parent : " + MMTools.GetObjectParentPath(objType));
        }

        return objectParent;
    }

    private static string GetObjectParentPath(ObjectType type) {

        switch (type) {
            // Dummy objects share the Characters container. Types without a container, such as
            // Portal and None, return null.
            case ObjectType.Dummy:
            case ObjectType.Character:
                return "_GameSceneRoot/Field/Characters";
            case ObjectType.Item:
                return "_GameSceneRoot/Field/Items";
            case ObjectType.Position:
                return "_GameSceneRoot/Field/Positions";
            case ObjectType.Position_Entrance:
                return "_GameSceneRoot/Field/Positions/Entrances";
            case ObjectType.Position_QuestCancel:
                return "_GameSceneRoot/Field/Positions/QuestCancels";
            case ObjectType.Setting:
                return "_GameSceneRoot/Field/Settings";
            case ObjectType.Trigger:
                return "_GameSceneRoot/Field/Triggers";
            case ObjectType.Tile:
                return "_GameSceneRoot/Field/Tiles";
            case ObjectType.Tutorial:
                return "_GameSceneRoot/Field/Tutorials";
            case ObjectType.Minigame:
                return "_GameSceneRoot/Field/Minigame";
            default:

                return null;

        }
    }

    private static string GetObjectPrefabPath(ObjectType type) {

        // CreateItem and CreateSetting pass their type here to find the prefab folder. Position
        // and Trigger types have no folder; they log an error and return null.
        switch (type) {

            case ObjectType.Character:
                return "Prefabs/Characters/Bodies/";
            case ObjectType.Item:
                return "Prefabs/Items/";
            case ObjectType.Setting:
                return "Prefabs/Settings/";
            case ObjectType.Tile:
                return "Prefabs/Tiles/";
            case ObjectType.Tutorial:
                return "Prefabs/Tutorials/";
            case ObjectType.Position:
            case ObjectType.Position_Entrance:
            case ObjectType.Position_QuestCancel:
            case ObjectType.Trigger:
            default:
                Debug.LogError("Should not occur!!");
                return null;
        }
    }



    private static GameObject CreateCharacter(string objName, Vector3 objPos, Transform parent, bool isFadeIn, ObjectDirection direction = ObjectDirection.LeftDown) {
        Debug.Log("CreateCharacter");
        Debug.LogFormat("objName : {0}, parent : {1}, isFadeIn : {2}, directionIndex : {3}"
            ,objName
            , parent.name
            , isFadeIn
            ,direction);

        GameObject instancedGo = null;
        // "Player" is replaced by the player's current character type, which is the key for the
        // actor data and the save-data record below.
        string charName = string.Equals(objName, "Player") ? DialogueLua.GetActorField("Player", "CharacterType").AsString : objName;

        // A name with no dialogue actor is treated as Status_1. Otherwise the actor's Status field
        // is parsed into ObjectStatus.
        ObjectStatus statusType = DialogueManager.MasterDatabase.GetActor(charName) == null ? ObjectStatus.Status_1 : MMTools.ConvertStringToEnum<ObjectStatus>(DialogueLua.GetActorField(charName, "Status").AsString);

        // The record key is the character name, an underscore and the status value minus one.
        // Example: a status whose enum value is 1 on the character "Hero" gives "Hero_0".
        string statusKey = charName + "_" + ((int)statusType-1);
        var statusData = new GDEGame_ObjectStatusDataData(statusKey);

        // The body type selects the object pool for non-player characters in InstantiateCharacter.
        string bodyType = statusData.bodyType;
        
        // The player's character is named "Player" in the scene, whether it was requested by that
        // name or by its character type.
        if (string.Equals(DialogueLua.GetActorField("Player", "CharacterType").AsString, objName)) {
            objName = "Player";
        }

        instancedGo = InstantiateCharacter(objName,charName,bodyType);

        Debug.Log("character Name : " + objName);
        instancedGo.name = objName;

        // worldPositionStays false keeps the prefab's local transform under the container; the
        // actual placement comes from the IsoObject position set next.
        instancedGo.transform.SetParent(parent, false);
        instancedGo.GetComponent<IsoObject>().Position = objPos;

        Debug.Log("statusKey : " + statusKey);
        var view = instancedGo.GetComponent<BaseCharacterView>();
        // The status key links the view to its save-data record.
        view.SetupCharacter(statusKey);
        view.characterAutoAction.SetDirection((int)direction);

        // for fade effect
        view.SetVisible(!isFadeIn);

        // With isFadeIn the character is left hidden and inactive; otherwise it is visible and
        // active at once.
        instancedGo.SetActive(!isFadeIn);

        Debug.Log("CreateCharacter End");

        //for game manager character collection.
        if (!GameManager.CharacterCollection.Contains(instancedGo)) {
            // The Contains check keeps the same object from being listed twice in the collection.
            GameManager.CharacterCollection.Add(instancedGo);
        }

        return instancedGo;
    }

    private static GameObject CreateItem(ObjectType objType, string objName, Vector3 objPos, Transform parent, bool isFadeIn, int directionIndex) {
        Debug.Log("[CreateItem]");
        Debug.LogFormat("objName : {0}, posType : {1}, posName : {2}, isFadeIn : {3}"
            ,objName
            ,objPos
            , parent.name
            ,isFadeIn);

        #region resource loading
        // The prefab is loaded by name from the type's prefab folder without caching. A missing
        // prefab logs an error and returns null before anything is instantiated.
        var itemInfo = ResourceManager.Load<GameObject>(MMTools.GetObjectPrefabPath(objType), objName, ResourceManager.CacheLifeTime.None);
        if (itemInfo == null) {
            Debug.LogError("Could not find itemPrefab : " + objName);
            return null;
        }
        #endregion

        #region instantiate
        var itemGo = GameObject.Instantiate(itemInfo);
        var itemView = itemGo.GetComponent<BaseItemView>();
        // The clone gets the prefab's name, dropping Unity's "(Clone)" suffix, so name lookups in
        // GetObject can find it.
        itemView.name = itemInfo.name;

        itemView.transform.SetParent(parent, false);
        itemView.isoObject.Position = objPos;
        itemView.SetVisible(!isFadeIn);

        // Items are always activated; isFadeIn only controls the view's visibility.
        itemView.gameObject.SetActive(true);

        // Direction values above 4 mirror the item through its Flip method.
        if (directionIndex > 4) {
            itemView.Flip();
        }
        #endregion

        #region add collection

        if (!GameManager.ItemCollection.Contains(itemGo)) {
            GameManager.ItemCollection.Add(itemGo);
        }

        #endregion


        return itemGo;
    }

    private static GameObject CreateSetting(ObjectType objType, string objName, Vector3 objPos, Transform parent, bool isFadeIn, int directionIndex) {
        Debug.Log("[CreateSetting]");
        Debug.LogFormat("objName : {0}, posType : {1}, posName : {2}, isFadeIn : {3}"
            , objName
            , objPos
            , parent.name
            , isFadeIn);

        #region resource loading
        var settingInfo = ResourceManager.Load<GameObject>(MMTools.GetObjectPrefabPath(objType), objName, ResourceManager.CacheLifeTime.None);
        if (settingInfo == null) {
            Debug.LogError("Could not find settingPrefab : " + objName);
            return null;
        }

        #endregion

        #region instantiate
        var settingGo = GameObject.Instantiate(settingInfo);
        // The clone takes the prefab's name without the "(Clone)" suffix, so GetObject can find it
        // under the Settings container by name.
        settingGo.name = settingInfo.name;

        settingGo.transform.SetParent(parent, false);
        settingGo.GetComponent<IsoObject>().Position = objPos;

        if (directionIndex > 4) {
            // Direction values above 4 mirror the setting by negating its x scale.
            var tempScale = settingGo.transform.localScale;

            tempScale.x = tempScale.x * -1;

            settingGo.transform.localScale = tempScale;
        }

        settingGo.SetActive(true);

        #endregion

        return settingGo;
    }

    private static GameObject InstantiateCharacter(string objName, string characterName, string bodyType) {
        
        Debug.Log("[InstantiateCharacter]");
        Debug.LogFormat("objName : {0}, characterName : {1}, bodyType : {2}"
            ,objName
            ,characterName
            ,bodyType);

        GameObject instancedGo = null;
        GameObject poolParentGo = null;

        if (string.Equals(objName, "Player")) {
            // The player object is taken from the pool under "Player". When the pool has none, a
            // new one is instantiated from the Player parent prefab.
            instancedGo = ObjectPoolingManager.Instance.GetObject("Player", "Player");

            if (instancedGo == null) {
                Debug.Log("Could not find player in objectpool");

                poolParentGo = ResourceManager.Load<GameObject>("Prefabs/Characters/Parents/", "Player", ResourceManager.CacheLifeTime.None);
                instancedGo = GameObject.Instantiate(poolParentGo);
            }
        }
        else {
            // Other characters try the pool for their body type, then the generic NPC pool, and
            // only then instantiate the NPC parent prefab, which is loaded with the Game cache
            // lifetime.
            instancedGo = ObjectPoolingManager.Instance.GetObject(bodyType, characterName);

            if (instancedGo == null) {
                instancedGo = ObjectPoolingManager.Instance.GetObject("NPC", characterName);

                if (instancedGo == null) {
                    poolParentGo = ResourceManager.Load<GameObject>("Prefabs/Characters/Parents/", "NPC", ResourceManager.CacheLifeTime.Game);

                    instancedGo = GameObject.Instantiate(poolParentGo);
                }
            }
        }

        return instancedGo;
    }


    #endregion //private



}
