/*
 * Checks loading of embedded assembly resources, of Resources files through ResourcesEncryption
 * with plain content, and of meshes by BaseMeshSerializer from a hand-built byte stream.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using NetObf;
using UnityEngine;
using Xunit;

public class ResourcesTests {

	[Fact]
	public void ResourcesTools_FindsEmbeddedResourceByShortName() {
		Assembly assembly = typeof(ResourcesTests).Assembly;
		Assert.Equal(Encoding.UTF8.GetBytes("Привет"), ResourcesTools.GetResourceStreamBytes(assembly, "sample.txt"));
		Assert.Equal("Привет", ResourcesTools.GetResourceStreamString(assembly, "sample.txt"));
		// Only the exact file name finds the resource; the suffix "ample.txt" gives null.
		Assert.Null(ResourcesTools.GetResourceStreamString(assembly, "ample.txt"));
		Assert.Equal("beside", StringLocalization.ReadFromAssemblyDirectory("beside"));
	}

	[Fact]
	public void ResourcesEncryption_LoadsPlainResources() {
		StringLocalization.SelectLocalizationName("RU");
		Assert.Equal("Заметка", ResourcesEncryption.LoadEncryptedResourceText("note", null));
		Assert.Equal("Заметка", ((TextAsset) ResourcesEncryption.LoadEncryptedResourceAssetObject("note", null)).text);
		// The text note gives no binary.
		Assert.Null(ResourcesEncryption.LoadEncryptedResourceBinary("note", null));
		byte[] image = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "image.png"));
		// Texture2D keeps the bytes it was given undecoded, so they must match the file exactly.
		Assert.Equal(image, ResourcesEncryption.LoadEncryptedResourceTexture("image", null).GetRawTextureData());
		// The switch persists across calls, so finally turns localization back on for the other
		// tests.
		ResourcesEncryption.LoadEncryptedResourceDisbaleLocalization(true);
		try {
			Assert.Equal("Note", ResourcesEncryption.LoadEncryptedResourceText("note", null));
		}
		finally {
			ResourcesEncryption.LoadEncryptedResourceDisbaleLocalization(false);
		}
	}

	[Fact]
	public void BaseMeshSerializer_ReadsEachMesh() {
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		// Two meshes: mesh 0 has one vertex (1, 2, 3) and 0 indices; mesh 1 has 0 vertices and
		// indices 0, 2, 1; each int and float takes 4 bytes, 44 bytes in all.
		writer.Write(2);
		writer.Write(1);
		writer.Write(1f); writer.Write(2f); writer.Write(3f);
		writer.Write(0);
		writer.Write(0);
		writer.Write(3);
		writer.Write(0); writer.Write(2); writer.Write(1);
		var meshes = BaseMeshSerializer.Load(stream.ToArray());
		Assert.Equal(2, meshes.Count);
		Assert.Equal(new[] { 1f, 2f, 3f }, new[] { meshes[0].vertices[0].x, meshes[0].vertices[0].y, meshes[0].vertices[0].z });
		Assert.Empty(meshes[0].triangles);
		Assert.Empty(meshes[1].vertices);
		Assert.Equal(new[] { 0, 2, 1 }, meshes[1].triangles);
	}

}
