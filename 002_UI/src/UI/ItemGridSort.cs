/*
 * Makes the UIGrid on the same object order its children by comparing the Item bound to each
 * child.
 */
using System;
using EZData;
using Proto;
using Service;
using UnityEngine;
using Item = Service.Item;

namespace UI
{
	public class ItemGridSort : MonoBehaviour
	{
		private void Awake()
		{
			var grid = GetComponent<UIGrid>();
			if (grid != null)
			{
				// The grid is switched to custom sorting so that it uses onCustomSort; without a
				// UIGrid on the object, nothing changes.
				grid.sorting = UIGrid.Sorting.Custom;
				grid.onCustomSort = SortEquipItem;
			}
		}
		
		private static Item ItemForTransform(Transform t)
		{
			// Each child needs an ItemBinding; if it lacks one, GetComponent returns null and
			// reading Item throws.
			return t.GetComponent<ItemBinding>().Item;
		}
		
		public static int SortEquipItem(Transform a, Transform b)
		{
			var equipA = ItemForTransform(a);
			var equipB = ItemForTransform(b);	
			return equipA.CompareTo(equipB);
		}

	}
}
