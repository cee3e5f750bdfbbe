/*
 * Tests designer features of the status bar and the office nav bar on a TestHost design surface:
 * smart tag items, the Panels collection editor and the AssociatedControl converter. Context acts
 * as both the type descriptor context and the editor service, and passes any other service request
 * to the designer host. UseSmartTag sets a smart tag property and checks that a component change
 * is raised for it. It then invokes a method item, while an Application.Idle handler reads
 * EditValue from the modal dialog that opens and closes it.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinOfficeNavBar;
using Infragistics.Win.UltraWinStatusBar;
using Infragistics.Win.UltraWinTabControl;
using Xunit;

namespace Infragistics.Win.Design.Tests
{
	public class StatusBarNavBarTests
	{
		/// <summary>
		/// An empty control implementing IDockingArea. It exists only so the converter has a
		/// docking area to leave out of its list.
		/// </summary>
		public class DockArea : Control, IDockingArea { }

		// What the property grid hands a converter or editor.
		private class Context : ITypeDescriptorContext, IWindowsFormsEditorService
		{
			/// <summary>
			/// Host must be set before Container or GetService is used, since both go to it.
			/// </summary>
			public IDesignerHost Host;
			public Func<Form, DialogResult> OnShowDialog;
			public object Instance { get; set; }
			public IContainer Container => this.Host.Container;
			public PropertyDescriptor PropertyDescriptor => null;
			public void OnComponentChanged() { }
			/// <summary>
			/// Always allows the change; OnComponentChanged does nothing.
			/// </summary>
			public bool OnComponentChanging() => true;
			/// <summary>
			/// Answers for the editor service itself, so ShowDialog reaches OnShowDialog; every
			/// other service comes from the designer host.
			/// </summary>
			public object GetService(Type type) => type == typeof(IWindowsFormsEditorService) ? this : this.Host.GetService(type);
			public DialogResult ShowDialog(Form dialog) => this.OnShowDialog(dialog);
			public void CloseDropDown() { }
			public void DropDownControl(Control control) { }
		}

		// Sets the smart tag's property item, invokes its method item, returns what the dialog it opened edited.
		private static object UseSmartTag(TestHost host, IComponent component, string property, object value, string displayName, string method)
		{
			// Uses the first action list of the component's designer. Its sorted items hold both
			// property and method items.
			DesignerActionList list = ((ComponentDesigner)host.Designer(component)).ActionLists[0];
			DesignerActionItem[] items = list.GetSortedActionItems().Cast<DesignerActionItem>().ToArray();
			Assert.Equal(displayName, items.OfType<DesignerActionPropertyItem>().Single(i => i.MemberName == property).DisplayName);

			string changed = null;
			((IComponentChangeService)host.Host.GetService(typeof(IComponentChangeService))).ComponentChanged += (s, e) => changed = e.Member?.Name;
			TypeDescriptor.GetProperties(list)[property].SetValue(list, value);
			Assert.Equal(property, changed);

			object edited = null;
			// The method item opens a modal dialog, which blocks. This handler runs inside the
			// dialog's message loop, reads EditValue from it and closes it, so Invoke returns.
			// When no modal form is open it keeps the last value read.
			EventHandler idle = (s, e) =>
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				edited = dialog == null ? edited : TestHost.Call(dialog, "EditValue");
				dialog?.Close();
			};
			Application.Idle += idle;
			// The finally removes the handler even if Invoke throws, so no handler is left
			// attached to Application.Idle.
			try { items.OfType<DesignerActionMethodItem>().Single(i => i.MemberName == method).Invoke(); }
			finally { Application.Idle -= idle; }
			return edited;
		}

		[Fact]
		public void StatusBarSmartTagSetsViewStyleAndEditsPanels()
		{
			using (var host = new TestHost())
			{
				var bar = host.Create<UltraStatusBar>();
				Assert.Same(bar.Panels, UseSmartTag(host, bar, "ViewStyle", ViewStyle.Office2007, "View Style", "EditPanels"));
				Assert.Equal(ViewStyle.Office2007, bar.ViewStyle);
			}
		}

		[Fact]
		public void PanelsCollectionEditorReloadsItsListWhenAPanelKeyChanges()
		{
			using (var host = new TestHost())
			{
				var bar = host.Create<UltraStatusBar>();
				var first = new UltraStatusPanel { Key = "a" };
				bar.Panels.Add(first);
				var editor = (UITypeEditor)TypeDescriptor.GetProperties(bar)["Panels"].GetEditor(typeof(UITypeEditor));
				var counts = new int[2];
				var context = new Context { Host = host.Host, Instance = bar };
				context.OnShowDialog = dialog =>
				{
					// Searches the dialog's controls and their direct children for the first
					// ListBox.
					ListBox list = dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Append(c)).OfType<ListBox>().First();
					bar.Panels.Add(new UltraStatusPanel { Key = "b" });
					counts[0] = list.Items.Count;
					first.Key = "a2";
					counts[1] = list.Items.Count;
					return DialogResult.Cancel;
				};
				// The same context serves as the type descriptor context and as the service
				// provider.
				editor.EditValue(context, context, bar.Panels);
				Assert.Equal(new[] { 1, 2 }, counts);
			}
		}

		[Fact]
		public void OfficeNavBarSmartTagSetsStyleAndEditsItems()
		{
			using (var host = new TestHost())
			{
				var navBar = host.Create<UltraOfficeNavBar>();
				Assert.Same(navBar.Items, UseSmartTag(host, navBar, "Style", NavBarStyle.Office2010, "Style", "EditItems"));
				Assert.Equal(NavBarStyle.Office2010, navBar.Style);
			}
		}

		[Fact]
		public void ItemControlDropDownOffersNoneAndOnlyAllowedControls()
		{
			using (var host = new TestHost())
			{
				var outer = host.Create<Panel>();
				var navBar = host.Create<UltraOfficeNavBar>();
				outer.Controls.Add(navBar);
				var inside = host.Create<Label>();
				navBar.Controls.Add(inside);
				var button = host.Create<Button>();
				host.Create<DockArea>();
				host.Create<UltraTabPageControl>();
				host.Create<UltraTile>();
				host.Create<TileContainerPanel>();
				host.Create<UltraPanelClientArea>();
				var item = new NavBarItem();
				navBar.Items.Add(item);

				TypeConverter converter = TypeDescriptor.GetProperties(item)["AssociatedControl"].Converter;
				var values = converter.GetStandardValues(new Context { Host = host.Host, Instance = item }).Cast<object>();
				// Both sides are sorted by hash code, so the comparison ignores order; null sorts
				// first.
				Assert.Equal(new object[] { null, button, inside }.OrderBy(v => v?.GetHashCode()), values.OrderBy(v => v?.GetHashCode()));
			}
		}

		[Fact]
		public void ItemControlIsRefusedWithoutAContextOrAnItemButNoneIsAllowed()
		{
			using (var host = new TestHost())
			{
				var button = host.Create<Button>();
				TypeConverter converter = TypeDescriptor.GetProperties(typeof(NavBarItem))["AssociatedControl"].Converter;
				Func<object, object, bool> allowed = (instance, value) => (bool)TestHost.Call(converter, "IsValueAllowed", instance == null ? null : new Context { Host = host.Host, Instance = instance }, value);
				Assert.True(allowed(null, null));
				Assert.False(allowed(null, button));
				Assert.False(allowed(button, button));
				Assert.False(allowed(new NavBarItem(), "not a control"));
			}
		}
	}
}
