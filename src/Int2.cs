using UnityEngine;

[System.Serializable]
public struct Int2
{
	public int x;
	public int y;

	public Int2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	// Reads what ToString writes, "x,y" (as the level data has it); "(x, y)" reads too
	public Int2(string text)
	{
		string[] values = text.Trim().Trim('(', ')').Split(',');
		x = int.Parse(values[0]);
		y = int.Parse(values[1]);
	}

	public override string ToString()
	{
		return x + "," + y;
	}

	public override bool Equals(object obj)
	{
		return obj is Int2 && this == (Int2)obj;
	}

	public override int GetHashCode()
	{
		return x * 397 ^ y;
	}

	public static bool operator ==(Int2 a, Int2 b)
	{
		return a.x == b.x && a.y == b.y;
	}

	public static bool operator !=(Int2 a, Int2 b)
	{
		return !(a == b);
	}
}
