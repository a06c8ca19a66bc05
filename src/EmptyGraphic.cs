/*
 * Supplies a UI Graphic that renders no geometry by clearing its mesh.
 */
using UnityEngine.UI;

public class EmptyGraphic : Graphic
{

	protected override void OnPopulateMesh(VertexHelper vertexHelper)
	{
		vertexHelper.Clear();
	}
}
