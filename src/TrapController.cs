/*
 * Fans one activator signal out to several groups of activables, each with its own delay. Editor
 * buttons fill the group list from the children of trapContainer and create a trigger child wired
 * back to this object. On activation each group runs a delay coroutine on this component before
 * calling its activables; a restart cancels pending delays and restarts only groups whose
 * activables were actually called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrapController : MonoBehaviour, IActivable
{
	public GameObject trigger;
	public GameObject trapContainer;

	public Trap[] traps;

	[System.Serializable]
	public class Trap
	{
		[HideInInspector]
		public string name;
		public GameObject gameObject;
		/// <summary>
		/// Held as MonoBehaviour; each element is cast to IActivable when called, so every entry
		/// must implement it.
		/// </summary>
		public MonoBehaviour[] trapActivables;
		public float delay;

		private bool triggered;
		private bool activated;
		
		public IEnumerator Activate()
		{
			// A second activation before a restart is ignored.
			if(triggered) yield break;
			triggered = true;
			if(delay > 0.01f) yield return new WaitForSeconds(delay);
			OnActivate();
		}
		public void Deactivate()
		{
			if(!triggered) return;
			triggered = false;
			OnDeactivate();
		}

		private void OnActivate()
		{
			activated = true;
			foreach(IActivable activable in trapActivables)
			{
				activable.OnActivatorEnter();
			}
		}
		
		private void OnDeactivate()
		{
			if(!activated) return;
			activated = false;
			foreach(IActivable activable in trapActivables)
			{
				activable.OnActivatorRestart();
			}
		}
	}

	#region Activables
	[EditorButton("Reload Activables")]
	private void ReloadActivables()
	{
		if(!trapContainer)
		{
			Debug.LogError("Settear contenedor de trampas primero");
			return;
		}

		int count = trapContainer.transform.childCount;
		traps = new Trap[count];

		for(int i=0;i<count;i++)
		{
			Trap trap = new Trap();
			GameObject child = trapContainer.transform.GetChild(i).gameObject;

			trap.gameObject = child;
			trap.name = child.name;
			IActivable[] activables = child.GetComponentsInChildren<IActivable>();
			List<MonoBehaviour> toAdd = new List<MonoBehaviour>();
			foreach(IActivable activable in activables)
			{
				// The controller's own IActivable is skipped when found among the children's
				// components.
				if(activable.Equals(this)) continue;
				toAdd.Add(activable as MonoBehaviour);
			}
			trap.trapActivables = toAdd.ToArray();

			traps[i] = trap;
		}
	}

	[EditorButton("Create trigger")]
	private void CreateTrigger()
	{
		GameObject go = new GameObject("Trap Trigger");
		go.transform.parent = transform;
		go.layer = Layers.Triggers; // Envoke Layer
		
		BoxCollider col = go.AddComponent<BoxCollider>();
		// With the default unit box, this raises its bottom to the object's origin.
		col.center += Vector3.up * 0.5f;
		col.isTrigger = true;
		ObjectMover om = go.AddComponent<ObjectMover>();
		om.respawnable = true;
		NotifyIActivable notify = go.AddComponent<NotifyIActivable>();
		notify.activables = new GameObject[1];
		notify.activables[0] = gameObject;
		notify.respawn = true;

		trigger = go;
	}
	#endregion

	#region IActivables
	public void OnActivatorEnter()
	{
		foreach(Trap trap in traps)
		{
			StartCoroutine(trap.Activate());
		}
	}

	public void OnActivatorRestart()
	{
		// Stopping coroutines first cancels any group still waiting out its delay, which then has
		// activated false and gets no restart call.
		StopAllCoroutines();
		foreach(Trap trap in traps)
		{
			trap.Deactivate();
		}
	}
	#endregion

	#region Coroutines
	private IEnumerator ActivateTrapWithDelay(IActivable activable, float delay)
	{
		yield return new WaitForSeconds(delay);
		activable.OnActivatorEnter();
	}
	#endregion
}
