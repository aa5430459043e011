/// <summary>
/// An int that is never held in plain form: it is kept XOR a random mask of its own.
/// </summary>
public class ProtectType
{
	static System.Random maskSource = new System.Random();

	int mask;
	int hidden;

	public ProtectType()
	{
		mask = maskSource.Next();
		hidden = mask;
	}

	public ProtectType( int _value ) : this()
	{
		Value = _value;
	}

	public int Value
	{
		get
		{
			return hidden ^ mask;
		}
		set
		{
			hidden = value ^ mask;
		}
	}
}
