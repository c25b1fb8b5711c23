using UnityEngine;

/// <summary>
/// A layer of the menu; while its input is off, its selector and items ignore the remote.
/// </summary>
public class GUILayer : MonoBehaviour
{
	public bool _inputEnabled = true;
}
