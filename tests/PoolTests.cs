/*
 * Drives PoolManager with a registered Coin model that carries a PoolElement. The test creates a
 * pool of two, pops distinct active elements, returns one through OnPoolElementActionFinished so
 * it is deactivated and reused, then recharges after another is destroyed. Console output is
 * captured to check when the "had no ready" message appears.
 */
using System;
using System.IO;
using peldador.Utils;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace peldador.Tests
{
	public class PoolTests
	{
		const string PREFAB = "Prefabs/Tests/Coin";

		[Fact]
		public void APoolPopsRechargesAndReusesItsElements() {
			TestScene.Fresh();
			var model = new GameObject("Coin");
			model.AddComponent<PoolElement>();
			Resources.Register(PREFAB, model);
			PoolManager.Instance.CreatePool(PREFAB, 2);

			var first = PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<PoolElement>(PREFAB);
			var second = PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<PoolElement>(PREFAB);
			Assert.NotSame(first, second);
			Assert.True(first.gameObject.activeSelf);

			first.OnPoolElementActionFinished();
			Assert.False(first.gameObject.activeSelf);
			// The same object comes back, so the pool reuses the deactivated element instead of
			// making a new one.
			Assert.Same(first, PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<PoolElement>(PREFAB));

			// The second is lost with its scene; recharging makes two ready elements again.
			UnityEngine.Object.Destroy(second.gameObject);
			// The frame lets Destroy take effect before RechargePools counts the pool.
			Engine.RunFrame(0.02f);
			PoolManager.Instance.RechargePools();
			var output = new StringWriter();
			TextWriter console = Console.Out;
			// The redirect comes before the pops so any empty-pool message is captured; the
			// finally block restores the console even if an assert throws.
			Console.SetOut(output);
			try {
				var recharged = PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<PoolElement>(PREFAB);
				Assert.NotSame(recharged, PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<PoolElement>(PREFAB));
				Assert.DoesNotContain("had no ready", output.ToString());
				// Both recharged elements are out now, so this third pop finds none ready.
				PoolManager.Instance.PopWithoutPoolElementOutsideDatabase<PoolElement>(PREFAB);
				Assert.Contains("had no ready", output.ToString());
			} finally {
				Console.SetOut(console);
			}
		}
	}
}
