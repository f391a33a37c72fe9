/*
 * A labelled instance becomes the shared static one. Any instance with triggerEnter set writes its
 * parent's name to that label and calls its module's OnEnter when the player enters. On respawn,
 * the label text minus its last seven characters goes to AnalyticsManager.
 */
using UnityEngine;

public class CurrentModule : MonoBehaviour, IFPSListener, IRespawn
{
	static CurrentModule instance;

	public UILabel label;
	[HideInInspector]
	public ModuleController module;
	int promFPS;
	int countFPS;
	int totalFPS;

	public bool triggerEnter = false;

	void Awake()
	{
		// Without a label the component is disabled and never becomes the shared instance.
		if(label != null)
		{
			instance = this;
			Respawn.AddToPreRespawnList(this);
		}
		else
		{
			enabled = false;
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.F1))
		{
			print(label.text);
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		if(triggerEnter == false) return;

		if(c.gameObject.layer == Layers.Player)
		{
			if(instance != null)
			{
				instance.label.text = transform.parent.gameObject.name;
			}

			if(module != null)
			{
				module.OnEnter();
				countFPS = 0;
				totalFPS = 0;
				promFPS  = 60;
			}
		}
	}
	
	private void OnTriggerExit(Collider c)
	{
		if(triggerEnter) return;

		if(c.gameObject.layer == Layers.Player)
		{
			string prevModule = transform.parent.gameObject.name;
		}
	}

	public void OnRespawn()
	{
		if(label != null)
		{
			string text = label.text;
			// The label text must be at least seven characters long for this Substring call.
			AnalyticsManager.DeathModule(text.Substring(0,text.Length-7));
		}
	}

	public void OnFPSUpdate(int fps)
	{
		countFPS++;
		totalFPS += fps;
		// This is an integer running average: readings of 60 and 50 give 110 / 2 = 55.
		promFPS = totalFPS / countFPS;
	}
}
