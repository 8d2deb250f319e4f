/*
 * Turns a gateway reply into the XMLNode tree that XMLNode.GetValue walks. Each element becomes an
 * XMLNode added to the XMLNodeList stored under its tag name in its parent, its own text is stored
 * under "_text" and each attribute under "@" + its name. So "<Root><Player><SK>5</SK></Player></Root>"
 * gives "5" for the path "Root>0>Player>0>SK>0>_text". Text that is null, empty or not XML gives an
 * empty XMLNode.
 */
using System.Xml;
using System.Xml.Linq;

public class XMLParser
{
	public XMLNode Parse (string text)
	{
		XMLNode root = new XMLNode();
		if (string.IsNullOrEmpty(text))
			return root;
		
		try
		{
			AddElement(root, XDocument.Parse(text).Root);
		}
		catch (XmlException)
		{
			return new XMLNode();
		}
		return root;
	}
	
	void AddElement (XMLNode parent, XElement element)
	{
		XMLNode node = new XMLNode();
		foreach (XAttribute attribute in element.Attributes())
		{
			node["@" + attribute.Name.LocalName] = attribute.Value;
		}
		
		string text = null;
		foreach (XNode child in element.Nodes())
		{
			if (child is XElement)
				AddElement(node, (XElement)child);
			else if (child is XText)
				text += ((XText)child).Value;
		}
		if (text != null)
			node["_text"] = text;
		
		string name = element.Name.LocalName;
		XMLNodeList list = parent[name] as XMLNodeList;
		if (list == null)
		{
			list = new XMLNodeList();
			parent[name] = list;
		}
		list.Push(node);
	}
}
