// Base of the tests: one engine, so tests run one at a time; each starts from an empty world with its
// own PlayerPrefs folder.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string DataFolder;

	protected GameTest()
	{
		DataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Application.SetPersistentDataPath(DataFolder);
		EngineHost.Reset();
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		Application.SetPersistentDataPath(null);
		if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
	}
}
