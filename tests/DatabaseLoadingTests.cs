/*
 * Loads ShopItemsDatabase from JSON written into a fresh folder, and checks that "$type" entries
 * become the named evaluator classes.
 */
using System.IO;
using System.Linq;
using peldador.NewToyWars.Databases;
using UnityEngine;
using Xunit;

namespace peldador.Tests
{
	public class DatabaseLoadingTests
	{
		/// <summary>
		/// Holds two packages. web is sellable through a WebEvaluator and has a USD price. never
		/// wraps that same evaluator in a NotEvaluator, so it reads the opposite.
		/// </summary>
		const string SHOP_ITEMS = @"{
			""_packages"": {
				""web"": { ""_evaluatorAvailability"": { ""$type"": ""peldador.MedievalToyWars.Finance.WebEvaluator"" },
					""_localPrices"": [ { ""_currencyAlias"": ""USD"", ""_amount"": 1.99 } ] },
				""never"": { ""_evaluatorAvailability"": { ""$type"": ""peldador.NewToyWars.Finance.NotEvaluator"",
					""_evaluator"": { ""$type"": ""peldador.MedievalToyWars.Finance.WebEvaluator"" } } }
			}
		}";

		[Fact]
		public void ShopItemsLoadFromJsonWithTheirPolymorphicEvaluators() {
			string folder = TestScene.Fresh();
			Directory.CreateDirectory(Path.Combine(folder, "ScriptableObjects"));
			File.WriteAllText(Path.Combine(folder, "ScriptableObjects", "ShopItems.json"), SHOP_ITEMS);
			// RootFolder points loading at the fresh folder, so the database reads
			// ScriptableObjects/ShopItems.json from there.
			Resources.RootFolder = folder;

			ShopItemsDatabase.Initialize();
			ShopItemsDatabase.Instance.Load();
			var shopItems = ShopItemsDatabase.Instance.Entries;

			// The aliases are sorted before comparing, so the check does not rest on the order
			// GetPackages returns.
			Assert.Equal(new[] { "never", "web" }, shopItems.GetPackages().OrderBy(alias => alias));
			Assert.True(shopItems.GetPackage("web").IsAvailableToSell());
			Assert.Equal(1.99f, shopItems.GetPackage("web").LocalPrices[0].Amount);
			Assert.False(shopItems.GetPackage("never").IsAvailableToSell());
		}
	}
}
