/*
 * Looks up values in a parsed XML tree held as nested hashtables and lists. A path such as "a>0>b"
 * is split on '>': a key that yields a list makes the next segment an integer index into it, and
 * the first non-list value ends the walk early.
 */
using System;
using System.Collections;
public class XMLNode:Hashtable{
	public XMLNode GetNode (string path) {
		return GetObject(path) as XMLNode;
	}
	
	public XMLNodeList GetNodeList(string path) {
		return GetObject(path) as XMLNodeList;
	}
	
	public string GetValue(string path) {
		return GetObject(path) as string;
	}
	
	private object GetObject(string path) {
		string[] Ns=path.Split(new char[]{'>'});
		XMLNode N=this;
		XMLNodeList L=null;
		bool flag = false;	
		object ret;
		for(int i=0; i<Ns.Length; i++) {
			if(flag) {
				N=(XMLNode)L[int.Parse(Ns[i])];
				ret=N;
				flag=false;
			} else {
				ret=N[Ns[i]];
				if(ret is ArrayList) {
					L=(XMLNodeList)ret;
					flag=true;
				} else {
					return ret;
				}			
			}			
		}
		
		if (flag) return L;
		return N;
    }
}
public class XMLNodeList:ArrayList{
	
	/// <summary>
	/// Throws on an empty list, because Count-1 is then -1.
	/// </summary>
	public XMLNode Pop() {
		XMLNode T=null;
		T=(XMLNode)this[Count-1];
		this.Remove(T);
		return T;
	}
	
	public int Push(XMLNode item) {
		Add(item);
		return Count;
	}
	
}
