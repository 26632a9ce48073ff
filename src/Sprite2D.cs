/*
 * Builds a quad Size wide and high, centred on the object, with UVs from the pixel TextureCoords
 * divided by the texture's size; Start builds it once, so UpdateMesh must be called again after
 * either field changes.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Sprite2D : MonoBehaviour
{
	public Vector2 Size = new Vector2(64, 64);
	
	// in texture pixels, y from the top
	public Rect TextureCoords = new Rect(0, 0, 64, 64);
	
	void Start()
	{
		UpdateMesh();
	}
	
	public void UpdateMesh()
	{
		// without a texture the pixels are kept, as SpriteTextureMap2D does
		Vector2 texSize = Vector2.one;
		
		if(renderer.sharedMaterial != null && renderer.sharedMaterial.mainTexture != null)
			texSize = new Vector2(renderer.sharedMaterial.mainTexture.width, renderer.sharedMaterial.mainTexture.height);
		
		float x = Size.x / 2;
		float y = Size.y / 2;
		
		float xMin = TextureCoords.xMin / texSize.x;
		float xMax = TextureCoords.xMax / texSize.x;
		float yMin = TextureCoords.yMin / texSize.y;
		float yMax = TextureCoords.yMax / texSize.y;
		
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		mesh.vertices = new Vector3[] {new Vector3(-x, -y, 0), new Vector3(-x, y, 0), new Vector3(x, y, 0), new Vector3(x, -y, 0)};
		// V is flipped because TextureCoords count y from the top: with a 128-high texture, yMin 0
		// and yMax 64, the bottom corners get v 0.5 and the top corners v 1.
		mesh.uv = new Vector2[] {new Vector2(xMin, 1.0f - yMax), new Vector2(xMin, 1.0f - yMin), new Vector2(xMax, 1.0f - yMin), new Vector2(xMax, 1.0f - yMax)};
		// Two triangles split the quad along its bottom-left to top-right diagonal, sharing
		// vertices 0 and 2.
		mesh.triangles = new int[] {0, 1, 2, 0, 2, 3};
		
		mesh.RecalculateBounds();
	}
}
