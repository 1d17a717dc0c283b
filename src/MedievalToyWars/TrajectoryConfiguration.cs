namespace peldador.MedievalToyWars
{
	/// <summary>
	/// How the aim trajectory is drawn for one ammunition type.
	/// </summary>
	public class TrajectoryConfiguration
	{
		public TrajectoryConfiguration(float startingWidth, TrajectoryAnimationConfiguration animationConfiguration)
		{
			StartingWidth = startingWidth;
			AnimationConfiguration = animationConfiguration;
		}

		/// <summary>
		/// The line width at the cannon end; the drawer's ending width is set apart.
		/// </summary>
		public float StartingWidth { get; private set; }

		/// <summary>
		/// Null for a trajectory drawn without animated textures.
		/// </summary>
		public TrajectoryAnimationConfiguration AnimationConfiguration { get; private set; }

		public bool HasAnimation
		{
			get { return AnimationConfiguration != null; }
		}
	}
}
