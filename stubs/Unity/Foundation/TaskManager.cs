// Stands in for the Foundation task library's TaskManager: a MonoBehaviour singleton, kept across
// scene loads, that runs coroutines for code that is not a MonoBehaviour itself.
using System.Collections;
using UnityEngine;

namespace Foundation
{
	public class TaskManager : MonoBehaviour
	{
		static TaskManager _instance;

		/// <summary>Created on first use (again after it was destroyed) on a GameObject kept across scenes.</summary>
		public static TaskManager Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject("TaskManager");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<TaskManager>();
				}
				return _instance;
			}
		}

		public static Coroutine StartRoutine(IEnumerator routine)
		{
			return Instance.StartCoroutine(routine);
		}
	}
}
