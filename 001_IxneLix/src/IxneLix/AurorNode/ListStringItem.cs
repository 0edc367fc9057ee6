/*
 * Wraps a single string so that lists of names can be edited as objects. Implicit conversions make
 * it interchangeable with string when it is copied to and from serialized messages.
 */
using System;
using UnityEngine;


namespace IxneLix.AurorNode
{
	public class ListStringItem
	{
		private string _item;

		public ListStringItem()
		{
			_item = String.Empty;
		}

		public ListStringItem(string item)
		{
			// String.Copy throws ArgumentNullException for null, so a null name cannot be wrapped
			// here.
			_item = String.Copy(item);
		}
		
		public static implicit operator ListStringItem(string item)
		{
			return new ListStringItem(item);
		}

		/// <summary>
		/// Converting a null ListStringItem throws, because GetItem is called on it.
		/// </summary>
		public static implicit operator string(ListStringItem item)
		{
			return item.GetItem();
		}

		
		public string GetItem()
		{
			return _item;
		}

		public void SetItem(string item)
		{
			_item = item;
		}
	}
}
