/*
 * Resolves a '>'-separated path through a parsed XML tree of hashtables and lists. A key that
 * holds a list must be followed by an index, and any other value ends the walk and is returned at
 * once. For example, "a>0>b" takes a's first node, then returns b's value, or b's list if b holds
 * one.
 */
using System;
using System.Collections;

public class XMLNode : Hashtable
{		
	public XMLNodeList GetNodeList( string path )
	{
		return GetObject( path ) as XMLNodeList;
	}

	public XMLNode GetNode( string path )
	{
		return GetObject( path ) as XMLNode;
	}

	public string GetValue( string path )
	{
		return GetObject( path ) as string;
	}

	private object GetObject( string path )
	{
		string[] paths = path.Split('>');
		
		XMLNode node      = this;
		XMLNodeList nList = null;
		bool   isList     = false;
		
		for( int i = 0; i < paths.Length; i++ )
		{
			if( isList )
			{
				node   = (XMLNode)nList[ int.Parse(paths[i]) ];
				isList = false;
				continue;
			}
			else
			{
				object curObject = node[ paths[i] ];
				
				if( curObject is ArrayList )
				{
					nList  = (XMLNodeList)curObject;
					isList = true;
					continue;
				}
				else
				{
					return curObject;
				}
			}
		}
		
		// Ahora el path termina en lista....
		if( isList )
			return nList;
		
		// Ahora el path termina en node (un unico elemento) ...
		return node;
	}
}
