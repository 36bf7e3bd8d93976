/*
 * A plain stand-in of the Umeng SDK: the Analytics session calls only print a line, and the JSON
 * node base classes that src/Umeng/JSONObject.cs derives from. Parsing is handed on to
 * System.Text.Json; an object becomes the game's Umeng.JSONObject, found by reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Umeng
{
	public static class Analytics
	{
		public static void onPause() { UnityEngine.Debug.Log("[umeng] onPause"); }
		public static void onResume() { UnityEngine.Debug.Log("[umeng] onResume"); }
		public static void onKillProcess() { UnityEngine.Debug.Log("[umeng] onKillProcess"); }
	}

	public enum JSONNodeType { Array, Object, String, Number, NullValue, Boolean }

	public enum JSONBinaryTag : byte { Array = 1, Object, String, Number, Boolean, Null }

	public abstract class JSONNode
	{
		protected JSONNode() {}

		public abstract JSONNodeType Tag { get; }
		public virtual bool IsObject { get { return false; } }
		public virtual JSONNode this[string aKey] { get { return null; } set {} }
		public virtual JSONNode this[int aIndex] { get { return null; } set {} }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string aKey, JSONNode aItem) {}
		public virtual JSONNode Remove(string aKey) { return null; }
		public virtual JSONNode Remove(int aIndex) { return null; }
		public virtual JSONNode Remove(JSONNode aNode) { return null; }
		public virtual IEnumerable<JSONNode> Children { get { yield break; } }
		internal virtual string ToString(string aIndent, string aPrefix) { return ToString(); }
		public virtual void Serialize(BinaryWriter aWriter) {}

		// A JSONLazyCreator (a missing key) equals null; otherwise nodes compare by reference.
		public static bool operator ==(JSONNode a, object b)
		{
			if (ReferenceEquals(a, b)) return true;
			return (a is null || a is JSONLazyCreator) && (b is null || b is JSONLazyCreator);
		}
		public static bool operator !=(JSONNode a, object b) { return !(a == b); }
		public override bool Equals(object obj) { return this == obj; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static string Escape(string aText)
		{
			var sb = new StringBuilder();
			foreach (char c in aText)
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '"': sb.Append("\\\""); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		public static JSONNode Parse(string aJSON)
		{
			using (var doc = JsonDocument.Parse(aJSON))
				return Build(doc.RootElement);
		}

		static JSONNode Build(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Type t = AppDomain.CurrentDomain.GetAssemblies()
						.Select(a => a.GetType("Umeng.JSONObject")).First(x => x != null);
					var obj = (JSONNode)Activator.CreateInstance(t);
					foreach (JsonProperty p in e.EnumerateObject())
						obj[p.Name] = Build(p.Value);
					return obj;
				case JsonValueKind.Array:
					var arr = new JSONArray();
					foreach (JsonElement item in e.EnumerateArray())
						arr.Add(null, Build(item));
					return arr;
				case JsonValueKind.String: return new JSONString(e.GetString());
				case JsonValueKind.Number: return new JSONNumber(e.GetDouble());
				case JsonValueKind.True: return new JSONBool(true);
				case JsonValueKind.False: return new JSONBool(false);
				default: return new JSONNull();
			}
		}
	}

	public class JSONNull : JSONNode
	{
		public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
		public override string ToString() { return "null"; }
		public override void Serialize(BinaryWriter aWriter) { aWriter.Write((byte)JSONBinaryTag.Null); }
	}

	// What a missing key reads as; it is not added to its owner.
	public class JSONLazyCreator : JSONNode
	{
		internal JSONNode owner;
		internal string key;
		public JSONLazyCreator(JSONNode aOwner, string aKey) { owner = aOwner; key = aKey; }
		public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
		public override string ToString() { return "null"; }
		public override void Serialize(BinaryWriter aWriter) { aWriter.Write((byte)JSONBinaryTag.Null); }
	}

	public class JSONString : JSONNode
	{
		public string Value;
		public JSONString(string aValue) { Value = aValue; }
		public override JSONNodeType Tag { get { return JSONNodeType.String; } }
		public override string ToString() { return "\"" + Escape(Value) + "\""; }
		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.String);
			aWriter.Write(Value);
		}
	}

	public class JSONNumber : JSONNode
	{
		public double Value;
		public JSONNumber(double aValue) { Value = aValue; }
		public override JSONNodeType Tag { get { return JSONNodeType.Number; } }
		public override string ToString() { return Value.ToString(CultureInfo.InvariantCulture); }
		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Number);
			aWriter.Write(Value);
		}
	}

	public class JSONBool : JSONNode
	{
		public bool Value;
		public JSONBool(bool aValue) { Value = aValue; }
		public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }
		public override string ToString() { return Value ? "true" : "false"; }
		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Boolean);
			aWriter.Write(Value);
		}
	}

	public class JSONArray : JSONNode
	{
		List<JSONNode> m_List = new List<JSONNode>();
		public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
		public override JSONNode this[int aIndex]
		{
			get { return aIndex < 0 || aIndex >= m_List.Count ? null : m_List[aIndex]; }
			set { if (aIndex >= 0 && aIndex < m_List.Count) m_List[aIndex] = value; }
		}
		public override int Count { get { return m_List.Count; } }
		public override void Add(string aKey, JSONNode aItem) { m_List.Add(aItem); }
		public override IEnumerable<JSONNode> Children { get { return m_List; } }
		public override string ToString()
		{
			return "[" + string.Join(", ", m_List.Select(n => n.ToString())) + "]";
		}
		internal override string ToString(string aIndent, string aPrefix)
		{
			string tmp = "[ ";
			foreach (JSONNode n in m_List)
			{
				if (tmp.Length > 3) tmp += ", ";
				tmp += "\n" + aPrefix + aIndent + n.ToString(aIndent, aPrefix + aIndent);
			}
			return tmp + "\n" + aPrefix + "]";
		}
		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Array);
			aWriter.Write(m_List.Count);
			foreach (JSONNode n in m_List) n.Serialize(aWriter);
		}
	}
}
