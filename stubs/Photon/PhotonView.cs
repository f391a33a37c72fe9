// Stand-in for PUN's PhotonView: a networked object's id, owner, RPC targets and observed scripts (Photon is absent).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	public int viewID;
	public int ownerId;
	public ViewSynchronization synchronization;
	public List<Component> ObservedComponents = new List<Component>();

	// A scene view (owner 0) belongs to the master client.
	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || (ownerId == 0 && PhotonNetwork.isMasterClient); }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.Rpc(this, methodName, target, parameters);
	}

	// Runs the [PunRPC] method of that name on every script of the object, as PUN does when an RPC arrives.
	internal void Execute(string methodName, object[] parameters)
	{
		bool found = false;
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
		{
			MethodInfo m = FindRpc(mb.GetType(), methodName, parameters);
			if (m == null)
				continue;
			found = true;
			object result;
			try
			{
				result = m.Invoke(mb, parameters);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				continue;
			}
			if (result is IEnumerator)
				mb.StartCoroutine((IEnumerator)result);
		}
		if (!found)
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] property that takes " + parameters.Length + " arguments of those types.");
	}

	private static MethodInfo FindRpc(Type type, string name, object[] args)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name != name || !m.IsDefined(typeof(PunRPC), true))
					continue;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != args.Length)
					continue;
				bool fits = true;
				for (int i = 0; i < ps.Length; i++)
					if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i]))
						fits = false;
				if (fits)
					return m;
			}
		return null;
	}

	// Hands the stream to each observed script in turn: the writer fills it, the reader takes its values in the same order.
	internal void Serialize(PhotonStream stream)
	{
		PhotonMessageInfo info = new PhotonMessageInfo();
		foreach (Component c in ObservedComponents)
		{
			if (c == null)
				continue;
			IPunObservable observable = c as IPunObservable;
			if (observable != null)
			{
				observable.OnPhotonSerializeView(stream, info);
				continue;
			}
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(PhotonStream), typeof(PhotonMessageInfo) }, null);
				if (m == null)
					continue;
				try
				{
					m.Invoke(c, new object[] { stream, info });
				}
				catch (TargetInvocationException e)
				{
					Debug.LogException(e.InnerException);
				}
				break;
			}
		}
	}
}
