using UnityEngine;

// One node a line: indent tabs, then <name>value</name>
public class VerySimpleXml
{
	public static string StartNode(string name, int indent = 0)
	{
		return new string('\t', indent) + "<" + name + ">";
	}

	public static string EndNode(string name, int indent = 0)
	{
		return new string('\t', indent) + "</" + name + ">";
	}

	// The text between <name> and </name> on the line
	public static string NodeValue(string line, string name)
	{
		string startNode = StartNode(name);
		int valueStart = line.IndexOf(startNode) + startNode.Length;
		int valueEnd = line.IndexOf(EndNode(name), valueStart);
		return line.Substring(valueStart, valueEnd - valueStart);
	}
}
