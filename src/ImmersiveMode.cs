/*
 * Every method does nothing and returns false, so any caller always gets a false result.
 */
using UnityEngine;

public static class ImmersiveMode {
	public static bool AddCurrentActivity() { return false; }
	public static bool Clear() { return false; }
	public static bool ContainsCurrentActivity() { return false; }
	public static bool DeviceHasKey(int keyCode) { return false; }
	public static bool RemoveCurrentActivity() { return false; }
}
