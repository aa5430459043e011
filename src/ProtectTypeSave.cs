using UnityEngine;

/// <summary>
/// An int saved in PlayerPrefs under its key, stored XOR a hash of the profile's save key
/// ("ProtectTypeSaveKey") and that key; a key with nothing stored reads 0.
/// </summary>
public class ProtectTypeSave
{
	string key;
	int mask;
	ProtectType current;

	public ProtectTypeSave( string _key )
	{
		key = _key;
		mask = Hash( PlayerPrefs.GetString( "ProtectTypeSaveKey" ) + key );
		string stored = PlayerPrefs.GetString( key );
		current = new ProtectType( string.IsNullOrEmpty( stored ) ? 0 : int.Parse( stored ) ^ mask );
	}

	public int Value
	{
		get
		{
			return current.Value;
		}
		set
		{
			current.Value = value;
			PlayerPrefs.SetString( key, ( value ^ mask ).ToString() );
		}
	}

	/// <summary>
	/// 32-bit FNV-1a over the characters, the same in every process.
	/// </summary>
	static int Hash( string _text )
	{
		uint h = 2166136261;
		foreach( char c in _text )
		{
			h = ( h ^ c ) * 16777619;
		}
		return (int)h;
	}
}
