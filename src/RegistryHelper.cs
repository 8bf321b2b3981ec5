/*
 * Reads registry values with fallbacks, so a missing value or a failed read yields the caller's
 * default instead of an exception.
 */
using Microsoft.Win32;
namespace VSAid
{
	/// <summary>
	/// Provides helper methods for the registry
	/// </summary>
	class RegistryHelper
	{
		public static object readObject(RegistryKey key, string name, object defaultValue) 
		{
			object result = defaultValue;
			try
			{
				result = key.GetValue(name, defaultValue);
			}
			catch(System.Exception)
			{
			}
			return result;
		}
		public static string readString(RegistryKey key, string name, string defaultValue) 
		{
			return readObject(key, name, defaultValue) as string;
		}
		public static uint readUint(RegistryKey key, string name, uint defaultValue) 
		{
			object value = readObject(key, name, null);
			// Registry DWORDs come back as int, so a stored -1 is reinterpreted bit for bit as
			// 4294967295 rather than rejected.
			if(value is int)
			{
				return unchecked((uint)(int)value);
			}
			uint? result = value as uint?;
			if(result != null) 
			{
				return (uint)result;
			}
			return defaultValue;
		}
	}
}
