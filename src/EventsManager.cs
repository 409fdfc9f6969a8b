/*
 * The game's event hub. Instance is found or made on first use, so scripts may subscribe from their
 * own Awake whatever order the engine wakes them in: the first read finds the scene's EventsManager
 * or, if there is none yet, makes one on a new GameObject "EventsManager".
 * Each Trigger method raises its Action field when it has listeners.
 */
using System;
using UnityEngine;

namespace Zalmera
{
	public class EventsManager : MonoBehaviour
	{
		private static EventsManager instance;

		public static EventsManager Instance
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<EventsManager>();
					if (instance == null)
						instance = new GameObject("EventsManager").AddComponent<EventsManager>();
				}
				return instance;
			}
		}

		public Action<Scene.Type> OnLoadScene;
		public Action<bool> OnCharacterDragState;
		public Action<GameObject> OnItemLockStateChanged;
		public Action<GameObject> OnMoveHeart;
		public Action OnShowHeartsMenu;
		public Action OnCheckHeartBar;

		void Awake()
		{
			if (instance == null)
				instance = this;
		}

		void OnDestroy()
		{
			if (instance == this)
				instance = null;
		}

		public void TriggerLoadScene(Scene.Type type)
		{
			if (OnLoadScene != null)
				OnLoadScene(type);
		}

		public void TriggerCharacterDragState(bool state)
		{
			if (OnCharacterDragState != null)
				OnCharacterDragState(state);
		}

		public void TriggerOnItemLockStateChanged(GameObject item)
		{
			if (OnItemLockStateChanged != null)
				OnItemLockStateChanged(item);
		}

		public void TriggerMoveHeart(GameObject heart)
		{
			if (OnMoveHeart != null)
				OnMoveHeart(heart);
		}

		public void TriggerShowHeartsMenu()
		{
			if (OnShowHeartsMenu != null)
				OnShowHeartsMenu();
		}

		public void TriggerCheckHeartBar()
		{
			if (OnCheckHeartBar != null)
				OnCheckHeartBar();
		}
	}
}
