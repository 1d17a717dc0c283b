/*
 * Collects, once per instance in the constructor, the public properties marked with
 * EventParameterAttribute, skipping any named "EventName". GetParameters then reads those
 * properties' current values on each call and turns them into a name-to-string dictionary.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Reflection;
using peldador.Utils;

namespace peldador.Analytics
{
	public abstract class BaseParametrizedEvent : BaseAnalyticsEvent
	{
		private PropertyInfo[] mProperties;

		public BaseParametrizedEvent()
			: base()
		{
			Type thisType = this.GetType();
			IEnumerable<PropertyInfo> properties = thisType.GetProperties().Where(propertyInfo => 
			{
				if(propertyInfo.Name == "EventName")
				{
					return false;
				}
				
				// Passing true for inherit also counts the attribute when it is declared on the
				// base definition of an overridden property.
				object[] attributes = propertyInfo.GetCustomAttributes(typeof(EventParameterAttribute), true);
				
				return (attributes != null && attributes.Length > 0);
			});
			
			mProperties = properties.ToArray();
		}
		
		internal Dictionary<string, string> GetParameters()
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			
			foreach(PropertyInfo property in mProperties)
			{
				Type type = property.PropertyType;
				object objectValue = property.GetValue(this, null);
				
				// A property whose value is null is left out of the dictionary instead of being
				// sent as an empty value.
				if(objectValue != null)
				{
					parameters.Add(property.Name, objectValue.ToString());
				}
			}
			
			return parameters;
		}
	}
}
