// Stand-in for PUN's PhotonStream and PhotonMessageInfo: the values a view writes for the other players or reads from them (Photon is absent).
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
	private readonly bool write;
	private readonly List<object> data;
	private int next;

	internal PhotonStream(bool write, object[] incoming)
	{
		this.write = write;
		data = incoming == null ? new List<object>() : new List<object>(incoming);
	}

	public bool isWriting
	{
		get { return write; }
	}

	public void SendNext(object obj)
	{
		if (!write)
		{
			Debug.LogError("Error: you cannot write/send to this stream as it's not writeable");
			return;
		}
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (write)
		{
			Debug.LogError("Error: you cannot read this stream for data when it's being written.");
			return null;
		}
		return data[next++];
	}

	internal object[] ToArray()
	{
		return data.ToArray();
	}
}

public struct PhotonMessageInfo
{
}
