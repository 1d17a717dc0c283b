/*
 * Tests the parabola-vertex calculator by replaying its launch velocity, arrival time and gravity
 * through the equations of a thrown body, and checks that a target at the origin's height is
 * refused.
 */
using System;
using peldador.NewToyWars.Levels.TrajectoryCalculators;
using UnityEngine;
using Xunit;

namespace peldador.Tests
{
	public class TrajectoryTests
	{
		[Fact]
		public void TheLaunchVelocityPutsTheApexOnTheTarget() {
			var calculator = new ParaboleVertexTrajectoryCalculator();
			var origin = new Vector2(1f, 0.5f);
			var target = new Vector2(6f, 3f);

			Vector2 velocity = calculator.CalculateLaunchVelocity(target, origin);
			float time = calculator.CalculateTimeToArrive(velocity, target, origin);
			float gravity = calculator.GetGravity();

			Assert.Equal(target.x, origin.x + velocity.x * time, 3);
			Assert.Equal(target.y, origin.y + velocity.y * time + gravity * time * time / 2, 3);
			// The vertical speed v + g·t reaching zero on arrival puts the target at the apex of
			// the arc, not somewhere on the way up or down.
			Assert.Equal(0f, velocity.y + gravity * time, 3);
		}

		[Fact]
		public void ATargetAtTheCannonsHeightCannotBeAimed() {
			var calculator = new ParaboleVertexTrajectoryCalculator();
			Assert.Throws<ArgumentException>(() => calculator.CalculateLaunchVelocity(new Vector2(5f, 1f), new Vector2(0f, 1f)));
		}
	}
}
