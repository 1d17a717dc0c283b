// Stand-in for FullSerializer's fsData: one serialized value (null, boolean, number, string, list or object) and its
// fsDataType.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
	public sealed class fsData
	{
		private readonly object mValue;

		public readonly fsDataType Type;

		public static readonly fsData Null = new fsData();

		public fsData() : this(fsDataType.Null, null) {
		}

		public fsData(bool boolean) : this(fsDataType.Boolean, boolean) {
		}

		public fsData(double f) : this(fsDataType.Double, f) {
		}

		public fsData(long i) : this(fsDataType.Int64, i) {
		}

		public fsData(string str) : this(str is null ? fsDataType.Null : fsDataType.String, str) {
		}

		public fsData(List<fsData> list) : this(fsDataType.Array, list) {
		}

		public fsData(Dictionary<string, fsData> dict) : this(fsDataType.Object, dict) {
		}

		private fsData(fsDataType type, object value) {
			Type = type;
			mValue = value;
		}

		public bool AsBool {
			get { return As<bool>(fsDataType.Boolean); }
		}

		public double AsDouble {
			get { return As<double>(fsDataType.Double); }
		}

		private T As<T>(fsDataType expected) {
			if (Type != expected) {
				throw new InvalidCastException("fsData holds " + Type + ", not " + expected + ".");
			}
			return (T)mValue;
		}
	}
}
