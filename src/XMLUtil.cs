/*
 * Reads from the parsed XML tree by always taking the first node under each name.
 */
using System;

public class XMLUtil
{
	public static string GetNodeValue(XMLNode node, string nodeName)
	{
		XMLNodeList nodeList = node[nodeName] as XMLNodeList;
		
		if (nodeList != null)
			return (string)((XMLNode)nodeList[0])["_text"];

		return string.Empty;
	}
	
	public static XMLNode GetUniqueNode(XMLNode node, string path)
	{
		string[] nodes = path.Split('>');
		for( int i = 0; i < nodes.Length; i++ )
		{
			XMLNodeList nodeList = node[nodes[i]] as XMLNodeList;
			// For example, "a>b" returns the first b inside the first a.
			node = nodeList[0] as XMLNode;
		}
		return node;		
	}
	
	public static XMLNodeList GetNodeList(XMLNode node, string path, string listName)
	{
		return GetUniqueNode(node, path)[listName] as XMLNodeList;
	}	
}
