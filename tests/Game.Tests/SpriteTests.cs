/*
 * Checks the sprite layer. ResourceManager builds quads from atlas frames, TextureMapPlist and
 * TextureMapItem read the atlas data, SpriteNumber2D lays out digit sprites, and PUBLIC reports
 * sprite sizes and the language suffix. Tests that use the scene or PUBLIC begin with World.Empty,
 * so static state from an earlier test does not carry over.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using Xunit;

// Atlas sprites and numbers.
public class SpriteTests
{
	[Fact]
	public void CreateSpriteBuildsTheFramesQuadFromTheAtlasLoadedOnce()
	{
		World.Empty();
		GameObject button = ResourceManager.createSprite("interface", "button-more");
		GameObject digit = ResourceManager.createSprite("interface", "num-1");
		SpriteTextureMap2D spr = button.GetComponent<SpriteTextureMap2D>();
		// Two sprites from the same atlas share one material and one map, so the atlas is read
		// once and reused.
		Assert.Same(button.renderer.sharedMaterial, digit.renderer.sharedMaterial);
		Assert.Same(spr.getTexMap(), digit.GetComponent<SpriteTextureMap2D>().getTexMap());
		Mesh mesh = button.GetComponent<MeshFilter>().sharedMesh;
		// The quad runs from (-48,-52) to (52,48), which is 100 by 100 units centred at (2,-2).
		Assert.Equal(new Vector3(-48, -52, 0), mesh.vertices[0]);
		Assert.Equal(new Vector3(52, 48, 0), mesh.vertices[2]);
		// The expected UVs are pixel positions divided by 1024 and 512 with v flipped, so the
		// 100-pixel span from row 296 to row 396 becomes 1 - 396/512 up to 1 - 296/512.
		Assert.Equal(new Vector2(0, 1 - 396f / 512), mesh.uv[0]);
		Assert.Equal(new Vector2(100f / 1024, 1 - 296f / 512), mesh.uv[2]);

		// Renaming rebuilds the mesh fetched above, so that same mesh then shows the new frame.
		spr.setPictureName("num-1.png");
		Assert.Equal(new Vector3(20, 28, 0), mesh.vertices[2]);
		// An unknown name clears the map item and collapses every vertex to zero rather than
		// throwing.
		spr.setPictureName("nothing.png");
		Assert.Null(spr.getMapItem());
		Assert.All(mesh.vertices, v => Assert.Equal(Vector3.zero, v));
	}

	[Fact]
	public void TheAtlasListsItsItemsAndAMissingPlistGivesNone()
	{
		TextureMapPlist atlas = new TextureMapPlist();
		atlas.init("interface");
		Assert.Equal(39, atlas.getItemList().Length);
		Assert.Equal(new Vector2(104, 104), atlas.getItem("button-menu.png").spriteSourceSize);
		Assert.Null(atlas.getItem("nothing.png"));

		TextureMapPlist missing = new TextureMapPlist();
		missing.init("nothing");
		Assert.Null(missing.getItem("bg.png"));
		// A missing plist gives null from both lookups, not an empty list.
		Assert.Null(missing.getItemList());
	}

	[Fact]
	public void TextureMapItemReadsRectsVectorsAndFlags()
	{
		TextureMapItem item = new TextureMapItem();
		item.init("a.png", new Hashtable { { "textureRect", "{{2,4},{30,40}}" }, { "spriteOffset", "{12,-3}" }, { "textureRotated", true } });
		Assert.Equal(new Rect(2, 4, 30, 40).ToString(), item.textureRect.ToString());
		Assert.Equal(new Vector2(12, -3), item.spriteOffset);
		Assert.True(item.textureRotated);
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		// Under a culture that writes decimals with a comma, dotted numbers still parse as 0.5 and
		// 2.5.
		item.init("c.png", new Hashtable { { "textureRect", "{{0.5,1},{2,3}}" }, { "spriteOffset", "{2.5,-0.5}" } });
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(new Rect(0.5f, 1, 2, 3).ToString(), item.textureRect.ToString());
		Assert.Equal(new Vector2(2.5f, -0.5f), item.spriteOffset);
		Assert.False(item.spriteTrimmed);
		// Flags are cast, not parsed, so a string where a bool is expected throws.
		Assert.Throws<InvalidCastException>(() => item.init("b.png", new Hashtable { { "spriteTrimmed", "yes" } }));
	}

	[Fact]
	public void NumbersShowTheirDigitsLeftToRightAndFollowNewValues()
	{
		World.Empty();
		Assert.Equal("407", World.Shown(ResourceManager.createNumberSpr(407)));
		Assert.Equal("numWhite-5.png", ResourceManager.createNumberSpriteWhite(5).GetComponent<SpriteTextureMap2D>().getPictureName());
		Assert.Equal("numBrown-0.png", ResourceManager.createNumberSpriteBrown(0).GetComponent<SpriteTextureMap2D>().getPictureName());

		SpriteNumber2D number = ResourceManager.createSpriteNumber2D(123, "num-");
		Assert.Equal("123", World.Shown(number.gameObject));
		Assert.Equal(new Vector2(120, 56), number.getSize());
		Assert.Equal(new Vector2(80, 56), number.getOffset());
		number.setValue(45);
		Assert.Equal("45", World.Shown(number.gameObject));
		// Zero still shows one digit, and setting 100 after 0 grows the number back to three
		// digits.
		number.setValue(0);
		Assert.Equal("0", World.Shown(number.gameObject));
		number.setValue(100);
		Assert.Equal("100", World.Shown(number.gameObject));
		// Changing the prefix swaps the digit pictures but keeps the value.
		number.setPrefixName("numWhite-");
		Assert.Equal("numWhite-1.png", number.GetComponentsInChildren<SpriteTextureMap2D>()[0].getPictureName());
		Assert.Equal("100", World.Shown(number.gameObject));
	}

	[Fact]
	public void SpriteSizeIsScaledAndZeroWithoutASpriteAndTheSuffixFollowsTheLanguage()
	{
		World.Empty();
		GameObject digit = ResourceManager.createSprite("interface", "num-1");
		digit.transform.localScale = new Vector3(2, 0.5f, 1);
		// num-1 is 40 by 56 unscaled, so scale (2, 0.5) gives 80 by 28.
		Assert.Equal(new Vector2(80, 28), PUBLIC.getSpriteSize(digit));
		Assert.Equal(Vector2.zero, PUBLIC.getSpriteSize(new GameObject()));
		Assert.Equal("", PUBLIC.getLocalSuffix());
		PUBLIC.language = "RUSSIAN";
		Assert.Equal("-ru", PUBLIC.getLocalSuffix());
	}
}
