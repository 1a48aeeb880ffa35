/*
 * Checks the scene's moving parts over simulated time: a texture that steps through atlas cells,
 * child meshes merged into one skinned mesh, a wall swinging along z, an effect whose emitters
 * stop after a lifetime, and an upgrade tag that shakes and opens a window when touched. Each test
 * loads the main scene with Play.Game, steps time through Host, then reads what the scripts set on
 * the components.
 */
using UnityEngine;
using Xunit;

/// <summary>Jobs 20-24: UV animation, mesh merging, the moving wall, prize effects, the upgrade tag.</summary>
public class SceneryTests
{
	[Fact]
	public void UVAnimationStepsThroughItsCellsWithTime()
	{
		Play.Game();
		var material = Play.Find("Lantern").renderer.material;
		Host.Seconds(0.25f);
		Assert.Equal((new Vector2(0.5f, 0.75f), new Vector2(0.25f, 0.25f)), (material.mainTextureOffset, material.mainTextureScale));
	}

	[Fact]
	public void MeshMergerJoinsItsChildMeshesIntoOneSkinnedMesh()
	{
		Play.Game();
		var counter = Play.Find("Counter");
		var skinned = counter.GetComponent<SkinnedMeshRenderer>();
		var mesh = skinned.sharedMesh;
		Assert.Equal(8, mesh.vertices.Length);
		// Each child is a quad of 4 vertices and 2 triangles; the second child's indices are
		// shifted by the first child's 4 vertices, and each vertex is weighted to the bone of the
		// child it came from.
		Assert.Equal(new[] { 0, 1, 2, 1, 0, 3, 4, 5, 6, 5, 4, 7 }, mesh.triangles);
		Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 1, 1 }, System.Array.ConvertAll(mesh.boneWeights, w => w.boneIndex0));
		Assert.Equal(new[] { counter.transform.GetChild(0), counter.transform.GetChild(1) }, skinned.bones);
		Assert.Equal("wood", skinned.material.name);
		Assert.False(counter.transform.GetChild(0).gameObject.renderer.enabled || counter.transform.GetChild(1).gameObject.renderer.enabled);
	}

	[Fact]
	public void WallSwingsAlongZ()
	{
		Play.Game();
		var wall = Play.Find("Wall").transform;
		Host.Seconds(1);
		Assert.Equal(5 + Mathf.Sin(Time.time) * 2, wall.position.z, 4);
	}

	[Fact]
	public void PrizeEffectStopsItsEmittersAfterItsLifetime()
	{
		var status = Play.Game();
		var effect = (GameObject)Object.Instantiate(status.prizeEffect);
		var spark = effect.transform.GetChild(0).gameObject.particleEmitter;
		Host.Seconds(1.9f);
		Assert.True(spark.emit);
		Host.Seconds(0.2f);
		Assert.False(spark.emit);
	}

	[Fact]
	public void UpgradeTagShakesUntilStoppedAndATouchOnItOpensItsWindow()
	{
		Play.Game();
		var tag = Play.Get<UpAvailableEffect>();
		var info = tag.transform.Find("Info").gameObject.renderer;
		var rest = tag.transform.position;
		tag.StartShake();
		Assert.True(info.enabled);
		Host.Seconds(2.5f);
		Assert.NotEqual(rest, tag.transform.position);

		Play.Touch(TouchPhase.Ended, 100, 100);
		Assert.Equal((0, 1f), (Play.Get<GUIScript>().activeWindowID, Time.timeScale));
		// Where the tag shows on the title screen.
		Play.Touch(TouchPhase.Ended, 326, 213);
		Assert.Equal((3, 0f), (Play.Get<GUIScript>().activeWindowID, Time.timeScale));
		var shaken = tag.transform.position;
		// Time runs again here, so a tag that stays put shows that its tween is paused, not merely
		// held by a zero time scale.
		Time.timeScale = 1;
		Host.Seconds(0.5f);
		Assert.Equal(shaken, tag.transform.position);

		// Opening the window left the tweens paused. The tag's type picks the window: 3 before
		// this line and 2 for Stage.
		iTween.Resume();
		tag.type = UpAvailableEffect.UPType.Stage;
		Play.Touch(TouchPhase.Ended, 326, 213);
		Assert.Equal(2, Play.Get<GUIScript>().activeWindowID);
		Time.timeScale = 1;
		iTween.Resume();
		tag.StopShake();
		Assert.False(info.enabled);
		Host.Seconds(2.1f);
		Assert.Equal(rest, tag.transform.position);
	}
}
