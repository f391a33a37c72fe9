using UnityEngine;

/// <summary>
/// Solo sirve para añadir un comentario / texto en el inspector
/// </summary>
public class Comments : MonoBehaviour 
{
	[Multiline]
	public string text;
}
