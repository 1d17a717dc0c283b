using System;
using System.Collections.Generic;

namespace peldador.MedievalToyWars
{
	/// <summary>
	/// The animated textures of one ammunition type's trajectory: a cycle of frames, each one a
	/// texture of its own in the texture loader.
	/// </summary>
	public class TrajectoryAnimationConfiguration
	{
		public TrajectoryAnimationConfiguration(Type ammunitionType, float minimumFramesPerSecond, float maximumFramesPerSecond, int framesCount, float textureTiling)
		{
			AmmunitionType = ammunitionType;
			MinimumFramesPerSecond = minimumFramesPerSecond;
			MaximumFramesPerSecond = maximumFramesPerSecond;
			FramesCount = framesCount;
			TextureTiling = textureTiling;
		}

		public Type AmmunitionType { get; private set; }

		/// <summary>
		/// The frame rate of a gentle aim; it rises towards MaximumFramesPerSecond as the launch
		/// velocity does.
		/// </summary>
		public float MinimumFramesPerSecond { get; private set; }

		public float MaximumFramesPerSecond { get; private set; }

		public int FramesCount { get; private set; }

		/// <summary>
		/// How many times a frame repeats along the trajectory per unit of the parabole's size.
		/// </summary>
		public float TextureTiling { get; private set; }

		/// <summary>
		/// One name per frame, in frame order: the ammunition type's name, "Trajectory" and the
		/// frame index on two digits, e.g. RockAmmunitionTrajectory00 to RockAmmunitionTrajectory02.
		/// </summary>
		public List<string> GetTexturesNames()
		{
			List<string> texturesNames = new List<string>(FramesCount);
			for(int i = 0; i < FramesCount; ++i)
			{
				texturesNames.Add(AmmunitionType.Name + "Trajectory" + i.ToString("D2"));
			}
			return texturesNames;
		}
	}
}
