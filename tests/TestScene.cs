using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps its state in static singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace peldador.Tests
{
	/// <summary>
	/// Starts each test on an empty scene, with PlayerPrefs in a temporary folder and Resources
	/// beside the built game.
	/// </summary>
	public static class TestScene
	{
		public static string Fresh() {
			Engine.Reset();
			string folder = Path.Combine(Path.GetTempPath(), "peldador-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			PlayerPrefs.Folder = folder;
			Resources.RootFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
			return folder;
		}
	}
}
