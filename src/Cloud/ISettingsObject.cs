/*
 * Settings node that converts its value to primitive types, is indexed by string key, and
 * enumerates child settings nodes.
 */
using System.Collections;
using System.Collections.Generic;

namespace peldador.Cloud {
	/// <summary>
	/// Defines a settings object.
	/// </summary>
	public interface ISettingsObject : IEnumerable<ISettingsObject> {
		int GetAsInt();
		string GetAsString();
		float GetAsFloat();
		double GetAsDouble();
		bool GetAsBool();
		
		ISettingsObject this[string key] { get; }
	}
}
