/*
 * Draws one picture from a texture atlas as a quad mesh. rebuild takes the atlas name from the
 * material's main texture, fetches the atlas through ResourceManager and looks up the picture's
 * entry. It then converts the entry's pixel rectangle to UVs, takes the quad size from the sprite
 * size and the pivot from the entry's offset, and resizes the existing mesh or creates a new one.
 * If the entry is missing, the quad collapses to zero size and Update retries every frame;
 * setPictureName rebuilds only when the name changes.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Sprites/SpriteTextureMap 2D")]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]

public class SpriteTextureMap2D : ObjBase 
{
	TextureMapPlist texMap;
	TextureMapItem mapItem;
	
	[SerializeField] string pictureName = "none";
	
	/// <summary>
	/// Name of the last picture rebuilt through setPictureName; an equal name skips the rebuild.
	/// </summary>
	string lastPictureName;
	
	Vector2 size = Vector2.one;
	
	/// <summary>
	/// Pivot as a fraction of size; the default of one half puts the origin in the middle of the
	/// quad.
	/// </summary>
	[SerializeField] Vector2 zero = Vector2.one/2f;
	[SerializeField] Vector2 zeroOffset = Vector2.zero;
	
	/// <summary>
	/// Holds 0..1 UVs once setTextureCoords has divided by the texture size.
	/// </summary>
	Rect textureCoords = Rect.MinMaxRect(0.0f, 0.0f, 1.0f, 1.0f);
	
	MeshFilter meshFilter;
	MeshRenderer meshRenderer;
	
	void Awake()
	{
		meshFilter = GetComponent<MeshFilter>();
		meshRenderer = GetComponent<MeshRenderer>();
	}
	
	void Start ()
	{	
		rebuild();
	}
	
	void Update ()
	{
		// Retries every frame for as long as no atlas entry has been found.
		if (mapItem == null)
		{
			if (pictureName != null)
			{
				rebuild();
			}
		}
	}
	
	static void ResizeMesh(Mesh mesh, Vector2 size, Vector2 zero, Rect textureCoords, bool rotated)
	{	
		Vector3[] verts = new Vector3[]
		{
			new Vector3(0.0f, 0.0f, 0.0f), 
			new Vector3(0.0f, size.y, 0.0f), 
			new Vector3(size.x, size.y, 0.0f),
			new Vector3(size.x, 0.0f, 0.0f)
		};
		// Moves the vertices so the pivot sits at the origin: size (40,20) with zero (0.5,0.5)
		// gives corners from (-20,-10) to (20,10).
		Vector3 deltaZero = Vector2.Scale(zero, size);
		for (int i = 0; i < verts.Length; ++i) verts[i] -= deltaZero;
		
		float xMin = textureCoords.xMin;
		float xMax = textureCoords.xMax;
		float yMin = textureCoords.yMin;
		float yMax = textureCoords.yMax;
		
		// V is taken as 1 - y, so a rectangle measured from the texture's top maps onto UVs that
		// start at the bottom.
		Vector2[] uvs = new Vector2[]
		{
			new Vector2(xMin, 1.0f-yMax), 
			new Vector2(xMin, 1.0f-yMin), 
			new Vector2(xMax, 1.0f-yMin),
			new Vector2(xMax, 1.0f-yMax)
		};
		
		//if rotated, rerotate 90 deg about z axis
		if (rotated)
			uvs = new Vector2[]
			{
				new Vector2(xMin, 1.0f-yMin), 
				new Vector2(xMax, 1.0f-yMin), 
				new Vector2(xMax, 1.0f-yMax),
				new Vector2(xMin, 1.0f-yMax)
			};
			
		int[] tris = new int[]
		{
			0, 1, 2, 
			0, 2, 3
		};
		
		mesh.vertices = verts;
		mesh.triangles = tris;
		mesh.uv = uvs;
		
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}
	
	static Mesh CreateMesh(Vector2 size, Vector2 zero, Rect textureCoords, bool rotated)
	{
		Vector3[] verts = new Vector3[]
		{
			new Vector3(0.0f, 0.0f, 0.0f), 
			new Vector3(0.0f, size.y, 0.0f), 
			new Vector3(size.x, size.y, 0.0f),
			new Vector3(size.x, 0.0f, 0.0f)
		};
		Vector3 deltaZero = Vector2.Scale(zero, size);
		for (int i = 0; i < verts.Length; ++i) verts[i] -= deltaZero;
		
		float xMin = textureCoords.xMin;
		float xMax = textureCoords.xMax;
		float yMin = textureCoords.yMin;
		float yMax = textureCoords.yMax;
		
		Vector2[] uvs = new Vector2[]
		{
			new Vector2(xMin, 1.0f-yMax), 
			new Vector2(xMin, 1.0f-yMin), 
			new Vector2(xMax, 1.0f-yMin),
			new Vector2(xMax, 1.0f-yMax)
		};
		
		//if rotated, rerotate 90 deg about z axis
		if (rotated)
			uvs = new Vector2[]
			{
				new Vector2(xMin, 1.0f-yMin), 
				new Vector2(xMax, 1.0f-yMin), 
				new Vector2(xMax, 1.0f-yMax),
				new Vector2(xMin, 1.0f-yMax)
			};
			
		int[] tris = new int[]
		{
			0, 1, 2, 
			0, 2, 3
		};
		
		//create mesh
		#pragma warning disable 0618
		Mesh mesh = new Mesh()
		{
			vertices = verts, 
			uv = uvs, 
			triangles = tris
		};
		#pragma warning restore 0618
		
		return mesh;
	}
	
	void InitializeMesh()
	{
		if (meshFilter != null)
		{
			bool rotated = false;
			if (mapItem != null)
				rotated = mapItem.textureRotated;
			
			// An existing shared mesh is rewritten in place rather than replaced.
			if (meshFilter.sharedMesh != null)
			{
				ResizeMesh(meshFilter.sharedMesh, size, zero+zeroOffset, textureCoords, rotated);
			}
			else
			{
				meshFilter.sharedMesh = CreateMesh(size, zero+zeroOffset, textureCoords, rotated);
			}
		}
	}
	
	Rect NonNormalizedTextureCoords 
	{
		get
		{
			Rect texCoords = textureCoords;
			Vector2 texSize = TextureSize;
			if (texSize != Vector2.zero)
			{
				texCoords.xMin *= texSize.x;
				texCoords.xMax *= texSize.x;
				texCoords.yMin *= texSize.y;
				texCoords.yMax *= texSize.y;
			}
			return texCoords;
		}
	}
	
	Vector2 TextureSize
	{
		get
		{
			if (meshRenderer == null)
				return Vector2.zero;
			Material mat = meshRenderer.sharedMaterial;
			if (mat == null)
				return Vector2.zero;
			Texture tex = mat.mainTexture;
			if (tex == null)
				return Vector2.zero;
			return new Vector2(tex.width, tex.height);
		}
	}
	
	public string PictureName
	{
		get {return pictureName;}
		set 
		{
			// The mesh is cleared when the serialized name differs from the last rebuilt one, so
			// the next rebuild creates a fresh mesh.
			if (pictureName != lastPictureName)
			{
				//tile picture name is being changed
				if (pictureName != null && pictureName.Length > 0 && meshFilter != null && meshFilter.sharedMesh != null)
				{
					//clear out the old mesh
					meshFilter.sharedMesh.Clear();
					meshFilter.sharedMesh = null;
				}
			}
			setPictureName(value);
		}
	}
	
	public Vector2 Zero
	{
		get {return Vector2.Scale(zero, size);}
		set 
		{
			// Zero is stored as a fraction of size, so setting it needs a non-zero size; with a
			// zero size the call is ignored.
			if ((size.x != 0) && (size.y != 0))
			{
				zero = new Vector2(value.x/size.x, value.y/size.y);
			}
		}
	}
	
	public Vector2 ZeroOffset
	{
		get {return Vector2.Scale(zeroOffset, size);}
		set 
		{
			if ((size.x!=0) && (size.y!=0))
			{
				zeroOffset = new Vector2(value.x/size.x, value.y/size.y);
			}
		}
	}
	
	public void setZeroOffset(Vector2 offset)
	{
		zeroOffset = offset;
	}
	
	public Vector2 getZeroOffset()
	{
		return zeroOffset;
	}
	
	public void UpdateMesh()
	{
		rebuild();
	}
	
	void setTextureCoords (Rect newTexCoords)
	{
		textureCoords = newTexCoords;
		
		Vector2 texSize = TextureSize;
		// Turns pixels into fractions: a rect with x from 64 to 128 on a 256-wide texture gives
		// 0.25 to 0.5. Without a texture the pixel values are kept.
		if (texSize != Vector2.zero)
		{
			textureCoords.xMin /= texSize.x;
			textureCoords.xMax /= texSize.x;
			textureCoords.yMin /= texSize.y;
			textureCoords.yMax /= texSize.y;
		}
	}
	
	void setZero()
	{
		Vector2 spriteOffset = Vector2.zero;
		if (mapItem != null) 
		{
			spriteOffset = mapItem.spriteOffset;
		}
		// The pivot is the sprite centre moved by the atlas offset: size (40,20) with offset
		// (2,-1) gives Zero (18,11), stored as (0.45,0.55).
		Zero = new Vector2(size.x/2-spriteOffset.x, size.y/2-spriteOffset.y);
	}
	
	public void setPictureName(string str)
	{
		pictureName = str;
		
		if (pictureName != lastPictureName)
		{
			if (pictureName != null && pictureName.Length > 0)
			{
				lastPictureName = pictureName;
				
				rebuild();
			}
		}
	}
	
	public string getPictureName()
	{
		return pictureName;
	}
	
	void rebuild() 
	{
		string atlasName = null;
		// The atlas is named after the material's main texture, so the material must be assigned
		// before the picture can be found.
		if ( renderer != null && renderer.sharedMaterial != null && renderer.sharedMaterial.mainTexture != null ) 
		{
			atlasName = renderer.sharedMaterial.mainTexture.name;
		}
		
		// Fetches the atlas again only when the texture name has changed.
		if (texMap == null || texMap.getPlistFileName() != atlasName) 
		{
			texMap = ResourceManager.getAtlas(atlasName);
		}
		mapItem = texMap.getItem(pictureName);
		
		if (mapItem != null) 
		{
			setTextureCoords(mapItem.textureRect);
			size = mapItem.spriteSize;
			setZero();
			
			InitializeMesh();
			
		} else 
		{
			initEmpty();
		}
	}
	
	void initEmpty()
	{
		// A zero size puts all four vertices at the origin, so nothing is drawn; the Zero setter
		// then ignores the pivot because of its zero-size check.
		size = Vector2.zero;
		setZero();
		
		InitializeMesh();
	}
	
	public TextureMapPlist getTexMap()
	{
		return texMap;
	}
	
	public TextureMapItem getMapItem()
	{
		return mapItem;
	}
	
	public Vector2 getSize()
	{
		return size;
	}
	
	public Vector2 getSourceSize()
	{
		Vector2 vec = Vector2.zero;
		if (mapItem != null) 
			vec = mapItem.spriteSourceSize;
		return vec;
	}
	
	public Vector2 getOffset()
	{
		Vector2 vec = Vector2.zero;
		if (mapItem != null) 
			vec = mapItem.spriteOffset;
		return vec;
	}
	
	
	public void setAlpha(float a)
	{
		// renderer.material gives this object its own material instance, so an alpha change
		// affects only this sprite.
		Color col = renderer.material.color;
		col.a = a;
		renderer.material.color = col;
	}
	
	public float getAlpha()
	{
		return renderer.material.color.a;
	}
}
