/*
 * Copies the sprite renderer's colour to the mesh at start; OnColorChange reapplies any new
 * colour.
 */
using UnityEngine;
using UnityEngine.Events;
using GarnoNo;

public class ObjectSpriteTo3DHandler : RGMonoBehaviour
{
	[SerializeField] private MeshFilter meshFiler;
	
	private void Start ()
	{
		OnColorChange(spriteRenderer.color);
	}

	public void OnColorChange (Color color)
	{
		meshFiler.ChangeMeshColor (color);
	}
}
