// Stand-in for the designer base classes of the maker's runtime library (Infragistics.Win):
// UltraControlDesigner and UltraActionListBase<T>, written from their callers in src/.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infragistics.Win
{
	public class UltraControlDesigner : ControlDesigner
	{
	}
}

namespace Infragistics.Win.Design
{
	public abstract class UltraActionListBase<T> : DesignerActionList where T : class, IComponent
	{
		protected UltraActionListBase(T product) : base(product) { }

		public new T Component => (T)base.Component;

		// Mono's DesignerActionList.GetService answers null; the services are the component's site's.
		public new object GetService(Type serviceType) => this.Component?.Site?.GetService(serviceType);

		public IDesigner Designer => (this.GetService(typeof(IDesignerHost)) as IDesignerHost)?.GetDesigner(this.Component);

		protected abstract void CreateActionItems(DesignerActionItemCollection actionItems);

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			var items = new DesignerActionItemCollection();
			this.CreateActionItems(items);
			return items;
		}

		protected void AddActionPropertyItem(DesignerActionItemCollection items, string memberName, string displayName, string category)
			=> this.AddActionPropertyItem(items, memberName, displayName, category, null);

		protected void AddActionPropertyItem(DesignerActionItemCollection items, string memberName, string displayName, string category, string description)
			=> items.Add(new DesignerActionPropertyItem(memberName, displayName ?? memberName, this.GetCategory(category), description));

		protected void AddActionMethodItem(DesignerActionItemCollection items, DesignerActionList actionList, string memberName, string displayName, string category, string description)
			=> items.Add(new MethodItem(actionList, memberName, displayName ?? memberName, category, description));

		protected string GetCategory(string name) => name;

		protected PropertyDescriptor GetProperty(string name) => TypeDescriptor.GetProperties(this.Component)[name];

		protected V GetValueTypeValue<V>(string name) where V : struct
			=> this.GetProperty(name)?.GetValue(this.Component) is V value ? value : default(V);

		protected void SetValue(string name, object value) => this.GetProperty(name).SetValue(this.Component, value);

		protected void ShowUITypeEditor(string name)
		{
			PropertyDescriptor property = this.GetProperty(name);
			var editor = property.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
			if (editor == null)
				return;

			var context = new EditorContext(this.Component, property, this.Component.Site);
			object oldValue = property.GetValue(this.Component);
			object newValue = editor.EditValue(context, context, oldValue);
			if (!Equals(newValue, oldValue) && !property.IsReadOnly)
				property.SetValue(this.Component, newValue);
		}

		// Mono's DesignerActionMethodItem.Invoke throws NotImplementedException; this one calls the list's method as .NET's does.
		private class MethodItem : DesignerActionMethodItem
		{
			private readonly DesignerActionList list;

			public MethodItem(DesignerActionList list, string memberName, string displayName, string category, string description)
				: base(list, memberName, displayName, category, description, true) { this.list = list; }

			public override void Invoke() => this.list.GetType().GetMethod(this.MemberName).Invoke(this.list, null);
		}

		// The context and editor service an editor gets when the smart tag opens it.
		private class EditorContext : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			private readonly IServiceProvider services;
			private Form dropDown;

			public EditorContext(object instance, PropertyDescriptor property, IServiceProvider services)
			{
				this.Instance = instance;
				this.PropertyDescriptor = property;
				this.services = services;
			}

			public IContainer Container => (this.services?.GetService(typeof(IContainer)) as IContainer);
			public object Instance { get; }
			public PropertyDescriptor PropertyDescriptor { get; }

			public object GetService(Type serviceType)
				=> serviceType == typeof(IWindowsFormsEditorService) || serviceType == typeof(ITypeDescriptorContext) ? this : this.services?.GetService(serviceType);

			public void OnComponentChanged() => (this.GetService(typeof(IComponentChangeService)) as IComponentChangeService)?.OnComponentChanged(this.Instance, this.PropertyDescriptor, null, null);

			public bool OnComponentChanging()
			{
				(this.GetService(typeof(IComponentChangeService)) as IComponentChangeService)?.OnComponentChanging(this.Instance, this.PropertyDescriptor);
				return true;
			}

			public DialogResult ShowDialog(Form dialog) => dialog.ShowDialog();

			public void DropDownControl(Control control)
			{
				using (this.dropDown = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.CenterScreen, ClientSize = control.Size })
				{
					this.dropDown.Controls.Add(control);
					this.dropDown.ShowDialog();
					this.dropDown.Controls.Remove(control);
				}
				this.dropDown = null;
			}

			public void CloseDropDown() => this.dropDown?.Close();
		}
	}
}
