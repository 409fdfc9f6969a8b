// Base of the tests: one engine, so tests run one at a time; each starts from an empty world with its
// own PlayerPrefs folder, and fails if any script threw (checked when it ends).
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
		try { Assert.Empty(EngineHost.Exceptions); }
		finally
		{
			EngineHost.Reset();
			Application.SetPersistentDataPath(null);
			if (Directory.Exists(DataFolder)) Directory.Delete(DataFolder, true);
		}
	}
}
