// Stand-in for FullInspector's InspectedProperty and InspectedMethod: a member of a type as the inspector sees it.
using System;
using System.Reflection;

namespace FullInspector
{
	public class InspectedProperty
	{
		public readonly MemberInfo MemberInfo;

		public InspectedProperty(MemberInfo memberInfo) {
			MemberInfo = memberInfo;
		}

		public string Name {
			get { return MemberInfo.Name; }
		}

		public Type StorageType {
			get { return MemberInfo is FieldInfo ? ((FieldInfo)MemberInfo).FieldType : ((PropertyInfo)MemberInfo).PropertyType; }
		}
	}

	public class InspectedMethod
	{
		public readonly MethodInfo Method;

		public InspectedMethod(MethodInfo method) {
			Method = method;
		}

		public string Name {
			get { return Method.Name; }
		}
	}
}
