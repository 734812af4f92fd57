using UnityEngine;

// The engine's part of a start, no more: the first scene holds one object with SceneStarter (its inspector
// values are its field defaults); the engine creates it and runs frames until nothing is left to run.
// What the program logs goes through the engine stand-in's Debug to the console.
static class Program
{
	static void Main()
	{
		GameObject starter = new GameObject("SceneStarter");
		starter.AddComponent<SceneStarter>();
		FrameLoop.RunUntilIdle();
	}
}
