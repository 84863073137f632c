using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch : GameTest
{
	readonly ITestOutputHelper o;
	public Scratch(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Cam()
	{
		Load("stage2");
		Warp(0, 38.8f);
		for (int i = 0; i < 20; i++) {
			var cc = Camera.main.GetComponent<CameraController>(); o.WriteLine(Camera.main.transform.position.y + " " + cc.player.position.y + " " + cc.player.name + " " + Camera.main.transform.eulerAngles+" "+cc.playerTrackingActive);
			host.Frames(10);
		}
	}
}
