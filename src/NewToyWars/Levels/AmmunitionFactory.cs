using peldador.NewToyWars.Levels.Elements;

namespace peldador.NewToyWars.Levels {
	/// <summary>
	/// Proveedor de munición
	/// </summary>
	public static class AmmunitionFactory {
		/// <summary>
		/// Must be set before the first shot; CreateAmmunition uses it directly.
		/// </summary>
		public static BaseAmmunitionGenerator AmmunitionGenerator {
			get;
			set;
		}

		public static Ammunition CreateAmmunition() {
			return AmmunitionGenerator.CreateAmmunition();
		}
	}

	/// <summary>
	/// Generador de munición interno para <see cref="AmmunitionFactory"/>
	/// </summary>
	public abstract class BaseAmmunitionGenerator {
		protected abstract Ammunition CustomizedCreateAmmunition ();

		protected BaseAmmunitionGenerator() {}

		/// <summary>
		/// Public entry point; subclasses only supply CustomizedCreateAmmunition.
		/// </summary>
		public Ammunition CreateAmmunition() {
			Ammunition ammunition = CustomizedCreateAmmunition ();
			return ammunition;
		}
	}
}
