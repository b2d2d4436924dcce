// Stand-in for UnityScript.Lang.Array (UnityScript's dynamic, untyped array), written for this project's build; not Unity's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : IEnumerable
	{
		private readonly List<object> items;

		public Array() { items = new List<object>(); }

		public int length
		{
			get { return items.Count; }
			set
			{
				if (value < 0) throw new System.ArgumentOutOfRangeException("value");
				if (value < items.Count) items.RemoveRange(value, items.Count - value);
				while (items.Count < value) items.Add(null);
			}
		}

		public object this[int index]
		{
			get { return items[index]; }
			set
			{
				if (index >= items.Count) length = index + 1;
				items[index] = value;
			}
		}

		public int push(object value)
		{
			items.Add(value);
			return items.Count;
		}

		public void clear() { items.Clear(); }
		public void RemoveAt(int index) { items.RemoveAt(index); }

		public System.Array ToBuiltin(System.Type elementType)
		{
			System.Array result = System.Array.CreateInstance(elementType, items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				object v = items[i];
				if (v != null) result.SetValue(v, i);
			}
			return result;
		}

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}
}
