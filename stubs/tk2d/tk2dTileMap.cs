// Stand-in for 2D Toolkit's tk2dTileMap: keeps the GameObject that holds the map's built meshes (renderData); tiles are not kept.
using UnityEngine;

public class tk2dTileMap : MonoBehaviour
{
	// Set by the editor's build; Awake builds one when it is missing.
	public GameObject renderData;

	private void Awake() {
		if (renderData == null) {
			Build();
		}
	}

	// Makes the render data object, a child holding the map's mesh renderer.
	public void Build() {
		if (renderData == null) {
			renderData = new GameObject(name + " Render Data");
			renderData.transform.parent = transform;
			renderData.AddComponent<MeshRenderer>();
		}
	}
}
