using UnityEngine;
using Xunit;

// A first-commit component run by the host's frame loop.
public class EngineTests
{
	[Fact]
	public void SpriteOrderSortsEveryRendererBelowItOnStart()
	{
		Host.Reset();
		Host.PrefsPath = null;
		var go = new GameObject("Effect");
		var own = go.AddComponent<SpriteRenderer>();
		var child = new GameObject("Hidden");
		child.transform.SetParent(go.transform, false);
		var hidden = child.AddComponent<SpriteRenderer>();
		child.SetActive(false);
		var order = go.AddComponent<SpriteOrder>();
		order.order = 7;

		Assert.Equal("Default", hidden.sortingLayerName);
		Host.Frame();
		Assert.Equal(("Foreground", 7), (own.sortingLayerName, own.sortingOrder));
		Assert.Equal(("Foreground", 7), (hidden.sortingLayerName, hidden.sortingOrder)); // inactive children too
	}
}
