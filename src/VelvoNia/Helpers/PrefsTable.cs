using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace VelvoNia.Helpers
{
	/// <summary>
	/// A named set of values kept in PlayerPrefs under "&lt;name&gt;.&lt;key&gt;", with the list of its keys
	/// and of the keys changed or deleted since the last upload kept there too, so that a restart
	/// neither loses a value nor forgets what still has to go to the server. Values are strings.
	/// </summary>
	public class PrefsTable
	{
		private readonly string m_name;

		public PrefsTable( string _name )
		{
			m_name = _name;
		}

		private string StoredKey( string _key )
		{
			return m_name + "." + _key;
		}

		public bool HasKey( string _key )
		{
			return PlayerPrefs.HasKey( StoredKey( _key ) );
		}

		/// <summary>
		/// The stored text, or null when the key has no value.
		/// </summary>
		public string Get( string _key )
		{
			string stored = StoredKey( _key );
			return PlayerPrefs.HasKey( stored ) ? PlayerPrefs.GetString( stored, string.Empty ) : null;
		}

		/// <summary>
		/// The stored number, or _default_value when the key has none.
		/// </summary>
		public int GetInt( string _key, int _default_value )
		{
			int value;
			string text = Get( _key );
			return text != null && int.TryParse( text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value ) ? value : _default_value;
		}

		/// <summary>
		/// Stores a value; returns whether it differs from the one stored before. A changed value is
		/// noted for the next upload.
		/// </summary>
		public bool Set( string _key, string _value )
		{
			if( _value == null )
			{
				_value = string.Empty;
			}
			if( Get( _key ) == _value )
			{
				return false;
			}
			PlayerPrefs.SetString( StoredKey( _key ), _value );
			AddTo( "keys", _key );
			AddTo( "dirty", _key );
			RemoveFrom( "deleted", _key );
			return true;
		}

		/// <summary>
		/// Stores a value that came from the server: nothing is noted for upload.
		/// </summary>
		public void SetFromServer( string _key, string _value )
		{
			PlayerPrefs.SetString( StoredKey( _key ), _value ?? string.Empty );
			AddTo( "keys", _key );
			RemoveFrom( "dirty", _key );
			RemoveFrom( "deleted", _key );
		}

		public void Delete( string _key )
		{
			if( !HasKey( _key ) )
			{
				return;
			}
			PlayerPrefs.DeleteKey( StoredKey( _key ) );
			RemoveFrom( "keys", _key );
			RemoveFrom( "dirty", _key );
			AddTo( "deleted", _key );
		}

		public List<string> ChangedKeys
		{
			get { return ReadList( "dirty" ); }
		}

		public List<string> DeletedKeys
		{
			get { return ReadList( "deleted" ); }
		}

		public bool HasChanges
		{
			get { return ReadList( "dirty" ).Count > 0 || ReadList( "deleted" ).Count > 0; }
		}

		/// <summary>
		/// Notes every stored key for the next upload (a new account takes over this device's values).
		/// </summary>
		public void MarkAllChanged()
		{
			WriteList( "dirty", ReadList( "keys" ) );
		}

		/// <summary>
		/// After an upload: the uploaded keys are no longer pending.
		/// </summary>
		public void ClearChanges( ICollection<string> _uploaded, ICollection<string> _deleted )
		{
			List<string> dirty = ReadList( "dirty" );
			dirty.RemoveAll( _uploaded.Contains );
			WriteList( "dirty", dirty );
			List<string> deleted = ReadList( "deleted" );
			deleted.RemoveAll( _deleted.Contains );
			WriteList( "deleted", deleted );
		}

		private string ListKey( string _list )
		{
			return m_name + ".__" + _list;
		}

		private List<string> ReadList( string _list )
		{
			List<string> result = new List<string>();
			List<object> decoded = LanvoraJSON.jsonDecode( PlayerPrefs.GetString( ListKey( _list ), string.Empty ) ) as List<object>;
			if( decoded != null )
			{
				foreach( object item in decoded )
				{
					if( item is string )
					{
						result.Add( (string)item );
					}
				}
			}
			return result;
		}

		private void WriteList( string _list, List<string> _items )
		{
			PlayerPrefs.SetString( ListKey( _list ), LanvoraJSON.jsonEncode( _items ) );
		}

		private void AddTo( string _list, string _key )
		{
			List<string> items = ReadList( _list );
			if( !items.Contains( _key ) )
			{
				items.Add( _key );
				WriteList( _list, items );
			}
		}

		private void RemoveFrom( string _list, string _key )
		{
			List<string> items = ReadList( _list );
			if( items.Remove( _key ) )
			{
				WriteList( _list, items );
			}
		}
	}
}
