using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// JSON for the game's data: objects decode to Dictionary&lt;string, object&gt;, arrays to
/// List&lt;object&gt;, whole numbers to long, other numbers to double. Text that is not valid JSON
/// decodes to null. Parsing and writing are done by System.Text.Json.
/// </summary>
public static class LanvoraJSON
{
	public static object jsonDecode( string _json )
	{
		if( string.IsNullOrEmpty( _json ) )
		{
			return null;
		}

		try
		{
			using( JsonDocument document = JsonDocument.Parse( _json ) )
			{
				return FromElement( document.RootElement );
			}
		}
		catch( JsonException )
		{
			return null;
		}
	}

	/// <summary>
	/// Null when the text is not a JSON object.
	/// </summary>
	public static Dictionary<string, object> dictionaryFromJson( string _json )
	{
		return jsonDecode( _json ) as Dictionary<string, object>;
	}

	public static string jsonEncode( object _value )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			using( Utf8JsonWriter writer = new Utf8JsonWriter( stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping } ) )
			{
				WriteValue( writer, _value );
			}

			return Encoding.UTF8.GetString( stream.ToArray() );
		}
	}

	/// <summary>
	/// Enum value by its name, case ignored. An unknown name throws ArgumentException, as
	/// Enum.Parse does.
	/// </summary>
	public static T parseEnum<T>( string _value )
	{
		return (T)Enum.Parse( typeof( T ), _value, true );
	}

	private static object FromElement( JsonElement _element )
	{
		switch( _element.ValueKind )
		{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach( JsonProperty property in _element.EnumerateObject() )
				{
					dict[property.Name] = FromElement( property.Value );
				}
				return dict;

			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach( JsonElement item in _element.EnumerateArray() )
				{
					list.Add( FromElement( item ) );
				}
				return list;

			case JsonValueKind.String:
				return _element.GetString();

			case JsonValueKind.Number:
				long whole;
				if( _element.TryGetInt64( out whole ) )
				{
					return whole;
				}
				return _element.GetDouble();

			case JsonValueKind.True:
				return true;

			case JsonValueKind.False:
				return false;

			default:
				return null;
		}
	}

	private static void WriteValue( Utf8JsonWriter _writer, object _value )
	{
		if( _value == null )
		{
			_writer.WriteNullValue();
		}
		else if( _value is string )
		{
			_writer.WriteStringValue( (string)_value );
		}
		else if( _value is bool )
		{
			_writer.WriteBooleanValue( (bool)_value );
		}
		else if( _value is float )
		{
			_writer.WriteNumberValue( (float)_value );
		}
		else if( _value is double )
		{
			_writer.WriteNumberValue( (double)_value );
		}
		else if( _value is int || _value is long )
		{
			_writer.WriteNumberValue( Convert.ToInt64( _value ) );
		}
		else if( _value is IDictionary )
		{
			_writer.WriteStartObject();
			foreach( DictionaryEntry entry in (IDictionary)_value )
			{
				_writer.WritePropertyName( Convert.ToString( entry.Key, CultureInfo.InvariantCulture ) );
				WriteValue( _writer, entry.Value );
			}
			_writer.WriteEndObject();
		}
		else if( _value is IEnumerable )
		{
			_writer.WriteStartArray();
			foreach( object item in (IEnumerable)_value )
			{
				WriteValue( _writer, item );
			}
			_writer.WriteEndArray();
		}
		else
		{
			_writer.WriteStringValue( _value.ToString() );
		}
	}
}
