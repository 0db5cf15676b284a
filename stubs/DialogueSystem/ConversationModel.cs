// Replacement for the Pixel Crushers Dialogue System's conversation model: ConversationModel (the states of a
// conversation: an entry with the links from it whose conditions hold), ConversationState, Response, Subtitle,
// CharacterInfo and CharacterType.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public enum CharacterType
    {
        PC,
        NPC
    }

    /// <summary>A participant of a line: the actor in the database and the object in the scene, if any.</summary>
    public class CharacterInfo
    {
        internal int id;
        internal Transform transform;

        /// <summary>The actor's name in the database.</summary>
        public string nameInDatabase;

        /// <summary>The name shown: the participant's OverrideActorName, else the actor's localized name.</summary>
        public string Name;

        public CharacterType characterType;

        internal CharacterInfo(Actor actor, int actorID, Transform transform)
        {
            id = actorID;
            this.transform = transform;
            nameInDatabase = actor != null ? actor.Name : string.Empty;
            characterType = actor != null && actor.IsPlayer ? CharacterType.PC : CharacterType.NPC;
            var overrideName = transform != null ? transform.GetComponent<OverrideActorName>() : null;
            Name = overrideName != null && !string.IsNullOrEmpty(overrideName.overrideName)
                ? overrideName.overrideName
                : actor != null ? actor.LocalizedName : string.Empty;
        }
    }

    /// <summary>One line of a conversation or bark: who says it to whom, its text and its sequence.</summary>
    public class Subtitle
    {
        public CharacterInfo speakerInfo;
        public CharacterInfo listenerInfo;
        public DialogueEntry dialogueEntry;

        /// <summary>The entry's sequence; empty means the default one (a delay as long as the text takes to read).</summary>
        public string sequence;

        /// <summary>A tag naming the line: "&lt;speaker&gt;_&lt;conversation id&gt;_&lt;entry id&gt;".</summary>
        public string entrytag;

        /// <summary>The text shown, with [var=Name] and [lua(code)] tags replaced by their values.</summary>
        internal string text;

        internal Subtitle(CharacterInfo speakerInfo, CharacterInfo listenerInfo, DialogueEntry dialogueEntry)
        {
            this.speakerInfo = speakerInfo;
            this.listenerInfo = listenerInfo;
            this.dialogueEntry = dialogueEntry;
            sequence = dialogueEntry.Sequence;
            text = FormatText(dialogueEntry.SubtitleText);
            entrytag = MakeEntrytag(speakerInfo.nameInDatabase, dialogueEntry);
        }

        private static readonly Regex _tags = new Regex(@"\[var=([^\]]+)\]|\[lua\((.*?)\)\]");

        internal static string FormatText(string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0) return text ?? string.Empty;
            return _tags.Replace(text, match => match.Groups[1].Success
                ? DialogueLua.GetVariable(match.Groups[1].Value.Trim()).AsString
                : Lua.Run("return " + match.Groups[2].Value, DialogueDebug.LogInfo).AsString);
        }

        private static string MakeEntrytag(string actorName, DialogueEntry entry)
        {
            var sb = new StringBuilder();
            foreach (var c in actorName + "_" + entry.conversationID + "_" + entry.id)
            {
                sb.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            }
            return sb.ToString();
        }
    }

    /// <summary>A way on from a state: the entry a link leads to, whose conditions hold.</summary>
    public class Response
    {
        public DialogueEntry destinationEntry;

        /// <summary>The text of the response button: the entry's menu text, else its dialogue text.</summary>
        internal string text;

        internal Response(DialogueEntry destinationEntry)
        {
            this.destinationEntry = destinationEntry;
            var menuText = destinationEntry.MenuText;
            text = Subtitle.FormatText(string.IsNullOrEmpty(menuText) ? destinationEntry.SubtitleText : menuText);
        }
    }

    /// <summary>An entry of a running conversation: its line, and the PC (player) and NPC entries it may lead to.</summary>
    public class ConversationState
    {
        public Subtitle subtitle;
        public Response[] pcResponses;
        public Response[] npcResponses;

        internal ConversationState(Subtitle subtitle, Response[] pcResponses, Response[] npcResponses)
        {
            this.subtitle = subtitle;
            this.pcResponses = pcResponses;
            this.npcResponses = npcResponses;
        }

        internal bool HasAnyResponses => pcResponses.Length > 0 || npcResponses.Length > 0;
    }

    /// <summary>
    /// A conversation of the database seen from its START entry (or a given entry): the state there lists the
    /// links whose destination's conditions hold, split into PC responses (the destination's actor is a player)
    /// and NPC responses. A group entry whose conditions hold passes on to its own links. Building the model runs
    /// no entry script; a running conversation runs each entry's script when it enters the entry.
    /// </summary>
    public class ConversationModel
    {
        private readonly DialogueDatabase _database;
        private readonly Conversation _conversation;
        private readonly Transform _actor;
        private readonly Transform _conversant;
        private readonly bool _allowLuaExceptions;

        public ConversationModel(DialogueDatabase database, string title)
            : this(database, title, null, null, -1, DialogueManager.AllowLuaExceptions)
        {
        }

        internal ConversationModel(DialogueDatabase database, string title, Transform actor, Transform conversant, int initialDialogueEntryID, bool allowLuaExceptions)
        {
            _database = database;
            _actor = actor;
            _conversant = conversant;
            _allowLuaExceptions = allowLuaExceptions;
            _conversation = database != null ? database.GetConversation(title) : null;
            if (_conversation == null) return;
            var start = initialDialogueEntryID >= 0 ? _conversation.GetDialogueEntry(initialDialogueEntryID) : null;
            StartEntry = start ?? _conversation.GetFirstDialogueEntry();
            if (StartEntry != null) FirstState = GetState(StartEntry, false);
        }

        public ConversationState FirstState { get; }

        /// <summary>True if the conversation exists and a link from its first entry has conditions that hold.</summary>
        public bool HasValidEntry => FirstState != null && FirstState.HasAnyResponses;

        internal Conversation Conversation => _conversation;

        internal DialogueEntry StartEntry { get; }

        internal Transform Actor => _actor;

        internal Transform Conversant => _conversant;

        /// <summary>The state at an entry; with execute, the entry's script runs first (it may change what holds).</summary>
        internal ConversationState GetState(DialogueEntry entry, bool execute)
        {
            if (execute && !string.IsNullOrEmpty(entry.userScript))
            {
                Lua.Run(entry.userScript, DialogueDebug.LogInfo, _allowLuaExceptions);
            }
            var speaker = GetCharacterInfo(entry.ActorID);
            var listener = GetCharacterInfo(entry.ConversantID);
            var pcResponses = new List<Response>();
            var npcResponses = new List<Response>();
            AddResponses(entry, pcResponses, npcResponses, new HashSet<DialogueEntry>());
            return new ConversationState(new Subtitle(speaker, listener, entry), pcResponses.ToArray(), npcResponses.ToArray());
        }

        private void AddResponses(DialogueEntry entry, List<Response> pcResponses, List<Response> npcResponses, HashSet<DialogueEntry> visitedGroups)
        {
            foreach (var link in entry.outgoingLinks)
            {
                var destination = _database.GetDialogueEntry(link);
                if (destination == null) continue;
                if (!Lua.IsTrue(destination.conditionsString, DialogueDebug.LogInfo, _allowLuaExceptions)) continue;
                if (destination.isGroup)
                {
                    if (visitedGroups.Add(destination)) AddResponses(destination, pcResponses, npcResponses, visitedGroups);
                    continue;
                }
                var actor = _database.GetActor(destination.ActorID);
                if (actor != null && actor.IsPlayer) pcResponses.Add(new Response(destination));
                else npcResponses.Add(new Response(destination));
            }
        }

        /// <summary>The participant for an actor id: the conversation's actor or conversant object when it is theirs.</summary>
        private CharacterInfo GetCharacterInfo(int actorID)
        {
            Transform transform = null;
            if (_conversation != null)
            {
                if (actorID == _conversation.ActorID) transform = _actor;
                else if (actorID == _conversation.ConversantID) transform = _conversant;
            }
            return new CharacterInfo(_database.GetActor(actorID), actorID, transform);
        }
    }
}
