/*
 * Closed-form one-dimensional kinematics for constant velocity and constant acceleration: velocity
 * from distance and time, position at a time, time to cover a distance, and Torricelli's relation
 * between speeds and displacement. Time arguments are checked only where the formula needs it:
 * methods that divide by time require it positive, and position formulas accept zero. Methods
 * dividing by velocity or acceleration follow float division and return infinity or NaN for zero.
 */
using System;
using UnityEngine;

namespace peldador.Physics
{
	public static class SimulatedPhysicsHelper
	{
		public static float CalculateUniformVelocity (float initialSpace, float finalSpace, float time)

		{
			if (time <= 0) 
			{
				throw new System.ArgumentException ("Valor inválido de tempo! Tem que ser maior que zero!", "time");
			}
			
			return (finalSpace - initialSpace) / time;
		}
		
		public static float CalculateUniformFinalPosition (float initialSpace, float velocity, float time)
		{
			if (time < 0) 
			{
				throw new System.ArgumentException ("Valor inválido de tempo! Tem que ser maior ou igual a zero!", "time");
			}
			
			return initialSpace + velocity * time;
		}
		
		public static float CalculateUniformTime (float initialSpace, float finalSpace, float velocity)
		{
			return (finalSpace - initialSpace) / velocity;
		}
		
		public static float CalculateUniformVariatedVelocity (float initialSpace, float finalSpace, float aceleration, float time)
		{
			if (time <= 0) 
			{
				throw new System.ArgumentException ("Valor inválido de tempo! Tem que ser maior que zero!", "time");
			}
			
			// This is s = s0 + v0 t + a t²/2 solved for v0. With s0=0, s=9, a=2, t=3 it gives (9 -
			// 9)/3 = 0.
			return (finalSpace - initialSpace - aceleration * (time * time) / 2) / time;
		}
		
		public static float CalculateUniformVariatedFinalPosition (float initialSpace, float velocity, float aceleration, float time)
		{
			if (time < 0) 
			{
				throw new System.ArgumentException ("Valor inválido de tempo! Tem que ser maior ou igual a zero!", "time");
			}
			
			return initialSpace + velocity * time + aceleration * (time * time) / 2;
		}
		
		public static float CalculateUniformVariatedActualVelocity (float initialVelocity, float aceleration, float time)
		{
			return initialVelocity + aceleration * time;
		}
		
		public static float CalculateUniformVariatedTime (float intialSpace, float finalSpace, float initialVelocity, float aceleration)
		{
			float a = aceleration;
			float b = 2 * initialVelocity;
			// Quadratic a t^2 + 2 v0 t + 2(s0 - s) = 0. Only the later root is returned, whatever
			// the sign of the acceleration.
			float c = 2 * intialSpace - 2 * finalSpace;
			float d = b * b - 4 * a * c;
			// For example, a=2, v0=0, s0=0, s=4 gives b=0, c=-8, d=64 and t=(0+8)/4=2. A zero
			// acceleration divides by zero, giving NaN or infinity.
			return (-b + Mathf.Sign (a) * Mathf.Sqrt (d)) / (2 * a);
		}
		
		public static float CalculateStartVelocityTorricelli(float finalVelocity, float acceleration, float spaceDislocation)
		{
			// Only the magnitude of the displacement enters the root, and its sign is reapplied to
			// the result. With vf=5, a=2, d=4 the result is sqrt(25-16)=3. A negative radicand
			// gives NaN.
			int signal = AdjustDislocationAndGetSignal(ref spaceDislocation);
			return Mathf.Sqrt(Mathf.Pow(finalVelocity, 2) - 2 * acceleration * Mathf.Abs(spaceDislocation)) * signal;			
		}
		
		public static float CalculateFinalVelocityTorricelli(float startVelocity, float acceleration, float spaceDislocation)
		{
			// With v0=3, a=2, d=-4 the result is sqrt(9+8)*-1, because the displacement has
			// already been made positive.
			int signal = AdjustDislocationAndGetSignal(ref spaceDislocation);
			return Mathf.Sqrt(Mathf.Pow(startVelocity, 2) + 2 * acceleration * spaceDislocation) * signal;			
		}
		
		public static float CalculateTimeWithVelocityAndAcceleration(float startVelocity, float finalVelocity, float acceleration)
		{
			return (finalVelocity - startVelocity) / acceleration;
		}
		
		private static int AdjustDislocationAndGetSignal(ref float spaceDislocation)
		{
			// A zero displacement counts as positive.
			int signal = spaceDislocation < 0 ? -1 : 1;
			spaceDislocation = Mathf.Abs(spaceDislocation);
						
			return signal;
		}
	}
}
