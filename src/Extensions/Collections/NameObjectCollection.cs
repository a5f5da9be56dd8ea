/*
 * Wraps NameObjectCollectionBase with public add, lookup and position-based editing of key/value
 * pairs, and the integer indexer exposes each pair as a DictionaryEntry. Insert, RemoveAt, Swap,
 * ToFirst and ToLast all change order the same way. They copy the entries into a temporary
 * collection in the new order, Clear this one and AddRange the copy back. Contains and IndexOf
 * find keys by scanning them in order.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Reflection;

namespace Extensions.Collections
{
	/// <summary>
	/// 検索機能を追加したNameObjectCollectionBaseの拡張クラス
	/// </summary>
	public class NameObjectCollection:NameObjectCollectionBase
	{
		/// <summary>
		/// Reused by the integer indexer; because DictionaryEntry is a struct, each caller gets its
		/// own copy.
		/// </summary>
		DictionaryEntry dictionaryEntry = new DictionaryEntry();
		public NameObjectCollection()
		{
		}

		public NameObjectCollection(NameObjectCollection collection)
		{
			AddRange(collection);
		}

		/// <summary>
		/// Each key is cast to string, so non-string keys throw; IsReadOnly is set only after the
		/// entries are added so the adds themselves are allowed.
		/// </summary>
		public NameObjectCollection(IDictionary d,bool bReadOnly)
		{
			foreach(DictionaryEntry item in d)
				BaseAdd((string)item.Key,item.Value);

			IsReadOnly = bReadOnly;
		}

		public DictionaryEntry this[int index]
		{
			get
			{
				dictionaryEntry.Key = base.BaseGetKey(index);
				dictionaryEntry.Value = base.BaseGet(index);
				return dictionaryEntry;
			}
		}

		public object this[string key]
		{
			get{return BaseGet(key);}
			set{BaseSet(key,value);}
		}

		public string[] AllKeys
		{
			get{return base.BaseGetAllKeys();}
		}

		/// <summary>
		/// Reverses a copied list of keys, leaving the collection's own order unchanged.
		/// </summary>
		public string[] InvertedAllKeys
		{
			get
			{
				System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
				list.AddRange(base.BaseGetAllKeys());
				list.Reverse();
				return list.ToArray();
			}
		}

		public Array AllValues
		{
			get{return base.BaseGetAllValues();}
		}

		public Array InvertedAllValues
		{
			get
			{
				System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
				list.AddRange(base.BaseGetAllValues());
				list.Reverse();
				return list.ToArray();
			}
		}

		public string[] AllStringValues
		{
			get{return (string[])base.BaseGetAllValues(typeof(string));}
		}

		public bool HasKeys
		{
			get{return base.BaseHasKeys();}
		}

		public void Add(string key,object value)
		{
			base.BaseAdd(key,value);
		}

		public void Add(DictionaryEntry entry)
		{
			base.BaseAdd((string)entry.Key,entry.Value);
		}

		public void Remove(string key)
		{
			base.BaseRemove(key);
		}

		public void Remove(int index)
		{
			base.BaseRemoveAt(index);
		}

		public void Clear()
		{
			base.BaseClear();
		}

		public bool Contains(string key)
		{
			bool isContains = false;

			// An empty key is reported as absent without scanning; any other key is compared
			// against each entry of AllKeys.
			if (key == string.Empty) return false;

			foreach (string item in this.AllKeys)
			{
				if (item == key)
				{
					isContains = true;
					break;
				}
			}
			return isContains;
		}

		public int IndexOf(string key)
		{
			int index = -1;
			for (int i = 0; i < this.Count; i++)
			{
				// Returns the position of the first entry whose key matches, or -1 when none does.
				if (this[i].Key as string == key)
				{
					index = i;
					break;
				}
			}
			return index;
		}
		public void AddRange(NameObjectCollection values)
		{
			for (int i = 0; i < values.Count; i++)
			{
				this.Add(values[i]);
			}
		}

		public void Insert(int index,DictionaryEntry value)
		{
			// index must name an existing entry, so this inserts before any entry but cannot
			// append after the last; inserting X at 1 into A,B,C gives A,X,B,C.
			if (index >= this.Count || index < 0)
				throw new ArgumentOutOfRangeException("int index",string.Format("{0}: index number is smaller than 0 or bigger than this.Count.",System.Reflection.MethodBase.GetCurrentMethod().Name)); 

			NameObjectCollection tmp = new NameObjectCollection(); 

			for (int i = 0; i < index; i++)
				tmp.Add(this[i]);

			tmp.Add(value);

			for (int i = index; i < this.Count;i++)
				tmp.Add(this[i]);

			this.Clear();
			this.AddRange(tmp);
		}

		public void RemoveAt(int index)
		{
			if(index >= this.Count || index < 0)
				throw new ArgumentOutOfRangeException("int index",string.Format("{0}: index number is smaller than 0 or bigger than this.Count.",System.Reflection.MethodBase.GetCurrentMethod().Name)); 

			NameObjectCollection tmp = new NameObjectCollection(); 

			for (int i = 0; i < index; i++)
				tmp.Add(this[i]);

			for (int i = index + 1; i < this.Count; i++)
				tmp.Add(this[i]);

			this.Clear();
			this.AddRange(tmp);
		}

		/// <summary>
		/// Replaces the entry at index with value, key included, and keeps every other entry in its
		/// position.
		/// </summary>
		public void Swap(int index,DictionaryEntry value)
		{
			if (index >= this.Count || index < 0)
				throw new ArgumentOutOfRangeException("int index",string.Format("{0}: index number is smaller than 0 or bigger than this.Count.",System.Reflection.MethodBase.GetCurrentMethod().Name)); 

			NameObjectCollection tmp = new NameObjectCollection(); 

			for (int i = 0; i < index; i++)
				tmp.Add(this[i]);

			tmp.Add(value);

			for (int i = index + 1; i < this.Count; i++)
				tmp.Add(this[i]);

			this.Clear();
			this.AddRange(tmp);
		}
		/// <summary>
		/// Every position whose key equals key receives value, key and all; an absent key leaves
		/// contents and order as they were.
		/// </summary>
		public void Swap(string key,DictionaryEntry value)
		{
			NameObjectCollection tmp = new NameObjectCollection();

			foreach(string keyString in this.AllKeys)
				if(keyString == key)
					tmp.Add(value);
				else
					tmp.Add(keyString,this[keyString]);

			this.Clear();
			this.AddRange(tmp);
		}

		/// <summary>
		/// Exchanges the entries at src and dest in one rebuilding pass; Swap(0, 2) on A,B,C gives
		/// C,B,A.
		/// </summary>
		public void Swap(int src,int dest)
		{
			if(src > this.Count || dest > this.Count)
				throw new ArgumentOutOfRangeException(MethodBase.GetCurrentMethod().Name); 

			DictionaryEntry tmpsrc = this[src];
			DictionaryEntry tmpdest = this[dest];
			NameObjectCollection tmp = new NameObjectCollection();

			for (int i = 0; i < this.Count; i++)
				if (i == src)
					tmp.Add(tmpdest);
				else if (i == dest)
					tmp.Add(tmpsrc);
				else
					tmp.Add(this[i]);

			this.Clear();
			this.AddRange(tmp);
		}

		public void Swap(string src,string dest)
		{
			// Both keys must be present; each key then takes the other's position and carries its
			// own value with it.
			if(!this.Contains(src) || !this.Contains(dest))
				throw new ArgumentOutOfRangeException(MethodBase.GetCurrentMethod().Name); 

			NameObjectCollection tmp = new NameObjectCollection(); 

			foreach(string key in this.AllKeys)
				if(key == src)
					tmp.Add(dest,this[dest]);
				else if(key == dest)
					tmp.Add(src,this[src]);
				else
					tmp.Add(key,this[key]);

			this.Clear();
			this.AddRange(tmp);
		}

		public void ToLast(int index)
		{
			this.Swap(index,this.Count - 1);
		}

		/// <summary>
		/// Swaps src with whichever key is currently last, so ToLast("A") on A,B,C gives C,B,A.
		/// </summary>
		public void ToLast(string src)
		{
			DictionaryEntry last = this[Count-1];
			string dest = (string)last.Key;

			this.Swap(src,dest);
		}

		public void ToFirst(int index)
		{
			this.Swap(index,0);
		}

		public void ToFirst(string src)
		{
			DictionaryEntry first = this[0];
			string dest = (string)first.Key;

			this.Swap(src,dest);
		}

		/// <summary>
		/// Renames src to dest while keeping its value and position, and returns false if any step
		/// throws.
		/// </summary>
		public bool SwapKey(string src ,string dest)
		{
			try
			{
				//その時の対象のValueを取り出して
				DictionaryEntry set = new DictionaryEntry(dest,this[src]);
				//入れ替える
				this.Swap(src,set);
			}
			catch
			{
				return false;
			}
			return true;
		}
	}
}
