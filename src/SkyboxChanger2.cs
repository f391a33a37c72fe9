/*
 * Cross-fades a six-sided skybox material between the texture sets in skyboxes. Awake caches
 * shader property IDs for two texture slots per face and for _Fade, then calls Init when
 * startOnAwake is set. Init backs up the material, loads the initial set into both slots and
 * disables the component. TransitionTo moves slot 2 into slot 1, loads the new set into slot 2,
 * sets _Fade to 1 and enables Update, which lowers it to 0 over the given time. OnActivatorEnter,
 * when activable, moves to the set after initial, and OnDestroy restores the backed-up properties.
 */
using System;
using UnityEngine;

[Serializable]
public class SkyboxTextures
{
	public Texture top;

	public Texture bottom;

	public Texture front;

	public Texture back;

	public Texture right;

	public Texture left;
}

public class SkyboxChanger2 : MonoBehaviour, IActivable
{
	private float _time;

	private float _targetTime;

	private float _fade;

	private Material prev;

	private int current;

	public Material material;

	public SkyboxTextures[] skyboxes;

	public int initial;

	public bool activable;

	private int frontTex1;

	private int backTex1;

	private int upTex1;

	private int downTex1;

	private int rightTex1;

	private int leftTex1;

	private int frontTex2;

	private int backTex2;

	private int upTex2;

	private int downTex2;

	private int rightTex2;

	private int leftTex2;

	private int fade;

	public bool startOnAwake = true;

	public float defaultTime = 1f;

	public void Awake()
	{
		this.frontTex1 = Shader.PropertyToID("_FrontTex1");
		this.backTex1 = Shader.PropertyToID("_BackTex1");
		this.upTex1 = Shader.PropertyToID("_UpTex1");
		this.downTex1 = Shader.PropertyToID("_DownTex1");
		this.rightTex1 = Shader.PropertyToID("_RightTex1");
		this.leftTex1 = Shader.PropertyToID("_LeftTex1");
		this.frontTex2 = Shader.PropertyToID("_FrontTex2");
		this.backTex2 = Shader.PropertyToID("_BackTex2");
		this.upTex2 = Shader.PropertyToID("_UpTex2");
		this.downTex2 = Shader.PropertyToID("_DownTex2");
		this.rightTex2 = Shader.PropertyToID("_RightTex2");
		this.leftTex2 = Shader.PropertyToID("_LeftTex2");
		this.fade = Shader.PropertyToID("_Fade");
		if (this.startOnAwake)
		{
			this.Init();
		}
	}

	public void Init()
	{
		// The copy keeps the material's properties from before any texture swap so OnDestroy can
		// put them back.
		this.prev = new Material(this.material);
		SkyboxTextures skyboxTextures = this.skyboxes[this.initial];
		this.material.SetTexture(this.frontTex1, skyboxTextures.front);
		this.material.SetTexture(this.backTex1, skyboxTextures.back);
		this.material.SetTexture(this.upTex1, skyboxTextures.top);
		this.material.SetTexture(this.downTex1, skyboxTextures.bottom);
		this.material.SetTexture(this.rightTex1, skyboxTextures.right);
		this.material.SetTexture(this.leftTex1, skyboxTextures.left);
		this.material.SetTexture(this.frontTex2, skyboxTextures.front);
		this.material.SetTexture(this.backTex2, skyboxTextures.back);
		this.material.SetTexture(this.upTex2, skyboxTextures.top);
		this.material.SetTexture(this.downTex2, skyboxTextures.bottom);
		this.material.SetTexture(this.rightTex2, skyboxTextures.right);
		this.material.SetTexture(this.leftTex2, skyboxTextures.left);
		// current is assigned only here, so each activation targets the same index, one past
		// initial.
		this.current = this.initial + 1;
		base.enabled = false;
	}

	public void Update()
	{
		// The fade is taken before time drops, so with time 2 and 0.5 s frames Update sends 1,
		// 0.75, 0.5, 0.25, then 0 and disables itself.
		this._fade = this._time / this._targetTime;
		this._time -= Time.deltaTime;
		if (this._time < 0f)
		{
			this._fade = 0f;
			base.enabled = false;
		}
		this.material.SetFloat(this.fade, this._fade);
	}

	public void TransitionTo(int index, float time)
	{
		SkyboxTextures skyboxTextures = this.skyboxes[index];
		// Slot 1 takes over the textures slot 2 held, so consecutive transitions chain on from the
		// last target set.
		this.material.SetTexture(this.frontTex1, this.material.GetTexture(this.frontTex2));
		this.material.SetTexture(this.backTex1, this.material.GetTexture(this.backTex2));
		this.material.SetTexture(this.upTex1, this.material.GetTexture(this.upTex2));
		this.material.SetTexture(this.downTex1, this.material.GetTexture(this.downTex2));
		this.material.SetTexture(this.rightTex1, this.material.GetTexture(this.rightTex2));
		this.material.SetTexture(this.leftTex1, this.material.GetTexture(this.leftTex2));
		this.material.SetTexture(this.frontTex2, skyboxTextures.front);
		this.material.SetTexture(this.backTex2, skyboxTextures.back);
		this.material.SetTexture(this.upTex2, skyboxTextures.top);
		this.material.SetTexture(this.downTex2, skyboxTextures.bottom);
		this.material.SetTexture(this.rightTex2, skyboxTextures.right);
		this.material.SetTexture(this.leftTex2, skyboxTextures.left);
		this._time = time;
		this._targetTime = time;
		this._fade = this._time / this._targetTime;
		this.material.SetFloat(this.fade, this._fade);
		base.enabled = true;
	}

	private void OnDestroy()
	{
		// Brings the material back to the state copied in Init, undoing texture and fade changes.
		this.material.CopyPropertiesFromMaterial(this.prev);
	}

	public void OnActivatorEnter()
	{
		if (!this.activable)
		{
			return;
		}
		this.TransitionTo(this.current, this.defaultTime);
	}

	public void OnActivatorRestart()
	{
	}
}
