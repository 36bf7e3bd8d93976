/*
 * Holds a JSON object as a dictionary of child nodes and implements the JSONNode operations for
 * it: keyed and indexed access, adding, removing, enumeration, compact and indented text output,
 * and binary serialization. A null value is always stored as a JSONNull, so every stored child is
 * a node. Reading a missing key does not add it. It returns a JSONLazyCreator tied to this object
 * and that key. The static JSON class only forwards parsing to JSONNode.Parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Umeng
{
	public class JSONObject : JSONNode, IEnumerable
	{
		private Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode> ();
		public JSONObject(){}
		#region common interface
		public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
		public override bool IsObject{ get { return true; } }
		public override JSONNode this [string aKey]
		{
			get {
				if (m_Dict.ContainsKey (aKey))
				{
					return m_Dict [aKey];
				} 
				else
				{
					// A missing key yields a placeholder bound to this object and the key instead
					// of null, and the dictionary is left unchanged by the read.
					return new JSONLazyCreator (this, aKey);
				}
			}
			set {
				if (value == null) { value = new JSONNull (); }
				if (m_Dict.ContainsKey (aKey)) {
					m_Dict [aKey] = value;
				} else {
					m_Dict.Add (aKey, value);
				}
			}
		}
		/// <summary>
		/// Index access follows the dictionary's enumeration order through ElementAt, so each call
		/// walks the entries. An out-of-range index reads as null, and a set with one is ignored
		/// rather than adding an entry.
		/// </summary>
		public override JSONNode this [int aIndex]
		{
			get {
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return null;
				return m_Dict.ElementAt (aIndex).Value;
			}
			set {
				if (value == null) { value = new JSONNull (); }
				if (aIndex < 0 || aIndex >= m_Dict.Count)
					return;
				string _key = m_Dict.ElementAt (aIndex).Key;
				m_Dict [_key] = value;
			}
		}
		public override int Count {
			get {
				return m_Dict.Count;
			}
		}
		public override void Add (string aKey, JSONNode aItem)
		{
			if (aItem == null) { aItem = new JSONNull (); }
			
			if (!string.IsNullOrEmpty (aKey)) {
				if (m_Dict.ContainsKey (aKey))
					m_Dict [aKey] = aItem;
				else
					m_Dict.Add (aKey, aItem);
			} else {
				// A null or empty key still stores the item, under a fresh GUID string, so
				// repeated keyless adds do not collide.
				m_Dict.Add (Guid.NewGuid ().ToString (), aItem);
			}
		}
		public override JSONNode Remove (string aKey)
		{
			if (!m_Dict.ContainsKey (aKey))
				return null;
			JSONNode tmp = m_Dict [aKey];
			m_Dict.Remove (aKey);
			return tmp;
		}
		public override JSONNode Remove (int aIndex)
		{
			if (aIndex < 0 || aIndex >= m_Dict.Count)
				return null;
			var item = m_Dict.ElementAt (aIndex);
			m_Dict.Remove (item.Key);
			return item.Value;
		}
		/// <summary>
		/// Remove the specified aNode.
		/// </summary>
		public override JSONNode Remove (JSONNode aNode)
		{
			
			try {
				// First throws when no entry holds this exact node (compared with ==), and the
				// catch turns that into a null return. Only the first matching entry is removed.
				var item = m_Dict.Where (k => k.Value == aNode).First ();
				m_Dict.Remove (item.Key);
				return aNode;
			} catch {
				return null;
			}
		}
		public override IEnumerable<JSONNode> Children
		{
			get {
				foreach (KeyValuePair<string, JSONNode> N in m_Dict)
					yield return N.Value;
			}
		}
		public IEnumerator GetEnumerator ()
		{
			foreach (KeyValuePair<string, JSONNode> N in m_Dict)
				yield return N;
		}
		public override string ToString ()
		{
			string tmp = "{";
			foreach (KeyValuePair<string, JSONNode> k in m_Dict) {
				// Before the first entry the string is just the brace, so the separator is added
				// only from the second entry on.
				if (tmp.Length > 2)
					tmp += ", ";
				tmp += "\"" + JSONNode.Escape (k.Key) + "\":" + k.Value.ToString ();
			}
			tmp += "}";
			return tmp;
		}
		internal override string ToString (string aIndent, string aPrefix)
		{
			string tmp = "{ ";
			foreach (KeyValuePair<string, JSONNode> k in m_Dict) {
				// The opening is two characters here, so the threshold is 3 and the separator
				// again starts from the second entry.
				if (tmp.Length > 3)
					tmp += ", ";
				tmp += "\n" + aPrefix + aIndent + "\"" + JSONNode.Escape (k.Key) + "\" : ";
				tmp += k.Value.ToString (aIndent, aPrefix + aIndent);
			}
			tmp += "\n" + aPrefix + "}";
			return tmp;
		}
		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Object);
			// The entry count is written before the pairs so a reader knows how many to expect.
			// Each value then writes its own tag and contents recursively.
			aWriter.Write (m_Dict.Count);
			foreach (string k in m_Dict.Keys)
			{
				aWriter.Write (k);
				m_Dict [k].Serialize(aWriter);
			}
		}
		#endregion common interface

	}

	public static class JSON{
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse (aJSON);
		}
	}
}
