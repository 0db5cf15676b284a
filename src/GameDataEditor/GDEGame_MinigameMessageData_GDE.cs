/*
 * Keeps one message and two comment strings for an item in step with GDEDataManager under _key.
 * The setters write changed values, while the load and reset paths fill the backing fields
 * directly without writing back. Loading always ends in LoadFromSavedData, and cloning goes
 * through the setters under a new GUID key.
 */
using System;
using System.Collections.Generic;
namespace GameDataEditor
{
	public class GDEGame_MinigameMessageData : IGDEData
	{
		private static string messageKey = "message";
		private static string commentsKey = "comments";
		private static string comments2Key = "comments2";
		private string _message;
		private string _comments;
		private string _comments2;

		public GDEGame_MinigameMessageData( string key ) : base( key )
		{
			GDEDataManager.RegisterItem( this.SchemaName(), key );
		}

		// Attribute
		public string message {
			get { 
				return _message;
			} 
			set {
				// String != compares contents, so an equal value or null over null skips
				// SetString. Otherwise the field is updated and then written under _key and this
				// property's key.
				if (_message != value) {
					_message = value;
					GDEDataManager.SetString( _key, messageKey, _message );
				}
			} 
		} 
		// Attribute
		public string comments {
			get { 
				return _comments;
			} 
			set {
				if (_comments != value) {
					_comments = value;
					GDEDataManager.SetString( _key, commentsKey, _comments );
				}
			} 
		} 
		// Attribute
		public string comments2 {
			get { 
				return _comments2;
			} 
			set {
				if (_comments2 != value) {
					_comments2 = value;
					GDEDataManager.SetString( _key, comments2Key, _comments2 );
				}
			} 
		} 

		public override Dictionary<string, object> SaveToDict()
		{		
			Dictionary<string,object> data = new Dictionary<string, object>();
			data["_gdeSchema"] = "Game_MinigameMessage";
			
			// Attribute
			data.Merge(true, message.ToGDEDict(messageKey)); // string
			
			// Attribute
			data.Merge(true, comments.ToGDEDict(commentsKey)); // string
			
			// Attribute
			data.Merge(true, comments2.ToGDEDict(comments2Key)); // string
			return data;
		}
		
		public override void UpdateCustomItems(bool rebuildKeyList)
		{
		}

		public override void LoadFromDict(string dataKey, Dictionary<string,object> dict)
		{
			// _key is set before any read. Dict values go into the backing fields first so that
			// LoadFromSavedData passes them as the third argument of GetString.
			_key = dataKey;
			if (dict == null)
			{
				LoadFromSavedData(dataKey);
			}
			else
			{
				// Attribute - string
				dict.TryGetString(messageKey, out _message );
		
				// Attribute - string
				dict.TryGetString(commentsKey, out _comments );
		
				// Attribute - string
				dict.TryGetString(comments2Key, out _comments2 );
				LoadFromSavedData(dataKey);
			}
		}
		
		public override void LoadFromSavedData(string dataKey)
		{
			_key = dataKey;
			
			// Attribute - string
			_message = GDEDataManager.GetString(_key, messageKey, _message);
	
			// Attribute - string
			_comments = GDEDataManager.GetString(_key, commentsKey, _comments);
	
			// Attribute - string
			_comments2 = GDEDataManager.GetString(_key, comments2Key, _comments2);
		}


#region cloning

		public GDEGame_MinigameMessageData ShallowClone()
		{
			// A new GUID key is used, and only values that differ from the new object's null
			// fields are written to the manager through the setters. DeepClone returns the same
			// thing, because strings are immutable.
			return new GDEGame_MinigameMessageData( System.Guid.NewGuid().ToString() )
			{
				message = message,
				comments = comments,
				comments2 = comments2,
			};
		}
		public GDEGame_MinigameMessageData DeepClone()
		{
			return this.ShallowClone();
		}
#endregion

#region reset
		public void Reset_message()
		{
			GDEDataManager.ResetToDefault( _key, messageKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			// The value is read straight into the backing field, so the reset value is not written
			// back through the setter.
			dict.TryGetString(messageKey, out _message );
		}
		public void Reset_comments()
		{
			GDEDataManager.ResetToDefault( _key, commentsKey );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(commentsKey, out _comments );
		}
		public void Reset_comments2()
		{
			GDEDataManager.ResetToDefault( _key, comments2Key );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			dict.TryGetString(comments2Key, out _comments2 );
		}
		public void ResetAll()
		{
			// All three keys are reset before reading, and then LoadFromDict reloads every field
			// from the fetched dict and the manager.
			GDEDataManager.ResetToDefault( _key, messageKey );
			GDEDataManager.ResetToDefault( _key, commentsKey );
			GDEDataManager.ResetToDefault( _key, comments2Key );
			Dictionary<string, object> dict;
			GDEDataManager.Get ( _key, out dict);
			LoadFromDict( _key, dict );
		}
#endregion

	}
}
