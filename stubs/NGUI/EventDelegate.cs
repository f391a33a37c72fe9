// Stand-in for NGUI's EventDelegate: a serializable call of a script's method by name, or of a callback (NGUI is absent).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
	[Serializable]
	public class Parameter
	{
		public Object obj;
		public string field;

		// The object itself, or the named property or field of it.
		public object value
		{
			get
			{
				if (obj == null)
					return null;
				if (string.IsNullOrEmpty(this.field))
					return obj;
				PropertyInfo p = obj.GetType().GetProperty(this.field);
				if (p != null)
					return p.GetValue(obj);
				FieldInfo f = obj.GetType().GetField(this.field);
				return f != null ? f.GetValue(obj) : null;
			}
		}
	}

	public delegate void Callback();

	[SerializeField]
	MonoBehaviour mTarget;
	[SerializeField]
	string mMethodName;
	[SerializeField]
	Parameter[] mParameters;
	public bool oneShot;
	[NonSerialized]
	Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	// One entry per argument of the method, to point at the objects it is given.
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = Method();
				mParameters = new Parameter[m == null ? 0 : m.GetParameters().Length];
				for (int i = 0; i < mParameters.Length; i++)
					mParameters[i] = new Parameter();
			}
			return mParameters;
		}
	}

	MethodInfo Method()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName))
			return null;
		MethodInfo any = null;
		foreach (MethodInfo m in mTarget.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (m.Name != mMethodName)
				continue;
			int count = m.GetParameters().Length;
			if (mParameters == null ? count == 0 : count == mParameters.Length)
				return m;
			if (any == null)
				any = m;
		}
		return any;
	}

	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		MethodInfo m = Method();
		if (m == null)
			return false;
		ParameterInfo[] ps = m.GetParameters();
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++)
		{
			object v = mParameters != null && i < mParameters.Length ? mParameters[i].value : null;
			if (v == null && ps[i].HasDefaultValue)
				v = ps[i].DefaultValue;
			else if (v == null && ps[i].ParameterType.IsValueType)
				v = Activator.CreateInstance(ps[i].ParameterType);
			args[i] = v;
		}
		try
		{
			m.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			Debug.LogException(e.InnerException);
		}
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del == null)
				continue;
			del.Execute();
			if (del.oneShot && i < list.Count && list[i] == del)
				list.RemoveAt(i--);
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate del in list)
			if (del != null && del.mCallback != null && del.mCallback.Equals(callback))
				return del;
		EventDelegate added = new EventDelegate(callback);
		added.oneShot = oneShot;
		list.Add(added);
		return added;
	}
}
