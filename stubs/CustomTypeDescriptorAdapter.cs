// Stand-in for Infragistics.Win.CustomTypeDescriptorAdapter of the maker's runtime library: describes an object
// with only the properties that ShouldIncludeProperty lets through; everything else is the object's own.
using System;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Win
{
	public class CustomTypeDescriptorAdapter : ICustomTypeDescriptor
	{
		private readonly object component;

		public CustomTypeDescriptorAdapter(object component) { this.component = component; }

		protected virtual bool ShouldIncludeProperty(PropertyDescriptor propertyDescriptor, Attribute[] attributes) => true;

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
			=> new PropertyDescriptorCollection(TypeDescriptor.GetProperties(this.component, attributes).Cast<PropertyDescriptor>().Where(p => this.ShouldIncludeProperty(p, attributes)).ToArray());

		public PropertyDescriptorCollection GetProperties() => this.GetProperties(null);
		public object GetPropertyOwner(PropertyDescriptor pd) => this.component;
		public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this.component);
		public string GetClassName() => TypeDescriptor.GetClassName(this.component);
		public string GetComponentName() => TypeDescriptor.GetComponentName(this.component);
		public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this.component);
		public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this.component);
		public PropertyDescriptor GetDefaultProperty() => TypeDescriptor.GetDefaultProperty(this.component);
		public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this.component, editorBaseType);
		public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this.component);
		public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this.component, attributes);
	}
}
