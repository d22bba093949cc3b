/*
 * Checks two components that rework data at load time: WordWrapper on a TextMesh's text and
 * MeshCombiner on its children's meshes.
 */
using UnityEngine;
using Xunit;

public class TextMeshTests {
	[Fact]
	public void WordWrapperBreaksLinesAtTheWidthAndAtTypedNewlines() {
		TextMesh label = null;
		Engine.Load("Wrap", () => {
			GameObject go = new GameObject("Label");
			go.AddComponent<MeshRenderer>();
			label = go.AddComponent<TextMesh>();
			// The doubled backslash puts a typed backslash-n into the text, not a line break. The
			// wrapper is expected to turn it into a line break and to end the text with one.
			label.text = "aaa bbb ccc\\nd";
			go.AddComponent<WordWrapper>().textWidth = 4;
		});
		Engine.Step();
		Assert.Equal("aaa bbb\nccc\nd\n", label.text);
	}

	[Fact]
	public void MeshCombinerMergesChildMeshesInPlaceAndHidesTheChildren() {
		MeshFilter merged = null;
		GameObject part = null;
		Engine.Load("Combine", () => {
			GameObject root = new GameObject("Root");
			merged = root.AddComponent<MeshFilter>();
			root.AddComponent<MeshRenderer>();
			root.AddComponent<MeshCombiner>();
			for (int i = 1; i <= 2; i++) {
				part = new GameObject("Part" + i);
				part.transform.SetParent(root.transform, false);
				// Part1 sits 10 units along x and Part2 20 units along x. Each has one triangle.
				part.transform.localPosition = new Vector3(i * 10f, 0f, 0f);
				part.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.up, Vector3.right }, triangles = new[] { 0, 1, 2 } };
			}
		});
		// The second triangle's indices move up by 3, past the first part's three vertices. Vertex
		// 4 is Part2's up vertex, (0, 1, 0) moved 20 along x.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, merged.sharedMesh.triangles);
		Assert.Equal(new Vector3(20f, 1f, 0f), merged.sharedMesh.vertices[4]);
		Assert.True(merged.gameObject.activeSelf);
		// The combine happens during load, with no frame stepped. part is Part2, the last one
		// built.
		Assert.False(part.activeSelf);
	}
}
