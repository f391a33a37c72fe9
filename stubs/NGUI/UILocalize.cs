// Stand-in for NGUI's UILocalize: sets the UILabel on its object to the text of its key in the current language, when enabled and when the language changes (NGUI is absent).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;
	bool mStarted;

	void OnEnable()
	{
		Localization.onLocalize += OnLocalize;
		if (mStarted)
			OnLocalize();
	}

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	void OnDisable()
	{
		Localization.onLocalize -= OnLocalize;
	}

	void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key))
			label.text = Localization.Get(key);
	}
}
