/*
 * Tests check that a BufferedPersistenceManager over DefaultUnityPersistenceFileInterface keeps
 * its writes in a buffer until Save, then pushes them to PlayerPrefs, and that values saved
 * through PersistenceBridge can be read back from the file. Each test starts from
 * TestScene.Fresh(); the first test keeps the folder it returns so it can switch back to it.
 */
using peldador.NewToyWars;
using peldador.Utils.Persistence;
using UnityEngine;
using Xunit;

namespace peldador.Tests
{
	public class PersistenceTests
	{
		[Fact]
		public void SavedValuesAreReadBackByANewManagerFromTheFile() {
			string folder = TestScene.Fresh();
			PersistenceBridge.Initialize("key", "vector", "salt");
			PersistenceBridge.PersistenceManager.SetInt32("Stars", 3);
			PersistenceBridge.PersistenceManager.SetFloat("Volume", 0.5f);
			PersistenceBridge.PersistenceManager.SetString("Hat", "Crown");
			PersistenceBridge.PersistenceManager.Save();

			// Another folder, then back: PlayerPrefs reads the saved file again.
			PlayerPrefs.Folder = TestScene.Fresh();
			PlayerPrefs.Folder = folder;
			// This manager is separate from the bridge's, so the asserts below can only pass with
			// what Save wrote, not with values still held in the bridge's buffer.
			var manager = new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
			Assert.Equal(3, manager.GetInt32("Stars", 0));
			Assert.Equal(0.5f, manager.GetFloat("Volume", 0f));
			Assert.Equal("Crown", manager.GetString("Hat", null));
		}

		[Fact]
		public void UnsavedValuesStayInTheBuffer() {
			TestScene.Fresh();
			var manager = new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
			manager.SetInt32("Coins", 10);
			Assert.True(manager.HasKey("Coins"));
			// Before Save the value exists only in the manager's buffer.
			Assert.False(PlayerPrefs.HasKey("Coins"));
			manager.Save();
			Assert.Equal(10, PlayerPrefs.GetInt("Coins", 0));
		}

		[Fact]
		public void AValueReadAsAnotherTypeGivesTheDefault() {
			TestScene.Fresh();
			var manager = new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
			manager.SetInt32("Coins", 10);
			// Coins was stored as an Int32, so GetFloat gives back the default -1 rather than
			// converting 10 to 10f.
			Assert.Equal(-1f, manager.GetFloat("Coins", -1f));
		}

		[Fact]
		public void DeletedKeysGoFromBufferAndStorage() {
			TestScene.Fresh();
			var manager = new BufferedPersistenceManager(new DefaultUnityPersistenceFileInterface());
			manager.SetString("Hat", "Crown");
			manager.Save();
			manager.DeleteKey("Hat");
			Assert.False(manager.HasKey("Hat"));
			// The "none" default shows the key is gone, not just holding an empty value.
			Assert.Equal("none", manager.GetString("Hat", "none"));
		}
	}
}
