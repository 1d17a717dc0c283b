// Stand-in for FullInspector's InspectorDivider, InspectorHeader and InspectorMargin attributes: layout marks for the
// inspector, kept as data (drawing is inert).
using System;

namespace FullInspector
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class InspectorDividerAttribute : Attribute, IInspectorAttributeOrder
	{
		public double Order { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class InspectorHeaderAttribute : Attribute, IInspectorAttributeOrder
	{
		public readonly string Header;

		public InspectorHeaderAttribute(string header) {
			Header = header;
		}

		public double Order { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public sealed class InspectorMarginAttribute : Attribute, IInspectorAttributeOrder
	{
		public readonly int Margin;

		public InspectorMarginAttribute(int margin) {
			Margin = margin;
		}

		public double Order { get; set; }
	}
}
